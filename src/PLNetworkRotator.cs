/*
 * Spins this transform from its original local rotation by LocalRotation degrees per second times
 * SpeedFactor. When a server exists, time comes from the estimated server clock, so clients show
 * matching angles. OnEnable recaptures the base rotation.
 */
using UnityEngine;
public class PLNetworkRotator : MonoBehaviour
{
    public Vector3 LocalRotation;
    private Quaternion OriginalLocalRotation;
    public float SpeedFactor = 1f;

    private void Start()
    {
        this.OriginalLocalRotation = base.transform.localRotation;
    }

    private void OnEnable()
    {
        this.OriginalLocalRotation = base.transform.localRotation;
    }

    private float GetTime()
    {
        if (PLServer.Instance != null)
        {
            // Estimated server milliseconds converted to seconds and wrapped every 360 s. With
            // LocalRotation (0,10,0) at t = 90 the yaw is 900°.
            return (float)((uint)PLServer.Instance.GetEstimatedServerMs() * 0.001 % 360.0);
        }
        return Time.realtimeSinceStartup;
    }

    private void Update()
    {
        Vector3 a = this.LocalRotation * this.GetTime() * this.SpeedFactor;
        base.transform.localRotation = this.OriginalLocalRotation * Quaternion.Euler(a);
    }
}
