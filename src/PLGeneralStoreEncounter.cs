/*
 * Encounter with no asteroids or planet that, on entry, deletes every persistent ship record in
 * the entered sector before base.PlayerEnter runs. The base entry logic therefore finds no saved
 * ships for that sector in AllPSIs.
 */
using System.Collections.Generic;

public class PLGeneralStoreEncounter : PLPersistantEncounterInstance
{
	public PLGeneralStoreEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	protected override void CreatePlanet()
	{
	}

	public override void PlayerEnter(int inID)
	{
		PLSectorInfo sectorWithID = PLServer.GetSectorWithID(inID);
		if (sectorWithID != null)
		{
			// Removal happens in a second loop because AllPSIs cannot change while it is
			// enumerated; an unknown sector ID skips removal.
			List<PLPersistantShipInfo> list = new List<PLPersistantShipInfo>();
			foreach (PLPersistantShipInfo plpersistantShipInfo in PLServer.Instance.AllPSIs)
			{
				if (plpersistantShipInfo != null && plpersistantShipInfo.MyCurrentSector == sectorWithID)
				{
					list.Add(plpersistantShipInfo);
				}
			}
			foreach (PLPersistantShipInfo plpersistantShipInfo2 in list)
			{
				PLServer.Instance.AllPSIs.Remove(plpersistantShipInfo2);
			}
		}
		base.PlayerEnter(inID);
	}
}
