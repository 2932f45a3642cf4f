public partial class PLFBRecipeModule : PLShipComponent
{
	private EFoodType BiscuitTypeToProduce;

	private int CookDurationMs;

	/// <summary>
	/// These timing values are stored per recipe and exposed only through the getters; nothing in
	/// this class uses them.
	/// </summary>
	private float CookedTimingOffsetMidpoint;

	private float PerfectlyCookedMaxTimingOffset;

	private float CookedMaxTimingOffset;

	private int FoodSupplyCost;

	public string IconResourcePath;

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

	/// <summary>
	/// The subtype indexes FBRecipe, not EFoodType; the biscuit type is set by the constructor.
	/// </summary>
	public static PLShipComponent CreateRecipeFromHash(int inSubType, int inLevel, short inSubTypeData)
	{
		return new PLFBRecipeModule((FBRecipe)inSubType, inLevel, (int)inSubTypeData);
	}
}
