/*
 * Runs the per-frame server and client upkeep and the RPC handlers for crew-wide state. The master
 * client handles the heartbeat, notifications, the biscuit contest, verification kicks, lobby
 * properties and the flush of queued RPCs. Other clients send their verification request and
 * custom order edits. Dropped-item lists are sent per sector by a per-player coroutine, and each
 * receiving handler waits up to about 20 seconds for its local encounter instance to match the
 * sector. Helpers at the end create crew and enemy bot players.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Pathfinding;
using Photon;
using UnityEngine;

public partial class PLServer : PLServerBase
{
	/// <summary>
	/// The local class-0 player loads its orders from options once the game has started and marks
	/// every slot dirty. A non-master sends each dirty slot to the master, and the master relays
	/// each dirty slot to the human crew. For example, a class-0 client edits slot 2 and sends it.
	/// The RPC on the master sets dirty[2], and the master's next call sends slot 2 to each other
	/// crew member. Flags are cleared before sending, so each change goes out once.
	/// </summary>
	private void HandleNetworkingOfCustomCaptainOrders()
	{
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 && this.GameHasStarted)
		{
			if (!this.localCaptainHasBeenSetup)
			{
				// The flag is set first so options are read only once. Later edits reach this
				// array through the RPC below.
				this.localCaptainHasBeenSetup = true;
				for (int i = 0; i < this.CustomCaptainOrders.Length; i++)
				{
					this.CustomCaptainOrders[i] = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("CCU" + i.ToString());
					// Marking the slots dirty makes the loaded values go out on this same call or
					// the next one.
					this.CustomCaptainOrders_NetDirty[i] = true;
				}
			}
			// The master never sends to itself. Its own dirty slots are handled by the relay block
			// below.
			if (!PhotonNetwork.isMasterClient)
			{
				for (int j = 0; j < this.CustomCaptainOrders.Length; j++)
				{
					if (this.CustomCaptainOrders_NetDirty[j])
					{
						this.CustomCaptainOrders_NetDirty[j] = false;
						base.photonView.RPC("UpdateCustomCaptainOrder", PhotonTargets.MasterClient, new object[]
						{
							(byte)j,
							this.CustomCaptainOrders[j]
						});
					}
				}
			}
		}
		// This also runs when the master is the class-0 player, so orders it loaded itself are
		// fanned out the same way as orders received by RPC.
		if (PhotonNetwork.isMasterClient)
		{
			for (int k = 0; k < this.CustomCaptainOrders.Length; k++)
			{
				if (this.CustomCaptainOrders_NetDirty[k])
				{
					this.CustomCaptainOrders_NetDirty[k] = false;
					foreach (PLPlayer player in this.AllPlayers)
					{
						if (player != null)
						{
							if (player.TeamID == 0 && !player.IsBot)
							{
								if (player.GetPhotonPlayer() != null)
								{
									// Class-0 players and the master are skipped. Bots and other
									// teams were already filtered out above.
									if (player.GetClassID() != 0 && !player.GetPhotonPlayer().isMasterClient)
									{
										base.photonView.RPC("UpdateCustomCaptainOrder", player.GetPhotonPlayer(), new object[]
										{
											(byte)k,
											this.CustomCaptainOrders[k]
										});
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A byte index arrives over the network, so both arrays are bounds-checked before writing.
	/// Setting the dirty flag is what makes the master relay the value on its next update. On a
	/// client whose local player is not class 0, neither sending path runs, so the flag simply
	/// stays set.
	/// </summary>
	[PunRPC]
	public void UpdateCustomCaptainOrder(byte index, string value)
	{
		if (index >= this.CustomCaptainOrders.Length || index >= this.CustomCaptainOrders_NetDirty.Length)
		{
			return;
		}
		this.CustomCaptainOrders[index] = value;
		this.CustomCaptainOrders_NetDirty[index] = true;
	}

	/// <summary>
	/// This coroutine waits one second and then polls once a second. Whenever the current sector
	/// differs from the last one it processed, it snapshots the dropped-item list. It tells the
	/// player to clear their list, then sends the items one every half second.
	/// </summary>
	private IEnumerator UpdatePlayerOnCPEI_PlayerDroppedItems(PhotonPlayer player)
	{
		yield return new WaitForSeconds(1f);
		int sectorIDProcessed = -1;
		while (player != null)
		{
			if (PLServer.GetCurrentSector() != null && PLEncounterManager.Instance.GetCPEI() != null && sectorIDProcessed != PLServer.GetCurrentSector().ID)
			{
				int sectorID = PLServer.GetCurrentSector().ID;
				sectorIDProcessed = sectorID;
				// The list is copied because the yields below let other code change the live list
				// mid-loop.
				List<PLPlayerDroppedItem_WithTLIData> droppedItems = new List<PLPlayerDroppedItem_WithTLIData>(PLEncounterManager.Instance.GetCPEI().AllPlayerDroppedItems);
				// The clear is sent before any item, so the receiver ends up holding only this
				// sector's items.
				base.photonView.RPC("ClearCPEI_PlayerDroppedItemInfo", player, new object[]
				{
					sectorID
				});
				foreach (PLPlayerDroppedItem_WithTLIData item in droppedItems)
				{
					if (item != null)
					{
						base.photonView.RPC("UpdateCPEI_PlayerDroppedItemInfo", player, new object[]
						{
							item.DroppedItemID,
							(int)item.ItemHash,
							item.Position,
							sectorID,
							item.SubHubID,
							item.InteriorID
						});
						// Items are paced at 0.5 s each, so 10 items take about 5 seconds to
						// arrive.
						yield return new WaitForSeconds(0.5f);
					}
					// This is checked after every item. Resetting to -1 makes the outer check
					// treat the new sector as unprocessed, so the next pass sends its list from
					// the start.
					if (PLServer.GetCurrentSector() == null || PLServer.GetCurrentSector().ID != sectorID)
					{
						sectorIDProcessed = -1;
						break;
					}
				}
			}
			yield return new WaitForSeconds(1f);
		}
		yield break;
	}

	/// <summary>
	/// Handling is deferred to a coroutine because the receiver's encounter instance may not yet
	/// belong to this sector.
	/// </summary>
	[PunRPC]
	public void ClearCPEI_PlayerDroppedItemInfo(int sectorID)
	{
		base.StartCoroutine(this.SafeClearCPEI_PlayerDroppedItemInfo(sectorID));
	}

	/// <summary>
	/// Polls once a second, up to 20 times, until the current encounter instance belongs to
	/// sectorID. If it never matches, the clear is dropped.
	/// </summary>
	private IEnumerator SafeClearCPEI_PlayerDroppedItemInfo(int sectorID)
	{
		int loops = 0;
		while (loops < 20 && (PLEncounterManager.Instance.GetCPEI() == null || PLEncounterManager.Instance.GetCPEI().GetSectorID() != sectorID))
		{
			yield return new WaitForSeconds(1f);
			loops++;
		}
		if (PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().GetSectorID() == sectorID)
		{
			PLEncounterManager.Instance.GetCPEI().AllPlayerDroppedItems.Clear();
		}
		yield break;
	}

	/// <summary>
	/// Handling is deferred like the clear, so an item that arrives before the receiver has loaded
	/// the sector is still kept if the sector loads within about 20 seconds.
	/// </summary>
	[PunRPC]
	public void UpdateCPEI_PlayerDroppedItemInfo(int inID, int inHash, Vector3 pos, int sectorID, int subhubID, int interiorID)
	{
		base.StartCoroutine(this.SafeUpdateCPEI_PlayerDroppedItemInfo(inID, inHash, pos, sectorID, subhubID, interiorID));
	}

	/// <summary>
	/// Waits the same way as the clear, then removes only the first entry with this DroppedItemID.
	/// Removal also requires that fewer than 20 polls were used, so a match found on the last poll
	/// removes nothing.
	/// </summary>
	private IEnumerator SafeRemoveCPEI_PlayerDroppedItemInfo(int inID, int sectorID)
	{
		int loops = 0;
		while (loops < 20 && (PLEncounterManager.Instance.GetCPEI() == null || PLEncounterManager.Instance.GetCPEI().GetSectorID() != sectorID))
		{
			yield return new WaitForSeconds(1f);
			loops++;
		}
		PLPersistantEncounterInstance pei = PLEncounterManager.Instance.GetCPEI();
		if (pei != null && pei.GetSectorID() == sectorID)
		{
			bool removedItem = false;
			if (!removedItem && loops < 20 && pei != null)
			{
				// Only the first matching entry is removed. Any other entries with the same ID
				// stay.
				for (int i = 0; i < pei.AllPlayerDroppedItems.Count; i++)
				{
					if (pei.AllPlayerDroppedItems[i].DroppedItemID == inID)
					{
						removedItem = true;
						pei.AllPlayerDroppedItems.RemoveAt(i);
						break;
					}
				}
				yield return new WaitForSeconds(1f);
				loops++;
			}
		}
		yield break;
	}

	[PunRPC]
	public void RemoveCPEI_PlayerDroppedItemInfo(int inID, int sectorID)
	{
		base.StartCoroutine(this.SafeRemoveCPEI_PlayerDroppedItemInfo(inID, sectorID));
	}

	/// <summary>
	/// The hash travels as an int and is cast back to uint, which keeps the bit pattern: a hash of
	/// 4294967295 is sent as -1 and restored. Entries are appended with no ID check, so receiving
	/// the same item twice stores it twice.
	/// </summary>
	private IEnumerator SafeUpdateCPEI_PlayerDroppedItemInfo(int inID, int inHash, Vector3 pos, int sectorID, int subhubID, int interiorID)
	{
		int loops = 0;
		while (loops < 20 && (PLEncounterManager.Instance.GetCPEI() == null || PLEncounterManager.Instance.GetCPEI().GetSectorID() != sectorID))
		{
			yield return new WaitForSeconds(1f);
			loops++;
		}
		if (PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().GetSectorID() == sectorID)
		{
			PLEncounterManager.Instance.GetCPEI().AllPlayerDroppedItems.Add(new PLPlayerDroppedItem_WithTLIData((uint)inHash, pos, inID, subhubID, interiorID));
		}
		yield break;
	}

	/// <summary>
	/// While the game runs, the master checks every crew player once a second. A player qualifies
	/// if they have a class and a pawn but no ClassDataBlock_Server yet. For each one it loads the
	/// class save block, resets talents, moves matching locker items into the player's inventory
	/// (equipping them where the save says so) and then applies the saved talents.
	/// </summary>
	private IEnumerator UpdateNewPlayerTalentsAndInventoryFromSaveData()
	{
		while (Application.isPlaying)
		{
			if (PhotonNetwork.isMasterClient)
			{
				if (this.LatestSaveGameData != null)
				{
					// The player list is copied because the yields inside let AllPlayers change
					// during the pass.
					List<PLPlayer> players = new List<PLPlayer>(this.AllPlayers);
					using (List<PLPlayer>.Enumerator enumerator = players.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							PLPlayer player = enumerator.Current;
							if (player != null)
							{
								if (player.TeamID == 0)
								{
									if (player.GetClassID() != -1)
									{
										if (player.GetPawn() != null)
										{
											if (player.ClassDataBlock_Server == null)
											{
												ClassDataBlock cdb = this.GetCDBForPlayer(player);
												if (cdb != null)
												{
													player.ResetTalentPoints();
													// Assigning the block before any yield marks the
													// player as handled. Later one-second passes then
													// skip this player even while items are still being
													// moved.
													player.ClassDataBlock_Server = cdb;
													player.TalentPointsAvailable = cdb.TalentPointsAvailable;
													player.AttemptedToMoveDefaultItemsFromLocker = true;
													// ClassInfos is indexed by class ID, so the player's
													// class ID must be a valid index into it.
													PLPawnInventoryBase lockerInv = PLServer.Instance.ClassInfos[player.GetClassID()].ClassLockerInventory;
													for (int itemInPawnInventoryID = 0; itemInPawnInventoryID < cdb.PawnInventory.Count; itemInPawnInventoryID++)
													{
														PawnItemDataBlock pidb = cdb.PawnInventory[itemInPawnInventoryID];
														if (pidb != null)
														{
															// The locker is re-copied for each saved item
															// because earlier swaps have moved items out of it.
															List<PLPawnItem> itemsInLockerCached = new List<PLPawnItem>(lockerInv.AllItems);
															for (int itemInLockerID = 0; itemInLockerID < itemsInLockerCached.Count; itemInLockerID++)
															{
																PLPawnItem itemInLocker = itemsInLockerCached[itemInLockerID];
																if (itemInLocker != null)
																{
																	// Only the first locker item that matches type,
																	// subtype and level is used for each saved block,
																	// then the search stops.
																	if (itemInLocker.PawnItemType == pidb.ItemType)
																	{
																		if (itemInLocker.SubType == pidb.SubType)
																		{
																			if (itemInLocker.Level == pidb.Level)
																			{
																				lockerInv.photonView.RPC("ServerItemSwap", PhotonTargets.All, new object[]
																				{
																					player.MyInventory.InventoryID,
																					itemInLocker.NetID
																				});
																				// An OptionalEquipID of -1 means the item is moved
																				// but not equipped.
																				if (pidb.OptionalEquipID != -1)
																				{
																					player.MyInventory.photonView.RPC("ServerEquip", PhotonTargets.All, new object[]
																					{
																						itemInLocker.NetID,
																						pidb.OptionalEquipID
																					});
																				}
																				// A short pause between moves spreads the swap RPCs
																				// over several frames.
																				yield return new WaitForSeconds(0.03f);
																				break;
																			}
																		}
																	}
																}
															}
														}
													}
													// cdb.Talents must be at least as long as
													// player.Talents. Only talents that differ are
													// changed and sent, with a quarter-second pause
													// after each one.
													for (int i = 0; i < player.Talents.Length; i++)
													{
														if (player.Talents[i] != cdb.Talents[i])
														{
															player.Talents[i] = cdb.Talents[i];
															player.photonView.RPC("GetUpdatedTalent", PhotonTargets.Others, new object[]
															{
																i,
																player.Talents[i]
															});
															yield return new WaitForSeconds(0.25f);
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			yield return new WaitForSeconds(1f);
		}
		yield break;
	}

	/// <summary>
	/// Returns the first block whose type, level and subtype all equal the item's, or null when
	/// none match.
	/// </summary>
	private PawnItemDataBlock GetPawnItemDataBlockFromList(List<PawnItemDataBlock> list, PLPawnItem itemData)
	{
		foreach (PawnItemDataBlock block in list)
		{
			if (block.ItemType == itemData.PawnItemType && block.Level == itemData.Level && block.SubType == itemData.SubType)
			{
				return block;
			}
		}
		return null;
	}

	/// <summary>
	/// A notification expires once the estimated server time passes its EndTimeMs. Marking during
	/// the loop and removing afterward avoids changing the list while it is being enumerated. The
	/// RemoveAll pass also drops null entries.
	/// </summary>
	public void UpdateNotifications()
	{
		foreach (NotificationInfo notificationInfo in this.m_Notifications)
		{
			if (notificationInfo != null)
			{
				if ((double)this.GetEstimatedServerMs() > notificationInfo.EndTimeMs)
				{
					notificationInfo.ShouldDelete = true;
				}
			}
		}
		this.m_Notifications.RemoveAll((NotificationInfo item) => item == null || item.ShouldDelete);
	}

	/// <summary>
	/// Instance is reassigned every frame, so static accessors always point at the server object
	/// that is running.
	/// </summary>
	protected override void Update()
	{
		PLServer.Instance = this;
		this.lifetime += Time.deltaTime;
		if (PhotonNetwork.isMasterClient)
		{
			// HeartbeatTimer sets the minimum spacing between heartbeats. The ammo check below
			// runs only on heartbeat frames.
			if (Time.time - this.TimeLastHeartbeat > PLServer.HeartbeatTimer)
			{
				this.TimeLastHeartbeat = Time.time;
				this.Heartbeat();
				// Once the flag is set, this whole check is skipped. The first non-bot crew member
				// with over 0.5 ammo taken, who is not the class-0 player, triggers a 6000 ms
				// notification sent to the class-0 player.
				if (!this.m_PlayerIDToAmmoTakenSinceWarpMap_NotificationSent)
				{
					foreach (int playerID in this.m_PlayerIDToAmmoTakenSinceWarpMap.Keys)
					{
						float ammoTaken = this.m_PlayerIDToAmmoTakenSinceWarpMap[playerID];
						if (ammoTaken > 0.5f)
						{
							PLPlayer playerAtID = PLServer.Instance.GetPlayerAtID(playerID);
							if (playerAtID != null)
							{
								if (playerAtID.TeamID == 0)
								{
									if (!playerAtID.IsBot)
									{
										PLPlayer captain = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
										if (captain != null)
										{
											if (playerAtID != captain)
											{
												this.m_PlayerIDToAmmoTakenSinceWarpMap_NotificationSent = true;
												PLServer.Instance.photonView.RPC("AddNotification", captain.GetPhotonPlayer(), new object[]
												{
													"[PL] is using a lot of ammo",
													playerAtID.GetPlayerID(),
													PLServer.Instance.GetEstimatedServerMs() + 6000,
													true
												});
												break;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		this.UpdateNotifications();
		if (PhotonNetwork.isMasterClient)
		{
			this.psPSI.BiscuitsSold = this.PlayerCrew_BiscuitsSold;
			// The list is rebuilt when it is empty or on a random 1-in-50 frame (about once every
			// 0.8 s at 60 fps). It holds the player's ship info first, then each ship info with
			// FactionID 3.
			if (this.fbShips.Count == 0 || UnityEngine.Random.Range(0, 50) == 0)
			{
				this.fbShips.Clear();
				this.fbShips.Add(this.psPSI);
				foreach (PLPersistantShipInfo shipInfo in this.AllPSIs)
				{
					if (shipInfo != null)
					{
						if (shipInfo.FactionID == 3)
						{
							this.fbShips.Add(shipInfo);
						}
					}
				}
			}
			foreach (PLPersistantShipInfo fbShip in this.fbShips)
			{
				if (fbShip != null)
				{
					int biscuitsSold = fbShip.BiscuitsSold;
					// The first ship at or over the target ends the contest, and
					// BiscuitContestIsOver stops any later winner. Because the player ship is
					// first in the list, it wins a tie reached on the same frame.
					if (biscuitsSold >= PLServer.FBCampaign_ContestTargetBiscuitCount && !this.BiscuitContestIsOver)
					{
						this.BiscuitContestIsOver = true;
						// The crew's count is frozen at the moment the contest ends, whichever
						// ship won.
						this.PlayerCrew_BiscuitsSold_WhenContestEnded = this.PlayerCrew_BiscuitsSold;
						if (fbShip == this.psPSI)
						{
							PLFluffyShipInfo fluffyShip = PLEncounterManager.Instance.PlayerShip as PLFluffyShipInfo;
							if (fluffyShip != null)
							{
								fluffyShip.photonView.RPC("FBWin", PhotonTargets.All, new object[0]);
							}
							this.PlayerCrew_WonFBContest = true;
							PLServer.CreateBasicLongRangeDialogueActor("FB_WIN", "FB Command");
						}
						else
						{
							PLPersistantShipInfo_FBRival rival = fbShip as PLPersistantShipInfo_FBRival;
							if (rival != null)
							{
								rival.WonFBContest = true;
							}
							PLServer.CreateBasicLongRangeDialogueActor("FB_SURVIVE", "FB Command");
						}
					}
				}
			}
		}
		// While the player ship is warping to a target, the master resends that sector's starmap
		// data to the other clients at most every 5 seconds.
		if (PhotonNetwork.isMasterClient && PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp && PLEncounterManager.Instance.PlayerShip.WarpTargetID != -1 && Time.time - this.LastNetworkSendWarpDestTime > 5f)
		{
			PLSectorInfo warpTargetSector = PLGlobal.Instance.Galaxy.AllSectorInfos[PLEncounterManager.Instance.PlayerShip.WarpTargetID];
			if (warpTargetSector != null)
			{
				this.LastNetworkSendWarpDestTime = Time.time;
				base.photonView.RPC("ClientInitialGetSectorData", PhotonTargets.Others, new object[]
				{
					PLServer.StarmapDataFromSector(warpTargetSector),
					warpTargetSector.Position
				});
			}
		}
		if (!PhotonNetwork.isMasterClient)
		{
			// A client sends its verification once per server object, as soon as Photon reports it
			// is connected and ready. RpcSecure is called with encryption enabled for the hash.
			if (!this.SentVerificationMessage)
			{
				if (PhotonNetwork.connectedAndReady)
				{
					this.SentVerificationMessage = true;
					base.photonView.RpcSecure("AttemptGetVerified", PhotonTargets.MasterClient, true, new object[]
					{
						PLNetworkManager.Instance.PrivateGameHash
					});
				}
			}
		}
		this.HandleNetworkingOfCustomCaptainOrders();
		if (PhotonNetwork.isMasterClient)
		{
			if (Time.time - this.lastSendShipLogMsg > 0.3f)
			{
				if (this.ShipLogQueue.Count > 0)
				{
					this.lastSendShipLogMsg = Time.time;
					if (this.ShipLogQueue.Count > 0)
					{
						base.photonView.RPC("ClientAddToShipLog", PhotonTargets.All, new object[]
						{
							this.ShipLogQueue[0].Type,
							this.ShipLogQueue[0].Msg,
							this.ShipLogQueue[0].Color
						});
						this.ShipLogQueue.RemoveAt(0);
					}
				}
			}
		}
		if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.debug_show_netstats))
		{
			if (PLNetworkManager.Instance.IsInternalBuild)
			{
				this.DrawNetworkStats = !this.DrawNetworkStats;
			}
		}
		if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.debug_show_netviews))
		{
			if (PLNetworkManager.Instance.IsInternalBuild)
			{
				this.ShowDebugInfo = !this.ShowDebugInfo;
			}
		}
		if (Time.time - this.LastNetworkStatDeltaUpdateTime > 5f)
		{
			if (PLNetworkManager.Instance.IsInternalBuild)
			{
				this.LastNetworkStatDeltaUpdateTime = Time.time;
				this.RPCCallCount_Delta5s = new Dictionary<string, int>(this.RPCCallCount);
				this.RPCCallCount.Clear();
				this.SerializeCallSize_Delta5s = new Dictionary<string, int>(this.SerializeCallSize);
				this.SerializeCallSize.Clear();
			}
		}
		// In a private game, the master closes the connection of any unverified non-master player
		// older than 5 seconds, retrying at most once a second per player. In a public game, such
		// players are marked verified instead.
		if (PhotonNetwork.isMasterClient)
		{
			if (PLNetworkManager.Instance.IsPrivateGame)
			{
				foreach (PLPlayer player in this.AllPlayers)
				{
					if (player != null)
					{
						if (player.GetPhotonPlayer() != null)
						{
							if (player.PlayerLifeTime > 5f)
							{
								if (!player.GetPhotonPlayer().isMasterClient)
								{
									if (!player.GetPhotonPlayer().Verified)
									{
										if (Time.time - player.LastKickAttemptTime > 1f)
										{
											player.LastKickAttemptTime = Time.time;
											PhotonNetwork.CloseConnection(player.GetPhotonPlayer());
										}
									}
								}
							}
						}
					}
				}
			}
			else
			{
				foreach (PLPlayer player in this.AllPlayers)
				{
					if (player != null)
					{
						if (player.GetPhotonPlayer() != null)
						{
							if (player.PlayerLifeTime > 5f)
							{
								if (!player.GetPhotonPlayer().isMasterClient)
								{
									if (!player.GetPhotonPlayer().Verified)
									{
										player.GetPhotonPlayer().Verified = true;
									}
								}
							}
						}
					}
				}
			}
			// After 5 seconds of lifetime, the crew loses its faction alignment when its
			// reputation with that faction drops to 0 or below. The master warns everyone and
			// flags the player ship.
			if (this.lifetime > 5f)
			{
				if (this.CrewFactionID != -1)
				{
					if (this.RepLevels[this.CrewFactionID] <= 0)
					{
						this.CrewFactionID = -1;
						base.photonView.RPC("AddCrewWarning", PhotonTargets.All, new object[]
						{
							"Crew Alignment Lost",
							Color.red,
							0,
							"CRW"
						});
						if (PLEncounterManager.Instance.PlayerShip != null)
						{
							PLEncounterManager.Instance.PlayerShip.IsFlagged = true;
						}
					}
				}
			}
		}
		// Every client clamps reputations to the range -20 to 10 and chaos to the range 0 to 6
		// each frame, so later reads stay in these ranges.
		for (int i = 0; i < this.RepLevels.Length; i++)
		{
			this.RepLevels[i] = Mathf.Clamp(this.RepLevels[i], -20, 10);
		}
		this.ChaosLevel = Mathf.Clamp(this.ChaosLevel, 0f, 6f);
		// Every 5 seconds, each faction's territory share and average sector strength are
		// recomputed. For example, 30 of 120 sectors gives CurrentPercent 0.25. Each sector
		// contributes the larger of its two strength values.
		if (Time.time - this.TimeLastFactionUpdate > 5f)
		{
			if (PLGlobal.Instance.Galaxy != null)
			{
				this.TimeLastFactionUpdate = Time.time;
				foreach (PLFactionInfo faction in PLGlobal.Instance.Galaxy.AllFactions)
				{
					int sectorCount = 0;
					float totalStrength = 0f;
					foreach (PLSectorInfo sector in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
					{
						if (sector != null)
						{
							if (sector.MySPI.Faction == faction.FactionID)
							{
								sectorCount++;
								totalStrength += Mathf.Max(sector.LastCalculatedSectorStength, sector.FactionStrength);
							}
						}
					}
					totalStrength /= sectorCount;
					faction.CurrentPercent = sectorCount / (float)PLGlobal.Instance.Galaxy.AllSectorInfos.Count;
					faction.FactionStrength = this.FactionStrengthLevels[faction.FactionID];
					faction.AvgSectorFactionStrength = totalStrength;
				}
			}
		}
		// The warning fires when the whole number of the chaos level rises, for example from 1.9
		// to 2.1. OldChaosLevel is never lowered, so dropping back and rising again to the same
		// level does not fire again. Every client updates the level, but only the master sends the
		// warning and unlocks the biscuit bomb.
		if (Mathf.FloorToInt(this.ChaosLevel) > this.OldChaosLevel)
		{
			this.OldChaosLevel = Mathf.FloorToInt(this.ChaosLevel);
			if (PhotonNetwork.isMasterClient)
			{
				base.photonView.RPC("AddCrewWarning", PhotonTargets.All, new object[]
				{
					"УРОВЕНЬ ХАОСА ПОВЫШЕН",
					Color.red,
					1,
					"CHS"
				});
				this.BiscuitBombAvailable = true;
			}
		}
		// Credits marked available to the crew can never exceed the crew's total credits.
		this.m_CurrentCrewCreditsAvailableToCrew = Mathf.Clamp(this.m_CurrentCrewCreditsAvailableToCrew, 0, this.m_CurrentCrewCredits);
		if (PhotonNetwork.isMasterClient)
		{
			// Once a second, the master builds the lobby properties, including player count plus
			// crew bots. It writes them to the room only when the property count or any value's
			// string form differs from what the room already has.
			if (Time.time - this.LobbyPropertiesUpdateLastTime > 1f)
			{
				if (PhotonNetwork.room != null)
				{
					this.LobbyPropertiesUpdateLastTime = Time.time;
					int crewBotCount = 0;
					for (int j = 0; j < this.AllPlayers.Count; j++)
					{
						PLPlayer player = this.AllPlayers[j];
						if (player != null)
						{
							if (player.IsBot && player.TeamID == 0)
							{
								crewBotCount++;
							}
						}
					}
					ExitGames.Client.Photon.Hashtable lobbyProperties = new ExitGames.Client.Photon.Hashtable();
					lobbyProperties.Add("CurrentPlayersPlusBots", PhotonNetwork.room.playerCount + crewBotCount);
					lobbyProperties.Add("Private", PLNetworkManager.Instance.IsPrivateGame);
					if (PLEncounterManager.Instance.PlayerShip != null)
					{
						lobbyProperties.Add("Ship_Name", PLEncounterManager.Instance.PlayerShip.ShipName);
						lobbyProperties.Add("Ship_Type", PLEncounterManager.Instance.PlayerShip.ShipTypeID.ToString());
					}
					else
					{
						// Without a player ship, the room's current ship name and type are copied,
						// so the comparison below sees no change for them.
						lobbyProperties.Add("Ship_Name", PhotonNetwork.room.customProperties["Ship_Name"]);
						lobbyProperties.Add("Ship_Type", PhotonNetwork.room.customProperties["Ship_Type"]);
					}
					// A different number of properties counts as a change without comparing the
					// values.
					bool propertiesChanged = lobbyProperties.Count != PhotonNetwork.room.customProperties.Count;
					if (!propertiesChanged)
					{
						foreach (object keyObject in lobbyProperties.Keys)
						{
							string key = keyObject.ToString();
							if (PhotonNetwork.room.customProperties[key].ToString() != lobbyProperties[key].ToString())
							{
								propertiesChanged = true;
								break;
							}
						}
					}
					if (propertiesChanged)
					{
						PhotonNetwork.room.SetCustomProperties(lobbyProperties);
					}
				}
			}
		}
		// Every 0.2 s, cached values are refreshed and queued RPCs are sent if this client is in a
		// room. The queue is cleared either way, so calls queued while outside a room are
		// discarded.
		if (Time.time - this.LastQueueRPCUpdateTime > 0.2f)
		{
			this.UpdateCachedValues();
			this.LastQueueRPCUpdateTime = Time.time;
			if (PhotonNetwork.isMasterClient || PhotonNetwork.isNonMasterClientInRoom)
			{
				this.SendQueuedRPCCalls();
			}
			this.m_QueuedRPCCalls.Clear();
		}
	}

	/// <summary>
	/// Duplicates are ignored, and talent points are reset only the first time a player is added.
	/// </summary>
	public void AddPlayer(PLPlayer inPlayer)
	{
		if (!this.AllPlayers.Contains(inPlayer))
		{
			this.AllPlayers.Add(inPlayer);
			inPlayer.ResetTalentPoints();
		}
	}

	/// <summary>
	/// Returns the save-data block for a crew player who has a class and a pawn, when the class ID
	/// is within ClassData. LatestSaveGameData must be non-null.
	/// </summary>
	private ClassDataBlock GetCDBForPlayer(PLPlayer inPlayer)
	{
		if (inPlayer.TeamID == 0 && inPlayer.GetClassID() != -1 && inPlayer.GetPawn() != null && inPlayer.GetClassID() < this.LatestSaveGameData.ClassData.Length)
		{
			return this.LatestSaveGameData.ClassData[inPlayer.GetClassID()];
		}
		return null;
	}

	/// <summary>
	/// Moves 100 credits at a time, clamped to the range 0 to the total. For example, with 250
	/// total and 200 available, adding gives 300, which is clamped to 250.
	/// </summary>
	[PunRPC]
	public void CrewCreditAddToAvailable()
	{
		this.CurrentCrewCreditsAvailableToCrew += 100;
		this.CurrentCrewCreditsAvailableToCrew = Mathf.Clamp(this.CurrentCrewCreditsAvailableToCrew, 0, this.CurrentCrewCredits);
	}

	/// <summary>
	/// Subtracting below zero is clamped, so 50 available minus 100 gives 0.
	/// </summary>
	[PunRPC]
	public void CrewCreditRemoveFromAvailable()
	{
		this.CurrentCrewCreditsAvailableToCrew -= 100;
		this.CurrentCrewCreditsAvailableToCrew = Mathf.Clamp(this.CurrentCrewCreditsAvailableToCrew, 0, this.CurrentCrewCredits);
	}

	/// <summary>
	/// The loop does not stop at the first match, so if several players share the ID, the last one
	/// found is removed.
	/// </summary>
	[PunRPC]
	public void ServerRemoveCrewBotPlayer(int inPlayerID)
	{
		PLPlayer playerToRemove = null;
		for (int i = 0; i < this.AllPlayers.Count; i++)
		{
			PLPlayer player = this.AllPlayers[i];
			if (player != null)
			{
				if (player.GetPlayerID() == inPlayerID)
				{
					playerToRemove = player;
				}
			}
		}
		if (playerToRemove != null)
		{
			this.RemovePlayer(playerToRemove);
		}
	}

	/// <summary>
	/// Spawns one team-1 bot per spawner, each with the lowest free bot ID. The first spawner's bot
	/// gets a fixed name for certain ships, and other bots get a random NPC name. Spawners 0 to 4
	/// set class IDs 0 to 4, and later spawners get -1. These bots are not passed to AddPlayer
	/// here.
	/// </summary>
	public void ServerAddEnemyCrewBotPlayer(PLShipInfo inShip)
	{
		int spawnerIndex = 0;
		foreach (UnityEngine.Object spawner in inShip.Spawners)
		{
			int lowestAvailableBotPlayerID = Instance.GetLowestAvailableBotPlayerID();
			GameObject playerObject = PhotonNetwork.Instantiate("NetworkPrefabs/PLPlayer", Vector3.zero, Quaternion.identity, 0, null);
			PLPlayer botPlayer = playerObject.GetComponent<PLPlayer>();
			botPlayer.SetPlayerID(lowestAvailableBotPlayerID);
			botPlayer.name = "Simple Combat Bot Player";
			botPlayer.IsBot = true;
			botPlayer.TeamID = 1;
			botPlayer.StartingShip = inShip;
			botPlayer.SetSubHubAndTTIID(inShip.MyTLI.SubHubID, 0);
			botPlayer.MyBot = botPlayer.gameObject.AddComponent<PLSimpleEnemyCrewBot>();
			botPlayer.MyBot.PlayerOwner = botPlayer;
			// The spawner is cast to GameObject for its position, so every entry in Spawners must
			// be a GameObject.
			PLNetworkManager.Instance.CurrentGame.SpawnSimpleCombatBotAtTransformForPlayer((spawner as GameObject).transform.position, botPlayer, botPlayer.GetPawnPrefabName());
			if (spawnerIndex == 0 && inShip.ShipTypeID == EShipType.E_INTREPID_SC)
			{
				botPlayer.SetPlayerName("Captain Spriggs");
			}
			else if (spawnerIndex == 0 && inShip.ShipTypeID == EShipType.E_ALCHEMIST)
			{
				botPlayer.SetPlayerName("The Alchemist");
			}
			else if (spawnerIndex == 0 && inShip.ShipName == "Resolution")
			{
				botPlayer.SetPlayerName("Yolsef");
			}
			else
			{
				botPlayer.SetPlayerName(PLServer.Instance.NPCNames[UnityEngine.Random.Range(0, PLServer.Instance.NPCNames.Count)]);
			}
			if (inShip.ShipTypeID == EShipType.E_ALCHEMIST && botPlayer.GetPawn() != null)
			{
				botPlayer.GetPawn().SetExosuitIsActive(true);
			}
			if (spawnerIndex < 5)
			{
				botPlayer.SetClassID(spawnerIndex);
			}
			else
			{
				botPlayer.SetClassID(-1);
			}
			inShip.CreateDefaultItemsForEnemyBotPlayer(botPlayer);
			spawnerIndex++;
		}
	}

	/// <summary>
	/// Creates a team-0 bot of the requested class only when the player ship exists and no team-0
	/// player already has that class. The bot is named by class, announced to all clients, given a
	/// PLBot, and spawned at that class's spawn point on the player ship.
	/// </summary>
	[PunRPC]
	public void ServerAddCrewBotPlayer(int inClass)
	{
		if (PLNetworkManager.Instance != null)
		{
			if (PLNetworkManager.Instance.CurrentGame != null)
			{
				PLPlayer existingPlayer = null;
				foreach (PLPlayer player in PLServer.Instance.AllPlayers)
				{
					if (player != null)
					{
						if (player.GetClassID() == inClass)
						{
							if (player.TeamID == 0)
							{
								existingPlayer = player;
								break;
							}
						}
					}
				}
				if (PLEncounterManager.Instance.PlayerShip != null)
				{
					if (existingPlayer == null)
					{
						int lowestAvailablePlayerID = Instance.GetLowestAvailablePlayerID();
						GameObject playerObject = PhotonNetwork.Instantiate("NetworkPrefabs/PLPlayer", Vector3.zero, Quaternion.identity, 0, null);
						PLPlayer botPlayer = playerObject.GetComponent<PLPlayer>();
						// The bot is added before its ID and class are set, so AllPlayers holds it
						// from the start. AddPlayer also resets its talent points.
						this.AddPlayer(botPlayer);
						botPlayer.SetPlayerID(lowestAvailablePlayerID);
						botPlayer.SetClassID(inClass);
						botPlayer.IsBot = true;
						botPlayer.TeamID = 0;
						botPlayer.StartingShip = PLEncounterManager.Instance.PlayerShip;
						botPlayer.SetSubHubAndTTIID(PLEncounterManager.Instance.PlayerShip.MyTLI.SubHubID, 0);
						botPlayer.OnPlanet = false;
						switch (inClass)
						{
						default:
							botPlayer.SetPlayerName("CrewBot");
							break;
						case 0:
							botPlayer.SetPlayerName("CapBot");
							break;
						case 1:
							botPlayer.SetPlayerName("PiBot");
							break;
						case 2:
							botPlayer.SetPlayerName("SciBot");
							break;
						case 3:
							botPlayer.SetPlayerName("WeapBot");
							break;
						case 4:
							botPlayer.SetPlayerName("EngBot");
							break;
						}
						botPlayer.name = botPlayer.GetPlayerName(false);
						base.photonView.RPC("LoginMessageForBot", PhotonTargets.All, new object[]
						{
							botPlayer.GetPlayerName(false),
							botPlayer.GetClassID()
						});
						PLBot bot = botPlayer.gameObject.AddComponent<PLBot>();
						bot.PlayerOwner = botPlayer;
						botPlayer.MyBot = bot;
						botPlayer.SpawnLocalPawnForBotPlayer(PLNetworkManager.Instance.CurrentGame.GetSpawnTransformForClass(inClass, PLEncounterManager.Instance.PlayerShip));
						if (botPlayer.GetPawn() != null)
						{
							// The pawn's controller is cast to PLBotController, so bot pawns must
							// use that controller type.
							botPlayer.GetPawn().CurrentShip = PLEncounterManager.Instance.PlayerShip;
							((PLBotController)botPlayer.GetPawn().MyController).MyBot = bot;
						}
					}
				}
			}
		}
	}
}
