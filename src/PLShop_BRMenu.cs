public class PLShop_BRMenu : PLBottomRightMenuItemTransmission
{
	private PLShop MyShop;

	public override void Update()
	{
		base.Update();
	}
}
