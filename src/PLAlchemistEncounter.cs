/*
 * When a player enters, makes sure the entered sector holds the alchemist ship, and then runs the
 * base entry logic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLAlchemistEncounter : PLPersistantEncounterInstance
{
	public PLAlchemistEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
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
			// If the sector has no ships, or the first ship found is not the alchemist, all of the
			// sector's ships are cleared. One alchemist is then added, so the sector ends up with
			// that ship alone.
			if (list.Count == 0 || list[0].Type != EShipType.E_ALCHEMIST)
			{
				foreach (PLPersistantShipInfo remove in list)
				{
					PLServer.Instance.AllPSIs.Remove(remove);
				}
				PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_ALCHEMIST, 1, sectorWithID, 0, false, false, false));
			}
		}
		base.PlayerEnter(inHubID);
	}
}
