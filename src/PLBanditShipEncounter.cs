/*
 * Keeps one persistent E_INTREPID ship record in the sector the player enters, and strengthens
 * that ship when it spawns. PlayerEnter changes the server-wide AllPSIs list before
 * base.PlayerEnter runs, so the base entry logic works on the adjusted records. SpawnEnemyShip
 * takes whatever the base spawner returns and, for an E_INTREPID, names it and raises its
 * component levels to fixed floors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLBanditShipEncounter : PLPersistantEncounterInstance
{
	public PLBanditShipEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	public override void PlayerEnter(int inHubID)
	{
		PLSectorInfo sectorWithID = PLServer.GetSectorWithID(inHubID);
		if (sectorWithID != null)
		{
			// Matches are gathered into a separate list first, because AllPSIs cannot be modified
			// while it is being enumerated.
			List<PLPersistantShipInfo> list = new List<PLPersistantShipInfo>();
			foreach (PLPersistantShipInfo plpersistantShipInfo in PLServer.Instance.AllPSIs)
			{
				if (plpersistantShipInfo != null && plpersistantShipInfo.MyCurrentSector == sectorWithID)
				{
					list.Add(plpersistantShipInfo);
				}
			}
			// Only the first matching record is checked. If it is already an E_INTREPID, the
			// sector is left alone; otherwise every record in the sector is removed and one new
			// E_INTREPID record is added.
			if (list.Count == 0 || list[0].Type != EShipType.E_INTREPID)
			{
				foreach (PLPersistantShipInfo plpersistantShipInfo2 in list)
				{
					PLServer.Instance.AllPSIs.Remove(plpersistantShipInfo2);
				}
				PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_INTREPID, 1, sectorWithID, 0, false, false, false));
			}
		}
		base.PlayerEnter(inHubID);
	}

	public override PLShipInfoBase SpawnEnemyShip(EShipType inEnemyShipType, PLPersistantShipInfo inPSI)
	{
		PLShipInfoBase plshipInfoBase = base.SpawnEnemyShip(inEnemyShipType, inPSI);
		if (plshipInfoBase != null && inEnemyShipType == EShipType.E_INTREPID)
		{
			plshipInfoBase.ShipName = "Resolution";
			foreach (PLShipComponent plshipComponent in plshipInfoBase.MyStats.AllComponents)
			{
				if (plshipComponent != null)
				{
					switch (plshipComponent.ActualSlotType)
					{
					case ESlotType.E_COMP_HULL:
						// Mathf.Max only ever raises a level: a hull at level 5 stays at 5, and
						// one at level 1 becomes 3.
						plshipComponent.Level = Mathf.Max(3, plshipComponent.Level);
						PLHull plhull = plshipComponent as PLHull;
						if (plhull != null)
						{
							plhull.Tick();
							plhull.Current = plhull.Max * plhull.LevelMultiplier(0.2f, 1f);
						}
						break;
					case ESlotType.E_COMP_REACTOR:
						plshipComponent.Level = Mathf.Max(4, plshipComponent.Level);
						break;
					case ESlotType.E_COMP_TURRET:
						plshipComponent.Level = Mathf.Max(4, plshipComponent.Level);
						break;
					case ESlotType.E_COMP_SHLD:
						plshipComponent.Level = Mathf.Max(4, plshipComponent.Level);
						break;
					}
				}
			}
		}
		return plshipInfoBase;
	}
}
