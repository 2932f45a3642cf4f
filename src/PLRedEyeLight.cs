/*
 * Changes the renderer's material color to a fixed red once ActivationTime seconds have elapsed
 * since the component began updating.
 */
using UnityEngine;

public class PLRedEyeLight : MonoBehaviour {
  public float ActivationTime;
  private float Lifetime;

  private void Start() {}

  private void Update() {
    this.Lifetime += Time.deltaTime;
    if (this.Lifetime <= (double) this.ActivationTime)
      return;
    this.GetComponent<Renderer>().material.SetColor("_Color", new Color(5f, 0.0f, 0.0f, 5f));
  }
}
