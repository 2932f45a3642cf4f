/*
 * Carries the camera from its starting pose to Target's position and EndRot over Duration seconds,
 * then holds there.
 */
using UnityEngine;

public class PLRailCamera : MonoBehaviour {
  public Transform Target;
  public float Duration;
  public Vector3 EndRot;
  private Vector3 StartPosition;
  private Vector3 StartRot;
  private float Lifetime;

  private void Start() {
    this.Lifetime = 0.0f;
    this.StartPosition = this.transform.position;
    this.StartRot = this.transform.eulerAngles;
  }

  private void Update() {
    this.Lifetime += Time.deltaTime;
    float t = Mathf.Clamp01(this.Lifetime / this.Duration);

    this.transform.position = Vector3.Lerp(this.StartPosition, this.Target.position, t);
    // LerpAngle per axis takes the short way round, so 350 to 10 degrees passes through 0 instead
    // of sweeping 340.
    this.transform.rotation = Quaternion.Euler(new Vector3(Mathf.LerpAngle(this.StartRot.x, this.EndRot.x, t), Mathf.LerpAngle(this.StartRot.y, this.EndRot.y, t), Mathf.LerpAngle(this.StartRot.z, this.EndRot.z, t)));
  }
}
