/*
 * Drives an Animator's Speed parameter from how far the object moved along its own forward axis
 * since the last frame. The value is smoothed over time and scaled by AnimSpeedFactor.
 */
using UnityEngine;

public class PLAnimatePawnByVelocity : MonoBehaviour
{
    public Animator MyAnim;

    public Vector3 PositionDelta;

    private Vector3 LastFramePosition;

    private float DeltaSpeedSmoothed;

    public float AnimSpeedFactor = 1f;

    private void Update()
    {
        this.PositionDelta = base.transform.position - this.LastFramePosition;
        this.LastFramePosition = base.transform.position;
        // Rotates the world delta into local space, so z is forward movement and sideways motion
        // is ignored.
        Vector3 vector = Quaternion.Inverse(base.transform.rotation) * this.PositionDelta;
        // On the first frame LastFramePosition is still zero, so the delta can spike before
        // smoothing settles it.
        this.DeltaSpeedSmoothed = Mathf.Lerp(this.DeltaSpeedSmoothed, vector.z * 0.1f / Time.smoothDeltaTime, Time.deltaTime * 3f);
        if (this.MyAnim.enabled)
        {
            this.MyAnim.SetFloat("Speed", this.DeltaSpeedSmoothed * this.AnimSpeedFactor);
            this.MyAnim.SetFloat("Direction", 0f);
        }
    }
}
