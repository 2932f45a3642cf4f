/*
 * Each late update enables the light only while the saved QualityLevel is at most MaxQualityLevel;
 * level 3 with maximum 2 turns it off.
 */
using UnityEngine;

public class PLEnableLight : MonoBehaviour
{
	public int MaxQualityLevel;

	private Light MyLight;

	public void LateUpdate()
	{
		if (MyLight == null)
		{
			MyLight = GetComponent<Light>();
		}
		if (MyLight != null && PLXMLOptionsIO.Instance.CurrentOptions != null)
		{
			if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("QualityLevel") > MaxQualityLevel)
			{
				MyLight.enabled = false;
			}
			else
			{
				MyLight.enabled = true;
			}
		}
	}
}
