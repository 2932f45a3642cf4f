/*
 * Makes a wall glitch while something overlaps its trigger. Trigger enter and stay stamp
 * LastCollisionTime. Update eases the shader's glitch amount toward 3 within half a second of
 * contact and back toward 0 afterwards, snapping to zero below 0.1. While the amount is above 0.5
 * it picks a new random glitch direction every frame.
 */
using UnityEngine;

public class PLFakeWall : MonoBehaviour
{
	private float GlitchPercentSmooth;

	public MeshRenderer MeshRenderer;

	private Material GlitchMat;

	/// <summary>
	/// Starting at float.MinValue keeps the wall calm until the first contact.
	/// </summary>
	private float LastCollisionTime = float.MinValue;

	private void Start()
	{
		GlitchMat = MeshRenderer.materials[0];
	}

	private void Update()
	{
		if (Time.time - LastCollisionTime < 0.5f)
		{
			GlitchPercentSmooth = Mathf.Lerp(GlitchPercentSmooth, 3f, Time.deltaTime * 8f);
		}
		else
		{
			GlitchPercentSmooth = Mathf.Lerp(GlitchPercentSmooth, 0f, Time.deltaTime * 8f);
		}
		if (GlitchPercentSmooth < 0.1f)
		{
			GlitchPercentSmooth = 0f;
		}
		GlitchMat.SetFloat("_GlitchPercent", GlitchPercentSmooth);
		if (GlitchPercentSmooth > 0.5f)
		{
			Vector3 onUnitSphere = Random.onUnitSphere;
			GlitchMat.SetVector("_GlitchVector", new Vector4(onUnitSphere.x, onUnitSphere.y, onUnitSphere.z, 0f));
		}
	}

	private void OnTriggerEnter(Collider collider)
	{
		LastCollisionTime = Time.time;
	}

	private void OnTriggerStay(Collider collider)
	{
		LastCollisionTime = Time.time;
	}
}
