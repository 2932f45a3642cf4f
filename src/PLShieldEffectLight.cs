/*
 * A flash light fades from 8 × max(0.2, Intensity) to zero over Lifetime, which Start lengthens by
 * 2 × Intensity, while its range grows quadratically from 4 to 40. It then destroys itself; with
 * Intensity 1, it starts at 8 and lasts 3.5 seconds.
 */
using System;
using UnityEngine;

public class PLShieldEffectLight : MonoBehaviour
{
	private void Start()
	{
		this.Lifetime += this.Intensity * 2f;
		this.MyLight = base.GetComponent<Light>();
	}

	private void Update()
	{
		this.TimeAlive += Time.deltaTime;
		float t = Mathf.Clamp01(this.TimeAlive / this.Lifetime);
		this.CurrentIntensity = Mathf.Lerp(8f * Mathf.Max(0.2f, this.Intensity), 0f, t);
		this.MyLight.intensity = this.CurrentIntensity;
		this.MyLight.range = Mathf.Lerp(4f, 40f, t * t);
		if (this.TimeAlive >= this.Lifetime)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public float Intensity;

	[HideInInspector]
	public float Lifetime = 1.5f;

	private float CurrentIntensity;

	private float TimeAlive;

	private Light MyLight;
}
