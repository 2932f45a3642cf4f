/*
 * Resets the sector's persistent ship to the tentacle-eye creature whenever a player enters. It
 * also plays one fixed music track for every ship type and combat state, places enemies at one
 * fixed point, and creates no asteroids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLAlienTentacleCreatureEncounter : PLPersistantEncounterInstance
{
	public PLAlienTentacleCreatureEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	private void EnforceShip()
	{
		// The sector comes from this instance's own GetSectorID, not from the hub ID passed to
		// PlayerEnter.
		PLSectorInfo sectorWithID = PLServer.GetSectorWithID(base.GetSectorID());
		if (sectorWithID != null)
		{
			List<PLPersistantShipInfo> list = new List<PLPersistantShipInfo>();
			foreach (PLPersistantShipInfo plpersistantShipInfo in PLServer.Instance.AllPSIs)
			{
				if (plpersistantShipInfo != null && plpersistantShipInfo.MyCurrentSector == sectorWithID)
				{
					list.Add(plpersistantShipInfo);
				}
			}
			// The sector's ships are replaced when the list is empty or its first entry is another
			// type.
			if (list.Count == 0 || list[0].Type != EShipType.E_ALIEN_TENTACLE_EYE)
			{
				foreach (PLPersistantShipInfo remove in list)
				{
					PLServer.Instance.AllPSIs.Remove(remove);
				}
				PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_ALIEN_TENTACLE_EYE, 1, sectorWithID, 0, false, false, false));
			}
		}
	}

	public override void PlayMusicBasedOnShipType(EShipType inType, bool combat)
	{
		PLMusic.Instance.PlayMusic("mx_infected_commander", combat, false);
	}

	protected override Vector3 GetEmptyLocationForEnemy()
	{
		return new Vector3(-555f, -106f, 438f);
	}

	public override void PlayerEnter(int inHubID)
	{
		// Runs first, so the ship list is already corrected when base.PlayerEnter is called.
		this.EnforceShip();
		base.PlayerEnter(inHubID);
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}
}
