using System.Collections.Generic;

/// <summary>
/// The whole game state that PLSaveGameIO.SaveToFile writes and LoadFromFile reads back, in the same
/// order as the file. The PS_ fields describe the player ship. With loadGalaxy false the ship,
/// mission and sector lists stay empty and AIData stays null.
/// </summary>
public class SaveGameData : SaveGameDataBasic
{
	public int GalaxySeed;

	public float GameTime;

	public int CrewCredits;

	public int CrewLevel;

	public int CrewXP;

	public int CurrentSectorID;

	public bool IronmanMode;

	public int PS_BiscuitsSold;

	public bool PS_BiscuitsSold_WonFBContest;

	public int PS_BiscuitsSold_WhenContestEnded;

	public bool PS_BBAvailable;

	/// <summary>
	/// Five entries, one per faction, copied into PLServer.RepLevels.
	/// </summary>
	public int[] FactionRepInfo;

	public bool BiscuitContestIsOver;

	public string GameName = string.Empty;

	public string PS_ShipName = string.Empty;

	/// <summary>
	/// An EShipType value.
	/// </summary>
	public int PS_ShipType;

	public int PS_Fuel;

	public float PS_Hull;

	public int PS_FBCrateSupply;

	public float PS_CoolantLevel;

	public byte[] PS_AdditionalShipData;

	/// <summary>
	/// The count stored in the file, null slots included. The three lists below hold only the
	/// non-null components, so they can be shorter.
	/// </summary>
	public int PS_NumComponents;

	public List<uint> PS_ComponentHash;

	public List<int> PS_ComponentSortID;

	public List<short> PS_SubTypeData;

	public List<PLPlayerDroppedItem> PS_DroppedItems;

	/// <summary>
	/// One list per class (five).
	/// </summary>
	public List<PawnItemDataBlock>[] LockerInventories;

	public FactionDataBlock[] FactionData;

	public float ChaosLevel;

	public long ActiveChaosEvents;

	public long TalentLockedStatus;

	public ETalents TalentToResearch;

	public int JumpsNeededToResearchTalent;

	/// <summary>
	/// Six entries, copied into PLServer.ResearchMaterials.
	/// </summary>
	public int[] ResearchMaterials;

	public List<PawnItemDataBlock> AtomizerItems;

	/// <summary>
	/// Five slots, one per class. A slot stays null when the save had no player of that class.
	/// </summary>
	public ClassDataBlock[] ClassData;

	public int CrewFactionID;

	public bool PlayerShipIsFlagged;

	public bool PlayerShipIsRevealed;

	public bool LongRangeCommsDisabled;

	public List<int> AlreadyAttemptedToStartPickupMissionID = new List<int>();

	public int SelectedShipTypeID;

	public int ServerShipIDCounter;

	public List<PDADataBlock> PDAs = new List<PDADataBlock>();

	public List<ShipDataBlock> ShipDataBlocks;

	public List<MissionDataBlock> MissionDataBlocks;

	public List<SectorDataBlock> SectorDataBlocks;

	public AIData AIData;
}
