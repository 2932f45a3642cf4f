/// <summary>
/// Generic shop contact with a fixed greeting and two choices, both acted on only for the local
/// peer: browsing hands MyShop to the tab menu's item shop, and installing opens the tab menu on
/// tab 1 when a player ship exists.
/// </summary>
public class PLHailTarget_CustomGeneralShop : PLHailTarget
{
	public PLShop MyShop;

	public override string GetCurrentDialogueText()
	{
		return "GOODS FOR SALE. PURCHASE YES";
	}

	public override void Start()
	{
		base.Start();
		this.m_AllChoices.Add(new PLHailChoice_SimpleCustom("Browse Goods", new PLHailChoiceDelegate(this.OnSelectBrowseGoods)));
		this.m_AllChoices.Add(new PLHailChoice_SimpleCustom("Install Ship Components", new PLHailChoiceDelegate(this.OnSelectInstallComp)));
	}

	private void OnSelectInstallComp(bool authority, bool local)
	{
		if (PLEncounterManager.Instance.PlayerShip != null && local)
		{
			PLTabMenu.Instance.TabMenuActive = true;
			PLTabMenu.Instance.CurrentTabIndex = 1;
		}
	}

	private void OnSelectBrowseGoods(bool authority, bool local)
	{
		if (PLTabMenu.Instance != null && PLTabMenu.Instance.ItemShopMenu != null && local)
		{
			PLTabMenu.Instance.ItemShopMenu.SetTraderInfo(this.MyShop);
		}
	}
}
