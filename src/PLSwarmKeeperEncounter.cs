/*
 * Swarm keeper encounter with grey fog, the third skybox and no asteroids. On its first Update it
 * runs EnforceShip once, on every client, so the sector's ship list leads with a swarm keeper.
 * While the player is in the encounter, the SpecialFog_Keeper object is moved each frame to the
 * viewed pawn's ship, or the player ship when no pawn is viewed. That object is found by the
 * custom load function.
 */
using UnityEngine;
using System.Collections.Generic;

public class PLSwarmKeeperEncounter : PLPersistantEncounterInstance
{
	private GameObject SpecialFog;
	private bool enforcedShipFirst = false;

	public PLSwarmKeeperEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 79;
	}

	public override void InitGame(int inHubID)
	{
		base.InitGame(inHubID);
		
		RenderSettings.ambientSkyColor = new Color (0f, 0f, 0f);
		m_SkyboxMaterial = PLGlobal.Instance.SkyboxMats[2];
		m_FogColor = new Color(0.4f, 0.4f, 0.4f);
		m_FogAmt = 5f;
		m_FogMaxAmt = 0.45f;
		m_FogMultiplier = 0.3f;
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	public override void PlayerEnter(int inHubID)
	{
		base.PlayerEnter(inHubID);
	}

	public void EnforceShip(){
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
			
			// A sector whose first record is another type loses all its records, any keeper
			// further down included, and gains one new keeper record.
			if (shipsInSector.Count == 0 || shipsInSector[0].Type != EShipType.E_SWARM_KEEPER)
			{
				foreach (PLPersistantShipInfo psi in shipsInSector)
				{
					PLServer.Instance.AllPSIs.Remove(psi);
				}
				PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_SWARM_KEEPER, 1, info, 0, false, false, false));
			}
		}
		
	}


	public override void Update()
	{
		base.Update ();

		if(!enforcedShipFirst){
			enforcedShipFirst = true;
			EnforceShip();
		}

		// SpecialFog stays null until InitGameCustomLoadFunction runs, so the fog is not moved
		// before then.
		if( SpecialFog != null && PlayerInEncounter ) 
		{
			PLShipInfoBase viewedShip = null;
			if (PLNetworkManager.Instance.ViewedPawn == null)
			{
				viewedShip = PLEncounterManager.Instance.PlayerShip;
			}
			else
			{
				viewedShip = PLNetworkManager.Instance.ViewedPawn.CurrentShip;
			}
			
			if (viewedShip != null && viewedShip.Exterior != null)
			{
				SpecialFog.transform.position = viewedShip.Exterior.transform.position;
			}
		}
	}
	
	public override void InitGameCustomLoadFunction(int data0, int data1)
	{
		base.InitGameCustomLoadFunction(data0, data1);
		SpecialFog = GameObject.Find("SpecialFog_Keeper");
	}
}
