/*
 * Defines a special ship type as a subclass of PLShipInfo, overriding its setup, scrap,
 * bot-inventory and display-name hooks. SetupShipStats runs the base setup first, then sets this
 * hull's slot limits, fuel and faction. It installs the default loadout only when default
 * components are wanted and the call runs on the Photon master client or for a stats preview.
 * LeaveExtraScrap and CreateDefaultItemsForEnemyBotPlayer change shared state through the PLServer
 * singleton: one broadcasts an RPC, the other takes item IDs from the server-wide counter.
 */
using System;
using Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PLIntrepidCommanderInfo : PLShipInfo
{
    /// <summary>
    /// Calls the base first, so every assignment below overrides what the base set for the same
    /// fields rather than being overwritten by it.
    /// </summary>
    public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
    {
        base.SetupShipStats(previewStats, startingPlayerShip);
        this.ShipTypeID = EShipType.E_INTREPID_SC;
        this.GX_ID = 7;
        this.ReverseThrustEnabled = true;
        // Slot limits are set before any component is added, so the loadout below is placed
        // against these limits (for example CPU 8, cargo 12).
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 8);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 4);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 2);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_MAINTURRET, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_CARGO, 12);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULLPLATING, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_NUCLEARDEVICE, 2);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_TRACKERMISSILE, 2);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_CAPTAINS_CHAIR, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_SALVAGE_SYSTEM, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_SENSORDISH, 1);



        // The screen theme is applied only when a screen object exists; with no screen the
        // assignment is skipped and nothing else depends on it here.
        if (this.MyScreenBase != null)
        {
            this.MyScreenBase.ScreenThemeAtlas = PLGlobal.Instance.CurvedThemeAtlas;
        }
        this.NumberOfFuelCapsules = 20;
        this.FactionID = 0;
        // The random source is seeded from the persistent ship info with a fixed 0. The same ship
        // therefore gets the same chaos rolls on every setup. It is created even when no
        // components are added below.
        PLRand shipDeterministicRand = PLShipInfoBase.GetShipDeterministicRand(this.PersistantShipInfo, 0);
        if (this.ShouldCreateDefaultComponents)
        {
            // Only the master client or a preview builds the loadout, so a non-master client
            // running a normal setup adds no default components here.
            if (PhotonNetwork.isMasterClient || previewStats)
            {
                this.MyStats.AddShipComponent(new PLLaserTurret(4, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLBurstTurret(4, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLMegaTurretCU(0, 1), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLCaptainsChair(ECaptainsChairType.E_COLONIAL_CLASSIC, 0, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLExtractor(EExtractorType.E_STARSALVAGE_E70, 0, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLSensor_EM(5), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLSensor_Quantum(1), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLSensor_Radioactive(0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLSensor_LifeForm(0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLSensorDish(ESensorDishType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, 3), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLHullPlating(EHullPlatingType.E_HULLPLATING_CCGE, 0), -1, ESlotType.E_COMP_NONE);
                // Each Next() % 50 gives a value from 0 to 49, which is passed to GetChaosBoost.
                // The result is added to the base level of 3. The six rolls are drawn in a fixed
                // order: reactor, shield, two shield coprocessors, then two cyber-defense CPUs.
                // Reordering or inserting a roll shifts which component gets which value.
                this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR_MK3, 3 + base.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_CGF_HEAVY_MK3, 3 + base.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_JUMP_PROCESSOR, 0), -1, ESlotType.E_COMP_NONE);
                // The two shield coprocessors each draw their own roll, so their levels can differ
                // even though both start from 1.
                this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR, 1 + base.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR, 1 + base.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 2 + base.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 2 + base.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLOxygenGenerator(EO2GeneratorType.E_O2_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLNuclearDevice(ENuclearDeviceType.CU_ENFORCER, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLTrackerMissile(ETrackerMissileType.NORMAL, 0, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.UNION, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.CIVILIAN, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
                // Eight warp drive programs are added, three of them identical shield boosters.
                // Each is a separate component instance.
                this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 0, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 0, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 0, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.THRUSTER_BOOST, 0, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SITTING_DUCK_VIRUS_PROGRAM, 0, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.PHALANX_VIRUS_PROGRAM, 0, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.REMOVE_ALL_VIRUSES, 0, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.FULL_HEAL_ALL_SYSTEMS, 0, 0), -1, ESlotType.E_COMP_NONE);
            }
        }
    }

    /// <summary>
    /// The base scrap runs first, and then one extra specific scrap item is requested on every
    /// client.
    /// </summary>
    public override void LeaveExtraScrap()
    {
        base.LeaveExtraScrap();
        // The spawn point is the exterior position plus a random unit vector scaled by 20, so it
        // lies exactly 20 units away in a random direction. The exterior position is sent as the
        // second argument. The component hash is cast to int for the RPC payload.
        PLServer.Instance.photonView.RPC("CreateSpecificShipScrapAtLocation", PhotonTargets.All, new object[]
        {
            this.Exterior.transform.position + UnityEngine.Random.onUnitSphere * 20f,
            this.Exterior.transform.position,
            (int)PLShipComponent.createHashFromInfo(11, 1, 0, 0, 12),
            true
        });
    }

    /// <summary>
    /// Gives a bot player its starting items. Every ID comes from the shared
    /// PLServer.PawnInvItemIDCounter, so each item gets a distinct ID for as long as all callers
    /// use this counter.
    /// </summary>
    public override void CreateDefaultItemsForEnemyBotPlayer(PLPlayer inPlayer)
    {
        PLPawnInventory myInventory = inPlayer.MyInventory;
        PLServer instance = PLServer.Instance;
        int pawnInvItemIDCounter;
        // This is a post-increment. The current counter value goes into pawnInvItemIDCounter and
        // is used as the item ID, and the server counter moves up by one. For example, a counter
        // of 40 gives item 40 and leaves the counter at 41.
        instance.PawnInvItemIDCounter = (pawnInvItemIDCounter = instance.PawnInvItemIDCounter) + 1;
        // The first three items are given to every bot, whatever its class.
        myInventory.UpdateItem(pawnInvItemIDCounter, 3, 0, 2, 2);
        PLPawnInventory myInventory2 = inPlayer.MyInventory;
        PLServer instance2 = PLServer.Instance;
        instance2.PawnInvItemIDCounter = (pawnInvItemIDCounter = instance2.PawnInvItemIDCounter) + 1;
        myInventory2.UpdateItem(pawnInvItemIDCounter, 4, 0, 2, 3);
        PLPawnInventory myInventory3 = inPlayer.MyInventory;
        PLServer instance3 = PLServer.Instance;
        instance3.PawnInvItemIDCounter = (pawnInvItemIDCounter = instance3.PawnInvItemIDCounter) + 1;
        myInventory3.UpdateItem(pawnInvItemIDCounter, 13, 0, 2, 4);
        // Class 0 gets two more items and returns early, for five in total. Any other class falls
        // through and gets one different item, for four in total. With a starting counter of 40, a
        // class 0 bot uses IDs 40–44 and leaves the counter at 45.
        if (inPlayer.GetClassID() == 0)
        {
            PLPawnInventory myInventory4 = inPlayer.MyInventory;
            PLServer instance4 = PLServer.Instance;
            instance4.PawnInvItemIDCounter = (pawnInvItemIDCounter = instance4.PawnInvItemIDCounter) + 1;
            myInventory4.UpdateItem(pawnInvItemIDCounter, 10, 0, 2, 1);
            PLPawnInventory myInventory5 = inPlayer.MyInventory;
            PLServer instance5 = PLServer.Instance;
            instance5.PawnInvItemIDCounter = (pawnInvItemIDCounter = instance5.PawnInvItemIDCounter) + 1;
            myInventory5.UpdateItem(pawnInvItemIDCounter, 13, 0, 2, 5);
            return;
        }
        PLPawnInventory myInventory6 = inPlayer.MyInventory;
        PLServer instance6 = PLServer.Instance;
        instance6.PawnInvItemIDCounter = (pawnInvItemIDCounter = instance6.PawnInvItemIDCounter) + 1;
        myInventory6.UpdateItem(pawnInvItemIDCounter, 11, 0, 2, 1);
    }

    /// <summary>
    /// Returns a fixed literal that does not depend on any ship state.
    /// </summary>
    public override string GetShipTypeName()
    {
        return "Бесстрашный особый";
    }

    /// <summary>
    /// Adds nothing beyond the base serialization, so this ship sends and receives exactly what
    /// PLShipInfo does.
    /// </summary>
    public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        base.OnPhotonSerializeView(stream, info);
    }

    /// <summary>
    /// Only delegates to the base per-frame update.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
}
