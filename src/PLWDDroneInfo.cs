/*
 * Sets up a drone ship. SetupShipStats calls the base setup, marks the ship as a drone, sets its
 * slot limits and mass, and prefixes ShipName with a tag chosen by FactionID. On the master client
 * it then builds a seeded random loadout: the turret pair, hull, reactor and shield each come from
 * their own chaos-scaled roll, the thrusters, warp drive and a cyber-defence CPU are fixed, and
 * the number of random CPUs grows with ChaosLevel. Start, Update and OnPhotonSerializeView only
 * forward to the base class.
 */
using UnityEngine;

public class PLWDDroneInfo : PLShipInfoBase
{
    protected override void Start()
    {
        base.Start();
    }
    /// <summary>
    /// Unlike the destroyer, there is no ShouldCreateDefaultComponents or previewStats check; only
    /// PhotonNetwork.isMasterClient decides whether components are added.
    /// </summary>
    public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
    {
        base.SetupShipStats(previewStats, startingPlayerShip);
        this.ShipTypeID = EShipType.E_WDDRONE1;
        this.IsDrone = true;
        this.GX_ID = 11;
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 8);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 5);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 2);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 1);
        this.MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);
        this.MyStats.Mass = 480f;
        // Faction values 0, 1 and 2 add a prefix; any other value leaves ShipName unchanged.
        switch (this.FactionID)
        {
        case 0:
            this.ShipName = "C.U. " + this.ShipName;
            break;
        case 1:
            this.ShipName = "Neutral " + this.ShipName;
            break;
        case 2:
            this.ShipName = "W.D. " + this.ShipName;
            break;
        }
        // The generator is fetched on every client, but it is drawn from only on the master. The
        // order of draws below decides which roll feeds which part, so inserting a draw changes
        // every later choice.
        PLRand random = PLShipInfoBase.GetShipDeterministicRand(base.PersistantShipInfo);
        if (PhotonNetwork.isMasterClient)
        {
            this.MyStats.AddShipComponent(new PLSensor_EM(2 + this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLSensor_Quantum(), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLSensor_Radioactive(), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLSensor_LifeForm(), -1, ESlotType.E_COMP_NONE);
            // Four separate rolls, each half a random float plus 0.12 per chaos level, clamped to
            // 0..1: num picks the turrets, num2 the hull, num3 the reactor and num4 the shield.
            float num = Mathf.Clamp01(random.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
            float num2 = Mathf.Clamp01(random.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
            float num3 = Mathf.Clamp01(random.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
            float num4 = Mathf.Clamp01(random.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
            // Every band adds exactly two turrets, matching the turret slot limit of 2. With
            // ChaosLevel 0, a float of 0.9 gives num 0.45, which lands in the under-0.6 band and
            // adds two railguns.
            if (num < 0.01f)
            {
                this.MyStats.AddShipComponent(new PLDefenderTurret(this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLDefenderTurret(this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
            }
            else if (num < 0.3f)
            {
                this.MyStats.AddShipComponent(new PLLaserTurret(this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLLaserTurret(this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
            }
            else if (num < 0.6f)
            {
                this.MyStats.AddShipComponent(new PLRailgunTurret(this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLRailgunTurret(this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
            }
            else if (num < 0.8f)
            {
                this.MyStats.AddShipComponent(new PLBasicTurret(this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLRailgunTurret(this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
            }
            else if (num < 0.95f)
            {
                this.MyStats.AddShipComponent(new PLFocusLaserTurret(this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLFocusLaserTurret(this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
            }
            else
            {
                this.MyStats.AddShipComponent(new PLRailgunTurret(this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
                this.MyStats.AddShipComponent(new PLDefenderTurret(this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
            }
            // Hull, reactor and shield each split at 0.5 on their own roll, so one can take the
            // upgraded option while the others do not.
            if (num2 < 0.5f)
            {
                this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_LIGHT_HULL, this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
            }
            else
            {
                this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
            }
            if (num3 < 0.5f)
            {
                this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR, this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
            }
            else
            {
                this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_A, this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
            }
            if (num4 < 0.5f)
            {
                this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD, this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
            }
            else
            {
                this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD_UP, this.GetChaosBoost(random.Next() % 50)), -1, ESlotType.E_COMP_NONE);
            }
            this.MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_SMALL), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLManeuverThruster(), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_MINI), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF), -1, ESlotType.E_COMP_NONE);
            // AddRandomCPU is always called twice, once more when ChaosLevel is above 1.5, and
            // twice more when it is above 4. ChaosLevel 5 therefore makes five calls, while a
            // level of exactly 1.5 or 4 adds nothing extra because both tests are strict.
            AddRandomCPU(random.Next() % 50);
            AddRandomCPU(random.Next() % 50);
            if (PLServer.Instance.ChaosLevel > 1.5f)
            {
                AddRandomCPU(random.Next() % 50);
            }
            if (PLServer.Instance.ChaosLevel > 4f)
            {
                AddRandomCPU(random.Next() % 50);
                AddRandomCPU(random.Next() % 50);
            }
        }
    }
    public override void Update()
    {
        base.Update();
    }
    /// <summary>
    /// Adds nothing of its own to the network stream; only the base class's data is sent and
    /// received.
    /// </summary>
    public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        base.OnPhotonSerializeView(stream, info);
    }
}
