/// <summary>
/// Scene (level) IDs passed to the planet encounters and loaded with Application.LoadLevelAsync.
/// DESERT_PLANET is 11, the default level of PLDesertPlanet01Encounter, and ARTIFACT_PLANET is 24,
/// the level of PLMission_ArtifactPlanet1. The other IDs only avoid the level IDs that encounter
/// classes set as literals (1, 5, 6, 10 to 12, 15 to 19, 21 to 25, 28 to 31, 34 to 45, 47, 48,
/// 50, 51, 61, 68, 74, 79, 82, 83, 99 to 101, 104, 105), keeping the order of PLEncounterManager.
/// </summary>
public enum EEncounters
{
    DESERT_PLANET = 11,
    CAVE_PLANET = 13,
    ARTIFACT_PLANET = 24,
    CLIFFSIDE = 52,
    WD_BASE_1 = 53,
    SNOWY_TUNDRA_2 = 54,
    CRASHED_ROLAND = 55,
    ICE_PLANES = 56,
    WASTE2 = 57,
    SANDSHARK_STATION = 58,
    SPACE_CAVE_BJ = 59,
    TALLROCK = 60,
    WASTE3 = 62,
    PLANETCRASH2 = 63,
    ABANDONED_STATION_1 = 64,
    LAVA_PLANET_03 = 65,
    CRYO_STATION_01 = 66,
    POISON_STATION_01 = 67,
    ALIEN_PLAINS = 69,
    ROCKY_PLAINS = 70,
    DESERT_ALIEN_RUINS_01 = 71,
    PLANET_CAVES_02 = 72,
    PLANET_CAVES_03 = 73,
    GRASSY_PLAINS = 75,
    POISON_STATION_02 = 76,
    CAVE_BASE = 77,
    GREY_PLAINS = 78,
    CRASH_03 = 80,
    CRASH_04 = 81,
    PURPLE_STORM_01 = 84,
    DIMENSION_STATION = 85,
    UNION_COLONY_01 = 86,
    SPACE_JELLIES = 87,
    SPACE_ALIENPUZZLE = 88,
    WD_TOXIC_WASTE = 89,
    FLUFFY_FACTORY_ABANDONED = 102,
    ICEBALL_CRATER = 103,
    FB_DELIVERY_02 = 106,
    MANOR_STATION = 107,
}

/// <summary>
/// PK is the Infected faction (4 in PLGlobal.GetFactionTextForFactionID); sectors of it get the
/// infected encounter.
/// </summary>
public enum EPlayerFaction
{
    PK = 4,
}

/// <summary>
/// NONE is 0 because new sectors are never assigned a type and galaxy setup looks for NONE;
/// NO_CHANGE names the same value. The rest follow the order of PLEncounterManager. Sector types
/// go over the network in 7 bits (PLServer.StarmapDataFromSector), so every value lies in 0 to
/// 127; they are also saved as ints and parsed by name from mission data.
/// </summary>
public enum ESectorVisualIndication
{
    NONE = 0,
    NO_CHANGE = NONE,
    COLONIAL_HUB,
    EXOTIC1,
    EXOTIC2,
    EXOTIC3,
    ANCIENT_SENTRY,
    INTREPID_SECTOR_CMDR,
    GENERAL_STORE,
    GENTLEMEN_START,
    WD_START,
    DESERT_PLANET,
    CANYON,
    TERRAFORMING_PLANET,
    CAVE_PLANET,
    SANDY_RUINS,
    STAR_SPECIAL,
    SNOWY_MOUNTAIN,
    SNOWY_MOUNTAIN_TERRA,
    WARP_NETWORK_STATION,
    MS_MEDICAL_SUPPLY_MISSION_CU,
    BANDIT_MISSION_1,
    BANDIT_BASE_1,
    ANT_COLONY_1,
    ARTIFACT_PLANET,
    ARTIFACT_PLANET_2,
    BANDIT_SHIP,
    CRASHED_SHIP,
    CORNELIA_HUB,
    MISSION_FROZEN1,
    TOXIC1,
    TOXIC2,
    TOXIC3,
    CU_FARM,
    STORMPLANET,
    ABANDONEDSHIP1,
    ASTEROID_REFINERY,
    THE_HARBOR,
    SNOWY_TUNDRA_RUINS,
    CLIFFSIDE,
    WD_BASE_1,
    SNOWY_TUNDRA_2,
    CRASHED_ROLAND,
    ICE_PLANES,
    AOG_HIDEOUT_PLANET,
    CUBECAVES,
    WASTE1,
    WASTE2,
    SANDSHARK_STATION,
    LAVA1,
    BARREN1,
    BLACKHOLE,
    ASTEROID_FIELD,
    MINE_FIELD,
    WHITEOUT,
    NEBULA,
    GREEN_NEBULA,
    ALIEN_PLAINS,
    ROCKY_PLAINS,
    DESERT_ALIEN_RUINS_01,
    PLANET_CAVES_02,
    PLANET_CAVES_03,
    ARTIFACT_PLANET_4,
    GRAVEYARD,
    SPACE_CAVE,
    SPACE_CAVE_2,
    LAVA2,
    MOLTEN_ASTEROID,
    INFECTED_SPACE_CAVE,
    ELDER_ORE_CAVE,
    TOO_CLOSE_TO_STAR,
    SPACE_CAVE_BJ,
    TALLROCK,
    WASTE3,
    AOG_HUB,
    PLANETCRASH2,
    ABANDONED_STATION_1,
    STRANGE_OBJECT_RAD,
    CONTRABAND_STATION,
    LAVA_PLANET_03,
    CRYO_STATION_01,
    POISON_STATION_01,
    SWARM_CMDR,
    SWARM_KEEPER,
    SNOW_TRAIN,
    GRASSY_PLAINS,
    TOXIC_CRATERS_1,
    POISON_STATION_02,
    CAVE_BASE,
    GREY_PLAINS,
    CRASH_03,
    CRASH_04,
    PURPLE_STORM_01,
    DIMENSION_STATION,
    UNION_COLONY_01,
    SPACE_JELLIES,
    SPACE_ALIENPUZZLE,
    WD_TOXIC_WASTE,
    ALIEN_SPACE_CAVE,
    ALCHEMIST,
    DESERT_HUB,
    FLUFFY_FACTORY_01,
    FLUFFY_FACTORY_02,
    FLUFFY_FACTORY_03,
    FLUFFY_FACTORY_ABANDONED,
    ICEBALL_CRATER,
    FB_DELIVERY_02,
    MANOR_STATION,
    RACING_SECTOR,
    WD_INFECTEDFLAGSHIP,
}

/// <summary>
/// A* marker; NODE_DEF (0) is the unvisited default.
/// </summary>
public enum NodeCategory
{
    NODE_DEF = 0,
    NODE_OPEN,
    NODE_CLOSED,
}

/// <summary>
/// Only used as a field and constructor parameter type; the code names no member.
/// </summary>
public enum NodeDestType
{
}
