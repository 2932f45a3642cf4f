/*
 * Sets up a hub scene with a fixed look and no generated asteroids or planet. InitGame writes its
 * own ambient, fog and skybox values without calling the base version, and keeps the scene's
 * current exterior light rotation. It also looks up an object named SpecialFog, which Update moves
 * onto the viewed ship each frame so the fog stays around it.
 */
using UnityEngine;

public class PLAOGhubEncounter : PLPersistantPlanetEncounterInstance
{
	public PLAOGhubEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	public override void InitGame(int inHubID)
	{
		this.GameInitWithHubID = true;
		this.m_AmbientColor = new Color(0f, 0f, 0.5f);
		this.m_SkyboxMaterial = PLGlobal.Instance.SkyboxMats[13];
		this.m_FogColor = new Color(0.23f, 0.92f, 0.65f);
		this.m_FogAmt = 4.91f;
		this.m_FogMaxAmt = 1f;
		this.m_FogMultiplier = 0.23f;
		// The override below ignores its argument, so passing null here is fine.
		this.SetupExteriorLightRotation(null);
		this.SpecialFog = GameObject.Find("SpecialFog");
	}

	public override void Update()
	{
		base.Update();
		// SpecialFog stays null if the scene has no object with that name, and then the follow
		// step is skipped.
		if (this.SpecialFog != null && base.PlayerInEncounter)
		{
			PLShipInfoBase plshipInfoBase = null;
			if (PLNetworkManager.Instance.ViewedPawn == null)
			{
				// With no viewed pawn, the fog follows the player ship.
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
