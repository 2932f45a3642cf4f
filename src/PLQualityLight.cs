/*
 * After waiting for end of frame and another half second from Start, registers the attached light
 * in a global list together with its original shadow mode and minimum shadow level, then removes
 * this component. The entry is added even when no Light is found, holding a null light.
 */
using System;
using System.Collections;
using UnityEngine;

public class PLQualityLight : MonoBehaviour
{
	private void Start()
	{
		base.StartCoroutine(this.DelayedStart());
	}

	private IEnumerator DelayedStart()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(0.5f);
		this.MyLight = base.GetComponent<Light>();
		if (this.MyLight != null)
		{
			this.OriginalShadows = this.MyLight.shadows;
		}
		PLGameStatic.Instance.AllQLI.Add(new QualityLightInfo
		{
			light = this.MyLight,
			originalShadows = this.OriginalShadows,
			shadowMinLevel = this.ShadowMinLevel
		});
		UnityEngine.Object.Destroy(this);
		yield break;
	}

	private LightShadows OriginalShadows;

	private Light MyLight;

	public int ShadowMinLevel = 2;
}
