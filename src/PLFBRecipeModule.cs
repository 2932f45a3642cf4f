public partial class PLFBRecipeModule : PLShipComponent
{
	/// <summary>
	/// Returned by GetBiscuitTypeToProduce; unknown recipes produce the classic biscuit.
	/// </summary>
	private EFoodType BiscuitTypeToProduce;

	/// <summary>
	/// Cook length in milliseconds: 6000, 8000, 10000 or 12000 by tier.
	/// </summary>
	private int CookDurationMs;

	/// <summary>
	/// For a tier 1 recipe the target lands at 0.6 × 8000 = 4800 ms into the cook.
	/// </summary>
	private float CookedTimingOffsetMidpoint;

	/// <summary>
	/// Width of the perfect window on each side of the target; it narrows with tier, from 0.06 down
	/// to 0.03.
	/// </summary>
	private float PerfectlyCookedMaxTimingOffset;

	/// <summary>
	/// Width of the wider cooked window on each side: 0.18 at tier 0 down to 0.1 at tier 3.
	/// </summary>
	private float CookedMaxTimingOffset;

	/// <summary>
	/// Food supply cost: 1, 3, 4 or 5 by tier.
	/// </summary>
	private int FoodSupplyCost;

	public string IconResourcePath;

	/// <summary>
	/// Each recipe bakes its own biscuit. Recipes come in four tiers of cook time (ms), target
	/// point of the cook (as a share of it), perfect and cooked windows either side, food supply
	/// cost and price: classic; accuracy, emergency, garlic, healthy, hearty; frozen, funky,
	/// grenade damage, healberry crumble, spicy crumble; lucky, revive. The icon is loaded from
	/// Resources at "Icons/" plus the biscuit's name without spaces, e.g. "Icons/ClassicBiscuit".
	/// </summary>
	public PLFBRecipeModule(FBRecipe inRecipe, int inLevel = 0, int inSubTypeData = 0)
	{
		this.ActualSlotType = ESlotType.E_COMP_FB_RECIPE;
		this.SubType = (int)inRecipe;
		this.Level = inLevel;
		// Narrowed to a short for storage.
		this.SubTypeData = (short)inSubTypeData;
		// The display name feeds Name, Desc and the icon path.
		string name;
		// Selects the timing, cost and price in the second switch; recipes not named fall to tier
		// 0.
		int tier;
		switch (inRecipe)
		{
		case FBRecipe.E_ACCURACY:
			name = "Accuracy Biscuit";
			this.BiscuitTypeToProduce = EFoodType.ACCURACY_BISCUIT;
			tier = 1;
			break;
		case FBRecipe.E_EMERGENCY:
			name = "Emergency Biscuit";
			this.BiscuitTypeToProduce = EFoodType.EMERGENCY_BISCUIT;
			tier = 1;
			break;
		case FBRecipe.E_FROZEN:
			name = "Frozen Biscuit";
			this.BiscuitTypeToProduce = EFoodType.FROZEN_BISCUIT;
			tier = 2;
			break;
		case FBRecipe.E_FUNKY:
			name = "Funky Biscuit";
			this.BiscuitTypeToProduce = EFoodType.FUNKY_BISCUIT;
			tier = 2;
			break;
		case FBRecipe.E_GARLIC:
			name = "Garlic Biscuit";
			this.BiscuitTypeToProduce = EFoodType.GARLIC_BISCUIT;
			tier = 1;
			break;
		case FBRecipe.E_GRENADE_DMG:
			name = "Grenade Damage Biscuit";
			this.BiscuitTypeToProduce = EFoodType.GRENADE_DAMAGE_BISCUIT;
			tier = 2;
			break;
		case FBRecipe.E_HEALBERRY_CRUMBLE:
			name = "Healberry Crumble Biscuit";
			this.BiscuitTypeToProduce = EFoodType.HEALBERRY_CRUMBLE_BISCUIT;
			tier = 2;
			break;
		case FBRecipe.E_HEALTHY:
			name = "Health Regen Biscuit";
			this.BiscuitTypeToProduce = EFoodType.HEALTH_REGEN_BISCUIT;
			tier = 1;
			break;
		case FBRecipe.E_HEARTY:
			name = "Hearty Biscuit";
			this.BiscuitTypeToProduce = EFoodType.HEARTY_BISCUIT;
			tier = 1;
			break;
		case FBRecipe.E_SPICY_CRUMBLE:
			name = "Spicy Crumble Biscuit";
			this.BiscuitTypeToProduce = EFoodType.SPICY_CRUMBLE_BISCUIT;
			tier = 2;
			break;
		case FBRecipe.E_LUCKY:
			name = "Lucky Biscuit";
			this.BiscuitTypeToProduce = EFoodType.LUCKY_BISCUIT;
			tier = 3;
			break;
		case FBRecipe.E_REVIVE:
			name = "Revival Biscuit";
			this.BiscuitTypeToProduce = EFoodType.REVIVAL_BISCUIT;
			tier = 3;
			break;
		default:
			name = "Classic Biscuit";
			this.BiscuitTypeToProduce = EFoodType.CLASSIC_BISC;
			tier = 0;
			break;
		}
		this.Name = name + " Recipe";
		this.Desc = "Lets the biscuit oven bake the " + name + ".";
		// Spaces are removed, so Health Regen Biscuit gives Icons/HealthRegenBiscuit; the icon
		// follows the display name, not the enum name.
		this.IconResourcePath = "Icons/" + name.Replace(" ", string.Empty);
		switch (tier)
		{
		case 0:
			this.CookDurationMs = 6000;
			this.CookedTimingOffsetMidpoint = 0.5f;
			this.PerfectlyCookedMaxTimingOffset = 0.06f;
			this.CookedMaxTimingOffset = 0.18f;
			this.FoodSupplyCost = 1;
			this.m_MarketPrice = 500;
			break;
		case 1:
			this.CookDurationMs = 8000;
			this.CookedTimingOffsetMidpoint = 0.6f;
			this.PerfectlyCookedMaxTimingOffset = 0.05f;
			this.CookedMaxTimingOffset = 0.15f;
			this.FoodSupplyCost = 3;
			this.m_MarketPrice = 1500;
			break;
		case 2:
			this.CookDurationMs = 10000;
			this.CookedTimingOffsetMidpoint = 0.65f;
			this.PerfectlyCookedMaxTimingOffset = 0.04f;
			this.CookedMaxTimingOffset = 0.12f;
			this.FoodSupplyCost = 4;
			this.m_MarketPrice = 2500;
			break;
		// Tier 3 and any other value: the longest cook, the narrowest windows and the highest cost
		// and price.
		default:
			this.CookDurationMs = 12000;
			this.CookedTimingOffsetMidpoint = 0.7f;
			this.PerfectlyCookedMaxTimingOffset = 0.03f;
			this.CookedMaxTimingOffset = 0.1f;
			this.FoodSupplyCost = 5;
			this.m_MarketPrice = 4000;
			break;
		}
	}

	public EFoodType GetBiscuitTypeToProduce()
	{
		return this.BiscuitTypeToProduce;
	}

	public int GetCookDurationMs()
	{
		return this.CookDurationMs;
	}

	public int GetFoodSupplyCost()
	{
		return this.FoodSupplyCost;
	}

	public float GetCookedTimingOffsetMidpoint()
	{
		return this.CookedTimingOffsetMidpoint;
	}

	public float GetPerfectlyCookedMaxTimingOffset()
	{
		return this.PerfectlyCookedMaxTimingOffset;
	}

	public float GetCookedMaxTimingOffset()
	{
		return this.CookedMaxTimingOffset;
	}

	public override string GetExtraLineLeft()
	{
		return string.Empty;
	}

	public override string GetExtraLineRight()
	{
		return string.Empty;
	}

	public static PLShipComponent CreateRecipeFromHash(int inSubType, int inLevel, short inSubTypeData)
	{
		// Rebuilds from the hash values and keeps the subtype data.
		return new PLFBRecipeModule((FBRecipe)inSubType, inLevel, inSubTypeData);
	}
}
