/*
 * Server-side and client-side network handlers for ship components, the starmap, and per-frame
 * transform sync. Captain RPCs change component slots, sort IDs and visual slots, then re-sort the
 * item and stamp ServerComponentUpdateTime. Client RPCs apply component replacements, moves and
 * removals pushed from elsewhere. A starmap coroutine streams sector data to a joining client,
 * nearest sectors first, with throttling. The unreliable Send methods pack state into byte-keyed
 * Hashtables tagged with GetEstimatedServerMs, and each matching Handle method drops any packet
 * whose server time is not newer than the last one stored for that ship, turret or grenade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public partial class PLServer : PLServerBase
{
    /// <summary>
    /// Moves component A into a slot. If inCompBNetID is -1 the target is empty: A takes
    /// inToSlotType and inToSlotID. Otherwise A and B trade places: B takes the from-slot type, A
    /// the to-slot type, and they swap SortIDs, e.g. A at 2 and B at 4 end as A at 4 and B at 2.
    /// Both items are then re-sorted.
    /// </summary>
    [PunRPC]
    public void CaptainRearrangeShipComponent(int inShipID, int inCompANetID, int inCompBNetID, int inToSlotType, int inFromSlotType, int inToSlotID)
    {
        PLShipInfoBase ship = null;
        ship = PLEncounterManager.Instance.GetShipFromID(inShipID);
        if (ship != null && ship.MyStats != null && ship.MyStats.ComponentIDMap != null)
        {
            PLShipComponent compA = ship.MyStats.ComponentIDMap[inCompANetID];
            if (compA != null)
            {
                if (inCompBNetID != -1)
                {
                    PLShipComponent compB = ship.MyStats.ComponentIDMap[inCompBNetID];
                    if (compB != null)
                    {
                        compB.SlotType = (ESlotType)inFromSlotType;
                        compA.SlotType = (ESlotType)inToSlotType;
                        // Temporary holds B's old SortID so the two values can be exchanged.
                        int sortID = compB.SortID;
                        compB.SortID = compA.SortID;
                        compA.SortID = sortID;
                        // Each item is re-sorted after both SortIDs are written, so neither
                        // re-sort sees a half-finished swap.
                        ship.MyStats.ReSortItem(compA, compA.SlotType);
                        ship.MyStats.ReSortItem(compB, compB.SlotType);
                        // Stamping the update time on every changed component marks it as modified
                        // at this moment.
                        compA.ServerComponentUpdateTime = Time.time;
                        compB.ServerComponentUpdateTime = Time.time;
                    }
                }
                else
                {
                    compA.SlotType = (ESlotType)inToSlotType;
                    compA.SortID = inToSlotID;
                    ship.MyStats.ReSortItem(compA, compA.SlotType);
                    compA.ServerComponentUpdateTime = Time.time;
                }
            }
        }
    }

    /// <summary>
    /// Sets a component's visual slot, gives it a fresh sort ID, and re-sorts it under the visual
    /// slot type rather than its SlotType.
    /// </summary>
    [PunRPC]
    public void CaptainChangeItemVisualSlot(int inShipID, int inNetID, int inVisualSlot)
    {
        PLShipInfoBase ship = null;
        ship = PLEncounterManager.Instance.GetShipFromID(inShipID);
        if (ship != null && ship.MyStats != null && ship.MyStats.ComponentIDMap != null && ship.MyStats.ComponentIDMap.ContainsKey(inNetID))
        {
            if (ship.MyStats.ComponentIDMap[inNetID].VisualSlotType != (ESlotType)inVisualSlot)
            {
                ship.MyStats.ComponentIDMap[inNetID].VisualSlotType = (ESlotType)inVisualSlot;
            }
            // A new sort ID is assigned even when the visual slot did not change, so repeating the
            // same request still re-sorts the item.
            ship.MyStats.SetupNewSortID(ship.MyStats.ComponentIDMap[inNetID]);
            ship.MyStats.ReSortItem(ship.MyStats.ComponentIDMap[inNetID], ship.MyStats.ComponentIDMap[inNetID].VisualSlotType);
            ship.MyStats.ComponentIDMap[inNetID].ServerComponentUpdateTime = Time.time;
        }
    }

    /// <summary>
    /// Accepts the requested sort ID only when the component has a Slot and its current SortID is
    /// within that slot's MaxItems. Otherwise the component is re-sorted under its SlotType and
    /// inSortID is ignored.
    /// </summary>
    [PunRPC]
    public void CaptainChangeItemSortID(int inShipID, int inNetID, int inSortID)
    {
        PLShipInfoBase ship = null;
        ship = PLEncounterManager.Instance.GetShipFromID(inShipID);
        if (ship != null && ship.MyStats != null && ship.MyStats.ComponentIDMap != null && ship.MyStats.ComponentIDMap.ContainsKey(inNetID))
        {
            if (ship.MyStats.ComponentIDMap[inNetID].Slot != null && ship.MyStats.ComponentIDMap[inNetID].SortID <= ship.MyStats.ComponentIDMap[inNetID].Slot.MaxItems)
            {
                ship.MyStats.ComponentIDMap[inNetID].SortID = inSortID;
            }
            else
            {
                ship.MyStats.ReSortItem(ship.MyStats.ComponentIDMap[inNetID], ship.MyStats.ComponentIDMap[inNetID].SlotType);
            }
        }
    }

    /// <summary>
    /// Removes the component with this net ID from the ship, but only after checking that the map
    /// holds it.
    /// </summary>
    [PunRPC]
    public void CaptainFlushAirlockComponent(int inShipID, int inNetID)
    {
        PLShipInfoBase ship = null;
        ship = PLEncounterManager.Instance.GetShipFromID(inShipID);
        if (ship != null && ship.MyStats != null && ship.MyStats.ComponentIDMap != null && ship.MyStats.ComponentIDMap.ContainsKey(inNetID))
        {
            ship.MyStats.RemoveShipComponentByNetID(inNetID);
        }
    }

    /// <summary>
    /// Applies a new captain order only when it differs from the current one, so repeated sends do
    /// not re-notify the UI.
    /// </summary>
    [PunRPC]
    public void CaptainSetOrderID(int inOrdersID)
    {
        if (this.CaptainsOrdersID != inOrdersID)
        {
            this.LastCaptainOrderNetworkSetTime = Time.time;
            // The UI notification fires while CaptainsOrdersID still holds the previous value; the
            // new ID is stored after it.
            PLInGameUI.OnNewCaptainOrderID();
            this.CaptainsOrdersID = inOrdersID;
        }
    }

    /// <summary>
    /// Defers the removal to a coroutine, because the component may not have reached this client
    /// yet when the RPC arrives.
    /// </summary>
    [PunRPC]
    private void RemoveShipComponentByNetID(int inShipID, int NetID)
    {
        PLShipInfoBase ship = null;
        ship = PLEncounterManager.Instance.GetShipFromID(inShipID);
        if (ship != null && ship.MyStats != null)
        {
            base.StartCoroutine(this.SafeLateRemoveShipComponentByNetID(ship, NetID));
        }
    }

    /// <summary>
    /// Polls for the component up to 100 times, 0.1 s apart, which is about 10 s. It removes the
    /// component once it appears; if it never appears, nothing happens.
    /// </summary>
    private IEnumerator SafeLateRemoveShipComponentByNetID(PLShipInfoBase ship, int NetID)
    {
        bool foundComp = false;
        int loops = 0;
        while (!foundComp && loops < 100)
        {
            loops++;
            if (ship != null)
            {
                foundComp = ship.MyStats.ComponentIDMap.ContainsKey(NetID);
            }
            // The wait also runs after a successful check, so removal happens at least 0.1 s after
            // the component is seen.
            yield return new WaitForSeconds(0.1f);
        }
        if (foundComp)
        {
            ship.MyStats.RemoveShipComponentByNetID(NetID);
        }
        yield break;
    }

    /// <summary>
    /// Rebuilds a component from its hash and applies it under NetID. If a component with the same
    /// SubType already holds that ID, it is updated in place and the existing object is kept. If
    /// the SubType differs, the old component is removed and the new one is added under the same
    /// NetID. If nothing holds the ID, the new component is simply added.
    /// </summary>
    [PunRPC]
    private void ClientGetUpdatedComponent(int inShipID, int Hash, int NetID, int inSortID)
    {
        PLShipInfoBase ship = null;
        ship = PLEncounterManager.Instance.GetShipFromID(inShipID);
        if (ship != null && ship.MyStats != null && ship.MyStats.ComponentIDMap != null)
        {
            PLShipComponent newComp = PLShipComponent.CreateShipComponentFromHash(Hash);
            if (newComp != null)
            {
                if (ship.MyStats.ComponentIDMap.ContainsKey(NetID))
                {
                    PLShipComponent existingComp = ship.MyStats.ComponentIDMap[NetID];
                    if (existingComp.SubType == newComp.SubType)
                    {
                        existingComp.Level = newComp.Level;
                        existingComp.SubTypeData = newComp.SubTypeData;
                        existingComp.VisualSlotType = newComp.VisualSlotType;
                        existingComp.SortID = inSortID;
                        // Re-sorting uses the existing SlotType, while the visual slot was just
                        // copied from the hash data.
                        ship.MyStats.ReSortItem(existingComp, existingComp.SlotType);
                    }
                    else
                    {
                        ship.MyStats.RemoveShipComponent(existingComp);
                        newComp.SortID = inSortID;
                        ship.MyStats.AddShipComponent(newComp, NetID, newComp.VisualSlotType);
                    }
                }
                else
                {
                    newComp.SortID = inSortID;
                    ship.MyStats.AddShipComponent(newComp, NetID, newComp.VisualSlotType);
                }
            }
        }
    }

    /// <summary>
    /// Moves a warp drive program to sort index `index`. Any program already at that index takes
    /// the moved program's old SortID, e.g. moving from 2 to 5 sends the occupant of 5 to 2. Only
    /// the first program found at that index is swapped.
    /// </summary>
    [PunRPC]
    private void ClientMovedProgram(int shipID, int netID, int index)
    {
        PLShipInfoBase ship = null;
        ship = PLEncounterManager.Instance.GetShipFromID(shipID);
        if (ship != null && ship.MyStats != null && ship.MyStats.ComponentIDMap != null && ship.MyStats.ComponentIDMap.ContainsKey(netID))
        {
            PLWarpDriveProgram movedProgram = (PLWarpDriveProgram)ship.MyStats.ComponentIDMap[netID];
            List<PLShipComponent> componentsOfType = ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_PROGRAM, false);
            foreach (PLShipComponent otherComp in componentsOfType)
            {
                if (otherComp != null && otherComp.SortID == index)
                {
                    // This runs before movedProgram.SortID is overwritten, so the occupant
                    // receives the old value.
                    otherComp.SortID = movedProgram.SortID;
                    break;
                }
            }
            if (movedProgram != null)
            {
                movedProgram.SortID = index;
            }
        }
    }

    /// <summary>
    /// Same swap as ClientMovedProgram, but among components sharing the moved component's
    /// ActualSlotType.
    /// </summary>
    [PunRPC]
    private void ClientMovedShipComponent(int shipID, int netID, int index)
    {
        PLShipInfoBase ship = null;
        ship = PLEncounterManager.Instance.GetShipFromID(shipID);
        if (ship != null && ship.MyStats != null && ship.MyStats.ComponentIDMap != null && ship.MyStats.ComponentIDMap.ContainsKey(netID))
        {
            PLShipComponent movedComp = ship.MyStats.ComponentIDMap[netID];
            List<PLShipComponent> componentsOfType = ship.MyStats.GetComponentsOfType(movedComp.ActualSlotType, false);
            foreach (PLShipComponent otherComp in componentsOfType)
            {
                if (otherComp != null && otherComp.SortID == index)
                {
                    otherComp.SortID = movedComp.SortID;
                    break;
                }
            }
            if (movedComp != null)
            {
                movedComp.SortID = index;
            }
        }
    }

    /// <summary>
    /// Starts the starmap stream to the client that sent this RPC. The coroutine needs pmi.sender
    /// to target its replies.
    /// </summary>
    [PunRPC]
    private void ServerSendClientStarmap(PhotonMessageInfo pmi)
    {
        base.StartCoroutine(this.ServerSendClientEntireStarmap(pmi));
    }

    /// <summary>
    /// Waits until the galaxy has sectors, a current sector exists and the player ship exists. It
    /// then sorts all sectors by 2D squared distance from the current sector and sends them nearest
    /// first. A first pass sends only warp network stations and long-range warp network sectors. A
    /// second pass sends every sector, including those from the first pass. The client is marked
    /// partly ready once the stream passes the warp range, and fully ready at the end.
    /// </summary>
    private IEnumerator ServerSendClientEntireStarmap(PhotonMessageInfo pmi)
    {
        while (PLGlobal.Instance == null || PLGlobal.Instance.Galaxy == null || PLGlobal.Instance.Galaxy.AllSectorInfos == null || PLGlobal.Instance.Galaxy.AllSectorInfos.Count == 0)
        {
            yield return new WaitForSeconds(0.1f);
        }
        PLSectorInfo currentSector = PLServer.GetCurrentSector();
        while (currentSector == null)
        {
            currentSector = PLServer.GetCurrentSector();
            yield return new WaitForSeconds(0.1f);
        }
        PLShipInfo shipInfo = PLEncounterManager.Instance.PlayerShip;
        while (shipInfo == null)
        {
            shipInfo = PLEncounterManager.Instance.PlayerShip;
            yield return new WaitForSeconds(0.1f);
        }
        // counter carries over between both passes. Every perBreak sends, the coroutine pauses
        // before continuing.
        int counter = 0;
        int perBreak = 15;
        List<PLSectorInfo> sortedSectorInfos = new List<PLSectorInfo>(PLGlobal.Instance.Galaxy.AllSectorInfos.Values);
        // Only x and y of Position are compared, so the z component does not affect the order.
        sortedSectorInfos.Sort(delegate(PLSectorInfo p1, PLSectorInfo p2)
        {
            float sqDist1 = (new Vector2(currentSector.Position.x, currentSector.Position.y) - new Vector2(p1.Position.x, p1.Position.y)).sqrMagnitude;
            float sqDist2 = (new Vector2(currentSector.Position.x, currentSector.Position.y) - new Vector2(p2.Position.x, p2.Position.y)).sqrMagnitude;
            return sqDist1.CompareTo(sqDist2);
        });
        bool sentPartialReadySignal = false;
        foreach (PLSectorInfo sectorInfo in sortedSectorInfos)
        {
            if (sectorInfo != null && (sectorInfo.VisualIndication == ESectorVisualIndication.WARP_NETWORK_STATION || sectorInfo.IsPartOfLongRangeWarpNetwork))
            {
                base.photonView.RPC("ClientInitialGetSectorData", pmi.sender, new object[]
                {
                    PLServer.StarmapDataFromSector(sectorInfo),
                    sectorInfo.Position
                });
                counter++;
                if (counter >= perBreak)
                {
                    counter = 0;
                    yield return new WaitForSeconds(1f);
                }
            }
        }
        // Sends four consecutive sectors per RPC when four remain, and singles otherwise. For 10
        // sectors: indices 0–3 form a quad, 4–7 form a quad, then 8 and 9 go singly.
        for (int i = 0; i < sortedSectorInfos.Count; i++)
        {
            float sqDist = float.MinValue;
            PLSectorInfo sectorInfo = null;
            sectorInfo = sortedSectorInfos[i];
            // sqDist is measured for the first sector of each batch only, and later feeds the
            // partial-ready check.
            sqDist = Vector3.SqrMagnitude(new Vector2(sectorInfo.Position.x, sectorInfo.Position.y) - new Vector2(currentSector.Position.x, currentSector.Position.y));
            PLSectorInfo sectorInfo2 = null;
            PLSectorInfo sectorInfo3 = null;
            PLSectorInfo sectorInfo4 = null;
            if (sortedSectorInfos.Count > i + 1)
            {
                sectorInfo2 = sortedSectorInfos[i + 1];
            }
            if (sortedSectorInfos.Count > i + 2)
            {
                sectorInfo3 = sortedSectorInfos[i + 2];
            }
            if (sortedSectorInfos.Count > i + 3)
            {
                sectorInfo4 = sortedSectorInfos[i + 3];
            }
            if (sectorInfo != null && sectorInfo2 != null && sectorInfo3 != null && sectorInfo4 != null)
            {
                base.photonView.RPC("ClientInitialGetSectorDataQuad", pmi.sender, new object[]
                {
                    PLServer.StarmapDataFromSector(sectorInfo),
                    sectorInfo.Position,
                    PLServer.StarmapDataFromSector(sectorInfo2),
                    sectorInfo2.Position,
                    PLServer.StarmapDataFromSector(sectorInfo3),
                    sectorInfo3.Position,
                    PLServer.StarmapDataFromSector(sectorInfo4),
                    sectorInfo4.Position
                });
                counter++;
                // Together with the loop's i++, this advances i by four, past all sectors just
                // sent.
                i += 3;
                if (counter >= perBreak)
                {
                    counter = 0;
                    // Instability lengthens the pause, so the rate of sends drops as it rises.
                    yield return new WaitForSeconds(1f + PLNetworkManager.Instance.Instability);
                }
            }
            else if (sectorInfo != null)
            {
                base.photonView.RPC("ClientInitialGetSectorData", pmi.sender, new object[]
                {
                    PLServer.StarmapDataFromSector(sectorInfo),
                    sectorInfo.Position
                });
                counter++;
                if (counter >= perBreak)
                {
                    counter = 0;
                    yield return new WaitForSeconds(1f + PLNetworkManager.Instance.Instability);
                }
            }
            // Fires once, at the first batch farther than sqrt(2) times WarpRange. For example,
            // WarpRange 10 gives a threshold of 200 on squared distance, about 14.1 units. After
            // that the batch size drops from 15 to 5, so the remaining sectors arrive with pauses
            // every 5 sends.
            if (!sentPartialReadySignal && sqDist > shipInfo.MyStats.WarpRange * shipInfo.MyStats.WarpRange * 2f)
            {
                sentPartialReadySignal = true;
                base.photonView.RPC("SetClientAsStarmapReady", pmi.sender, new object[0]);
                perBreak = 5;
            }
        }
        // These per-player update coroutines start only after every sector has been sent.
        base.StartCoroutine(this.StarmapNetworkUpdatePlayer(pmi.sender));
        base.StartCoroutine(this.StarmapNamesNetworkUpdatePlanetAndMiscInfo(pmi.sender));
        base.StartCoroutine(this.StarmapNamesNetworkUpdatePlayer(pmi.sender));
        base.StartCoroutine(this.StarmapMissionIDsNetworkUpdatePlayer(pmi.sender));
        base.StartCoroutine(this.StarmapDistressSignalsNetworkUpdatePlayer(pmi.sender));
        base.StartCoroutine(this.StarmapNetworkUpdate_BiscuitSoldCount(pmi.sender));
        base.photonView.RPC("SetClientAsFullStarmapReady", pmi.sender, new object[0]);
        yield break;
    }

    /// <summary>
    /// Treats sector IDs as keys from 0 to Count-1, and drops any ID outside that range. Flags are
    /// written only when they differ.
    /// </summary>
    [PunRPC]
    private void ClientSectorInfo(int inSectorID, bool inDiscovered, bool inVisited)
    {
        if (inSectorID >= 0 && inSectorID < PLGlobal.Instance.Galaxy.AllSectorInfos.Count)
        {
            PLSectorInfo sectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[inSectorID];
            if (sectorInfo.Visited != inVisited)
            {
                sectorInfo.Visited = inVisited;
            }
            if (sectorInfo.Discovered != inDiscovered)
            {
                sectorInfo.Discovered = inDiscovered;
            }
        }
    }

    /// <summary>
    /// Relays an overheat to every client, including the one that sent it.
    /// </summary>
    [PunRPC]
    public void ServerShipOverheat(int inShipID)
    {
        base.photonView.RPC("ClientShipOverheat", PhotonTargets.All, new object[]
        {
            inShipID
        });
    }

    /// <summary>
    /// Records the overheat moment in ReactorOverheatTime. Ships without MyStats are skipped.
    /// </summary>
    [PunRPC]
    public void ClientShipOverheat(int inShipID)
    {
        PLShipInfoBase ship = null;
        ship = PLEncounterManager.Instance.GetShipFromID(inShipID);
        if (ship != null && ship.MyStats != null)
        {
            ship.ReactorOverheatTime = Time.time;
        }
    }

    /// <summary>
    /// Waits 10 × 0.2 s, 2 s in total, before sending game over and loading the hub with the
    /// current ironman setting.
    /// </summary>
    public IEnumerator ServerWaitForRetryMessageSentToClients()
    {
        int loops = 0;
        int maxLoops = 10;
        while (loops < maxLoops)
        {
            yield return new WaitForSeconds(0.2f);
            loops++;
        }
        PLServer.Instance.SendGameOver(false);
        PLNetworkManager.Instance.StartCoroutine(PLNetworkManager.Instance.ServerWaitForHubIDAndLoadLevel(true, true, null, PLServer.Instance.IronmanModeIsActive));
        yield break;
    }

    /// <summary>
    /// Waits 0.5 s, then loads the hub with the save data and that save's ironman flag.
    /// </summary>
    public IEnumerator ServerWaitForRetryMessageSentToClients_FromLoadFile(SaveGameData sgd)
    {
        yield return new WaitForSeconds(0.5f);
        PLServer.Instance.SendGameOver(false);
        PLNetworkManager.Instance.StartCoroutine(PLNetworkManager.Instance.ServerWaitForHubIDAndLoadLevel(true, false, sgd, sgd.IronmanMode));
        yield break;
    }

    /// <summary>
    /// Waits 5 × 0.1 s, 0.5 s in total, before calling GameOver.
    /// </summary>
    public IEnumerator ServerWaitForClientsToLeaveGame()
    {
        int loops = 0;
        int maxLoops = 5;
        while (loops < maxLoops)
        {
            yield return new WaitForSeconds(0.1f);
            loops++;
        }
        PLNetworkManager.Instance.GameOver(true);
        yield break;
    }

    /// <summary>
    /// Copies the parameters into a new list and inserts the call at index 0 of m_QueuedRPCCalls,
    /// so the newest queued call is always first.
    /// </summary>
    public void QueueRPC(string inRPCName, PhotonTargets inTarget, params object[] inParameters)
    {
        QueuedRPCCall queuedRPCCall = new QueuedRPCCall();
        queuedRPCCall.Name = inRPCName;
        queuedRPCCall.Target = inTarget;
        queuedRPCCall.Parameters = new List<object>();
        foreach (object item in inParameters)
        {
            queuedRPCCall.Parameters.Add(item);
        }
        this.m_QueuedRPCCalls.Insert(0, queuedRPCCall);
    }

    /// <summary>
    /// Key layout 0–8 matches the keys HandleNewShipPosition reads, with the server time at key 8.
    /// The false argument to OpRaiseEvent sends the event unreliably.
    /// </summary>
    public void SendUnreliableShipPositionUpdateToOthers(int inShipID, Vector3 inPosition, Quaternion inRotation, Vector3 inVelocity, Vector3 inAngVel, float inThrottle, float inInertiaThrottle, float inManeuverThrottle)
    {
        Hashtable data = base.GetEmptyHashtableOfCapacity(9);
        data[(byte)0] = inShipID;
        data[(byte)1] = inPosition;
        data[(byte)2] = inRotation;
        data[(byte)3] = inVelocity;
        data[(byte)4] = inAngVel;
        data[(byte)5] = inThrottle;
        data[(byte)6] = inInertiaThrottle;
        data[(byte)7] = inManeuverThrottle;
        data[(byte)8] = this.GetEstimatedServerMs();
        PhotonNetwork.networkingPeer.OpRaiseEvent(8, data, false, null);
    }

    /// <summary>
    /// Keys: 0 is the ship ID, 1 and 2 are the vectors for CustomAttackSwarmNetworkUpdate, 3 is the
    /// server time. Out-of-order packets are discarded per ship ID.
    /// </summary>
    public void HandleNewSwarmCommanderUpdate(Hashtable inData)
    {
        if (PLEncounterManager.Instance != null && this.LastSwarmCommanderUpdateRecieveTime != null)
        {
            PLShipInfoBase ship = null;
            int serverMs = (int)inData[(byte)3];
            int id = (int)inData[(byte)0];
            ship = PLEncounterManager.Instance.GetShipFromID(id);
            // A first-seen ID starts at int.MinValue, so its first packet always passes the
            // freshness check.
            if (!this.LastSwarmCommanderUpdateRecieveTime.ContainsKey(id))
            {
                this.LastSwarmCommanderUpdateRecieveTime[id] = int.MinValue;
            }
            if (serverMs > this.LastSwarmCommanderUpdateRecieveTime[id])
            {
                // The time is recorded even when the ship is missing or not a swarm commander, so
                // older packets stay rejected.
                this.LastSwarmCommanderUpdateRecieveTime[id] = serverMs;
                if (ship != null)
                {
                    PLSwarmCommanderInfo swarmCommander = ship as PLSwarmCommanderInfo;
                    if (swarmCommander != null)
                    {
                        swarmCommander.CustomAttackSwarmNetworkUpdate((Vector3)inData[(byte)1], (Vector3)inData[(byte)2]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies a received ship transform as targets for MyShipControl, not by moving the ship
    /// directly. It also derives steering input: a torque from the rotation error, and a maneuver
    /// push toward the target position.
    /// </summary>
    public void HandleNewShipPosition(Hashtable inData)
    {
        if (PLEncounterManager.Instance != null && this.LastShipUpdateRecieveTime != null)
        {
            PLShipInfoBase ship = null;
            int serverMs = (int)inData[(byte)8];
            int id = (int)inData[(byte)0];
            ship = PLEncounterManager.Instance.GetShipFromID(id);
            if (!this.LastShipUpdateRecieveTime.ContainsKey(id))
            {
                this.LastShipUpdateRecieveTime[id] = int.MinValue;
            }
            if (serverMs > this.LastShipUpdateRecieveTime[id])
            {
                this.LastShipUpdateRecieveTime[id] = serverMs;
                if (ship != null)
                {
                    // Set before the control check, so the flag is raised even when targets cannot
                    // be applied.
                    ship.HasShipTransformBeenSet = true;
                    if (ship.MyShipControl != null && ship.ExteriorTransformCached != null)
                    {
                        ship.MyShipControl.targetPos = (Vector3)inData[(byte)1];
                        ship.MyShipControl.targetRot = (Quaternion)inData[(byte)2];
                        ship.MyShipControl.targetVel = (Vector3)inData[(byte)3];
                        ship.MyShipControl.targetAngVel = (Vector3)inData[(byte)4];
                        ship.MyShipControl.Throttle = (float)inData[(byte)5];
                        ship.MyShipControl.InertiaThrottle = (float)inData[(byte)6];
                        ship.MyShipControl.ManeuverThrottle = (float)inData[(byte)7];
                        // The signed-squared orientation error is scaled by 150 to become torque
                        // input.
                        ship.MyShipControl.InputTorque = this.GetInputTorqueDiff(ship.ExteriorTransformCached.rotation, ship.MyShipControl.targetRot) * 150f;
                        ship.MyShipControl.InputManueverTranslation = ship.MyShipControl.targetPos - ship.ExteriorTransformCached.position;
                        // Offsets of 0.3 or less become zero, which gives a dead zone. Larger
                        // offsets are scaled by 0.05 and capped at magnitude 1: an offset of 10
                        // gives 0.5, and an offset of 40 gives 2, capped to 1.
                        if (ship.MyShipControl.InputManueverTranslation.magnitude > 0.3f)
                        {
                            ship.MyShipControl.InputManueverTranslation *= 0.05f;
                            ship.MyShipControl.InputManueverTranslation = ship.MyShipControl.InputManueverTranslation.normalized * Mathf.Clamp01(ship.MyShipControl.InputManueverTranslation.magnitude);
                        }
                        else
                        {
                            ship.MyShipControl.InputManueverTranslation = Vector3.zero;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a rotation error from dot products: target forward against current right (yaw, about
    /// current up), target forward against current up (pitch, about current right, negated), and
    /// current right against target up (roll, about current forward, negated). Each world component
    /// is then squared with its sign kept, e.g. 0.5 becomes 0.25 and -0.5 becomes -0.25, so small
    /// errors produce much weaker torque.
    /// </summary>
    private Vector3 GetInputTorqueDiff(Quaternion cur, Quaternion target)
    {
        Vector3 targetForward = target * Vector3.forward;
        Vector3 targetUp = target * Vector3.up;
        Vector3 curForward = cur * Vector3.forward;
        Vector3 curUp = cur * Vector3.up;
        Vector3 curRight = cur * Vector3.right;
        targetForward.Normalize();
        targetUp.Normalize();
        curForward.Normalize();
        curUp.Normalize();
        curRight.Normalize();
        float yawDot = Vector3.Dot(targetForward, curRight);
        float pitchDot = Vector3.Dot(targetForward, curUp);
        float rollDot = Vector3.Dot(curRight, targetUp);
        Vector3 result = curUp * yawDot + curRight * -pitchDot + curForward * -rollDot;
        result.x = Mathf.Pow(result.x, 2f) * Mathf.Sign(result.x);
        result.y = Mathf.Pow(result.y, 2f) * Mathf.Sign(result.y);
        result.z = Mathf.Pow(result.z, 2f) * Mathf.Sign(result.z);
        return result;
    }

    /// <summary>
    /// Key layout 0–5 matches the keys HandleNewGrenadeTranformUpdateInfo reads, with the server
    /// time at key 5.
    /// </summary>
    public void SendUnreliableGrenadeTransformUpdateToOthers(PhotonView grenadeView, Rigidbody grnRigidbody)
    {
        Hashtable data = base.GetEmptyHashtableOfCapacity(4);
        data[(byte)0] = grenadeView.viewID;
        data[(byte)1] = grnRigidbody.position;
        data[(byte)2] = grnRigidbody.rotation;
        data[(byte)3] = grnRigidbody.velocity;
        data[(byte)4] = grnRigidbody.angularVelocity;
        data[(byte)5] = this.GetEstimatedServerMs();
        PhotonNetwork.networkingPeer.OpRaiseEvent(25, data, false, null);
    }

    /// <summary>
    /// Sends dish rotation and server time under keys 0–2, as HandleNewSensorDishUpdateUpdateInfo
    /// reads them.
    /// </summary>
    public void SendUnreliableSensorDishUpdateToOthers(int inShipID, Quaternion inDishRot)
    {
        Hashtable data = base.GetEmptyHashtableOfCapacity(5);
        data[(byte)0] = inShipID;
        data[(byte)1] = inDishRot;
        data[(byte)2] = this.GetEstimatedServerMs();
        PhotonNetwork.networkingPeer.OpRaiseEvent(26, data, false, null);
    }

    /// <summary>
    /// Same layout as SendUnreliableTurretUpdateToOthers, but raised under a different event code,
    /// so HandleNewAutoTurretInfo receives it.
    /// </summary>
    public void SendUnreliableAutoTurretUpdateToOthers(int inShipID, int inTurretID, Quaternion inRot)
    {
        Hashtable data = base.GetEmptyHashtableOfCapacity(4);
        data[(byte)0] = inShipID;
        data[(byte)1] = inTurretID;
        data[(byte)2] = inRot;
        data[(byte)3] = this.GetEstimatedServerMs();
        PhotonNetwork.networkingPeer.OpRaiseEvent(12, data, false, null);
    }

    public void SendUnreliableTurretUpdateToOthers(int inShipID, int inTurretID, Quaternion inRot)
    {
        Hashtable data = base.GetEmptyHashtableOfCapacity(4);
        data[(byte)0] = inShipID;
        data[(byte)1] = inTurretID;
        data[(byte)2] = inRot;
        data[(byte)3] = this.GetEstimatedServerMs();
        PhotonNetwork.networkingPeer.OpRaiseEvent(9, data, false, null);
    }

    /// <summary>
    /// Applies position, rotation and velocities to a grenade owned by another client. It skips the
    /// grenade's own view, and skips packets no newer than LastTransformNetUpdate_ServerMsTime.
    /// </summary>
    public void HandleNewGrenadeTranformUpdateInfo(Hashtable inData)
    {
        int viewID = (int)inData[(byte)0];
        Vector3 position = (Vector3)inData[(byte)1];
        Quaternion rotation = (Quaternion)inData[(byte)2];
        Vector3 velocity = (Vector3)inData[(byte)3];
        Vector3 angularVelocity = (Vector3)inData[(byte)4];
        int serverMs = (int)inData[(byte)5];
        PhotonView grenadeView = PhotonView.Find(viewID);
        if (grenadeView != null && !grenadeView.isMine)
        {
            PLGrenadeInstance grenade = grenadeView.GetComponent<PLGrenadeInstance>();
            if (grenade != null && grenade.LastTransformNetUpdate_ServerMsTime < serverMs)
            {
                grenade.LastTransformNetUpdate_ServerMsTime = serverMs;
                grenadeView.transform.position = position;
                grenadeView.transform.rotation = rotation;
                grenade._rigidbody.velocity = velocity;
                grenade._rigidbody.angularVelocity = angularVelocity;
            }
        }
    }

    /// <summary>
    /// Freshness is tracked on the ship itself through LastDishRotationNetUpdateMs. Ships that are
    /// not PLShipInfo are ignored.
    /// </summary>
    public void HandleNewSensorDishUpdateUpdateInfo(Hashtable inData)
    {
        int id = (int)inData[(byte)0];
        Quaternion sensorDishRotation = (Quaternion)inData[(byte)1];
        int serverMs = (int)inData[(byte)2];
        PLShipInfo shipInfo = PLEncounterManager.Instance.GetShipFromID(id) as PLShipInfo;
        if (shipInfo != null && serverMs > shipInfo.LastDishRotationNetUpdateMs)
        {
            shipInfo.LastDishRotationNetUpdateMs = serverMs;
            shipInfo.SensorDishRotation = sensorDishRotation;
        }
    }

    /// <summary>
    /// Freshness is tracked per ship and then per auto-turret ID in a nested dictionary. A stale
    /// packet for one turret does not block another.
    /// </summary>
    public void HandleNewAutoTurretInfo(Hashtable inData)
    {
        if (PLEncounterManager.Instance != null && this.LastAutoTurretUpdateRecieveTime != null)
        {
            PLShipInfoBase ship = null;
            int shipID = (int)inData[(byte)0];
            int turretID = (int)inData[(byte)1];
            int serverMs = (int)inData[(byte)3];
            ship = PLEncounterManager.Instance.GetShipFromID(shipID);
            Dictionary<int, int> turretTimes = null;
            if (!this.LastAutoTurretUpdateRecieveTime.ContainsKey(shipID))
            {
                this.LastAutoTurretUpdateRecieveTime[shipID] = new Dictionary<int, int>();
            }
            turretTimes = this.LastAutoTurretUpdateRecieveTime[shipID];
            if (turretTimes != null)
            {
                if (!turretTimes.ContainsKey(turretID))
                {
                    turretTimes[turretID] = int.MinValue;
                }
                if (serverMs > turretTimes[turretID])
                {
                    turretTimes[turretID] = serverMs;
                    if (ship != null)
                    {
                        PLTurret autoTurretAtID = ship.GetAutoTurretAtID(turretID);
                        if (autoTurretAtID != null)
                        {
                            autoTurretAtID.targetWorldRot = (Quaternion)inData[(byte)2];
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow as HandleNewAutoTurretInfo, but it uses LastTurretUpdateRecieveTime and
    /// GetTurretAtID to set the target rotation.
    /// </summary>
    public void HandleNewTurretInfo(Hashtable inData)
    {
        if (PLEncounterManager.Instance != null && this.LastTurretUpdateRecieveTime != null)
        {
            PLShipInfoBase ship = null;
            int shipID = (int)inData[(byte)0];
            int turretID = (int)inData[(byte)1];
            int serverMs = (int)inData[(byte)3];
            ship = PLEncounterManager.Instance.GetShipFromID(shipID);
            Dictionary<int, int> turretTimes = null;
            if (!this.LastTurretUpdateRecieveTime.ContainsKey(shipID))
            {
                this.LastTurretUpdateRecieveTime[shipID] = new Dictionary<int, int>();
            }
            turretTimes = this.LastTurretUpdateRecieveTime[shipID];
            if (turretTimes != null)
            {
                if (!turretTimes.ContainsKey(turretID))
                {
                    turretTimes[turretID] = int.MinValue;
                }
                if (serverMs > turretTimes[turretID])
                {
                    turretTimes[turretID] = serverMs;
                    if (ship != null)
                    {
                        PLTurret turretAtID = ship.GetTurretAtID(turretID);
                        if (turretAtID != null)
                        {
                            turretAtID.targetWorldRot = (Quaternion)inData[(byte)2];
                        }
                    }
                }
            }
        }
    }
}
