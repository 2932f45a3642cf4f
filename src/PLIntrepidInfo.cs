/*
 * Gives one ship type its fixed setup. SetupShipStats sets identity, mass, thruster sound and a
 * limit for each component slot. When default components are wanted and this client is the master
 * client or only previewing, it then fills the ship with a loadout. A starting player ship gets a
 * fixed set, while any other ship draws its loadout from a per-ship random generator whose rolls
 * rise with the server chaos level, and both paths end with a shared block of components.
 * ShipFinalCalculateStats later scales the finished stats by the bonuses that GetShipAttributes
 * lists as text.
 */
using UnityEngine;

/// <summary>
/// PLIntrepidInfo
/// </summary>
public class PLIntrepidInfo : PLShipInfo
{
    public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
    {
        // Base setup runs first, so each assignment below replaces any value it set for the same
        // field.
        base.SetupShipStats(previewStats, startingPlayerShip);
        ShipTypeID = EShipType.E_INTREPID;
        GX_ID = 7;
        MyStats.Mass = 500f;
        ThrusterSFXEventName = "intrepid_external_thruster_large";
        ReverseThrustEnabled = true;
        // The default loadouts below stay within these limits; the starting ship gets four sensors
        // against a limit of 4 and four CPUs against a limit of 6.
        MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 6);
        MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 4);
        MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 2);
        MyStats.SetSlotLimit(ESlotType.E_COMP_MAINTURRET, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
        MyStats.SetSlotLimit(ESlotType.E_COMP_CARGO, 12);

        MyStats.SetSlotLimit(ESlotType.E_COMP_HULLPLATING, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_NUCLEARDEVICE, 2);
        MyStats.SetSlotLimit(ESlotType.E_COMP_TRACKERMISSILE, 2);
        MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_CAPTAINS_CHAIR, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_SALVAGE_SYSTEM, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_SENSORDISH, 1);

        // The screen is optional; only when present does it take the curved theme atlas from the
        // global instance.
        if (MyScreenBase != null)
        {
            MyScreenBase.ScreenThemeAtlas = PLGlobal.Instance.CurvedThemeAtlas;
        }
        NumberOfFuelCapsules = 20;
        FactionID = 0;
        // Components are created only when the default-components flag is set and this client is
        // the Photon master client, or the call is a preview; otherwise the whole block is
        // skipped.
        if (ShouldCreateDefaultComponents && (PhotonNetwork.isMasterClient || previewStats))
        {
            // The chair, main turret, three special sensors and dish are common to both the
            // starting and generated paths.
            MyStats.AddShipComponent(new PLCaptainsChair(ECaptainsChairType.E_COLONIAL_CLASSIC, 0));
            MyStats.AddShipComponent(new PLMegaTurret());
            MyStats.AddShipComponent(new PLSensor_Quantum(1));
            MyStats.AddShipComponent(new PLSensor_Radioactive(0));
            MyStats.AddShipComponent(new PLSensor_LifeForm(0));
            MyStats.AddShipComponent(new PLSensorDish(ESensorDishType.E_NORMAL));

            // A starting player ship gets a fixed loadout that uses no random draws.
            if (startingPlayerShip)
            {
                MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, 0));
                MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_CGF_LIGHT, 1));
                MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR_MK2, 0));
                MyStats.AddShipComponent(new PLLaserTurret(1, 0));
                MyStats.AddShipComponent(new PLBasicTurret(1, 0));
                MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 2));
                MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 0));
                MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 0));
                MyStats.AddShipComponent(new PLSensor_EM(3));
            }
            else
            {
                // Every generated choice below consumes this generator in a fixed order, so
                // adding, removing or reordering a draw changes every later roll for the same
                // persisted ship.
                PLRand shipDeterministicRand = PLShipInfoBase.GetShipDeterministicRand(PersistantShipInfo, 0);
                // Each roll is half a random float plus 0.12 per chaos level, clamped to 0..1; a
                // float of 0.4 at chaos 1 gives 0.2 + 0.12 = 0.32. The four rolls are drawn in
                // this order but used as num2 for hull, num4 for turrets, num for shield and num3
                // for reactor.
                float num = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
                float num2 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
                float num3 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
                float num4 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
                // Below 0.4 the lighter hull is chosen; each component level goes through
                // GetChaosBoost with its own draw modulo 50, so levels also depend on draw order.
                if (num2 < 0.4f)
                {
                    MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_LIGHT_HULL, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else
                {
                    MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                // Turret pair chosen by thresholds 0.2, 0.4, 0.5, 0.75, 0.9 and 0.95. With the
                // 0.32 example this lands in the second branch, two laser turrets at 1 plus boost;
                // higher rolls reach pairs with base level 2.
                if (num4 < 0.2f)
                {
                    MyStats.AddShipComponent(new PLLaserTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
                    MyStats.AddShipComponent(new PLBasicTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else if (num4 < 0.4f)
                {
                    MyStats.AddShipComponent(new PLLaserTurret(1 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
                    MyStats.AddShipComponent(new PLLaserTurret(1 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else if (num4 < 0.5f)
                {
                    MyStats.AddShipComponent(new PLLaserTurret(1 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
                    MyStats.AddShipComponent(new PLFocusLaserTurret(1 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else if (num4 < 0.75f)
                {
                    MyStats.AddShipComponent(new PLPhaseTurret(1 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
                    MyStats.AddShipComponent(new PLDefenderTurret(1 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else if (num4 < 0.9f)
                {
                    MyStats.AddShipComponent(new PLFlamelanceTurret(1 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
                    MyStats.AddShipComponent(new PLRailgunTurret(1 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else if (num4 < 0.95f)
                {
                    MyStats.AddShipComponent(new PLPhaseTurret(2 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
                    MyStats.AddShipComponent(new PLPhaseTurret(2 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else
                {
                    MyStats.AddShipComponent(new PLPhaseTurret(2 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
                    MyStats.AddShipComponent(new PLBioHazardTurret(2 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                // Shield type steps up at 0.2, 0.6 and 0.9; from chaos 8.34 upward the 0.12 term
                // alone reaches 1 after clamping, so the last branch is always taken.
                if (num < 0.2f)
                {
                    MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_CGF_MINI, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else if (num < 0.6f)
                {
                    MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_CGF_LIGHT, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else if (num < 0.9f)
                {
                    MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_CGF_HEAVY_SHIELD_GEN, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else
                {
                    MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_CGF_HEAVY_MK3, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                // Below 0.5 the plain fusion reactor, from 0.5 to 0.6 the antimatter reactor, and
                // above that the MK2 fusion reactor.
                if (num3 < 0.5f)
                {
                    MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else if (num3 < 0.6f)
                {
                    MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_PF_ANTIMATTER_REACTOR, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else if (num3 < 0.7f)
                {
                    MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR_MK2, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else
                {
                    MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR_MK2, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                // CPU, thrusters and EM sensor match the starting loadout's types but take boosted
                // levels.
                MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 2 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
                MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                MyStats.AddShipComponent(new PLSensor_EM(3 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
                // If the first boosted draw exceeds 3 one program is added; only when it does not
                // is a second draw taken, and above 5 it adds two programs.
                if (GetChaosBoost(shipDeterministicRand.Next() % 50) > 3)
                {
                    MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 0, 0));
                }
                else if (GetChaosBoost(shipDeterministicRand.Next() % 50) > 5)
                {
                    MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 0, 0));
                    MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.THRUSTER_BOOST, 0, 0));
                }
            }
            // Components from here on are added to every created ship on both paths and take no
            // draws from the generator.
            MyStats.AddShipComponent(new PLHullPlating(EHullPlatingType.E_HULLPLATING_CCGE, 0));
            MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_JUMP_PROCESSOR));
            MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR));
            MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_QUANTUM_CHARGER));
            MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE));
            MyStats.AddShipComponent(new PLExtractor(EExtractorType.E_STARSALVAGE_E40, 0));
            MyStats.AddShipComponent(new PLOxygenGenerator(EO2GeneratorType.E_O2_NORMAL));

            MyStats.AddShipComponent(new PLTrackerMissile(ETrackerMissileType.NORMAL));
            MyStats.AddShipComponent(new PLTrackerMissile(ETrackerMissileType.STRAIGHTSHOT));

            MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.UNION));
            MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.CIVILIAN));

            MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL));
            MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_NORMAL));

            // These five programs are always added, so a generated ship can end with up to seven
            // when the branch above added two.
            MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 0, 0));
            MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.THRUSTER_BOOST, 0, 0));
            MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.DETECTOR, 0, 0));
            MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.BARRAGE, 0, 0));
            MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.REMOVE_ALL_VIRUSES, 0, 0));
        }
    }

    public override string GetShipShortDesc()
    {
        return "Легкий фрегат";
    }

    public override string GetShipAttributes()
    {
        // Text form of the three bonuses applied in ShipFinalCalculateStats; the percentages must
        // be kept in step with the multipliers there.
        return "+30% обнаружения других кораблей\n+20% дальность варпа\n+15% дипломатия";
    }
    public override void ShipFinalCalculateStats(ref PLShipStats inStats)
    {
        // Base runs first so these bonuses scale its final numbers: EM detection 10 becomes 13,
        // warp range 100 becomes 120, and 0.15 is added to the diplomacy bonus rather than
        // multiplied.
        base.ShipFinalCalculateStats(ref inStats);
        inStats.EMDetection *= 1.3f;
        inStats.WarpRange *= 1.2f;
        inStats.DiplomacyBonus += 0.15f;
    }

    public override string GetShipTypeName()
    {
        return "-Бесстрашный-";
    }

    public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Adds no state of its own; serialization is left entirely to the base class.
        base.OnPhotonSerializeView(stream, info);
    }

    public override void Update()
    {
        base.Update();
    }
}
