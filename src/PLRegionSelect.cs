/*
 * Region picker the player cannot close. On entry it builds a dynamic menu with a title, a note
 * and five region buttons. Each button closes the menu, stores a short region string under the
 * "PhotonRegion" option and asks PLGlobal to connect to Photon using the saved region.
 * GetRegionCode maps those strings to Photon cloud region codes, and GetRegionPing uses it to find
 * a region's measured ping.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PLRegionSelect : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		borderWidth = 0.3f;
		borderHeight = 0.3f;
		borderMinWidth = 680f;
		borderMinHeight = 400f;
		// Only picking a region closes this menu; the player has no other way to dismiss it.
		userCanClose = false;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		PLUIDynamicBasicMenu.Instance.Enter();
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		// num is both the button height and the row spacing. yOffset = 180 places the buttons at
		// 180, 90, 0, -90 and -180, stacking them downward from United States to Australia.
		float num = 90f;
		float inWidth = 450f;
		float yOffset = num * 2f;
		// Added first so the black backdrop sits behind the text and buttons added after it.
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 0f), new Vector2(800f, 800f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Sliced));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(0f, yOffset + 150f), new Vector2(800f, 120f)), Color.white, "Select a Region", 42, TextAnchor.MiddleCenter, false));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(0f, yOffset + 90f), new Vector2(600f, 240f)), Color.grey, "Select the closest region to connect to below.\nNOTE: You can only play with players in your region", 18, TextAnchor.MiddleCenter, false));
		// Each button is bound to its own click handler; every handler follows the same
		// close-then-select pattern with a different region string.
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(0f, yOffset, inWidth, num), Color.white, "United States", new ButtonClick(this.ClickUS), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(0f, yOffset - num, inWidth, num), Color.white, "Europe", new ButtonClick(this.ClickEU), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(0f, yOffset - num * 2f, inWidth, num), Color.white, "Japan", new ButtonClick(this.ClickJP), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(0f, yOffset - num * 3f, inWidth, num), Color.white, "Asia", new ButtonClick(this.ClickASIA), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(0f, yOffset - num * 4f, inWidth, num), Color.white, "Australia", new ButtonClick(this.ClickAU), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
	}

	private void ClickUS()
	{
		// The menu is closed before SelectRegion so it is already gone when the connection attempt
		// begins.
		PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
		this.SelectRegion("us");
	}

	private void ClickEU()
	{
		PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
		this.SelectRegion("eu");
	}

	private void ClickJP()
	{
		PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
		this.SelectRegion("jp");
	}

	private void ClickASIA()
	{
		PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
		this.SelectRegion("asia");
	}

	private void ClickAU()
	{
		PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
		this.SelectRegion("au");
	}

	/// <summary>
	/// Returns a suffix such as "    - 42 ms ping" for the first available region whose code
	/// matches the string. It returns an empty string when Photon has no region list yet or no
	/// entry matches.
	/// </summary>
	private string GetRegionPing(string inRegion)
	{
		if (global::PhotonNetwork.networkingPeer.AvailableRegions != null)
		{
			using (List<Region>.Enumerator enumerator = global::PhotonNetwork.networkingPeer.AvailableRegions.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Region region = enumerator.Current;
					if (region.Code == PLRegionSelect.GetRegionCode(inRegion))
					{
						return "    - " + region.Ping.ToString() + " ms ping";
					}
				}
			}
		}
		return string.Empty;
	}

	public override void Draw(bool inputEnabled = true)
	{
		// The layout lives in the dynamic menu that OnEnter built; Draw only keeps that menu
		// active every frame.
		PLUIDynamicBasicMenu.Instance.Activate();
	}

	/// <summary>
	/// A null or unrecognised string falls back to the US region, so every input yields a usable
	/// code.
	/// </summary>
	public static CloudRegionCode GetRegionCode(string inRegion)
	{
		if (inRegion != null)
		{
			if (inRegion == "us")
			{
				return CloudRegionCode.us;
			}
			if (inRegion == "eu")
			{
				return CloudRegionCode.eu;
			}
			if (inRegion == "jp")
			{
				return CloudRegionCode.jp;
			}
			if (inRegion == "asia")
			{
				return CloudRegionCode.asia;
			}
			if (inRegion == "au")
			{
				return CloudRegionCode.au;
			}
		}
		return CloudRegionCode.us;
	}

	private void SelectRegion(string inRegion)
	{
		// The lowercase region string ("us", "eu", "jp", "asia" or "au") is written to the options
		// before the connect call that uses the saved region.
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("PhotonRegion", inRegion);
		PLGlobal.ConnectToPhotonUsingSavedRegion();
	}

	private float LastRegionOpTime;
}
