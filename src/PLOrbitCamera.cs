/*
 * Moves the camera around Target over Duration seconds, blending distance and Euler rotation from
 * start to end values while always facing the target.
 */
using UnityEngine;

public class PLOrbitCamera : MonoBehaviour {
  public Transform Target;
  public float Duration;
  public float Distance;
  public float EndDistance;
  public Vector3 StartRot;
  public Vector3 EndRot;
  private float Lifetime;

  private void Start() {
    this.Lifetime = 0.0f;
  }

  private void Update() {
    this.Lifetime += Time.deltaTime;
    float num1 = this.Lifetime / this.Duration;
    // Mathf.Lerp clamps, so after Duration the end values hold; e.g. Distance 10, EndDistance 4 at
    // half time gives 7.
    float num2 = Mathf.Lerp(this.Distance, this.EndDistance, num1);
    Vector3 vector3 = Vector3.Slerp(this.StartRot, this.EndRot, num1);
    this.transform.position = Quaternion.Euler(vector3) * new Vector3(0.0f, 0.0f, -num2) + this.Target.position;
    this.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(this.Target.position - this.transform.position));
  }
}
