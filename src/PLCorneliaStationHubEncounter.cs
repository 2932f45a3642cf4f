/*
 * Station hub encounter with no asteroids or planet. Its InitGame skips the base InitGame and sets
 * its own lighting and fog, then looks up a scene object named SpecialFog. While the player is in
 * the encounter, Update moves that object onto the exterior of the ship being viewed.
 */
using UnityEngine;

public class PLCorneliaStationHubEncounter : PLPersistantPlanetEncounterInstance
{
	public PLCorneliaStationHubEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	public override void InitGame(int inHubID)
	{
		GameInitWithHubID = true;
		m_AmbientColor = new Color(0f, 0f, 0.5f);
		m_SkyboxMaterial = PLGlobal.Instance.SkyboxMats[13];
		m_FogColor = new Color(0f, 0.27f, 0.54f);
		m_FogAmt = 4.91f;
		m_FogMaxAmt = 1f;
		m_FogMultiplier = 0.23f;
		// This calls the base light setup with null directly, bypassing the override below that
		// copies the light's current rotation.
		base.SetupExteriorLightRotation(null);
		this.SpecialFog = GameObject.Find("SpecialFog");
	}

	public override void Update()
	{
		base.Update();
		if (this.SpecialFog != null && this.PlayerInEncounter)
		{
			PLShipInfoBase plshipInfoBase = null;
			// With no viewed pawn the fog follows the player ship; otherwise it follows the ship
			// the viewed pawn is on.
			if (PLNetworkManager.Instance.ViewedPawn == null)
			{
				plshipInfoBase = PLEncounterManager.Instance.PlayerShip;
			}
			else
			{
				plshipInfoBase = PLNetworkManager.Instance.ViewedPawn.CurrentShip;
			}
			if (plshipInfoBase != null && plshipInfoBase.Exterior != null)
			{
				this.SpecialFog.transform.position = plshipInfoBase.Exterior.transform.position;
			}
		}
	}

	protected override void SetupExteriorLightRotation(PLRand rand)
	{
		PLNetworkManager.Instance.CurrentGame.DirectionalLight_ExteriorRotation = PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior.transform.rotation;
	}

	protected override void CreatePlanet()
	{
	}

	private GameObject SpecialFog;
}
