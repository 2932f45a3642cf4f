/*
 * Writes and reads a binary save-game format for the running session, and keeps a list of the save
 * files found on disk. SaveToFile walks server, ship, crew, faction, mission and sector state and
 * writes it field by field. LoadFromFile reads the same sequence back into a SaveGameData, so the
 * two methods must change together, and every count written must be followed by exactly that many
 * entries. A file starts with a save version, a galaxy version and a timestamp, and the directory
 * scan reads only those three to build SaveGamesBasic. Awake sets the directories, Start builds
 * the list, and Update writes timed autosaves into ten rotating slots.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PLSaveGameIO : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake. If several instances run Awake, the last one wins, and nothing here
	/// clears it.
	/// </summary>
	public static PLSaveGameIO Instance;

	/// <summary>
	/// Header-only entries from both save directories, sorted newest first by UpdateFromSaveDir.
	/// ClearOutdatedSaves removes entries below version 28 and deletes their files.
	/// </summary>
	public List<SaveGameDataBasic> SaveGamesBasic = new List<SaveGameDataBasic>();

	/// <summary>
	/// Path of the last save accepted by LoadFromFile, and the file DeleteSaveGame removes. Empty
	/// means no file is tracked.
	/// </summary>
	public string LatestSaveGameFileName = string.Empty;

	/// <summary>
	/// Time.time of the last autosave or new-game start. Update measures the autosave delay from
	/// this value.
	/// </summary>
	private float LastAutoSaveTime;

	/// <summary>
	/// Built from the process working directory in Awake, so saves live under whatever directory
	/// the game was launched from.
	/// </summary>
	private string SaveDir = string.Empty;

	private string AutoSaveDir = string.Empty;

	/// <summary>
	/// Slot number for the next autosave. It can grow past 9; Update takes it modulo 10 when
	/// building the file name.
	/// </summary>
	private int autoSaveID_Highest;

	/// <summary>
	/// Written as the first int of every save. The writer's version-gated blocks compare against
	/// this constant, while LoadFromFile compares the version stored in the file. Raising it
	/// therefore needs matching read branches.
	/// </summary>
	private int CurrentVersionSaveID = 36;

	/// <summary>
	/// Written as the second int. A save counts as having galaxy info only when its stored value is
	/// at least this one.
	/// </summary>
	private int CurrentVersionGalaxySaveID = 11;

	private void Awake()
	{
		Instance = this;
		// Both paths are plain strings; the directories themselves are created later, by
		// UpdateFromSaveDir.
		SaveDir = Directory.GetCurrentDirectory() + "/Saves";
		AutoSaveDir = SaveDir + "/Autosaves";
	}

	public void ResetSaveGameFileName()
	{
		LatestSaveGameFileName = string.Empty;
	}

	public void OnNewGameStarted()
	{
		// Restarts the autosave timer, so the first autosave comes a full delay after the new game
		// begins.
		LastAutoSaveTime = Time.time;
	}

	/// <summary>
	/// Null-tolerant version gate: false for null, otherwise true only from save version 28 up. For
	/// example, 27 gives false and 28 gives true.
	/// </summary>
	public bool CanLoadSaveFile(SaveGameDataBasic inData)
	{
		if (inData == null)
		{
			return false;
		}
		if (inData.SaveVerID >= 28)
		{
			return true;
		}
		return false;
	}

	public bool CheckVersionOfSaveData(SaveGameDataBasic inData)
	{
		// Same threshold as CanLoadSaveFile but without the null check, so a null argument throws
		// a NullReferenceException.
		return inData.SaveVerID >= 28;
	}

	public bool CheckVersionOfGalaxySaveData(SaveGameDataBasic inData)
	{
		// With the current galaxy version of 11, a save storing 10 gives false and one storing 11
		// gives true.
		return inData.GalaxySaveVerID >= CurrentVersionGalaxySaveID;
	}

	public void DeleteSaveGame()
	{
		// Nothing is deleted when no file is tracked.
		if (LatestSaveGameFileName != string.Empty)
		{
			try
			{
				File.Delete(LatestSaveGameFileName);
				// Cleared only after File.Delete returns, so a failed delete keeps the name for a
				// later attempt.
				LatestSaveGameFileName = string.Empty;
			}
			catch (Exception ex)
			{
				// The error is logged and swallowed, and the caller gets no signal that the file
				// remains.
				Debug.Log("DeleteSaveGame EXCEPTION: " + ex.Message + ": Could not delete save file!");
			}
		}
	}

	private void Start()
	{
		// Start runs after Awake, so SaveDir and AutoSaveDir are set before the scan.
		UpdateFromSaveDir();
	}

	public void SaveToFile(string inFileName)
	{
		// Writes nothing unless both the server and the player ship exist. It returns without a
		// message or exception.
		if (!(PLServer.Instance != null) || !(PLEncounterManager.Instance.PlayerShip != null))
		{
			return;
		}
		// The body is written to a side file, and the real name is replaced only once everything
		// has been written. A failure midway therefore leaves the previous save intact. For
		// "x.plsave", the side file is "x.plsave_temp", then "x.plsave_temp0" if that exists, then
		// "x.plsave_temp00".
		string path = inFileName + "_temp";
		if (File.Exists(path))
		{
			path += "0";
		}
		if (File.Exists(path))
		{
			path += "0";
		}
		// File.Create overwrites a file already at that path.
		FileStream output = File.Create(path);
		BinaryWriter binaryWriter = new BinaryWriter(output);
		// Header: version, galaxy version, timestamp. AddSaveGameDataBasicFromDir reads only these
		// three values, so their order and types must stay fixed.
		binaryWriter.Write(CurrentVersionSaveID);
		binaryWriter.Write(CurrentVersionGalaxySaveID);
		DateTime now = DateTime.Now;
		// ToBinary keeps the DateTime kind, and DateTime.FromBinary in the reader restores it.
		binaryWriter.Write(now.ToBinary());
		binaryWriter.Write(PLServer.Instance.GalaxySeed);
		// The reader takes this slot with ReadSingle into GameTime, so it must stay a 4-byte
		// float.
		binaryWriter.Write(PLNetworkManager.Instance.Stats_GameEndTime);
		binaryWriter.Write(PLServer.Instance.CurrentCrewCredits);
		binaryWriter.Write(PLServer.Instance.CurrentCrewLevel);
		binaryWriter.Write(PLServer.Instance.CurrentCrewXP);
		// Read back as CurrentSectorID.
		binaryWriter.Write(PLServer.Instance.GetCurrentHubID());
		binaryWriter.Write(PLServer.Instance.IronmanModeIsActive);
		binaryWriter.Write(PLServer.Instance.PlayerCrew_BiscuitsSold);
		binaryWriter.Write(PLServer.Instance.PlayerCrew_WonFBContest);
		binaryWriter.Write(PLServer.Instance.PlayerCrew_BiscuitsSold_WhenContestEnded);
		binaryWriter.Write(PLServer.Instance.BiscuitBombAvailable);
		// Five reputation values, read back into FactionRepInfo[0] to [4] in the same order.
		binaryWriter.Write(PLServer.Instance.RepLevels[0]);
		binaryWriter.Write(PLServer.Instance.RepLevels[1]);
		binaryWriter.Write(PLServer.Instance.RepLevels[2]);
		binaryWriter.Write(PLServer.Instance.RepLevels[3]);
		binaryWriter.Write(PLServer.Instance.RepLevels[4]);
		binaryWriter.Write(PLServer.Instance.BiscuitContestIsOver);
		// The Photon room name, read back as GameName.
		binaryWriter.Write(PhotonNetwork.room.name);
		binaryWriter.Write(PLEncounterManager.Instance.PlayerShip.ShipName);
		binaryWriter.Write((int)PLEncounterManager.Instance.PlayerShip.ShipTypeID);
		binaryWriter.Write(PLEncounterManager.Instance.PlayerShip.NumberOfFuelCapsules);
		binaryWriter.Write(PLEncounterManager.Instance.PlayerShip.MyStats.HullCurrent);
		binaryWriter.Write(PLEncounterManager.Instance.PlayerShip.FBCrateSupply);
		binaryWriter.Write(PLEncounterManager.Instance.PlayerShip.ReactorCoolantLevelPercent);
		// Length-prefixed, so the reader can take exactly this many bytes with ReadBytes.
		byte[] additionalDataForSaveIO = PLEncounterManager.Instance.PlayerShip.GetAdditionalDataForSaveIO();
		binaryWriter.Write(additionalDataForSaveIO.Length);
		binaryWriter.Write(additionalDataForSaveIO);
		// The count includes null slots. Each null gets a placeholder triple, so the count still
		// matches the entries written.
		binaryWriter.Write(PLEncounterManager.Instance.PlayerShip.MyStats.AllComponents.Count);
		for (int i = 0; i < PLEncounterManager.Instance.PlayerShip.MyStats.AllComponents.Count; i++)
		{
			PLShipComponent component = PLEncounterManager.Instance.PlayerShip.MyStats.AllComponents[i];
			if (component != null)
			{
				binaryWriter.Write(component.getHash());
				binaryWriter.Write(component.SortID);
				binaryWriter.Write(component.SubTypeData);
			}
			else
			{
				// Sentinel for an empty slot. The reader drops any entry whose hash is 0 and whose
				// sort ID is -1.
				binaryWriter.Write(0u);
				binaryWriter.Write(-1);
				binaryWriter.Write((short)0);
			}
		}
		// Ship-level dropped items store only a hash and a position. Sector dropped items also
		// carry sub-hub and interior IDs.
		binaryWriter.Write(PLEncounterManager.Instance.PlayerShip.AllPlayerDroppedItems.Count);
		for (int j = 0; j < PLEncounterManager.Instance.PlayerShip.AllPlayerDroppedItems.Count; j++)
		{
			binaryWriter.Write(PLEncounterManager.Instance.PlayerShip.AllPlayerDroppedItems[j].ItemHash);
			binaryWriter.Write(PLEncounterManager.Instance.PlayerShip.AllPlayerDroppedItems[j].Position.x);
			binaryWriter.Write(PLEncounterManager.Instance.PlayerShip.AllPlayerDroppedItems[j].Position.y);
			binaryWriter.Write(PLEncounterManager.Instance.PlayerShip.AllPlayerDroppedItems[j].Position.z);
		}
		// Five class slots, 0 to 4. Each slot always gets a count, which is 0 when neither a
		// player nor a locker exists.
		for (int k = 0; k < 5; k++)
		{
			PLPlayer player = PLServer.Instance.GetCachedFriendlyPlayerOfClass(k);
			PLPawnInventoryBase playerInventory = null;
			PLPawnInventoryBase lockerInventory = null;
			if (player != null)
			{
				playerInventory = player.MyInventory;
			}
			PLServerClassInfo classInfo = PLServer.Instance.ClassInfos[k];
			if (classInfo != null)
			{
				lockerInventory = classInfo.ClassLockerInventory;
			}
			// Carried items and class-locker items share one count, so the reader gets a single
			// combined list per class. Only non-null items count. For example, 3 carried plus 2 in
			// the locker writes 5, followed by five triples.
			int itemCount = 0;
			if (playerInventory != null)
			{
				// Counting and writing each call GetAllItems(true). Both passes must yield the
				// same non-null items in the same order, or the count will not match the entries.
				foreach (List<PLPawnItem> itemList in playerInventory.GetAllItems(true))
				{
					foreach (PLPawnItem pawnItem in itemList)
					{
						if (pawnItem != null)
						{
							itemCount++;
						}
					}
				}
			}
			if (lockerInventory != null)
			{
				foreach (List<PLPawnItem> lockerItemList in lockerInventory.GetAllItems(true))
				{
					foreach (PLPawnItem lockerItem in lockerItemList)
					{
						if (lockerItem != null)
						{
							itemCount++;
						}
					}
				}
			}
			binaryWriter.Write(itemCount);
			if (playerInventory != null)
			{
				foreach (List<PLPawnItem> itemList in playerInventory.GetAllItems(true))
				{
					foreach (PLPawnItem pawnItem in itemList)
					{
						if (pawnItem != null)
						{
							binaryWriter.Write((int)pawnItem.PawnItemType);
							binaryWriter.Write(pawnItem.SubType);
							binaryWriter.Write(pawnItem.Level);
						}
					}
				}
			}
			// With no locker, nothing more is written for this class and the loop moves to the
			// next class.
			if (lockerInventory == null)
			{
				continue;
			}
			foreach (List<PLPawnItem> lockerItemList in lockerInventory.GetAllItems(true))
			{
				foreach (PLPawnItem lockerItem in lockerItemList)
				{
					if (lockerItem != null)
					{
						binaryWriter.Write((int)lockerItem.PawnItemType);
						binaryWriter.Write(lockerItem.SubType);
						binaryWriter.Write(lockerItem.Level);
					}
				}
			}
		}
		// Count first, then entries. Nulls are skipped in both passes, so the count matches the
		// records.
		int factionCount = 0;
		foreach (PLFactionInfo faction in PLGlobal.Instance.Galaxy.AllFactions)
		{
			if (faction != null)
			{
				factionCount++;
			}
		}
		binaryWriter.Write(factionCount);
		foreach (PLFactionInfo faction in PLGlobal.Instance.Galaxy.AllFactions)
		{
			if (faction != null)
			{
				binaryWriter.Write(faction.FactionID);
				binaryWriter.Write(faction.FactionAI_Continuous_GalaxySpreadLimit);
				binaryWriter.Write(faction.FactionAI_Continuous_GalaxySpreadFactor);
			}
		}
		// The reader takes chaos events and talent lock status with ReadInt64, so those two fields
		// must be written as 64-bit values.
		binaryWriter.Write(PLServer.Instance.ChaosLevel);
		binaryWriter.Write(PLServer.Instance.ActiveChaosEvents);
		binaryWriter.Write(PLServer.Instance.TalentLockedStatus);
		binaryWriter.Write((int)PLServer.Instance.TalentToResearch);
		binaryWriter.Write(PLServer.Instance.JumpsNeededToResearchTalent);
		// Six research material counts, read back in order into ResearchMaterials[0] to [5].
		binaryWriter.Write(PLServer.Instance.ResearchMaterials[0]);
		binaryWriter.Write(PLServer.Instance.ResearchMaterials[1]);
		binaryWriter.Write(PLServer.Instance.ResearchMaterials[2]);
		binaryWriter.Write(PLServer.Instance.ResearchMaterials[3]);
		binaryWriter.Write(PLServer.Instance.ResearchMaterials[4]);
		binaryWriter.Write(PLServer.Instance.ResearchMaterials[5]);
		// Research locker items. The reader loads them into AtomizerItems.
		int researchItemCount = 0;
		foreach (PLPawnItem researchItem in PLServer.Instance.ResearchLockerInventory.AllItems)
		{
			if (researchItem != null)
			{
				researchItemCount++;
			}
		}
		binaryWriter.Write(researchItemCount);
		foreach (PLPawnItem researchItem in PLServer.Instance.ResearchLockerInventory.AllItems)
		{
			if (researchItem != null)
			{
				binaryWriter.Write((int)researchItem.PawnItemType);
				binaryWriter.Write(researchItem.SubType);
				binaryWriter.Write(researchItem.Level);
			}
		}
		// Second per-class block, holding a presence flag, talent points, talents and the player's
		// own inventory. An absent player writes only a false flag, which makes the reader leave
		// that ClassData slot null.
		for (int l = 0; l < 5; l++)
		{
			PLPlayer player = PLServer.Instance.GetCachedFriendlyPlayerOfClass(l);
			if (player == null)
			{
				binaryWriter.Write(value: false);
				continue;
			}
			binaryWriter.Write(value: true);
			binaryWriter.Write(player.TalentPointsAvailable);
			int talentCount = player.Talents.Length;
			binaryWriter.Write(talentCount);
			for (int m = 0; m < talentCount; m++)
			{
				binaryWriter.Write(player.Talents[m]);
			}
			// Each item here carries EquipID as a fourth int, which the reader stores as
			// OptionalEquipID.
			int inventoryCount = player.MyInventory.AllItems.Count;
			binaryWriter.Write(inventoryCount);
			for (int n = 0; n < inventoryCount; n++)
			{
				binaryWriter.Write((int)player.MyInventory.AllItems[n].PawnItemType);
				binaryWriter.Write(player.MyInventory.AllItems[n].SubType);
				binaryWriter.Write(player.MyInventory.AllItems[n].Level);
				binaryWriter.Write(player.MyInventory.AllItems[n].EquipID);
			}
		}
		binaryWriter.Write(PLServer.Instance.CrewFactionID);
		binaryWriter.Write(PLEncounterManager.Instance.PlayerShip.IsFlagged);
		binaryWriter.Write(PLServer.Instance.IsCrewRepRevealed);
		binaryWriter.Write(PLServer.Instance.LongRangeCommsDisabled);
		// Count, then IDs. The reader appends them to sgd.AlreadyAttemptedToStartPickupMissionID.
		int attemptedMissionCount = PLServer.Instance.AlreadyAttemptedToStartPickupMissionID.Count;
		binaryWriter.Write(attemptedMissionCount);
		foreach (int missionID in PLServer.Instance.AlreadyAttemptedToStartPickupMissionID)
		{
			binaryWriter.Write(missionID);
		}
		binaryWriter.Write(PLNetworkManager.Instance.SelectedShipTypeID);
		// Read back as ServerShipIDCounter.
		binaryWriter.Write(PLServer.ServerSpaceTargetIDCounter);
		int pdaCount = 0;
		foreach (PLPersistantDialogueActor pda in PLServer.Instance.AllPDAs)
		{
			if (pda != null)
			{
				pdaCount++;
			}
		}
		binaryWriter.Write(pdaCount);
		foreach (PLPersistantDialogueActor pda in PLServer.Instance.AllPDAs)
		{
			if (pda == null)
			{
				continue;
			}
			// Type tag: 0 for NPC actors, 1 for ship actors, 2 for any other kind. The reader
			// switches on it, and for 2 it reads nothing before the displayed-lines list.
			PLPersistantDialogueActorNPC npcActor = pda as PLPersistantDialogueActorNPC;
			PLPersistantDialogueActorShip shipActor = pda as PLPersistantDialogueActorShip;
			if (npcActor != null)
			{
				binaryWriter.Write(0);
				binaryWriter.Write(npcActor.Hostile);
				binaryWriter.Write(npcActor.DialogueActorID);
				try
				{
					// A null name is written as an empty string, so the reader always finds the
					// name field.
					binaryWriter.Write(npcActor.NPCName ?? string.Empty);
				}
				catch (ArgumentNullException)
				{
					Debug.DebugBreak();
				}
			}
			else if (shipActor != null)
			{
				binaryWriter.Write(1);
				binaryWriter.Write(shipActor.Hostile);
				binaryWriter.Write(shipActor.DialogueActorID);
				binaryWriter.Write(shipActor.ShipName);
				binaryWriter.Write(shipActor.SpecialActionCompleted);
				// The percent list is length-prefixed, and the reader appends the entries in this
				// order.
				binaryWriter.Write(shipActor.LinesToShowPercent.Count);
				foreach (int linePercent in shipActor.LinesToShowPercent)
				{
					binaryWriter.Write(linePercent);
				}
			}
			else
			{
				binaryWriter.Write(2);
			}
			// Written for every actor type, after the type-specific part, and always read after
			// the switch.
			int linesDisplayedCount = pda.LinesAleradyDisplayed.Count;
			binaryWriter.Write(linesDisplayedCount);
			foreach (int lineID in pda.LinesAleradyDisplayed)
			{
				binaryWriter.Write(lineID);
			}
		}
		// Persistent ship infos use the same count-then-write pattern, with nulls skipped in both
		// passes.
		int shipInfoCount = 0;
		foreach (PLPersistantShipInfo shipInfo in PLServer.Instance.AllPSIs)
		{
			if (shipInfo != null)
			{
				shipInfoCount++;
			}
		}
		binaryWriter.Write(shipInfoCount);
		foreach (PLPersistantShipInfo shipInfo in PLServer.Instance.AllPSIs)
		{
			if (shipInfo == null)
			{
				continue;
			}
			binaryWriter.Write((int)shipInfo.Type);
			binaryWriter.Write(shipInfo.FactionID);
			binaryWriter.Write(shipInfo.IsShipDestroyed);
			// -1 marks a ship with no current sector.
			if (shipInfo.MyCurrentSector != null)
			{
				binaryWriter.Write(shipInfo.MyCurrentSector.ID);
			}
			else
			{
				binaryWriter.Write(-1);
			}
			// After this string, the component override list is written as a count followed by
			// eight fields per override. The reader reads them in the same order.
			binaryWriter.Write(shipInfo.ShipName);
			binaryWriter.Write(shipInfo.CompOverrides.Count);
			foreach (ComponentOverrideData compOverride in shipInfo.CompOverrides)
			{
				binaryWriter.Write(compOverride.CompLevel);
				binaryWriter.Write(compOverride.CompTypeToReplace);
				binaryWriter.Write(compOverride.CompSubType);
				binaryWriter.Write(compOverride.CompType);
				binaryWriter.Write(compOverride.ReplaceExistingComp);
				binaryWriter.Write(compOverride.CompSubTypeToReplace);
				binaryWriter.Write(compOverride.SlotNumberToReplace);
				binaryWriter.Write(compOverride.IsCargo);
			}
			binaryWriter.Write(shipInfo.HullPercent);
			binaryWriter.Write(shipInfo.ShldPercent);
			binaryWriter.Write(shipInfo.Modifiers);
			binaryWriter.Write(shipInfo.IsFlagged);
			binaryWriter.Write(shipInfo.ForcedHostile);
			binaryWriter.Write(shipInfo.ForcedHostileAll);
			binaryWriter.Write(shipInfo.ForcedHostileName);
			binaryWriter.Write(shipInfo.SelectedActorID);
			// These gates test the writer's own constant, so at version 36 all three fields are
			// written. The reader applies the same thresholds (29, 34, 36) to the version stored
			// in the file.
			if (CurrentVersionSaveID >= 29)
			{
				binaryWriter.Write(shipInfo.BiscuitsSold);
			}
			if (CurrentVersionSaveID >= 34)
			{
				PLPersistantShipInfo_FBRival rivalShipInfo = shipInfo as PLPersistantShipInfo_FBRival;
				if (rivalShipInfo != null)
				{
					binaryWriter.Write(rivalShipInfo.WonFBContest);
				}
				else
				{
					// Non-rival ships still write false, so every ship record has the same layout.
					binaryWriter.Write(value: false);
				}
			}
			if (CurrentVersionSaveID >= 36)
			{
				binaryWriter.Write(shipInfo.EnsureNoCrew);
			}
		}
		// Missions: type ID, two flags and the non-null objectives, followed by the pickup flags.
		int missionCount = 0;
		foreach (PLMissionBase mission in PLServer.Instance.AllMissions)
		{
			if (mission != null)
			{
				missionCount++;
			}
		}
		binaryWriter.Write(missionCount);
		foreach (PLMissionBase mission in PLServer.Instance.AllMissions)
		{
			if (mission == null)
			{
				continue;
			}
			binaryWriter.Write(mission.MissionTypeID);
			binaryWriter.Write(mission.Abandoned);
			binaryWriter.Write(mission.Ended);
			int objectiveCount = 0;
			foreach (PLMissionObjective objective in mission.Objectives)
			{
				if (objective != null)
				{
					objectiveCount++;
				}
			}
			binaryWriter.Write(objectiveCount);
			foreach (PLMissionObjective objective in mission.Objectives)
			{
				if (objective != null)
				{
					binaryWriter.Write(objective.IsCompleted);
					binaryWriter.Write(objective.AmountCompleted);
					binaryWriter.Write(objective.AmountNeeded);
					binaryWriter.Write(objective.HasShownCompletedMessage);
				}
			}
			// Both of these bools are always written, because the reader always reads both.
			binaryWriter.Write(mission.IsPickupMission);
			PLPickupMissionBase pickupMission = mission as PLPickupMissionBase;
			if (pickupMission != null)
			{
				binaryWriter.Write(pickupMission.RanStartRewards);
			}
			else
			{
				// Non-pickup missions write false for RanStartRewards.
				binaryWriter.Write(value: false);
			}
		}
		// Sectors come from the galaxy dictionary's values, with nulls skipped in both passes.
		int sectorCount = 0;
		foreach (PLSectorInfo sector in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			if (sector != null)
			{
				sectorCount++;
			}
		}
		binaryWriter.Write(sectorCount);
		foreach (PLSectorInfo sector in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			if (sector == null)
			{
				continue;
			}
			binaryWriter.Write(sector.ID);
			binaryWriter.Write((int)sector.VisualIndication);
			binaryWriter.Write(sector.FactionStrength);
			binaryWriter.Write(sector.MySPI.Faction);
			binaryWriter.Write(sector.Position.x);
			binaryWriter.Write(sector.Position.y);
			binaryWriter.Write(sector.Position.z);
			binaryWriter.Write(sector.Name);
			binaryWriter.Write(sector.MissionSpecificID);
			binaryWriter.Write(sector.LockedToFaction);
			binaryWriter.Write(sector.LastCalculatedSectorStength);
			binaryWriter.Write(sector.IsPartOfLongRangeWarpNetwork);
			binaryWriter.Write(sector.Visited);
			binaryWriter.Write(sector.BiscuitsSoldCounter);
			// The reader reads every dictionary below whatever this flag says, so both branches
			// must emit the same number of blocks.
			PLPersistantEncounterInstance encounterInstance = PLEncounterManager.Instance.GetPersistantEncounterInstanceAtID(sector.ID);
			if (encounterInstance != null)
			{
				binaryWriter.Write(value: true);
				WriteDictionaryIntTPDE(encounterInstance.MyPersistantData.GetTraderInfoDictionary(), binaryWriter);
				WriteDictionaryIntSENE(encounterInstance.MyPersistantData.SpecialNetObjectPersistantData, binaryWriter);
				WriteDictionaryIntBool(encounterInstance.MyPersistantData.PickupObjectPersistantData, binaryWriter);
				WriteDictionaryIntBool(encounterInstance.MyPersistantData.PickupComponentPersistantData, binaryWriter);
				WriteDictionaryIntBool(encounterInstance.MyPersistantData.PickupRandomComponentPersistantData, binaryWriter);
				WriteDictionaryIntBool(encounterInstance.MyPersistantData.ProbePickupPersistantData, binaryWriter);
				WriteDictionaryStringString(encounterInstance.MyPersistantData.MiscPersistantData, binaryWriter);
				binaryWriter.Write(encounterInstance.AllPlayerDroppedItems.Count);
				for (int droppedIndex = 0; droppedIndex < encounterInstance.AllPlayerDroppedItems.Count; droppedIndex++)
				{
					binaryWriter.Write(encounterInstance.AllPlayerDroppedItems[droppedIndex].ItemHash);
					binaryWriter.Write(encounterInstance.AllPlayerDroppedItems[droppedIndex].Position.x);
					binaryWriter.Write(encounterInstance.AllPlayerDroppedItems[droppedIndex].Position.y);
					binaryWriter.Write(encounterInstance.AllPlayerDroppedItems[droppedIndex].Position.z);
					binaryWriter.Write(encounterInstance.AllPlayerDroppedItems[droppedIndex].SubHubID);
					binaryWriter.Write(encounterInstance.AllPlayerDroppedItems[droppedIndex].InteriorID);
				}
			}
			else
			{
				// A false flag followed by eight zero counts, one for each block the reader reads:
				// trader map, special net objects, four int-bool maps (pickup object, pickup
				// component, pickup random component, probe), the string map and the dropped-item
				// list. Each comes back empty.
				binaryWriter.Write(value: false);
				binaryWriter.Write(0);
				binaryWriter.Write(0);
				binaryWriter.Write(0);
				binaryWriter.Write(0);
				binaryWriter.Write(0);
				binaryWriter.Write(0);
				binaryWriter.Write(0);
				binaryWriter.Write(0);
			}
		}
		AIData aiData = PLGlobal.Instance.LoadedAIData;
		// AI data is written last. The reader also reads it last, inside a try.
		PLAIIO.WriteToBinary(aiData, binaryWriter);
		binaryWriter.Close();
		output.Close();
		// File.Move throws when the destination exists, so the old save is deleted first and the
		// side file then takes its name.
		if (File.Exists(inFileName))
		{
			File.Delete(inFileName);
		}
		File.Move(path, inFileName);
		// The confirmation goes to the front of the console text list.
		PLNetworkManager.Instance.ConsoleText.Insert(0, "Game has been saved to file: " + Path.GetFileName(inFileName));
	}

	/// <summary>
	/// Layout: entry count, then for each key the key, ServerWareIDCounter, a non-null ware count,
	/// and a type and hash for each ware. The counting loop gives the same value as
	/// inDictionary.Count.
	/// </summary>
	private void WriteDictionaryIntTPDE(Dictionary<int, TraderPersistantDataEntry> inDictionary, BinaryWriter inWriter)
	{
		int count = 0;
		foreach (int key in inDictionary.Keys)
		{
			count++;
		}
		inWriter.Write(count);
		foreach (int key in inDictionary.Keys)
		{
			inWriter.Write(key);
			// Ware keys are not written. The reader renumbers wares 0 to n-1 in enumeration order.
			TraderPersistantDataEntry traderPersistantDataEntry = inDictionary[key];
			inWriter.Write(traderPersistantDataEntry.ServerWareIDCounter);
			int wareCount = 0;
			foreach (int wareKey in traderPersistantDataEntry.Wares.Keys)
			{
				PLWare ware = traderPersistantDataEntry.Wares[wareKey];
				if (ware != null)
				{
					wareCount++;
				}
			}
			inWriter.Write(wareCount);
			foreach (int wareKey in traderPersistantDataEntry.Wares.Keys)
			{
				PLWare ware = traderPersistantDataEntry.Wares[wareKey];
				if (ware != null)
				{
					inWriter.Write((int)ware.WareType);
					inWriter.Write(ware.getHash());
				}
			}
		}
	}

	/// <summary>
	/// Count, then each key with its PersistantState bool.
	/// </summary>
	private void WriteDictionaryIntSENE(Dictionary<int, PLSpecialEncounterNetObjectPersistantData> inDictionary, BinaryWriter inWriter)
	{
		int count = 0;
		foreach (int key in inDictionary.Keys)
		{
			count++;
		}
		inWriter.Write(count);
		foreach (int key in inDictionary.Keys)
		{
			inWriter.Write(key);
			inWriter.Write(inDictionary[key].PersistantState);
		}
	}

	/// <summary>
	/// Count, then key and value pairs. The reader rebuilds the map by key, so enumeration order
	/// does not matter.
	/// </summary>
	private void WriteDictionaryIntBool(Dictionary<int, bool> inDictionary, BinaryWriter inWriter)
	{
		int count = 0;
		foreach (int key in inDictionary.Keys)
		{
			count++;
		}
		inWriter.Write(count);
		foreach (int key in inDictionary.Keys)
		{
			inWriter.Write(key);
			inWriter.Write(inDictionary[key]);
		}
	}

	/// <summary>
	/// Count, then key and value strings. A null value would make BinaryWriter.Write throw.
	/// </summary>
	private void WriteDictionaryStringString(Dictionary<string, string> inDictionary, BinaryWriter inWriter)
	{
		int count = 0;
		foreach (string key in inDictionary.Keys)
		{
			count++;
		}
		inWriter.Write(count);
		foreach (string key in inDictionary.Keys)
		{
			inWriter.Write(key);
			inWriter.Write(inDictionary[key]);
		}
	}

	/// <summary>
	/// Inverse of WriteDictionaryIntTPDE. Each trader entry reads a key, the ware ID counter, a
	/// ware count and two ints per ware.
	/// </summary>
	private Dictionary<int, TraderPersistantDataEntry> ReadDictionaryIntTPDE(BinaryReader inReader)
	{
		Dictionary<int, TraderPersistantDataEntry> dictionary = new Dictionary<int, TraderPersistantDataEntry>();
		int count = inReader.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			TraderPersistantDataEntry traderPersistantDataEntry = new TraderPersistantDataEntry();
			int key = inReader.ReadInt32();
			traderPersistantDataEntry.ServerWareIDCounter = inReader.ReadInt32();
			int wareCount = inReader.ReadInt32();
			for (int j = 0; j < wareCount; j++)
			{
				int inHash = inReader.ReadInt32();
				uint inSortID = inReader.ReadUInt32();
				// The second int is read as unsigned and cast back to int. Wares are keyed by
				// their position j, not by any stored key.
				PLWare value = PLWare.CreateFromHash(inHash, (int)inSortID);
				traderPersistantDataEntry.Wares.Add(j, value);
			}
			dictionary.Add(key, traderPersistantDataEntry);
		}
		return dictionary;
	}

	/// <summary>
	/// Inverse of WriteDictionaryIntSENE. It builds a new persistent-data object holding only the
	/// state flag.
	/// </summary>
	private Dictionary<int, PLSpecialEncounterNetObjectPersistantData> ReadDictionaryIntSENE(BinaryReader inReader)
	{
		Dictionary<int, PLSpecialEncounterNetObjectPersistantData> dictionary = new Dictionary<int, PLSpecialEncounterNetObjectPersistantData>();
		int count = inReader.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			int key = inReader.ReadInt32();
			bool persistantState = inReader.ReadBoolean();
			PLSpecialEncounterNetObjectPersistantData persistantData = new PLSpecialEncounterNetObjectPersistantData();
			persistantData.PersistantState = persistantState;
			dictionary.Add(key, persistantData);
		}
		return dictionary;
	}

	/// <summary>
	/// Inverse of WriteDictionaryIntBool. A repeated key in the file would make Add throw.
	/// </summary>
	private Dictionary<int, bool> ReadDictionaryIntBool(BinaryReader inReader)
	{
		Dictionary<int, bool> dictionary = new Dictionary<int, bool>();
		int count = inReader.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			int key = inReader.ReadInt32();
			bool value = inReader.ReadBoolean();
			dictionary.Add(key, value);
		}
		return dictionary;
	}

	/// <summary>
	/// Inverse of WriteDictionaryStringString.
	/// </summary>
	private Dictionary<string, string> ReadDictionaryStringString(BinaryReader inReader)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		int count = inReader.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			string key = inReader.ReadString();
			string value = inReader.ReadString();
			dictionary.Add(key, value);
		}
		return dictionary;
	}

	/// <summary>
	/// Fills sgd by reading fields in the exact order SaveToFile writes them, using stored-version
	/// checks to supply defaults for fields older saves lack. With loadGalaxy false, it stops after
	/// the dialogue actors and leaves the ship, mission and sector lists empty.
	/// </summary>
	public bool LoadFromFile(string inFileName, ref SaveGameData sgd, bool loadGalaxy = true)
	{
		// File.Open throws if the file is missing, so the checks below only see a stream that
		// opened.
		FileStream input = File.Open(inFileName, FileMode.Open);
		BinaryReader binaryReader = new BinaryReader(input);
		// This becomes true whenever the stream is readable. That includes saves below version 28,
		// for which only SaveVerID and FileName are filled.
		bool result = false;
		if (input != null && input.CanRead && binaryReader != null)
		{
			sgd.SaveVerID = binaryReader.ReadInt32();
			sgd.FileName = inFileName;
			if (CheckVersionOfSaveData(sgd))
			{
				// Only accepted saves become the file that DeleteSaveGame targets.
				LatestSaveGameFileName = inFileName;
				sgd.GalaxySaveVerID = binaryReader.ReadInt32();
				sgd.HasGalaxyInfo = CheckVersionOfGalaxySaveData(sgd);
				sgd.SavedDateTime = DateTime.FromBinary(binaryReader.ReadInt64());
				sgd.GalaxySeed = binaryReader.ReadInt32();
				sgd.GameTime = binaryReader.ReadSingle();
				sgd.CrewCredits = binaryReader.ReadInt32();
				sgd.CrewLevel = binaryReader.ReadInt32();
				sgd.CrewXP = binaryReader.ReadInt32();
				sgd.CurrentSectorID = binaryReader.ReadInt32();
				sgd.IronmanMode = binaryReader.ReadBoolean();
				// Optional fields are read only from versions that wrote them; otherwise defaults
				// apply. A version 29 file gets 0 biscuits sold, both contest flags false and the
				// biscuit bomb unavailable.
				if (sgd.SaveVerID >= 30)
				{
					sgd.PS_BiscuitsSold = binaryReader.ReadInt32();
				}
				else
				{
					sgd.PS_BiscuitsSold = 0;
				}
				if (sgd.SaveVerID >= 33)
				{
					sgd.PS_BiscuitsSold_WonFBContest = binaryReader.ReadBoolean();
				}
				else
				{
					sgd.PS_BiscuitsSold_WonFBContest = false;
				}
				if (sgd.SaveVerID >= 33)
				{
					sgd.PS_BiscuitsSold_WhenContestEnded = binaryReader.ReadInt32();
				}
				else
				{
					sgd.PS_BiscuitsSold_WhenContestEnded = 0;
				}
				if (sgd.SaveVerID >= 31)
				{
					sgd.PS_BBAvailable = binaryReader.ReadBoolean();
				}
				else
				{
					sgd.PS_BBAvailable = false;
				}
				// Always five entries, matching the five values SaveToFile writes.
				sgd.FactionRepInfo = new int[5];
				sgd.FactionRepInfo[0] = binaryReader.ReadInt32();
				sgd.FactionRepInfo[1] = binaryReader.ReadInt32();
				sgd.FactionRepInfo[2] = binaryReader.ReadInt32();
				sgd.FactionRepInfo[3] = binaryReader.ReadInt32();
				sgd.FactionRepInfo[4] = binaryReader.ReadInt32();
				if (sgd.SaveVerID >= 32)
				{
					sgd.BiscuitContestIsOver = binaryReader.ReadBoolean();
				}
				else
				{
					sgd.BiscuitContestIsOver = false;
				}
				sgd.GameName = binaryReader.ReadString();
				sgd.PS_ShipName = binaryReader.ReadString();
				sgd.PS_ShipType = binaryReader.ReadInt32();
				sgd.PS_Fuel = binaryReader.ReadInt32();
				sgd.PS_Hull = binaryReader.ReadSingle();
				if (sgd.SaveVerID >= 30)
				{
					sgd.PS_FBCrateSupply = binaryReader.ReadInt32();
				}
				else
				{
					sgd.PS_FBCrateSupply = 0;
				}
				sgd.PS_CoolantLevel = binaryReader.ReadSingle();
				if (sgd.SaveVerID >= 32)
				{
					// The length prefix tells ReadBytes exactly how many bytes to take.
					int additionalDataLength = binaryReader.ReadInt32();
					sgd.PS_AdditionalShipData = binaryReader.ReadBytes(additionalDataLength);
				}
				else
				{
					sgd.PS_AdditionalShipData = new byte[0];
				}
				sgd.PS_NumComponents = binaryReader.ReadInt32();
				// Capacities come from the stored count, but sentinel entries are dropped. With 10
				// stored and 2 empty, the lists hold 8 while PS_NumComponents stays 10.
				sgd.PS_ComponentHash = new List<uint>(sgd.PS_NumComponents);
				sgd.PS_ComponentSortID = new List<int>(sgd.PS_NumComponents);
				sgd.PS_SubTypeData = new List<short>(sgd.PS_NumComponents);
				sgd.LockerInventories = new List<PawnItemDataBlock>[5];
				for (int i = 0; i < sgd.PS_NumComponents; i++)
				{
					uint componentHash = binaryReader.ReadUInt32();
					int sortID = binaryReader.ReadInt32();
					short subTypeData = binaryReader.ReadInt16();
					if (componentHash != 0 || sortID != -1)
					{
						sgd.PS_ComponentHash.Add(componentHash);
						sgd.PS_ComponentSortID.Add(sortID);
						sgd.PS_SubTypeData.Add(subTypeData);
					}
				}
				sgd.PS_DroppedItems = new List<PLPlayerDroppedItem>();
				// That is, version 30 and up. Older saves get an empty list.
				if (sgd.SaveVerID > 29)
				{
					int droppedItemCount = binaryReader.ReadInt32();
					for (int j = 0; j < droppedItemCount; j++)
					{
						uint inItemHash = binaryReader.ReadUInt32();
						float x = binaryReader.ReadSingle();
						float y = binaryReader.ReadSingle();
						float z = binaryReader.ReadSingle();
						sgd.PS_DroppedItems.Add(new PLPlayerDroppedItem(inItemHash, new Vector3(x, y, z), -1));
					}
				}
				// Each class's combined carried and locker items go into LockerInventories[k].
				// Items of type None are read but not kept.
				for (int k = 0; k < 5; k++)
				{
					sgd.LockerInventories[k] = new List<PawnItemDataBlock>();
					int lockerItemCount = binaryReader.ReadInt32();
					for (int l = 0; l < lockerItemCount; l++)
					{
						PawnItemDataBlock pawnItemDataBlock = new PawnItemDataBlock();
						pawnItemDataBlock.ItemType = (EPawnItemType)binaryReader.ReadInt32();
						pawnItemDataBlock.SubType = binaryReader.ReadInt32();
						pawnItemDataBlock.Level = binaryReader.ReadInt32();
						if (pawnItemDataBlock.ItemType != EPawnItemType.None)
						{
							sgd.LockerInventories[k].Add(pawnItemDataBlock);
						}
					}
				}
				// One faction record per stored entry, read as an ID and two floats.
				int factionCount = binaryReader.ReadInt32();
				sgd.FactionData = new FactionDataBlock[factionCount];
				for (int m = 0; m < factionCount; m++)
				{
					sgd.FactionData[m].ID = binaryReader.ReadInt32();
					sgd.FactionData[m].Continuous_GalaxySpreadLimit = binaryReader.ReadSingle();
					sgd.FactionData[m].Continuous_GalaxySpreadFactor = binaryReader.ReadSingle();
				}
				sgd.ChaosLevel = binaryReader.ReadSingle();
				sgd.ActiveChaosEvents = binaryReader.ReadInt64();
				sgd.TalentLockedStatus = binaryReader.ReadInt64();
				sgd.TalentToResearch = (ETalents)binaryReader.ReadInt32();
				sgd.JumpsNeededToResearchTalent = binaryReader.ReadInt32();
				sgd.ResearchMaterials = new int[6];
				sgd.ResearchMaterials[0] = binaryReader.ReadInt32();
				sgd.ResearchMaterials[1] = binaryReader.ReadInt32();
				sgd.ResearchMaterials[2] = binaryReader.ReadInt32();
				sgd.ResearchMaterials[3] = binaryReader.ReadInt32();
				sgd.ResearchMaterials[4] = binaryReader.ReadInt32();
				sgd.ResearchMaterials[5] = binaryReader.ReadInt32();
				// Research locker items, which are kept even when their type is None.
				sgd.AtomizerItems = new List<PawnItemDataBlock>();
				int atomizerItemCount = binaryReader.ReadInt32();
				for (int n = 0; n < atomizerItemCount; n++)
				{
					PawnItemDataBlock atomizerItem = new PawnItemDataBlock();
					atomizerItem.ItemType = (EPawnItemType)binaryReader.ReadInt32();
					atomizerItem.SubType = binaryReader.ReadInt32();
					atomizerItem.Level = binaryReader.ReadInt32();
					sgd.AtomizerItems.Add(atomizerItem);
				}
				sgd.ClassData = new ClassDataBlock[5];
				// Versions 31 and up. Older saves leave all five ClassData slots null.
				if (sgd.SaveVerID > 30)
				{
					for (int classIndex = 0; classIndex < 5; classIndex++)
					{
						bool hasClassData = binaryReader.ReadBoolean();
						// A false flag leaves this class's slot null.
						if (!hasClassData)
						{
							continue;
						}
						sgd.ClassData[classIndex] = new ClassDataBlock();
						sgd.ClassData[classIndex].TalentPointsAvailable = binaryReader.ReadInt32();
						int talentCount = binaryReader.ReadInt32();
						sgd.ClassData[classIndex].Talents = new int[talentCount];
						for (int talentIndex = 0; talentIndex < talentCount; talentIndex++)
						{
							sgd.ClassData[classIndex].Talents[talentIndex] = binaryReader.ReadInt32();
						}
						int inventoryCount = binaryReader.ReadInt32();
						sgd.ClassData[classIndex].PawnInventory = new List<PawnItemDataBlock>(inventoryCount);
						for (int itemIndex = 0; itemIndex < inventoryCount; itemIndex++)
						{
							PawnItemDataBlock inventoryItem = new PawnItemDataBlock
							{
								ItemType = (EPawnItemType)binaryReader.ReadInt32(),
								SubType = binaryReader.ReadInt32(),
								Level = binaryReader.ReadInt32(),
								OptionalEquipID = binaryReader.ReadInt32()
							};
							sgd.ClassData[classIndex].PawnInventory.Add(inventoryItem);
						}
					}
				}
				sgd.CrewFactionID = binaryReader.ReadInt32();
				sgd.PlayerShipIsFlagged = binaryReader.ReadBoolean();
				sgd.PlayerShipIsRevealed = binaryReader.ReadBoolean();
				sgd.LongRangeCommsDisabled = binaryReader.ReadBoolean();
				int attemptedMissionCount = binaryReader.ReadInt32();
				for (int attemptedIndex = 0; attemptedIndex < attemptedMissionCount; attemptedIndex++)
				{
					sgd.AlreadyAttemptedToStartPickupMissionID.Add(binaryReader.ReadInt32());
				}
				sgd.SelectedShipTypeID = binaryReader.ReadInt32();
				sgd.ServerShipIDCounter = binaryReader.ReadInt32();
				int pdaCount = binaryReader.ReadInt32();
				for (int pdaIndex = 0; pdaIndex < pdaCount; pdaIndex++)
				{
					PDADataBlock pdaDataBlock = new PDADataBlock();
					pdaDataBlock.Type = binaryReader.ReadInt32();
					// Type 2, or any other value, reads nothing here and goes straight to the
					// displayed-lines list.
					switch (pdaDataBlock.Type)
					{
					case 0:
						pdaDataBlock.Hostile = binaryReader.ReadBoolean();
						pdaDataBlock.ActorID = binaryReader.ReadString();
						pdaDataBlock.NPCName = binaryReader.ReadString();
						break;
					case 1:
					{
						pdaDataBlock.Hostile = binaryReader.ReadBoolean();
						pdaDataBlock.ActorID = binaryReader.ReadString();
						pdaDataBlock.ShipName = binaryReader.ReadString();
						pdaDataBlock.SpecialActionCompleted = binaryReader.ReadBoolean();
						int linesToShowCount = binaryReader.ReadInt32();
						for (int lineIndex = 0; lineIndex < linesToShowCount; lineIndex++)
						{
							pdaDataBlock.LinesToShowPercent.Add(binaryReader.ReadInt32());
						}
						break;
					}
					}
					int linesDisplayedCount = binaryReader.ReadInt32();
					for (int displayedIndex = 0; displayedIndex < linesDisplayedCount; displayedIndex++)
					{
						pdaDataBlock.LinesAlreadyDisplayed.Add(binaryReader.ReadInt32());
					}
					sgd.PDAs.Add(pdaDataBlock);
				}
				// Created before the loadGalaxy test, so callers get empty lists rather than null
				// when the galaxy is skipped.
				sgd.ShipDataBlocks = new List<ShipDataBlock>();
				sgd.MissionDataBlocks = new List<MissionDataBlock>();
				sgd.SectorDataBlocks = new List<SectorDataBlock>();
				// When false, the remaining bytes are never read and sgd.AIData is not assigned
				// here.
				if (loadGalaxy)
				{
					int shipCount = binaryReader.ReadInt32();
					for (int shipIndex = 0; shipIndex < shipCount; shipIndex++)
					{
						ShipDataBlock shipDataBlock = new ShipDataBlock
						{
							ShipType = binaryReader.ReadInt32(),
							FactionID = binaryReader.ReadInt32(),
							IsDestroyed = binaryReader.ReadBoolean(),
							SectorID = binaryReader.ReadInt32(),
							CompOverrides = new List<ComponentOverrideData>(),
							ShipName = binaryReader.ReadString()
						};
						int overrideCount = binaryReader.ReadInt32();
						for (int overrideIndex = 0; overrideIndex < overrideCount; overrideIndex++)
						{
							ComponentOverrideData componentOverrideData = new ComponentOverrideData();
							componentOverrideData.CompLevel = binaryReader.ReadInt32();
							componentOverrideData.CompTypeToReplace = binaryReader.ReadInt32();
							componentOverrideData.CompSubType = binaryReader.ReadInt32();
							componentOverrideData.CompType = binaryReader.ReadInt32();
							componentOverrideData.ReplaceExistingComp = binaryReader.ReadBoolean();
							componentOverrideData.CompSubTypeToReplace = binaryReader.ReadInt32();
							componentOverrideData.SlotNumberToReplace = binaryReader.ReadInt32();
							componentOverrideData.IsCargo = binaryReader.ReadBoolean();
							shipDataBlock.CompOverrides.Add(componentOverrideData);
						}
						shipDataBlock.HullPercent = binaryReader.ReadSingle();
						shipDataBlock.ShldPercent = binaryReader.ReadSingle();
						// That is, from version 28.
						if (sgd.SaveVerID > 27)
						{
							shipDataBlock.Modifiers = binaryReader.ReadInt32();
						}
						else
						{
							shipDataBlock.Modifiers = 0;
						}
						shipDataBlock.IsFlagged = binaryReader.ReadBoolean();
						shipDataBlock.ForceHostile = binaryReader.ReadBoolean();
						shipDataBlock.ForceHostileAll = binaryReader.ReadBoolean();
						shipDataBlock.ForceHostileName = binaryReader.ReadString();
						shipDataBlock.SelectedActorID = binaryReader.ReadString();
						if (sgd.SaveVerID >= 29)
						{
							shipDataBlock.BiscuitsSold = binaryReader.ReadInt32();
						}
						else
						{
							shipDataBlock.BiscuitsSold = 0;
						}
						if (sgd.SaveVerID >= 34)
						{
							shipDataBlock.WonFBContest = binaryReader.ReadBoolean();
						}
						else
						{
							shipDataBlock.WonFBContest = false;
						}
						if (sgd.SaveVerID >= 36)
						{
							shipDataBlock.EnsureNoCrew = binaryReader.ReadBoolean();
						}
						else
						{
							shipDataBlock.EnsureNoCrew = false;
						}
						sgd.ShipDataBlocks.Add(shipDataBlock);
					}
					int missionCount = binaryReader.ReadInt32();
					for (int missionIndex = 0; missionIndex < missionCount; missionIndex++)
					{
						MissionDataBlock missionDataBlock = new MissionDataBlock();
						missionDataBlock.MissionID = binaryReader.ReadInt32();
						missionDataBlock.Abandoned = binaryReader.ReadBoolean();
						missionDataBlock.Ended = binaryReader.ReadBoolean();
						int objectiveCount = binaryReader.ReadInt32();
						missionDataBlock.ObjectivesCompleted = new bool[objectiveCount];
						missionDataBlock.ObjectivesAmountCompleted = new int[objectiveCount];
						missionDataBlock.ObjectivesAmountNeeded = new int[objectiveCount];
						missionDataBlock.ObjectivesShownCompletedMessage = new bool[objectiveCount];
						for (int objectiveIndex = 0; objectiveIndex < objectiveCount; objectiveIndex++)
						{
							missionDataBlock.ObjectivesCompleted[objectiveIndex] = binaryReader.ReadBoolean();
							missionDataBlock.ObjectivesAmountCompleted[objectiveIndex] = binaryReader.ReadInt32();
							missionDataBlock.ObjectivesAmountNeeded[objectiveIndex] = binaryReader.ReadInt32();
							// For versions up to 25, a completed objective is treated as having
							// already shown its message.
							if (sgd.SaveVerID > 25)
							{
								missionDataBlock.ObjectivesShownCompletedMessage[objectiveIndex] = binaryReader.ReadBoolean();
							}
							else
							{
								missionDataBlock.ObjectivesShownCompletedMessage[objectiveIndex] = missionDataBlock.ObjectivesCompleted[objectiveIndex];
							}
						}
						missionDataBlock.IsPickupMission = binaryReader.ReadBoolean();
						missionDataBlock.RanStartRewards = binaryReader.ReadBoolean();
						sgd.MissionDataBlocks.Add(missionDataBlock);
					}
					int sectorCount = binaryReader.ReadInt32();
					for (int sectorIndex = 0; sectorIndex < sectorCount; sectorIndex++)
					{
						SectorDataBlock sectorDataBlock = new SectorDataBlock();
						sectorDataBlock.ID = binaryReader.ReadInt32();
						sectorDataBlock.Type = binaryReader.ReadInt32();
						sectorDataBlock.FactionStrength = binaryReader.ReadSingle();
						sectorDataBlock.Faction = binaryReader.ReadInt32();
						sectorDataBlock.SectorPosition = new Vector3(binaryReader.ReadSingle(), binaryReader.ReadSingle(), binaryReader.ReadSingle());
						sectorDataBlock.SectorName = binaryReader.ReadString();
						sectorDataBlock.MissionSpecificID = binaryReader.ReadInt32();
						sectorDataBlock.LockedToFaction = binaryReader.ReadBoolean();
						sectorDataBlock.LastCalculatedSectorStrength = binaryReader.ReadSingle();
						sectorDataBlock.IsPartOfLongRangeWarpNetwork = binaryReader.ReadBoolean();
						if (sgd.SaveVerID > 26)
						{
							sectorDataBlock.Visited = binaryReader.ReadBoolean();
						}
						else
						{
							sectorDataBlock.Visited = false;
						}
						if (sgd.SaveVerID >= 30)
						{
							sectorDataBlock.BiscuitsSoldCounter = binaryReader.ReadInt32();
						}
						else
						{
							sectorDataBlock.BiscuitsSoldCounter = 0;
						}
						// The dictionaries below are read regardless of this flag. For sectors
						// saved without encounter data they are zero counts and come back empty.
						sectorDataBlock.HasPED = binaryReader.ReadBoolean();
						sectorDataBlock.PED = new PLPersistantEncounterData();
						sectorDataBlock.PED.SetTraderInfoDictionary(ReadDictionaryIntTPDE(binaryReader));
						sectorDataBlock.PED.SetSpecialNetObjectPersistantData(ReadDictionaryIntSENE(binaryReader));
						sectorDataBlock.PED.SetPickupObjectPersistantData(ReadDictionaryIntBool(binaryReader));
						sectorDataBlock.PED.SetPickupComponentPersistantData(ReadDictionaryIntBool(binaryReader));
						sectorDataBlock.PED.SetPickupRandomComponentPersistantData(ReadDictionaryIntBool(binaryReader));
						// The probe map is read only from version 35 onward.
						if (sgd.SaveVerID >= 35)
						{
							sectorDataBlock.PED.SetProbePickupPersistantData(ReadDictionaryIntBool(binaryReader));
						}
						sectorDataBlock.PED.SetMiscInfoDictionary(ReadDictionaryStringString(binaryReader));
						sectorDataBlock.DroppedItems = new List<PLPlayerDroppedItem_WithTLIData>();
						int sectorDroppedItemCount = binaryReader.ReadInt32();
						for (int droppedIndex = 0; droppedIndex < sectorDroppedItemCount; droppedIndex++)
						{
							uint sectorItemHash = binaryReader.ReadUInt32();
							float itemX = binaryReader.ReadSingle();
							float itemY = binaryReader.ReadSingle();
							float itemZ = binaryReader.ReadSingle();
							int inSubHubID = binaryReader.ReadInt32();
							int inInteriorID = binaryReader.ReadInt32();
							sectorDataBlock.DroppedItems.Add(new PLPlayerDroppedItem_WithTLIData(sectorItemHash, new Vector3(itemX, itemY, itemZ), -1, inSubHubID, inInteriorID));
						}
						sgd.SectorDataBlocks.Add(sectorDataBlock);
					}
					// A failure in the AI data is logged. Everything read so far is kept, and the
					// method still returns true.
					try
					{
						sgd.AIData = PLAIIO.ReadBinary(binaryReader);
					}
					catch (Exception ex)
					{
						Debug.Log("PLSaveGameIO.LoadFromFile EXCEPTION: " + ex.Message);
					}
				}
			}
			result = true;
		}
		binaryReader.Close();
		input.Close();
		return result;
	}

	/// <summary>
	/// Swaps spaces, dots and filesystem-reserved characters for underscores, then adds the
	/// extension. "My Game: 2" becomes SaveDir + "/My_Game__2.plsave".
	/// </summary>
	public string GenerateNewSaveFileName(string inName)
	{
		string text = SaveDir + "/" + inName.Replace(" ", "_").Replace(".", "_").Replace("\"", "_")
			.Replace("\\", "_")
			.Replace("/", "_")
			.Replace("?", "_")
			.Replace("%", "_")
			.Replace("*", "_")
			.Replace(":", "_")
			.Replace("|", "_")
			.Replace("<", "_")
			.Replace(">", "_");
		return text + ".plsave";
	}

	/// <summary>
	/// Deletes files for unloadable entries and drops those entries from SaveGamesBasic. The
	/// removals are collected first because changing a list during foreach invalidates its
	/// enumerator.
	/// </summary>
	public void ClearOutdatedSaves()
	{
		List<SaveGameDataBasic> outdatedSaves = new List<SaveGameDataBasic>();
		foreach (SaveGameDataBasic saveGame in SaveGamesBasic)
		{
			if (!CanLoadSaveFile(saveGame))
			{
				try
				{
					File.Delete(saveGame.FileName);
				}
				catch (Exception ex)
				{
					Debug.Log("ClearOutdatedSaves EXCEPTION: " + ex.Message + ": Could not delete save file!");
				}
				// The entry is queued for removal even if File.Delete failed, so the list can lose
				// an entry whose file still exists.
				outdatedSaves.Add(saveGame);
			}
		}
		foreach (SaveGameDataBasic outdatedSave in outdatedSaves)
		{
			SaveGamesBasic.Remove(outdatedSave);
		}
	}

	/// <summary>
	/// Autosaves run only on the master client, once the server has existed for more than 30
	/// seconds, with a local player and a player ship that is not in warp.
	/// </summary>
	public void Update()
	{
		if (!(PLServer.Instance != null) || !(PLServer.Instance.lifetime > 30f) || !(PLNetworkManager.Instance.LocalPlayer != null) || !PhotonNetwork.isMasterClient || !(PLEncounterManager.Instance.PlayerShip != null) || PLEncounterManager.Instance.PlayerShip.InWarp)
		{
			return;
		}
		// The Autosave option is stored as a string and must equal "true" exactly.
		bool autosaveEnabled = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("Autosave") == "true";
		// The delay option is scaled onto a 120 to 1200 second range for option values 0 to 1. For
		// example, 0.5 gives 120 + 540 = 660 seconds. Mathf.Max keeps the wait at least 30
		// seconds.
		float autosaveDelay = 120f + PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("AutosaveDelay") * 1080f;
		if (autosaveEnabled && Time.time - LastAutoSaveTime > Mathf.Max(30f, autosaveDelay))
		{
			string autosaveBase = AutoSaveDir + "/autosave";
			// Picks the first unused slot among autosave0..9. If all ten exist, the slot after the
			// last one written is used, and the modulo below wraps it so the slots rotate.
			for (int i = 0; i < 10; i++)
			{
				string path = autosaveBase + i + ".plsave";
				if (!File.Exists(path))
				{
					autoSaveID_Highest = i;
					break;
				}
			}
			// If autosave0 to autosave3 exist, the slot is 4. Once all ten exist and the counter
			// reached 10 after writing slot 9, 10 % 10 picks autosave0, overwriting the oldest
			// slot.
			string autosaveFileName = autosaveBase + autoSaveID_Highest % 10 + ".plsave";
			if (File.Exists(autosaveFileName))
			{
				// The old slot file is removed before saving. The timer and counter update the
				// same way in both branches.
				File.Delete(autosaveFileName);
				SaveToFile(autosaveFileName);
				autoSaveID_Highest++;
			}
			else
			{
				SaveToFile(autosaveFileName);
				autoSaveID_Highest++;
			}
			LastAutoSaveTime = Time.time;
		}
	}

	/// <summary>
	/// Creates either directory if missing, then rebuilds SaveGamesBasic from scratch so deleted
	/// files disappear from the list.
	/// </summary>
	public void UpdateFromSaveDir()
	{
		if (!Directory.Exists(SaveDir))
		{
			Directory.CreateDirectory(SaveDir);
		}
		if (!Directory.Exists(AutoSaveDir))
		{
			Directory.CreateDirectory(AutoSaveDir);
		}
		SaveGamesBasic.Clear();
		AddSaveGameDataBasicFromDir(SaveDir);
		AddSaveGameDataBasicFromDir(AutoSaveDir);
		// Newest first, with ties ordered by file name.
		SaveGamesBasic.Sort(SortSaveGamesByTime);
	}

	private void AddSaveGameDataBasicFromDir(string inSaveDir)
	{
		string[] files = Directory.GetFiles(inSaveDir);
		foreach (string fileName in files)
		{
			// Only files whose text after the last dot is exactly "plsave" are read. The test is
			// case-sensitive, so "Game.PLSAVE" is skipped.
			string[] nameParts = fileName.Split('.');
			if (!(nameParts[nameParts.Length - 1] == "plsave"))
			{
				continue;
			}
			FileStream input = File.Open(fileName, FileMode.Open);
			BinaryReader binaryReader = new BinaryReader(input);
			SaveGameDataBasic saveGameDataBasic = new SaveGameDataBasic();
			if (input != null && input.CanRead && binaryReader != null)
			{
				saveGameDataBasic.SaveVerID = binaryReader.ReadInt32();
				saveGameDataBasic.FileName = fileName;
				// For a file shorter than the header, the fields after the failing read keep their
				// defaults and the entry is still listed. SaveVerID is read outside this try, so a
				// file under four bytes throws out of the scan.
				try
				{
					saveGameDataBasic.GalaxySaveVerID = binaryReader.ReadInt32();
					saveGameDataBasic.HasGalaxyInfo = CheckVersionOfGalaxySaveData(saveGameDataBasic);
					saveGameDataBasic.SavedDateTime = DateTime.FromBinary(binaryReader.ReadInt64());
				}
				catch (Exception)
				{
				}
				SaveGamesBasic.Add(saveGameDataBasic);
			}
			binaryReader.Close();
			input.Close();
		}
	}

	/// <summary>
	/// Comparison used to sort SaveGamesBasic. Comparing b to a gives descending order, so a save
	/// from today sorts before one from yesterday. Equal times fall back to file name, also
	/// descending.
	/// </summary>
	public int SortSaveGamesByTime(SaveGameDataBasic a, SaveGameDataBasic b)
	{
		if (b.SavedDateTime != a.SavedDateTime)
		{
			return b.SavedDateTime.CompareTo(a.SavedDateTime);
		}
		return b.FileName.CompareTo(a.FileName);
	}
}
