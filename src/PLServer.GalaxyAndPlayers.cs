/*
 * Rebuilds the galaxy from a seed or a save, keeps per-sector neighbour lists current, and handles
 * the networked messages about crew, ship ownership and ship status. ServerSetGalaxyFromFile fills
 * the galaxy's sector table, encounter data and the persistent ship list, and GalaxyPathingBuilder
 * later derives sector neighbours from that table and the player ship's warp range. Player join
 * and leave messages arrive as RPCs, and ClaimShip and EnemyClaimShip move PlayerShip, ship
 * TeamIDs and each player's StartingShip, with the master client re-broadcasting to the others.
 * Ship status travels as two unreliable raised events (codes 14 and 15), each stamped with
 * estimated server time so that stale or reordered packets can be dropped by the receiver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public partial class PLServer : PLServerBase
{
	/// <summary>
	/// Without a save that holds galaxy data, the galaxy is generated from inSeed. Otherwise it is
	/// rebuilt from the save's blocks in three passes: sectors, then encounter data per sector,
	/// then persistent ships. In both paths the starmap flag and sector count are set at the end.
	/// </summary>
	public void ServerSetGalaxyFromFile(int inSeed, SaveGameData inData)
	{
		if (inData == null || !inData.HasGalaxyInfo)
		{
			PLGlobal.Instance.Galaxy.Setup(inSeed);
		}
		else
		{
			// A loaded galaxy is flagged as having finished distress-signal setup, so that step is
			// treated as already done for saved games.
			PLGlobal.Instance.Galaxy.completedDistressSignalSetup = true;
			// First pass: create and register every sector before anything looks sectors up by ID,
			// so the encounter and ship passes below can find any sector in the save.
			foreach (SectorDataBlock sectorDataBlock in inData.SectorDataBlocks)
			{
				PLSectorInfo pLSectorInfo = new PLSectorInfo();
				pLSectorInfo.MySPI = new SectorProceduralInfo();
				pLSectorInfo.VisualIndication = (ESectorVisualIndication)sectorDataBlock.Type;
				pLSectorInfo.MySPI.Faction = sectorDataBlock.Faction;
				pLSectorInfo.FactionStrength = sectorDataBlock.FactionStrength;
				pLSectorInfo.Position = sectorDataBlock.SectorPosition;
				pLSectorInfo.ID = sectorDataBlock.ID;
				pLSectorInfo.Name = sectorDataBlock.SectorName;
				pLSectorInfo.MissionSpecificID = sectorDataBlock.MissionSpecificID;
				pLSectorInfo.LockedToFaction = sectorDataBlock.LockedToFaction;
				pLSectorInfo.IsPartOfLongRangeWarpNetwork = sectorDataBlock.IsPartOfLongRangeWarpNetwork;
				pLSectorInfo.Visited = sectorDataBlock.Visited;
				pLSectorInfo.BiscuitsSoldCounter = sectorDataBlock.BiscuitsSoldCounter;
				// Sector 0 is always put on the long-range warp network, whatever the save block
				// says.
				if (pLSectorInfo.ID == 0)
				{
					pLSectorInfo.IsPartOfLongRangeWarpNetwork = true;
				}
				PLGlobal.Instance.Galaxy.AllSectorInfos.Add(pLSectorInfo.ID, pLSectorInfo);
			}
			// Second pass: only blocks with HasPED get a persistent encounter instance, and their
			// dropped items are restored only in that case too.
			foreach (SectorDataBlock sectorDataBlock2 in inData.SectorDataBlocks)
			{
				PLSectorInfo pLSectorInfo2 = PLGlobal.Instance.Galaxy.AllSectorInfos[sectorDataBlock2.ID];
				if (pLSectorInfo2 != null && sectorDataBlock2.HasPED)
				{
					PLPersistantEncounterInstance pLPersistantEncounterInstance = PLEncounterManager.Instance.CreatePersistantEncounterInstanceOfID(pLSectorInfo2.ID, false);
					pLPersistantEncounterInstance.MyPersistantData.SetTraderInfoDictionary(sectorDataBlock2.PED.GetTraderInfoDictionary());
					pLPersistantEncounterInstance.MyPersistantData.SetSpecialNetObjectPersistantData(sectorDataBlock2.PED.SpecialNetObjectPersistantData);
					pLPersistantEncounterInstance.MyPersistantData.SetPickupObjectPersistantData(sectorDataBlock2.PED.PickupObjectPersistantData);
					pLPersistantEncounterInstance.MyPersistantData.SetPickupComponentPersistantData(sectorDataBlock2.PED.PickupComponentPersistantData);
					pLPersistantEncounterInstance.MyPersistantData.SetPickupRandomComponentPersistantData(sectorDataBlock2.PED.PickupRandomComponentPersistantData);
					pLPersistantEncounterInstance.MyPersistantData.SetProbePickupPersistantData(sectorDataBlock2.PED.ProbePickupPersistantData);
					pLPersistantEncounterInstance.MyPersistantData.SetMiscInfoDictionary(sectorDataBlock2.PED.MiscPersistantData);

                    for (int l = 0; l < sectorDataBlock2.DroppedItems.Count; l++)
					{
						uint itemHash = sectorDataBlock2.DroppedItems[l].ItemHash;
						Vector3 position = sectorDataBlock2.DroppedItems[l].Position;
						// Each restored dropped item takes a fresh ID from
						// droppedPlayerItemIDCounter, which is post-incremented. So three items
						// with the counter at 10 get IDs 10, 11 and 12, and the counter ends at
						// 13.
						PLPlayerDroppedItem_WithTLIData item = new PLPlayerDroppedItem_WithTLIData(itemHash, position, Instance.droppedPlayerItemIDCounter++, sectorDataBlock2.DroppedItems[l].SubHubID, sectorDataBlock2.DroppedItems[l].InteriorID);
						pLPersistantEncounterInstance.AllPlayerDroppedItems.Add(item);
					}
				}
			}
			foreach (ShipDataBlock shipDataBlock in inData.ShipDataBlocks)
			{
				// Ships whose SectorID is -1, or names a sector not in the table, are skipped and
				// are not restored.
				if (shipDataBlock.SectorID != -1 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(shipDataBlock.SectorID))
				{
					PLSectorInfo pLSectorInfo3 = PLGlobal.Instance.Galaxy.AllSectorInfos[shipDataBlock.SectorID];
					if (pLSectorInfo3 != null)
					{
						PLPersistantShipInfo pLPersistantShipInfo;
						// Every listed rival type, and the generic one, is built as the FBRival
						// subclass, which also takes ship name and biscuits sold. Every other type
						// gets the base persistent info.
						switch ((EShipType)shipDataBlock.ShipType)
						{
						case EShipType.E_FLUFFY_RIVAL1:
						case EShipType.E_FLUFFY_RIVAL2:
						case EShipType.E_FLUFFY_RIVAL3:
						case EShipType.E_FLUFFY_RIVAL4:
						case EShipType.E_FLUFFY_RIVAL5:
						case EShipType.E_FLUFFY_RIVAL6:
						case EShipType.E_FLUFFY_RIVAL_GENERIC:
							pLPersistantShipInfo = new PLPersistantShipInfo_FBRival((EShipType)shipDataBlock.ShipType, shipDataBlock.FactionID, pLSectorInfo3, shipDataBlock.ShipName, shipDataBlock.BiscuitsSold, shipDataBlock.Modifiers, shipDataBlock.IsDestroyed);
							break;
						default:
							pLPersistantShipInfo = new PLPersistantShipInfo((EShipType)shipDataBlock.ShipType, shipDataBlock.FactionID, pLSectorInfo3, shipDataBlock.Modifiers, shipDataBlock.IsDestroyed);
							break;
						}
						pLPersistantShipInfo.ShipName = shipDataBlock.ShipName;
						pLPersistantShipInfo.CompOverrides = shipDataBlock.CompOverrides;
						pLPersistantShipInfo.HullPercent = shipDataBlock.HullPercent;
						pLPersistantShipInfo.ShldPercent = shipDataBlock.ShldPercent;
						pLPersistantShipInfo.ForcedHostile = shipDataBlock.ForceHostile;
						pLPersistantShipInfo.ForcedHostileAll = shipDataBlock.ForceHostileAll;
						pLPersistantShipInfo.ForcedHostileName = shipDataBlock.ForceHostileName;
						pLPersistantShipInfo.SelectedActorID = shipDataBlock.SelectedActorID;
						pLPersistantShipInfo.BiscuitsSold = shipDataBlock.BiscuitsSold;
						pLPersistantShipInfo.EnsureNoCrew = shipDataBlock.EnsureNoCrew;
						// WonFBContest exists only on the rival subclass, so it is copied only
						// when that subclass was built.
						if (pLPersistantShipInfo is PLPersistantShipInfo_FBRival pLPersistantShipInfo_FBRival)
						{
							pLPersistantShipInfo_FBRival.WonFBContest = shipDataBlock.WonFBContest;
						}
						Instance.AllPSIs.Add(pLPersistantShipInfo);
					}
				}
			}
		}
		if (Instance != null)
		{
			Instance.ClientHasStarmap = true;
			// TotalSectorCount is read after the load or setup, so it matches the table either
			// way.
			Instance.TotalSectorCount = PLGlobal.Instance.Galaxy.AllSectorInfos.Count;
		}
		if (PLTabMenu.Instance != null)
		{
			PLTabMenu.Instance.ResetAllDSPs();
		}
	}

	/// <summary>
	/// Coroutine that runs while the application plays, checking every 0.2 s and rebuilding every
	/// sector's Neighbors list when the warp range, galaxy seed or sector count has changed since
	/// the last build.
	/// </summary>
	private IEnumerator GalaxyPathingBuilder()
	{
		// These three values remember the inputs of the last build. The starting seed of -1 and
		// count of 0 make the first check with a ready galaxy trigger a build.
		float cachedNeighborDist = 0f;
		int cachedGalaxySeed = -1;
		int cachedSectorCount = 0;
		while (Application.isPlaying)
		{
			if (PLGlobal.Instance != null && PLGlobal.Instance.Galaxy != null && Instance != null && PLEncounterManager.Instance.PlayerShip != null)
			{
				float neighborDistance = PLEncounterManager.Instance.PlayerShip.MyStats.WarpRange;
				if (neighborDistance != cachedNeighborDist || cachedGalaxySeed != PLGlobal.Instance.Galaxy.Seed || cachedSectorCount != PLGlobal.Instance.Galaxy.AllSectorInfos.Count)
				{
					// The cache is updated before rebuilding, so a change that happens during the
					// rebuild only triggers another build if it differs from these values.
					cachedNeighborDist = neighborDistance;
					cachedSectorCount = PLGlobal.Instance.Galaxy.AllSectorInfos.Count;
					cachedGalaxySeed = PLGlobal.Instance.Galaxy.Seed;
					int count = 0;
					// The dictionary's values are copied into a list and sorted by ID, so every
					// rebuild walks sectors in the same order.
					var cachedSectors = new List<PLSectorInfo>(
						PLGlobal.Instance.Galaxy.AllSectorInfos.Values);

					cachedSectors.Sort((a, b) => a.ID.CompareTo(b.ID));

					// Each sector is compared with every other sector, which is O(n²). The lists
					// are cleared and refilled in place, so during a spread-out rebuild some
					// sectors still hold old neighbours.
					foreach (PLSectorInfo sectorInfo in cachedSectors)
					{
						if (sectorInfo != null)
						{
							sectorInfo.Neighbors.Clear();
							foreach (PLSectorInfo pLSectorInfo in cachedSectors)
							{
								if (pLSectorInfo != null && pLSectorInfo != sectorInfo)
								{
									float sqrDistance = (sectorInfo.Position - pLSectorInfo.Position).sqrMagnitude;
									// Squared distances are compared so no square root is needed.
									// With warp range 10 the limit is 100: a sector 8 away (64)
									// becomes a neighbour, while one exactly 10 away (100) does
									// not, because the test is strict.
									if (sqrDistance < neighborDistance * neighborDistance)
									{
										sectorInfo.Neighbors.Add(pLSectorInfo);
									}
								}
							}
						}
						count++;
						// The counter resets once it passes 5, so the loop yields to the end of
						// the frame after every 6 sectors. This spreads a large rebuild across
						// frames.
						if (count > 5)
						{
							count = 0;
							yield return new WaitForEndOfFrame();
						}
					}
				}
			}
			yield return new WaitForSeconds(0.2f);
		}
	}

	[PunRPC]
	public void SetGalaxySeed(int inSeed, PhotonMessageInfo pmi)
	{
		// The seed is accepted when the RPC sender is the master client or this client itself, or
		// when this client is master and the call came with no message info or sender. All other
		// senders are refused and logged.
		if ((pmi != null && pmi.sender != null && (pmi.sender.isMasterClient || pmi.sender.isLocal)) || (PhotonNetwork.isMasterClient && (pmi == null || pmi.sender == null)))
		{
			GalaxySeed = inSeed;
			// The random generator is recreated from the new seed, so later draws start over in
			// step with the galaxy reset.
			GalaxyRandomGen = new PLRand(GalaxySeed);
			PLGlobal.Instance.Galaxy.Reset(inSeed);
		}
		else
		{
			Debug.Log("SetGalaxySeed blocked!");
		}
	}

	/// <summary>
	/// Announces the logout, moves the player's items to their class locker, clears the player's
	/// data, then network-destroys the pawn and the player object.
	/// </summary>
	public void RemovePlayer(PLPlayer inPlayer)
	{
		if (inPlayer != null)
		{
			this.photonView.RPC("LogoutMessage", PhotonTargets.All, new object[1] { inPlayer.GetPlayerName() });
			// A negative class ID means there is no class locker to index, so item transfer is
			// skipped.
			if (inPlayer.GetClassID() >= 0)
			{
				PLPawnInventoryBase classLockerInventory = Instance.ClassInfos[inPlayer.GetClassID()].ClassLockerInventory;
				// The swaps run over a copy of AllItems, so the loop does not walk a list that the
				// swaps may change.
				List<PLPawnItem> list = new List<PLPawnItem>();
				list.AddRange(inPlayer.MyInventory.AllItems);
				foreach (PLPawnItem item in list)
				{
					// Items whose PawnItemType is 0 are left in place. Every other item is swapped
					// into the class locker on all clients.
					if (item.PawnItemType != 0)
					{
						inPlayer.MyInventory.photonView.RPC("ServerItemSwap", PhotonTargets.All, new object[2] { classLockerInventory.InventoryID, item.NetID });
					}
				}
			}
			ClearPlayerData(inPlayer);
			AllPlayers.Remove(inPlayer);
			if (inPlayer.GetPawn() != null)
			{
				// The pawn is detached and reactivated before it is destroyed, so the network
				// destroy acts on an active object that has no parent.
				inPlayer.GetPawn().transform.parent = null;
				inPlayer.GetPawn().gameObject.SetActive(value: true);
				PhotonNetwork.Destroy(inPlayer.GetPawn().gameObject);
			}
			PhotonNetwork.Destroy(inPlayer.gameObject);
		}
	}

	[PunRPC]
	private void LogoutMessage(string playerName)
	{
		PLNetworkManager.Instance.ConsoleText.Insert(0, playerName + " покинул команду!");
		AddToShipLog("CRW", playerName + " покинул команду!", Color.white);
	}

	/// <summary>
	/// On the master client this also spawns the new player and starts sending them the late
	/// encounter info. Every client writes the join line to the console and ship log.
	/// </summary>
	[PunRPC]
	private void LoginMessage(PhotonPlayer newPhotonPlayer, string playerName)
	{
		if (PhotonNetwork.isMasterClient && newPhotonPlayer != null)
		{
			SpawnNewPlayer(newPhotonPlayer, playerName);
			StartCoroutine(SendClientLateEncounterInfo());
		}
		PLNetworkManager.Instance.ConsoleText.Insert(0, playerName + " присоединился к команде!");
		AddToShipLog("CRW", playerName + " присоединилсяк команде!", Color.white);
	}

	[PunRPC]
	private void LoginMessageForBot(string playerName, int classID)
	{
		// The class ID is embedded between the marker sequences used elsewhere in console text.
		// The ship log gets the plain name only.
		PLNetworkManager.Instance.ConsoleText.Insert(0, "[&%~[C" + classID + " " + playerName + " ]&%~] присоединился к команде!");
		AddToShipLog("CRW", playerName + " присоединился  команде!", Color.white);
	}

	[PunRPC]
	private void ClassChangeMessage(string playerName, int classID)
	{
		PLNetworkManager.Instance.ConsoleText.Insert(0, playerName + " is now [&%~[C" + classID + " The " + PLPlayer.GetClassNameFromID(classID) + " ]&%~]");
		AddToShipLog("CRW", playerName + " is now The " + PLPlayer.GetClassNameFromID(classID), Color.white);
	}

	[PunRPC]
	private void SystemMessage(string message)
	{
		PLNetworkManager.Instance.ShipLogText.Insert(0, message);
	}

	/// <summary>
	/// Chat lines are shown only from players on team 0. Unknown IDs and other teams are ignored.
	/// </summary>
	[PunRPC]
	private void TeamMessage(string message, int playerID)
	{
		PLPlayer playerAtID = GetPlayerAtID(playerID);
		if (playerAtID != null && playerAtID.TeamID == 0)
		{
			// Any marker sequences inside the incoming text are removed, so only the marker this
			// method adds around the sender's name stays in the line.
			string text = message.Replace("[&%~[C", string.Empty).Replace(" ]&%~]", string.Empty);
			if (text.Length > 0)
			{
				// Text longer than 500 characters is cut to 500 and " ..." is appended. Text that
				// is empty after stripping shows nothing.
				if (text.Length > 500)
				{
					text = text.Substring(0, 500) + " ...";
				}
				PLNetworkManager.Instance.ConsoleText.Insert(0, "[&%~[C" + playerAtID.GetClassID() + " " + playerAtID.GetPlayerName() + " <" + playerAtID.GetClassName() + "> ]&%~]: " + text);
				PLInGameUI.Instance.ForceChatTextAsDirty = true;
			}
		}
	}

	/// <summary>
	/// Runs on the master client and then on the others via re-broadcast. Nothing happens for an
	/// unknown ship or the current player ship. A ship with TeamID 1 has its claim removed, and one
	/// with a team other than 0 or 1 becomes the new player ship.
	/// </summary>
	[PunRPC]
	private void ClaimShip(int inShipID)
	{
		PLShipInfo pLShipInfo = null;
		pLShipInfo = PLEncounterManager.Instance.GetShipFromID(inShipID) as PLShipInfo;
		if (!(pLShipInfo != null) || !(pLShipInfo != PLEncounterManager.Instance.PlayerShip))
		{
			return;
		}
		if (pLShipInfo.TeamID == 1)
		{
			// Removing an enemy claim sets the ship to team -1. This branch does not re-broadcast
			// ClaimShip.
			pLShipInfo.TeamID = -1;
			pLShipInfo.photonView.RPC("DoClaimRemovedVisuals", PhotonTargets.All);
			if (PhotonNetwork.isMasterClient)
			{
				Instance.photonView.RPC("AddCrewWarning", PhotonTargets.All, new object[4] { "ENEMY SHIP CLAIM REMOVED!", Color.white, 0, "SHIP" });
			}
		}
		else if (pLShipInfo.TeamID != 0)
		{
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				// The old player ship drops to team -1. Its captain target moves to the new ship,
				// and its own target and sensor dish controller are cleared.
				PLEncounterManager.Instance.PlayerShip.TeamID = -1;
				pLShipInfo.CaptainTargetedShipID = PLEncounterManager.Instance.PlayerShip.CaptainTargetedShipID;
				PLEncounterManager.Instance.PlayerShip.CaptainTargetedShipID = -1;
				PLEncounterManager.Instance.PlayerShip.SensorDishControllerPlayerID = -1;
			}
			else
			{
				pLShipInfo.CaptainTargetedShipID = -1;
			}
			if (PhotonNetwork.isMasterClient)
			{
				Instance.photonView.RPC("AddCrewWarning", PhotonTargets.All, new object[4] { "SHIP CLAIMED!", Color.blue, 0, "SHIP" });
			}
			pLShipInfo.TeamID = 0;
			pLShipInfo.SelectedActorID = string.Empty;
			if (PhotonNetwork.isMasterClient)
			{
				// Only the master edits AllPSIs. The claimed ship's persistent info is removed,
				// and the old player ship gets new persistent info in the current sector, marked
				// EnsureNoCrew, so it stays in the galaxy.
				if (pLShipInfo.PersistantShipInfo != null)
				{
					if (Instance.AllPSIs.Contains(pLShipInfo.PersistantShipInfo))
					{
						Instance.AllPSIs.Remove(pLShipInfo.PersistantShipInfo);
					}
					pLShipInfo.PersistantShipInfo = null;
				}
				if (PLEncounterManager.Instance.PlayerShip != null)
				{
					PLEncounterManager.Instance.PlayerShip.PersistantShipInfo = new PLPersistantShipInfo(PLEncounterManager.Instance.PlayerShip.ShipTypeID, PLEncounterManager.Instance.PlayerShip.FactionID, GetCurrentSector(), 0, false, PLEncounterManager.Instance.PlayerShip.IsFlagged);
					PLEncounterManager.Instance.PlayerShip.PersistantShipInfo.EnsureNoCrew = true;
					PLEncounterManager.Instance.PlayerShip.PersistantShipInfo.ShipName = PLEncounterManager.Instance.PlayerShip.ShipName;
					Instance.AllPSIs.Add(PLEncounterManager.Instance.PlayerShip.PersistantShipInfo);
				}
			}
			foreach (PLPlayer allPlayer in AllPlayers)
			{
				if (allPlayer != null && allPlayer.TeamID == 0)
				{
					allPlayer.StartingShip = pLShipInfo;
				}
			}
			PLEncounterManager.Instance.PlayerShip = pLShipInfo;
			// The new ship is flagged only while long-range comms are enabled.
			if (!LongRangeCommsDisabled)
			{
				pLShipInfo.IsFlagged = true;
			}
			foreach (PLUIScreen allScreen in PLEncounterManager.Instance.PlayerShip.MyScreenBase.AllScreens)
			{
				if (allScreen != null)
				{
					allScreen.PlayerControlAlpha = 1f;
				}
			}
			if (PhotonNetwork.isMasterClient)
			{
				// The master forwards the claim to the others, who then run this same branch with
				// their own local state.
				this.photonView.RPC("ClaimShip", PhotonTargets.Others, new object[1] { inShipID });
			}
		}
		// In every case, any player whose StartingShip is this ship but whose team differs from
		// the ship's now has no starting ship. For example, after a claim removal the ship is team
		// -1, so every player who started on it loses it.
		foreach (PLPlayer allPlayer2 in AllPlayers)
		{
			if (allPlayer2 != null && allPlayer2.StartingShip == pLShipInfo && allPlayer2.TeamID != pLShipInfo.TeamID)
			{
				allPlayer2.StartingShip = null;
			}
		}
	}

	/// <summary>
	/// Hands inShipID to team 1: the ship it replaces becomes team -1, and the crew loses
	/// PlayerShip if this was it. Team-1 players get it as StartingShip, and its screens are set to
	/// zero player control alpha.
	/// </summary>
	[PunRPC]
	private void EnemyClaimShip(int inShipID, int currentShipID)
	{
		PLShipInfo pLShipInfo = null;
		pLShipInfo = PLEncounterManager.Instance.GetShipFromID(inShipID) as PLShipInfo;
		PLShipInfo pLShipInfo2 = null;
		pLShipInfo2 = PLEncounterManager.Instance.GetShipFromID(currentShipID) as PLShipInfo;
		if (pLShipInfo != null)
		{
			pLShipInfo.TeamID = 1;
			if (pLShipInfo2 != null)
			{
				pLShipInfo2.TeamID = -1;
			}
			if (pLShipInfo == PLEncounterManager.Instance.PlayerShip)
			{
				if (PhotonNetwork.isMasterClient)
				{
					Instance.photonView.RPC("AddCrewWarning", PhotonTargets.All, new object[4] { "YOUR SHIP HAS BEEN STOLEN!", Color.red, 0, "SHIP" });
				}
				PLEncounterManager.Instance.PlayerShip = null;
			}
			// Starting-ship links to this ship are cleared before team-1 players are reassigned,
			// so only team-1 players keep it.
			foreach (PLPlayer allPlayer in AllPlayers)
			{
				if (allPlayer != null && allPlayer.StartingShip == pLShipInfo)
				{
					allPlayer.StartingShip = null;
				}
			}
			foreach (PLPlayer allPlayer2 in AllPlayers)
			{
				if (allPlayer2 != null && allPlayer2.TeamID == 1)
				{
					allPlayer2.StartingShip = pLShipInfo;
				}
			}
			foreach (PLUIScreen allScreen in pLShipInfo.MyScreenBase.AllScreens)
			{
				if (allScreen != null)
				{
					allScreen.PlayerControlAlpha = 0f;
				}
			}
			if (PhotonNetwork.isMasterClient)
			{
				this.photonView.RPC("EnemyClaimShip", PhotonTargets.Others, new object[2] { inShipID, currentShipID });
			}
		}
	}

	[PunRPC]
	private void ShipActiveScanUpdate(int inShipID, int inActiveScanID, float inActiveScanPercent)
	{
		PLShipInfoBase pLShipInfoBase = null;
		pLShipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (pLShipInfoBase != null)
		{
			// Progress is the percentage scaled by that scan's total. For example, a total of 50
			// at 0.4 gives 20. inActiveScanID indexes both arrays directly.
			pLShipInfoBase.ActiveScanSensorCurrentProgress[inActiveScanID] = pLShipInfoBase.ActiveScanTotalProgress[inActiveScanID] * inActiveScanPercent;
		}
	}

	/// <summary>
	/// The keys 0 to 14 must match the casts in HandleShipHeartbeatUpdatePartOne. Key 14 carries
	/// the estimated server time used for ordering, and the event is raised with reliability off.
	/// </summary>
	public void SendUnreliableShipHeartbeatPartOneUpdateToOthers(int inShipID, float inSystemStatus0, float inSystemStatus1, float inSystemStatus2, float inSystemStatus3, float inOxygenLevel, float inTemp, float inCoolant, int inCoolantPumpState, int inAuxConfig, int SelectedMissileLauncherID, int inMinShieldIntegrity, bool inCloaking, bool inCloakingPriming)
	{
		Hashtable emptyHashtableOfCapacity = GetEmptyHashtableOfCapacity(15);
		emptyHashtableOfCapacity[(byte)0] = inShipID;
		emptyHashtableOfCapacity[(byte)1] = inSystemStatus0;
		emptyHashtableOfCapacity[(byte)2] = inSystemStatus1;
		emptyHashtableOfCapacity[(byte)3] = inSystemStatus2;
		emptyHashtableOfCapacity[(byte)4] = inSystemStatus3;
		emptyHashtableOfCapacity[(byte)5] = inOxygenLevel;
		emptyHashtableOfCapacity[(byte)6] = inTemp;
		emptyHashtableOfCapacity[(byte)7] = inCoolant;
		emptyHashtableOfCapacity[(byte)8] = inCoolantPumpState;
		emptyHashtableOfCapacity[(byte)9] = inAuxConfig;
		emptyHashtableOfCapacity[(byte)10] = SelectedMissileLauncherID;
		emptyHashtableOfCapacity[(byte)11] = inMinShieldIntegrity;
		emptyHashtableOfCapacity[(byte)12] = inCloaking;
		emptyHashtableOfCapacity[(byte)13] = inCloakingPriming;
		emptyHashtableOfCapacity[(byte)14] = GetEstimatedServerMs();
		PhotonNetwork.networkingPeer.OpRaiseEvent(14, emptyHashtableOfCapacity, false, null);
	}

	public void HandleShipHeartbeatUpdatePartOne(Hashtable inData)
	{
		PLShipInfoBase pLShipInfoBase = null;
		// The server time and ship ID are read before the ship lookup. Packets for unknown ships,
		// or ships without stats, are ignored.
		int serverMs = (int)inData[(byte)14];
		int shipID = (int)inData[(byte)0];
		pLShipInfoBase = PLEncounterManager.Instance.GetShipFromID(shipID);
		if (!(pLShipInfoBase == null) && pLShipInfoBase.MyStats != null)
		{
			if (!LastShipHeartbeatPartOneRecieveTime.ContainsKey(shipID))
			{
				// int.MinValue as the first stored time makes any first packet for a ship count as
				// newer.
				LastShipHeartbeatPartOneRecieveTime[shipID] = int.MinValue;
			}
			// Packets stamped at or before the newest time already applied are dropped. An
			// unreliable packet that arrives late cannot overwrite newer state.
			if (serverMs <= LastShipHeartbeatPartOneRecieveTime[shipID])
			{
				return;
			}
			LastShipHeartbeatPartOneRecieveTime[shipID] = serverMs;
			float systemHealth0 = (float)inData[(byte)1];
			float systemHealth1 = (float)inData[(byte)2];
			float systemHealth2 = (float)inData[(byte)3];
			float systemHealth3 = (float)inData[(byte)4];
			float oxygenLevel = (float)inData[(byte)5];
			float current = (float)inData[(byte)6];
			float value = (float)inData[(byte)7];
			int coolantPumpState = (int)inData[(byte)8];
			int auxConfig = (int)inData[(byte)9];
			int selectedMissileLauncherID = (int)inData[(byte)10];
			int minShieldIntegrity = (int)inData[(byte)11];
			bool inCloaking = (bool)inData[(byte)12];
			bool inCloakingPriming = (bool)inData[(byte)13];
			pLShipInfoBase.MyStats.OxygenLevel = oxygenLevel;
			if (pLShipInfoBase.GetSystemFromID(0) != null)
			{
				pLShipInfoBase.GetSystemFromID(0).Health = systemHealth0;
			}
			if (pLShipInfoBase.GetSystemFromID(1) != null)
			{
				pLShipInfoBase.GetSystemFromID(1).Health = systemHealth1;
			}
			if (pLShipInfoBase.GetSystemFromID(2) != null)
			{
				pLShipInfoBase.GetSystemFromID(2).Health = systemHealth2;
			}
			if (pLShipInfoBase.GetSystemFromID(3) != null)
			{
				pLShipInfoBase.GetSystemFromID(3).Health = systemHealth3;
			}
			// AuxConfig is taken from the network only if it was not edited locally in the last 2
			// seconds, so a fresh local change is not undone by a packet sent before it. The
			// coolant pump uses the same rule.
			if (Time.time - pLShipInfoBase.AuxConfig_LastLocalEditTime > 2f)
			{
				pLShipInfoBase.AuxConfig = (byte)auxConfig;
			}
			pLShipInfoBase.ReactorCoolantLevelPercent = value;
			if (Time.time - pLShipInfoBase.ReactorCoolingPumpStateEditTime > 2f)
			{
				pLShipInfoBase.ReactorCoolingPumpState = coolantPumpState;
			}
			// A launcher ID of -1 means no launcher is selected. Any other ID is looked up among
			// the ship's components by net ID.
			if (selectedMissileLauncherID != -1 && pLShipInfoBase.MyStats != null)
			{
				pLShipInfoBase.SelectedMissileLauncher = pLShipInfoBase.MyStats.GetComponentFromNetID<PLTrackerMissile>(selectedMissileLauncherID);
			}
			else
			{
				pLShipInfoBase.SelectedMissileLauncher = null;
			}
			PLShieldGenerator shipComponent = pLShipInfoBase.MyStats.GetShipComponent<PLShieldGenerator>(ESlotType.E_COMP_SHLD);
			if (shipComponent != null)
			{
				shipComponent.MinIntegrityToCreateBubble = minShieldIntegrity;
			}
			pLShipInfoBase.MyStats.ReactorTempCurrent = current;
			// Cloaking state and priming use a shorter 0.75 s guard against overwriting a recent
			// local toggle.
			if (Time.time - pLShipInfoBase.LastCloakingSystemActivated_LocalTime > 0.75f)
			{
				pLShipInfoBase.SetIsCloakingSystemActive(inCloaking);
			}
			if (Time.time - pLShipInfoBase.LastCloakingSystemPriming_LocalTime > 0.75f)
			{
				pLShipInfoBase.SetIsCloakingSystemPriming(inCloakingPriming);
			}
		}
	}

	/// <summary>
	/// The keys 0 to 8 must match HandleShipHeartbeatUpdatePartTwo. Key 8 is the server time stamp
	/// for ordering.
	/// </summary>
	public void SendUnreliableShipHeartbeatPartTwoUpdateToOthers(int inShipID, float inHull, float inShields, float inPower0, float inPower1, float inPower2, float inPower3, float inPowerTotal)
	{
		Hashtable emptyHashtableOfCapacity = GetEmptyHashtableOfCapacity(9);
		emptyHashtableOfCapacity[(byte)0] = inShipID;
		emptyHashtableOfCapacity[(byte)1] = inHull;
		emptyHashtableOfCapacity[(byte)2] = inShields;
		emptyHashtableOfCapacity[(byte)3] = inPower0;
		emptyHashtableOfCapacity[(byte)4] = inPower1;
		emptyHashtableOfCapacity[(byte)5] = inPower2;
		emptyHashtableOfCapacity[(byte)6] = inPower3;
		emptyHashtableOfCapacity[(byte)7] = inPowerTotal;
		emptyHashtableOfCapacity[(byte)8] = GetEstimatedServerMs();
		PhotonNetwork.networkingPeer.OpRaiseEvent(15, emptyHashtableOfCapacity, false, null);
	}

	public void HandleShipHeartbeatUpdatePartTwo(Hashtable inData)
	{
		PLShipInfoBase pLShipInfoBase = null;
		// Part two keeps its own last-time table, so it is ordered independently of part one.
		int serverMs = (int)inData[(byte)8];
		int shipID = (int)inData[(byte)0];
		pLShipInfoBase = PLEncounterManager.Instance.GetShipFromID(shipID);
		if (!(pLShipInfoBase == null) && pLShipInfoBase.MyStats != null)
		{
			if (!LastShipHeartbeatPartTwoRecieveTime.ContainsKey(shipID))
			{
				LastShipHeartbeatPartTwoRecieveTime[shipID] = int.MinValue;
			}
			if (serverMs <= LastShipHeartbeatPartTwoRecieveTime[shipID])
			{
				return;
			}
			LastShipHeartbeatPartTwoRecieveTime[shipID] = serverMs;
			float hull = (float)inData[(byte)1];
			float shields = (float)inData[(byte)2];
			float power0 = (float)inData[(byte)3];
			float power1 = (float)inData[(byte)4];
			float power2 = (float)inData[(byte)5];
			float power3 = (float)inData[(byte)6];
			float powerTotal = (float)inData[(byte)7];
			List<PLShipComponent> componentsOfType = pLShipInfoBase.MyStats.GetComponentsOfType(ESlotType.E_COMP_HULL);
			List<PLShipComponent> componentsOfType2 = pLShipInfoBase.MyStats.GetComponentsOfType(ESlotType.E_COMP_SHLD);
			List<PLShipComponent> componentsOfType3 = pLShipInfoBase.MyStats.GetComponentsOfType(ESlotType.E_COMP_REACTOR);
			// Only the first hull component and the first shield component receive the values.
			// Ships without one simply skip it.
			if (componentsOfType.Count > 0)
			{
				PLHull pLHull = (PLHull)(object)componentsOfType[0];
				if (pLHull != null)
				{
					pLHull.Current = hull;
				}
			}
			if (componentsOfType2.Count > 0)
			{
				PLShieldGenerator pLShieldGenerator = (PLShieldGenerator)(object)componentsOfType2[0];
				if (pLShieldGenerator != null)
				{
					pLShieldGenerator.Current = shields;
				}
			}
			if (pLShipInfoBase.SystemPowerLevels != null && pLShipInfoBase.SystemPowerLevels.Length > 0)
			{
				// Each of the four system power levels has its own edit time, so a recent local
				// change to one system keeps only that system's value local for 2 seconds.
				if (Time.time - pLShipInfoBase.SystemPowerLevelEditTime[0] > 2f)
				{
					pLShipInfoBase.SystemPowerLevels[0] = power0;
				}
				if (Time.time - pLShipInfoBase.SystemPowerLevelEditTime[1] > 2f)
				{
					pLShipInfoBase.SystemPowerLevels[1] = power1;
				}
				if (Time.time - pLShipInfoBase.SystemPowerLevelEditTime[2] > 2f)
				{
					pLShipInfoBase.SystemPowerLevels[2] = power2;
				}
				if (Time.time - pLShipInfoBase.SystemPowerLevelEditTime[3] > 2f)
				{
					pLShipInfoBase.SystemPowerLevels[3] = power3;
				}
			}
			// The total reactor power limit follows the same 2-second local-edit rule.
			if (Time.time - pLShipInfoBase.ReactorTotalPowerLimitEditTime > 2f)
			{
				pLShipInfoBase.ReactorTotalPowerLimitPercent = powerTotal;
			}
		}
	}

	[PunRPC]
	private void ClearAllAIData()
	{
		PLGlobal.Instance.LoadedAIData = null;
	}
}
