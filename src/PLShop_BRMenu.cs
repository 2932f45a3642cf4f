/// <summary>
/// Bottom-right menu for one shop, titled with the shop's name when constructed.
/// </summary>
public class PLShop_BRMenu : PLBottomRightMenuItemTransmission
{
	private PLShop MyShop;

	public PLShop_BRMenu(PLShop inShop) : base(inShop.Name)
	{
		this.MyShop = inShop;
	}

	public override void Update()
	{
		base.Update();
	}
}
