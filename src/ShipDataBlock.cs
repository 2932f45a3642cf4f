using System.Collections.Generic;

/// <summary>
/// One persistent ship (PLPersistantShipInfo) as stored in a save file. ShipType holds an EShipType
/// value and SectorID is -1 for a ship that is in no sector.
/// </summary>
public class ShipDataBlock
{
	public int ShipType;

	public int FactionID;

	public bool IsDestroyed;

	public int SectorID;

	public List<ComponentOverrideData> CompOverrides;

	public string ShipName;

	public float HullPercent;

	public float ShldPercent;

	public int Modifiers;

	public bool IsFlagged;

	public bool ForceHostile;

	public bool ForceHostileAll;

	public string ForceHostileName;

	public string SelectedActorID;

	public int BiscuitsSold;

	public bool WonFBContest;

	public bool EnsureNoCrew;
}
