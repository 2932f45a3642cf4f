/*
 * When a player enters, makes sure the hub's sector holds the abandoned destroyer before the base
 * entry logic runs. If the sector has no persistent ship, or the first one found is another type,
 * every ship in that sector is removed and a single abandoned destroyer is added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLAbandonedShip1Encounter : PLPersistantEncounterInstance
{
	public PLAbandonedShip1Encounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	public override void PlayerEnter(int inHubID)
	{
		PLSectorInfo sectorWithID = PLServer.GetSectorWithID(inHubID);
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
			// Only the first matching entry's type is tested, so extra ships behind a correct
			// first one are kept.
			if (list.Count == 0 || list[0].Type != EShipType.E_ABANDONED_SHIP_DESTROYER)
			{
				foreach (PLPersistantShipInfo remove in list)
				{
					PLServer.Instance.AllPSIs.Remove(remove);
				}
				PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_ABANDONED_SHIP_DESTROYER, 0, sectorWithID, 0, false, false, false));
			}
		}
		base.PlayerEnter(inHubID);
	}
}
