/*
 * Hands a renderer's visibility rules to a shared list: after the end of the first frame plus half
 * a second it reads the Renderer, adds it with its quality and ship settings to
 * PLGameStatic.Instance.AllDOI, then destroys this component.
 */
using System;
using System.Collections;
using UnityEngine;

public class PLDisableObject : MonoBehaviour
{
	public int MinQualityLevel;

	private Renderer MyRenderer;

	public bool IsOnShip;

	private void Start()
	{
		StartCoroutine(DelayedStart());
	}

	private IEnumerator DelayedStart()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(0.5f);
		MyRenderer = GetComponent<Renderer>();
		PLGameStatic.Instance.AllDOI.Add(new DisableObjectInfo
		{
			myRenderer = MyRenderer,
			minQualityLevel = MinQualityLevel,
			isOnShip = IsOnShip
		});
		UnityEngine.Object.Destroy(this);
	}

	private void Update()
	{
		if (MyRenderer != null && PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null)
		{
			// The XOR shows the renderer only when the viewed player's OnPlanet differs from
			// IsOnShip, and only if the QualityLevel option is strictly above MinQualityLevel.
			bool enabled = (PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet ^ IsOnShip) && PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("QualityLevel") > MinQualityLevel;
			MyRenderer.enabled = enabled;
		}
	}
}
