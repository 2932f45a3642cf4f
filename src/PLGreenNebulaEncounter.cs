/*
 * Nebula variant at LevelID 68 whose InitGame runs the base first, then sets the ambient sky to
 * black and sets skybox and green-tinted fog values.
 */
using UnityEngine;

public class PLGreenNebulaEncounter : PLNebulaEncounter
{
	public PLGreenNebulaEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 68;
	}

	public override void InitGame(int inHubID)
	{
		base.InitGame(inHubID);
		RenderSettings.ambientSkyColor = new Color(0f, 0f, 0f);
		m_SkyboxMaterial = PLGlobal.Instance.SkyboxMats[2];
		m_FogColor = new Color(0.1f, 0.3f, 0.2f);
		m_FogAmt = 0.9f;
		m_FogMaxAmt = 0.9f;
		m_FogMultiplier = 1f;
	}
}
