/*
 * Runs a trader that shows a bottom-right menu (text paragraph plus two buttons) whenever the
 * player ship is within 30 units, and lists itself among the sensor objects. Start builds and
 * registers the menu, then Update each frame refreshes the sensor data, picks the target ship by
 * distance and toggles the menu. Subclasses set Name after base.Start, and Update later copies it
 * into the sensor name and menu title.
 */
using System;
using UnityEngine;

public class PLShop : PLTraderInfo
{
	public PLSensorObject MySensorObject;

	protected PLShop_BRMenu MyBRMenu;

	protected PLBottomRightMenuSubItemParagraphTransmission MyTextParagraph;

	private PLBottomRightMenuSubItemChoiceButton OpenTradingWindowButton;

	private PLBottomRightMenuSubItemChoiceButton InstallShipComponentsButton;

	private PLSensorObjectString[] SensorStrings;

	public PLShipInfoBase TargetShip;

	/// <summary>
	/// Compared as a square against squared distance, so no square root is taken; 30 gives 900.
	/// </summary>
	private float Range = 30f;

	protected override void Start()
	{
		base.Start();
		MyBRMenu = this.CreateBRMenu();
		// Stays hidden until Update finds the player ship in range.
		MyBRMenu.Visible = false;
		PLBottomRightMenu.AddMenuItem(MyBRMenu);
		if (MySensorObject != null)
		{
			MySensorObject.ManualName = Name;
		}
		SensorStrings = new PLSensorObjectString[2]
		{
			new PLSensorObjectString("is broadcasting on a trading/commerce channel.", 1f),
			new PLSensorObjectString("does not appear to be hostile.", 0f)
		};
	}

	//SHOP UI
	protected virtual PLShop_BRMenu CreateBRMenu()
	{
		PLShop_BRMenu pLShop_BRMenu = new PLShop_BRMenu(this);
		MyTextParagraph = new PLBottomRightMenuSubItemParagraphTransmission("Text");
		OpenTradingWindowButton = new PLBottomRightMenuSubItemChoiceButton("Open Trading Window", OpenTradingWindowClick);
		InstallShipComponentsButton = new PLBottomRightMenuSubItemChoiceButton("Install Ship Components", InstallShipComponentsClick);
		OpenTradingWindowButton.CaptainOnly = false;
		InstallShipComponentsButton.CaptainOnly = true;
		pLShop_BRMenu.AllSubMenuItems.Add(MyTextParagraph);
		pLShop_BRMenu.AllSubMenuItems.Add(OpenTradingWindowButton);
		pLShop_BRMenu.AllSubMenuItems.Add(InstallShipComponentsButton);
		return pLShop_BRMenu;
	}

	private void OpenTradingWindowClick(PLBottomRightMenuSubItemChoiceButton inBtn)
	{
	}

	private void InstallShipComponentsClick(PLBottomRightMenuSubItemChoiceButton inBtn)
	{
		// Opens tab 1 of the tab menu only for a local player whose class ID is 0 while a player
		// ship exists; otherwise the click does nothing.
		if (PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 && PLEncounterManager.Instance.PlayerShip != null)
		{
			PLTabMenu.Instance.TabMenuActive = true;
			PLTabMenu.Instance.CurrentTabIndex = 1;
		}
	}

	public override void CreateInitialWares(TraderPersistantDataEntry inPDE)
	{
		base.CreateInitialWares(inPDE);
	}

	[PunRPC]
	protected void BuyAndEquipComponent(int inShipID, int Hash, int inPrice, int wareID, int inPlayerID)
	{
		// Buys straight onto the ship rather than into cargo; the returned component is not used
		// here.
		PLShipComponent pLShipComponent = CaptainBuyComponentInternal(inShipID, Hash, inPrice, wareID, inPlayerID, toCargo: false);
	}

	protected override void Update()
	{
		base.Update();
		// Cleared every frame, so the menu hides as soon as the ship leaves range.
		TargetShip = null;
		if (PLEncounterManager.Instance.GetCPEI() != null && MySensorObject != null)
		{
			// The Contains check keeps the sensor object from being added more than once.
			if (!PLEncounterManager.Instance.GetCPEI().MySensorObjects.Contains(MySensorObject))
			{
				PLEncounterManager.Instance.GetCPEI().MySensorObjects.Add(MySensorObject);
			}
			MySensorObject.ManualName = Name;
			MySensorObject.ManualEMSignature = 1f;
			MySensorObject.ManualSensorStrings = SensorStrings;
		}
		PLShipInfoBase playerShip = PLEncounterManager.Instance.PlayerShip;
		if (playerShip != null)
		{
			float sqrMagnitude = (playerShip.Exterior.transform.position - base.transform.position).sqrMagnitude;
			// Example: a ship 25 units away gives 625 < 900 and becomes the target; at exactly 30
			// it gives 900 and does not.
			if (sqrMagnitude < Range * Range)
			{
				TargetShip = playerShip;
			}
		}

		if (TargetShip != null){ MyBRMenu.Visible = true;}
		else { MyBRMenu.Visible = false; }
		MyBRMenu.Title = Name;
		
	}
}
