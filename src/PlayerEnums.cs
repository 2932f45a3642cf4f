/// <summary>
/// Class IDs as PLPlayer.GetClassNameFromID numbers them.
/// </summary>
public enum EClass
{
    Captain = 0,
    Pilot,
    Scientist,
    Weapons,
    Engineer,
}

/// <summary>
/// Indexes PLPlayer.Talents (54 entries), so MAX is 54; the code reads most talents by number,
/// e.g. Talents[8] for ship speed, and PLServer locks the researchable ones by number. 16 has no
/// name in the code.
/// </summary>
public enum ETalents
{
    HEALTH_BOOST = 0,
    OXYGEN_TRAINING = 1,
    PISTOL_DMG_BOOST = 2,
    QUICK_RESPAWN = 3,
    ADVANCED_OPERATOR = 4,
    CAP_CREW_SPEED_BOOST = 5,
    CAP_SCAVENGER = 6,
    CAP_SHOP_DISCOUNTS = 7,
    PIL_SHIP_SPEED = 8,
    PIL_SHIP_TURNING = 9,
    PIL_KEEN_EYES = 10,
    SCI_SENSOR_BOOST = 11,
    SCI_SENSOR_HIDE = 12,
    SCI_HEAL_NEARBY = 13,
    SCI_FREQ_AMPLIFIER = 14,
    WPNS_TURRET_BOOST = 15,
    WPNS_MISSILE_EXPERT = 17,
    WPNS_RANGE_BOOST = 18,
    ENG_FIRE_REDUCTION = 19,
    ENG_COOLANT_MIX_CUSTOM = 20,
    ENG_REPAIR_DRONES = 21,
    INC_STAMINA = 22,
    WPNS_COOLING = 23,
    INC_JETPACK = 24,
    WPNS_REDUCE_PAWN_DMG = 25,
    INC_MAX_WEIGHT = 26,
    CAP_TRAINING_BOOST = 27,
    SCI_RESEARCH_SPECIALTY = 28,
    ENG_WARP_CHARGE_BOOST = 29,
    INC_TURRET_ZOOM = 30,
    INC_HEALING_RATE = 31,
    INC_ENEMY_ATRIUM_HEAL = 32,
    SCI_SCANNER_RESEARCH_MAT = 33,
    SCI_SCANNER_PICKUPS = 34,
    PIL_REDUCE_SYS_DAMAGE = 35,
    PIL_REDUCE_HULL_DAMAGE = 36,
    INC_ALLOW_ENCUMBERED_SPRINT = 37,
    WPNS_BOOST_CREW_TURRET_CHARGE = 38,
    WPNS_BOOST_CREW_TURRET_DAMAGE = 39,
    ANTI_RAD_INJECTION = 40,
    ENG_AUX_POWER_BOOST = 41,
    CAP_DIPLOMACY = 42,
    CAP_INTIMIDATION = 43,
    ENG_SALVAGE = 44,
    ENG_COREPOWERBOOST = 45,
    ENG_CORECOOLINGBOOST = 46,
    CAP_SCREEN_DEFENSE = 47,
    WPN_SCREEN_HACKER = 48,
    WPN_AMMO_BOOST = 49,
    CAP_SCREEN_SAFETY = 50,
    SENSOR_DISH_CERT = 51,
    SCI_PROBE_XP = 52,
    SCI_PROBE_COOLDOWN = 53,
    MAX = 54,
}
