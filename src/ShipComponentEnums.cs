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
