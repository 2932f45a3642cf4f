/*
 * Sets up a stealth-oriented ship type: SetupShipStats assigns mass, reverse thrust, slot limits,
 * fuel capsules and faction, then builds a loadout when one is wanted. Starting player ships get a
 * fixed set of parts. Other ships get parts picked from one PLRand derived from PersistantShipInfo
 * and scaled by the server's chaos level. Both paths then add a shared set of fixed parts.
 * ShipFinalCalculateStats halves EMSignature after the base calculation, and the text getters
 * return fixed Russian strings.
 */
using UnityEngine;

public class PLStarGazerInfo : PLShipInfo
{
    public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
    {
        // Base setup runs first, so every value assigned below applies on top of what it put into
        // MyStats and the ship fields.
        base.SetupShipStats(previewStats, startingPlayerShip);
        this.ShipTypeID = EShipType.E_STARGAZER;
        this.ThrusterSFXEventName = "ship_stargazer_external_thruster_large";
        this.MyStats.Mass = 540f;
        this.ReverseThrustEnabled = true;
        // These are the slot capacities for this type, and the loadout below stays within them.
        // For example, it adds two turrets for two turret slots and one tracker missile for one
        // missile slot.
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 5);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 5);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 2);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_MAINTURRET, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_CARGO, 12);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_HIDDENCARGO, 4);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULLPLATING, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_TRACKERMISSILE, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 2);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_CAPTAINS_CHAIR, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_SALVAGE_SYSTEM, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_SENSORDISH, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_CLOAKING_SYS, 1);
        // The nuclear device limit is set to 0 explicitly, and the loadout adds no nuclear device.
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_NUCLEARDEVICE, 0);
        if (this.MyScreenBase != null)
        {
            this.MyScreenBase.ScreenThemeAtlas = PLGlobal.Instance.SquareThemeAtlas;
        }
        this.NumberOfFuelCapsules = 15;
        this.FactionID = 1;
        // ShouldCreateDefaultComponents gates the whole loadout. Within it, only the master client
        // or a preview adds parts, so the parts are not created separately on every client.
        if (this.ShouldCreateDefaultComponents && (PhotonNetwork.isMasterClient || previewStats))
        {
            // These parts are added whatever the startingPlayerShip flag is; only the block below
            // depends on it.
            this.MyStats.AddShipComponent(new PLMegaTurret(), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLExtractor(EExtractorType.E_AOG_REMOVER, 0, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLCaptainsChair(ECaptainsChairType.E_COLONIAL_CLASSIC, 0, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLSensor_Quantum(0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLSensor_Radioactive(0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLSensor_LifeForm(0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLSensorDish(ESensorDishType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLCloakingSystem(ECloakingSystemType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLTrackerMissile(ETrackerMissileType.SHIELD_PIERCE, 0, 0), -1, ESlotType.E_COMP_NONE);
            // A starting player ship gets a fixed loadout with set levels and makes no random
            // draws.
            if (startingPlayerShip)
            {
                this.MyStats.AddShipComponent(new PLSensor_EM(2), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_GTC_QUIET_CUPCAKE, 1), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_GTC_BLUE_GOOSE, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLLaserTurret(1, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLLaserTurret(1, 0), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 1), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 1), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 1), -1, ESlotType.E_COMP_NONE);
            }
            else
            {
                // Every random choice below comes from this one generator in a fixed order. The
                // order is: the EM sensor boost, the four rolls, then the turret, hull, reactor,
                // shield, CPU and thruster boosts. Each call takes the next value, so adding,
                // removing or reordering a draw changes what every later part receives.
                PLRand rand = PLShipInfoBase.GetShipDeterministicRand(this.PersistantShipInfo, 0);
                // Each level is the result of GetChaosBoost, fed rand.Next() % 50L cast to int,
                // plus a written base where one exists. Here that base is 2 for the EM sensor.
                this.MyStats.AddShipComponent(new PLSensor_EM(2 + this.GetChaosBoost((int)(rand.Next() % 50L))), -1, ESlotType.E_COMP_NONE);
                // Each roll is half a NextFloat draw plus 0.12 per chaos level, clamped to 0..1.
                // With a draw of 0.9 and ChaosLevel 0 the roll is 0.45; with ChaosLevel 4 the same
                // draw gives 0.45 + 0.48 = 0.93. The rolls are drawn in shield, hull, reactor,
                // turret order but used in turret, hull, reactor, shield order.
                float shieldRoll = Mathf.Clamp01(rand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
                float hullRoll = Mathf.Clamp01(rand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
                float reactorRoll = Mathf.Clamp01(rand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
                float turretRoll = Mathf.Clamp01(rand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
                // The turret roll picks a pair by the thresholds 0.3, 0.5, 0.7 and 0.9. A roll of
                // 0.45 gives two railguns, and 0.93 gives the focus laser and phase pair. The
                // chaos term adds to every roll, pushing higher chaos levels toward the later
                // pairs.
                if (turretRoll < 0.3f)
                {
                    this.MyStats.AddShipComponent(new PLLaserTurret(this.GetChaosBoost((int)(rand.Next() % 50L)), 0), -1, ESlotType.E_COMP_NONE);
                    this.MyStats.AddShipComponent(new PLLaserTurret(this.GetChaosBoost((int)(rand.Next() % 50L)), 0), -1, ESlotType.E_COMP_NONE);
                }
                else if (turretRoll < 0.5f)
                {
                    this.MyStats.AddShipComponent(new PLRailgunTurret(this.GetChaosBoost((int)(rand.Next() % 50L)), 0), -1, ESlotType.E_COMP_NONE);
                    this.MyStats.AddShipComponent(new PLRailgunTurret(this.GetChaosBoost((int)(rand.Next() % 50L)), 0), -1, ESlotType.E_COMP_NONE);
                }
                else if (turretRoll < 0.7f)
                {
                    this.MyStats.AddShipComponent(new PLFocusLaserTurret(this.GetChaosBoost((int)(rand.Next() % 50L)), 0), -1, ESlotType.E_COMP_NONE);
                    this.MyStats.AddShipComponent(new PLRailgunTurret(this.GetChaosBoost((int)(rand.Next() % 50L)), 0), -1, ESlotType.E_COMP_NONE);
                }
                else if (turretRoll < 0.9f)
                {
                    this.MyStats.AddShipComponent(new PLFocusLaserTurret(this.GetChaosBoost((int)(rand.Next() % 50L)), 0), -1, ESlotType.E_COMP_NONE);
                    this.MyStats.AddShipComponent(new PLLaserTurret(this.GetChaosBoost((int)(rand.Next() % 50L)), 0), -1, ESlotType.E_COMP_NONE);
                }
                else
                {
                    // This last pair gets an extra base level of 1 on top of each chaos boost.
                    this.MyStats.AddShipComponent(new PLFocusLaserTurret(1 + this.GetChaosBoost((int)(rand.Next() % 50L)), 0), -1, ESlotType.E_COMP_NONE);
                    this.MyStats.AddShipComponent(new PLPhaseTurret(1 + this.GetChaosBoost((int)(rand.Next() % 50L)), 0), -1, ESlotType.E_COMP_NONE);
                }
                // Hull, reactor and shield each switch to their second type only when their own
                // roll reaches 0.8. For example, a hull roll of 0.93 gives the military-grade
                // hull. Each branch still draws one boost, so the number of draws is the same
                // either way.
                if (hullRoll < 0.8f)
                {
                    this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, this.GetChaosBoost((int)(rand.Next() % 50L))), -1, ESlotType.E_COMP_NONE);
                }
                else
                {
                    this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_MILITARYGRADE, this.GetChaosBoost((int)(rand.Next() % 50L))), -1, ESlotType.E_COMP_NONE);
                }
                if (reactorRoll < 0.8f)
                {
                    this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_GTC_QUIET_CUPCAKE, this.GetChaosBoost((int)(rand.Next() % 50L))), -1, ESlotType.E_COMP_NONE);
                }
                else
                {
                    this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR_MK3, this.GetChaosBoost((int)(rand.Next() % 50L))), -1, ESlotType.E_COMP_NONE);
                }
                if (shieldRoll < 0.8f)
                {
                    this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_GTC_BLUE_GOOSE, this.GetChaosBoost((int)(rand.Next() % 50L))), -1, ESlotType.E_COMP_NONE);
                }
                else
                {
                    // The heavy shield starts from a base level of 2 plus its boost, while the
                    // other shield branch uses the boost alone.
                    this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_HEAVY_TACTICAL_HOLOSCREEN, 2 + this.GetChaosBoost((int)(rand.Next() % 50L))), -1, ESlotType.E_COMP_NONE);
                }
                // The CPU and both thrusters take a base level of 1 plus their own boost, each
                // from a separate draw.
                this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 1 + this.GetChaosBoost((int)(rand.Next() % 50L))), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 1 + this.GetChaosBoost((int)(rand.Next() % 50L))), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 1 + this.GetChaosBoost((int)(rand.Next() % 50L))), -1, ESlotType.E_COMP_NONE);
            }
            // This shared tail is added for both starting and generated ships, after the
            // branch-specific parts.
            this.MyStats.AddShipComponent(new PLHullPlating(EHullPlatingType.E_HULLPLATING_CCGE, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_JUMP_PROCESSOR, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_GTC_SILENT_CRICKET, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLOxygenGenerator(EO2GeneratorType.E_O2_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.UNION, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.WD, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.CIVILIAN, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 0, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.INSTANT_WARP_CHARGE, 0, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.BLOCK_LONG_RANGE_COMMS, 0, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SITTING_DUCK_VIRUS_PROGRAM, 0, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.PHALANX_VIRUS_PROGRAM, 0, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.GENTLEMENS_WELCOME, 0, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SIPHEN, 0, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.RAND_SMALL, 0, 0), -1, ESlotType.E_COMP_NONE);
        }
    }

    public override string GetShipShortDesc()
    {
        return "Скрытный корабль";
    }

    public override string GetShipTypeName()
    {
        return "Звездочет";
    }

    /// <summary>
    /// The attribute text states a 50% cut in how well other ships detect this one.
    /// ShipFinalCalculateStats is where EMSignature is actually halved.
    /// </summary>
    public override string GetShipAttributes()
    {
        return "-50% обнаружения вас другими кораблями";
    }

    public override void ShipFinalCalculateStats(ref PLShipStats inStats)
    {
        base.ShipFinalCalculateStats(ref inStats);
        // The halving runs after the base calculation, so it acts on the final EMSignature: a base
        // value of 10 ends as 5.
        inStats.EMSignature *= 0.5f;
    }

    /// <summary>
    /// Only forwards to the base serialization; this type syncs nothing of its own.
    /// </summary>
    public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        base.OnPhotonSerializeView(stream, info);
    }
}
