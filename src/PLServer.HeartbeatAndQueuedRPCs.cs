/*
 * Keeps ship state in step across the network and handles related ship-control RPCs. Heartbeat
 * runs the periodic pass: it sends state for the player ship every call and for other ships on a
 * random, distance-scaled chance. SendHeartbeatForShip gathers each ship's values and sends them
 * unreliably. HeartbeatShip applies incoming values, but it keeps any power, aux or pump setting
 * that was edited locally within the last two seconds, using timestamps that handlers such as
 * SetShipPowerLevel stamp. The same pass awards crew levels, SendQueuedRPCCalls flushes queued
 * calls with duplicates dropped, and several handlers notify the class-0 crew member when another
 * human teammate changes key settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class PLServer : PLServerBase
{
	/// <summary>
	/// Applies one heartbeat for a ship; unknown ship IDs or ships without stats are ignored. Hull,
	/// shields, reactor temperature, oxygen, coolant level and the four system healths are always
	/// overwritten. Power levels, the total power limit, aux config and pump state are only
	/// overwritten when the matching local edit time is more than two seconds old, so a player's
	/// own recent change is not undone by a heartbeat that was sent before the change reached the
	/// sender.
	/// </summary>
	[PunRPC]
	private void HeartbeatShip(int inShipID, float inHull, float inShields, float inPower0, float inPower1, float inPower2, float inPower3, float inPowerTotal, float inSystemStatus0, float inSystemStatus1, float inSystemStatus2, float inSystemStatus3, float inOxygenLevel, float inTemp, float inCoolant, int inCoolantPumpState, int inAuxConfig, int SelectedMissileLauncherID)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		bool flag = shipFromID != null && shipFromID.MyStats != null;
		if (flag)
		{
			// Only the first hull and the first shield component found receive the heartbeat
			// values; any further components of those slots are left unchanged.
			List<PLShipComponent> componentsOfType = shipFromID.MyStats.GetComponentsOfType(ESlotType.E_COMP_HULL, false);
			List<PLShipComponent> componentsOfType2 = shipFromID.MyStats.GetComponentsOfType(ESlotType.E_COMP_SHLD, false);
			List<PLShipComponent> componentsOfType3 = shipFromID.MyStats.GetComponentsOfType(ESlotType.E_COMP_REACTOR, false);
			bool flag2 = componentsOfType.Count > 0;
			if (flag2)
			{
				PLHull plhull = (PLHull)componentsOfType[0];
				bool flag3 = plhull != null;
				if (flag3)
				{
					plhull.Current = inHull;
				}
			}
			bool flag4 = componentsOfType2.Count > 0;
			if (flag4)
			{
				PLShieldGenerator plshieldGenerator = (PLShieldGenerator)componentsOfType2[0];
				bool flag5 = plshieldGenerator != null;
				if (flag5)
				{
					plshieldGenerator.Current = inShields;
				}
			}
			shipFromID.MyStats.ReactorTempCurrent = inTemp;
			bool flag6 = shipFromID.SystemPowerLevels != null && shipFromID.SystemPowerLevels.Length != 0;
			if (flag6)
			{
				// Example: if power slot 0 was edited at Time.time 100, a heartbeat arriving at
				// 101.5 leaves it alone, and one arriving at 102.1 replaces it.
				bool flag7 = Time.time - shipFromID.SystemPowerLevelEditTime[0] > 2f;
				if (flag7)
				{
					shipFromID.SystemPowerLevels[0] = inPower0;
				}
				bool flag8 = Time.time - shipFromID.SystemPowerLevelEditTime[1] > 2f;
				if (flag8)
				{
					shipFromID.SystemPowerLevels[1] = inPower1;
				}
				bool flag9 = Time.time - shipFromID.SystemPowerLevelEditTime[2] > 2f;
				if (flag9)
				{
					shipFromID.SystemPowerLevels[2] = inPower2;
				}
				bool flag10 = Time.time - shipFromID.SystemPowerLevelEditTime[3] > 2f;
				if (flag10)
				{
					shipFromID.SystemPowerLevels[3] = inPower3;
				}
			}
			bool flag11 = Time.time - shipFromID.ReactorTotalPowerLimitEditTime > 2f;
			if (flag11)
			{
				shipFromID.ReactorTotalPowerLimitPercent = inPowerTotal;
			}
			shipFromID.MyStats.OxygenLevel = inOxygenLevel;
			// GetSystemFromID returns a Unity object, so this bool conversion is false both for
			// null and for a destroyed object.
			bool flag12 = shipFromID.GetSystemFromID(0);
			if (flag12)
			{
				shipFromID.GetSystemFromID(0).Health = inSystemStatus0;
			}
			bool flag13 = shipFromID.GetSystemFromID(1);
			if (flag13)
			{
				shipFromID.GetSystemFromID(1).Health = inSystemStatus1;
			}
			bool flag14 = shipFromID.GetSystemFromID(2);
			if (flag14)
			{
				shipFromID.GetSystemFromID(2).Health = inSystemStatus2;
			}
			bool flag15 = shipFromID.GetSystemFromID(3);
			if (flag15)
			{
				shipFromID.GetSystemFromID(3).Health = inSystemStatus3;
			}
			bool flag16 = Time.time - shipFromID.AuxConfig_LastLocalEditTime > 2f;
			if (flag16)
			{
				shipFromID.AuxConfig = (byte)inAuxConfig;
			}
			// Unlike the pump state just below, the coolant level itself has no edit window and
			// always takes the received value.
			shipFromID.ReactorCoolantLevelPercent = inCoolant;
			bool flag17 = Time.time - shipFromID.ReactorCoolingPumpStateEditTime > 2f;
			if (flag17)
			{
				shipFromID.ReactorCoolingPumpState = inCoolantPumpState;
			}
			// A launcher ID of -1 means "none selected" and clears the selection. An ID that
			// matches no component also ends up as null here through GetComponentFromNetID.
			bool flag18 = SelectedMissileLauncherID != -1 && shipFromID.MyStats != null;
			if (flag18)
			{
				shipFromID.SelectedMissileLauncher = shipFromID.MyStats.GetComponentFromNetID<PLTrackerMissile>(SelectedMissileLauncherID);
			}
			else
			{
				shipFromID.SelectedMissileLauncher = null;
			}
		}
	}

	/// <summary>
	/// Gives a joining player a new ID, tells only that player its ID by a targeted RPC, then
	/// creates its networked PLPlayer on team 0 with the current player ship as its starting ship.
	/// The same ID value is sent to the client and stored on the player object.
	/// </summary>
	private void SpawnNewPlayer(PhotonPlayer newPhotonPlayer, string inPlayerName)
	{
		int lowestAvailablePlayerID = this.GetLowestAvailablePlayerID();
		base.photonView.RPC("ClientGetPlayerID", newPhotonPlayer, new object[]
		{
			lowestAvailablePlayerID
		});
		GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/PLPlayer", Vector3.zero, Quaternion.identity, 0, null);
		PLPlayer component = gameObject.GetComponent<PLPlayer>();
		component.TeamID = 0;
		component.StartingShip = PLEncounterManager.Instance.PlayerShip;
		component.SetPlayerName(inPlayerName);
		component.SetPhotonPlayer(newPhotonPlayer);
		component.SetPlayerID(lowestAvailablePlayerID);
	}

	/// <summary>
	/// Returns the counter's current value and then increments it, so IDs only grow and are never
	/// handed out twice in one session; for example, a counter of 5 returns 5 and leaves 6.
	/// </summary>
	public int GetLowestAvailablePlayerID()
	{
		return this.playerIDCounter++;
	}

	/// <summary>
	/// Returns the current dropped-item counter and then increments it, in the same post-increment
	/// way as the player ID counter.
	/// </summary>
	public int GetNew_DroppedPlayerItemID()
	{
		return this.droppedPlayerItemIDCounter++;
	}

	/// <summary>
	/// Bots draw from the same counter as human players, so the two kinds of ID never collide.
	/// </summary>
	public int GetLowestAvailableBotPlayerID()
	{
		return this.playerIDCounter++;
	}

	[PunRPC]
	private void ClientGetPlayerID(int inID)
	{
		PLNetworkManager.Instance.LocalPlayerID = inID;
	}

	/// <summary>
	/// Sets one power value on a ship. SystemID 0 to 3 index SystemPowerLevels, and SystemID 4
	/// selects the reactor's total power limit instead.
	/// </summary>
	[PunRPC]
	public void SetShipPowerLevel(int inShipID, int SystemID, float level, bool player)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		bool flag = shipFromID != null;
		if (flag)
		{
			// Any ID other than 4 must be a valid index into both the level and edit-time arrays,
			// or the call does nothing; for example, an ID of 5 on a ship with four slots is
			// dropped.
			if (SystemID != 4 && (SystemID < 0 || shipFromID.SystemPowerLevels == null || shipFromID.SystemPowerLevelEditTime == null || SystemID >= shipFromID.SystemPowerLevels.Length || SystemID >= shipFromID.SystemPowerLevelEditTime.Length))
			{
				return;
			}
			// When the change comes from a player, the edit time is stamped so that HeartbeatShip
			// will not overwrite the new value for the next two seconds.
			bool flag2 = player;
			if (flag2)
			{
				bool flag3 = SystemID != 4;
				if (flag3)
				{
					shipFromID.SystemPowerLevelEditTime[SystemID] = Time.time;
				}
				else
				{
					shipFromID.ReactorTotalPowerLimitEditTime = Time.time;
				}
			}
			bool flag4 = SystemID != 4;
			if (flag4)
			{
				shipFromID.SystemPowerLevels[SystemID] = level;
			}
			else
			{
				shipFromID.ReactorTotalPowerLimitPercent = level;
			}
		}
	}

	[PunRPC]
	private void SetShipWarpChargingStatus(int inShipID, bool status)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		bool flag = shipFromID != null;
		if (flag)
		{
			shipFromID.IsChargingWarp = status;
		}
	}

	/// <summary>
	/// Records the eject time, removes the ship's reactor component if there is one, and spawns a
	/// networked energy sphere owned by the ship.
	/// </summary>
	[PunRPC]
	public void ServerEjectReactorCore(int inShipID, int inTime)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		bool flag = shipFromID != null;
		if (flag)
		{
			shipFromID.ReactorLastCoreEjectServerTime = inTime;
			PLReactor shipComponent = shipFromID.MyStats.GetShipComponent<PLReactor>(ESlotType.E_COMP_REACTOR, false);
			bool flag2 = shipComponent != null;
			if (flag2)
			{
				shipFromID.MyStats.RemoveShipComponent(shipComponent);
			}
			GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/EnergySphere", new Vector3(0f, 0f, 0f), Quaternion.identity, 0, null);
			PLEnergySphere component = gameObject.GetComponent<PLEnergySphere>();
			component.ShipOwnerID = shipFromID.ShipID;
			component.InitSphere();
			// The sphere is placed 20 units along the negative of the ship exterior's up axis,
			// which is below the ship in its own frame. It is moved after InitSphere because it
			// was created at the world origin.
			component.GetComponent<Rigidbody>().position = shipFromID.Exterior.transform.position + shipFromID.Exterior.transform.up * -20f;
		}
	}

	/// <summary>
	/// Turns one aux reactor switch on by setting bit switchID in the AuxConfig byte, then plays a
	/// UI sound on the ship's aux reactor screen and on every cloned screen that mirrors it.
	/// </summary>
	[PunRPC]
	public void SetAuxReactorConfigOn(int inShipID, int switchID)
	{
		PLShipInfo pLShipInfo = PLEncounterManager.Instance.GetShipFromID(inShipID) as PLShipInfo;
		bool flag = pLShipInfo != null;
		if (flag)
		{
			// Example: with AuxConfig 0b0001 and switchID 3, the result is 0b1001. For switchID 8
			// and above, the byte cast turns the mask into 0, so nothing changes.
			pLShipInfo.AuxConfig |= (byte)(1 << switchID);
			PLEngineerAuxReactorScreen componentInChildren = pLShipInfo.InteriorDynamic.GetComponentInChildren<PLEngineerAuxReactorScreen>();
			bool flag2 = componentInChildren != null;
			if (flag2)
			{
				PLMusic.PostEvent("play_ship_generic_internal_computer_ui_on", componentInChildren.gameObject);
				foreach (PLClonedScreen plclonedScreen in PLClonedScreen.AllClonedScreens)
				{
					bool flag3 = plclonedScreen != null && plclonedScreen.MyTargetScreen == componentInChildren;
					if (flag3)
					{
						PLMusic.PostEvent("play_ship_generic_internal_computer_ui_on", plclonedScreen.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Turns one aux switch off by clearing its bit. On a player ship whose switch is currently
	/// active, a human team-0 sender other than the class-0 player also triggers a notification to
	/// that class-0 player for switches 1 and 5.
	/// </summary>
	[PunRPC]
	public void SetAuxReactorConfigOff(int inShipID, int switchID, PhotonMessageInfo pmi)
	{
		PLShipInfo pLShipInfo = PLEncounterManager.Instance.GetShipFromID(inShipID) as PLShipInfo;
		bool flag = pLShipInfo != null;
		if (flag)
		{
			bool flag2 = pmi != null && pLShipInfo.IsAuxSystemActive(switchID) && pLShipInfo != null && pLShipInfo.GetIsPlayerShip();
			if (flag2)
			{
				PLPlayer playerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
				bool flag3 = playerForPhotonPlayer != null && playerForPhotonPlayer.TeamID == 0 && !playerForPhotonPlayer.IsBot;
				if (flag3)
				{
					PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
					bool flag4 = cachedFriendlyPlayerOfClass != null && playerForPhotonPlayer != cachedFriendlyPlayerOfClass;
					if (flag4)
					{
						switch (switchID)
						{
						case 1:
							// The notification carries the sender's player ID and an expiry time
							// six seconds past the estimated server time.
							PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
							{
								"[PL] turned off the Oxygen Gen. aux system",
								playerForPhotonPlayer.GetPlayerID(),
								PLServer.Instance.GetEstimatedServerMs() + 6000,
								true
							});
							break;
						case 5:
							PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
							{
								"[PL] turned off the Cyberdefense aux system",
								playerForPhotonPlayer.GetPlayerID(),
								PLServer.Instance.GetEstimatedServerMs() + 6000,
								true
							});
							break;
						}
					}
				}
			}
			// Example: AuxConfig 0b1011 with switchID 1 masks with ~0b0010 and becomes 0b1001; a
			// switch that is already off stays off.
			pLShipInfo.AuxConfig = (byte)(pLShipInfo.AuxConfig & ~(1 << switchID));
			PLEngineerAuxReactorScreen componentInChildren = pLShipInfo.InteriorDynamic.GetComponentInChildren<PLEngineerAuxReactorScreen>();
			bool flag5 = componentInChildren != null;
			if (flag5)
			{
				PLMusic.PostEvent("play_ship_generic_internal_computer_ui_off", componentInChildren.gameObject);
				foreach (PLClonedScreen plclonedScreen in PLClonedScreen.AllClonedScreens)
				{
					bool flag6 = plclonedScreen != null && plclonedScreen.MyTargetScreen == componentInChildren;
					if (flag6)
					{
						PLMusic.PostEvent("play_ship_generic_internal_computer_ui_off", plclonedScreen.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds a heartbeat for one ship and sends it in two unreliable parts. Part two, with hull,
	/// shields and power levels, is skipped when the ship has no power slots. Each call may also
	/// resend, by chance, individual startup-switch states and missile targets.
	/// </summary>
	public void SendHeartbeatForShip(PLShipInfoBase inInfo)
	{
		bool flag = inInfo != null;
		if (flag)
		{
			// Health of systems 0 to 3, with 0 sent for any system that is missing or destroyed.
			float[] array = new float[4];
			for (int i = 0; i < 4; i++)
			{
				PLMainSystem plmainSystem = inInfo.GetSystemFromID(i);
				bool flag2 = plmainSystem;
				if (flag2)
				{
					array[i] = plmainSystem.Health;
				}
				else
				{
					array[i] = 0f;
				}
			}
			// The shield's minimum integrity to form a bubble goes out as 0 when no shield
			// generator is fitted.
			PLShieldGenerator shipComponent = inInfo.MyStats.GetShipComponent<PLShieldGenerator>(ESlotType.E_COMP_SHLD, false);
			int minIntegrityToCreateBubble = 0;
			bool flag3 = shipComponent != null;
			if (flag3)
			{
				minIntegrityToCreateBubble = shipComponent.MinIntegrityToCreateBubble;
			}
			// The selected missile launcher is sent by its NetID, or as -1 when none is selected.
			PLServer.Instance.SendUnreliableShipHeartbeatPartOneUpdateToOthers(inInfo.ShipID, array[0], array[1], array[2], array[3], inInfo.MyStats.OxygenLevel, inInfo.MyStats.ReactorTempCurrent, inInfo.ReactorCoolantLevelPercent, inInfo.ReactorCoolingPumpState, inInfo.AuxConfig, (inInfo.SelectedMissileLauncher != null) ? inInfo.SelectedMissileLauncher.NetID : -1, minIntegrityToCreateBubble, inInfo.GetIsCloakingSystemActive(), inInfo.GetIsCloakingSystemBeingPrimed());
			bool flag4 = inInfo.SystemPowerLevels.Length != 0;
			if (flag4)
			{
				PLServer.Instance.SendUnreliableShipHeartbeatPartTwoUpdateToOthers(inInfo.ShipID, inInfo.MyStats.HullCurrent, inInfo.MyStats.ShieldsCurrent, inInfo.SystemPowerLevels[0], inInfo.SystemPowerLevels[1], inInfo.SystemPowerLevels[2], inInfo.SystemPowerLevels[3], inInfo.ReactorTotalPowerLimitPercent);
			}
			PLShipInfo plshipInfo = inInfo as PLShipInfo;
			bool flag5 = plshipInfo != null && plshipInfo.StartupSwitchBoard != null;
			if (flag5)
			{
				// Random.Range with integer bounds excludes the upper bound, so each check has a 1
				// in 50 chance per call of resending that switch's status.
				bool flag6 = UnityEngine.Random.Range(0, 50) == 1;
				if (flag6)
				{
					base.photonView.RPC("SetStartupSwitchStatus", PhotonTargets.Others, new object[]
					{
						inInfo.ShipID,
						0,
						plshipInfo.StartupSwitchBoard.GetStatus(0)
					});
				}
				bool flag7 = UnityEngine.Random.Range(0, 50) == 1;
				if (flag7)
				{
					base.photonView.RPC("SetStartupSwitchStatus", PhotonTargets.Others, new object[]
					{
						inInfo.ShipID,
						1,
						plshipInfo.StartupSwitchBoard.GetStatus(1)
					});
				}
				bool flag8 = UnityEngine.Random.Range(0, 50) == 1;
				if (flag8)
				{
					base.photonView.RPC("SetStartupSwitchStatus", PhotonTargets.Others, new object[]
					{
						inInfo.ShipID,
						2,
						plshipInfo.StartupSwitchBoard.GetStatus(2)
					});
				}
				// Missile launcher targets are resent only for ships that have a startup
				// switchboard; each launcher independently has a 1 in 50 chance per call.
				List<PLShipComponent> componentsOfType = inInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_TRACKERMISSILE, false);
				foreach (PLShipComponent plshipComponent in componentsOfType)
				{
					bool flag9 = UnityEngine.Random.Range(0, 50) == 1;
					if (flag9)
					{
						PLTrackerMissile pltrackerMissile = plshipComponent as PLTrackerMissile;
						bool flag10 = pltrackerMissile != null;
						if (flag10)
						{
							PLServer.Instance.photonView.RPC("SetShipMissileLauncherTarget", PhotonTargets.Others, new object[]
							{
								inInfo.ShipID,
								pltrackerMissile.NetID,
								pltrackerMissile.TargetedSystemID
							});
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Selects a missile launcher by NetID. An unknown NetID leaves the current selection unchanged
	/// here, whereas a heartbeat clears the selection in that case.
	/// </summary>
	[PunRPC]
	private void SetShipMissileLauncher(int inShipID, int missileNetID)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		bool flag = shipFromID != null;
		if (flag)
		{
			PLTrackerMissile componentFromNetID = shipFromID.MyStats.GetComponentFromNetID<PLTrackerMissile>(missileNetID);
			bool flag2 = componentFromNetID != null;
			if (flag2)
			{
				shipFromID.SelectedMissileLauncher = componentFromNetID;
			}
		}
	}

	/// <summary>
	/// Applies a new coolant pump state. On the master client, if a human team-0 player other than
	/// the class-0 player changes a player ship's pump to state 2, the class-0 player is notified.
	/// </summary>
	[PunRPC]
	private void ServerSetCoolantPumpState(int inShipID, int inCoolantPumpState, PhotonMessageInfo pmi)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		bool flag = shipFromID != null;
		if (flag)
		{
			// This comparison runs before the assignment below, so the notification fires only on
			// a real change and not when the same state is resent.
			bool flag2 = PhotonNetwork.isMasterClient && pmi != null && shipFromID.ReactorCoolingPumpState != inCoolantPumpState && shipFromID != null && shipFromID.GetIsPlayerShip();
			if (flag2)
			{
				PLPlayer playerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
				bool flag3 = playerForPhotonPlayer != null && playerForPhotonPlayer.TeamID == 0 && !playerForPhotonPlayer.IsBot;
				if (flag3)
				{
					PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
					bool flag4 = cachedFriendlyPlayerOfClass != null && playerForPhotonPlayer != cachedFriendlyPlayerOfClass && inCoolantPumpState == 2;
					if (flag4)
					{
						PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
						{
							"[PL] has set the reactor coolant pump to highest setting",
							playerForPhotonPlayer.GetPlayerID(),
							PLServer.Instance.GetEstimatedServerMs() + 6000,
							true
						});
					}
				}
			}
			shipFromID.ReactorCoolingPumpState = inCoolantPumpState;
		}
	}

	[PunRPC]
	private void ServerSetInertiaGenState(int inShipID, int inGenState)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		bool flag = shipFromID != null;
		if (flag)
		{
			shipFromID.InertiaGeneratorState = inGenState;
		}
	}

	[PunRPC]
	private void ServerSetShieldFreq(int inShipID, int inFreq)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		bool flag = shipFromID != null;
		if (flag)
		{
			shipFromID.ShieldFreqMode = inFreq;
		}
	}

	/// <summary>
	/// Runs on every client: it logs the new level at the top of the ship log, plays the level-up
	/// sound and informs the progress manager. Only the master client broadcasts the crew warning,
	/// so it is raised once and not once per client.
	/// </summary>
	[PunRPC]
	private void OnCrewLevelUp(int newLevel)
	{
		PLNetworkManager.Instance.ShipLogText.Insert(0, "CREW IS NOW LEVEL " + newLevel.ToString() + "!");
		bool isMasterClient = PhotonNetwork.isMasterClient;
		if (isMasterClient)
		{
			base.photonView.RPC("AddCrewWarning", PhotonTargets.All, new object[]
			{
				"Crew level has increased to " + newLevel.ToString(),
				new Color(0.4f, 0.4f, 1f),
				0,
				"LVL"
			});
		}
		PLMusic.PostEvent("play_sx_ui_levelup", null);
		PLGameProgressManager.Instance.OnCrewLevelUp();
	}

	[PunRPC]
	private void ScrapCollectedEffect(Vector3 inPos)
	{
		UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.ScrapPickupEffect, inPos, Quaternion.identity);
	}

	[PunRPC]
	private void ServerSetWarpCapsuleIsLoadedState(int inShipID, bool inLoaded)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		bool flag = shipFromID != null;
		if (flag)
		{
			shipFromID.WarpCapsuleIsLoaded = inLoaded;
		}
	}

	/// <summary>
	/// Periodic server pass. Heartbeats are sent only while the encounter manager's GetCPEI returns
	/// non-null; the crew XP check below runs either way.
	/// </summary>
	private void Heartbeat()
	{
		bool flag = PLEncounterManager.Instance.GetCPEI() != null;
		if (flag)
		{
			foreach (PLShipInfoBase plshipInfoBase in PLEncounterManager.Instance.AllShips.Values)
			{
				bool flag2 = plshipInfoBase != null;
				if (flag2)
				{
					// When there is no player ship, the distance defaults to 1000.
					float num = 1000f;
					bool flag3 = PLEncounterManager.Instance.PlayerShip != null;
					if (flag3)
					{
						num = Vector3.Magnitude(plshipInfoBase.Exterior.transform.position - PLEncounterManager.Instance.PlayerShip.Exterior.transform.position);
					}
					// num2 ranges from 3 to 6. Example: at a distance of 1000, 1000 × 0.0025 =
					// 2.5, and RoundToInt rounds halves to even, giving 2; num2 is then 5, so a
					// non-player ship sends on about one call in five. At 1400 or more, the value
					// is clamped to 3 and num2 is 6.
					int num2 = 3 + Mathf.Clamp(Mathf.RoundToInt(num * 0.0025f), 0, 3);
					// The player ship sends on every call; other ships send on a 1 in num2 chance.
					bool flag4 = plshipInfoBase.GetIsPlayerShip() || UnityEngine.Random.Range(0, num2) == 0;
					if (flag4)
					{
						this.SendHeartbeatForShip(plshipInfoBase);
					}
				}
			}
		}
		// A level costs current level + 1 XP. Example: at level 3 with 5 XP, 4 XP is spent,
		// leaving 1 XP at level 4. At most one level is gained per call, so any surplus carries
		// over to later calls.
		bool flag5 = this.CurrentCrewXP >= this.m_CurrentCrewLevel + 1;
		if (flag5)
		{
			this.CurrentCrewXP -= this.m_CurrentCrewLevel + 1;
			this.m_CurrentCrewLevel++;
			base.photonView.RPC("OnCrewLevelUp", PhotonTargets.All, new object[]
			{
				this.m_CurrentCrewLevel
			});
			foreach (PLPlayer plplayer in this.AllPlayers)
			{
				// Only players with a class (class ID 0 or more) receive the two talent points.
				bool flag6 = plplayer != null && plplayer.GetClassID() >= 0;
				if (flag6)
				{
					plplayer.TalentPointsAvailable += 2;
				}
			}
		}
	}

	/// <summary>
	/// Flushes m_QueuedRPCCalls through photonView. It first copies the calls into a new list in
	/// their queued order, leaving out any call whose name, target and parameters (by
	/// QueuedRPCParametersAreEqual) match a call already kept, and then sends each kept call.
	/// </summary>
	private void SendQueuedRPCCalls()
	{
		List<QueuedRPCCall> list = new List<QueuedRPCCall>();
		foreach (QueuedRPCCall queuedRPCCall in this.m_QueuedRPCCalls)
		{
			// Only calls already kept with the same name are candidates for a duplicate. The first
			// call of each name is always kept.
			List<QueuedRPCCall> queuedRPCCallsFromListWithName = this.GetQueuedRPCCallsFromListWithName(list, queuedRPCCall.Name);
			bool flag = queuedRPCCallsFromListWithName.Count > 0;
			if (flag)
			{
				bool flag2 = false;
				foreach (QueuedRPCCall queuedRPCCall2 in queuedRPCCallsFromListWithName)
				{
					bool flag3 = queuedRPCCall != queuedRPCCall2 && queuedRPCCall.Target == queuedRPCCall2.Target && this.QueuedRPCParametersAreEqual(queuedRPCCall, queuedRPCCall2);
					if (flag3)
					{
						flag2 = true;
						break;
					}
				}
				bool flag4 = !flag2;
				if (flag4)
				{
					list.Add(queuedRPCCall);
				}
			}
			else
			{
				list.Add(queuedRPCCall);
			}
		}
		foreach (QueuedRPCCall queuedRPCCall3 in list)
		{
			// The parameter list is expanded into an object array of matching length, from zero up
			// to eight entries. Calls with more than eight parameters are not sent; Debug.Break is
			// called instead, which pauses the editor.
			int count = queuedRPCCall3.Parameters.Count;
			if (count != 0)
			{
				if (count == 1)
				{
					base.photonView.RPC(queuedRPCCall3.Name, queuedRPCCall3.Target, new object[]
					{
						queuedRPCCall3.Parameters[0]
					});
				}
				else if (count != 2)
				{
					if (count != 3)
					{
						if (count != 4)
						{
							if (count != 5)
							{
								if (count != 6)
								{
									if (count != 7)
									{
										if (count != 8)
										{
											UnityEngine.Debug.Break();
										}
										else
										{
											base.photonView.RPC(queuedRPCCall3.Name, queuedRPCCall3.Target, new object[]
											{
												queuedRPCCall3.Parameters[0],
												queuedRPCCall3.Parameters[1],
												queuedRPCCall3.Parameters[2],
												queuedRPCCall3.Parameters[3],
												queuedRPCCall3.Parameters[4],
												queuedRPCCall3.Parameters[5],
												queuedRPCCall3.Parameters[6],
												queuedRPCCall3.Parameters[7]
											});
										}
									}
									else
									{
										base.photonView.RPC(queuedRPCCall3.Name, queuedRPCCall3.Target, new object[]
										{
											queuedRPCCall3.Parameters[0],
											queuedRPCCall3.Parameters[1],
											queuedRPCCall3.Parameters[2],
											queuedRPCCall3.Parameters[3],
											queuedRPCCall3.Parameters[4],
											queuedRPCCall3.Parameters[5],
											queuedRPCCall3.Parameters[6]
										});
									}
								}
								else
								{
									base.photonView.RPC(queuedRPCCall3.Name, queuedRPCCall3.Target, new object[]
									{
										queuedRPCCall3.Parameters[0],
										queuedRPCCall3.Parameters[1],
										queuedRPCCall3.Parameters[2],
										queuedRPCCall3.Parameters[3],
										queuedRPCCall3.Parameters[4],
										queuedRPCCall3.Parameters[5]
									});
								}
							}
							else
							{
								base.photonView.RPC(queuedRPCCall3.Name, queuedRPCCall3.Target, new object[]
								{
									queuedRPCCall3.Parameters[0],
									queuedRPCCall3.Parameters[1],
									queuedRPCCall3.Parameters[2],
									queuedRPCCall3.Parameters[3],
									queuedRPCCall3.Parameters[4]
								});
							}
						}
						else
						{
							base.photonView.RPC(queuedRPCCall3.Name, queuedRPCCall3.Target, new object[]
							{
								queuedRPCCall3.Parameters[0],
								queuedRPCCall3.Parameters[1],
								queuedRPCCall3.Parameters[2],
								queuedRPCCall3.Parameters[3]
							});
						}
					}
					else
					{
						base.photonView.RPC(queuedRPCCall3.Name, queuedRPCCall3.Target, new object[]
						{
							queuedRPCCall3.Parameters[0],
							queuedRPCCall3.Parameters[1],
							queuedRPCCall3.Parameters[2]
						});
					}
				}
				else
				{
					base.photonView.RPC(queuedRPCCall3.Name, queuedRPCCall3.Target, new object[]
					{
						queuedRPCCall3.Parameters[0],
						queuedRPCCall3.Parameters[1]
					});
				}
			}
			else
			{
				base.photonView.RPC(queuedRPCCall3.Name, queuedRPCCall3.Target, new object[0]);
			}
		}
	}

	private bool QueuedRPCParametersAreEqual(QueuedRPCCall a, QueuedRPCCall b)
	{
		using (List<object>.Enumerator enumerator = a.Parameters.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				object objA = enumerator.Current;
				using (List<object>.Enumerator enumerator2 = b.Parameters.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						object objB = enumerator2.Current;
						bool flag = objA != objB;
						if (flag)
						{
							return false;
						}
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Returns a new list of the calls whose Name equals inName with ordinal string equality; the
	/// input list is not modified.
	/// </summary>
	private List<QueuedRPCCall> GetQueuedRPCCallsFromListWithName(List<QueuedRPCCall> inCalls, string inName)
	{
		List<QueuedRPCCall> list = new List<QueuedRPCCall>();
		foreach (QueuedRPCCall queuedRPCCall in inCalls)
		{
			bool flag = queuedRPCCall.Name == inName;
			if (flag)
			{
				list.Add(queuedRPCCall);
			}
		}
		return list;
	}

	/// <summary>
	/// Sets the firing flag on the ship's turret with the given ID; a missing ship or turret makes
	/// the call do nothing. The auto-turret handler below does the same through GetAutoTurretAtID.
	/// </summary>
	[PunRPC]
	public void UpdateTurretStatus(int inShipID, int TurretID, bool IsFiring)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		bool flag = shipFromID != null;
		if (flag)
		{
			PLTurret turretAtID = shipFromID.GetTurretAtID(TurretID);
			bool flag2 = turretAtID != null;
			if (flag2)
			{
				turretAtID.IsFiring = IsFiring;
			}
		}
	}

	[PunRPC]
	public void UpdateAutoTurretStatus(int inShipID, int TurretID, bool IsFiring)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (shipFromID != null)
		{
			PLTurret autoTurretAtID = shipFromID.GetAutoTurretAtID(TurretID);
			bool flag = autoTurretAtID != null;
			if (flag)
			{
				autoTurretAtID.IsFiring = IsFiring;
			}
		}
	}

	/// <summary>
	/// Sets the ship's warp charge stage from its integer value. On the master client, a human
	/// team-0 player other than the class-0 player who moves a player ship into prepping or paused
	/// triggers a notification to the class-0 player.
	/// </summary>
	[PunRPC]
	private void NetworkToggleWarpCharge(int inShipID, int inWarpCharge, PhotonMessageInfo pmi)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		bool flag = shipFromID != null;
		if (flag)
		{
			EWarpChargeStage ewarpChargeStage = (EWarpChargeStage)inWarpCharge;
			// The stage is compared before it is assigned below, so resending the current stage
			// raises no notification.
			bool flag2 = PhotonNetwork.isMasterClient && pmi != null && shipFromID.WarpChargeStage != ewarpChargeStage && shipFromID != null && shipFromID.GetIsPlayerShip();
			if (flag2)
			{
				PLPlayer playerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
				bool flag3 = playerForPhotonPlayer != null && playerForPhotonPlayer.TeamID == 0 && !playerForPhotonPlayer.IsBot;
				if (flag3)
				{
					PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
					bool flag4 = cachedFriendlyPlayerOfClass != null && playerForPhotonPlayer != cachedFriendlyPlayerOfClass;
					if (flag4)
					{
						switch (ewarpChargeStage)
						{
						case EWarpChargeStage.E_WCS_PREPPING:
							PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
							{
								"[PL] has started jump prep",
								playerForPhotonPlayer.GetPlayerID(),
								PLServer.Instance.GetEstimatedServerMs() + 6000,
								true
							});
							break;
						case EWarpChargeStage.E_WCS_PAUSED:
							PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
							{
								"[PL] has paused the jump prep",
								playerForPhotonPlayer.GetPlayerID(),
								PLServer.Instance.GetEstimatedServerMs() + 6000,
								true
							});
							break;
						}
					}
				}
			}
			shipFromID.WarpChargeStage = ewarpChargeStage;
		}
	}

	/// <summary>
	/// Runs the warp drive program with the given NetID on the ship; unknown IDs do nothing. After
	/// it runs, the master client notifies the class-0 player when another human team-0 player
	/// started the program on a player ship, and includes the program name.
	/// </summary>
	[PunRPC]
	private void ExecuteProgram(int inShipID, int inNetID, PhotonMessageInfo pmi)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		bool flag = shipFromID != null;
		if (flag)
		{
			PLWarpDriveProgram componentFromNetID = shipFromID.MyStats.GetComponentFromNetID<PLWarpDriveProgram>(inNetID);
			bool flag2 = componentFromNetID != null;
			if (flag2)
			{
				componentFromNetID.Execute();
				bool flag3 = PhotonNetwork.isMasterClient && pmi != null && shipFromID != null && shipFromID.GetIsPlayerShip();
				if (flag3)
				{
					PLPlayer playerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
					bool flag4 = playerForPhotonPlayer != null && playerForPhotonPlayer.TeamID == 0 && !playerForPhotonPlayer.IsBot;
					if (flag4)
					{
						PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
						bool flag5 = cachedFriendlyPlayerOfClass != null && playerForPhotonPlayer != cachedFriendlyPlayerOfClass;
						if (flag5)
						{
							PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
							{
								"[PL] has executed a program: " + componentFromNetID.Name,
								playerForPhotonPlayer.GetPlayerID(),
								PLServer.Instance.GetEstimatedServerMs() + 6000,
								true
							});
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Coroutine that sets a ship's warp travel distance to a target hub. The ship is looked up
	/// once, at the start.
	/// </summary>
	private IEnumerator DelayedSetWarpTravelDist(int inShipID, int HubID)
	{
		PLShipInfoBase ship = null;
		ship = PLEncounterManager.Instance.GetShipFromID(inShipID);
		bool flag = ship != null;
		if (flag)
		{
			PLSectorInfo sectorA = null;
			PLSectorInfo sectorB = null;
			// Polls every 0.2 seconds until both the current hub's sector and the target sector
			// exist in the galaxy's sector table; it keeps waiting for as long as either one is
			// missing.
			while (sectorA == null || sectorB == null)
			{
				bool flag2 = PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLServer.Instance.CurrentHubID);
				if (flag2)
				{
					sectorA = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.CurrentHubID];
				}
				bool flag3 = PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(HubID);
				if (flag3)
				{
					sectorB = PLGlobal.Instance.Galaxy.AllSectorInfos[HubID];
				}
				yield return new WaitForSeconds(0.2f);
			}
			// The straight-line distance between the two sector positions is the base for the
			// scaling below.
			float dist = (sectorB.Position - sectorA.Position).magnitude;
			PLShipInfo shipInfoNonBase = ship as PLShipInfo;
			// A recorded blind-warp start time, meaning any value other than int.MinValue, sets a
			// fixed distance of 0.1 whatever the sectors are.
			bool flag4 = shipInfoNonBase != null && shipInfoNonBase.LastBeginBlindWarpServerTime != int.MinValue;
			if (flag4)
			{
				ship.WarpTravelDist = 0.1f;
			}
			else
			{
				// Example: with a base distance of 10, the result is 1.5 when both sectors are on
				// the long-range warp network and 30 otherwise.
				bool flag5 = sectorA.IsPartOfLongRangeWarpNetwork && sectorB.IsPartOfLongRangeWarpNetwork;
				if (flag5)
				{
					ship.WarpTravelDist = dist * 0.15f;
				}
				else
				{
					ship.WarpTravelDist = dist * 3f;
				}
			}
		}
		yield break;
	}
}
