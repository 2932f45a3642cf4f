/*
 * Lights a strange object in black space. InitGame blacks out sky, ambience and fog and tints the
 * exterior light bluish. Update aims that light at the player ship and, when StrangeObjectRoot was
 * found, places it on the object with intensity falling off with distance.
 */
using UnityEngine;

public class PLStrangeObjectEncounter : PLPersistantEncounterInstance {

	private GameObject StrangeObjectRoot;

	public PLStrangeObjectEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		// Looked up only here; if absent at construction, Update just aims the light without
		// moving or dimming it.
		StrangeObjectRoot = GameObject.Find("StrangeObjectRoot");
	}

	protected override void CreateAsteroids( int inHubID )
	{
	}
	
	protected override void CreatePlanet()
	{
	}
	
	public override void Setup( int inHubID )
	{
	}
	
	public override void Update()
	{
		if (PLEncounterManager.Instance.PlayerShip != null && PLNetworkManager.Instance.CurrentGame != null)
		{
			if (StrangeObjectRoot != null)
			{
				PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior.transform.position = StrangeObjectRoot.transform.position;
				
				float dist = (StrangeObjectRoot.transform.position - PLEncounterManager.Instance.PlayerShip.Exterior.transform.position).magnitude;
				
				// Intensity is 2800 / dist clamped to 0.1..2: 1400 units or closer gives 2, 5600
				// gives 0.5, and 28000 or farther gives 0.1.
				PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior.intensity = Mathf.Clamp( 1f * (2800 / dist), 0.1f, 2f) ;
			}

			PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior.transform.LookAt(PLEncounterManager.Instance.PlayerShip.Exterior.transform.position) ;
		}
	}

	public override void InitGame(int inHubID)
	{
		RenderSettings.ambientSkyColor = Color.black;
		m_SkyboxMaterial = PLGlobal.Instance.BlackSkyMat;
		m_FogColor = Color.black;
		m_FogAmt = 0;
		
		PLNetworkManager.Instance.CurrentGame.DirectionalLight_ExteriorColor = new Color(0.5F, 0.5F, 0.75F);
	}
}
