/*
 * A shop row whose name, description, price and net ID come from Setup, with the buy action handed
 * to the callback passed in. Update copies these values into the labels each frame.
 */
using UnityEngine;
public class PLShopItemDisplay_Custom : global::PLShopItemDisplay
{
	public int AdditionalID;

	private string Name;

	private string Desc;

	private int Price;

	private int NetID;

	private global::OnClickBuy Buy;

	public void Setup(string inName, string inDesc, int inPrice, int inNetID, global::OnClickBuy buyDelegate)
	{
		Name = inName;
		Desc = inDesc;
		Price = inPrice;
		NetID = inNetID;
		Buy = buyDelegate;
	}

	public void SetName(string inName)
	{
		Name = inName;
	}

	public override void OnClickBuy()
	{
		// Calls the delegate stored by Setup and passes it this row.
		Buy(this);
	}

	public override string GetItemName()
	{
		return Name;
	}

	public override int GetPrice(bool isSellView)
	{
		return Price;
	}

	public void SetPrice(int inPrice)
	{
		Price = inPrice;
	}

	public override string GetShortDesc()
	{
		return Desc;
	}

	public override int GetNetID()
	{
		return NetID;
	}

	public override bool IsValid()
	{
		return true;
	}

	public override bool KeepWhenRemoved()
	{
		// Only an AdditionalID of -1 keeps the row when it is removed.
		if (AdditionalID == -1)
		{
			return true;
		}
		return false;
	}

	protected override void Update()
	{
		if (MyMenu != null && global::PLEncounterManager.Instance.PlayerShip != null)
		{
			NameLabel.text = GetItemName();
			InfoLabel.text = GetShortDesc();
			// The price is formatted with group separators, so 12500 shows as "12,500 CR" in a
			// culture that uses commas.
			PriceLabel.text = GetPrice(IsSellView).ToString("N0") + " CR";
			// The level badge is hidden on this kind of row.
			if (LevelBG.gameObject.activeSelf)
			{
				LevelBG.gameObject.SetActive(false);
			}
		}
	}
}
