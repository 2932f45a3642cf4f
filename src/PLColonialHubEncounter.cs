/*
 * Hub encounter with no asteroids or planet whose InitGame skips the base InitGame and sets a
 * fixed skybox and fog colour with both fog amounts at zero. Its SetupExteriorLightRotation
 * override ignores rand and copies the exterior light's current rotation.
 */
using UnityEngine;

public class PLColonialHubEncounter : PLPersistantPlanetEncounterInstance
{
	public PLColonialHubEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	public override void InitGame(int inHubID)
	{
		GameInitWithHubID = true;
		m_SkyboxMaterial = PLGlobal.Instance.SkyboxMats[10];
		m_FogColor = PLGlobal.Instance.SkyboxColors[10];
		m_FogAmt = 0f;
		m_FogMaxAmt = 0f;
		// This explicitly calls the base version with null, not the override below.
		base.SetupExteriorLightRotation(null);
	}

	protected override void CreatePlanet()
	{
	}

	protected override void SetupExteriorLightRotation(PLRand rand)
	{
		PLNetworkManager.Instance.CurrentGame.DirectionalLight_ExteriorRotation = PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior.transform.rotation;
	}

	public override void Update()
	{
		base.Update();
		if (this.MyGamePlanet == null)
		{
			// The cast is retried on each Update until the current game is a PLGamePlanet; until
			// then the `as` cast leaves the field null.
			this.MyGamePlanet = (PLNetworkManager.Instance.CurrentGame as PLGamePlanet);
		}
	}

	private PLGamePlanet MyGamePlanet;
}
