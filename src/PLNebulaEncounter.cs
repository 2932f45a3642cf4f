/*
 * Nebula sector on level 34 with blue-grey fog and EM sensors cut to a tenth. On load it finds the
 * SpecialFog object. While that object exists and a player is in the encounter, Update eases the
 * fog toward the viewed ship. In the same state, the master client sets long-range comms disabled
 * whenever its player ship isn't warping; this class never sets them back.
 */
using UnityEngine;
using Photon;
using System.Xml.Serialization;

public class PLNebulaEncounter : PLPersistantEncounterInstance
{

	public PLNebulaEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		this.LevelID = 34;
	}
	
	public override void InitGameCustomLoadFunction(int data0, int data1)
	{
		base.InitGameCustomLoadFunction(data0, data1);

		this.SpecialFog = GameObject.Find("SpecialFog");
	}

	/// <summary>
	/// A fixed value that replaces whatever the base would return.
	/// </summary>
	public override float GetEMSensorMultiplier()
	{
		return 0.1f;
	}
	
	public override void InitGame(int inHubID)
	{
		base.InitGame(inHubID);
		RenderSettings.ambientSkyColor = new Color(0f, 0f, 0f);
		this.m_SkyboxMaterial = PLGlobal.Instance.SkyboxMats[2];
		this.m_FogColor = new Color(0.1f, 0.2f, 0.3f);
		this.m_FogAmt = 0.9f;
		this.m_FogMaxAmt = 0.9f;
		this.m_FogMultiplier = 1.0f;
	}

	public override void Update()
	{
		base.Update();

		if(this.SpecialFog != null && PlayerInEncounter)
		{
			PLShipInfoBase lViewed = null;
			if (PLNetworkManager.Instance.ViewedPawn == null)
			{
				lViewed = PLEncounterManager.Instance.PlayerShip;
			}
			else
			{
				lViewed = PLNetworkManager.Instance.ViewedPawn.CurrentShip;
			}

			if (lViewed != null && lViewed.Exterior != null)
			{
				this.SpecialFog.transform.position = Vector3.Lerp(this.SpecialFog.transform.position, lViewed.Exterior.transform.position, Time.deltaTime);
			}

            // This runs only inside the fog check, so no SpecialFog object means comms are never
            // disabled here.
            if (PLEncounterManager.Instance.PlayerShip != null && PLServer.Instance != null && PhotonNetwork.isMasterClient && !PLEncounterManager.Instance.PlayerShip.InWarp)
            {
                PLServer.Instance.LongRangeCommsDisabled = true;
            }
		}
	}

	GameObject SpecialFog = null;
}
