/// <summary>
/// Armor item priced at 2000 whose armor value grows with level: CalcArmor gives 8 plus 3 per
/// level, so Level 2 gives 14, which is shown in the extra stat lines.
/// </summary>
public class PLPawnItem_Armor : PLPawnItem
{
	public float ArmorValue;

	public PLPawnItem_Armor()
	{
		m_MarketPrice = 2000;
	}

	public float CalcArmor()
	{
		return 8f + Level * 3f;
	}

	public override string GetItemName()
	{
		return "Броня" + GetItemEnd();
	}

	public override string GetTypeString()
	{
		return "Armor";
	}

	public override string GetExtraLineLeft()
	{
		return base.GetExtraLineLeft() + "Armor\n";
	}

	public override string GetExtraLineRight()
	{
		return base.GetExtraLineRight() + CalcArmor().ToString("0") + "\n";
	}
}
