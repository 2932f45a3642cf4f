public enum EAutoTurretType
{
    RAILGUN = 0,
    MAX,
}

/// <summary>
/// E_MAX is 13, the count of CPU classes listed before it.
/// </summary>
public enum ECPUClass
{
    E_CPUTYPE_JUMP_PROCESSOR = 0,
    E_CPUTYPE_SHIELD_COPROCESSOR,
    E_CPUTYPE_CYBER_DEF,
    E_CPUTYPE_QUANTUM_CHARGER,
    E_CPUTYPE_HEAT_BACKUP,
    E_CPUTYPE_WARPCHARGE_BACKUP,
    E_CPUTYPE_THRUST_BACKUP,
    E_CPUTYPE_TURRETCHARGE_BACKUP,
    E_CPUTYPE_TARGETING,
    E_CPUTYPE_QUANTUM_SYS_HEAL_ENG,
    E_CPUTYPE_QUANTUM_SYS_HEAL_WPN,
    E_CPUTYPE_QUANTUM_SYS_HEAL_LIFE,
    E_CPUTYPE_QUANTUM_SYS_HEAL_SCI,
    E_MAX,
}

public enum ECaptainsChairType
{
    E_COLONIAL_CLASSIC = 0,
    E_COLONIAL_MODERN,
    E_WD_CLASSIC,
    E_MAX,
}

public enum ECloakingSystemType
{
    E_NORMAL = 0,
}

/// <summary>
/// E_MAX is 2; E_AOG_REMOVER (3) and E_STARSALVAGE_E900 (4) come after it, so a range of 0 to E_MAX
/// - 1 leaves them out.
/// </summary>
public enum EExtractorType
{
    E_STARSALVAGE_E40 = 0,
    E_STARSALVAGE_E70,
    E_MAX,
    E_AOG_REMOVER,
    E_STARSALVAGE_E900,
}

public enum EHullPlatingType
{
    E_HULLPLATING_CCGE = 0,
    MAX,
}

/// <summary>
/// E_HULL_ID_RANDOM_MAX is 4; the hulls after it (5 to 10) fall outside 0 to 3.
/// </summary>
public enum EHullType
{
    E_CCG_LIGHT_HULL = 0,
    E_CCG_HULL,
    E_CCG_MILITARYGRADE,
    E_NANO_ACTIVE_HULL,
    E_HULL_ID_RANDOM_MAX,
    E_CORRUPTED_DRONE_HULL,
    E_INFECTED_CARRIER_HULL,
    E_DESTROYER_HULL,
    E_PHASEDRONE_HULL,
    E_LAYERED_HULL,
    E_NANO_MACHINES,
}

/// <summary>
/// E_MAX is 1, so only E_NORMAL lies below it; the thrusters after it run from 2 to 5.
/// </summary>
public enum EInertiaThrusterType
{
    E_NORMAL = 0,
    E_MAX,
    E_INFECTED,
    E_SUPER,
    E_MINI,
    E_GIMBAL,
}

public enum EManeuverThrusterType
{
    E_NORMAL = 0,
    E_HEAVY,
    E_RACING,
    E_MAX,
}

/// <summary>
/// MAX is 3; CU_PEACEKEEPER (4) and EXP_MEGATON (5) lie above it.
/// </summary>
public enum ENuclearDeviceType
{
    WD_SMALL = 0,
    WD_LARGE,
    CU_ENFORCER,
    MAX,
    CU_PEACEKEEPER,
    EXP_MEGATON,
}

public enum EO2GeneratorType
{
    E_O2_NORMAL = 0,
    E_O2_LARGE,
}

/// <summary>
/// E_REAC_ID_MAX is 7; the reactors listed after it run from 8 to 11.
/// </summary>
public enum EReactorType
{
    E_REAC_WD_NULL_POINT_REACTOR_A = 0,
    E_REAC_WD_NULL_POINT_REACTOR_B,
    E_REAC_CU_FUSION_REACTOR,
    E_REAC_CU_FUSION_REACTOR_MK2,
    E_REAC_FB_MINI_REACTOR,
    E_REAC_GTC_QUIET_CUPCAKE,
    E_REAC_CU_FUSION_REACTOR_MK3,
    E_REAC_ID_MAX,
    E_REAC_PF_ANTIMATTER_REACTOR,
    ANCIENT_REACTOR,
    ROLAND_REACTOR,
    THERMOCORE_REACTOR,
}

