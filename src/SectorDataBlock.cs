using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One galaxy sector as stored in a save file. Type holds an ESectorVisualIndication value. PED and
/// DroppedItems are always read back, but they are applied only when HasPED is true.
/// </summary>
public class SectorDataBlock
{
	public int ID;

	public int Type;

	public float FactionStrength;

	public int Faction;

	public Vector3 SectorPosition;

	public string SectorName;

	public int MissionSpecificID;

	public bool LockedToFaction;

	public float LastCalculatedSectorStrength;

	public bool IsPartOfLongRangeWarpNetwork;

	public bool Visited;

	public int BiscuitsSoldCounter;

	public bool HasPED;

	public PLPersistantEncounterData PED;

	public List<PLPlayerDroppedItem_WithTLIData> DroppedItems;
}
