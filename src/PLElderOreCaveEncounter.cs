/*
 * Space cave variant at LevelID 38 with no asteroids or planet. InitGame runs the base setup
 * first, then overwrites the ambient colour, skybox and fog values with cyan fog settings.
 */
using UnityEngine;

public class PLElderOreCaveEncounter : PLSpaceCaveEncounter
{
	public PLElderOreCaveEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 38;
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	public override void InitGame(int inHubID)
	{
		base.InitGame(inHubID);
		m_AmbientColor = new Color(0f, 0f, 0.5f);
		m_SkyboxMaterial = PLGlobal.Instance.SkyboxMats[13];
		m_FogColor = new Color(0f, 1f, 1f);
		m_FogAmt = 25.01f;
		m_FogMaxAmt = 0.93f;
		m_FogMultiplier = 8.3f;
	}

	protected override void CreatePlanet()
	{
	}
}
