/// <summary>
/// Pawn enums numbered upward in declaration order, each starting at 0 except EPawnType, which
/// starts at -1. So default(EAimFireState) is FRIENDLY and default(EDamageType) is E_NONE.
/// </summary>
public enum EAimFireState
{
    FRIENDLY = 0,
    NEUTRAL,
    ENEMY,
}

public enum EDamageType
{
    E_NONE = 0,
    E_ENERGY,
    E_PHYSICAL,
    E_COLLISION,
    E_BEAM,
    E_SHIELD_PIERCE_PHYS,
    E_REACTOR_TARGETED_PHYS,
    E_INFECTED,
    E_LIGHTNING,
    E_PHASE,
    E_FIRE,
    E_BIOHAZARD,
    E_SEEKERBLADE,
}

/// <summary>
/// METAL is 0, so a surface that is never set reads as metal.
/// </summary>
public enum EFootstepSurfaceType
{
    METAL = 0,
    WOOD,
    SAND,
    CARPET,
    LAVA,
    SNOW,
    ROCK,
    MUD,
    DIRT,
}

public enum EPawnStatusEffectType
{
    REVIVAL = 0,
    OXYGEN,
    EMERGENCY,
    STAMINA,
    HEARTY,
    HEALTH_REGEN,
    ACCURACY,
    SUPER_FULL,
    SPICY,
    SPICY_TEAM,
    LUCKY,
    MOLTEN,
    GRENADE_DMG_UP,
    HEAL_TEAM,
    GUN_COOLING,
    LIFESTEAL,
}

public enum EPawnType
{
    /// <summary>
    /// PAWNTYPE_NONE is -1, which makes E_CREWMAN 0 and therefore default(EPawnType), not
    /// PAWNTYPE_NONE.
    /// </summary>
    PAWNTYPE_NONE = -1,
    E_CREWMAN,
    E_METAL_BANDIT,
    E_CRYSTAL,
    E_HEAVY_METAL_BANDIT,
    E_LAND_DRONE,
    E_INFECTED_SPIDER,
    E_SPIDER,
    E_ANT_DRONE,
    E_ANT_RAVAGER,
    E_ANT_QUEEN,
    E_WASTE_WASP,
    E_BRAIN_CREATURE,
    E_RAT,
    E_RAPTOR,
    E_ARMORED_ANT_DRONE,
    JET_BANDIT,
    E_SLIME,
    E_AIR_ELEMENTAL,
    E_FROZEN_MONSTER,
}
