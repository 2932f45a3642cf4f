/*
 * Trading menu that adds a `MyShop` field and passes `Start`, `Update` and `Draw` straight to its
 * base.
 */
using UnityEngine;

public class PLShopMenu : PLTradingMenu
{
	private PLShop MyShop;

	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
	}

	public override void Update()
	{
		base.Update();
	}

	public override void Draw(bool inputEnabled = true)
	{
		base.Draw(inputEnabled);
	}
}
