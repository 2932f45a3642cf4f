/*
 * Runs the network RPC handlers and server-side helpers for crew warnings, mission progress,
 * restoring the player ship from save data, starting players, ammo and class changes, turret
 * shots, fires, pawn item state and ship component syncing. Fires are made in two steps:
 * CreateFireAtSystem or CreateFireAtOffset picks a walkable pathfinding point and takes a new ID
 * from ServerFireIDCounter, then broadcasts a Client* RPC that builds the fire object on every
 * peer. Fire removal runs as a coroutine that waits for the ship and the fire to exist locally.
 * For component sync, a client's ClientReadyForShipComponents starts one
 * KeepSendingClientUpdatedInventory coroutine per player. A client whose inventory hash differs
 * asks the master to resend. Each pawn item RPC finds the player by ID, then the item by NetID
 * across all inventory lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using Photon;

public partial class PLServer : PLServerBase
{
    [PunRPC]
    public void AddCrewWarning(string inWarning, Color inColor, int inType, string inStrType)
    {
        // The on-screen warning is uppercased, while the ship log below keeps the original casing;
        // inType is cast straight to EWarningType, so senders must pass a valid enum value.
        PLInGameUI.Instance.CrewWarning_TimingInfos.Add(new CrewWarningTimingInfo(inWarning.ToUpper(), inColor, (EWarningType)inType));
        // inStrType is passed through as the log entry's type text.
        this.AddToShipLog(inStrType, inWarning, inColor, true, null, null, -1, 0);
    }

    [PunRPC]
    public void RegisterMissionProgress_Completed(int inMissionID)
    {
        PLGameProgressManager.Instance.OnMissionCompleted(inMissionID);
    }

	public void SpawnPlayerShipFromSaveData(SaveGameData inData)
	{
		// The ship is made with PhotonNetwork.Instantiate at the origin, so every client gets the
		// object; only the prefab name depends on the saved ship type.
		string prefabNameForShipType = PLPersistantEncounterInstance.GetPrefabNameForShipType((EShipType)inData.PS_ShipType);
		object obj = PhotonNetwork.Instantiate("NetworkPrefabs/" + prefabNameForShipType, new Vector3(0f, 0f, 0f), Quaternion.identity, 0, null);
		GameObject gameObject = obj as GameObject;
		PLEncounterManager.Instance.PlayerShip = gameObject.GetComponent<PLShipInfo>();
		// Post-increment: the ship gets the counter's current value and the counter moves on for
		// the next space target.
		PLEncounterManager.Instance.PlayerShip.SetShipID(PLServer.ServerSpaceTargetIDCounter++);
		PLEncounterManager.Instance.PlayerShip.TeamID = 0;
		PLServer.Instance.CrewFactionID = inData.CrewFactionID;
		PLServer.Instance.PlayerCrew_BiscuitsSold = inData.PS_BiscuitsSold;
		PLServer.Instance.PlayerCrew_BiscuitsSold_WhenContestEnded = inData.PS_BiscuitsSold_WhenContestEnded;
		PLServer.Instance.PlayerCrew_WonFBContest = inData.PS_BiscuitsSold_WonFBContest;
		PLServer.Instance.BiscuitBombAvailable = inData.PS_BBAvailable;
		PLServer.Instance.IsCrewRepRevealed = inData.PlayerShipIsRevealed;
		PLNetworkManager.Instance.SelectedShipTypeID = inData.SelectedShipTypeID;
		PLServer.Instance.LongRangeCommsDisabled = inData.LongRangeCommsDisabled;
		PLEncounterManager.Instance.PlayerShip.IsFlagged = inData.PlayerShipIsFlagged;
		this.RepLevels = inData.FactionRepInfo;
		this.BiscuitContestIsOver = inData.BiscuitContestIsOver;
		PLEncounterManager.Instance.PlayerShip.ShipName = inData.PS_ShipName;
		// Turning default components off before SetupShipStats keeps the stock loadout from being
		// added, so the loop below rebuilds the ship only from the saved hashes.
		PLEncounterManager.Instance.PlayerShip.ShouldCreateDefaultComponents = false;
		PLEncounterManager.Instance.PlayerShip.SetupShipStats(false, false);
		PLEncounterManager.Instance.PlayerShip.ReadAdditionalDataFromSaveIO(inData.PS_AdditionalShipData);
		// PS_ComponentHash, PS_ComponentSortID and PS_SubTypeData are parallel lists read with the
		// same index, so the other two must be at least as long as the hash list.
		for (int i = 0; i < inData.PS_ComponentHash.Count; i++)
		{
			PLShipComponent plshipComponent = PLShipComponent.CreateShipComponentFromHash((int)inData.PS_ComponentHash[i]);
			// Hashes that yield no component are skipped, and so are virus components, so a loaded
			// ship never starts with viruses.
			if (plshipComponent != null && plshipComponent.ActualSlotType != ESlotType.E_COMP_VIRUS)
			{
				plshipComponent.SortID = inData.PS_ComponentSortID[i];
				plshipComponent.SubTypeData = inData.PS_SubTypeData[i];
				PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(plshipComponent, -1, plshipComponent.VisualSlotType);
			}
		}
		// Saves with SaveVerID below 35 get a normal sensor dish and cloaking system, but only in
		// slots that can hold items and are still empty; for example, a version 34 save with an
		// empty sensor slot of MaxItems 1 gains one dish.
		if (inData.SaveVerID < 35)
		{
			PLSlot slot = PLEncounterManager.Instance.PlayerShip.MyStats.GetSlot(ESlotType.E_COMP_SENSORDISH);
			if (slot != null && slot.MaxItems > 0 && slot.Count == 0)
			{
				PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(new PLSensorDish(ESensorDishType.E_NORMAL, 0), -1, ESlotType.E_COMP_SENSORDISH);
			}
			PLSlot slot2 = PLEncounterManager.Instance.PlayerShip.MyStats.GetSlot(ESlotType.E_COMP_CLOAKING_SYS);
			if (slot2 != null && slot2.MaxItems > 0 && slot2.Count == 0)
			{
				PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(new PLCloakingSystem(ECloakingSystemType.E_NORMAL, 0), -1, ESlotType.E_COMP_CLOAKING_SYS);
			}
		}
		// Dropped items get fresh IDs from droppedPlayerItemIDCounter, not saved ones; with the
		// counter at 5 and three items, they get IDs 5, 6 and 7 and the counter ends at 8.
		for (int j = 0; j < inData.PS_DroppedItems.Count; j++)
		{
			uint itemHash = inData.PS_DroppedItems[j].ItemHash;
			Vector3 position = inData.PS_DroppedItems[j].Position;
			PLServer instance = PLServer.Instance;
			int droppedItemID = instance.droppedPlayerItemIDCounter;
			instance.droppedPlayerItemIDCounter = droppedItemID + 1;
			PLPlayerDroppedItem plplayerDroppedItem = new PLPlayerDroppedItem(itemHash, position, droppedItemID);
			PLEncounterManager.Instance.PlayerShip.AllPlayerDroppedItems.Add(plplayerDroppedItem);
		}
		PLEncounterManager.Instance.PlayerShip.NumberOfFuelCapsules = inData.PS_Fuel;
		PLEncounterManager.Instance.PlayerShip.ReactorCoolantLevelPercent = inData.PS_CoolantLevel;
		// Saved hull points are applied only if a hull component exists after the component loop.
		PLHull shipComponent = PLEncounterManager.Instance.PlayerShip.MyStats.GetShipComponent<PLHull>(ESlotType.E_COMP_HULL, false);
		if (shipComponent != null)
		{
			shipComponent.Current = inData.PS_Hull;
		}
		PLEncounterManager.Instance.PlayerShip.FBCrateSupply = inData.PS_FBCrateSupply;
		Debug.Log("SpawnPlayerShip");
	}

    [PunRPC]
    public void StartPlayer(int inID)
    {
        // An unknown ID starts no player, but the game is still marked as started.
        PLPlayer playerAtID = GetPlayerAtID(inID);
        if (playerAtID != null)
        {
            playerAtID.SetHasStarted(true);
        }
        GameHasStarted = true;

    }

    [PunRPC]
    public void ServerCaptainStartGame(int inPlayerID)
    {
        // StartPlayer is called as a plain method here, not sent as an RPC, so it takes effect
        // only on the peer running this handler.
        PLServer.Instance.GameHasStarted = true;
        this.StartPlayer(inPlayerID);
    }

    [PunRPC]
	public void RemoveAmmoSupply(int inShipID, int inAmmoSupplyID, float amt, int playerIdTakingAmmo)
	{
		PLShipInfo plshipInfo = null;
		plshipInfo = (PLEncounterManager.Instance.GetShipFromID(inShipID) as PLShipInfo);
		// The index is bounds-checked against MyAmmoRefills, and every peer that gets the RPC
		// subtracts the same amount from the supply.
		if (plshipInfo != null && plshipInfo.MyAmmoRefills.Length > inAmmoSupplyID && inAmmoSupplyID >= 0)
		{
			plshipInfo.MyAmmoRefills[inAmmoSupplyID].SupplyAmount -= amt;
			// Only the master keeps the per-player total taken since warp; for example, two takes
			// of 5 by one player leave 10 in the map.
			if (PhotonNetwork.isMasterClient)
			{
				if (!this.m_PlayerIDToAmmoTakenSinceWarpMap.ContainsKey(playerIdTakingAmmo))
				{
					this.m_PlayerIDToAmmoTakenSinceWarpMap.Add(playerIdTakingAmmo, 0f);
				}
				this.m_PlayerIDToAmmoTakenSinceWarpMap[playerIdTakingAmmo] += amt;
			}
		}
	}

    [PunRPC]
	private void SetPlayerAsClassID(int playerID, int classID)
    {
        // A class is refused if any other team-0 player already holds it, so each crew class has
        // at most one holder; re-picking your own class passes, because the player is excluded
        // from the check.
        PLPlayer playerAtID = GetPlayerAtID(playerID);
        if (playerAtID != null)
        {
            bool flag = false;
            foreach (PLPlayer player in AllPlayers)
            {
                if (player != null && player.TeamID == 0 && classID == player.GetClassID() && player != playerAtID)
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                playerAtID.SetClassID(classID);
                // The change message is sent only when the class was actually set.
                ClassChangeMessage(playerAtID.GetPlayerName(false), classID);
            }
        }
    }

    [PunRPC]
    private void TurretFire(int inShipID, int turretID, int projID, Vector3 randomOffset)
    {
        PLShipInfoBase plshipInfoBase = null;
        plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
        if (plshipInfoBase != null)
        {
            PLTurret turretAtID = plshipInfoBase.GetTurretAtID(turretID);
            if (turretAtID != null)
            {
                // The direction is the turret joint's forward vector plus the sender's random
                // offset, then normalized, so every peer fires along the same spread.
                turretAtID.Fire(projID, (turretAtID.TurretInstance.RefJoint.forward + randomOffset).normalized);
                // Only the peer whose local player controls this turret counts the shot toward
                // game progress.
                if (plshipInfoBase.GetCurrentTurretControllerPlayerID(turretID) == PLNetworkManager.Instance.LocalPlayerID)
                {
                    PLGameProgressManager.Instance.OnFiredTurretShot();
                }
            }
        }
    }

    [PunRPC]
    private void AutoTurretFire(int inShipID, int turretID, int projID, Vector3 randomOffset)
    {
        PLShipInfoBase plshipInfoBase = null;
        plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
        if (plshipInfoBase != null)
        {
            PLTurret autoTurretAtID = plshipInfoBase.GetAutoTurretAtID(turretID);
            if (autoTurretAtID != null)
            {
                // Same as TurretFire, but for auto turrets, and no progress is recorded.
                autoTurretAtID.Fire(projID, (autoTurretAtID.TurretInstance.RefJoint.forward + randomOffset).normalized);
            }
        }
    }

	public void CreateFireAtSystem(PLMainSystem inSys)
	{
		// Fire is started only for a system with an ID that is not already burning, has an
		// instance with a fire spawn point, and is on a ship whose info is not the base type.
		if (inSys.SystemID != -1 && !inSys.IsOnFire() && inSys.MyInstance != null && inSys != null && !inSys.IsOnFire() && !inSys.MyShipInfo.IsShipInfoBase && inSys.MyInstance != null && inSys.MyInstance.FireSpawnLoc != null)
		{
			// Looks up the pathfinding entity that covers this ship's TLI at the spawn point; if
			// there is none, no fire is made.
			PLPathfinderGraphEntity pgeforTLIAndPosition = PLPathfinder.GetInstance().GetPGEforTLIAndPosition(inSys.MyShipInfo.MyTLI, inSys.MyInstance.FireSpawnLoc.position);
			if (pgeforTLIAndPosition != null)
			{
				// The search is limited to walkable nodes in the entity's largest area, so the
				// fire lands where crew pathing can reach it.
				NNConstraint nnconstraint = new NNConstraint();
				nnconstraint.area = (int)pgeforTLIAndPosition.LargestAreaIndex;
				nnconstraint.constrainArea = true;
				nnconstraint.walkable = true;
				nnconstraint.constrainWalkability = true;
				NNInfo nearest = pgeforTLIAndPosition.Graph.GetNearest(inSys.MyInstance.FireSpawnLoc.position, nnconstraint);
				if (nearest.node != null)
				{
					// Sent to All, including this peer, so the fire object is made only through
					// ClientCreateFireAtSystem; the post-increment gives each fire a fresh ID.
					base.photonView.RPC("ClientCreateFireAtSystem", PhotonTargets.All, new object[]
					{
						inSys.MyShipInfo.ShipID,
						inSys.SystemID,
						this.ServerFireIDCounter++,
						nearest.clampedPosition
					});
				}
			}
		}
	}

	public void CreateFireAtOffset(PLFire inFire, Vector3 inOffset)
	{
		if (inFire != null)
		{
			PLPathfinderGraphEntity pgeforTLIAndPosition = PLPathfinder.GetInstance().GetPGEforTLIAndPosition(inFire.MyShip.MyTLI, inFire.transform.position);
			NNConstraint nnconstraint = new NNConstraint();
			nnconstraint.area = (int)pgeforTLIAndPosition.LargestAreaIndex;
			nnconstraint.constrainArea = true;
			nnconstraint.walkable = true;
			nnconstraint.constrainWalkability = true;
			// Limits the nearest-node search to this entity's graph; a graph index of 3 gives mask
			// 1 << 3 = 8.
			nnconstraint.graphMask = 1 << pgeforTLIAndPosition.GetGraphIndex();
			NNInfo nearest = pgeforTLIAndPosition.Graph.GetNearest(inFire.transform.position + inOffset, nnconstraint);
			if (nearest.node != null)
			{
				// Spreading is dropped if any existing fire on the ship is within 1 unit of the
				// chosen point (squared distance below 1), which keeps fires from stacking.
				foreach (PLFire plfire in inFire.MyShip.AllFires.Values)
				{
					if (plfire != null && (Vector3.SqrMagnitude(nearest.clampedPosition - plfire.transform.position) < 1f))
					{
						return;
					}
				}
				// The offset is worked out again from the clamped node position, so clients place
				// the new fire on the walkable point rather than at the raw requested offset.
				Vector3 inOffset2 = nearest.clampedPosition - inFire.transform.position;
				// The parent fire's ID is sent so each client can place the new fire relative to
				// it and mark it as spread.
				base.photonView.RPC("ClientCreateFireAtOffset", PhotonTargets.All, new object[]
				{
					inFire.MyShip.ShipID,
					inFire.FireID,
					this.ServerFireIDCounter++,
					inOffset2
				});
			}
		}
	}

    [PunRPC]
    private void ShipScreenSpark(int inShipID, int inScreenID, float recentDamage)
    {
        PLShipInfo plshipInfo = null;
        plshipInfo = (PLEncounterManager.Instance.GetShipFromID(inShipID) as PLShipInfo);
        if (plshipInfo != null && plshipInfo.MyScreenBase != null)
        {
            // Every screen whose target ID matches sparks, not just the first match.
            foreach (PLUIScreen plUIScreen in plshipInfo.MyScreenBase.AllScreens)
            {
                if (plUIScreen != null && inScreenID == plUIScreen.GetTargetScreenID())
                {
                    plUIScreen.Spark(recentDamage);
                }
            }
        }
    }

    [PunRPC]
    private void ClientCreateFireAtSystem(int inShipID, int inID, int inFireID, Vector3 inPos)
    {
        PLShipInfo plshipInfo = null;
        plshipInfo = (PLEncounterManager.Instance.GetShipFromID(inShipID) as PLShipInfo);
        if (plshipInfo != null)
        {
            PLMainSystem systemFromID = plshipInfo.GetSystemFromID(inID);
            // Each peer checks the conditions again against its own state before making the fire.
            if (systemFromID != null && !systemFromID.IsOnFire() && !plshipInfo.IsShipInfoBase && systemFromID.MyInstance != null && systemFromID.MyInstance.FireSpawnLoc != null)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.FireObject, inPos, Quaternion.identity);
                gameObject.GetComponent<PLFire>().InitFire(plshipInfo, inFireID);
                // The fire is parented beside the system instance, under the same parent, so it
                // moves with that part of the ship.
                gameObject.transform.parent = systemFromID.MyInstance._transform.parent;
                // Storing the fire on the system links it to that system, and OnFire is set to
                // true.
                systemFromID.MyFire = gameObject.GetComponent<PLFire>();
                systemFromID.OnFire = true;
            }
        }
    }

    [PunRPC]
    private void ClientCreateFireAtLoc(int inShipID, Vector3 pos, int inFireID)
    {
        PLShipInfo plshipInfo = null;
        plshipInfo = (PLEncounterManager.Instance.GetShipFromID(inShipID) as PLShipInfo);
        if (plshipInfo != null)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.FireObject, pos, Quaternion.identity);
            gameObject.GetComponent<PLFire>().InitFire(plshipInfo, inFireID);
            // Fires at an arbitrary location are tied to no system and are parented under the
            // ship's InteriorDynamic object.
            gameObject.transform.parent = plshipInfo.InteriorDynamic.transform;
        }
    }

    [PunRPC]
    private void ClientCreateFireAtLoc_WithIntensity(int inShipID, Vector3 pos, int inFireID, float inIntensity)
    {
        PLShipInfo plshipInfo = null;
        plshipInfo = (PLEncounterManager.Instance.GetShipFromID(inShipID) as PLShipInfo);
        if (plshipInfo != null)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.FireObject, pos, Quaternion.identity);
            gameObject.GetComponent<PLFire>().InitFire(plshipInfo, inFireID);
            // Intensity is set after InitFire, so the sent value is the one left on the fire.
            gameObject.GetComponent<PLFire>().Intensity = inIntensity;
            gameObject.transform.parent = plshipInfo.InteriorDynamic.transform;
        }
    }

    [PunRPC]
    private void RemoveFireWithID(int inShipID, int inFireID)
    {
        // Removal is deferred to a coroutine because the ship or fire may not exist on this peer
        // yet when the RPC arrives.
        base.StartCoroutine(this.SafeRemoveFireWithID(inShipID, inFireID));
    }

    private IEnumerator SafeRemoveFireWithID(int inShipID, int inFireID)
    {
        // One shared 20-second budget covers both waits below, checked once a second; if the ship
        // shows up after 5 seconds, the fire has up to 15 more.
        int seconds = 0;
        PLShipInfo ship = null;
        ship = (PLShipInfo)PLEncounterManager.Instance.GetShipFromID(inShipID);
        while (ship == null && seconds < 20)
        {
            yield return new WaitForSeconds(1f);
            seconds++;
            ship = (PLShipInfo)PLEncounterManager.Instance.GetShipFromID(inShipID);
        }
        while (ship != null && !ship.AllFires.ContainsKey(inFireID) && seconds < 20)
        {
            yield return new WaitForSeconds(1f);
            seconds++;
        }
        // If the ship or fire never appears within the budget, nothing is removed.
        if (ship != null && ship.AllFires.ContainsKey(inFireID))
        {
            PLFire fire = ship.AllFires[inFireID];
            // The fire is taken out of AllFires before its object is destroyed, so lookups stop
            // finding it right away.
            ship.AllFires.Remove(inFireID);
            UnityEngine.Object.Destroy(fire.gameObject);
        }

    }

    [PunRPC]
    private void PlayerChangeActivePawnItem(int inPlayerID, int inEquipID)
    {
        foreach (PLPlayer plplayer in this.AllPlayers)
        {
            if (plplayer != null && plplayer.GetPlayerID() == inPlayerID)
            {
                // The equip sound plays and the ID is written only when the active item really
                // changes, and the sound also needs a pawn.
                if (plplayer.MyInventory.ActiveItemEquipID != inEquipID)
                {
                    if (plplayer.GetPawn() != null)
                    {
                        PLMusic.PostEvent("play_player_item_equip", plplayer.GetPawn().gameObject);
                    }
                    plplayer.MyInventory.ActiveItemEquipID = inEquipID;
                }
                // Stops at the first player with the matching ID.
                break;
            }
        }
    }

    [PunRPC]
    private void FireGun_ChangeStatus(int inPlayerID, int inNetID, bool isPuttingOutFire)
    {
        foreach (PLPlayer plplayer in this.AllPlayers)
        {
            if (plplayer != null && plplayer.GetPlayerID() == inPlayerID)
            {
                // Each of the player's inventory lists is searched for the item with the sent
                // NetID.
                foreach (List<PLPawnItem> list in plplayer.MyInventory.GetAllItems(false))
                {
                    foreach (PLPawnItem plpawnItem in list)
                    {
                        if (plpawnItem.NetID == inNetID)
                        {
                            PLPawnItem_FireGun plpawnItem_FireGun = plpawnItem as PLPawnItem_FireGun;
                            // The flag is written only if the item is a fire gun and its state
                            // differs.
                            if (plpawnItem_FireGun != null && plpawnItem_FireGun.IsPuttingOutFire != isPuttingOutFire)
                            {
                                plpawnItem_FireGun.IsPuttingOutFire = isPuttingOutFire;
                            }
                        }
                    }
                }
            }
        }
    }

    [PunRPC]
    private void RepairGun_ChangeStatus(int inPlayerID, int inNetID, bool isRepairingSystem)
    {
        foreach (PLPlayer plplayer in this.AllPlayers)
        {
            if (plplayer != null && plplayer.GetPlayerID() == inPlayerID)
            {
                foreach (List<PLPawnItem> list in plplayer.MyInventory.GetAllItems(false))
                {
                    foreach (PLPawnItem plpawnItem in list)
                    {
                        if (plpawnItem.NetID == inNetID)
                        {
                            PLPawnItem_RepairGun plpawnItem_RepairGun = plpawnItem as PLPawnItem_RepairGun;
                            if (plpawnItem_RepairGun != null)
                            {
                                // Unlike the fire gun handler, the repair flag is written whenever
                                // the item is a repair gun, whether or not it changed.
                                plpawnItem_RepairGun.IsRepairingSystem = isRepairingSystem;
                            }
                        }
                    }
                }
            }
        }
    }

    [PunRPC]
    private void PhasePistol_FireShot(int inPlayerID, int inNetID, Vector3 aimAtPointPawnParentLocal, Vector3 destNormal, int inBoltID)
    {
        foreach (PLPlayer plplayer in this.AllPlayers)
        {
            if (plplayer != null && plplayer.GetPlayerID() == inPlayerID)
            {
                foreach (List<PLPawnItem> list in plplayer.MyInventory.GetAllItems(false))
                {
                    foreach (PLPawnItem plpawnItem in list)
                    {
                        if (plpawnItem.NetID == inNetID)
                        {
                            PLPawnItem_PhasePistol plpawnItem_PhasePistol = plpawnItem as PLPawnItem_PhasePistol;
                            // A shot is fired only when the player has a pawn.
                            if (plpawnItem_PhasePistol != null && plplayer.GetPawn() != null)
                            {
                                Vector3 destLoc = Vector3.zero;
                                // The received point is passed on unchanged as the shot
                                // destination; the bolt ID comes from the sender, so all peers use
                                // the same one.
                                destLoc = aimAtPointPawnParentLocal;
                                plpawnItem_PhasePistol.FireShot(destLoc, destNormal, inBoltID, null);
                            }
                        }
                    }
                }
            }
        }
    }

    [PunRPC]
    private void PulseGrenade_FireShot(int inPlayerID, int inNetID)
    {
        foreach (PLPlayer plplayer in this.AllPlayers)
        {
            if (plplayer != null && plplayer.GetPlayerID() == inPlayerID)
            {
                foreach (List<PLPawnItem> list in plplayer.MyInventory.GetAllItems(false))
                {
                    foreach (PLPawnItem plpawnItem in list)
                    {
                        if (plpawnItem.NetID == inNetID)
                        {
                            PLPawnItem_PulseGrenade plpawnItem_PulseGrenade = plpawnItem as PLPawnItem_PulseGrenade;
                            // As with the phase pistol, the grenade fires only if the player has a
                            // pawn.
                            if (plpawnItem_PulseGrenade != null && plplayer.GetPawn() != null)
                            {
                                plpawnItem_PulseGrenade.FireShot();
                            }
                        }
                    }
                }
            }
        }
    }

    [PunRPC]
    private void ClientCreateFireAtOffset(int inShipID, int inParentFireID, int inFireID, Vector3 offset)
    {
        PLShipInfo plshipInfo = null;
        plshipInfo = (PLShipInfo)PLEncounterManager.Instance.GetShipFromID(inShipID);
        // The parent fire must already exist here, because the new fire's position is relative to
        // it.
        if (plshipInfo != null && plshipInfo.AllFires.ContainsKey(inParentFireID))
        {
            PLFire plfire = plshipInfo.AllFires[inParentFireID];
            // HasSpread lets each fire spread at most once on each peer; a repeat request for the
            // same parent is ignored.
            if (plfire != null && !plfire.HasSpread)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.FireObject, plfire.transform.position + offset, base.transform.rotation);
                // The new fire shares the parent's transform parent, so both move together.
                gameObject.transform.parent = plfire.transform.parent;
                gameObject.GetComponent<PLFire>().InitFire(plshipInfo, inFireID);
                plfire.HasSpread = true;
            }
        }
    }

    [PunRPC]
    private void ClientOnShipStatsUpdated(int inShipID)
    {
        PLShipInfoBase plshipInfoBase = null;
        plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
        if (plshipInfoBase != null && plshipInfoBase.MyStats != null)
        {
            // Only sets the flag on the ship's stats; nothing else is done here.
            plshipInfoBase.MyStats.HasUpdatedComponents = true;
        }
    }

    [PunRPC]
    private void ClientCheckInventoryHash(int inShipID, string inUniqueHash)
    {
        PLShipInfoBase plshipInfoBase = null;
        plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
        // On a mismatch between the local hash and the sent one, this client asks the master for a
        // full resend.
        if (plshipInfoBase != null && plshipInfoBase.MyStats != null && plshipInfoBase.MyStats.GetInventoryHash() != inUniqueHash)
        {
            base.photonView.RPC("ServerClientHasOutdatedInventory", PhotonTargets.MasterClient, new object[]
            {
                inShipID
            });
        }
    }

    /// <summary>
    /// A client whose inventory hash differs gets every synced component of the ship again.
    /// </summary>
    [PunRPC]
    private void ServerClientHasOutdatedInventory(int inShipID, PhotonMessageInfo pmi)
    {
        PLShipInfoBase plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
        // Only the master answers, even if the RPC reaches other peers.
        if (PhotonNetwork.isMasterClient && plshipInfoBase != null && plshipInfoBase.MyStats != null)
        {
            foreach (PLShipComponent plshipComponent in plshipInfoBase.MyStats.AllComponents)
            {
                // Components with no NetID and virus components are never sent.
                if (plshipComponent != null && plshipComponent.NetID != -1 && plshipComponent.ActualSlotType != ESlotType.E_COMP_VIRUS)
                {
                    // The reply goes only to the requesting client, found through the message
                    // sender.
                    base.photonView.RPC("ClientGetUpdatedComponent", pmi.sender, new object[] { inShipID, (int)plshipComponent.getHash(), plshipComponent.NetID, plshipComponent.SortID });
                }
            }
        }
    }

    [PunRPC]
    private void ServerRepairHull(int inShipID, int amount, int cost)
    {
        // Negative amounts or costs are rejected, and the crew must have enough credits.
        if (cost >= 0 && amount >= 0 && PLServer.Instance.CurrentCrewCredits >= cost)
        {
            // Credits are deducted on this peer before the repair is broadcast.
            PLServer.Instance.CurrentCrewCredits -= cost;
            base.photonView.RPC("ClientRepairHull", PhotonTargets.Others, new object[]
            {
                inShipID,
                amount,
                cost
            });
            // Others excludes this peer, so the repair is also applied here by a direct call.
            this.ClientRepairHull(inShipID, amount, cost);
        }
    }

    [PunRPC]
    private void ClientRepairHull(int inShipID, int amount, int cost)
    {
        PLShipInfoBase plshipInfoBase = null;
        plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
        if (plshipInfoBase != null)
        {
            List<PLShipComponent> componentsOfType = plshipInfoBase.MyStats.GetComponentsOfType(ESlotType.E_COMP_HULL, false);
            // The amount is shared across equipped hulls in list order; each hull uses what it is
            // missing and passes the rest on.
            int remaining = amount;
            foreach (PLShipComponent plshipComponent in componentsOfType)
            {
                if (plshipComponent.IsEquipped)
                {
                    PLHull plhull = plshipComponent as PLHull;
                    if (plhull != null)
                    {
                        // The effective max is Max times LevelMultiplier(0.2f, 1f); with Max 1000
                        // and a multiplier of 1.2 that is 1200.
                        int maxHull = (int)((float)plhull.Max * plhull.LevelMultiplier(0.2f, 1f));
                        int missing = maxHull - (int)plhull.Current;
                        // Example: current 1150.5 is truncated to 1150, so missing is 50; with
                        // amount 80 it repairs 50 and leaves 30 for the next hull.
                        int repairAmount = Mathf.Min(missing, remaining);
                        remaining -= repairAmount;
                        plhull.Current += repairAmount;
                        // Continuing the example, 1200.5 rounds up to 1201, and the clamp below
                        // brings it back to 1200.
                        plhull.Current = Mathf.Ceil(plhull.Current);
                        plhull.Current = Mathf.Clamp(plhull.Current, 0f, maxHull);
                    }
                }
            }
        }
    }

    [PunRPC]
    private void ServerSendClientCurrentSectorID(PhotonMessageInfo pmi)
    {
        // Replies only to the client that asked, with this peer's current hub ID.
        base.photonView.RPC("ClientGetCurrentSectorID", pmi.sender, new object[]
        {
            this.GetCurrentHubID()
        });
    }

    [PunRPC]
    private void ClientGetCurrentSectorID(int inID, PhotonMessageInfo pmi)
    {
        // The ID is applied only if it came from the master or from this peer itself, or if this
        // peer is the master; anything else is logged and ignored.
        if ((pmi != null && pmi.sender != null && (pmi.sender.isMasterClient || pmi.sender.isLocal)) || PhotonNetwork.isMasterClient)
        {
            this.SetCurrentHubID(inID);
        }
        else
        {
            Debug.Log("ClientGetCurrentSectorID blocked!");
        }
    }

	/// <summary>
	/// Holds the players with a running update coroutine; ClientReadyForShipComponents adds them
	/// and the coroutine removes them when it ends, so each player has at most one.
	/// </summary>
	private HashSet<PLPlayer> m_PlayersReceivingComponentUpdates = new HashSet<PLPlayer>();

	private IEnumerator KeepSendingClientUpdatedInventory(PLPlayer inPlayer)
	{
		// Waits one second before the first pass.
		yield return new WaitForSeconds(1f);
		int componentCount = 0;
		// Last send time per ship ID and component NetID; it is local to this coroutine, so each
		// player has their own record.
		Dictionary<int, Dictionary<int, float>> netIDToLastUpdatedTime = new Dictionary<int, Dictionary<int, float>>();
		Dictionary<int, bool> hasSentInitialUpdate = new Dictionary<int, bool>();
		// Loops until play stops or the player reference becomes null.
		while (Application.isPlaying && inPlayer != null)
		{
			// Ships and components are copied into lists because the loop yields and the source
			// collections may change in the meantime.
			List<PLShipInfoBase> cachedShips = new List<PLShipInfoBase>(PLEncounterManager.Instance.AllShips.Values);
			foreach (PLShipInfoBase inShip in cachedShips)
			{
				// Skips the master's own player and ships this player has not yet marked as ready.
				if (inShip != null && inShip.ShipID != -1 && inPlayer.GetPhotonPlayer() != null && !inPlayer.GetPhotonPlayer().isMasterClient && inPlayer.ReadyForShipComponentUpdates.ContainsKey(inShip.ShipID) && inPlayer.ReadyForShipComponentUpdates[inShip.ShipID])
				{
					List<PLShipComponent> cachedComponents = new List<PLShipComponent>(inShip.MyStats.AllComponents);
					foreach (PLShipComponent plshipComponent in cachedComponents)
					{
						// Components need a NetID and a TickCount above 10 before they are sent.
						if (plshipComponent != null && plshipComponent.NetID != -1 && plshipComponent.TickCount > 10)
						{
							float lastSendTime = float.MinValue;
							if (netIDToLastUpdatedTime.ContainsKey(inShip.ShipID) && netIDToLastUpdatedTime[inShip.ShipID].ContainsKey(plshipComponent.NetID))
							{
								lastSendTime = netIDToLastUpdatedTime[inShip.ShipID][plshipComponent.NetID];
							}
							// A component is sent if its server update time is newer than the last
							// send or it was never sent, and otherwise at random about once in 80
							// checks (Random.Range(0, 80) gives 0 to 79); virus components are
							// never sent.
							if (plshipComponent.ActualSlotType != ESlotType.E_COMP_VIRUS && ((plshipComponent.ServerComponentUpdateTime - lastSendTime > 0f || lastSendTime == float.MinValue) || UnityEngine.Random.Range(0, 80) == 0))
							{
								base.photonView.RPC("ClientGetUpdatedComponent", inPlayer.GetPhotonPlayer(), new object[]
								{
									inShip.ShipID,
									(int)plshipComponent.getHash(),
									plshipComponent.NetID,
									plshipComponent.SortID
								});
								if (!netIDToLastUpdatedTime.ContainsKey(inShip.ShipID))
								{
									netIDToLastUpdatedTime[inShip.ShipID] = new Dictionary<int, float>();
								}
								netIDToLastUpdatedTime[inShip.ShipID][plshipComponent.NetID] = Time.time;
								componentCount++;
								// After every ninth send the coroutine pauses 0.4 seconds plus the
								// network Instability value, to spread out the traffic.
								if (componentCount > 8)
								{
									componentCount = 0;
									yield return new WaitForSeconds(0.4f + PLNetworkManager.Instance.Instability);
								}
							}
						}
					}
					// After a ship's first full pass, ClientOnShipStatsUpdated is sent once per
					// ship for the life of this coroutine.
					if (!hasSentInitialUpdate.ContainsKey(inShip.ShipID))
					{
						hasSentInitialUpdate[inShip.ShipID] = true;
						base.photonView.RPC("ClientOnShipStatsUpdated", inPlayer.GetPhotonPlayer(), new object[]
						{
							inShip.ShipID
						});
					}
				}
			}
			// Pauses 0.2 seconds between full passes over all ships.
			yield return new WaitForSeconds(0.2f);
		}
		this.m_PlayersReceivingComponentUpdates.Remove(inPlayer);
		yield break;
	}

    [PunRPC]
    public void ClientReadyForShipComponents(int inPlayerID, int inShipID)
    {
        PLPlayer playerAtID = GetPlayerAtID(inPlayerID);
        if (playerAtID != null)
        {
            // Marks this one ship as ready; the coroutine sends components only for ships marked
            // this way.
            playerAtID.ReadyForShipComponentUpdates[inShipID] = true;
            // HashSet.Add returns false if the player is already present, so a second ready
            // message does not start a second coroutine.
            if (this.m_PlayersReceivingComponentUpdates.Add(playerAtID))
            {
                base.StartCoroutine(this.KeepSendingClientUpdatedInventory(playerAtID));
            }
        }
    }

    [PunRPC]
    public void ResetItemSortID(int inShipID, int inNetID)
    {
        PLShipInfoBase plshipInfoBase = null;
        plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
        if (plshipInfoBase != null && plshipInfoBase.MyStats != null && plshipInfoBase.MyStats.ComponentIDMap != null && plshipInfoBase.MyStats.ComponentIDMap.ContainsKey(inNetID))
        {
            // Setting SortID to -1 before ReSortItem makes the component be sorted again within
            // its own slot type.
            plshipInfoBase.MyStats.ComponentIDMap[inNetID].SortID = -1;
            plshipInfoBase.MyStats.ReSortItem(plshipInfoBase.MyStats.ComponentIDMap[inNetID], plshipInfoBase.MyStats.ComponentIDMap[inNetID].SlotType);
        }
    }
}
