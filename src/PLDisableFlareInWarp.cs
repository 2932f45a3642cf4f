/*
 * Turns off this object's flare while the player ship is in warp and back on otherwise, setting
 * enabled only when the wanted state changes.
 */
using UnityEngine;

public class PLDisableFlareInWarp : MonoBehaviour
{
	private void Start()
	{
		this.flare = base.GetComponent<ProFlare>();
		this.flareIsActiveCached = this.flare.enabled;
	}

	private void Update()
	{
		// When there is no player ship, the flare is kept on.
		if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp)
		{
			this.shouldBeActive = false;
		}
		else
		{
			this.shouldBeActive = true;
		}
		if (this.shouldBeActive != this.flareIsActiveCached)
		{
			this.flareIsActiveCached = this.shouldBeActive;
			this.flare.enabled = this.flareIsActiveCached;
		}
	}

	private ProFlare flare;

	private bool shouldBeActive;

	private bool flareIsActiveCached = true;
}
