/*
 * Switches a light on only in its own setting. A space light is on while the viewed player is
 * off-planet, and any other light is on while that player is on a planet.
 */
using UnityEngine;

public class PLSpecialLight : MonoBehaviour
{
	private void Update()
	{
		if (this.MyLight == null)
		{
			this.MyLight = base.GetComponent<Light>();
		}
		if (this.MyLight != null)
		{
			if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null)
			{
				// Example: with SpaceLight true and OnPlanet false, the two differ, so the light
				// is enabled.
				this.MyLight.enabled = (this.SpaceLight != PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet);
				return;
			}
			// With no viewed pawn or player, the light is always off.
			this.MyLight.enabled = false;
		}
	}

	public bool SpaceLight;

	private Light MyLight;
}
