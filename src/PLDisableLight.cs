/*
 * Waits for the end of the frame plus half a second, then registers this object's light, its
 * minimum quality level and its ship flag with the game static instance, and removes this
 * component.
 */
using System;
using System.Collections;
using UnityEngine;

public class PLDisableLight : MonoBehaviour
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
		PLGameStatic.Instance.AddDLI(new DisableLightInfo
		{
			light = this.MyLight,
			minQualityLevel = this.MinQualityLevel,
			isOnShip = this.IsOnShip
		});
		// Only this script is destroyed; the light and the game object stay.
		UnityEngine.Object.Destroy(this);
		yield break;
	}

	private static int SavedQualityLevel = -1;

	public int MinQualityLevel;

	private Light MyLight;

	public bool IsOnShip;
}