public enum ESensorDishType
{
    E_NORMAL = 0,
}

/// <summary>
/// CreateRandom draws from 0 to 9, so 0 to 9 are all named. PLShipStats.TakeShieldDamage reads
/// subtypes 7, 8 and 15 as physical-resistant, 9 and 12 as beam-resistant and 16 as
/// energy-resistant, which places the holoscreens, Blue Goose and the beam shields; 13 and 14
/// have no name in the code.
/// </summary>
public enum EShieldGeneratorType
{
    E_SG_CGF_LIGHT = 0,
    E_SG_CGF_HEAVY_SHIELD_GEN = 1,
    E_SG_CGF_HEAVY_MK3 = 2,
    E_SG_CGF_MINI = 3,
    E_SG_WD_PARTICLE_SHIELD = 4,
    E_SG_WD_PARTICLE_SHIELD_UP = 5,
    E_DENSE_PARTICLE_SHIELD = 6,
    E_SG_HEAVY_TACTICAL_HOLOSCREEN = 7,
    E_SG_GTC_BLUE_GOOSE = 8,
    E_SG_BEAM_SHIELDS = 9,
    E_SG_SECOND_HULL = 10,
    E_TETRAGONAL_SURFACE = 11,
    E_SG_SUPERIOR_BEAM_SHIELDS = 12,
    E_FORTIFIED_HOLOSCREEN = 15,
    E_CORBINS_WALL = 16,
}

/// <summary>
/// Bridge subtype for the race encounter's E_BRIDGE override (a captain's chair subtype).
/// </summary>
public enum EShipBridgeType
{
    RACER = 0,
}

/// <summary>
/// Older component names used by the race encounter as ComponentOverrideData.CompType, which is
/// read as an ESlotType: the engine is the main thruster, the modulator the maneuvering thruster
/// and the bridge the captain's chair.
/// </summary>
public enum EShipComponentType
{
    E_ENGINE = ESlotType.E_COMP_THRUSTER,
    E_MODULATOR = ESlotType.E_COMP_MANEUVER_THRUSTER,
    E_BRIDGE = ESlotType.E_COMP_CAPTAINS_CHAIR,
}

/// <summary>
/// Values 1 to 33 are the item types of PLShipComponent.CreateShipComponentFromHash (1 shield
/// generator ... 33 cloaking system; 12 is cargo). The hash keeps 6 bits, and a visual slot of 0
/// there means unset, so E_Invalid is 0. 29 has no name in the code.
/// </summary>
public enum ESlotType
{
    E_Invalid = 0,
    E_COMP_SHLD = 1,
    E_COMP_WARP = 2,
    E_COMP_REACTOR = 3,
    E_COMP_REAC_COOLING = 4,
    E_COMP_SENS = 5,
    E_COMP_HULL = 6,
    E_COMP_CPU = 7,
    E_COMP_O2 = 8,
    E_COMP_THRUSTER = 9,
    E_COMP_TURRET = 10,
    E_COMP_MAINTURRET = 11,
    E_COMP_CARGO = 12,
    E_COMP_TELE = 13,
    E_COMP_HIDDENCARGO = 14,
    E_COMP_AIRLOCK = 15,
    E_COMP_HULLPLATING = 16,
    E_COMP_PROGRAM = 17,
    E_COMP_VIRUS = 18,
    E_COMP_NUCLEARDEVICE = 19,
    E_COMP_TRACKERMISSILE = 20,
    E_COMP_SCRAP = 21,
    E_COMP_DISTRESS_SIGNAL = 22,
    E_COMP_MISSION_COMPONENT = 23,
    E_COMP_AUTO_TURRET = 24,
    E_COMP_INERTIA_THRUSTER = 25,
    E_COMP_MANEUVER_THRUSTER = 26,
    E_COMP_CAPTAINS_CHAIR = 27,
    E_COMP_SALVAGE_SYSTEM = 28,
    E_COMP_FB_RECIPE = 30,
    E_COMP_BISCUIT_BOMB = 31,
    E_COMP_SENSORDISH = 32,
    E_COMP_CLOAKING_SYS = 33,
    E_COMP_NONE = 34,
}

