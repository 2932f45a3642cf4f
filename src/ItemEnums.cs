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
/// Legacy names for the pawn item types that PLServerClassInfo puts in the class lockers; the
/// values are EPawnItemType values, since UpdateItem reads them as such. Each name is matched to
/// the item a crew needs and the code hands out nowhere else (pistol, repair gun, biscuit sell
/// tool, armor, fire extinguisher, scanner). The internal-build extras melee and flamethrower have
/// no item any more and lie past the last item type, so they create nothing.
/// </summary>
public enum EPawnInventoryType
{
    E_SHIELD = (int)EPawnItemType.E_PHASEPISTOL,
    E_GUN = (int)EPawnItemType.E_REPAIRGUN,
    E_MEDGUN = (int)EPawnItemType.E_FB_SELL_TOOL,
    E_ARMOR = (int)EPawnItemType.E_ARMOR,
    E_TOOL = (int)EPawnItemType.E_FIREGUN,
    E_AMMO = (int)EPawnItemType.E_SCANNER,
    E_SHOTGUN = (int)EPawnItemType.E_HAND_SHOTGUN,
    E_AUTO_PISTOL = (int)EPawnItemType.E_BURST_PISTOL,
    E_ASSAULT_RIFLE = (int)EPawnItemType.E_RANGER,
    E_MELEE_INIT = (int)EPawnItemType.E_FB_SELL_TOOL + 1,
    E_FLAMETHROWER = (int)EPawnItemType.E_FB_SELL_TOOL + 2,
}

/// <summary>
/// There is no count entry; E_HANDS is 0 and the default value. None names the same value: no
/// item beyond the bare hands.
/// </summary>
public enum EPawnItemType
{
    E_HANDS = 0,
    None = E_HANDS,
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
/// Subtype of a class-locker tool item (PLServerClassInfo).
/// </summary>
public enum EPawnTool
{
    E_WELDER = 1,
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

/// <summary>
/// Ware kinds as PLWare.CreateFromHash reads them; callers pass 1 for ship components.
/// </summary>
public enum EWareType
{
    PAWN_ITEM = 0,
    SHIP_COMP,
}

/// <summary>
/// Serialized on PLPickupRandomComponent; E_COMMON is 0, the default.
/// </summary>
public enum PickupRandomCompRarity
{
    E_COMMON = 0,
    E_UNCOMMON,
    E_RARE,
    E_ULTRA_RARE,
}
