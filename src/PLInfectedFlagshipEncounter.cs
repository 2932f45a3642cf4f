/*
 * Sets up a planet-level infected flagship fight with the same dark, orange-brown fog as the
 * infected sector, keeping shields on. On load it finds the fog, two spawners and a target by
 * name. Each Update, while the fog exists and a player is inside, the master client may spawn a
 * networked infected fighter or carrier that flies to the target, keeping at most six alive. It
 * also eases the fog toward the viewed ship.
 */
using UnityEngine;
using Photon;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public class PLInfectedFlagshipEncounter : PLPersistantPlanetEncounterInstance
{

	public PLInfectedFlagshipEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		this.LevelID = 105;
		this.DisableShieldsInSector = false;
		this.SpaceAmbienceSFX = "sx_space_infected_ambience";
	}

	public override void InitGame(int inHubID)
	{
		base.InitGame(inHubID);
		RenderSettings.ambientSkyColor = new Color(0f, 0f, 0f);
		this.m_SkyboxMaterial = PLGlobal.Instance.SkyboxMats[2];
		this.m_FogColor = new Color(0.4f, 0.2f, 0.0f);
		this.m_FogAmt = 2.0f;
		this.m_FogMaxAmt = 0.9f;
		this.m_FogMultiplier = 2.0f;
	}

	public override void InitGameCustomLoadFunction(int data0, int data1)
	{
		base.InitGameCustomLoadFunction(data0, data1);

		this.InfectedSpecialFog = GameObject.Find("InfectedSpecialFog");
		this.InfectedFighterSpawner = GameObject.Find("InfectedFighterSpawner");
		this.InfectedFighterSpawner2 = GameObject.Find("InfectedFighterSpawner2");
		this.InfectedFighterTarget = GameObject.Find("InfectedFighterTarget");
	}

	public override void Update()
	{
		base.Update();

		if(this.InfectedSpecialFog != null && PlayerInEncounter)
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

			// Pruning destroyed or null ships first lets the count of six mean six ships that are
			// still alive.
			this.CreatedShipInfos.RemoveAll(item => item == null || item.HasBeenDestroyed == true);
			// A 0.001 chance per frame averages one spawn per 1000 frames, about every 17 seconds
			// at 60 fps. Only the master client spawns, and PhotonNetwork.Instantiate replicates
			// the ship to the others.
			if(this.CreatedShipInfos.Count < 6 && UnityEngine.Random.value < 0.001f && PhotonNetwork.isMasterClient)
			{
				GameObject NewInfectedFighter;
				// Range with ints returns 0–9: 0–3 is a fighter at the first spawner (40%), 4–7 is
				// a fighter at the second (40%), and 8–9 is a carrier at the first (20%).
				int lRan = UnityEngine.Random.Range(0, 10);
				if(lRan < 4)
				{
					NewInfectedFighter = PhotonNetwork.Instantiate("NetworkPrefabs/InfectedFighter", this.InfectedFighterSpawner.transform.position + UnityEngine.Random.onUnitSphere*10.0f, Quaternion.identity, 0);
				}
				else if (lRan < 8)
				{
					NewInfectedFighter = PhotonNetwork.Instantiate("NetworkPrefabs/InfectedFighter", this.InfectedFighterSpawner2.transform.position + UnityEngine.Random.onUnitSphere*10.0f, Quaternion.identity, 0);
				}
				else
				{
					NewInfectedFighter = PhotonNetwork.Instantiate("NetworkPrefabs/InfectedCarrier_01", this.InfectedFighterSpawner.transform.position + UnityEngine.Random.onUnitSphere*10.0f, Quaternion.identity, 0);
				}
				
				NewInfectedFighter.GetComponent<PLFlightAI>().TargetObjectToFlyTo = InfectedFighterTarget;
				PLShipInfoBase component = NewInfectedFighter.GetComponent<PLShipInfoBase>();
				// The post-increment hands this ship the current counter and advances it, so the
				// next spawn gets a new ID.
				component.SetShipID(PLServer.ServerSpaceTargetIDCounter++);
				// Registered, it is seen by every ship's sensors from this frame on: its stats are set
				// up at once, as SpawnEnemyShip sets up its ships', not at its Start.
				component.SetupShipStats(false, false);
				this.CreatedShipInfos.Add(component);
			}

			if (lViewed != null && lViewed.Exterior != null)
			{
				this.InfectedSpecialFog.transform.position = Vector3.Lerp(this.InfectedSpecialFog.transform.position, lViewed.Exterior.transform.position, Time.deltaTime);
			}
		}
	}

	GameObject InfectedSpecialFog = null;
	GameObject InfectedFighterSpawner = null;
	GameObject InfectedFighterSpawner2 = null;
	GameObject InfectedFighterTarget = null;
	
	private List<PLShipInfoBase> CreatedShipInfos = new List<PLShipInfoBase>();
}
