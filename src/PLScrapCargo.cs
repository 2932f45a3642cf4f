/// <summary>
/// Sellable scrap cargo with a fixed name, description and base price of 300. Its level comes from
/// the caller, its two extra info lines are empty, and CreateScrap ignores subtype and subtype
/// data.
/// </summary>
public class PLScrapCargo : PLShipComponent
{
	public PLScrapCargo(int inLevel)
	{
		this.ActualSlotType = ESlotType.E_COMP_SCRAP;
		this.Level = inLevel;
		this.Name = "Scrap";
		this.Desc = "Salvaged scrap that can be sold.";
		this.m_MarketPrice = 300;
	}

	public override string GetExtraLineLeft()
	{
		return string.Empty;
	}

	public override string GetExtraLineRight()
	{
		return string.Empty;
	}

	public static PLShipComponent CreateScrap(int inSubType, int inLevel, int inSubTypeData)
	{
		return new PLScrapCargo(inLevel);
	}
}
