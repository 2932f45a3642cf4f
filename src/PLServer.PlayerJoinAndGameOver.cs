/*
 * Handles PLServer's side of players joining and of a run ending. When a client connects, the
 * master client starts coroutines that verify it through SafeSendVerify, AttemptGetVerified and
 * VerifyClient. It also streams rival ship data into the client's Client_VirtualPSIList, first as
 * a full list and then as per-field changes every four seconds. Late joiners pull player,
 * status-effect and ship state through SendPlayerLateInfo and InitialClientShipSync, which answer
 * only the asking sender. OnGameOver clears shared server state, and backToMainMenu chooses
 * between destroying the players and preparing a fresh galaxy for a retry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public partial class PLServer : PLServerBase
{
	/// <summary>
	/// Uses the networking peer's server time while online, and Environment.TickCount offline or
	/// without a peer, so callers always get a millisecond clock. Each call also stores the
	/// returned value in m_ServerMs.
	/// </summary>
	public int GetEstimatedServerMs()
	{
		if (!PhotonNetwork.offlineMode && PhotonNetwork.networkingPeer != null)
		{
			this.m_ServerMs = PhotonNetwork.networkingPeer.ServerTimeInMilliSeconds;
			return this.m_ServerMs;
		}
		this.m_ServerMs = Environment.TickCount;
		return this.m_ServerMs;
	}

	/// <summary>
	/// Tells every client, this one included, to play the explosion at the ship's exterior position
	/// and rotation with the ship's explosion ID. The trailing true is passed as the fourth RPC
	/// argument, and its meaning lies in ClientCreateShipExplosion.
	/// </summary>
	public void OnPlayerShipDestroyed(PLShipInfoBase inShip)
	{
		base.photonView.RPC("ClientCreateShipExplosion", PhotonTargets.All, new object[]
		{
			inShip.Exterior.transform.position,
			inShip.Exterior.transform.rotation,
			inShip.ShipExplosionID,
			true
		});
	}

	/// <summary>
	/// Estimates an RPC payload size by reading the arguments back through a read-mode PhotonStream
	/// and summing per-type sizes. Strings count four bytes per character, PhotonPlayer counts
	/// four, and int[] counts four per element. Nested object[] and Hashtable entries are summed by
	/// recursion, and every other type uses Marshal.SizeOf. Example: {"hi", 7} gives 2*2*2 = 8 plus
	/// 4 for the int, 12 in total. methodName is only passed down and never affects the sum. A null
	/// element throws at GetType.
	/// </summary>
	public static int GetSizeOfObjectArray(string methodName, object[] contents)
	{
		PhotonStream stream = new PhotonStream(false, contents);
		int count = contents.Length;
		int size = 0;
		for (int i = 0; i < count; i++)
		{
			// ReceiveNext returns the elements in order, so each pass reads the next entry of
			// contents.
			object item = stream.ReceiveNext();
			if (item.GetType() == typeof(string))
			{
				string str = item as string;
				size += str.Length * 2 * 2;
			}
			else if (item.GetType() == typeof(PhotonPlayer))
			{
				size += 4;
			}
			else if (item.GetType() == typeof(int[]))
			{
				int[] intArray = item as int[];
				size += intArray.Length * 4;
			}
			else if (item.GetType() == typeof(object[]))
			{
				object[] nestedContents = item as object[];
				size += PLServer.GetSizeOfObjectArray(methodName, nestedContents);
			}
			else if (item.GetType() == typeof(Hashtable))
			{
				Hashtable hashtable = item as Hashtable;
				foreach (object key in hashtable.Keys)
				{
					// Each key/value pair is measured as a two-element array, so a key or value
					// that is itself a collection is recursed into as well.
					size += PLServer.GetSizeOfObjectArray(methodName, new object[]
					{
						key,
						hashtable[key]
					});
				}
			}
			else
			{
				size += Marshal.SizeOf(item);
			}
		}
		return size;
	}

	/// <summary>
	/// Draws two debug overlays. With DrawNetworkStats it shows the five-second RPC message counts
	/// and byte sizes, each sorted highest first, with a total one blank row below the list. With
	/// ShowDebugInfo it lists every PhotonView in the scene with its scene flag, view ID and sync
	/// mode.
	/// </summary>
	private void OnGUI()
	{
		int y = 50;
		if (this.DrawNetworkStats)
		{
			y = 100;
			GUI.Label(new Rect(10f, y - 25, 300f, 50f), "TRAFFIC");
			int totalMessages = 0;
			IOrderedEnumerable<KeyValuePair<string, int>> sortedCallCounts = from key in this.RPCCallCount_Delta5s
			orderby key.Value descending
			select key;
			foreach (KeyValuePair<string, int> callCount in sortedCallCounts)
			{
				totalMessages += callCount.Value;
				GUI.Label(new Rect(10f, y, 300f, 50f), callCount.Key);
				GUI.Label(new Rect(300f, y, 500f, 50f), callCount.Value.ToString("N0") + " msgs");
				y += 25;
			}
			y += 25;
			GUI.Label(new Rect(300f, y, 500f, 50f), totalMessages.ToString("N0") + " msgs");
			// Resetting to the top row lines the bandwidth column up with the traffic column
			// beside it.
			y = 100;
			GUI.Label(new Rect(600f, y - 25, 300f, 50f), "BANDWIDTH");
			int totalBytes = 0;
			IOrderedEnumerable<KeyValuePair<string, int>> sortedCallSizes = from key in this.SerializeCallSize_Delta5s
			orderby key.Value descending
			select key;
			foreach (KeyValuePair<string, int> callSize in sortedCallSizes)
			{
				totalBytes += callSize.Value;
				GUI.Label(new Rect(600f, y, 300f, 50f), callSize.Key);
				GUI.Label(new Rect(900f, y, 500f, 50f), callSize.Value.ToString("N0") + " B");
				y += 25;
			}
			y += 25;
			GUI.Label(new Rect(900f, y, 500f, 50f), totalBytes.ToString("N0") + " B");
		}
		if (!this.ShowDebugInfo)
		{
			return;
		}
		// The view list starts at the same top row and x position as the traffic column, so it
		// draws over that column when both flags are on.
		y = 100;
		PhotonView[] views = UnityEngine.Object.FindObjectsOfType<PhotonView>();
		foreach (PhotonView photonView in views)
		{
			GUI.Label(new Rect(10f, y, 150f, 20f), photonView.gameObject.name);
			GUI.Label(new Rect(150f, y, 100f, 20f), "ISV: " + photonView.isSceneView);
			GUI.Label(new Rect(250f, y, 100f, 20f), "VID: " + photonView.viewID);
			GUI.Label(new Rect(350f, y, 250f, 20f), "SYNC: " + photonView.synchronization);
			y += 20;
		}
	}

	/// <summary>
	/// Resets the server when a run ends. With backToMainMenu true, it destroys every player's
	/// network object and empties AllPlayers. With false, it keeps the players, clears player and
	/// class-locker inventories, restarts the background coroutines and resends rival and
	/// dropped-item data to non-master players. Both paths then clear missions, logs, receive-time
	/// tables, ship lists and counters. On the retry path, the master picks and broadcasts a new
	/// galaxy seed, other clients set the seed to -1, and crew level, XP, credits and talent points
	/// are reset.
	/// </summary>
	public void OnGameOver(bool backToMainMenu)
	{
		if (PLNetworkManager.Instance.IsInternalBuild)
		{
			Debug.Log("PLServer OnGameOver");
		}
		if (backToMainMenu)
		{
			foreach (PLPlayer player in this.AllPlayers)
			{
				if (player != null)
				{
					PhotonNetwork.Destroy(player.photonView);
				}
			}
			// After this clear, the later player loops do nothing on the main-menu path.
			this.AllPlayers.Clear();
			if (PLEncounterManager.Instance != null)
			{
				PLMusic.PostEvent("stop_space_ambience_generic", PLEncounterManager.Instance.gameObject);
			}
		}
		else
		{
			// StopAllCoroutines also ends every per-client verify and rival coroutine on this
			// object. The three server loops are therefore restarted right away, and the
			// per-player streams are restarted inside the loop below.
			base.StopAllCoroutines();
			this.m_PlayersReceivingComponentUpdates.Clear();
			base.StartCoroutine(this.ChaosUpdate());
			base.StartCoroutine(this.GalaxyPathingBuilder());
			base.StartCoroutine(this.UpdateSectorInfoFromPEI());
			foreach (PLPlayer player in this.AllPlayers)
			{
				if (player != null)
				{
					player.MyInventory.Clear();
					player.MyInventory.SetCreatedStartingItems(false);
					player.RecentlyDeletedOverrideUniqueIDs.Clear();
					player.OnGameOver();
					// Only remote non-master players get the rival and dropped-item streams again,
					// because the ones started when they connected were stopped above.
					if (player.GetPhotonPlayer() != null && !player.GetPhotonPlayer().isMasterClient)
					{
						base.StartCoroutine(this.UpdatePSIDataForFBRivals(player.GetPhotonPlayer()));
						base.StartCoroutine(this.UpdatePlayerOnCPEI_PlayerDroppedItems(player.GetPhotonPlayer()));
					}
				}
			}
			foreach (PLServerClassInfo classInfo in this.ClassInfos)
			{
				if (classInfo != null)
				{
					classInfo.ClassLockerInventory.Clear();
					classInfo.SetCreatedStartingItems(false);
				}
			}
			if (PLTabMenu.Instance != null)
			{
				PLTabMenu.Instance.ShouldRecreateLocalInventory = true;
			}
		}
		this.AlreadyAttemptedToStartPickupMissionID.Clear();
		this.ResearchLockerInventory.Clear();
		foreach (PLMissionBase mission in this.AllMissions)
		{
			if (mission != null)
			{
				PhotonNetwork.Destroy(mission.photonView);
			}
		}
		this.AllMissions.Clear();
		PLInGameUI.Instance.ClearCrewWarnings();
		this.ShipLog = string.Empty;
		this.ShipLogRight = string.Empty;
		// Resets only the first five faction strength entries and the first six research material
		// entries below, by fixed counts.
		for (int i = 0; i < 5; i++)
		{
			this.FactionStrengthLevels[i] = 0f;
		}
		if (PLTabMenu.Instance != null)
		{
			if (PLXMLOptionsIO.Instance.CurrentOptions != null)
			{
				// Reapplies the starmap buffer size from the saved option, mapping its stored
				// index to a size through PLGlobal.
				PLTabMenu.Instance.ResetDSPBufferSize(PLGlobal.GetDSPBufferSizeFromIndex(PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("StarmapSectorBufferSize")));
			}
			PLTabMenu.Instance.ClearAllLineSpritesForLongRangeWarpNetwork();
		}
		this.LastPawnUpdateRecieveTime.Clear();
		this.LastShipComponentServerUpdateTimes.Clear();
		this.LastShipUpdateRecieveTime.Clear();
		this.LastShipHeartbeatPartOneRecieveTime.Clear();
		this.LastShipHeartbeatPartTwoRecieveTime.Clear();
		this.LastTurretUpdateRecieveTime.Clear();
		this.LastAutoTurretUpdateRecieveTime.Clear();
		this.LastSwarmCommanderUpdateRecieveTime.Clear();
		this.LastSpaceTurretUpdateRecieveTime.Clear();
		this.m_ShipCourseGoals.Clear();
		this.AllPDAs.Clear();
		this.AllPSIs.Clear();
		this.ClientHasStarmap = false;
		this.ClientHasFullStarmap = false;
		for (int j = 0; j < 6; j++)
		{
			this.ResearchMaterials[j] = 0;
		}
		this.ResetTalentLockedStatus();
		this.ActiveChaosEvents = 0L;
		if (PLTabMenu.Instance != null)
		{
			PLTabMenu.Instance.TabMenuActive = false;
		}
		this.ProcessedProjIDs.Clear();
		foreach (PLPlayer player in this.AllPlayers)
		{
			if (player != null)
			{
				player.SetHasStarted(false);
				player.SpawnedStartPawn = false;
				if (player.MyBot != null)
				{
					player.MyBot.ResetOnGameOver();
				}
			}
		}
		// The ironman save is deleted only by the master client and only after the player ship was
		// destroyed. This must run before PlayerShipIsDestroyed is cleared on the retry path
		// further down.
		if (PhotonNetwork.isMasterClient && this.PlayerShipIsDestroyed && this.IronmanModeIsActive)
		{
			PLSaveGameIO.Instance.DeleteSaveGame();
		}
		PLEncounterManager.Instance.AllShips.Clear();
		PLEncounterManager.Instance.AllSpaceTargets.Clear();
		this.ServerTagIDCounter = 0;
		this.PawnInvItemIDCounter = 0;
		this.ChaosLevel = 0f;
		this.PlayerCrew_BiscuitsSold = 0;
		this.PlayerCrew_BiscuitsSold_WhenContestEnded = 0;
		this.PlayerCrew_WonFBContest = false;
		this.OldChaosLevel = 0;
		this.ProcessedChaosLevel = 0f;
		this.lifetime = 0f;
		if (!backToMainMenu)
		{
			if (PhotonNetwork.isMasterClient)
			{
				// Range with int bounds excludes the maximum, so the seed lies from 0 to 4999999.
				// The master applies it locally first and then sends it to everyone else.
				this.GalaxySeed = UnityEngine.Random.Range(0, 5000000);
				this.SetGalaxySeed(this.GalaxySeed, null);
				base.photonView.RPC("SetGalaxySeed", PhotonTargets.Others, new object[]
				{
					this.GalaxySeed
				});
			}
			else
			{
				this.GalaxySeed = -1;
			}
			this.CurrentCrewLevel = 1;
			this.CurrentCrewXP = 0;
			this.CurrentCrewCredits = PLServer.Instance.StartingCrewCredits;
			this.PlayerShipIsDestroyed = false;
			foreach (PLPlayer player in this.AllPlayers)
			{
				if (player != null)
				{
					player.ResetTalentPoints();
				}
			}
		}
	}

	/// <summary>
	/// RPC target that resets the talent points of the player with the given ID. An ID with no
	/// player is ignored.
	/// </summary>
	[PunRPC]
	public void ResetTalentPointsOfPlayer(int playerID)
	{
		PLPlayer playerAtID = this.GetPlayerAtID(playerID);
		if (playerAtID != null)
		{
			playerAtID.ResetTalentPoints();
		}
	}

	/// <summary>
	/// Photon calls this on every client when someone joins, but only the master client acts. It
	/// always starts verification and the rival stream, and starts dropped-item updates only if the
	/// newcomer is not the master.
	/// </summary>
	private void OnPhotonPlayerConnected(PhotonPlayer connected)
	{
		if (PhotonNetwork.isMasterClient)
		{
			base.StartCoroutine(this.SafeSendVerify(connected));
			base.StartCoroutine(this.UpdatePSIDataForFBRivals(connected));
			if (!connected.isMasterClient)
			{
				base.StartCoroutine(this.UpdatePlayerOnCPEI_PlayerDroppedItems(connected));
			}
		}
	}

	/// <summary>
	/// Keeps one client's rival list in step with the FBRival entries of AllPSIs. It first tells
	/// the client to clear its list and waits for the frame end. It then sends each rival with an
	/// ID counted up from 0 and keeps a snapshot of the sent fields. Every four seconds, for as
	/// long as the application plays, it adds rivals not yet sent and sends one RPC for each field
	/// that differs from the snapshot.
	/// </summary>
	private IEnumerator UpdatePSIDataForFBRivals(PhotonPlayer connected)
	{
		base.photonView.RPC("ClearRivalData", connected, new object[0]);
		yield return new WaitForEndOfFrame();
		// RivalIDMap links server rival objects to the IDs sent. RivalIDMap_LastSentData holds
		// separate snapshot objects, so later changes on the live rival show up as differences
		// from them.
		Dictionary<PLPersistantShipInfo_FBRival, int> RivalIDMap = new Dictionary<PLPersistantShipInfo_FBRival, int>();
		Dictionary<int, PLPersistantShipInfo_FBRival> RivalIDMap_LastSentData = new Dictionary<int, PLPersistantShipInfo_FBRival>();
		int currentRivalIDCounter = 0;
		using (List<PLPersistantShipInfo>.Enumerator enumerator = this.AllPSIs.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				PLPersistantShipInfo_FBRival rival = enumerator.Current as PLPersistantShipInfo_FBRival;
				if (rival != null)
				{
					// Post-increment: the first rival gets ID 0 and the counter moves to 1, the
					// second gets 1, and so on.
					int rivalId = currentRivalIDCounter++;
					base.photonView.RPC("AddRivalData", connected, new object[]
					{
						rivalId,
						rival.ShipName,
						rival.CurrentQuipStringToDisplay,
						rival.BiscuitsSold,
						rival.IsShipDestroyed,
						rival.WonFBContest
					});
					RivalIDMap.Add(rival, rivalId);
					RivalIDMap_LastSentData.Add(rivalId, new PLPersistantShipInfo_FBRival
					{
						CurrentQuipStringToDisplay = rival.CurrentQuipStringToDisplay,
						BiscuitsSold = rival.BiscuitsSold,
						IsShipDestroyed = rival.IsShipDestroyed,
						WonFBContest = rival.WonFBContest
					});
				}
			}
		}
		while (Application.isPlaying)
		{
			using (List<PLPersistantShipInfo>.Enumerator enumerator = this.AllPSIs.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PLPersistantShipInfo_FBRival rival = enumerator.Current as PLPersistantShipInfo_FBRival;
					if (rival != null)
					{
						if (!RivalIDMap.ContainsKey(rival))
						{
							int newRivalId = currentRivalIDCounter++;
							base.photonView.RPC("AddRivalData", connected, new object[]
							{
								newRivalId,
								rival.ShipName,
								rival.CurrentQuipStringToDisplay,
								rival.BiscuitsSold,
								rival.IsShipDestroyed,
								rival.WonFBContest
							});
							RivalIDMap.Add(rival, newRivalId);
							RivalIDMap_LastSentData.Add(newRivalId, new PLPersistantShipInfo_FBRival
							{
								CurrentQuipStringToDisplay = rival.CurrentQuipStringToDisplay,
								BiscuitsSold = rival.BiscuitsSold,
								IsShipDestroyed = rival.IsShipDestroyed,
								WonFBContest = rival.WonFBContest
							});
						}
						// Always true after the block above. The else branch below only rebuilds a
						// snapshot if one is missing for a known ID.
						if (RivalIDMap.ContainsKey(rival))
						{
							int rivalId = RivalIDMap[rival];
							PLPersistantShipInfo_FBRival lastSent = null;
							if (RivalIDMap_LastSentData.ContainsKey(rivalId))
							{
								lastSent = RivalIDMap_LastSentData[rivalId];
							}
							else
							{
								lastSent = new PLPersistantShipInfo_FBRival
								{
									CurrentQuipStringToDisplay = rival.CurrentQuipStringToDisplay,
									BiscuitsSold = rival.BiscuitsSold,
									IsShipDestroyed = rival.IsShipDestroyed,
									WonFBContest = rival.WonFBContest
								};
								RivalIDMap_LastSentData.Add(rivalId, lastSent);
							}
							// The snapshot is updated before sending, so the same change is sent
							// once and not again on the next poll.
							if (rival.CurrentQuipStringToDisplay != lastSent.CurrentQuipStringToDisplay)
							{
								lastSent.CurrentQuipStringToDisplay = rival.CurrentQuipStringToDisplay;
								base.photonView.RPC("UpdateRivalData_Quip", connected, new object[]
								{
									rivalId,
									rival.CurrentQuipStringToDisplay
								});
							}
							if (rival.BiscuitsSold != lastSent.BiscuitsSold)
							{
								lastSent.BiscuitsSold = rival.BiscuitsSold;
								base.photonView.RPC("UpdateRivalData_BiscuitsSold", connected, new object[]
								{
									rivalId,
									rival.BiscuitsSold
								});
							}
							if (rival.IsShipDestroyed != lastSent.IsShipDestroyed)
							{
								lastSent.IsShipDestroyed = rival.IsShipDestroyed;
								base.photonView.RPC("UpdateRivalData_IsShipDestroyed", connected, new object[]
								{
									rivalId,
									rival.IsShipDestroyed
								});
							}
							if (rival.WonFBContest != lastSent.WonFBContest)
							{
								lastSent.WonFBContest = rival.WonFBContest;
								base.photonView.RPC("UpdateRivalData_WonFBContest", connected, new object[]
								{
									rivalId,
									rival.WonFBContest
								});
							}
						}
					}
				}
			}
			// A change that appears and reverts within one four-second interval is never sent.
			yield return new WaitForSeconds(4f);
		}
		yield break;
	}

	/// <summary>
	/// Client side: empties the mirrored rival list before the server sends it again in full.
	/// </summary>
	[PunRPC]
	public void ClearRivalData()
	{
		this.Client_VirtualPSIList.Clear();
	}

	/// <summary>
	/// Appends a mirrored rival with no duplicate check. If an ID is added twice, the update RPCs
	/// change only the first entry with that ID.
	/// </summary>
	[PunRPC]
	public void AddRivalData(int rivalId, string rivalShipName, string rivalQuip, int biscuitsSold, bool isDestroyed, bool wonFBContest)
	{
		PLPersistantShipInfo_FBRival item = new PLPersistantShipInfo_FBRival
		{
			ShipName = rivalShipName,
			CurrentQuipStringToDisplay = rivalQuip,
			BiscuitsSold = biscuitsSold,
			IsShipDestroyed = isDestroyed,
			RivalID = rivalId,
			WonFBContest = wonFBContest
		};
		this.Client_VirtualPSIList.Add(item);
	}

	/// <summary>
	/// Searches the mirrored list linearly by RivalID, updates the first match and stops. An
	/// unknown ID changes nothing.
	/// </summary>
	[PunRPC]
	public void UpdateRivalData_BiscuitsSold(int rivalId, int biscuitsSold)
	{
		using (List<PLPersistantShipInfo_FBRival>.Enumerator enumerator = this.Client_VirtualPSIList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				PLPersistantShipInfo_FBRival rival = enumerator.Current;
				if (rival != null && rival.RivalID == rivalId)
				{
					rival.BiscuitsSold = biscuitsSold;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same search as the biscuit update, setting the destroyed flag.
	/// </summary>
	[PunRPC]
	public void UpdateRivalData_IsShipDestroyed(int rivalId, bool isShipDestroyed)
	{
		using (List<PLPersistantShipInfo_FBRival>.Enumerator enumerator = this.Client_VirtualPSIList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				PLPersistantShipInfo_FBRival rival = enumerator.Current;
				if (rival != null && rival.RivalID == rivalId)
				{
					rival.IsShipDestroyed = isShipDestroyed;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same search as the biscuit update, setting the contest flag.
	/// </summary>
	[PunRPC]
	public void UpdateRivalData_WonFBContest(int rivalId, bool wonContest)
	{
		using (List<PLPersistantShipInfo_FBRival>.Enumerator enumerator = this.Client_VirtualPSIList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				PLPersistantShipInfo_FBRival rival = enumerator.Current;
				if (rival != null && rival.RivalID == rivalId)
				{
					rival.WonFBContest = wonContest;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same search as the biscuit update, replacing the displayed quip.
	/// </summary>
	[PunRPC]
	public void UpdateRivalData_Quip(int rivalId, string quip)
	{
		using (List<PLPersistantShipInfo_FBRival>.Enumerator enumerator = this.Client_VirtualPSIList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				PLPersistantShipInfo_FBRival rival = enumerator.Current;
				if (rival != null && rival.RivalID == rivalId)
				{
					rival.CurrentQuipStringToDisplay = quip;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Over ten one-second rounds, tells the new client which players count as verified, sending
	/// each player ID at most once. A player counts if its PhotonPlayer is Verified or the game is
	/// not private. Players with no PhotonPlayer or an ID of -1 are tried again on the next round,
	/// until the ten rounds end.
	/// </summary>
	private IEnumerator SafeSendVerify(PhotonPlayer connected)
	{
		List<int> idsSent = new List<int>();
		for (int loops = 0; loops < 10; loops++)
		{
			yield return new WaitForSeconds(1f);
			using (List<PLPlayer>.Enumerator enumerator = this.AllPlayers.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PLPlayer plp = enumerator.Current;
					if (plp != null && plp.GetPhotonPlayer() != null && plp.GetPlayerID() != -1 && !idsSent.Contains(plp.GetPlayerID()) && (plp.GetPhotonPlayer().Verified || !PLNetworkManager.Instance.IsPrivateGame))
					{
						idsSent.Add(plp.GetPlayerID());
						base.photonView.RpcSecure("VerifyClient", connected, true, new object[]
						{
							plp.GetPhotonPlayer()
						});
					}
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Checks the hash a client sends. A matching hash, or any value in a game that is not private,
	/// marks the sender verified and tells all other clients. A wrong hash in a private game closes
	/// the sender's connection.
	/// </summary>
	[PunRPC]
	public void AttemptGetVerified(string pass, PhotonMessageInfo pmi)
	{
		if (pass == PLNetworkManager.Instance.PrivateGameHash || !PLNetworkManager.Instance.IsPrivateGame)
		{
			bool newlyVerified = false;
			if (!pmi.sender.Verified)
			{
				newlyVerified = true;
			}
			pmi.sender.Verified = true;
			base.photonView.RpcSecure("VerifyClient", PhotonTargets.Others, true, new object[]
			{
				pmi.sender
			});
			// Only the first successful verification sends the galaxy seed and course goals.
			// Repeat calls re-broadcast the flag and send nothing more.
			if (newlyVerified)
			{
				this.ServerOnClientVerified(pmi.sender);
				return;
			}
		}
		else
		{
			PhotonNetwork.CloseConnection(pmi.sender);
		}
	}

	/// <summary>
	/// Sends one client the current galaxy seed and then one AddCourseGoal RPC per entry of
	/// m_ShipCourseGoals, in enumeration order.
	/// </summary>
	public void ServerOnClientVerified(PhotonPlayer client)
	{
		base.photonView.RPC("SetGalaxySeed", client, new object[]
		{
			this.GalaxySeed
		});
		foreach (int courseGoal in this.m_ShipCourseGoals)
		{
			base.photonView.RPC("AddCourseGoal", client, new object[]
			{
				courseGoal
			});
		}
	}

	/// <summary>
	/// Sets the flag only when the master client sent the message. Any other sender, or a null
	/// player, is ignored.
	/// </summary>
	[PunRPC]
	public void VerifyClient(PhotonPlayer player, PhotonMessageInfo pmi)
	{
		if (pmi != null && pmi.sender != null && pmi.sender.isMasterClient && player != null)
		{
			player.Verified = true;
		}
	}

	/// <summary>
	/// Answers the asking client about the player with inPlayerID. It sends that player's late
	/// info, every custom captain order with its index as a byte, and each status effect on the
	/// player's pawn, all to the sender only. If no player matches, nothing is sent.
	/// </summary>
	[PunRPC]
	public void SendPlayerLateInfo(int inPlayerID, PhotonMessageInfo pmi)
	{
		using (List<PLPlayer>.Enumerator enumerator = this.AllPlayers.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				PLPlayer player = enumerator.Current;
				if (player != null && player.GetPlayerID() == inPlayerID)
				{
					player.SendLateInfoTo(pmi.sender);
					for (int i = 0; i < this.CustomCaptainOrders.Length; i++)
					{
						base.photonView.RPC("UpdateCustomCaptainOrder", pmi.sender, new object[]
						{
							(byte)i,
							this.CustomCaptainOrders[i]
						});
					}
					if (player.GetPawn() != null)
					{
						foreach (PawnStatusEffect pawnStatusEffect in player.GetPawn().MyStatusEffects)
						{
							base.photonView.RPC("AddPawnStatusEffect_LateInfo", pmi.sender, new object[]
							{
								player.GetPawn().CombatTargetID,
								(int)pawnStatusEffect.Type,
								pawnStatusEffect.StartTime,
								pawnStatusEffect.EndTime
							});
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Logs the effect and hands it to a coroutine, because the pawn may not exist yet on a client
	/// that has just joined.
	/// </summary>
	[PunRPC]
	public void AddPawnStatusEffect_LateInfo(int inPawnID, int inType, int inStartTime, int inEndTime)
	{
		Debug.Log("AddPawnStatusEffect_LateInfo     inPawnID:" + inPawnID + "    inType: " + (EPawnStatusEffectType)inType);
		base.StartCoroutine(this.SafeAddPawnStatusEffect_LateInfo(inPawnID, inType, inStartTime, inEndTime));
	}

	/// <summary>
	/// Retries the pawn lookup up to ten times, one second apart, and drops the effect if the pawn
	/// never appears. Example: a pawn spawning at 2.5 s is found on the lookup at 3 s. The loop
	/// still waits one more second after that lookup, so the effect is added at 4 s.
	/// </summary>
	private IEnumerator SafeAddPawnStatusEffect_LateInfo(int inPawnID, int inType, int inStartTime, int inEndTime)
	{
		PLPawn pawn = PLServer.GetPawnBaseWithID(inPawnID) as PLPawn;
		int loops = 0;
		while (pawn == null && loops < 10)
		{
			pawn = (PLServer.GetPawnBaseWithID(inPawnID) as PLPawn);
			loops++;
			yield return new WaitForSeconds(1f);
		}
		if (pawn != null)
		{
			// The effect is built with 0 as its third argument, then EndTime is overwritten so the
			// effect keeps the sender's end time.
			PawnStatusEffect pawnStatusEffect = new PawnStatusEffect(inStartTime, (EPawnStatusEffectType)inType, 0f);
			pawnStatusEffect.EndTime = inEndTime;
			pawn.MyStatusEffects.Add(pawnStatusEffect);
		}
		yield break;
	}

	/// <summary>
	/// Waits for the end of the current frame, then for the given number of seconds, then closes
	/// the player's connection. It only runs when started as a coroutine.
	/// </summary>
	public IEnumerator ForceLeaveAfterSeconds(float seconds, PhotonPlayer player)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(seconds);
		PhotonNetwork.CloseConnection(player);
		yield break;
	}

	/// <summary>
	/// Forwards the call to the network manager's GameOver, and does nothing if there is no manager
	/// instance.
	/// </summary>
	[PunRPC]
	public void SendGameOver(bool backToMainMenu)
	{
		if (PLNetworkManager.Instance != null)
		{
			PLNetworkManager.Instance.GameOver(backToMainMenu);
		}
	}

	/// <summary>
	/// Sends one ship's runtime state to the asking client. When the ship has a startup switch
	/// board, it sends switches 0 to 2, the warp-prime and boot times and crew control. It then
	/// sends four active-scan slots, each burning fire, queued viruses, and installed viruses with
	/// their sender's queue slot. An unknown ship ID sends nothing.
	/// </summary>
	[PunRPC]
	public void InitialClientShipSync(int inShipID, PhotonMessageInfo pmi)
	{
		PLShipInfo ship = null;
		ship = (PLEncounterManager.Instance.GetShipFromID(inShipID) as PLShipInfo);
		if (ship != null)
		{
			if (ship.StartupSwitchBoard != null)
			{
				base.photonView.RPC("SetStartupSwitchStatus", pmi.sender, new object[]
				{
					inShipID,
					0,
					ship.StartupSwitchBoard.GetStatus(0)
				});
				base.photonView.RPC("SetStartupSwitchStatus", pmi.sender, new object[]
				{
					inShipID,
					1,
					ship.StartupSwitchBoard.GetStatus(1)
				});
				base.photonView.RPC("SetStartupSwitchStatus", pmi.sender, new object[]
				{
					inShipID,
					2,
					ship.StartupSwitchBoard.GetStatus(2)
				});
				base.photonView.RPC("SetLastStartWarpPrimeTime", pmi.sender, new object[]
				{
					inShipID,
					ship.LastStartWarpPrime
				});
				base.photonView.RPC("SetLastStartBootTime", pmi.sender, new object[]
				{
					inShipID,
					ship.LastStartBootTime
				});
				base.photonView.RPC("SetCrewControlStatus", pmi.sender, new object[]
				{
					inShipID,
					ship.CrewControlEnabled
				});
			}
			for (int i = 0; i < 4; i++)
			{
				base.photonView.RPC("ActiveScanStatusAndProgressUpdate", pmi.sender, new object[]
				{
					inShipID,
					i,
					ship.ActiveScanSensorCurrentStatus[i],
					ship.ActiveScanSensorCurrentProgress[i]
				});
			}
			foreach (PLFire fire in ship.AllFires.Values)
			{
				if (fire != null && fire.Intensity > 0f)
				{
					base.photonView.RPC("ClientCreateFireAtLoc_WithIntensity", pmi.sender, new object[]
					{
						ship.ShipID,
						fire.transform.position,
						fire.FireID,
						fire.Intensity
					});
				}
			}
			// ForwardDictionary maps a queue slot to a virus, and null slots are skipped.
			foreach (int queueIndex in ship.VirusSendQueue.ForwardDictionary.Keys)
			{
				PLVirus queuedVirus = ship.VirusSendQueue.ForwardDictionary[queueIndex];
				if (queuedVirus != null)
				{
					base.photonView.RPC("AddToSendQueue", pmi.sender, new object[]
					{
						ship.ShipID,
						queueIndex,
						queuedVirus.SubType,
						queuedVirus.InitialTime
					});
				}
			}
			List<PLShipComponent> componentsOfType = ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_VIRUS, false);
			foreach (PLShipComponent component in componentsOfType)
			{
				PLVirus virus = component as PLVirus;
				if (virus != null)
				{
					// Reverse lookup of this virus in its sender's queue. It stays -1 when there
					// is no sender or the virus is not queued. Example: a virus held at sender
					// slot 2 is sent with 2.
					int senderQueueIndex = -1;
					if (virus.Sender != null && virus.Sender.VirusSendQueue.ForwardDictionary.ContainsValue(virus))
					{
						foreach (int key in virus.Sender.VirusSendQueue.ForwardDictionary.Keys)
						{
							if (virus.Sender.VirusSendQueue.ForwardDictionary[key] == virus)
							{
								senderQueueIndex = key;
								break;
							}
						}
					}
					// The sender ship ID is sent as -1 when the virus has no sender.
					PLServer.Instance.photonView.RPC("VirusLateSuccess", pmi.sender, new object[]
					{
						(virus.Sender != null) ? virus.Sender.ShipID : -1,
						ship.ShipID,
						virus.SubType,
						virus.NetID,
						virus.InitialTime,
						virus.InitialInfectionTime,
						senderQueueIndex
					});
				}
			}
		}
	}

	/// <summary>
	/// Applies the update when it came from the master client or from this client itself, or when
	/// this client is the master; otherwise it only logs. scanID indexes the ship's scan arrays
	/// directly.
	/// </summary>
	[PunRPC]
	public void ActiveScanStatusAndProgressUpdate(int inShipID, int scanID, bool scanStatus, float scanProgress, PhotonMessageInfo pmi)
	{
		if ((pmi != null && pmi.sender != null && (pmi.sender.isMasterClient || pmi.sender.isLocal)) || PhotonNetwork.isMasterClient)
		{
			PLShipInfoBase ship = null;
			ship = PLEncounterManager.Instance.GetShipFromID(inShipID);
			if (ship != null)
			{
				ship.ActiveScanSensorCurrentStatus[scanID] = scanStatus;
				ship.ActiveScanSensorCurrentProgress[scanID] = scanProgress;
				return;
			}
		}
		else
		{
			Debug.Log("ActiveScanStatusAndProgressUpdate blocked!");
		}
	}

	/// <summary>
	/// Client-side restart. It runs the retry reset with backToMainMenu false and restarts the game
	/// timer. It leaves pre-game, closes menus, starts the manager's coroutine that waits for a hub
	/// ID and loads the level, and marks the loader as waiting on the network.
	/// </summary>
	[PunRPC]
	private void ClientRetryGame()
	{
		PLServer.Instance.SendGameOver(false);
		PLNetworkManager.Instance.Stats_GameStartTime = Time.realtimeSinceStartup;
		PLEncounterManager.Instance.IsInPreGame = false;
		PLNetworkManager.Instance.MainMenu.CloseAllActiveMenus();
		PLNetworkManager.Instance.StartCoroutine("ClientWaitForHubIDAndLoadLevel", true);
		PLLoader.Instance.IsWaitingOnNetwork = true;
	}
}
