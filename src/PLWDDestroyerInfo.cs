/*
 * Defines the W.D. destroyer ship type. SetupShipStats fixes its mass, faction, fuel and per-slot
 * limits. When default components are wanted and this client is the master or a preview is built,
 * it then adds either a fixed starter loadout or a seeded, chaos-scaled random one, followed by a
 * shared set of parts. ShipFinalCalculateStats applies the stat bonuses named in the display
 * strings, and Update shows or hides the exterior mesh each frame depending on who is using the
 * sensor dish.
 */
using UnityEngine;

public class PLWDDestroyerInfo : PLShipInfo
{
    /// <summary>
    /// The base setup runs first, so every assignment below overwrites what it set. Identity and
    /// slot limits are applied on every call, while components are added only past the two guards
    /// further down.
    /// </summary>
    public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
    {
        base.SetupShipStats(previewStats, startingPlayerShip);
        base.ShipTypeID = EShipType.E_DESTROYER;
        base.ThrusterSFXEventName = "ship_wddestroyer_external_thruster_large";
        base.MyStats.Mass = 750f;
        base.ReverseThrustEnabled = false;
        base.GX_ID = 33;
        // The loadout below fits these limits. For example, the quantum, radioactive, life-form
        // and EM sensors fill the four sensor slots, and two PLThruster and two PLAutoTurret fill
        // their two slots each.
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 4);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 4);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 1);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_AUTO_TURRET, 2);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_MAINTURRET, 1);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_CARGO, 8);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_HULLPLATING, 1);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_NUCLEARDEVICE, 2);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_TRACKERMISSILE, 2);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 1);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_CAPTAINS_CHAIR, 1);
        base.MyStats.SetSlotLimit(ESlotType.E_COMP_SENSORDISH, 1);
        if (MyScreenBase != null)
        {
            MyScreenBase.ScreenThemeAtlas = PLGlobal.Instance.CurvedThemeAtlas;
        }
        base.NumberOfFuelCapsules = 20;
        // Faction 2 is the value the drone's name switch maps to the "W.D. " prefix.
        base.FactionID = 2;
        // Everything set above stays in place even when default components are turned off;
        // returning here leaves the ship with limits but no parts.
        if (!ShouldCreateDefaultComponents)
            return;

        // Only the master client, or a stats preview, builds the loadout; on any other client this
        // method adds no components.
        if (PhotonNetwork.isMasterClient || previewStats)
        {
            base.MyStats.AddShipComponent(new PLMegaTurret());
            base.MyStats.AddShipComponent(new PLCaptainsChair(ECaptainsChairType.E_COLONIAL_CLASSIC, 0, 0));
            base.MyStats.AddShipComponent(new PLSensor_Quantum(1));
            base.MyStats.AddShipComponent(new PLSensor_Radioactive(0));
            base.MyStats.AddShipComponent(new PLSensor_LifeForm(0));
            base.MyStats.AddShipComponent(new PLSensorDish(ESensorDishType.E_NORMAL, 0));

            // A starting ship gets a fixed loadout with no random draws, so it is identical every
            // time.
            if (startingPlayerShip)
            {
                base.MyStats.AddShipComponent(new PLSensor_EM(1));
                base.MyStats.AddShipComponent(new PLHull(EHullType.E_DESTROYER_HULL, 1));
                base.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_B, 0));
                base.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD, 0));
                base.MyStats.AddShipComponent(new PLFocusLaserTurret(0));
                base.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 0));
                base.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 1));
                base.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 1));
            }
            else
            {
                // Every later pick draws from this generator in a fixed order, so inserting,
                // removing or reordering a draw shifts every choice after it.
                PLRand random = PLShipInfoBase.GetShipDeterministicRand(base.PersistantShipInfo);
                base.MyStats.AddShipComponent(new PLSensor_EM(1 + GetChaosBoost(random.Next() % 50)));
                // Each roll is half a random float plus 0.12 per chaos level, clamped to 0..1.
                // With ChaosLevel 2, a float of 0.8 gives 0.4 + 0.24 = 0.64, which falls in the
                // 0.6 to 0.9 band below and picks PLDefenderTurret.
                float num = Mathf.Clamp01((random.NextFloat() * 0.5f) + (PLServer.Instance.ChaosLevel * 0.12f));
                float num2 = Mathf.Clamp01((random.NextFloat() * 0.5f) + (PLServer.Instance.ChaosLevel * 0.12f));
                float num3 = Mathf.Clamp01((random.NextFloat() * 0.5f) + (PLServer.Instance.ChaosLevel * 0.12f));

                // num3 picks the main turret: under 0.2 laser, under 0.6 focus laser, under 0.9
                // defender, otherwise phase turret. A higher chaos level pushes rolls toward the
                // later bands.
                if (num3 < 0.2f)
                {
                    base.MyStats.AddShipComponent(new PLLaserTurret(GetChaosBoost(random.Next() % 50)));
                }
                else if (num3 < 0.6f)
                {
                    base.MyStats.AddShipComponent(new PLFocusLaserTurret(1 + GetChaosBoost(random.Next() % 50)));
                }
                else if (num3 < 0.9f)
                {
                    base.MyStats.AddShipComponent(new PLDefenderTurret(GetChaosBoost(random.Next() % 50)));
                }
                else
                {
                    base.MyStats.AddShipComponent(new PLPhaseTurret(2 + GetChaosBoost(random.Next() % 50)));
                }
                base.MyStats.AddShipComponent(new PLAutoTurret(GetChaosBoost(random.Next() % 50)));
                base.MyStats.AddShipComponent(new PLAutoTurret(GetChaosBoost(random.Next() % 50)));

                base.MyStats.AddShipComponent(new PLHull(EHullType.E_DESTROYER_HULL, GetChaosBoost(random.Next() % 50)));
                // The reactor and the shield test the same num2 against 0.7, so the null-point
                // reactor always comes with the W.D. particle shield, and the Mk3 fusion reactor
                // always comes with the dense particle shield.
                if (num2 < 0.7f)
                {
                    base.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_B, GetChaosBoost(random.Next() % 50)));
                }
                else
                {
                    base.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR_MK3, GetChaosBoost(random.Next() % 50)));
                }
                if (num2 < 0.7f)
                {
                    base.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD, GetChaosBoost(random.Next() % 50)));
                }
                else
                {
                    base.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_DENSE_PARTICLE_SHIELD, GetChaosBoost(random.Next() % 50)));
                }
                base.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, GetChaosBoost(random.Next() % 50)));
                base.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 1 + GetChaosBoost(random.Next() % 50)));
                base.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 1 + GetChaosBoost(random.Next() % 50)));

                // The second boost roll is drawn only when the first is 3 or less. One program is
                // added when the first roll exceeds 3, two when only the second exceeds 5, and
                // none otherwise.
                if (GetChaosBoost(random.Next() % 50) > 3)
                {
                    base.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 0));
                }
                else if (GetChaosBoost(random.Next() % 50) > 5)
                {
                    base.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 0));
                    base.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.THRUSTER_BOOST, 0));
                }
            }
            // These parts and the four programs below are added to both the starter and the random
            // loadout.
            base.MyStats.AddShipComponent(new PLHullPlating(EHullPlatingType.E_HULLPLATING_CCGE));
            base.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_JUMP_PROCESSOR));
            base.MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_WDJUMP));
            base.MyStats.AddShipComponent(new PLOxygenGenerator(EO2GeneratorType.E_O2_NORMAL));
            base.MyStats.AddShipComponent(new PLTrackerMissile(ETrackerMissileType.WD_SPECIAL));
            base.MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.WD));
            base.MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.CIVILIAN));

            base.MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_NORMAL, 1));
            base.MyStats.AddShipComponent(new PLManeuverThruster());

            base.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 0));
            base.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 0));
            base.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.THRUSTER_BOOST, 0));
            base.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.REMOVE_ALL_VIRUSES, 0));
            
        }
    }
    public override string GetShipTypeName()
    {
        return "W.D. Разрушитель";
    }
    public override string GetShipShortDesc()
    {
        return "Бронированный корабль";
    }
    public override string GetShipAttributes()
    {
        return "+20% урона турелями\n+50% брони";
    }
    protected override void Start()
    {
        base.Start();
    }
    /// <summary>
    /// Turns the renderer on rather than off whenever it exists, so calls to this method leave the
    /// outside mesh visible.
    /// </summary>
    protected override void HideExteriorMeshRenderer()
    {
        if (this.ExteriorMeshRenderer != null)
        {
            this.ExteriorMeshRenderer.enabled = true;
        }
    }
    public override void Update()
    {
        base.Update();
        if (this.ExteriorMeshRenderer != null)
        {
            // The mesh is hidden only when the local player controls the sensor dish and the
            // camera mode string is exactly "SensorDish". Every other frame re-enables it,
            // overriding any earlier change.
            if (this.SensorDishControllerPlayerID == PLNetworkManager.Instance.LocalPlayerID && PLCameraSystem.Instance.GetModeString() == "SensorDish")
            {
                this.ExteriorMeshRenderer.enabled = false;
            }
            else
            {
                this.ExteriorMeshRenderer.enabled = true;
            }
        }
    }
    /// <summary>
    /// The multipliers apply after the base calculation, so they scale finished values: a
    /// TurretDamageFactor of 1.0 becomes 1.2 and a HullArmor of 200 becomes 300. These match the
    /// +20% and +50% text in GetShipAttributes.
    /// </summary>
    public override void ShipFinalCalculateStats(ref PLShipStats inStats)
    {
        base.ShipFinalCalculateStats(ref inStats);
        inStats.TurretDamageFactor *= 1.2f;
        inStats.HullArmor *= 1.5f;
    }
}
