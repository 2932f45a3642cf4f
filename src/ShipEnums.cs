/// <summary>
/// Indexes PLShipInfoBase.SensorWeaknessActiveStartTime, which holds 6 entries. The scientist
/// screen sends 0 (with an attune type), 2, 3 and 5 for its attune, shield, cyber defense and
/// reactor buttons.
/// </summary>
public enum ESensorWeakness
{
    ATTUNE_DMG = 0,
    QT_SHLDS_DISABLE,
    SHLD_WEAKPOINT,
    CYBERDEF_WEAKNESS,
    SCREENS_WEAKNESS,
    REACTOR_WEAKNESS,
}

/// <summary>
/// Bit numbers in the ship modifier bit field; PLPersistantShipInfo loops over 0 to 8, so there
/// are 9.
/// </summary>
public enum EShipModifierType
{
    SUBSPACE_COMMS = 0,
    ARMORED,
    SWIFT,
    BRUTAL,
    ELITE,
    MISSILE_DEFENSE_SYSTEM,
    RECKLESS,
    REPUTABLE,
    SILENT,
}

/// <summary>
/// 0 to 8 are the player ship types: the new-game menu stores them as SelectedShipTypeID, the room
/// property "Ship_Type" parses that number back, and MasterClientPickStartingSpotFromShipType
/// sends 1 and 5 to the W.D. start, 2 and 6 to the AOG hub and 8 to the biscuit factory. Ship
/// types are saved and read from campaign data as ints. E_NONE is -1.
/// </summary>
public enum EShipType
{
    E_NONE = -1,
    E_INTREPID = 0,
    E_WDCRUISER,
    E_STARGAZER,
    E_INTREPID_SC,
    E_ROLAND,
    E_DESTROYER,
    E_CARRIER,
    E_OUTRIDER,
    E_FLUFFY_DELIVERY,
    E_WDDRONE1,
    E_WDDRONE2,
    E_WDDRONE3,
    E_CIVILIAN_FUEL,
    E_BOARDING_DRONE,
    E_CORRUPTED_DRONE,
    E_INFECTED_CARRIER,
    E_INFECTED_FIGHTER,
    E_SWARM_CMDR,
    E_SWARM_KEEPER,
    E_MATRIX_DRONE,
    E_SHOCK_DRONE,
    E_PHASE_DRONE,
    E_DEATHSEEKER_DRONE,
    E_ABANDONED_SHIP_DESTROYER,
    E_ABANDONED_SHIP_CARRIER,
    E_ABANDONED_SHIP_INTREPID,
    E_ALIEN_TENTACLE_EYE,
    E_ALCHEMIST,
    E_FLUFFY_RIVAL1,
    E_FLUFFY_RIVAL2,
    E_FLUFFY_RIVAL3,
    E_FLUFFY_RIVAL4,
    E_FLUFFY_RIVAL5,
    E_FLUFFY_RIVAL6,
    E_FLUFFY_RIVAL_GENERIC,
    E_INTREPID_RACING,
    E_SPOOKYSTATION,
}

/// <summary>
/// Ship system kinds numbered like PLShipInfoBase.GetSystemFromID (1 weapons); piloting follows
/// the four damageable systems.
/// </summary>
public enum ESystemType
{
    E_WEAPONS_SYS = 1,
    E_PILOTING_SYS = 4,
}

/// <summary>
/// Same numbering as PLShipInfoBase.GetSystemFromID: 0 engineering, 1 weapons, 2 life support,
/// 3 computer.
/// </summary>
public enum ETarget
{
    E_TARGET_ENGINEERING = 0,
    E_TARGET_WEAPONS,
    E_TARGET_LIFESUPPORT,
    E_TARGET_SCIENCELAB,
}

/// <summary>
/// E_WCS_COLD_START is 0, the stage of a ship that has not begun to charge; a ship whose stage
/// were E_WCS_ACTIVE by default would warp at once. Sent as an int over the network.
/// </summary>
public enum EWarpChargeStage
{
    E_WCS_COLD_START = 0,
    E_WCS_PREPPING,
    E_WCS_PAUSED,
    E_WCS_READY,
    E_WCS_ACTIVE,
}
