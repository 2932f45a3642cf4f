/*
 * Plain data containers with public fields and no behaviour, covering pawn items, mission
 * progress, save file headers, PDA entries and class talents. None of them checks or links its own
 * values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PawnItemDataBlock
{
	public EPawnItemType ItemType;

	public int SubType;

	public int Level;

	public int OptionalEquipID;
}

public class MissionDataBlock
{
	public int MissionID;

	public bool Abandoned;

	public bool Ended;

	public bool[] ObjectivesCompleted;

	public int[] ObjectivesAmountCompleted;

	public int[] ObjectivesAmountNeeded;

	public bool[] ObjectivesShownCompletedMessage;

	public bool IsPickupMission;

	public bool RanStartRewards;
}

public class SaveGameDataBasic
{
	public int SaveVerID;

	public string FileName;

	public int GalaxySaveVerID;

	public bool HasGalaxyInfo;

	public DateTime SavedDateTime;
}

public class PDADataBlock
{
	/// <summary>
	/// PDA strings and lists start non-null on a new instance, unlike the arrays and list in
	/// ClassDataBlock and MissionDataBlock, which start null.
	/// </summary>
	public string ActorID = string.Empty;

	public string NPCName = string.Empty;

	public string ShipName = string.Empty;

	public int Type;

	public List<int> LinesAlreadyDisplayed = new List<int>();

	public List<int> LinesToShowPercent = new List<int>();

	public bool SpecialActionCompleted;

	public bool Hostile;
}

public class ClassDataBlock
{
	public int TalentPointsAvailable;

	public int[] Talents;

	public List<PawnItemDataBlock> PawnInventory;
}
