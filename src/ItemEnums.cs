/// <summary>
/// MAX is 15, the count of artifacts listed before it.
/// </summary>
public enum EArtifactType
{
    ANCIENT_SCULPTURE_1 = 0,
    ANCIENT_SCULPTURE_2,
    ANCIENT_SCULPTURE_3,
    ANCIENT_SCULPTURE_4,
    ANCIENT_SCULPTURE_5,
    ANCIENT_SCULPTURE_6,
    BORTHIX_CRYSTAL,
    SMALL_CROWN,
    MEDIUM_CROWN,
    LARGE_CROWN,
    WEATHERED_OBJECT,
    JUNK_METAL,
    DISCARDED_SCRAP,
    DEFORMED_METAL_PIECE,
    OLD_BATTERY,
    MAX,
}

/// <summary>
/// Values are implicit from 0, so MAX is 44; inserting a food renumbers every later entry and MAX.
/// </summary>
public enum EFoodType
{
    CLASSIC_BISC = 0,
    PERFECT_BISC,
    DEHY_SANDWICH,
    JERKY_STICK,
    JERKY_STICK_COLLECTION,
    CU_RATIONS_CAN,
    SAND_SHARK_FILET,
    EARL_GREY_TEA,
    NUTRIENT_PACKET,
    CANDY_PACK,
    SYLVAASSI_BREW,
    SPACE_APPLE,
    JUMBO_BISC,
    CU_RATIONS_EMERGENCY,
    WD_RATIONS,
    BAR_CUP_1,
    BAR_CUP_2,
    BAR_CUP_3,
    BALMY_GLOOM,
    BOTTLED_SYLVASSI_BREW,
    FUNGAL_SPORE_POD,
    BAR_CUP_4,
    BAR_CUP_5,
    BAR_CUP_6,
    BAR_CUP_7,
    ANT_MEAT,
    REVIVAL_BISCUIT,
    OXYGEN_BISCUIT,
    EMERGENCY_BISCUIT,
    STAMINA_BISCUIT,
    HEARTY_BISCUIT,
    HEALTH_REGEN_BISCUIT,
    ACCURACY_BISCUIT,
    OVERSIZED_BISCUIT,
    HEALBERRY_CRUMBLE_BISCUIT,
    SUGAR_BISCUIT,
    GARLIC_BISCUIT,
    FROZEN_BISCUIT,
    GRENADE_DAMAGE_BISCUIT,
    FUNKY_BISCUIT,
    LUCKY_BISCUIT,
    SPICY_BISCUIT,
    SPICY_CRUMBLE_BISCUIT,
    MOLTEN_BISCUIT,
    MAX,
}

/// <summary>
/// E_NONE is 0, the default for an unset value.
/// </summary>
public enum EItemUtilityType
{
    E_NONE = 0,
    E_DAMAGE,
    E_REPAIR,
    E_ANTIFIRE,
    E_SELLING,
    E_SCANNING,
    E_HEALING,
}

/// <summary>
/// There is no count entry; E_HANDS is 0 and the default value.
/// </summary>
public enum EPawnItemType
{
    E_HANDS = 0,
    E_LASERPISTOL,
    E_PHASEPISTOL,
    E_REPAIRGUN,
    E_FIREGUN,
    E_FOOD,
    E_ARTIFACT,
    E_PIERCING_BEAM_PISTOL,
    E_SMUGGLERS_PISTOL,
    E_BURST_PISTOL,
    E_RANGER,
    E_HEAVY_PISTOL,
    E_HAND_SHOTGUN,
    E_ARMOR,
    E_JETPACK,
    E_QUEST_ITEM,
    E_SCANNER,
    E_RESEARCH_MAT,
    E_KEYCARD,
    E_PULSE_GRENADE,
    E_HEAL_GRENADE,
    E_MINI_GRENADE,
    E_ANTIFIRE_GRENADE,
    E_REPAIR_GRENADE,
    E_FB_SELL_TOOL,
}

/// <summary>
/// MAX is 19, the count of materials listed before it.
/// </summary>
public enum EResearchMaterialType
{
    SYLVASSI_STEMS = 0,
    IU_03020,
    HG_77328,
    BULBTOOTH,
    SARGASTIA_TRIBULEN,
    LL_09332,
    GREYWRACK,
    AC_88436,
    GRACILIA_FLORIS,
    GAXIL_FILAMENTOSA,
    BLUFF_STEM,
    FENRASIL,
    CREEPING_LUNG,
    WAX_THORN,
    HOOKED_BRISTLEPOD,
    BH_00300,
    SD_10899,
    KILNSEED,
    STRANGE_ORE,
    MAX,
}
