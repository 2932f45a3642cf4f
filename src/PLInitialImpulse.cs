/*
 * Gives the attached Rigidbody its configured linear and angular velocity once, when the object
 * starts.
 */
using UnityEngine;

public class PLInitialImpulse : MonoBehaviour {
  public Vector3 initialAngularVelocity;
  public Vector3 initialVelocity;

  private void Start() {
    this.GetComponent<Rigidbody>().velocity = this.initialVelocity;
    this.GetComponent<Rigidbody>().angularVelocity = this.initialAngularVelocity;
  }

  private void Update() {}
}