/// <summary>
/// CreateRandom draws from 0 to 4, but the code names only three thrusters; 3 and 4 have no name.
/// </summary>
public enum EThrusterType
{
    E_THRUSTER_NORMAL = 0,
    E_THRUSTER_PERF = 1,
    E_THRUSTER_SMALL = 2,
}

/// <summary>
/// CreateRandom draws from 0 to 2. BIO is 7: the alchemist ship, which carries a BIO launcher,
/// drops tracker missile subtype 7. 4 to 6 have no name in the code.
/// </summary>
public enum ETrackerMissileType
{
    NORMAL = 0,
    SHIELD_PIERCE = 1,
    STRAIGHTSHOT = 2,
    WD_SPECIAL = 3,
    BIO = 7,
}

/// <summary>
/// Turret subtypes as PLTurret.CreateTurretFromHash builds them (1 laser, 3 spreadshot, 4 focus
/// laser, 15 biohazard).
/// </summary>
public enum ETurretType
{
    LASER = 1,
    SPREAD = 3,
    FOCUS_LASER = 4,
    BIO = 15,
}

/// <summary>
/// CORRUPTION is 13 and RAND_SMALL 14, the subtypes PLUIScreen and PLVirus test for; 10 to 12
/// have no name in the code. NONE is -1, so it is never a virus subtype.
/// </summary>
public enum EVirusType
{
    NONE = -1,
    SITTING_DUCK = 0,
    GENTLEMENS_WELCOME = 1,
    STEAL_CREDITS = 2,
    WARP_DISABLE = 3,
    PHALANX = 4,
    TROJAN_HORSE = 5,
    BREATHLESS = 6,
    SYBER_SHIELD = 7,
    ARMOR_FLAW = 8,
    SHUTDOWN_DEFENSES = 9,
    CORRUPTION = 13,
    RAND_SMALL = 14,
}

/// <summary>
/// CreateRandom draws from 0 to 7. MakesSenseToRun tests subtypes by number: 4 shield booster, 5
/// instant warp charge, 6 system heal, 7 antivirus, 14 (shields under half), 17 and 20 (need a
/// target) and 18 (reactor over half, overcharge).
/// </summary>
public enum EWarpDriveProgramType
{
    SITTING_DUCK_VIRUS_PROGRAM = 0,
    PHALANX_VIRUS_PROGRAM,
    THRUSTER_BOOST,
    DETECTOR,
    SHIELD_BOOSTER,
    INSTANT_WARP_CHARGE,
    FULL_HEAL_ALL_SYSTEMS,
    REMOVE_ALL_VIRUSES,
    GENTLEMENS_WELCOME,
    SIPHEN,
    WARP_DISABLE_VIRUS_PROGRAM,
    TROJAN_HORSE_VIRUS_PROGRAM,
    BLOCK_LONG_RANGE_COMMS,
    RAND_SMALL,
    CAPACITOR,
    RAND_LARGE,
    SYBER_SHEILD,
    BARRAGE,
    OVERCHARGE,
    HULL_POWERED_ARMOR_FLAW,
    SYBER_THREAT,
    SHUTDOWN_DEFENSES,
}

/// <summary>
/// CreateRandom draws from 0 to 3; the drives sold only in exotic shops come after them.
/// </summary>
public enum EWarpDriveType
{
    E_WARPDR_CU_STANDARD_JUMP_MODULE = 0,
    E_WARPDR_CU_LONGRANGE_JUMP_MODULE,
    E_WARPDR_GTC_CUSTOM,
    E_WARPDR_WDJUMP,
    E_WARPDR_GTC_SILENT_CRICKET,
    E_WARPDR_CU_EXTREMERANGE_JUMP_MODULE,
    E_WARPDR_EXPLORERS,
    E_WARPDR_SNAPDRIVE,
    E_WARPDR_CU_WORKHORSE,
    E_WARPDR_DARKDRIVE,
}

/// <summary>
/// Recipe module subtypes, in the order the biscuit factory shop lists them.
/// </summary>
public enum FBRecipe
{
    E_CLASSIC = 0,
    E_ACCURACY,
    E_EMERGENCY,
    E_FROZEN,
    E_FUNKY,
    E_GARLIC,
    E_GRENADE_DMG,
    E_HEALBERRY_CRUMBLE,
    E_HEALTHY,
    E_HEARTY,
    E_SPICY_CRUMBLE,
    E_LUCKY,
    E_REVIVE,
}
