/*
 * Space cave encounter that blacks out ambient sky light and fog, uses the third skybox material
 * and creates no asteroids. On init it spawns the scrap prefab at every scene object tagged
 * Scraps, copying position and rotation. Each scrap is then registered as a network object with
 * this encounter.
 */
using UnityEngine;

public class PLSpaceCaveEncounter : PLPersistantEncounterInstance
{
	public PLSpaceCaveEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 36;
	}

	public override void Setup (int inHubID)
	{
	}

	public override void InitGame(int inHubID)
	{
		base.InitGame (inHubID);

		RenderSettings.ambientSkyColor = new Color (0f, 0f, 0f);
		m_SkyboxMaterial = PLGlobal.Instance.SkyboxMats[2];
		m_FogColor = new Color (0f, 0f, 0f);
		m_FogMaxAmt = 0f;
		
		GameObject[] allScraps = GameObject.FindGameObjectsWithTag ("Scraps");
		foreach (GameObject obj in allScraps)
		{
			CreateScrapAtTransform (obj.transform);
		}
	}

	private void CreateScrapAtTransform(Transform transform)
	{
		GameObject instantiatedScrap = GameObject.Instantiate(PLGlobal.Instance.ScrapPrefab, transform.position, transform.rotation);
		PLSpaceScrap scrapInstance = instantiatedScrap.GetComponent<PLSpaceScrap>();
		// A spawned prefab without PLSpaceScrap stays in the scene but is not registered.
		if (scrapInstance != null)
		{
			PLSpecialEncounterNetObject.InitNewObject(scrapInstance, this);
		}
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}
}
