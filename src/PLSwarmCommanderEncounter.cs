/*
 * Swarm commander encounter. InitGame sets a white-fogged swarm skybox look and tints the exterior
 * light to match the fog. While a player is present, the master client keeps a SwarmIsFree entry
 * in the encounter's persistent data, added as "false". Checked at most once a second, it becomes
 * "true" when at least two destroyed swarm keeper records exist anywhere in the server's ship
 * list, and nothing here resets it. PlayerEnter runs EnforceShip before the base entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class PLSwarmCommanderEncounter : PLPersistantEncounterInstance
{
	private float LastCheckTime = 0;

	public PLSwarmCommanderEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}
	
	public override void InitGame(int inHubID)
	{
		base.InitGame(inHubID);
		
		// White scaled by 0.3 gives a mid-grey ambient of 0.3 per channel.
		m_AmbientColor = new Color(1f, 1f, 1f) * 0.3f;
		RenderSettings.ambientSkyColor = new Color (0f, 0f, 0f);
		m_SkyboxMaterial = PLGlobal.Instance.SwarmSkybox;
		m_FogColor = new Color( 1, 1, 1 );
		
		m_FogAmt = 5f;
		m_FogMaxAmt = 0.1f;
		m_FogMultiplier = 0.3f;
		
		PLGameShip gameShip = PLNetworkManager.Instance.CurrentGame as PLGameShip;
		if (gameShip != null && gameShip.DirectionalLight_Exterior != null)
		{
			gameShip.DirectionalLight_ExteriorColor = m_FogColor;
		}
	}
	
	protected override void CreateAsteroids(int inHubID)
	{
	}
	
	public override void Update()
	{
		base.Update ();
		
		if ( PhotonNetwork.isMasterClient && PlayerInEncounter )
		{
			// SWARM IS FREE MANAGEMENT
			if ( !MyPersistantData.MiscPersistantData.ContainsKey("SwarmIsFree") )
				MyPersistantData.MiscPersistantData.Add ("SwarmIsFree", "false");
			else if ( MyPersistantData.MiscPersistantData["SwarmIsFree"] == "false" )
			{
				// Check if swarm is really free yet...
				if ( Time.time - LastCheckTime > 1f )
				{
					LastCheckTime = Time.time;
					int numSwarmKeepers = 0;
					foreach ( PLPersistantShipInfo psi in PLServer.Instance.AllPSIs )
					{
						if ( psi.Type == EShipType.E_SWARM_KEEPER && psi.IsShipDestroyed == true )
						{
							numSwarmKeepers ++;
						}
					}
					// Counts across all sectors, so two destroyed keepers anywhere free the swarm.
					if ( numSwarmKeepers >= 2 )
					{
						// We should be free!
						MyPersistantData.MiscPersistantData["SwarmIsFree"] = "true";
					}
				}
			} // end swarm free checking
		}
	} // end update

	private void EnforceShip()
	{
		PLSectorInfo info = PLServer.GetSectorWithID(GetSectorID());
		if (info != null)
		{
			List<PLPersistantShipInfo> shipsInSector = new List<PLPersistantShipInfo>();
			foreach (PLPersistantShipInfo psi in PLServer.Instance.AllPSIs)
			{
				if (psi != null && psi.MyCurrentSector == info)
				{ 
					shipsInSector.Add(psi);
				}
			}
			
			// If the sector is empty or its first record is not a commander, every record in the
			// sector is removed, a commander further down included, and one new commander record
			// is added.
			if (shipsInSector.Count == 0 || shipsInSector[0].Type != EShipType.E_SWARM_CMDR)
			{
				foreach (PLPersistantShipInfo psi in shipsInSector)
				{
					PLServer.Instance.AllPSIs.Remove(psi);
				}
				PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_SWARM_CMDR, 1, info, 0, false, false, false));
			}
		}
	}
	
	public override void PlayerEnter(int inHubID)
	{
		EnforceShip();
		base.PlayerEnter(inHubID);
	}
}
