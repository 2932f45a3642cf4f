/// <summary>
/// The cosmetic type numbers PLPlayer and PLCustomPawn pass to the unlock lookups: 0 face,
/// 1 facial hair, 2 hair, 3 tech accessory.
/// </summary>
public enum UnlockCosmeticType
{
    E_FACE = 0,
    E_FACIAL_HAIR,
    E_HAIR,
    E_ACCESSORY,
}

/// <summary>
/// NONE is 0, the default, and means always unlocked. Unlock infos are serialized with the scene
/// (as ints) and to XML (by name); the order follows
/// PLUnlockCosmeticManager.CalculateProgressStringFromUnlockInfo.
/// </summary>
public enum UnlockMethod
{
    NONE = 0,
    SECTORS_VISITED_UNIQUE,
    BISCUITS_SOLD_INDIVIDUAL,
    BLIND_JUMPS_COMPLETED,
    CREW_DEATHS,
    JUMPS_COMPLETED,
    JUMPS_COMPLETED_AS_CAP,
    JUMPS_COMPLETED_AS_PILOT,
    JUMPS_COMPLETED_AS_SCI,
    JUMPS_COMPLETED_AS_WPNS,
    JUMPS_COMPLETED_AS_ENG,
    LEVELS_EARNED,
    LEVELS_EARNED_AS_CAP,
    LEVELS_EARNED_AS_PILOT,
    LEVELS_EARNED_AS_SCI,
    LEVELS_EARNED_AS_WPNS,
    LEVELS_EARNED_AS_ENG,
    MISSIONS_COMPLETED,
    FB_CAMPAIGN_COMPLETED,
    MISSION_OF_ID_COMPLETED,
    LEVELS_EARNED_AS_CU,
    LEVELS_EARNED_AS_WD,
    LEVELS_EARNED_AS_AOG,
    LEVELS_EARNED_AS_FB,
    LEVELS_EARNED_AS_PT,
    ENEMY_SHIPS_DESTROYED,
    TALENTS_UNLOCKED,
    CREDITS_EARNED,
    CREDITS_SPENT,
    DAMAGE_DEALT_PAWN,
    DAMAGE_TAKEN_PAWN,
    DAMAGE_DEALT_SHIP,
    DAMAGE_TAKEN_SHIP,
    SHOTS_FIRED,
    SYSTEM_HEALTH_HEALED_AMT,
    FOOTSTEPS_TAKEN,
    MAX_CHAOS_LEVEL_REACHED_IN_SINGLE_PAST_GAME,
}
