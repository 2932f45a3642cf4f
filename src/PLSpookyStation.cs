/*
 * Moves the ship's interior to a fixed point below the origin before base initialization runs. In
 * SetupShipStats it sets type identifiers, slot limits and the screen atlas. On the master client
 * or for preview stats it then adds a fixed default loadout with no random choices.
 */
using UnityEngine;

public class PLSpookyStation : PLShipInfo
{
    public PLSpookyStation() : base()
    {
    }

    protected override void Awake()
    {
        // Both interior roots are placed before base.Awake runs, so the base setup starts with the
        // interior at y = -300. InteriorDynamic copies InteriorStatic's position rather than a
        // second literal, so changing the one value keeps the two aligned.
        this.InteriorStatic.transform.position =
            new Vector3(0f, -300f, 0f);

        this.InteriorDynamic.transform.position =
            this.InteriorStatic.transform.position;

        base.Awake();
    }

    public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
    {
        // The base call runs first, so the identifiers, limits and parts set below come after
        // whatever it prepared in MyStats.
        base.SetupShipStats(previewStats, startingPlayerShip);

        this.ShipTypeID = EShipType.E_SPOOKYSTATION;
        this.GX_ID = 7;
        // These are the slot capacities for this type, and the loadout below fits them. For
        // example, it adds four sensors against a sensor limit of 4 and two thrusters against a
        // thruster limit of 2.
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

        // MyScreenBase may be null, so the theme atlas is assigned only when it exists.
        if (this.MyScreenBase != null)
        {
            this.MyScreenBase.ScreenThemeAtlas = PLGlobal.Instance.SquareThemeAtlas;
        }

        // Parts are created only on the Photon master client, or when previewStats asks for stats
        // regardless of that role. Other clients skip the loadout here.
        if (PhotonNetwork.isMasterClient || previewStats)
        {
            // Unlike the Stargazer setup, this branch has no ShouldCreateDefaultComponents check
            // and no random roll. The same parts at the same levels are added each time it runs.
            this.MyStats.AddShipComponent(new PLSensor_EM(2), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLSensor_Quantum(1), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLSensor_Radioactive(0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLSensor_LifeForm(0), -1, ESlotType.E_COMP_NONE);

            this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLHullPlating(EHullPlatingType.E_HULLPLATING_CCGE, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR_MK2, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_CGF_LIGHT, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLOxygenGenerator(EO2GeneratorType.E_O2_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLNuclearDevice(ENuclearDeviceType.CU_ENFORCER, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 1, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SITTING_DUCK_VIRUS_PROGRAM, 2, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.PHALANX_VIRUS_PROGRAM, 2, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.TROJAN_HORSE_VIRUS_PROGRAM, 3, 0), -1, ESlotType.E_COMP_NONE);
            this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.FULL_HEAL_ALL_SYSTEMS, 2, 0), -1, ESlotType.E_COMP_NONE);
        }
    }

    /// <summary>
    /// Returns a fixed placeholder instead of a type name.
    /// </summary>
    public override string GetShipTypeName()
    {
        return "N/A";
    }

    /// <summary>
    /// Only forwards to the base serialization, so this type adds no synced fields of its own.
    /// </summary>
    public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        base.OnPhotonSerializeView(stream, info);
    }
}
