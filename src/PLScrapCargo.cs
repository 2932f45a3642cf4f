/// <summary>
/// A plain cargo item with no extra stat lines.
/// </summary>
public class PLScrapCargo : PLShipComponent
{
	public override string GetExtraLineLeft()
	{
		return string.Empty;
	}

	public override string GetExtraLineRight()
	{
		return string.Empty;
	}

	/// <summary>
	/// Subtype and subtype data are ignored. Only the level is kept.
	/// </summary>
	public static PLShipComponent CreateScrap(int inSubType, int inLevel, int inSubTypeData)
	{
		return new PLScrapCargo(inLevel);
	}
}
