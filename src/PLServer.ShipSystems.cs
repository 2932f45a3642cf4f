/*
 * Photon RPC handlers on PLServer that change ship systems: viruses, startup switches, reactor
 * cooling, warp priming, active scans, turret IDs, nuclear devices, mines, scrap and missiles.
 * Nearly every handler first resolves a ship or net object by integer ID through
 * PLEncounterManager or PLSpecialEncounterNetObject, and does nothing when the lookup fails.
 * Handlers that may run before the target object exists locally start a coroutine that polls at a
 * fixed interval and gives up after a loop budget. Several handlers, on the master client only,
 * tell the cached friendly player of class 0 when a different human team-0 player changes a
 * player-ship system. Some handlers accept a call only when the local client is master or the
 * sender is master or local.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PLServer : PLServerBase
{
	/// <summary>
	/// Polls every 0.05 s until both ships resolve. One totalLoops counter is shared by all three
	/// waits, so time spent on the ships uses up the virus wait. For example, if the ships took 100
	/// loops, at most about 901 more are left before the 1000 limit. Each loop yields at least
	/// once, even when the lookup succeeds on the first try.
	/// </summary>
	private IEnumerator LateVirusLateSuccess(int shipID, int enemyShipID, int virusType, int inNetID, int inInitialTime, int inInitialInfectionTime, int sendQueueID)
	{
		PLShipInfoBase ship = null;
		int totalLoops = 0;
		// If the sender ship is not found within 500 loops (about 25 s), the coroutine ends and
		// the virus is never applied.
		while (ship == null)
		{
			ship = PLEncounterManager.Instance.GetShipFromID(shipID);
			yield return new WaitForSeconds(0.05f);
			totalLoops++;
			if (totalLoops > 500)
			{
				yield break;
			}
		}
		PLShipInfoBase enemyShip = null;
		// This wait continues the same counter, so the 500-loop limit covers both ship lookups
		// together.
		while (enemyShip == null)
		{
			enemyShip = PLEncounterManager.Instance.GetShipFromID(enemyShipID);
			yield return new WaitForSeconds(0.05f);
			totalLoops++;
			if (totalLoops > 500)
			{
				yield break;
			}
		}
		PLVirus virus = null;
		// A send queue ID of -1 means no queued virus is expected, so a new one of the given type
		// is built at once.
		if (sendQueueID == -1)
		{
			virus = new PLVirus((EVirusType)virusType, 0, 0);
		}
		else
		{
			while (virus == null)
			{
				// Waits for the queued virus to arrive in the sender's send queue. Once totalLoops
				// passes 1000, it falls back to a new virus of the given type instead of giving
				// up, so the infection still lands.
				if (ship.VirusSendQueue.ForwardDictionary.ContainsKey(sendQueueID))
				{
					virus = ship.VirusSendQueue.ForwardDictionary[sendQueueID];
				}
				yield return new WaitForSeconds(0.05f);
				totalLoops++;
				if (totalLoops > 1000)
				{
					virus = new PLVirus((EVirusType)virusType, 0, 0);
					break;
				}
			}
		}
		// The sender, timing values and infected ship are written onto the virus before
		// AddShipComponent, so the component already carries them when it joins the enemy ship.
		virus.Sender = ship;
		virus.InitialTime = inInitialTime;
		virus.InitialInfectionTime = inInitialInfectionTime;
		virus.InfectionCompletedOnShips.Add(enemyShip.ShipID);
		enemyShip.MyStats.AddShipComponent(virus, inNetID, virus.ActualSlotType);
	}

	/// <summary>
	/// Starts LateVirusSuccess as a coroutine, so waiting for ships and the queued virus does not
	/// block the RPC call.
	/// </summary>
	[PunRPC]
	public void VirusSuccess(int shipID, int enemyShipID, int sendQueueID, int inNetID)
	{
		this.StartCoroutine(this.LateVirusSuccess(shipID, enemyShipID, sendQueueID, inNetID));
	}

	/// <summary>
	/// Works like LateVirusLateSuccess with a lower ship limit (400 shared loops). It reads the
	/// queue's Forward map, has no fallback virus, and gives up entirely after 1200 loops. It also
	/// marks the sender as hostile to the infected ship.
	/// </summary>
	private IEnumerator LateVirusSuccess(int shipID, int enemyShipID, int sendQueueID, int inNetID)
	{
		PLShipInfoBase ship = null;
		int totalLoops = 0;
		while (ship == null)
		{
			ship = PLEncounterManager.Instance.GetShipFromID(shipID);
			yield return new WaitForSeconds(0.05f);
			totalLoops++;
			if (totalLoops > 400)
			{
				yield break;
			}
		}
		PLShipInfoBase enemyShip = null;
		while (enemyShip == null)
		{
			enemyShip = PLEncounterManager.Instance.GetShipFromID(enemyShipID);
			yield return new WaitForSeconds(0.05f);
			totalLoops++;
			if (totalLoops > 400)
			{
				yield break;
			}
		}
		PLVirus virus = null;
		while (virus == null)
		{
			if (ship.VirusSendQueue.Forward.ContainsKey(sendQueueID))
			{
				virus = ship.VirusSendQueue.Forward[sendQueueID];
			}
			yield return new WaitForSeconds(0.05f);
			totalLoops++;
			if (totalLoops > 1200)
			{
				// With no fallback, a virus that never shows up in the queue means no component is
				// added and no hostility is recorded.
				yield break;
			}
		}
		virus.Sender = ship;
		virus.InfectionCompletedOnShips.Add(enemyShip.ShipID);
		enemyShip.MyStats.AddShipComponent(virus, inNetID, virus.ActualSlotType);
		// This runs only after the virus component is added, so hostility follows a successful
		// infection.
		enemyShip.AddHostileShip(ship);
	}

	[PunRPC]
	public void SetReactorCoolingStatus(int shipID, bool status, PhotonMessageInfo pmi)
	{
		PLShipInfo pLShipInfo = null;
		pLShipInfo = (PLEncounterManager.Instance.GetShipFromID(shipID) as PLShipInfo);
		// Ships without a StartupSwitchBoard ignore the call, even though cooling is a separate
		// flag.
		if (pLShipInfo != null && pLShipInfo.StartupSwitchBoard != null)
		{
			// The change check compares against the current value, so it must run before the
			// assignment below. A repeated call with the same status sends no notification.
			if (PhotonNetwork.isMasterClient && status != pLShipInfo.ReactorCoolingEnabled && pLShipInfo.GetIsPlayerShip())
			{
				PLPlayer pLPlayerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
				// Only a human team-0 player causes a notification. Bots and other teams change
				// the value silently.
				if (pLPlayerForPhotonPlayer != null && pLPlayerForPhotonPlayer.TeamID == 0 && !pLPlayerForPhotonPlayer.IsBot)
				{
					PLPlayer cachedFriendlyPlayerOfClass = this.GetCachedFriendlyPlayerOfClass(0);
					// The class-0 player is not notified about their own changes.
					if (cachedFriendlyPlayerOfClass != null && pLPlayerForPhotonPlayer != cachedFriendlyPlayerOfClass)
					{
						if (status)
						{
							// The third argument is the current estimated server time plus 6000
							// ms. The sender's player ID goes along with the "[PL]" text.
							PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
							{
								"[PL] has enabled reactor safety",
								pLPlayerForPhotonPlayer.GetPlayerID(),
								this.GetEstimatedServerMs() + 6000,
								true
							});
						}
						else
						{
							PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
							{
								"[PL] has disabled reactor safety",
								pLPlayerForPhotonPlayer.GetPlayerID(),
								this.GetEstimatedServerMs() + 6000,
								true
							});
						}
					}
				}
			}
			// The status is applied on every client whatever happened with the notification.
			pLShipInfo.ReactorCoolingEnabled = status;
		}
	}

	[PunRPC]
	public void SetStartupSwitchStatus(int shipID, int switchID, bool status, PhotonMessageInfo pmi)
	{
		// Allowed when the call came over the network with a known sender, or when the local
		// client is master. A local call without sender info on a non-master client is blocked.
		if ((pmi != null && pmi.sender != null) || PhotonNetwork.isMasterClient)
		{
			PLShipInfo pLShipInfo = null;
			pLShipInfo = (PLEncounterManager.Instance.GetShipFromID(shipID) as PLShipInfo);
			if (pLShipInfo != null)
			{
				// A drone shutting down switch 0 is sent to ClientShipOverheat and never touches
				// its switch board.
				if (pLShipInfo.IsDrone && switchID == 0 && !status)
				{
					this.ClientShipOverheat(pLShipInfo.ShipID);
				}
				else if (pLShipInfo.StartupSwitchBoard != null)
				{
					// pmi is checked again because a master client may get here with no message
					// info. The status comparison must come before SetStatus below.
					if (pmi != null && PhotonNetwork.isMasterClient && status != pLShipInfo.StartupSwitchBoard.GetStatus(switchID) && pLShipInfo.GetIsPlayerShip())
					{
						PLPlayer pLPlayerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
						if (pLPlayerForPhotonPlayer != null && pLPlayerForPhotonPlayer.TeamID == 0 && !pLPlayerForPhotonPlayer.IsBot)
						{
							PLPlayer cachedFriendlyPlayerOfClass = this.GetCachedFriendlyPlayerOfClass(0);
							if (cachedFriendlyPlayerOfClass != null && pLPlayerForPhotonPlayer != cachedFriendlyPlayerOfClass)
							{
								string text = "shut down";
								if (status)
								{
									text = "started up";
								}
								// Switch IDs 0, 1 and 2 each have a notification message. Any
								// other ID still updates the board but sends no notification.
								switch (switchID)
								{
								case 0:
									PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
									{
										"[PL] " + text + " the ship",
										pLPlayerForPhotonPlayer.GetPlayerID(),
										this.GetEstimatedServerMs() + 6000,
										true
									});
									break;
								case 1:
									PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
									{
										"[PL] " + text + " the warp core",
										pLPlayerForPhotonPlayer.GetPlayerID(),
										this.GetEstimatedServerMs() + 6000,
										true
									});
									break;
								case 2:
									PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
									{
										"[PL] " + text + " the shields",
										pLPlayerForPhotonPlayer.GetPlayerID(),
										this.GetEstimatedServerMs() + 6000,
										true
									});
									break;
								}
							}
						}
					}
					pLShipInfo.StartupSwitchBoard.SetStatus(switchID, status);
					// Records Time.time, the local frame time, of the most recent startup status
					// update received.
					PLNetworkManager.Instance.LastFixedTime_RecievedStartupStatusUpdate = Time.time;
				}
			}
		}
		else
		{
			Debug.Log("SetStartupSwitchStatus blocked!");
		}
	}

	[PunRPC]
	public void SetLastStartWarpPrimeTime(int shipID, int startTime, PhotonMessageInfo pmi)
	{
		// Unlike SetStartupSwitchStatus, the sender itself must be the master or this local
		// client, unless the receiver is master.
		if ((pmi != null && pmi.sender != null && (pmi.sender.isMasterClient || pmi.sender.isLocal)) || PhotonNetwork.isMasterClient)
		{
			PLShipInfo pLShipInfo = null;
			pLShipInfo = (PLEncounterManager.Instance.GetShipFromID(shipID) as PLShipInfo);
			if (pLShipInfo != null)
			{
				// The priming flag is set together with the start time. The value supplied by the
				// caller is stored as is.
				pLShipInfo.IsPrimingWarpDrive = true;
				pLShipInfo.LastStartWarpPrime = startTime;
			}
		}
		else
		{
			Debug.Log("SetLastStartWarpPrimeTime blocked!");
		}
	}

	[PunRPC]
	public void SetLastStartBootTime(int shipID, int startTime, PhotonMessageInfo pmi)
	{
		if ((pmi != null && pmi.sender != null && (pmi.sender.isMasterClient || pmi.sender.isLocal)) || PhotonNetwork.isMasterClient)
		{
			PLShipInfo pLShipInfo = null;
			pLShipInfo = (PLEncounterManager.Instance.GetShipFromID(shipID) as PLShipInfo);
			if (pLShipInfo != null)
			{
				// Same pattern as warp priming: the flag is set and the caller's boot start time
				// is stored.
				pLShipInfo.IsShipOSBootingUp = true;
				pLShipInfo.LastStartBootTime = startTime;
			}
		}
		else
		{
			Debug.Log("SetLastStartBootTime blocked!");
		}
	}

	[PunRPC]
	public void SetCrewControlStatus(int shipID, bool status, PhotonMessageInfo pmi)
	{
		// Same sender check as the other master-driven setters. The flag is stored directly, with
		// no notification.
		if ((pmi != null && pmi.sender != null && (pmi.sender.isMasterClient || pmi.sender.isLocal)) || PhotonNetwork.isMasterClient)
		{
			PLShipInfo pLShipInfo = null;
			pLShipInfo = (PLEncounterManager.Instance.GetShipFromID(shipID) as PLShipInfo);
			if (pLShipInfo != null)
			{
				pLShipInfo.CrewControlEnabled = status;
			}
		}
		else
		{
			Debug.Log("SetCrewControlStatus blocked!");
		}
	}

	[PunRPC]
	public void CancelActiveScan(int shipID)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(shipID);
		if (shipFromID != null)
		{
			// Clears at most the first four scan slots. Min keeps the loop inside a progress array
			// shorter than four. The status array is indexed with the same bound.
			int num = Mathf.Min(4, shipFromID.ActiveScanSensorCurrentProgress.Length);
			for (int i = 0; i < num; i++)
			{
				shipFromID.ActiveScanSensorCurrentStatus[i] = false;
				shipFromID.ActiveScanSensorCurrentProgress[i] = 0f;
			}
		}
	}

	[PunRPC]
	public void SystemTakeBoltDamage(float inDmg, int shipID, int systemID, int gunNetID, int inBoltID, PhotonMessageInfo pmi)
	{
		PLShipInfo pLShipInfo = null;
		pLShipInfo = (PLEncounterManager.Instance.GetShipFromID(shipID) as PLShipInfo);
		// GetSystemFromID is called again below, so the system must still resolve from the same ID
		// in both calls.
		if (pLShipInfo != null && pLShipInfo.GetSystemFromID(systemID) != null)
		{
			pLShipInfo.GetSystemFromID(systemID).TakeBoltDamage(inDmg, gunNetID, inBoltID);
			// Damage is applied on every client, but the notification step runs only for player
			// ships, and SendSystemDmgNotification returns early unless master.
			if (pLShipInfo.GetIsPlayerShip())
			{
				this.SendSystemDmgNotification(PLServer.GetPlayerForPhotonPlayer(pmi.sender), systemID, pLShipInfo);
			}
		}
	}

	/// <summary>
	/// Master-only. Tells the cached class-0 friendly player when a different human team-0 player
	/// damaged one of the ship's systems.
	/// </summary>
	public void SendSystemDmgNotification(PLPlayer playerSentDamageMsg, int systemID, PLShipInfo ship)
	{
		if (!PhotonNetwork.isMasterClient)
		{
			return;
		}
		if (playerSentDamageMsg != null && playerSentDamageMsg.TeamID == 0 && !playerSentDamageMsg.IsBot)
		{
			PLPlayer cachedFriendlyPlayerOfClass = this.GetCachedFriendlyPlayerOfClass(0);
			if (cachedFriendlyPlayerOfClass != null && playerSentDamageMsg != cachedFriendlyPlayerOfClass)
			{
				// The message is chosen by the SystemID read from the resolved system, not by the
				// systemID argument. Values 0–3 name Engineering, Weapons, Life Support and
				// Computer Sys; any other value sends nothing.
				int systemID2 = ship.GetSystemFromID(systemID).SystemID;
				switch (systemID2)
				{
				case 0:
					PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
					{
						"[PL] has attacked a friendly ship system: Engineering",
						playerSentDamageMsg.GetPlayerID(),
						this.GetEstimatedServerMs() + 6000,
						true
					});
					break;
				case 1:
					PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
					{
						"[PL] has attacked a friendly ship system: Weapons",
						playerSentDamageMsg.GetPlayerID(),
						this.GetEstimatedServerMs() + 6000,
						true
					});
					break;
				case 2:
					PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
					{
						"[PL] has attacked a friendly ship system: Life Support",
						playerSentDamageMsg.GetPlayerID(),
						this.GetEstimatedServerMs() + 6000,
						true
					});
					break;
				case 3:
					PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
					{
						"[PL] has attacked a friendly ship system: Computer Sys",
						playerSentDamageMsg.GetPlayerID(),
						this.GetEstimatedServerMs() + 6000,
						true
					});
					break;
				}
			}
		}
	}

	[PunRPC]
	public void StartActiveScan(int shipID, int inScanID)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(shipID);
		// Both bounds are checked against the progress array. The status array at the same index
		// is assumed to be at least as long.
		if (shipFromID != null && inScanID >= 0 && inScanID < shipFromID.ActiveScanSensorCurrentProgress.Length)
		{
			// Starting a scan always resets its progress to zero, so a restart begins from
			// scratch.
			shipFromID.ActiveScanSensorCurrentStatus[inScanID] = true;
			shipFromID.ActiveScanSensorCurrentProgress[inScanID] = 0f;
		}
	}

	[PunRPC]
	public void StartTargetedActiveScan_Ship(int shipID, int inScanID, int targetShipID)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(shipID);
		PLShipInfoBase shipFromID2 = PLEncounterManager.Instance.GetShipFromID(targetShipID);
		if (shipFromID != null && shipFromID2 != null)
		{
			// StartActiveScan checks the index itself, but the target object is set whether or not
			// the index was valid.
			this.StartActiveScan(shipID, inScanID);
			shipFromID.ActiveScanTargetObject = shipFromID2.MySensorObjectShip;
		}
	}

	[PunRPC]
	public void StartTargetedActiveScan_Planet(int shipID, int inScanID)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(shipID);
		if (shipFromID != null)
		{
			// Picks the first sensor object that reports IsPlanet. If none does, no scan starts
			// and the target is left unchanged.
			foreach (PLSensorObject current in shipFromID.GetAllSensorObjects())
			{
				if (current.IsPlanet())
				{
					this.StartActiveScan(shipID, inScanID);
					shipFromID.ActiveScanTargetObject = current;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Answers a client's request for a turret's TurretID by sending ClientGetTurretID back to the
	/// sender only.
	/// </summary>
	[PunRPC]
	private void ServerSendTurretID(int inShipID, int inNetID, PhotonMessageInfo pmi)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (shipFromID != null && shipFromID.MyStats != null && shipFromID.MyStats.ComponentIDMap.ContainsKey(inNetID))
		{
			// A hard cast: a component at this net ID that is not a PLTurret throws
			// InvalidCastException instead of being skipped.
			PLTurret pLTurret = (PLTurret)shipFromID.MyStats.ComponentIDMap[inNetID];
			if (pLTurret != null)
			{
				base.photonView.RPC("ClientGetTurretID", pmi.sender, new object[]
				{
					inShipID,
					inNetID,
					pLTurret.TurretID
				});
			}
		}
	}

	/// <summary>
	/// Same request and reply as ServerSendTurretID, but for AutoTurretID, answered through
	/// ClientGetAutoTurretID.
	/// </summary>
	[PunRPC]
	private void ServerSendAutoTurretID(int inShipID, int inNetID, PhotonMessageInfo pmi)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (shipFromID != null && shipFromID.MyStats != null && shipFromID.MyStats.ComponentIDMap.ContainsKey(inNetID))
		{
			PLTurret pLTurret = (PLTurret)shipFromID.MyStats.ComponentIDMap[inNetID];
			if (pLTurret != null)
			{
				base.photonView.RPC("ClientGetAutoTurretID", pmi.sender, new object[]
				{
					inShipID,
					inNetID,
					pLTurret.AutoTurretID
				});
			}
		}
	}

	/// <summary>
	/// Receiving side of ServerSendAutoTurretID. It writes the ID only if the same net ID resolves
	/// to a turret locally.
	/// </summary>
	[PunRPC]
	private void ClientGetAutoTurretID(int inShipID, int inNetID, int inTurretID)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (shipFromID != null && shipFromID.MyStats != null && shipFromID.MyStats.ComponentIDMap.ContainsKey(inNetID))
		{
			PLTurret pLTurret = (PLTurret)shipFromID.MyStats.ComponentIDMap[inNetID];
			if (pLTurret != null)
			{
				pLTurret.AutoTurretID = inTurretID;
			}
		}
	}

	/// <summary>
	/// Receiving side of ServerSendTurretID. It uses the same lookup and cast as the server side.
	/// </summary>
	[PunRPC]
	private void ClientGetTurretID(int inShipID, int inNetID, int inTurretID)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (shipFromID != null && shipFromID.MyStats != null && shipFromID.MyStats.ComponentIDMap.ContainsKey(inNetID))
		{
			PLTurret pLTurret = (PLTurret)shipFromID.MyStats.ComponentIDMap[inNetID];
			if (pLTurret != null)
			{
				pLTurret.TurretID = inTurretID;
			}
		}
	}

	[PunRPC]
	private void NuclearStage_SelectDevice(int inShipID, int inNetID)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (shipFromID != null && shipFromID.MyStats != null)
		{
			// -1 clears the selection. Any other ID that does not resolve to a PLNuclearDevice
			// leaves the current selection unchanged.
			if (inNetID != -1)
			{
				PLNuclearDevice pLNuclearDevice = shipFromID.MyStats.GetComponentFromNetID(inNetID) as PLNuclearDevice;
				if (pLNuclearDevice != null)
				{
					shipFromID.LoadedNuclearDevice = pLNuclearDevice;
				}
			}
			else
			{
				shipFromID.LoadedNuclearDevice = null;
			}
		}
	}

	[PunRPC]
	private void NuclearStage_Change(int inShipID, int newNuclearStage)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (shipFromID != null)
		{
			// The stage is set without any range or order check. Nuclear_Launch requires stage 2.
			shipFromID.NuclearLaunchStage = newNuclearStage;
		}
	}

	[PunRPC]
	private void Nuclear_Launch(int inShipID, int inTargetShipID, PhotonMessageInfo pmi)
	{
		PLShipInfo pLShipInfo = null;
		pLShipInfo = (PLEncounterManager.Instance.GetShipFromID(inShipID) as PLShipInfo);
		// Launch needs stage 2, a loaded device and no nuke already in flight, so a second launch
		// is refused until the active nuke is cleared.
		if (pLShipInfo != null && pLShipInfo.NuclearLaunchStage == 2 && pLShipInfo.LoadedNuclearDevice != null && pLShipInfo.ActiveNuke == null)
		{
			pLShipInfo.DoNukeLaunch(inTargetShipID, pLShipInfo.LoadedNuclearDevice);
			// Cloaking is dropped only if it was turned on more than 2 s ago. A cloak activated
			// within the last 2 s stays up through the launch.
			if (Time.time - pLShipInfo.LastCloakingSystemActivatedTime > 2f)
			{
				pLShipInfo.SetIsCloakingSystemActive(false);
			}
			if (PhotonNetwork.isMasterClient && pLShipInfo.GetIsPlayerShip())
			{
				PLPlayer pLPlayerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
				if (pLPlayerForPhotonPlayer != null && pLPlayerForPhotonPlayer.TeamID == 0 && !pLPlayerForPhotonPlayer.IsBot)
				{
					PLPlayer cachedFriendlyPlayerOfClass = this.GetCachedFriendlyPlayerOfClass(0);
					if (cachedFriendlyPlayerOfClass != null && pLPlayerForPhotonPlayer != cachedFriendlyPlayerOfClass)
					{
						PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
						{
							"[PL] has launched the nuclear device: " + pLShipInfo.LoadedNuclearDevice.GetItemName(),
							pLPlayerForPhotonPlayer.GetPlayerID(),
							this.GetEstimatedServerMs() + 3000,
							true
						});
					}
				}
			}
		}
	}

	[PunRPC]
	private void MegaTurret_MissileLaunch(int inShipID, int inMegaTurretNetID, int inMissleLauncherNetID, int inTargetShipID)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (shipFromID != null)
		{
			PLTurret componentFromNetID = shipFromID.MyStats.GetComponentFromNetID<PLTurret>(inMegaTurretNetID);
			PLTrackerMissile componentFromNetID2 = shipFromID.MyStats.GetComponentFromNetID<PLTrackerMissile>(inMissleLauncherNetID);
			// Both net IDs must resolve to the expected component types; otherwise nothing is
			// fired.
			if (componentFromNetID != null && componentFromNetID2 != null)
			{
				componentFromNetID.ServerFireMissile(componentFromNetID2, inTargetShipID);
			}
		}
	}

	[PunRPC]
	private void SetShipMissileLauncherTarget(int inShipID, int inMissileNetID, int inTargetID, PhotonMessageInfo pmi)
	{
		// Same master-or-local sender check as the ship setters. It only retargets an existing
		// missile launcher component.
		if ((pmi != null && pmi.sender != null && (pmi.sender.isMasterClient || pmi.sender.isLocal)) || PhotonNetwork.isMasterClient)
		{
			PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
			if (shipFromID != null && shipFromID.MyStats != null)
			{
				PLTrackerMissile componentFromNetID = shipFromID.MyStats.GetComponentFromNetID<PLTrackerMissile>(inMissileNetID);
				if (componentFromNetID != null)
				{
					componentFromNetID.TargetedSystemID = inTargetID;
				}
			}
		}
		else
		{
			Debug.Log("SetShipMissileLauncherTarget blocked!");
		}
	}

	[PunRPC]
	private void CreateSpecificShipScrapAtLocation(Vector3 inLocation, Vector3 inShipLoc, int inHash, bool forceComp)
	{
		// Scrap is spawned only while a current encounter exists, because the new object is
		// registered with it below.
		if (PLEncounterManager.Instance.GetCPEI() != null)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(PLGlobal.Instance.ScrapPrefab, inLocation, PLGlobal.SafeLookRotation(UnityEngine.Random.onUnitSphere));
			PLSpaceScrap component = gameObject.GetComponent<PLSpaceScrap>();
			if (component != null)
			{
				// The scrap counts as a specific component only when forced and given a real hash.
				// A hash of -1 always gives generic scrap.
				component.IsSpecificComponentScrap = (forceComp && inHash != -1);
				component.SpecificComponent_CompHash = inHash;
				// Pushes the scrap away from the ship with a force of magnitude 2 along the
				// ship-to-scrap direction, applied at the ship position.
				component.GetComponent<Rigidbody>().AddForceAtPosition((inLocation - inShipLoc).normalized * 2f, inShipLoc);
				component.CanGiveComponent = true;
				PLSpecialEncounterNetObject.InitNewObject(component, PLEncounterManager.Instance.GetCPEI());
			}
		}
	}

	[PunRPC]
	private void Nuclear_DetonateDevice(int inShipID, PhotonMessageInfo pmi)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		// Needs a nuke in flight that has not exploded yet, plus a loaded device whose name and
		// net ID are read below.
		if (shipFromID != null && shipFromID.ActiveNuke != null && shipFromID.LoadedNuclearDevice != null && !shipFromID.ActiveNuke.IsExploded())
		{
			if (PhotonNetwork.isMasterClient && shipFromID.GetIsPlayerShip())
			{
				PLPlayer pLPlayerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
				if (pLPlayerForPhotonPlayer != null && pLPlayerForPhotonPlayer.TeamID == 0 && !pLPlayerForPhotonPlayer.IsBot)
				{
					PLPlayer cachedFriendlyPlayerOfClass = this.GetCachedFriendlyPlayerOfClass(0);
					if (cachedFriendlyPlayerOfClass != null && pLPlayerForPhotonPlayer != cachedFriendlyPlayerOfClass)
					{
						PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
						{
							"[PL] has detonated the nuclear device: " + shipFromID.LoadedNuclearDevice.GetItemName(),
							pLPlayerForPhotonPlayer.GetPlayerID(),
							this.GetEstimatedServerMs() + 3000,
							true
						});
					}
				}
			}
			// Sends the detonation to the other clients and then runs it locally, so every client
			// including this one explodes the nuke. Both read LoadedNuclearDevice.NetID before the
			// local call clears it. If the local call ran first, the RPC line would dereference
			// null.
			base.photonView.RPC("Nuclear_ClientDetonateDevice", PhotonTargets.Others, new object[]
			{
				inShipID,
				shipFromID.LoadedNuclearDevice.NetID
			});
			this.Nuclear_ClientDetonateDevice(inShipID, shipFromID.LoadedNuclearDevice.NetID);
		}
	}

	[PunRPC]
	private void Nuclear_Explosion(Vector3 pos, string explosionSFX)
	{
		// The explosion uses this server object's rotation and is placed at the given position.
		// The sound event is posted on the new object.
		GameObject gameObject = UnityEngine.Object.Instantiate(PLGlobal.Instance.NukeExplosion, pos, base.transform.rotation);
		PLMusic.PostEvent(explosionSFX, gameObject);
	}

	[PunRPC]
	private void Nuclear_ClientDetonateDevice(int inShipID, int inLoadedDeviceNetID)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		Debug.Log("Nuclear_ClientDetonateDevice");
		// Clients with no active nuke for this ship do nothing, so a repeated detonation changes
		// nothing.
		if (shipFromID != null && shipFromID.ActiveNuke != null)
		{
			shipFromID.ActiveNuke.Explode(null, shipFromID.ActiveNuke.transform.position, Vector3.zero);
			shipFromID.ActiveNuke = null;
			// Resetting the stage to 0 and clearing the active nuke lets a later launch pass
			// Nuclear_Launch's checks again.
			shipFromID.NuclearLaunchStage = 0;
			// The spent device is removed by the net ID sent by the detonating client. If it is
			// not found, only the loaded reference is cleared.
			PLShipComponent componentFromNetID = shipFromID.MyStats.GetComponentFromNetID(inLoadedDeviceNetID);
			if (componentFromNetID != null)
			{
				shipFromID.MyStats.RemoveShipComponent(componentFromNetID);
			}
			shipFromID.LoadedNuclearDevice = null;
		}
	}

	[PunRPC]
	private void NuclearStage_SwitchOpen(int inShipID, int inSwitchIndex)
	{
		PLShipInfo pLShipInfo = null;
		pLShipInfo = (PLEncounterManager.Instance.GetShipFromID(inShipID) as PLShipInfo);
		if (pLShipInfo != null && pLShipInfo.NukeActivator != null)
		{
			pLShipInfo.NukeActivator.OpenSwitch(inSwitchIndex);
		}
	}

	[PunRPC]
	private void PlanetMineExplode(int inSpecialEncounterNetID)
	{
		PLPlanetMine pLPlanetMine = PLSpecialEncounterNetObject.GetObjectAtID(inSpecialEncounterNetID) as PLPlanetMine;
		if (pLPlanetMine != null)
		{
			pLPlanetMine.Explode();
		}
	}

	[PunRPC]
	private void ProximityMineExplode(int inSpecialEncounterNetID)
	{
		PLProximityMine pLProximityMine = PLSpecialEncounterNetObject.GetObjectAtID(inSpecialEncounterNetID) as PLProximityMine;
		// The Exploded check means a repeated call does not explode a proximity mine twice. The
		// planet and infected mine handlers have no such check.
		if (pLProximityMine != null && !pLProximityMine.Exploded)
		{
			pLProximityMine.Explode();
		}
	}

	[PunRPC]
	private void InfectedMineExplode(int inSpecialEncounterNetID)
	{
		PLInfectedMine pLInfectedMine = PLSpecialEncounterNetObject.GetObjectAtID(inSpecialEncounterNetID) as PLInfectedMine;
		if (pLInfectedMine != null)
		{
			pLInfectedMine.Explode();
		}
	}

	[PunRPC]
	private void InfectedMineLateExplode(int inSpecialEncounterNetID)
	{
		this.StartCoroutine(this.SafeInfectedMineLateExplode(inSpecialEncounterNetID));
	}

	/// <summary>
	/// Polls every 0.2 s, up to 100 times (about 20 s), for a mine that may not exist yet. It only
	/// sets the Exploded flag and never calls Explode. A mine found on the first lookup is marked
	/// without waiting.
	/// </summary>
	private IEnumerator SafeInfectedMineLateExplode(int inSpecialEncounterNetID)
	{
		PLInfectedMine mine = PLSpecialEncounterNetObject.GetObjectAtID(inSpecialEncounterNetID) as PLInfectedMine;
		int loops = 0;
		while (mine == null && loops < 100)
		{
			mine = (PLSpecialEncounterNetObject.GetObjectAtID(inSpecialEncounterNetID) as PLInfectedMine);
			yield return new WaitForSeconds(0.2f);
			loops++;
		}
		if (mine != null)
		{
			mine.Exploded = true;
		}
		yield break;
	}

	[PunRPC]
	private void ScrapLateCollected(int inSpecialEncounterNetID)
	{
		this.StartCoroutine(this.SafeScrapLateCollected(inSpecialEncounterNetID));
	}

	/// <summary>
	/// Same polling as the mine coroutines, but marks the scrap as Collected. If the scrap never
	/// appears within about 20 s, nothing happens.
	/// </summary>
	private IEnumerator SafeScrapLateCollected(int inSpecialEncounterNetID)
	{
		PLSpaceScrap scrap = PLSpecialEncounterNetObject.GetObjectAtID(inSpecialEncounterNetID) as PLSpaceScrap;
		int loops = 0;
		while (scrap == null && loops < 100)
		{
			scrap = (PLSpecialEncounterNetObject.GetObjectAtID(inSpecialEncounterNetID) as PLSpaceScrap);
			yield return new WaitForSeconds(0.2f);
			loops++;
		}
		if (scrap != null)
		{
			scrap.Collected = true;
		}
		yield break;
	}

	[PunRPC]
	private void ProximityMineLateExplode(int inSpecialEncounterNetID)
	{
		this.StartCoroutine(this.SafeProximityMineLateExplode(inSpecialEncounterNetID));
	}

	/// <summary>
	/// Proximity mine version of the late-explode poll. Setting Exploded keeps a later
	/// ProximityMineExplode from detonating it.
	/// </summary>
	private IEnumerator SafeProximityMineLateExplode(int inSpecialEncounterNetID)
	{
		PLProximityMine mine = PLSpecialEncounterNetObject.GetObjectAtID(inSpecialEncounterNetID) as PLProximityMine;
		int loops = 0;
		while (mine == null && loops < 100)
		{
			mine = (PLSpecialEncounterNetObject.GetObjectAtID(inSpecialEncounterNetID) as PLProximityMine);
			yield return new WaitForSeconds(0.2f);
			loops++;
		}
		if (mine != null)
		{
			mine.Exploded = true;
		}
		yield break;
	}

	[PunRPC]
	private void MissileExplode(int inProjID)
	{
		// Does not stop at the first match: every active projectile with this ID explodes. Null
		// entries in the list are skipped.
		foreach (PLProjectile current in this.m_ActiveProjectiles)
		{
			if (current != null && current.ProjID == inProjID)
			{
				current.Explode(null, current.transform.position, Vector3.zero);
			}
		}
	}
}
