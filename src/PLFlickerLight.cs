/*
 * Jitters a light's intensity around the value it had at start.
 */
using UnityEngine;

public class PLFlickerLight : MonoBehaviour
{
	public float FlickerAmount = 1f;

	public float FlickerSpeed = 1f;

	private float OriginalIntensity;

	private float NextFlickerTime;

	private void Start()
	{
		OriginalIntensity = GetComponent<Light>().intensity;
	}

	private void Update()
	{
		// For FlickerSpeed between 0 and 1, this passes with probability about FlickerSpeed each
		// frame; at 1 or above it flickers almost every frame.
		if (Random.Range(-1f, 0f) + FlickerSpeed > 0f)
		{
			GetComponent<Light>().intensity = OriginalIntensity + Random.Range(0f - FlickerAmount, FlickerAmount);
		}
		else
		{
			GetComponent<Light>().intensity = OriginalIntensity;
		}
	}
}
