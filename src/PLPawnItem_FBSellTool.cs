/*
 * A repair-gun variant tagged as the selling utility, with its own prefab and a repair amount of 2
 * + Level, so Level 2 repairs at 4.
 */
using UnityEngine;

public class PLPawnItem_FBSellTool : PLPawnItem_RepairGun
{
	public PLPawnItem_FBSellTool()
	{
		m_MarketPrice = 2000;
		MyUtilityType = EItemUtilityType.E_SELLING;
	}

	public override string GetTypeString()
	{
		return "FB MultiTool";
	}

	protected override float GetHealAmount()
	{
		return 2f + 1f * this.Level;
	}

	protected override GameObject GetGunPrefab()
	{
		return PLGlobal.Instance.FBSellToolPrefab;
	}

	public override string GetItemName()
	{
		return "Мультиинструмент торговца" + this.GetItemEnd();
	}

	public override string GetExtraLineLeft()
	{
		return base.GetExtraLineLeft() + "Repair Speed\n";
	}

	public override string GetExtraLineRight()
	{
		// The "0" format prints a whole number, and the value lines up with the "Repair Speed"
		// label that GetExtraLineLeft adds in the same place.
		return base.GetExtraLineRight() + this.GetHealAmount().ToString("0") + "\n";
	}
}
