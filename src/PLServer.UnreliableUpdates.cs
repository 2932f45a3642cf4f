/*
 * Moves frequent gameplay state between clients over Photon. Each Send method packs values under
 * small byte keys into a Hashtable and raises a numbered event. OnPhotonEvent routes that number
 * to a Handle method, which unpacks the same keys and applies them to the matching local object.
 * Most position and rotation events carry an estimated server time, and their handlers keep the
 * last applied time per ID and drop anything not newer. Pawn bases, ground turrets, investigators
 * and combat targets share LastPawnUpdateRecieveTime, while space turrets use
 * LastSpaceTurretUpdateRecieveTime. The PunRPC methods apply turret damage and explosions and
 * maintain ship virus send queues, the virus ones through coroutines that poll until the
 * referenced ship and virus exist locally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public partial class PLServer : PLServerBase
{
    // The custom events other players raise (each Send...ToOthers method's code) go to their handlers.
    private void OnPhotonEvent(byte eventCode, object content, int senderId)
    {
        // Every event code routed here must carry a Hashtable, because the cast throws for any
        // other payload type. A new Send method must therefore also build a Hashtable. Codes
        // without a case fall out of the switch and are ignored.
        Hashtable inData = (Hashtable)content;
        switch (eventCode)
        {
            // Each case number must equal the code the matching Send method raises. The handler
            // must also read the same byte keys with the same types the sender wrote. For example,
            // code 7 pairs with SendUnreliablePawnBasePositionUpdateToOthers, which writes the ID
            // at key 0 and the timestamp at key 3.
            case 7: HandleNewPawnBasePosition(inData); break;
            case 8: HandleNewShipPosition(inData); break;
            case 9: HandleNewTurretInfo(inData); break;
            // Codes 11 and 24 carry identical payloads: 11 adds the factor to the screen's current
            // value, while 24 overwrites it.
            case 11: HandleScreenCaptureUpdate(inData); break;
            case 12: HandleNewAutoTurretInfo(inData); break;
            case 14: HandleShipHeartbeatUpdatePartOne(inData); break;
            case 15: HandleShipHeartbeatUpdatePartTwo(inData); break;
            case 16: HandleNewGroundTurretUpdate(inData); break;
            case 17: HandleNewGroundTurretFire(inData); break;
            case 19: HandleNewSpaceTurretUpdate(inData); break;
            case 20: HandleNewCombatTargetUpdate(inData); break;
            case 21: HandleNewInvestigatorUpdate(inData); break;
            case 22: HandleNewSwarmCommanderUpdate(inData); break;
            case 23: HandleVRHandPositionUpdate(inData); break;
            case 24: HandleScreenCaptureUpdateAbsolute(inData); break;
            case 25: HandleNewGrenadeTranformUpdateInfo(inData); break;
            case 26: HandleNewSensorDishUpdateUpdateInfo(inData); break;
        }
    }

    /// <summary>
    /// Packs ship ID, screen ID, capture factor and team ID under keys 0–3 and raises event 11 with
    /// sendReliable false, so delivery and order are not guaranteed. No timestamp is sent. The
    /// receiver adds the factor to its current value.
    /// </summary>
    public void SendUnreliableScreenUpdateToOthers(int inShipID, int inScreenID, float inScreenCaptureFactor, int teamID)
    {
        Hashtable hashtable = GetEmptyHashtableOfCapacity(4);
        hashtable[(byte)0] = inShipID;
        hashtable[(byte)1] = inScreenID;
        hashtable[(byte)2] = inScreenCaptureFactor;
        hashtable[(byte)3] = teamID;
        PhotonNetwork.networkingPeer.OpRaiseEvent(11, hashtable, false, null);
    }

    /// <summary>
    /// Same payload as event 11 but raised as event 24. Its handler assigns the factor directly, so
    /// the receiver's value ends at exactly this number whatever earlier deltas did.
    /// </summary>
    public void SendUnreliableScreenUpdateToOthers_Absolute(int inShipID, int inScreenID, float inScreenCaptureFactor, int teamID)
    {
        Hashtable hashtable = GetEmptyHashtableOfCapacity(4);
        hashtable[(byte)0] = inShipID;
        hashtable[(byte)1] = inScreenID;
        hashtable[(byte)2] = inScreenCaptureFactor;
        hashtable[(byte)3] = teamID;
        PhotonNetwork.networkingPeer.OpRaiseEvent(24, hashtable, false, null);
    }

    /// <summary>
    /// Key 3 holds GetEstimatedServerMs(). The receiver uses it to drop any update for this ID that
    /// is not newer than the last one applied, because unreliable events may arrive out of order.
    /// </summary>
    public void SendUnreliablePawnBasePositionUpdateToOthers(int inPawnBaseID, Vector3 inNetPos, Quaternion inNetRot)
    {
        Hashtable hashtable = GetEmptyHashtableOfCapacity(4);
        hashtable[(byte)0] = inPawnBaseID;
        hashtable[(byte)1] = inNetPos;
        hashtable[(byte)2] = inNetRot;
        hashtable[(byte)3] = GetEstimatedServerMs();
        PhotonNetwork.networkingPeer.OpRaiseEvent(7, hashtable, false, null);
    }

    /// <summary>
    /// Same pattern as the pawn base update plus a scan position, so the timestamp moves to key 4.
    /// HandleNewInvestigatorUpdate reads it from key 4, so the two must change together.
    /// </summary>
    public void SendUnreliableInvestigatorUpdateToOthers(int inPawnBaseID, Vector3 inNetPos, Quaternion inNetRot, Vector3 inScanPos)
    {
        Hashtable hashtable = GetEmptyHashtableOfCapacity(5);
        hashtable[(byte)0] = inPawnBaseID;
        hashtable[(byte)1] = inNetPos;
        hashtable[(byte)2] = inNetRot;
        hashtable[(byte)3] = inScanPos;
        hashtable[(byte)4] = GetEstimatedServerMs();
        PhotonNetwork.networkingPeer.OpRaiseEvent(21, hashtable, false, null);
    }

    /// <summary>
    /// Same layout as event 7 but raised as 20, which the receiver applies to combat targets rather
    /// than pawn bases.
    /// </summary>
    public void SendUnreliableCombatTargetUpdateToOthers(int inPawnBaseID, Vector3 inNetPos, Quaternion inNetRot)
    {
        Hashtable hashtable = GetEmptyHashtableOfCapacity(4);
        hashtable[(byte)0] = inPawnBaseID;
        hashtable[(byte)1] = inNetPos;
        hashtable[(byte)2] = inNetRot;
        hashtable[(byte)3] = GetEstimatedServerMs();
        PhotonNetwork.networkingPeer.OpRaiseEvent(20, hashtable, false, null);
    }

    /// <summary>
    /// Sends rotation and target ID but no position. The receiver filters on the key-3 timestamp in
    /// the same per-ID map used for pawn and combat target updates.
    /// </summary>
    public void SendUnreliableGroundTurretUpdateToOthers(int inPawnBaseID, Quaternion inNetRot, int targetID)
    {
        Hashtable hashtable = GetEmptyHashtableOfCapacity(4);
        hashtable[(byte)0] = inPawnBaseID;
        hashtable[(byte)1] = inNetRot;
        hashtable[(byte)2] = targetID;
        hashtable[(byte)3] = GetEstimatedServerMs();
        PhotonNetwork.networkingPeer.OpRaiseEvent(16, hashtable, false, null);
    }

    /// <summary>
    /// The receiver filters space turret IDs in their own timestamp map, separate from the one
    /// shared by pawns and ground turrets.
    /// </summary>
    public void SendUnreliableSpaceTurretUpdateToOthers(int inSpaceTargetID, Quaternion inNetRot, int targetID)
    {
        Hashtable hashtable = GetEmptyHashtableOfCapacity(4);
        hashtable[(byte)0] = inSpaceTargetID;
        hashtable[(byte)1] = inNetRot;
        hashtable[(byte)2] = targetID;
        hashtable[(byte)3] = GetEstimatedServerMs();
        PhotonNetwork.networkingPeer.OpRaiseEvent(19, hashtable, false, null);
    }

    /// <summary>
    /// Carries swarm position and velocity plus a timestamp. Event 22 routes to
    /// HandleNewSwarmCommanderUpdate.
    /// </summary>
    public void SendUnreliableSwarmCommanderUpdateToOthers(int inSpaceTargetID, Vector3 attackSwarmPos, Vector3 attackSwarmVel)
    {
        Hashtable hashtable = GetEmptyHashtableOfCapacity(4);
        hashtable[(byte)0] = inSpaceTargetID;
        hashtable[(byte)1] = attackSwarmPos;
        hashtable[(byte)2] = attackSwarmVel;
        hashtable[(byte)3] = GetEstimatedServerMs();
        PhotonNetwork.networkingPeer.OpRaiseEvent(22, hashtable, false, null);
    }

    /// <summary>
    /// Eight entries: pawn ID, three positions, three rotations, then the timestamp at key 7. The
    /// receiver does no timestamp filtering itself and passes the value to the pawn's VRNetUpdate.
    /// </summary>
    public void SendUnreliableVRHandPosUpdateToOthers(int inPawnID, Vector3 leftHandPos, Vector3 rightHandPos, Vector3 headPos, Quaternion leftHandRot, Quaternion rightHandRot, Quaternion headRot)
    {
        Hashtable hashtable = GetEmptyHashtableOfCapacity(8);
        hashtable[(byte)0] = inPawnID;
        hashtable[(byte)1] = leftHandPos;
        hashtable[(byte)2] = rightHandPos;
        hashtable[(byte)3] = headPos;
        hashtable[(byte)4] = leftHandRot;
        hashtable[(byte)5] = rightHandRot;
        hashtable[(byte)6] = headRot;
        hashtable[(byte)7] = GetEstimatedServerMs();
        PhotonNetwork.networkingPeer.OpRaiseEvent(23, hashtable, false, null);
    }

    /// <summary>
    /// The only sender here whose reliability the caller chooses. The receiver reads keys 0–2 and
    /// fires at once with no timestamp check, so every delivered fire event produces a shot.
    /// </summary>
    public void SendConfigurableGroundTurretFire(int inTurretCombatTargetID, int boltID, Vector3 aimAtPoint, bool reliable)
    {
        Hashtable hashtable = GetEmptyHashtableOfCapacity(4);
        hashtable[(byte)0] = inTurretCombatTargetID;
        hashtable[(byte)1] = boltID;
        hashtable[(byte)2] = aimAtPoint;
        hashtable[(byte)3] = GetEstimatedServerMs();
        PhotonNetwork.networkingPeer.OpRaiseEvent(17, hashtable, reliable, null);
    }

    /// <summary>
    /// Spawns the explosion prefab at the given index, which must lie within ShipExplosions. Scale
    /// is made uniform from the instance's x scale times 0.2, so an instance at x = 5 ends at (1,
    /// 1, 1). Index 0 posts one sound event and every other index posts the other. Only non-player
    /// ships raise the enemies-destroyed count.
    /// </summary>
    [PunRPC]
    public void ClientCreateShipExplosion(Vector3 pos, Quaternion rot, int ShipExplosionID, bool isPlayerShip)
    {
        GameObject gameObject = Instantiate(PLGlobal.Instance.ShipExplosions[ShipExplosionID], pos, rot);
        gameObject.transform.localScale = Vector3.one * gameObject.transform.localScale.x * 0.2f;
        switch (ShipExplosionID)
        {
        case 0:
            PLMusic.PostEvent("play_ship_intrepid_external_destroyed", gameObject);
            break;
        default:
            PLMusic.PostEvent("play_ship_enemy_smallsecuritydrone_explode", gameObject);
            break;
        }
        if (!isPlayerShip)
        {
            PLNetworkManager.Instance.NumEnemiesDestroyed++;
        }
    }

    public void HandleVRHandPositionUpdate(Hashtable inData)
    {
        // Keys and types mirror SendUnreliableVRHandPosUpdateToOthers. A missing key or a
        // different type makes the unboxing cast throw.
        int inPawnID = (int)inData[(byte)0];
        Vector3 leftHandPos = (Vector3)inData[(byte)1];
        Vector3 rightHandPos = (Vector3)inData[(byte)2];
        Vector3 headPos = (Vector3)inData[(byte)3];
        Quaternion leftHandRot = (Quaternion)inData[(byte)4];
        Quaternion rightHandRot = (Quaternion)inData[(byte)5];
        Quaternion headRot = (Quaternion)inData[(byte)6];
        int num = (int)inData[(byte)7];
        PLPawn pawnOfID = PLGameStatic.Instance.GetPawnOfID(inPawnID);
        // An update for a pawn not found locally is dropped.
        if (pawnOfID != null)
        {
            pawnOfID.VRNetUpdate(leftHandPos, rightHandPos, headPos, leftHandRot, rightHandRot, headRot, num);
        }
    }

    public void HandleScreenCaptureUpdateAbsolute(Hashtable inData)
    {
        int inShipID = (int)inData[(byte)0];
        int inScreenID = (int)inData[(byte)1];
        float num = (float)inData[(byte)2];
        int num2 = (int)inData[(byte)3];
        PLShipInfo pLShipInfo = null;
        pLShipInfo = (PLEncounterManager.Instance.GetShipFromID(inShipID) as PLShipInfo);
        // Stops when the ship is not a PLShipInfo or has no screen base.
        if (!(pLShipInfo != null) || !(pLShipInfo.MyScreenBase != null))
        {
            return;
        }
        foreach (PLUIScreen allScreen in pLShipInfo.MyScreenBase.AllScreens)
        {
            // Cloned screens are skipped, and only the first screen with the ID is changed.
            if (allScreen != null && !allScreen.IsClonedScreen && allScreen.ScreenID == inScreenID)
            {
                // Absolute: the value becomes exactly the received factor.
                allScreen.PlayerControlAlpha = num;
                break;
            }
        }
    }

    public void HandleScreenCaptureUpdate(Hashtable inData)
    {
        int inShipID = (int)inData[(byte)0];
        int inScreenID = (int)inData[(byte)1];
        float num = (float)inData[(byte)2];
        int num2 = (int)inData[(byte)3];
        PLShipInfo pLShipInfo = null;
        pLShipInfo = (PLEncounterManager.Instance.GetShipFromID(inShipID) as PLShipInfo);
        if (!(pLShipInfo != null) || !(pLShipInfo.MyScreenBase != null))
        {
            return;
        }
        foreach (PLUIScreen allScreen in pLShipInfo.MyScreenBase.AllScreens)
        {
            if (allScreen != null && !allScreen.IsClonedScreen && allScreen.ScreenID == inScreenID)
            {
                // Relative: with PlayerControlAlpha at 0.4 and a factor of 0.1 this gives 0.5,
                // where the absolute handler would give 0.1. No clamping happens here.
                allScreen.PlayerControlAlpha += num;
                break;
            }
        }
    }

    public void HandleNewGroundTurretFire(Hashtable inData)
    {
        int num = (int)inData[(byte)0];
        int inBoltID = (int)inData[(byte)1];
        Vector3 inAimAtPoint = (Vector3)inData[(byte)2];
        // Scans every ground turret; the first with the matching CombatTargetID fires, and the
        // rest are skipped.
        foreach (PLGroundTurret allGroundTurret in PLGameStatic.Instance.AllGroundTurrets)
        {
            if (allGroundTurret != null && allGroundTurret.CombatTargetID == num)
            {
                allGroundTurret.FireShot(inBoltID, inAimAtPoint);
                break;
            }
        }
    }

    public void HandleNewSpaceTurretUpdate(Hashtable inData)
    {
        // Keys are read out of order: timestamp from 3, ID from 0, target from 2. The rotation is
        // unboxed only after the packet passes the staleness check.
        int num = (int)inData[(byte)3];
        int num2 = (int)inData[(byte)0];
        int num3 = (int)inData[(byte)2];
        // An ID of -1 is rejected before it touches the timestamp map.
        if (num2 == -1)
        {
            return;
        }
        // The first update for an ID seeds int.MinValue, so any timestamp passes.
        if (!LastSpaceTurretUpdateRecieveTime.ContainsKey(num2))
        {
            LastSpaceTurretUpdateRecieveTime[num2] = int.MinValue;
        }
        // Staleness filter: with 1000 stored, packets stamped 990 or 1000 are dropped, and one
        // stamped 1010 is stored and applied.
        if (!(num > LastSpaceTurretUpdateRecieveTime[num2]))
        {
            return;
        }
        // The stamp is recorded before the game check below. A packet discarded for lack of a
        // current game still raises the bar for later ones.
        LastSpaceTurretUpdateRecieveTime[num2] = num;
        Quaternion inNetRot = (Quaternion)inData[(byte)1];
        if ((!(PLNetworkManager.Instance != null) || !(PLNetworkManager.Instance.CurrentGame != null)))
        {
            return;
        }
        foreach (PLSpaceTarget value in PLEncounterManager.Instance.AllSpaceTargets.Values)
        {
            if (value != null && value.SpaceTargetID == num2)
            {
                // The search ends at the first target with the ID, even if that target is not a
                // PLSpaceTurret, in which case nothing is updated.
                PLSpaceTurret pLSpaceTurret = value as PLSpaceTurret;
                if (pLSpaceTurret != null)
                {
                    pLSpaceTurret.NetworkUpdate(inNetRot, num3);
                }
                break;
            }
        }
    }

    public void HandleNewGroundTurretUpdate(Hashtable inData)
    {
        int num = (int)inData[(byte)3];
        int num2 = (int)inData[(byte)0];
        int inTargetID = (int)inData[(byte)2];
        if (num2 == -1)
        {
            return;
        }
        // Ground turrets share LastPawnUpdateRecieveTime with pawn bases, investigators and combat
        // targets, so all those updates are ordered against one stamp per ID.
        if (!LastPawnUpdateRecieveTime.ContainsKey(num2))
        {
            LastPawnUpdateRecieveTime[num2] = int.MinValue;
        }
        if (!(num > LastPawnUpdateRecieveTime[num2]))
        {
            return;
        }
        LastPawnUpdateRecieveTime[num2] = num;
        Quaternion inNetRot = (Quaternion)inData[(byte)1];
        if ((!(PLNetworkManager.Instance != null) || !(PLNetworkManager.Instance.CurrentGame != null)))
        {
            return;
        }
        foreach (PLGroundTurret allGroundTurret in PLGameStatic.Instance.AllGroundTurrets)
        {
            if (allGroundTurret != null && allGroundTurret.CombatTargetID == num2)
            {
                allGroundTurret.NetworkUpdate(inNetRot, inTargetID);
                break;
            }
        }
    }

    public void HandleNewPawnBasePosition(Hashtable inData)
    {
        int num = (int)inData[(byte)3];
        int num2 = (int)inData[(byte)0];
        if (num2 == -1)
        {
            return;
        }
        // Same seeding and staleness rule as the other filtered handlers.
        if (!LastPawnUpdateRecieveTime.ContainsKey(num2))
        {
            LastPawnUpdateRecieveTime[num2] = int.MinValue;
        }
        if (!(num > LastPawnUpdateRecieveTime[num2]))
        {
            return;
        }
        LastPawnUpdateRecieveTime[num2] = num;
        Vector3 inNetPos = (Vector3)inData[(byte)1];
        Quaternion inNetRot = (Quaternion)inData[(byte)2];
        if ((!(PLNetworkManager.Instance != null) || !(PLNetworkManager.Instance.CurrentGame != null)))
        {
            return;
        }
        // Applies to the first pawn base whose CombatTargetID matches; the sent ID is compared
        // with CombatTargetID.
        foreach (PLPawnBase allPawnBase in PLGameStatic.Instance.AllPawnBases)
        {
            if (allPawnBase != null && allPawnBase.CombatTargetID == num2)
            {
                allPawnBase.NetworkUpdate(inNetPos, inNetRot);
                break;
            }
        }
    }

    public void HandleNewInvestigatorUpdate(Hashtable inData)
    {
        // The timestamp comes from key 4 here because the investigator payload has one more field
        // than the others.
        int num = (int)inData[(byte)4];
        int num2 = (int)inData[(byte)0];
        if (num2 == -1)
        {
            return;
        }
        if (!LastPawnUpdateRecieveTime.ContainsKey(num2))
        {
            LastPawnUpdateRecieveTime[num2] = int.MinValue;
        }
        if (!(num > LastPawnUpdateRecieveTime[num2]))
        {
            return;
        }
        LastPawnUpdateRecieveTime[num2] = num;
        Vector3 inNetPos = (Vector3)inData[(byte)1];
        Quaternion inNetRot = (Quaternion)inData[(byte)2];
        Vector3 inLastNetScanPos = (Vector3)inData[(byte)3];
        if ((!(PLNetworkManager.Instance != null) || !(PLNetworkManager.Instance.CurrentGame != null)))
        {
            return;
        }
        foreach (PLCombatTarget allCombatTarget in PLGameStatic.Instance.AllCombatTargets)
        {
            if (allCombatTarget != null && allCombatTarget.CombatTargetID == num2)
            {
                // Any matching combat target gets position and rotation, but only a
                // PLCUInvestigatorDrone also keeps the scan position.
                allCombatTarget.NetworkUpdate(inNetPos, inNetRot);
                PLCUInvestigatorDrone pLCUInvestigatorDrone = allCombatTarget as PLCUInvestigatorDrone;
                if (pLCUInvestigatorDrone != null)
                {
                    pLCUInvestigatorDrone.LastNetScanPos = inLastNetScanPos;
                }
                break;
            }
        }
    }

    public void HandleNewCombatTargetUpdate(Hashtable inData)
    {
        int num = (int)inData[(byte)3];
        int num2 = (int)inData[(byte)0];
        if (num2 == -1)
        {
            return;
        }
        if (!LastPawnUpdateRecieveTime.ContainsKey(num2))
        {
            LastPawnUpdateRecieveTime[num2] = int.MinValue;
        }
        if (!(num > LastPawnUpdateRecieveTime[num2]))
        {
            return;
        }
        LastPawnUpdateRecieveTime[num2] = num;
        Vector3 inNetPos = (Vector3)inData[(byte)1];
        Quaternion inNetRot = (Quaternion)inData[(byte)2];
        if ((!(PLNetworkManager.Instance != null) || !(PLNetworkManager.Instance.CurrentGame != null)))
        {
            return;
        }
        // Same search as the investigator handler, without the scan position step.
        foreach (PLCombatTarget allCombatTarget in PLGameStatic.Instance.AllCombatTargets)
        {
            if (allCombatTarget != null && allCombatTarget.CombatTargetID == num2)
            {
                allCombatTarget.NetworkUpdate(inNetPos, inNetRot);
                break;
            }
        }
    }

    /// <summary>
    /// Records when the request arrived, which player it targets and who sent it. Nothing else is
    /// done here.
    /// </summary>
    [PunRPC]
    public void ClientRequestAIPriorityInfo(int playerID, PhotonMessageInfo pmi)
    {
        m_AIPriorityInfo_TimeRequested = Time.time;
        m_AIPriorityInfo_TargetPlayerID = playerID;
        m_AIPriorityInfo_RequestingPlayer = pmi.sender;
    }

    /// <summary>
    /// Sets the activation time on the ship and restarts charging on its first main-turret
    /// component. An unknown ship or the lack of a main-turret component ends the call early.
    /// </summary>
    [PunRPC]
    public void ClientMainTurretChargeBegin(int shipID, int endTimeServerMilliseconds)
    {
        PLShipInfoBase pLShipInfoBase = null;
        pLShipInfoBase = PLEncounterManager.Instance.GetShipFromID(shipID);
        if (!(pLShipInfoBase != null))
        {
            return;
        }
        pLShipInfoBase.MainTurretActivationTimeServerMilliseconds = endTimeServerMilliseconds;
        List<PLShipComponent> componentsOfType = pLShipInfoBase.MyStats.GetComponentsOfType(ESlotType.E_COMP_MAINTURRET, false);
        if (componentsOfType.Count <= 0)
        {
            return;
        }
        // Direct cast: it throws if the first main-turret component is not a PLMegaTurret, so the
        // null check after it only covers a null entry.
        PLMegaTurret pLMegaTurret = (PLMegaTurret)componentsOfType[0];
        if (pLMegaTurret != null)
        {
            // Both the real and the visible charge are reset to 0 and marked as charging.
            pLMegaTurret.ChargeLevel = 0f;
            pLMegaTurret.IsCharging = true;
            pLMegaTurret.VisibleChargeLevel = 0f;
            pLMegaTurret.IsVisiblyCharging = true;
        }
    }

    /// <summary>
    /// Does nothing when there is no network manager.
    /// </summary>
    [PunRPC]
    public void WarpToCorneliaStation()
    {
        if (PLNetworkManager.Instance != null)
        {
            PLNetworkManager.Instance.WarpToRandomofSectorType(ESectorVisualIndication.CORNELIA_HUB);
        }
    }

    /// <summary>
    /// Needs both ships. Damage is applied only when ShouldProcessProj on the attacker's mega
    /// turret accepts the projectile ID.
    /// </summary>
    [PunRPC]
    public void MegaTurretDamage(int shipID, float damage, float randomNum, Vector3 localPosition, int attackingShipID, int turretID, int projID)
    {
        PLShipInfoBase pLShipInfoBase = null;
        pLShipInfoBase = PLEncounterManager.Instance.GetShipFromID(shipID);
        PLShipInfoBase pLShipInfoBase2 = null;
        pLShipInfoBase2 = PLEncounterManager.Instance.GetShipFromID(attackingShipID);
        if (!(pLShipInfoBase != null) || !(pLShipInfoBase2 != null))
        {
            return;
        }
        PLMegaTurret pLMegaTurret = pLShipInfoBase2.GetTurretAtID(turretID) as PLMegaTurret;
        if (pLMegaTurret == null || !pLMegaTurret.ShouldProcessProj(projID))
        {
            return;
        }
        // localPosition is relative to the target's exterior and is converted to world space
        // before the facing test.
        Vector3 position = pLShipInfoBase.Exterior.transform.TransformPoint(localPosition);
        bool inIgnoreFacing = false;
        Vector3 normalized = (position - pLShipInfoBase.Exterior.transform.position).normalized;
        Vector3 up = -pLShipInfoBase.Exterior.transform.up;
        // Compares the direction from ship centre to hit point with the ship's down vector. A hit
        // straight above gives -1 and keeps the facing check. A hit level with the centre gives 0
        // and one below gives 1; both exceed -0.1, so facing is ignored. Only hits more than about
        // 5.7 degrees above the ship's horizontal plane keep facing.
        if (Vector3.Dot(normalized, up) > -0.1f)
        {
            inIgnoreFacing = true;
        }
        // Mega-turret damage is always passed as E_BEAM, with -1 as the fifth argument.
        pLShipInfoBase.TakeDamage(damage, inIgnoreFacing, EDamageType.E_BEAM, randomNum, -1, pLShipInfoBase2, turretID);
    }

    /// <summary>
    /// ID 0 spawns a free-standing turret explosion even if the ship is unknown. ID 1 needs the
    /// ship and parents a lightning explosion to its exterior so it moves with it. Any other ID
    /// spawns no prefab. The shield light is added whenever the ship exists.
    /// </summary>
    [PunRPC]
    public void LaserTurretExplosion(Vector3 inWorldLoc, int shipID, int explosionID)
    {
        PLShipInfoBase pLShipInfoBase = null;
        pLShipInfoBase = PLEncounterManager.Instance.GetShipFromID(shipID);
        if (explosionID == 0)
        {
            UnityEngine.Object.Instantiate(PLGlobal.Instance.TurretExplosionPrefab, inWorldLoc, Quaternion.identity);
        }
        else if (explosionID == 1 && pLShipInfoBase != null)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(PLGlobal.Instance.LightningExplosionPrefab, inWorldLoc, Quaternion.identity);
            gameObject.transform.parent = pLShipInfoBase.ExteriorTransformCached;
        }
        if (pLShipInfoBase != null)
        {
            PLGlobal.Instance.CreateShieldEffectLight(inWorldLoc, pLShipInfoBase.ExteriorTransformCached, 0.5f, pLShipInfoBase);
        }
    }

    /// <summary>
    /// Handles one beam tick. If shipID names a ship, the tick is checked against the laser
    /// turret's per-projectile counter; when the tick is new, an explosion plays locally and the
    /// ship takes damage of the turret's own type. Otherwise shipID is looked up as a space target,
    /// which takes damage alone. Both paths need the attacking ship and a PLLaserTurret at
    /// inTurretID.
    /// </summary>
    [PunRPC]
    public void LaserTurretDamage(int shipID, int inAttackingShipID, float damage, float randomNum, Vector3 localPosition, int inTurretID, int inProjID, int inBeamTickCount, int turretID)
    {
        PLShipInfoBase pLShipInfoBase = null;
        pLShipInfoBase = PLEncounterManager.Instance.GetShipFromID(shipID);
        PLShipInfoBase pLShipInfoBase2 = null;
        pLShipInfoBase2 = PLEncounterManager.Instance.GetShipFromID(inAttackingShipID);
        // Looked up up front but used only when no ship has this ID.
        PLSpaceTarget spaceTargetFromID = PLEncounterManager.Instance.GetSpaceTargetFromID(shipID);
        if (pLShipInfoBase != null && pLShipInfoBase2 != null)
        {
            PLLaserTurret pLLaserTurret = pLShipInfoBase2.GetTurretAtID(inTurretID) as PLLaserTurret;
            if (pLLaserTurret != null)
            {
                ProjBeamCounter counterForProjID = pLLaserTurret.GetCounterForProjID(inProjID);
                if (!counterForProjID.HasProcessedBeamTickCounter(inBeamTickCount))
                {
                    Vector3 vector = pLShipInfoBase.Exterior.transform.TransformPoint(localPosition);
                    bool inIgnoreFacing = false;
                    Vector3 normalized = (vector - pLShipInfoBase.Exterior.transform.position).normalized;
                    Vector3 up = -pLShipInfoBase.Exterior.transform.up;
                    if (Vector3.Dot(normalized, up) > -0.1f)
                    {
                        inIgnoreFacing = true;
                    }
                    // Called as a plain method, so the explosion plays only on this client, using
                    // the turret's explosion ID.
                    LaserTurretExplosion(vector, pLShipInfoBase.ShipID, pLLaserTurret.laserTurretExplosionID);
                    // TakeDamage receives turretID, a parameter separate from the inTurretID used
                    // for the turret lookup.
                    pLShipInfoBase.TakeDamage(damage, inIgnoreFacing, pLLaserTurret.LaserDamageType, randomNum, -1, pLShipInfoBase2, turretID);
                }
            }
        }
        else
        {
            if (!(spaceTargetFromID != null) || !(pLShipInfoBase2 != null))
            {
                return;
            }
            PLLaserTurret pLLaserTurret2 = pLShipInfoBase2.GetTurretAtID(inTurretID) as PLLaserTurret;
            if (pLLaserTurret2 != null)
            {
                ProjBeamCounter counterForProjID2 = pLLaserTurret2.GetCounterForProjID(inProjID);
                if (!counterForProjID2.HasProcessedBeamTickCounter(inBeamTickCount))
                {
                    // Space targets receive only the amount: no explosion, facing or damage type.
                    spaceTargetFromID.TakeDamage(damage);
                }
            }
        }
    }

    public void HandleStarmapSectorUpdate(Hashtable inData)
    {
    }

    /// <summary>
    /// The explosion ID indexes MegaTurretExplosionPrefabs and must be in range. The prefab spawns
    /// even for an unknown ship; the shield light appears only for a known one.
    /// </summary>
    [PunRPC]
    public void MegaTurretExplosion(Vector3 inWorldLoc, int shipID, int megaTurretExplosionID)
    {
        PLShipInfoBase pLShipInfoBase = null;
        pLShipInfoBase = PLEncounterManager.Instance.GetShipFromID(shipID);
        UnityEngine.Object.Instantiate(PLGlobal.Instance.MegaTurretExplosionPrefabs[megaTurretExplosionID], inWorldLoc, Quaternion.identity);
        if (pLShipInfoBase != null)
        {
            PLGlobal.Instance.CreateShieldEffectLight(inWorldLoc, pLShipInfoBase.ExteriorTransformCached, 0.5f, pLShipInfoBase);
        }
    }

    /// <summary>
    /// Requires both ships and the send-queue ID in the sending ship's queue. The attempt count for
    /// the target ship is overwritten, not added to.
    /// </summary>
    [PunRPC]
    public void VirusBroadcastAttempt(int shipID, int targetShipID, int virusSendQueueID, int attemptCount, int lastSendQueueTime)
    {
        PLShipInfoBase pLShipInfoBase = null;
        pLShipInfoBase = PLEncounterManager.Instance.GetShipFromID(shipID);
        PLShipInfoBase pLShipInfoBase2 = null;
        pLShipInfoBase2 = PLEncounterManager.Instance.GetShipFromID(targetShipID);
        if (pLShipInfoBase != null && pLShipInfoBase2 != null && pLShipInfoBase.VirusSendQueue.Forward.ContainsKey(virusSendQueueID))
        {
            PLVirus pLVirus = pLShipInfoBase.VirusSendQueue.Forward[virusSendQueueID];
            if (pLVirus != null)
            {
                if (!pLVirus.AttemptCounterMap.ContainsKey(pLShipInfoBase2.ShipID))
                {
                    pLVirus.AttemptCounterMap.Add(pLShipInfoBase2.ShipID, attemptCount);
                }
                else
                {
                    pLVirus.AttemptCounterMap[pLShipInfoBase2.ShipID] = attemptCount;
                }
            }
            // Updated whenever the queue entry exists, even if the stored virus is null.
            pLShipInfoBase.LastVirusSendQueueTime = lastSendQueueTime;
        }
    }

    /// <summary>
    /// The ship may not exist yet when this arrives, so the queue insert is deferred to a
    /// coroutine.
    /// </summary>
    [PunRPC]
    public void AddToSendQueue(int shipID, int sendQueueID, int virusType, int serverTime)
    {
        Debug.Log("AddToSendQueue: shipID-" + shipID + "   sendQueueID-" + sendQueueID);
        StartCoroutine(LateAddToSendQueue(shipID, sendQueueID, virusType, serverTime));
    }

    /// <summary>
    /// Polls every 0.05 s with no limit until the ship exists. It then adds a new virus of the
    /// given type with the given server time, unless the queue already holds that ID, so a repeated
    /// RPC adds nothing.
    /// </summary>
    private IEnumerator LateAddToSendQueue(int shipID, int sendQueueID, int virusType, int serverTime)
    {
        PLShipInfoBase ship = null;
        while (ship == null)
        {
            ship = PLEncounterManager.Instance.GetShipFromID(shipID);
            if (ship == null)
            {
                yield return new WaitForSeconds(0.05f);
            }
        }
        if (!ship.VirusSendQueue.ForwardDictionary.ContainsKey(sendQueueID))
        {
            PLVirus pLVirus = new PLVirus((EVirusType)virusType, 0, 0);
            pLVirus.InitialTime = serverTime;
            ship.VirusSendQueue.Add(sendQueueID, pLVirus);
            pLVirus.Sender = ship;
            Debug.Log("adding virus from send queue: id-" + sendQueueID + "   name-" + pLVirus.Name);
        }
    }

    /// <summary>
    /// Replies only to the requesting client by calling RecieveVirusSetupInfo on pmi.sender with
    /// the virus's two times; the RPC name string must match that method's name. An unknown ship or
    /// net ID gets no reply.
    /// </summary>
    [PunRPC]
    public void AskServerForVirusSetupInfo(int shipID, int virusNetID, PhotonMessageInfo pmi)
    {
        PLShipInfoBase pLShipInfoBase = null;
        pLShipInfoBase = PLEncounterManager.Instance.GetShipFromID(shipID);
        if (pLShipInfoBase != null)
        {
            PLVirus componentFromNetID = pLShipInfoBase.MyStats.GetComponentFromNetID<PLVirus>(virusNetID);
            if (componentFromNetID != null)
            {
                base.photonView.RPC("RecieveVirusSetupInfo", pmi.sender, shipID, virusNetID, componentFromNetID.InitialTime, componentFromNetID.InitialInfectionTime);
            }
        }
    }

    [PunRPC]
    public void CreateTSRoom()
    {
        PLVoiceChatManager.Instance.CreateTSRoom();
    }

    /// <summary>
    /// Deferred to a coroutine because the ship or virus may not yet exist locally.
    /// </summary>
    [PunRPC]
    public void RecieveVirusSetupInfo(int shipID, int virusNetID, int virusInitialTime, int virusInitialInfectionTime)
    {
        StartCoroutine(LateRecieveVirusSetupInfo(shipID, virusNetID, virusInitialTime, virusInitialInfectionTime));
    }

    /// <summary>
    /// Polls once per frame with no limit, first for the ship and then for the virus. It yields
    /// even after a successful lookup, so the times are set at least two frame ends after the RPC.
    /// </summary>
    private IEnumerator LateRecieveVirusSetupInfo(int shipID, int virusNetID, int virusInitialTime, int virusInitialInfectionTime)
    {
        PLShipInfoBase ship = null;
        while (ship == null)
        {
            ship = PLEncounterManager.Instance.GetShipFromID(shipID);
            yield return new WaitForEndOfFrame();
        }
        PLVirus virus = null;
        while (virus == null)
        {
            virus = ship.MyStats.GetComponentFromNetID<PLVirus>(virusNetID);
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("LateRecieveVirusSetupInfo: " + virusInitialInfectionTime);
        virus.InitialInfectionTime = virusInitialInfectionTime;
        virus.InitialTime = virusInitialTime;
    }

    /// <summary>
    /// Clears the ship's whole send queue; unknown ship IDs are ignored.
    /// </summary>
    [PunRPC]
    public void ClearSendQueue(int shipID)
    {
        PLShipInfoBase pLShipInfoBase = null;
        pLShipInfoBase = PLEncounterManager.Instance.GetShipFromID(shipID);
        if (pLShipInfoBase != null)
        {
            pLShipInfoBase.VirusSendQueue.Clear();
        }
    }

    /// <summary>
    /// Deferred to a coroutine like the other virus setups.
    /// </summary>
    [PunRPC]
    public void SetupSelfInfectedVirus(int shipID, int virusNetID, int inInitialTime)
    {
        StartCoroutine(LateSetupSelfInfectedVirus(shipID, virusNetID, inInitialTime));
    }

    /// <summary>
    /// Polls every 0.05 s, and totalLoops is shared by both waits. Once it passes 500 the coroutine
    /// stops, so after about 25 seconds in total the virus is left untouched.
    /// </summary>
    private IEnumerator LateSetupSelfInfectedVirus(int shipID, int virusNetID, int inInitialTime)
    {
        PLShipInfoBase ship = null;
        int totalLoops = 0;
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
        PLVirus virus = null;
        while (virus == null)
        {
            // Guards MyStats; while it is null the loop keeps waiting.
            if (ship != null && ship.MyStats != null)
            {
                virus = ship.MyStats.GetComponentFromNetID<PLVirus>(virusNetID);
            }
            yield return new WaitForSeconds(0.05f);
            totalLoops++;
            if (totalLoops > 500)
            {
                yield break;
            }
        }
        virus.Sender = ship;
        virus.InitialTime = inInitialTime;
        // Adds the ship ID at most once, so a repeat of this RPC does not duplicate it.
        if (!virus.InfectionCompletedOnShips.Contains(ship.ShipID))
        {
            virus.InfectionCompletedOnShips.Add(ship.ShipID);
        }
    }

    /// <summary>
    /// Forwards all arguments unchanged to the LateVirusLateSuccess coroutine, which runs on this
    /// component.
    /// </summary>
    [PunRPC]
    public void VirusLateSuccess(int shipID, int enemyShipID, int virusType, int inNetID, int inInitialTime, int inInitialInfectionTime, int sendQueueID)
    {
        StartCoroutine(LateVirusLateSuccess(shipID, enemyShipID, virusType, inNetID, inInitialTime, inInitialInfectionTime, sendQueueID));
    }
}
