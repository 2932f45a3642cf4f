/// <summary>
/// MAX is 4, the count of scan types listed before it.
/// </summary>
public enum EActiveScanType
{
    EM_SWEEP = 0,
    QT_SWEEP,
    TARGETSHIP_LIFEFORMS,
    TARGETSHIP_COMPONENTS,
    MAX,
}

/// <summary>
/// MAX is 10, the count of chaos events listed before it.
/// </summary>
public enum EChaosEvent
{
    E_FUEL_SHORTAGE = 0,
    E_COOLANT_SHORTAGE,
    E_CALM,
    E_SHOP_STRIKE,
    E_INFECTION_BOOST,
    E_WD_OFFENSIVE,
    E_SHOCK_DRONE_INVASION,
    E_DEATHSEEKER_DRONE_INVASION,
    E_PHASE_DRONE_INVASION,
    E_LONG_RANGE_PRICE_HIKE,
    MAX,
}

public enum EDistressSignalType
{
    UNION = 0,
    WD,
    CIVILIAN,
    PIRATE,
}

public enum EEnergySphereState
{
    E_ESS_PREP = 0,
    E_ESS_FLYING,
    E_ESS_EXPLODED,
}

public enum EInvHoverAreas
{
    NONE = 0,
    LOCAL,
    EQUIPMENT,
    TARGET_INV,
}

public enum ELineTag
{
    LT_NONE = 0,
    LT_SUCCESS,
    LT_FAILURE,
}

/// <summary>
/// E_NONE is -1, so the default value of this type is E_TESTMISSIONONE (0), not E_NONE.
/// </summary>
public enum EMissionType
{
    E_NONE = -1,
    E_TESTMISSIONONE,
}

/// <summary>
/// Reward kinds of the campaign data (RewardData.RwdType, read as an int from the RwdType
/// attribute). The order is not fixed by the code; this one follows
/// PLPickupMissionBase.ProcessReward.
/// </summary>
public enum ERewardType
{
    E_HULK = 0,
    E_CREDITS,
    E_ITEM,
    E_COMPONENT,
    E_XP,
    E_CHAOS,
    E_REP,
    E_ENABLE_WANTED,
    E_DISABLE_WANTED,
}

public enum ESearchStatus
{
    E_START_SEARCH = 0,
    E_SEARCHING,
    E_SEARCH_RESULT,
}

/// <summary>
/// Read as an int from campaign data; NONE is 0, the default.
/// </summary>
public enum EShipActorIDRelationshipType
{
    NONE = 0,
    PLAYERSHIP_FACTION,
    CREW_FACTION,
    SECTOR_FACTION,
    SECTOR_TYPE,
}

/// <summary>
/// Crew warning kind sent as an int with AddCrewWarning; 0 is the plain warning.
/// </summary>
public enum EWarningType
{
    E_NORMAL = 0,
}
