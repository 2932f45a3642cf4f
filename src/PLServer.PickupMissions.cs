/*
 * Starts campaign pickup missions and keeps server-wide state in step over Photon.
 * AttemptToAddPickupMission rolls over every pickup mission's data and hands at most one winner to
 * the SafeStartPickupMission coroutine. That coroutine either calls StartPickupMission at once or
 * spawns a start dialogue that begins the mission later. StartPickupMission, on the master client
 * only, spawns the networked mission object and adds its sectors and ships to the galaxy, AllPSIs
 * and AllMissions. DoesRequirementListPass gates starts on crew, reputation, faction, inventory
 * and galaxy checks. OnPhotonSerializeView writes and reads the shared fields in one fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public partial class PLServer : PLServerBase
{
	/// <summary>
	/// Room update sent as an RPC: team-0 bots are counted into the lobby's player total, and an
	/// empty hash marks the game public.
	/// </summary>
	[PunRPC]
	private void EditGameSettings(string inPasswordHash)
	{
		// Records when the lobby properties were last pushed.
		LobbyPropertiesUpdateLastTime = Time.time;
		int botCount = 0;
		for (int i = 0; i < AllPlayers.Count; i++)
		{
			PLPlayer player = AllPlayers[i];
			if (player != null && player.IsBot && player.TeamID == 0)
			{
				botCount++;
			}
		}
		Hashtable hashtable = new Hashtable();
		hashtable.Add("CurrentPlayersPlusBots", PhotonNetwork.room.playerCount + botCount);
		hashtable.Add("Private", inPasswordHash != string.Empty);
		// Ship type and name are copied unchanged from the room's own properties, so each update
		// carries the full set.
		hashtable.Add("Ship_Type", PhotonNetwork.room.customProperties["Ship_Type"]);
		hashtable.Add("Ship_Name", PhotonNetwork.room.customProperties["Ship_Name"]);
		PLNetworkManager.Instance.IsPrivateGame = inPasswordHash != string.Empty;
		PLNetworkManager.Instance.PrivateGameHash = inPasswordHash;
		PhotonNetwork.room.SetCustomProperties(hashtable);
	}

	/// <summary>
	/// Only the master client creates missions; on other clients this returns at once.
	/// </summary>
	public void StartPickupMission(int pickupMissionID)
	{
		if (!PhotonNetwork.isMasterClient)
		{
			return;
		}
		// Refuses to start if a mission of this type already exists and is either non-repeatable
		// or still running. Missions whose data is not PickupMissionData are ignored here.
		foreach (PLMissionBase mission in AllMissions)
		{
			if (!(mission != null) || mission.MissionTypeID != pickupMissionID)
			{
				continue;
			}
			bool isActive = !mission.Abandoned && !mission.Ended;
			PickupMissionData existingData = mission.MyMissionData as PickupMissionData;
			if (existingData == null)
			{
				continue;
			}
			if (!existingData.IsRepeatable || isActive)
			{
				return;
			}
		}
		// Only the first data entry with a matching ID is used; the break at the end stops the
		// search.
		foreach (PickupMissionData missionData in PLCampaignIO.Instance.GetAllPickupMissionData())
		{
			if (missionData.MissionID != pickupMissionID)
			{
				continue;
			}
			// Networked instantiation, so every client gets the mission object; it is kept across
			// scene loads below.
			UnityEngine.GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/Missions/PickupMission", Vector3.zero, Quaternion.identity, 0);
			PLMissionBase component = gameObject.GetComponent<PLMissionBase>();
			PLPickupMissionBase pickupMission = component as PLPickupMissionBase;
			pickupMission.RanStartRewards = false;
			if (PhotonNetwork.isMasterClient && !missionData.Hidden)
			{
				// Hidden missions start without the crew warning.
				Instance.photonView.RPC("AddCrewWarning", PhotonTargets.All, "NEW MISSION ACCEPTED", Color.yellow, 0, "MSN");
			}
			component.MissionTypeID = missionData.MissionID;
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			foreach (PickupSectorData sector in missionData.Sectors)
			{
				bool sectorTypeExists = false;
				// A unique sector type is skipped when any galaxy sector already shows that visual
				// indication.
				if (sector.UniqueType)
				{
					foreach (PLSectorInfo existingSector in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
					{
						if (existingSector != null && (int)existingSector.VisualIndication == sector.SectorType)
						{
							sectorTypeExists = true;
							break;
						}
					}
				}
				if (sectorTypeExists)
				{
					continue;
				}
				int minimumFreeSectorNumber = PLGlobal.Instance.Galaxy.GetMinimumFreeSectorNumber();
				// With no free sector number (-1) the sector is dropped, but the mission still
				// starts.
				if (minimumFreeSectorNumber == -1)
				{
					continue;
				}
				PLSectorInfo sectorInfo = new PLSectorInfo();
				sectorInfo.Discovered = false;
				sectorInfo.Visited = false;
				// The sector is added to AllSectorInfos and given its ID before
				// SectorProceduralInfo.Create receives it.
				PLGlobal.Instance.Galaxy.AllSectorInfos.Add(minimumFreeSectorNumber, sectorInfo);
				sectorInfo.ID = minimumFreeSectorNumber;
				sectorInfo.MySPI = SectorProceduralInfo.Create(PLGlobal.Instance.Galaxy, ref sectorInfo, sectorInfo.ID);
				sectorInfo.FactionStrength = 0.5f;
				sectorInfo.VisualIndication = (ESectorVisualIndication)sector.SectorType;
				// Each ship becomes a persistent ship info in the new sector, with the hull,
				// shields, hostility and dialogue actor taken from the campaign data.
				foreach (PickupShipData shipData in sector.Ships)
				{
					PLPersistantShipInfo shipInfo = new PLPersistantShipInfo((EShipType)shipData.ShipType, shipData.FactionID, sectorInfo, 0, false, false, false);
					shipInfo.ShipName = shipData.Name;
					shipInfo.CompOverrides.AddRange(shipData.AllComponentOverrides);
					shipInfo.HullPercent = shipData.StartingHullPercent;
					shipInfo.ShldPercent = shipData.StartingShldPercent;
					shipInfo.IsFlagged = shipData.Flagged;
					shipInfo.ForcedHostile = shipData.ForceHostileAgainstPlayerShip;
					shipInfo.ForcedHostileAll = shipData.ForceHostileAgainstAll;
					shipInfo.ForcedHostileName = shipData.ForceHostileAgainstName;
					shipInfo.SelectedActorID = shipData.DialogueActorID;
					if (shipData.DialogueActorID == string.Empty)
					{
						shipData.DialogueActorID = "NONE";
					}
					AllPSIs.Add(shipInfo);
				}
				// Position is a random free spot at the campaign-editor distance from the ship's
				// warp target or the current sector; see GetSectorPositionAtDistance.
				sectorInfo.Position = GetSectorPositionAtDistance(sector.Distance);
				sectorInfo.MissionSpecificID = pickupMissionID;
				sectorInfo.MySPI.Faction = sector.FactionID;
				// A named sector gets its number appended, e.g. "Outpost (12)"; an unnamed one is
				// just "12".
				sectorInfo.Name = ((!(sector.Name != string.Empty)) ? minimumFreeSectorNumber.ToString() : (sector.Name + " (" + minimumFreeSectorNumber + ")"));
				// Only other clients are sent the new sector's starmap data, name and mission ID;
				// the master already holds them.
				base.photonView.RPC("ClientInitialGetSectorData", PhotonTargets.Others, StarmapDataFromSector(sectorInfo), sectorInfo.Position);
				base.photonView.RPC("ClientUpdateSectorName", PhotonTargets.Others, sectorInfo.ID, sectorInfo.Name);
				base.photonView.RPC("ClientUpdateMissionID", PhotonTargets.Others, sectorInfo.ID, sectorInfo.MissionSpecificID);
			}
			AllMissions.Add(component);
			break;
		}
	}

	/// <summary>
	/// Tries to start one random pickup mission. Starts are blocked for blockable missions when an
	/// active pickup mission, or a pending start dialogue, has data that blocks others.
	/// </summary>
	public void AttemptToAddPickupMission()
	{
		PLSectorInfo warpTargetSector = null;
		bool targetIsNebula = false;
		bool pickupStartsBlocked = false;
		if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.WarpTargetID >= 0 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLEncounterManager.Instance.PlayerShip.WarpTargetID))
		{
			warpTargetSector = PLGlobal.Instance.Galaxy.AllSectorInfos[PLEncounterManager.Instance.PlayerShip.WarpTargetID];
			if (warpTargetSector != null)
			{
				targetIsNebula |= warpTargetSector.VisualIndication == ESectorVisualIndication.NEBULA;
			}
		}
		foreach (PLMissionBase mission in AllMissions)
		{
			if (!(mission != null) || mission.Ended || mission.Abandoned || !mission.IsPickupMission || mission.MyMissionData == null)
			{
				continue;
			}
			PickupMissionData pickupMissionData = mission.MyMissionData as PickupMissionData;
			if (pickupMissionData != null && pickupMissionData.BlocksOtherPickupMissionStarts)
			{
				pickupStartsBlocked = true;
				break;
			}
		}
		// A start dialogue that has not yet started its mission counts as blocking through its
		// mission data.
		foreach (PLHailTarget hailTarget in PLHailTarget.AllHailTargets)
		{
			if (!(hailTarget != null))
			{
				continue;
			}
			PLHailTarget_StartPickupMission startPickupTarget = hailTarget as PLHailTarget_StartPickupMission;
			if (!(startPickupTarget != null))
			{
				continue;
			}
			MissionData missionOfTypeID = PLCampaignIO.Instance.GetMissionOfTypeID(startPickupTarget.PickupMissionID);
			if (missionOfTypeID != null)
			{
				PickupMissionData hailMissionData = missionOfTypeID as PickupMissionData;
				if (hailMissionData != null && hailMissionData.BlocksOtherPickupMissionStarts)
				{
					pickupStartsBlocked = true;
					break;
				}
			}
		}
		List<PickupMissionData> allPickupMissionData = PLCampaignIO.Instance.GetAllPickupMissionData();
		foreach (PickupMissionData item in allPickupMissionData)
		{
			// A mission is skipped if it is non-repeatable and was already tried, if it is
			// blocked, or on a 70 percent roll. Only 30 percent of the candidates reach the checks
			// below.
			if ((AlreadyAttemptedToStartPickupMissionID.Contains(item.MissionID) && !item.IsRepeatable) || (pickupStartsBlocked && item.CanBeBlockedByOtherPickupMissions) || !(UnityEngine.Random.Range(0f, 1f) < 0.3f))
			{
				continue;
			}
			// A non-repeatable mission is also skipped once any mission of its type exists in
			// AllMissions.
			if (!item.IsRepeatable)
			{
				bool alreadyStarted = false;
				foreach (PLMissionBase existingMission in AllMissions)
				{
					if (existingMission != null && existingMission.MissionTypeID == item.MissionID)
					{
						alreadyStarted = true;
						break;
					}
				}
				if (alreadyStarted)
				{
					continue;
				}
			}
			bool requirementsPass = DoesRequirementListPass(item.StartingRequirements, item.StartingRequirements_ALLMUSTMATCH);
			// Passes when the roll is below Rarity: Rarity 0.2 gives 20 percent, so 6 percent
			// overall after the 30 percent gate. The break limits each call to one start.
			if (requirementsPass && !(UnityEngine.Random.Range(0f, 1f) >= item.Rarity))
			{
				StartCoroutine(SafeStartPickupMission(item));
				break;
			}
		}
	}

	/// <summary>
	/// Creates the ship-name generators from their seed resources and sizes the per-faction arrays,
	/// which OnPhotonSerializeView indexes.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		UnityEngine.Object.DontDestroyOnLoad(this);
		Instance = this;
		m_CUShipNameGenerator = new PLMarkovStringGenerator(PLMarkovStringGenerator.LoadFromResource("cu_ship_name_seed"), 3, 6);
		m_WDShipNameGenerator = new PLMarkovStringGenerator(PLMarkovStringGenerator.LoadFromResource("wd_ship_name_seed"), 3, 6);
		m_AOGShipNameGenerator = new PLMarkovStringGenerator(PLMarkovStringGenerator.LoadFromResource("aog_ship_name_seed"), 3, 6);
		FactionStrengthLevels = new float[5];
		ResearchMaterials = new int[6];
		RepLevels = new int[6];
	}

	/// <summary>
	/// Class IDs outside the cache, or a cache not yet built, give null.
	/// </summary>
	public PLPlayer GetCachedFriendlyPlayerOfClass(int inClass)
	{
		if (LocalCachedPlayerByClass != null && inClass >= 0 && inClass < LocalCachedPlayerByClass.Count)
		{
			return LocalCachedPlayerByClass[inClass];
		}
		return null;
	}

	/// <summary>
	/// Master-only check that every human player has loaded the warp target. Only verified players
	/// past their first warp, and the master itself, are waited for; bots never are. It returns
	/// false on non-master clients or without a player ship.
	/// </summary>
	public bool AllPlayersLoaded()
	{
		if (PhotonNetwork.isMasterClient && PLEncounterManager.Instance.PlayerShip != null)
		{
			for (int i = 0; i < AllPlayers.Count; i++)
			{
				PLPlayer player = AllPlayers[i];
				if (player != null && !player.IsBot && player.GetPhotonPlayer() != null && ((player.GetPhotonPlayer().Verified && player.LocalWarpsCompleted > 1) || player.GetPhotonPlayer().isMasterClient) && player.LoadedHubID != PLEncounterManager.Instance.PlayerShip.WarpTargetID)
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Rebuilds five slots, one for each class ID 0 to 4, holding a team-0 player of that class; a
	/// later player of the same class overwrites an earlier one.
	/// </summary>
	private void UpdateCachedValues()
	{
		LocalCachedPlayerByClass.Clear();
		LocalCachedPlayerByClass.Add(null);
		LocalCachedPlayerByClass.Add(null);
		LocalCachedPlayerByClass.Add(null);
		LocalCachedPlayerByClass.Add(null);
		LocalCachedPlayerByClass.Add(null);
		foreach (PLPlayer player in AllPlayers)
		{
			if (player != null && player.GetClassID() >= 0 && player.GetClassID() <= 4 && player.TeamID == 0 && LocalCachedPlayerByClass[player.GetClassID()] != player)
			{
				LocalCachedPlayerByClass[player.GetClassID()] = player;
				LocalCachedPlayerByClass_LastChangedTime = Time.time;
			}
		}
	}

	/// <summary>
	/// Lowest class ID from 0 to 4 that no player holds, bots and any team included; -1 when all
	/// five are taken.
	/// </summary>
	private int GetNextClassAvailableClassID()
	{
		for (int i = 0; i < 5; i++)
		{
			bool classTaken = false;
			for (int j = 0; j < AllPlayers.Count; j++)
			{
				PLPlayer player = AllPlayers[j];
				if (player != null && player.GetClassID() == i)
				{
					classTaken = true;
				}
			}
			if (!classTaken)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Stores the text only when the index is valid and the value differs. The NetDirty flag marks
	/// the slot to be sent; with flagDirtyOnChange false it is stored without that mark.
	/// </summary>
	public void SetCustomCaptainOrderText(int index, string value, bool flagDirtyOnChange = true)
	{
		if (index >= 0 && index < CustomCaptainOrders.Length && CustomCaptainOrders[index] != value)
		{
			CustomCaptainOrders[index] = value;
			if (flagDirtyOnChange)
			{
				CustomCaptainOrders_NetDirty[index] = true;
			}
		}
	}

	/// <summary>
	/// Missions with CallOnStart are not started here; their start dialogue is reset for everyone
	/// instead, and starts them later. The others start immediately.
	/// </summary>
	private IEnumerator SafeStartPickupMission(PickupMissionData pickupMissionData)
	{
		if (!pickupMissionData.CallOnStart)
		{
			StartPickupMission(pickupMissionData.MissionID);
		}
		// The dialogue is spawned after the end of the frame plus half a second.
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(0.5f);
		// An empty LongRangeDialogueActorID yields no dialogue, so a CallOnStart mission without
		// an actor is never started here.
		PLHailTarget_StartPickupMission newMissionDialogue = CreatePickupMissionDialogueIfNecessary(pickupMissionData.LongRangeDialogueActorID, pickupMissionData.MissionID);
		if (pickupMissionData.CallOnStart && newMissionDialogue != null)
		{
			newMissionDialogue.GetComponent<PhotonView>().RPC("ResetDialogue", PhotonTargets.All);
		}
		// Marks the ID as tried, which stops later attempts at a non-repeatable mission.
		AlreadyAttemptedToStartPickupMissionID.Add(pickupMissionData.MissionID);
	}

	/// <summary>
	/// Spawns a networked long-range dialogue actor and resets its dialogue on all clients after
	/// setting its ID and name. An empty actorID spawns nothing and returns null.
	/// </summary>
	public static PLHailTarget_BasicLongRangeActor CreateBasicLongRangeDialogueActor(string actorID, string displayName)
	{
		PLHailTarget_BasicLongRangeActor actor = null;
		if (actorID != string.Empty)
		{
			UnityEngine.GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/BasicLongRangeDialogueActor", Vector3.zero, Quaternion.identity, 0);
			actor = gameObject.GetComponent<PLHailTarget_BasicLongRangeActor>();
			actor.ActorID = actorID;
			actor.DisplayName = displayName;
			gameObject.GetComponent<PhotonView>().RPC("ResetDialogue", PhotonTargets.All);
		}
		return actor;
	}

	/// <summary>
	/// Spawns the networked start dialogue for a pickup mission; an empty actorID spawns nothing
	/// and returns null.
	/// </summary>
	public static PLHailTarget_StartPickupMission CreatePickupMissionDialogueIfNecessary(string actorID, int missionID)
	{
		PLHailTarget_StartPickupMission startDialogue = null;
		if (actorID != string.Empty)
		{
			UnityEngine.GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/Missions/PickupMission_StartDialogue", Vector3.zero, Quaternion.identity, 0);
			startDialogue = gameObject.GetComponent<PLHailTarget_StartPickupMission>();
			startDialogue.PickupMissionID = missionID;
		}
		return startDialogue;
	}

	private Vector3 GetSectorPositionAtDistance(float inDist)
	{
		// The warp target, when valid, overrides the current sector as the origin.
		PLSectorInfo originSector = GetCurrentSector();
		if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.WarpTargetID != -1 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLEncounterManager.Instance.PlayerShip.WarpTargetID))
		{
			originSector = PLGlobal.Instance.Galaxy.AllSectorInfos[PLEncounterManager.Instance.PlayerShip.WarpTargetID];
		}
		if (originSector != null)
		{
			// Up to 1500 random tries in a square of half-width inDist around the origin, scaled
			// to galaxy units. It falls back to Vector3.zero when every try fails or there is no
			// origin.
			for (int i = 0; i < 1500; i++)
			{
				Vector3 candidate = originSector.Position + new Vector3(UnityEngine.Random.Range(0f - inDist, inDist), UnityEngine.Random.Range(0f - inDist, inDist)) * PLServer.CampaignEditorDistanceToGalaxyDistance;
				// A candidate is kept only if it is near the galaxy origin (squared length below
				// 0.5) or no farther out than the origin sector. It must also have no sector
				// within 0.016, as IsSectorWithinRange2D judges.
				if ((!(candidate.sqrMagnitude < 0.5f) && !(candidate.sqrMagnitude < originSector.Position.sqrMagnitude)) || PLGlobal.Instance.Galaxy.IsSectorWithinRange2D(new Vector2(candidate.x, candidate.y), 0.016f, false))
				{
					continue;
				}
				return candidate;
			}
		}
		return Vector3.zero;
	}

	/// <summary>
	/// result starts true and each failing requirement sets it false; nothing sets it back. An
	/// empty list passes, and an unknown ReqType fails. Each value is parsed from the requirement's
	/// Data by key, so a missing key or unparsable text throws.
	/// </summary>
	private bool DoesRequirementListPass(List<RequirementData> inReqList, bool AllMustBeTrue = true)
	{
		bool result = true;
		foreach (RequirementData requirement in inReqList)
		{
			switch (requirement.ReqType)
			{
			default:
				result = false;
				break;
			case 1:
				if (m_CurrentCrewLevel < int.Parse(requirement.Data["CrewLevelMin_Level"]))
				{
					result = false;
				}
				break;
			case 2:
				if (m_CurrentCrewLevel > int.Parse(requirement.Data["CrewLevelMax_Level"]))
				{
					result = false;
				}
				break;
			case 3:
				if (ChaosLevel < float.Parse(requirement.Data["ChaosLevelMin_Level"]))
				{
					result = false;
				}
				break;
			case 4:
				if (ChaosLevel > float.Parse(requirement.Data["ChaosLevelMax_Level"]))
				{
					result = false;
				}
				break;
			case 5:
				if (!HasCompletedMissionWithID(int.Parse(requirement.Data["MissionIDCompleted_ID"])))
				{
					result = false;
				}
				break;
			case 6:
				if (HasCompletedMissionWithID(int.Parse(requirement.Data["MissionIDNotCompleted_ID"])))
				{
					result = false;
				}
				break;
			// Type 7 always passes.
			case 7:
				break;
			case 8:
				// Without a player ship this requirement passes.
				if (PLEncounterManager.Instance.PlayerShip != null)
				{
					bool hasComponent = false;
					foreach (PLShipComponent component in PLEncounterManager.Instance.PlayerShip.MyStats.GetComponentsOfType((ESlotType)int.Parse(requirement.Data["HasComp_Type"]), false))
					{
						if (component.SubType == int.Parse(requirement.Data["HasComp_SubType"]))
						{
							hasComponent = true;
							break;
						}
					}
					if (!hasComponent)
					{
						result = false;
					}
				}
				break;
			case 9:
			{
				bool hasItem = false;
				EPawnItemType itemType = (EPawnItemType)int.Parse(requirement.Data["HasItem_Type"]);
				int itemSubType = int.Parse(requirement.Data["HasItem_SubType"]);
				// Passes if any team-0 player carries an item of that type and subtype.
				foreach (PLPlayer player in AllPlayers)
				{
					if (!(player != null) || player.TeamID != 0 || hasItem)
					{
						continue;
					}
					foreach (PLPawnItem pawnItem in player.MyInventory.AllItems)
					{
						if (pawnItem.PawnItemType == itemType && pawnItem.SubType == itemSubType)
						{
							hasItem = true;
							break;
						}
					}
				}
				if (!hasItem)
				{
					result = false;
				}
				break;
			}
			case 10:
			{
				int minRep = int.Parse(requirement.Data["RepMin_Value"]);
				int repFactionID = int.Parse(requirement.Data["RepMin_ID"]);
				// The faction ID indexes RepLevels directly; it must be in range 0 to 5.
				if (RepLevels[repFactionID] < minRep)
				{
					result = false;
				}
				break;
			}
			case 11:
			{
				int maxRep = int.Parse(requirement.Data["RepMax_Value"]);
				int repFactionID = int.Parse(requirement.Data["RepMax_ID"]);
				if (RepLevels[repFactionID] > maxRep)
				{
					result = false;
				}
				break;
			}
			case 12:
				if (Instance.CrewFactionID != int.Parse(requirement.Data["CrewFactionEquals_Value"]))
				{
					result = false;
				}
				break;
			case 13:
				if (Instance.CrewFactionID == int.Parse(requirement.Data["CrewFactionNOTEquals_Value"]))
				{
					result = false;
				}
				break;
			case 14:
				if (PLEncounterManager.Instance.PlayerShip == null || PLEncounterManager.Instance.PlayerShip.FactionID != int.Parse(requirement.Data["PlayerShipRegEquals_Value"]))
				{
					result = false;
				}
				break;
			case 15:
				if (PLEncounterManager.Instance.PlayerShip == null || PLEncounterManager.Instance.PlayerShip.FactionID == int.Parse(requirement.Data["PlayerShipRegNOTEquals_Value"]))
				{
					result = false;
				}
				break;
			case 16:
			{
				int factionID = int.Parse(requirement.Data["PercentSectorsFaction_ID"]);
				float range = float.Parse(requirement.Data["PercentSectorsFaction_Range"]) * PLServer.CampaignEditorDistanceToGalaxyDistance;
				float percent = float.Parse(requirement.Data["PercentSectorsFaction_Percent"]);
				int sectorsInRange = 0;
				int factionSectorsInRange = 0;
				PLSectorInfo originSector = GetCurrentSector();
				// The warp target is the origin only while the ship is in warp; otherwise the
				// current sector is used.
				if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp && PLEncounterManager.Instance.PlayerShip.WarpTargetID != -1 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLEncounterManager.Instance.PlayerShip.WarpTargetID))
				{
					originSector = PLGlobal.Instance.Galaxy.AllSectorInfos[PLEncounterManager.Instance.PlayerShip.WarpTargetID];
				}
				if (originSector != null)
				{
					foreach (PLSectorInfo otherSector in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
					{
						if (otherSector != null)
						{
							float sqrMagnitude = (originSector.Position - otherSector.Position).sqrMagnitude;
							if (sqrMagnitude < range * range)
							{
								if (otherSector.MySPI.Faction == factionID)
								{
									factionSectorsInRange++;
								}
								sectorsInRange++;
							}
						}
					}
				}
				// With no sectors in range this check passes. The percent is 0 to 100: 3 of 10
				// sectors against 40 gives 0.3 < 0.4, so it fails.
				if (sectorsInRange > 0)
				{
					float factionRatio = factionSectorsInRange / (float)sectorsInRange;
					if (PLEncounterManager.Instance.PlayerShip == null || factionRatio < percent * 0.01f)
					{
						result = false;
					}
				}
				break;
			}
			case 17:
			{
				ESectorVisualIndication sectorType = (ESectorVisualIndication)int.Parse(requirement.Data["SectorTypeInRange_Type"]);
				float range = float.Parse(requirement.Data["SectorTypeInRange_Range"]) * PLServer.CampaignEditorDistanceToGalaxyDistance;
				bool sectorTypeInRange = false;
				PLSectorInfo originSector = GetCurrentSector();
				if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp && PLEncounterManager.Instance.PlayerShip.WarpTargetID != -1 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLEncounterManager.Instance.PlayerShip.WarpTargetID))
				{
					originSector = PLGlobal.Instance.Galaxy.AllSectorInfos[PLEncounterManager.Instance.PlayerShip.WarpTargetID];
				}
				if (originSector != null)
				{
					foreach (PLSectorInfo otherSector in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
					{
						float sqrMagnitude = (originSector.Position - otherSector.Position).sqrMagnitude;
						if (sqrMagnitude < range * range && otherSector.VisualIndication == sectorType)
						{
							sectorTypeInRange = true;
							break;
						}
					}
				}
				if (!sectorTypeInRange)
				{
					result = false;
				}
				break;
			}
			case 18:
				if (!HasActiveMissionWithID(int.Parse(requirement.Data["MissionIDInProgress_ID"])))
				{
					result = false;
				}
				break;
			}
			// When AllMustBeTrue is false, the loop stops at the first requirement after which
			// result is still true.
			if (result && !AllMustBeTrue)
			{
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Writer and reader must keep exactly the same field order and types; every cast on the read
	/// side depends on it.
	/// </summary>
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		m_RecievedUpdate = true;
		if (stream.isWriting)
		{
			stream.SendNext(CurrentHubID);
			stream.SendNext(CurrentCrewXP);
			stream.SendNext(CaptainsOrdersID);
			stream.SendNext(GameHasStarted);
			stream.SendNext(m_CurrentCrewCredits);
			stream.SendNext(m_CurrentCrewCreditsAvailableToCrew);
			stream.SendNext(m_CurrentCrewLevel);
			stream.SendNext(PlayerShipIsDestroyed);
			stream.SendNext(ChaosLevel);
			stream.SendNext(ActiveChaosEvents);
			stream.SendNext(RepLevels[0]);
			stream.SendNext(RepLevels[1]);
			stream.SendNext(RepLevels[2]);
			stream.SendNext(RepLevels[3]);
			stream.SendNext(RepLevels[4]);
			stream.SendNext(FactionStrengthLevels[0]);
			stream.SendNext(FactionStrengthLevels[1]);
			stream.SendNext(FactionStrengthLevels[2]);
			stream.SendNext(FactionStrengthLevels[3]);
			stream.SendNext(FactionStrengthLevels[4]);
			stream.SendNext(IronmanModeIsActive);
			stream.SendNext(TotalSectorCount);
			stream.SendNext(TalentLockedStatus);
			stream.SendNext(ResearchMaterials[0]);
			stream.SendNext(ResearchMaterials[1]);
			stream.SendNext(ResearchMaterials[2]);
			stream.SendNext(ResearchMaterials[3]);
			stream.SendNext(ResearchMaterials[4]);
			stream.SendNext(ResearchMaterials[5]);
			stream.SendNext((int)TalentToResearch);
			stream.SendNext(JumpsNeededToResearchTalent);
			stream.SendNext(CrewFactionID);
			stream.SendNext(IsCrewRepRevealed);
			stream.SendNext(LongRangeCommsDisabled);
			stream.SendNext(PlayerCrew_BiscuitsSold);
			stream.SendNext(PlayerCrew_BiscuitsSold_WhenContestEnded);
			stream.SendNext(PlayerCrew_WonFBContest);
			stream.SendNext(BiscuitBombAvailable);
			// Live swarm keepers are sent as a count followed by their sector IDs.
			int keeperCount = 0;
			foreach (PLPersistantShipInfo psi in AllPSIs)
			{
				if (psi != null && psi.Type == EShipType.E_SWARM_KEEPER && !psi.IsShipDestroyed)
				{
					keeperCount++;
				}
			}
			stream.SendNext(keeperCount);
			foreach (PLPersistantShipInfo keeperPSI in AllPSIs)
			{
				if (keeperPSI != null && keeperPSI.Type == EShipType.E_SWARM_KEEPER && !keeperPSI.IsShipDestroyed && keeperPSI.MyCurrentSector != null)
				{
					stream.SendNext(keeperPSI.MyCurrentSector.ID);
				}
			}
		}
		else
		{
			try
			{
				SetCurrentHubID((int)stream.ReceiveNext());
				CurrentCrewXP = (int)stream.ReceiveNext();
				int receivedOrdersID = (int)stream.ReceiveNext();
				// A received captain's order is applied only if the local player is not the
				// captain (class 0), no order was set locally in the last 5 seconds, and it
				// differs. The HUD is notified before the order is stored.
				if (Time.time - LastCaptainOrderLocalSetTime > 5f && PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() != 0 && CaptainsOrdersID != receivedOrdersID)
				{
					LastCaptainOrderNetworkSetTime = Time.time;
					PLInGameUI.OnNewCaptainOrderID();
					CaptainsOrdersID = receivedOrdersID;
				}
				GameHasStarted = (bool)stream.ReceiveNext();
				m_CurrentCrewCredits = (int)stream.ReceiveNext();
				m_CurrentCrewCreditsAvailableToCrew = (int)stream.ReceiveNext();
				m_CurrentCrewLevel = (int)stream.ReceiveNext();
				bool shipDestroyed = (bool)stream.ReceiveNext();
				// The game-over screen opens only when the ship turns from not destroyed to
				// destroyed, and the game's end time is recorded.
				if (shipDestroyed && !PlayerShipIsDestroyed)
				{
					PLNetworkManager.Instance.Stats_GameEndTime = Time.realtimeSinceStartup - PLNetworkManager.Instance.Stats_GameStartTime;
					PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLGameOverScreen());
				}
				PlayerShipIsDestroyed = shipDestroyed;
				ChaosLevel = (float)stream.ReceiveNext();
				ActiveChaosEvents = (long)stream.ReceiveNext();
				RepLevels[0] = (int)stream.ReceiveNext();
				RepLevels[1] = (int)stream.ReceiveNext();
				RepLevels[2] = (int)stream.ReceiveNext();
				RepLevels[3] = (int)stream.ReceiveNext();
				RepLevels[4] = (int)stream.ReceiveNext();
				FactionStrengthLevels[0] = (float)stream.ReceiveNext();
				FactionStrengthLevels[1] = (float)stream.ReceiveNext();
				FactionStrengthLevels[2] = (float)stream.ReceiveNext();
				FactionStrengthLevels[3] = (float)stream.ReceiveNext();
				FactionStrengthLevels[4] = (float)stream.ReceiveNext();
				IronmanModeIsActive = (bool)stream.ReceiveNext();
				TotalSectorCount = (int)stream.ReceiveNext();
				TalentLockedStatus = (long)stream.ReceiveNext();
				ResearchMaterials[0] = (int)stream.ReceiveNext();
				ResearchMaterials[1] = (int)stream.ReceiveNext();
				ResearchMaterials[2] = (int)stream.ReceiveNext();
				ResearchMaterials[3] = (int)stream.ReceiveNext();
				ResearchMaterials[4] = (int)stream.ReceiveNext();
				ResearchMaterials[5] = (int)stream.ReceiveNext();
				TalentToResearch = (ETalents)(int)stream.ReceiveNext();
				JumpsNeededToResearchTalent = (int)stream.ReceiveNext();
				CrewFactionID = (int)stream.ReceiveNext();
				IsCrewRepRevealed = (bool)stream.ReceiveNext();
				LongRangeCommsDisabled = (bool)stream.ReceiveNext();
				PlayerCrew_BiscuitsSold = (int)stream.ReceiveNext();
				PlayerCrew_BiscuitsSold_WhenContestEnded = (int)stream.ReceiveNext();
				PlayerCrew_WonFBContest = (bool)stream.ReceiveNext();
				BiscuitBombAvailable = (bool)stream.ReceiveNext();
				int keeperCount = (int)stream.ReceiveNext();
				// The keeper array is reallocated only when the count changes.
				if (Client_SectorsWithKeepers.Length != keeperCount)
				{
					Client_SectorsWithKeepers = new int[keeperCount];
				}
				for (int i = 0; i < keeperCount; i++)
				{
					Client_SectorsWithKeepers[i] = (int)stream.ReceiveNext();
				}
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Linear search; the first player with the ID, or null.
	/// </summary>
	public PLPlayer GetPlayerFromPlayerID(int inPlayerID)
	{
		for (int i = 0; i < AllPlayers.Count; i++)
		{
			PLPlayer player = AllPlayers[i];
			if (player != null && player.GetPlayerID() == inPlayerID)
			{
				return player;
			}
		}
		return null;
	}
}
