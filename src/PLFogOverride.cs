/*
 * Once a game initialised with a hub ID is running and just over 0.1 s of such time has passed,
 * copies the inspector fog settings into the current game's alternate fog fields, once.
 */
using UnityEngine;

public class PLFogOverride : MonoBehaviour
{	
	float Lifetime ;
	bool setOverride ;
	
	public Color Override_FogColor ;
	public float Override_FogAmt ;
	public float Override_FogMaxAmt ;
	
	void Update()
	{
		if (PLEncounterManager.Instance != null && PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().IsGameInitWithHubID())
		{
			// Lifetime only grows while the hub check passes, so the delay counts only that time.
			Lifetime += Time.deltaTime ;
			if (!setOverride && Lifetime > 0.1f && PLNetworkManager.Instance.CurrentGame != null)
			{
				PLNetworkManager.Instance.CurrentGame.Alt_FogColor = Override_FogColor ;
				PLNetworkManager.Instance.CurrentGame.Alt_FogAmt = Override_FogAmt ;
				PLNetworkManager.Instance.CurrentGame.Alt_FogMaxAmt = Override_FogMaxAmt ;
				// This blocks repeat writes, so later edits to the public fields have no effect.
				setOverride = true ;
			}
		}
	}
}
