/*
 * Runs the warp, blind-jump, purchase, damage-relay and player-ship-spawn RPCs for the server. A
 * warp starts when NetworkBeginWarp is called, either as an RPC or from a reply to a status
 * request. It starts SafeNetworkBeginWarp, which waits for the ship and player ship to exist
 * locally, resets per-warp state and calls the OnWarp hooks. It then calls
 * DelayedNetworkBeginWarp_LoadRequestCustomFunction to change sector and use fuel.
 * AttemptBlindJump picks or creates a destination and broadcasts NetworkBeginWarp. Projectile hits
 * are deduplicated through ProcessedProjIDs before being broadcast. AllPlayers, crew credits,
 * ChaosLevel and PlayersToBiscuitsSoldSinceWarp are shared across these handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PLServer : PLServerBase
{
	/// <summary>
	/// Coroutine that applies a warp locally once the warping ship and the player ship can be
	/// found. It polls every 0.1 s. If the ship never appears, nothing is applied. If only the
	/// player ship is missing, the player cleanup block is skipped but the rest of the warp still
	/// runs.
	/// </summary>
	private IEnumerator SafeNetworkBeginWarp(int inShipID, int HubID, int inBeginWarpServerTime)
	{
		PLShipInfoBase ship = null;
		// Each pass waits and then increments, and the loop gives up once loops exceeds 300. That
		// is 301 failed lookups, about 30 s.
		int loops = 0;
		while (ship == null)
		{
			yield return new WaitForSeconds(0.1f);
			ship = PLEncounterManager.Instance.GetShipFromID(inShipID);
			loops++;
			if (loops > 300)
			{
				Debug.Log(this.GetEstimatedServerMs() + " - SafeNetworkBeginWarp - ERROR: Couldn't get shipinfo for warp!");
				break;
			}
		}
		// Reset so the player-ship wait gets its own full budget instead of what remains from the
		// ship wait.
		loops = 0;
		while (PLEncounterManager.Instance.PlayerShip == null)
		{
			yield return new WaitForSeconds(0.1f);
			loops++;
			if (loops > 300)
			{
				Debug.Log(this.GetEstimatedServerMs() + " - SafeNetworkBeginWarp - ERROR: Couldn't get PlayerShip for warp!");
				break;
			}
		}
		if (ship != null)
		{
			// WarpTravelDist is set to 1 before DelayedSetWarpTravelDist is started for the same
			// ship and hub.
			ship.WarpTravelDist = 1f;
			base.StartCoroutine(this.DelayedSetWarpTravelDist(inShipID, HubID));
			ship.WarpTargetID = HubID;
			PLServer.Instance.TraderIDCounter = 0;
			ship.WarpTravelPercent = 0f;
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				// Players to drop are gathered here and removed in a second pass, so AllPlayers is
				// not modified while it is being enumerated.
				List<PLPlayer> list = new List<PLPlayer>();
				foreach (PLPlayer plplayer in this.AllPlayers)
				{
					if (plplayer != null)
					{
						plplayer.LocalWarpsCompleted++;
						// Team-0 players whose current location is not on the player ship (or has
						// no ship) are moved to the player ship's sub-hub with TTI 0 and taken off
						// any planet, so they travel with the ship.
						if (plplayer.TeamID == 0 && plplayer.MyCurrentTLI != null && (plplayer.MyCurrentTLI.MyShipInfo == null || !plplayer.MyCurrentTLI.MyShipInfo.GetIsPlayerShip()))
						{
							plplayer.SetSubHubAndTTIID(PLEncounterManager.Instance.PlayerShip.MyTLI.SubHubID, 0);
							plplayer.OnPlanet = false;
						}
					}
					// Players of any other team are dropped if they are not in the player ship's
					// sub-hub or have no pawn.
					if (plplayer != null && plplayer.TeamID != 0 && (plplayer.SubHubID != PLEncounterManager.Instance.PlayerShip.MyTLI.SubHubID || plplayer.GetPawn() == null))
					{
						list.Add(plplayer);
					}
				}
				using (List<PLPlayer>.Enumerator enumerator2 = list.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						PLPlayer plplayer2 = enumerator2.Current;
						this.AllPlayers.Remove(plplayer2);
						// Every client removes the entry from its own list, but only the master
						// client destroys the networked object.
						if (PhotonNetwork.isMasterClient)
						{
							PhotonNetwork.Destroy(plplayer2.gameObject);
						}
					}
				}
				list.Clear();
			}
			if (PhotonNetwork.isMasterClient)
			{
				// Chaos grows by 0.05 per warp on the master client, so 20 warps add 1.0.
				PLServer.Instance.ChaosLevel += 0.05f;
			}
			this.IsCrewRepRevealed = false;
			this.LongRangeCommsDisabled = false;
			PLShipInfo plshipInfo = ship as PLShipInfo;
			if (plshipInfo != null)
			{
				plshipInfo.BlindJumpUnlocked = false;
			}
			// Order: mark the ship in warp, stamp the start time, set the charge stage to active,
			// then run the ship's own OnWarp before the other hooks.
			ship.SetInWarp(true);
			ship.LastBeginWarpServerTime = inBeginWarpServerTime;
			ship.WarpChargeStage = EWarpChargeStage.E_WCS_ACTIVE;
			ship.OnWarp();
			// Cleared so the per-player tally in ClientSoldBiscuits counts only sales since this
			// warp.
			this.PlayersToBiscuitsSoldSinceWarp.Clear();
			foreach (PLPersistantShipInfo plpersistantShipInfo in this.m_AllPSIs)
			{
				if (plpersistantShipInfo != null)
				{
					plpersistantShipInfo.OnWarp();
				}
			}
			foreach (PLFluffyOven plfluffyOven in PLGameStatic.Instance.AllOvens)
			{
				if (plfluffyOven != null)
				{
					plfluffyOven.OnWarp();
				}
			}
			foreach (PLPlayer plplayer3 in this.AllPlayers)
			{
				if (plplayer3 != null)
				{
					plplayer3.OnWarp();
				}
			}
			// The sector change and fuel use run synchronously here, after every OnWarp hook above
			// has run.
			this.DelayedNetworkBeginWarp_LoadRequestCustomFunction(inShipID, HubID);
		}
	}

	/// <summary>
	/// Credits a biscuit sale only if playerID resolves to a known player. The crew totals and
	/// available credits each rise by the full amount.
	/// </summary>
	[PunRPC]
	public void ClientSoldBiscuits(int playerID, int biscuitsSold)
	{
		PLPlayer playerAtID = this.GetPlayerAtID(playerID);
		if (playerAtID != null)
		{
			this.PlayerCrew_BiscuitsSold += biscuitsSold;
			this.m_CurrentCrewCredits += biscuitsSold;
			this.m_CurrentCrewCreditsAvailableToCrew += biscuitsSold;
			PLGameProgressManager.Instance.OnCreditsEarned(biscuitsSold);
			if (PLServer.GetCurrentSector() != null)
			{
				// The current sector's counter gets 45% of the sale, rounded. For example, 7
				// biscuits give RoundToInt(3.15) = 3, and 3 biscuits give RoundToInt(1.35) = 1.
				PLServer.GetCurrentSector().BiscuitsSoldCounter += Mathf.RoundToInt(0.45f * biscuitsSold);
			}
			// Adds a new per-player entry on the first sale since the warp; later sales accumulate
			// into it.
			if (!this.PlayersToBiscuitsSoldSinceWarp.ContainsKey(playerID))
			{
				this.PlayersToBiscuitsSoldSinceWarp.Add(playerID, biscuitsSold);
				return;
			}
			this.PlayersToBiscuitsSoldSinceWarp[playerID] += biscuitsSold;
		}
	}

	[PunRPC]
	public void ClientSoldCrate(int playerID, int cratesSold)
	{
		PLPlayer playerAtID = this.GetPlayerAtID(playerID);
		if (playerAtID != null)
		{
			// Always draws from the player ship's crate supply. The result is clamped to [0,
			// FBCrateSupplyMax], so a supply of 3 selling 5 ends at 0.
			PLEncounterManager.Instance.PlayerShip.FBCrateSupply -= cratesSold;
			PLEncounterManager.Instance.PlayerShip.FBCrateSupply = Mathf.Clamp(PLEncounterManager.Instance.PlayerShip.FBCrateSupply, 0, PLEncounterManager.Instance.PlayerShip.FBCrateSupplyMax);
		}
	}

	/// <summary>
	/// Returns the first non-null, non-bot, team-0 player whose Photon player is inPhotonPlayer. It
	/// returns null when there is no server instance or no match.
	/// </summary>
	public static PLPlayer GetPlayerForPhotonPlayer(PhotonPlayer inPhotonPlayer)
	{
		if (PLServer.Instance != null)
		{
			foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
			{
				if (plplayer != null && plplayer.GetPhotonPlayer() == inPhotonPlayer && plplayer.TeamID == 0 && !plplayer.IsBot)
				{
					return plplayer;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Sets BlindJumpUnlocked on the ship only when the sender maps, via GetPlayerForPhotonPlayer,
	/// to a human team-0 player of class 0. Other senders and unknown ship IDs are ignored.
	/// </summary>
	[PunRPC]
	public void UnlockBlindJump(int inShipID, PhotonMessageInfo pmi)
	{
		if (pmi.sender != null)
		{
			PLPlayer playerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
			if (playerForPhotonPlayer != null && playerForPhotonPlayer.GetClassID() == 0)
			{
				float num = UnityEngine.Random.Range(0f, 1f);
				PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
				if (shipFromID != null)
				{
					PLShipInfo plshipInfo = shipFromID as PLShipInfo;
					if (plshipInfo != null)
					{
						plshipInfo.BlindJumpUnlocked = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Handles a blind-jump request from a Verified sender or the master client. If the ship is
	/// unlocked and not already warping, it picks a destination and broadcasts NetworkBeginWarp.
	/// </summary>
	[PunRPC]
	public void AttemptBlindJump(int inShipID, PhotonMessageInfo pmi)
	{
		if (pmi.sender != null)
		{
			if (pmi.sender.Verified || pmi.sender.isMasterClient)
			{
				int num = -1;
				float num2 = UnityEngine.Random.Range(0f, 1f);
				PLSectorInfo currentSector = PLServer.GetCurrentSector();
				PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
				// Damage is dealt to the player ship before any check below, so it lands even when
				// the jump is then refused. It is (hull + shields) × three random factors
				// (combined 0.16 to 1.25) + 100 + armor × 190. For example, hull 1000, shields
				// 500, armor 1 and factors 1, 0.5, 0.5 give 375 + 100 + 190 = 665.
				PLEncounterManager.Instance.PlayerShip.TakeDamage((PLEncounterManager.Instance.PlayerShip.MyStats.HullCurrent + PLEncounterManager.Instance.PlayerShip.MyStats.ShieldsCurrent) * UnityEngine.Random.Range(0.8f, 1.25f) * UnityEngine.Random.Range(0.4f, 1f) * UnityEngine.Random.Range(0.5f, 1f) + 100f + PLEncounterManager.Instance.PlayerShip.MyStats.HullArmor * 190f, false, EDamageType.E_PHYSICAL, UnityEngine.Random.Range(0f, 1f), -1, null, -1);
				if (shipFromID == null || shipFromID.InWarp)
				{
					return;
				}
				PLShipInfo plshipInfo = shipFromID as PLShipInfo;
				if (plshipInfo != null && plshipInfo.BlindJumpUnlocked)
				{
					// With no current sector, num stays -1 and no warp is broadcast.
					if (currentSector != null)
					{
						Vector2 vector = new Vector2(currentSector.Position.x, currentSector.Position.y);
						List<PLSectorInfo> list = new List<PLSectorInfo>();
						foreach (PLSectorInfo plsectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
						{
							if (plsectorInfo != null && plsectorInfo != currentSector)
							{
								Vector2 vector2 = new Vector2(plsectorInfo.Position.x, plsectorInfo.Position.y);
								float sqrMagnitude = Vector2.SqrMagnitude(vector2 - vector);
								// Distances are compared squared, so no square root is needed. For
								// example, WarpRange 0.1 admits sectors with squared distance
								// below 0.01.
								if (sqrMagnitude < shipFromID.MyStats.WarpRange * shipFromID.MyStats.WarpRange)
								{
									list.Add(plsectorInfo);
								}
							}
						}
						// num2 picks the branch. Below 0.4 with at least one in-range sector, a
						// random nearby sector is used. Otherwise, below 0.7 (including below 0.4
						// with no nearby sector), a random existing sector is tried. At 0.7 or
						// above, a new sector is created.
						if (list.Count > 0 && num2 < 0.4f)
						{
							num = list[UnityEngine.Random.Range(0, list.Count)].ID;
						}
						else if (num2 < 0.7f)
						{
							// Integer Random.Range excludes its upper bound, so keys 0 to Count-1
							// are tried. Missing keys and the current sector are retried, and
							// after 100 misses num stays -1.
							for (int i = 0; i < 100; i++)
							{
								int num3 = UnityEngine.Random.Range(0, PLGlobal.Instance.Galaxy.AllSectorInfos.Values.Count);
								if (PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(num3))
								{
									PLSectorInfo plsectorInfo2 = PLGlobal.Instance.Galaxy.AllSectorInfos[num3];
									if (plsectorInfo2 != null && plsectorInfo2 != currentSector)
									{
										num = plsectorInfo2.ID;
										break;
									}
								}
							}
						}
						else
						{
							int minimumFreeSectorNumber = PLGlobal.Instance.Galaxy.GetMinimumFreeSectorNumber();
							// -1 means no free sector number, so no sector is made and no warp
							// follows.
							if (minimumFreeSectorNumber != -1)
							{
								PLSectorInfo plsectorInfo3 = new PLSectorInfo();
								plsectorInfo3.Discovered = false;
								plsectorInfo3.Visited = false;
								// The sector is added to the galaxy dictionary and given its ID
								// before SectorProceduralInfo.Create runs on it.
								PLGlobal.Instance.Galaxy.AllSectorInfos.Add(minimumFreeSectorNumber, plsectorInfo3);
								plsectorInfo3.ID = minimumFreeSectorNumber;
								plsectorInfo3.MySPI = SectorProceduralInfo.Create(PLGlobal.Instance.Galaxy, ref plsectorInfo3, plsectorInfo3.ID);
								plsectorInfo3.FactionStrength = 0.5f;
								float num4 = UnityEngine.Random.Range(0f, 1f);
								// Bands of num4: below 0.1 or at 0.8 and above gives NONE (30%
								// total), 0.1–0.3 gives SPACE_CAVE_BJ, 0.3–0.6 gives
								// ALIEN_SPACE_CAVE, and 0.6–0.8 gives TOO_CLOSE_TO_STAR.
								if (num4 < 0.1f)
								{
									plsectorInfo3.VisualIndication = ESectorVisualIndication.NONE;
								}
								else if (num4 < 0.3f)
								{
									plsectorInfo3.VisualIndication = ESectorVisualIndication.SPACE_CAVE_BJ;
								}
								else if (num4 < 0.6f)
								{
									plsectorInfo3.VisualIndication = ESectorVisualIndication.ALIEN_SPACE_CAVE;
								}
								else if (num4 < 0.8f)
								{
									plsectorInfo3.VisualIndication = ESectorVisualIndication.TOO_CLOSE_TO_STAR;
								}
								else
								{
									plsectorInfo3.VisualIndication = ESectorVisualIndication.NONE;
								}
								// Passes a random distance between 1 and 6 to
								// GetSectorPositionAtDistance for the new sector's position.
								plsectorInfo3.Position = this.GetSectorPositionAtDistance(UnityEngine.Random.Range(1f, 6f));
								plsectorInfo3.MySPI.Faction = 1;
								plsectorInfo3.Name = minimumFreeSectorNumber.ToString();
								// The new sector's starmap data and name are sent to the other
								// clients before the NetworkBeginWarp broadcast below.
								base.photonView.RPC("ClientInitialGetSectorData", PhotonTargets.Others, new object[]
								{
									PLServer.StarmapDataFromSector(plsectorInfo3),
									plsectorInfo3.Position
								});
								base.photonView.RPC("ClientUpdateSectorName", PhotonTargets.Others, new object[]
								{
									plsectorInfo3.ID,
									plsectorInfo3.Name
								});
								num = minimumFreeSectorNumber;
							}
						}
					}
					if (num != -1)
					{
						PLShipInfo plshipInfo2 = shipFromID as PLShipInfo;
						if (plshipInfo2 != null)
						{
							// Records the blind-warp start time, then broadcasts the warp to all
							// clients, including this one.
							plshipInfo2.LastBeginBlindWarpServerTime = PLServer.Instance.GetEstimatedServerMs();
						}
						PLServer.Instance.photonView.RPC("NetworkBeginWarp", PhotonTargets.All, new object[]
						{
							inShipID,
							num,
							PLServer.Instance.GetEstimatedServerMs()
						});
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs on every client that receives the warp. It clears the per-warp ammo tracking, sends
	/// master-only notifications for the player ship, and then hands off to SafeNetworkBeginWarp.
	/// </summary>
	[PunRPC]
	public void NetworkBeginWarp(int inShipID, int HubID, int inBeginWarpServerTime, PhotonMessageInfo pmi)
	{
		Debug.Log(this.GetEstimatedServerMs() + " - NetworkBeginWarp           inShipID:" + inShipID.ToString() + " HubID: " + HubID.ToString() + " inBeginWarpServerTime: " + inBeginWarpServerTime.ToString());
		this.m_PlayerIDToAmmoTakenSinceWarpMap.Clear();
		this.m_PlayerIDToAmmoTakenSinceWarpMap_NotificationSent = false;
		if (PhotonNetwork.isMasterClient)
		{
			PLShipInfo plshipInfo = PLEncounterManager.Instance.GetShipFromID(inShipID) as PLShipInfo;
			if (plshipInfo != null && plshipInfo.GetIsPlayerShip())
			{
				PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
				// pmi is null when the call comes from ClientRecieveCurrentWarpStatus, which skips
				// the jump notification.
				if (pmi != null)
				{
					PLPlayer playerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
					// The class-0 player is notified only when a different human team-0 player
					// started the jump.
					if (playerForPhotonPlayer != null && playerForPhotonPlayer.TeamID == 0 && !playerForPhotonPlayer.IsBot && cachedFriendlyPlayerOfClass != null && playerForPhotonPlayer != cachedFriendlyPlayerOfClass)
					{
						PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
						{
							"[PL] has jumped the ship",
							playerForPhotonPlayer.GetPlayerID(),
							PLServer.Instance.GetEstimatedServerMs() + 6000,
							true
						});
					}
				}
				// The warning text shows one less than the current capsule count. For example, 10
				// capsules reads "Only 9".
				if (cachedFriendlyPlayerOfClass != null && plshipInfo.NumberOfFuelCapsules <= 10)
				{
					PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
					{
						"Low fuel warning! Only " + (plshipInfo.NumberOfFuelCapsules - 1).ToString() + " fuel left!",
						cachedFriendlyPlayerOfClass.GetPlayerID(),
						PLServer.Instance.GetEstimatedServerMs() + 9000,
						true
					});
				}
			}
		}
		// The rest of the work is deferred to the coroutine because the ship may not exist yet on
		// this client.
		base.StartCoroutine(this.SafeNetworkBeginWarp(inShipID, HubID, inBeginWarpServerTime));
	}

	/// <summary>
	/// Replies only to the requesting client, with the player ship's last warp start time.
	/// </summary>
	[PunRPC]
	private void SendClientCurrentWarpStatus(PhotonMessageInfo pmi)
	{
		base.photonView.RPC("ClientRecieveCurrentWarpStatus", pmi.sender, new object[]
		{
			PLEncounterManager.Instance.PlayerShip.LastBeginWarpServerTime
		});
	}

	/// <summary>
	/// Replays the warp locally using the player ship's own ID and warp target with the received
	/// start time. Because pmi is null, no notifications are sent. The loader then stops waiting on
	/// the network.
	/// </summary>
	[PunRPC]
	private void ClientRecieveCurrentWarpStatus(int warpStartTime)
	{
		this.NetworkBeginWarp(PLEncounterManager.Instance.PlayerShip.ShipID, PLEncounterManager.Instance.PlayerShip.WarpTargetID, warpStartTime, null);
		PLLoader.Instance.IsWaitingOnNetwork = false;
	}

	/// <summary>
	/// Queues the level load through PLLoader. The request carries inLevelID and -1, and the custom
	/// function below loads the level and ignores data1.
	/// </summary>
	[PunRPC]
	private void NetworkToPlanet(int inLevelID)
	{
		PLLoader.Instance.LoadThis(new PLLoadRequest(new CustomRequestExecuteFuntion(this.NetworkToPlanet_LoadRequestCustomFunction), inLevelID, -1));
	}

	public void NetworkToPlanet_LoadRequestCustomFunction(int inLevelID, int data1)
	{
		PLNetworkManager.Instance.LoadLevel(inLevelID);
	}

	/// <summary>
	/// Completes a warp for the given ship. It resets ServerTagIDCounter, notifies the warp drive,
	/// encounter manager, missions and progress, clears the send queue and resets per-warp flags.
	/// It then uses fuel and resets the alert level.
	/// </summary>
	public void DelayedNetworkBeginWarp_LoadRequestCustomFunction(int inShipID, int HubID)
	{
		PLShipInfoBase plshipInfoBase = null;
		plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (plshipInfoBase != null)
		{
			this.ServerTagIDCounter = 0;
			PLWarpDrive shipComponent = plshipInfoBase.MyStats.GetShipComponent<PLWarpDrive>(ESlotType.E_COMP_WARP, false);
			if (shipComponent != null)
			{
				shipComponent.OnWarpTo(HubID);
			}
			PLEncounterManager.Instance.OnNewSector(HubID);
			PLMissionObjective_CompleteWithinJumpCount.OnShipWarp();
			PLGameProgressManager.Instance.OnWarpCompleted();
			plshipInfoBase.ClearSendQueue();
			this.LongRangeCommsDisabled = false;
			PLShipInfo plshipInfo = plshipInfoBase as PLShipInfo;
			if (plshipInfo != null)
			{
				plshipInfo.BlindJumpUnlocked = false;
			}
			// Fuel is used unless both the sector in CurrentHubID (read after OnNewSector has run)
			// and the destination are part of the long-range warp network. The check is skipped if
			// either ID is missing from the galaxy.
			if (PLGlobal.Instance.Galaxy != null && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLServer.Instance.CurrentHubID) && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(HubID))
			{
				PLSectorInfo plsectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.CurrentHubID];
				PLSectorInfo plsectorInfo2 = PLGlobal.Instance.Galaxy.AllSectorInfos[HubID];
				if (!plsectorInfo.IsPartOfLongRangeWarpNetwork || !plsectorInfo2.IsPartOfLongRangeWarpNetwork)
				{
					plshipInfoBase.NumberOfFuelCapsules--;
					// With 0 capsules the decrement gives -1, and the clamp brings it back to 0.
					// The count never exceeds 200.
					plshipInfoBase.NumberOfFuelCapsules = Mathf.Clamp(plshipInfoBase.NumberOfFuelCapsules, 0, 200);
				}
			}
			plshipInfoBase.AlertLevel = 0;
		}
	}

	/// <summary>
	/// Always stores the new distress signal ID on the ship. The notification is sent first,
	/// because it compares against the old value. It goes only on the master client, for the player
	/// ship, when the value changes and a different human team-0 player made the change.
	/// </summary>
	[PunRPC]
	private void SetSelectedDistressSignalNetID(int inShipID, int inDistressNetID, PhotonMessageInfo pmi)
	{
		PLShipInfoBase plshipInfoBase = null;
		plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (plshipInfoBase != null)
		{
			if (PhotonNetwork.isMasterClient && plshipInfoBase.GetIsPlayerShip() && plshipInfoBase.SelectedDistressSignalNetID != inDistressNetID)
			{
				PLPlayer playerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
				if (playerForPhotonPlayer != null && playerForPhotonPlayer.TeamID == 0 && !playerForPhotonPlayer.IsBot)
				{
					PLPlayer cachedFriendlyPlayerOfClass = this.GetCachedFriendlyPlayerOfClass(0);
					if (cachedFriendlyPlayerOfClass != null && playerForPhotonPlayer != cachedFriendlyPlayerOfClass)
					{
						PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
						{
							"[PL] has changed the distress signal",
							playerForPhotonPlayer.GetPlayerID(),
							this.GetEstimatedServerMs() + 3000,
							true
						});
					}
				}
			}
			plshipInfoBase.SelectedDistressSignalNetID = inDistressNetID;
		}
	}

	/// <summary>
	/// Same pattern as the distress signal ID. The old state is compared before being overwritten,
	/// and the message text depends on whether the signal was turned on or off.
	/// </summary>
	[PunRPC]
	private void ServerSetDistressSignalState(int inShipID, bool inDistressSignalState, PhotonMessageInfo pmi)
	{
		PLShipInfoBase plshipInfoBase = null;
		plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (plshipInfoBase != null)
		{
			if (PhotonNetwork.isMasterClient && plshipInfoBase.GetIsPlayerShip() && plshipInfoBase.DistressSignalActive != inDistressSignalState)
			{
				PLPlayer playerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
				if (playerForPhotonPlayer != null && playerForPhotonPlayer.TeamID == 0 && !playerForPhotonPlayer.IsBot)
				{
					PLPlayer cachedFriendlyPlayerOfClass = this.GetCachedFriendlyPlayerOfClass(0);
					if (cachedFriendlyPlayerOfClass != null && playerForPhotonPlayer != cachedFriendlyPlayerOfClass)
					{
						if (inDistressSignalState)
						{
							PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
							{
								"[PL] has activated the distress signal",
								playerForPhotonPlayer.GetPlayerID(),
								this.GetEstimatedServerMs() + 3000,
								true
							});
						}
						else
						{
							PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
							{
								"[PL] has deactivated the distress signal",
								playerForPhotonPlayer.GetPlayerID(),
								this.GetEstimatedServerMs() + 3000,
								true
							});
						}
					}
				}
			}
			plshipInfoBase.DistressSignalActive = inDistressSignalState;
		}
	}

	/// <summary>
	/// Buys exactly one fuel capsule for inTotalPrice. The purchase is refused if credits fall
	/// short or the ship would go past 200 capsules, and credits are clamped at 0 afterwards.
	/// </summary>
	[PunRPC]
	private void CaptainBuy_Fuel(int inShipID, int inTotalPrice)
	{
		PLShipInfoBase plshipInfoBase = null;
		plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
		int num = 1;
		if (plshipInfoBase != null && this.CurrentCrewCredits >= inTotalPrice && plshipInfoBase.NumberOfFuelCapsules + num <= 200)
		{
			this.CurrentCrewCredits -= inTotalPrice;
			this.CurrentCrewCredits = Mathf.Clamp(this.CurrentCrewCredits, 0, int.MaxValue);
			plshipInfoBase.NumberOfFuelCapsules += num;
		}
	}

	[PunRPC]
	private void CaptainBuy_MissileRefill(int inShipID, int inTrackerMissileID, int inRefillAmt, int inTotalPrice)
	{
		PLShipInfoBase plshipInfoBase = null;
		plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (plshipInfoBase != null && this.CurrentCrewCredits >= inTotalPrice)
		{
			PLTrackerMissile componentFromNetID = plshipInfoBase.MyStats.GetComponentFromNetID<PLTrackerMissile>(inTrackerMissileID);
			if (componentFromNetID != null)
			{
				// The refill is clamped to the missile's free capacity, where SubTypeData holds
				// the current ammo count. For example, capacity 10, current 7 and a request of 5
				// give 3. A refill of 0 charges nothing.
				inRefillAmt = Mathf.Clamp(inRefillAmt, 0, componentFromNetID.AmmoCapacity - componentFromNetID.SubTypeData);
				if (inRefillAmt > 0 && componentFromNetID.SubTypeData + inRefillAmt <= componentFromNetID.AmmoCapacity)
				{
					this.CurrentCrewCredits -= inTotalPrice;
					componentFromNetID.SubTypeData += (short)inRefillAmt;
				}
			}
		}
	}

	/// <summary>
	/// Adds 100 divided by ReactorCoolantCapacity to the coolant percentage, clamped to [0,1]. It
	/// is refused once the level is already at 0.999 or more.
	/// </summary>
	[PunRPC]
	private void CaptainBuy_Coolant(int inShipID, int inTotalPrice)
	{
		PLShipInfoBase plshipInfoBase = null;
		plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
		int num = 100;
		if (plshipInfoBase != null && this.CurrentCrewCredits >= inTotalPrice && plshipInfoBase.ReactorCoolantLevelPercent < 0.999f)
		{
			this.CurrentCrewCredits -= inTotalPrice;
			this.CurrentCrewCredits = Mathf.Clamp(this.CurrentCrewCredits, 0, int.MaxValue);
			plshipInfoBase.ReactorCoolantLevelPercent += num / plshipInfoBase.MyStats.ReactorCoolantCapacity;
			plshipInfoBase.ReactorCoolantLevelPercent = Mathf.Clamp01(plshipInfoBase.ReactorCoolantLevelPercent);
		}
	}

	/// <summary>
	/// Needs a loaded warp capsule and at least one fuel capsule. It uses one capsule, unloads it,
	/// and charges the warp drive's programs. On the master client it tells the class-0 player when
	/// someone else did it.
	/// </summary>
	[PunRPC]
	private void ServerManualProgramCharge(int inShipID, PhotonMessageInfo pmi)
	{
		PLShipInfoBase plshipInfoBase = null;
		plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (plshipInfoBase != null && plshipInfoBase.WarpCapsuleIsLoaded && plshipInfoBase.NumberOfFuelCapsules > 0)
		{
			plshipInfoBase.NumberOfFuelCapsules--;
			plshipInfoBase.NumberOfFuelCapsules = Mathf.Clamp(plshipInfoBase.NumberOfFuelCapsules, 0, 200);
			plshipInfoBase.WarpCapsuleIsLoaded = false;
			PLWarpDrive shipComponent = plshipInfoBase.MyStats.GetShipComponent<PLWarpDrive>(ESlotType.E_COMP_WARP, false);
			if (shipComponent != null)
			{
				shipComponent.ChargePrograms(false, -1);
			}
			if (PhotonNetwork.isMasterClient && plshipInfoBase.GetIsPlayerShip())
			{
				PLPlayer playerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
				if (playerForPhotonPlayer != null && playerForPhotonPlayer.TeamID == 0 && !playerForPhotonPlayer.IsBot)
				{
					PLPlayer cachedFriendlyPlayerOfClass = this.GetCachedFriendlyPlayerOfClass(0);
					if (cachedFriendlyPlayerOfClass != null && playerForPhotonPlayer != cachedFriendlyPlayerOfClass)
					{
						PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
						{
							"[PL] has manually charged programs",
							playerForPhotonPlayer.GetPlayerID(),
							this.GetEstimatedServerMs() + 3000,
							true
						});
					}
				}
			}
		}
	}

	[PunRPC]
	public void RemoveBot(int classID)
	{
		this.ServerRemoveBot(classID);
	}

	/// <summary>
	/// Removes the first player found by GetPlayerWithClass. Nothing happens if no player has that
	/// class.
	/// </summary>
	public void ServerRemoveBot(int classID)
	{
		PLPlayer playerWithClass = this.GetPlayerWithClass(classID);
		if (playerWithClass != null)
		{
			this.RemovePlayer(playerWithClass);
		}
	}

	/// <summary>
	/// Returns the first non-null player in AllPlayers with the given class ID, bot or not, or
	/// null.
	/// </summary>
	private PLPlayer GetPlayerWithClass(int classID)
	{
		foreach (PLPlayer plplayer in this.AllPlayers)
		{
			if (plplayer != null && plplayer.GetClassID() == classID)
			{
				return plplayer;
			}
		}
		return null;
	}

	/// <summary>
	/// Master-side entry for projectile hits. Each projectile ID is processed at most once. Ships
	/// are checked before space targets.
	/// </summary>
	[PunRPC]
	public void ServerTakeDamageProjectile(int inShipID, float dmg, bool bottomHit, int inProjID, int dmgType, int SystemTargetID, int attackingShipID, int turretID)
	{
		PLShipInfoBase plshipInfoBase = null;
		plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
		PLSpaceTarget spaceTargetFromID = PLEncounterManager.Instance.GetSpaceTargetFromID(inShipID);
		if (plshipInfoBase != null)
		{
			// If the ship exists but the projectile was already processed, the else branch is not
			// reached, so the space target is not tried.
			if (!this.ProcessedProjIDs.Contains(inProjID))
			{
				this.ProcessedProjIDs.Add(inProjID);
				// The random number is rolled once here and broadcast, so every client passes the
				// same value to TakeDamage.
				float randomNum = UnityEngine.Random.Range(0f, 1f);
				base.photonView.RPC("ClientShipTakeDamage", PhotonTargets.All, new object[]
				{
					inShipID,
					dmg,
					bottomHit,
					dmgType,
					randomNum,
					SystemTargetID,
					attackingShipID,
					turretID
				});
				return;
			}
		}
		else if (spaceTargetFromID != null && !this.ProcessedProjIDs.Contains(inProjID))
		{
			this.ProcessedProjIDs.Add(inProjID);
			float num = UnityEngine.Random.Range(0f, 1f);
			// Space targets receive only the damage amount.
			base.photonView.RPC("ClientSpaceTargetTakeDamage", PhotonTargets.All, new object[]
			{
				inShipID,
				dmg
			});
		}
	}

	[PunRPC]
	private void MasterClientShipSetAlertLevel(int inShipID, int alertIndex)
	{
		PLShipInfoBase plshipInfoBase = null;
		plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
		// Only writes the alert level when it differs from the current one.
		if (plshipInfoBase != null && plshipInfoBase.AlertLevel != alertIndex)
		{
			plshipInfoBase.AlertLevel = alertIndex;
		}
	}

	[PunRPC]
	private void ClientSpaceTargetTakeDamage(int inShipID, float dmg)
	{
		PLSpaceTarget spaceTargetFromID = PLEncounterManager.Instance.GetSpaceTargetFromID(inShipID);
		if (spaceTargetFromID != null)
		{
			spaceTargetFromID.TakeDamage(dmg);
		}
	}

	/// <summary>
	/// Applies a broadcast hit on each client. The attacker is looked up by ID and passed as null
	/// if it is unknown locally.
	/// </summary>
	[PunRPC]
	private void ClientShipTakeDamage(int inShipID, float dmg, bool bottomHit, int dmgType, float randomNum, int SystemTargetID, int attackingShipID, int turretID)
	{
		PLShipInfoBase plshipInfoBase = null;
		plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
		PLShipInfoBase plshipInfoBase2 = null;
		plshipInfoBase2 = PLEncounterManager.Instance.GetShipFromID(attackingShipID);
		if (plshipInfoBase != null)
		{
			plshipInfoBase.TakeDamage(dmg, bottomHit, (EDamageType)dmgType, randomNum, SystemTargetID, plshipInfoBase2, turretID);
		}
	}

	/// <summary>
	/// Adds the value to ChaosLevel with no bound.
	/// </summary>
	[PunRPC]
	public void ServerChaosIncrease(float inFloat)
	{
		this.ChaosLevel += inFloat;
	}

	[PunRPC]
	public void NotifyPlayerStart(int inPlayerID)
	{
		PLPlayer playerAtID = this.GetPlayerAtID(inPlayerID);
		if (playerAtID != null)
		{
			playerAtID.SetHasStarted(true);
		}
	}

	/// <summary>
	/// An ID of -1 returns null without scanning. Otherwise it returns the first player whose ID
	/// matches.
	/// </summary>
	private PLPlayer GetPlayerAtID(int inID)
	{
		if (inID != -1)
		{
			foreach (PLPlayer plplayer in this.AllPlayers)
			{
				if (plplayer != null && plplayer.GetPlayerID() == inID)
				{
					return plplayer;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Instantiates the selected player ship prefab over the network and makes it the player ship
	/// on team 0. It names the ship, sets up stats and sets the starting reputations.
	/// </summary>
	public void SpawnPlayerShip()
	{
		GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/" + PLGlobal.Instance.PlayerShipNetworkPrefabNames[PLNetworkManager.Instance.SelectedShipTypeID], new Vector3(0f, 0f, 0f), Quaternion.identity, 0, null);
		PLEncounterManager.Instance.PlayerShip = gameObject.GetComponent<PLShipInfo>();
		// Post-increment: if the counter is 5, the ship gets ID 5 and the counter becomes 6.
		PLEncounterManager.Instance.PlayerShip.SetShipID(PLServer.ServerSpaceTargetIDCounter++);
		PLEncounterManager.Instance.PlayerShip.TeamID = 0;
		PLEncounterManager.Instance.PlayerShip.OnIsNewStartingShip();
		if (!PhotonNetwork.offlineMode)
		{
			// Online, the name comes from the room's "Ship_Name" property. Offline, it comes from
			// the saved options.
			PLEncounterManager.Instance.PlayerShip.ShipName = (string)PhotonNetwork.room.customProperties["Ship_Name"];
		}
		else
		{
			PLEncounterManager.Instance.PlayerShip.ShipName = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("LastCreatedShipName");
		}
		PLEncounterManager.Instance.PlayerShip.SetupShipStats(false, true);
		this.CrewFactionID = PLEncounterManager.Instance.PlayerShip.FactionID;
		// The crew's own faction starts at 5 and the others at 0. Faction 3 also starts index 2 at
		// -5. Any other faction ID leaves RepLevels unchanged.
		if (PLEncounterManager.Instance.PlayerShip.FactionID == 0)
		{
			this.RepLevels[0] = 5;
			this.RepLevels[1] = 0;
			this.RepLevels[2] = 0;
			this.RepLevels[3] = 0;
			this.RepLevels[4] = 0;
		}
		else if (PLEncounterManager.Instance.PlayerShip.FactionID == 1)
		{
			this.RepLevels[0] = 0;
			this.RepLevels[1] = 5;
			this.RepLevels[2] = 0;
			this.RepLevels[3] = 0;
			this.RepLevels[4] = 0;
		}
		else if (PLEncounterManager.Instance.PlayerShip.FactionID == 2)
		{
			this.RepLevels[0] = 0;
			this.RepLevels[1] = 0;
			this.RepLevels[2] = 5;
			this.RepLevels[3] = 0;
			this.RepLevels[4] = 0;
		}
		else if (PLEncounterManager.Instance.PlayerShip.FactionID == 3)
		{
			this.RepLevels[0] = 0;
			this.RepLevels[1] = 0;
			this.RepLevels[2] = -5;
			this.RepLevels[3] = 5;
			this.RepLevels[4] = 0;
		}
		Debug.Log("SpawnPlayerShip");
	}
}
