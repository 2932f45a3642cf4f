/*
 * Sets up the corrupted drone encounter. On entry, the sector's persistent ship records are
 * replaced by one E_CORRUPTED_DRONE record unless the first record already has that type, and
 * base.PlayerEnter then runs on the adjusted list. InitGame runs the base setup first, then
 * overwrites ambient, skybox, fog and exterior light colours with green tones and moves the player
 * ship to a fixed point. Enemies are placed at a fixed location, and the drone music loop starts
 * when warp ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLCorruptedDroneEncounter : PLPersistantEncounterInstance
{
	public PLCorruptedDroneEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	protected override void CreatePlanet()
	{
	}

	public override void OnEndWarp()
	{
		base.OnEndWarp();
		PLMusic.Instance.PlayMusic("mx_corrupteddrone_lp2", true, false);
	}

	public override void InitGame(int inHubID)
	{
		base.InitGame(inHubID);
		RenderSettings.ambientSkyColor = new Color(0.025f, 0.05f, 0.025f);
		this.m_SkyboxMaterial = PLGlobal.Instance.SkyboxMats[2];
		this.m_FogColor = new Color(0f, 0.3f, 0f);
		this.m_FogAmt = 1.5f;
		this.m_FogMaxAmt = 0.7f;
		PLNetworkManager.Instance.CurrentGame.DirectionalLight_ExteriorColor = new Color(0.1f, 0.2f, 0.1f);
		if (PLEncounterManager.Instance.PlayerShip != null)
		{
			// The player starts at (-2000, -1000, 0) and the enemy location is (800, 600, 0):
			// offsets of 2800 and 1600, so about 3,225 units apart.
			PLEncounterManager.Instance.PlayerShip.Exterior.transform.position = new Vector3(-2000f, -1000f, 0f);
		}
	}

	protected override Vector3 GetEmptyLocationForEnemy()
	{
		return new Vector3(800f, 600f, 0f);
	}

	public override void MusicUpdate()
	{
		bool flag = false;
		if (this.CorruptedDroneShipInfo != null && this.CorruptedDroneShipInfo.AlertLevel >= 1)
		{
			flag = true;
		}
	}

	public override void PlayerEnter(int inID)
	{
		PLSectorInfo sectorWithID = PLServer.GetSectorWithID(inID);
		if (sectorWithID != null)
		{
			// Records are collected first so that AllPSIs is not modified while it is being
			// enumerated. An unknown sector ID skips the replacement entirely.
			List<PLPersistantShipInfo> list = new List<PLPersistantShipInfo>();
			foreach (PLPersistantShipInfo plpersistantShipInfo in PLServer.Instance.AllPSIs)
			{
				if (plpersistantShipInfo != null && plpersistantShipInfo.MyCurrentSector == sectorWithID)
				{
					list.Add(plpersistantShipInfo);
				}
			}
			if (list.Count == 0 || list[0].Type != EShipType.E_CORRUPTED_DRONE)
			{
				foreach (PLPersistantShipInfo plpersistantShipInfo2 in list)
				{
					PLServer.Instance.AllPSIs.Remove(plpersistantShipInfo2);
				}
				PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_CORRUPTED_DRONE, 5, sectorWithID, 0, false, false, false));
			}
		}
		base.PlayerEnter(inID);
	}

	public PLCorruptedDroneShipInfo CorruptedDroneShipInfo;
}
