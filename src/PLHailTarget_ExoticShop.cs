/// <summary>
/// Shop contact that shows its configured OpeningLine and offers one choice, which hands MyShop to
/// the tab menu's item shop for the local peer.
/// </summary>
public class PLHailTarget_ExoticShop : PLHailTarget
{
	public string OpeningLine;

	public PLShop MyShop;

	public override string GetCurrentDialogueText()
	{
		return this.OpeningLine;
	}

	public override void Start()
	{
		base.Start();
		this.m_AllChoices.Add(new PLHailChoice_SimpleCustom("Browse Exotic Goods", new PLHailChoiceDelegate(this.OnSelectBrowseGoods)));
	}

	private void OnSelectBrowseGoods(bool authority, bool local)
	{
		if (local)
		{
			PLTabMenu.Instance.ItemShopMenu.SetTraderInfo(this.MyShop);
		}
	}
}
