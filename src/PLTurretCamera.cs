/*
 * Each frame after updates, copies the FieldOfView option onto the Camera, turns on spherical
 * layer culling, and enables bloom and sun shafts only when their options equal 1.
 */
using UnityEngine;

public class PLTurretCamera : MonoBehaviour
{
	public Bloom PostProcessBloom;
	public SunShafts PostProcessSunShafts;

	void LateUpdate()
	{
		GetComponent<Camera>().fieldOfView = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("FieldOfView");
		GetComponent<Camera>().layerCullSpherical = true;
		PostProcessBloom.enabled = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessBloom") == 1);
		PostProcessSunShafts.enabled = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessSunShafts") == 1);
	}
}
