/*
 * IMGUI trading window with two scroll areas. The left area shows a Buy or Sell tab listing ship
 * components grouped under slot-type headers, each with a price button and an icon tooltip. The
 * right area shows the trader's name and description from `MyTraderInfo`, plus coolant, fuel and
 * missile-refill purchases sent as Photon RPCs to the master client. Buy and sell clicks are
 * recorded only for a local player whose class ID is 0, and `Update` clears those records every
 * frame. The left area's scroll height is measured while drawing and applied on the following
 * frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLTradingMenu : PLMenu
{
	protected float BuySellArea_Width;

	protected Rect BuySellAreaRect;

	protected Rect BuySellAreaViewRect;

	protected Vector2 BuySellArea_ScrollPos;

	protected float RightSideArea_Width;

	protected Rect RightSideAreaRect;

	protected Rect RightSideAreaViewRect;

	protected Vector2 RightSideArea_ScrollPos;

	/// <summary>
	/// Starts at 2000. `DrawTab` replaces it with the measured content height plus 200, but `Draw`
	/// builds the view rect before `DrawWaresTab`, so each frame uses the previous frame's value.
	/// </summary>
	protected float WaresTabTotalScrollHeight;

	/// <summary>
	/// 0 shows the trader's wares to buy; 1 shows the player's sellable components. Any other value
	/// draws an empty tab.
	/// </summary>
	protected int BuySellTabIndex;

	protected PLTraderInfo MyTraderInfo;

	/// <summary>
	/// Components clicked for purchase this frame, without duplicates.
	/// </summary>
	private List<PLShipComponent> WaresToBuy = new List<PLShipComponent>();

	/// <summary>
	/// `NetID`s of components clicked for sale this frame, without duplicates.
	/// </summary>
	private List<int> ComponentsToSell = new List<int>();

	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.borderWidth = 0.75f;
		this.borderMinWidth = 650f;
		this.borderMaxWidth = 1000f;
		this.WaresTabTotalScrollHeight = 2000f;
	}

	public override void Update()
	{
		base.Update();
		// Both selection lists are cleared every `Update`, so they only hold clicks made since the
		// last one.
		this.WaresToBuy.Clear();
		this.ComponentsToSell.Clear();
	}

	public override void Draw(bool inputEnabled = true)
	{
		base.Draw(inputEnabled);
		this.BuySellArea_Width = 500f;
		// The left area starts 50 px below the border top, leaving room for the tab buttons. It is
		// 20 px wider than its 500 px content to make room for the scrollbar.
		this.BuySellAreaRect = new Rect(this.BorderRect.x, this.BorderRect.y + 50f, this.BuySellArea_Width + 20f, this.BorderRect.height - 50f);
		this.BuySellAreaViewRect = new Rect(0f, 0f, this.BuySellArea_Width, this.WaresTabTotalScrollHeight);
		this.DrawWaresTabLinks();
		this.BuySellArea_ScrollPos = GUI.BeginScrollView(this.BuySellAreaRect, this.BuySellArea_ScrollPos, this.BuySellAreaViewRect);
		this.DrawWaresTab();
		GUI.EndScrollView();
		// Takes what is left of the border width. For example, a 1000 px border leaves 1000 − 500
		// − 40 = 460 px.
		this.RightSideArea_Width = this.BorderRect.width - this.BuySellArea_Width - 40f;
		this.RightSideAreaRect = new Rect(this.BorderRect.x + this.BuySellArea_Width + 20f, this.BorderRect.y, this.RightSideArea_Width + 20f, this.BorderRect.height - 50f);
		this.RightSideAreaViewRect = new Rect(0f, 0f, this.RightSideArea_Width, 1000f);
		this.RightSideArea_ScrollPos = GUI.BeginScrollView(this.RightSideAreaRect, this.RightSideArea_ScrollPos, this.RightSideAreaViewRect);
		GUI.Label(new Rect(0f, 40f, this.RightSideArea_Width, 35f), this.MyTraderInfo.Name, PLGlobal.Instance.guiStyleTraderName);
		GUI.Label(new Rect(0f, 70f, this.RightSideArea_Width, 35f), this.MyTraderInfo.Desc, PLGlobal.Instance.guiStyleTraderDesc);
		this.DrawSpecials(this.RightSideAreaRect);
		GUI.EndScrollView();
	}

	private void DrawSpecials(Rect inRect)
	{
		float num = 15f;
		// Current coolant in litres is the fill fraction times capacity. For example, 0.25 × 2000
		// shows `500 / 2000 L`.
		GUI.Label(new Rect(num, 120f, 400f, 40f), "Current Coolant: " + (PLEncounterManager.Instance.PlayerShip.ReactorCoolantLevelPercent * PLEncounterManager.Instance.PlayerShip.MyStats.ReactorCoolantCapacity).ToString("0") + " / " + PLEncounterManager.Instance.PlayerShip.MyStats.ReactorCoolantCapacity.ToString("0") + " L");
		// The button draws for everyone, but only class 0 sends the purchase; the master client
		// receives ship ID and price.
		if (GUI.Button(new Rect(num, 160f, 400f, 40f), "Buy 500 L Coolant (2000 Cr)") && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			PLServer.Instance.photonView.RPC("CaptainBuy_Coolant", PhotonTargets.MasterClient, new object[]
			{
				PLEncounterManager.Instance.PlayerShip.ShipID,
				2000
			});
		}
		if (GUI.Button(new Rect(num, 210f, 400f, 40f), "Buy 50 L Coolant (200 Cr)") && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			PLServer.Instance.photonView.RPC("CaptainBuy_Coolant", PhotonTargets.MasterClient, new object[]
			{
				PLEncounterManager.Instance.PlayerShip.ShipID,
				200
			});
		}
		if (GUI.Button(new Rect(num, 260f, 400f, 40f), "Buy 5 L Coolant (20 Cr)") && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			PLServer.Instance.photonView.RPC("CaptainBuy_Coolant", PhotonTargets.MasterClient, new object[]
			{
				PLEncounterManager.Instance.PlayerShip.ShipID,
				20
			});
		}
		GUI.Label(new Rect(num, 340f, 400f, 40f), "Current Fuel: " + PLEncounterManager.Instance.PlayerShip.NumberOfFuelCapsules.ToString());
		// As with coolant, only ship ID and price are sent; the capsule count appears only in the
		// label.
		if (GUI.Button(new Rect(num, 380f, 400f, 40f), "Buy 10 Fuel Capsules (500 Cr)") && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			PLServer.Instance.photonView.RPC("CaptainBuy_Fuel", PhotonTargets.MasterClient, new object[]
			{
				PLEncounterManager.Instance.PlayerShip.ShipID,
				500
			});
		}
		if (GUI.Button(new Rect(num, 430f, 400f, 40f), "Buy 1 Fuel Capsule (50 Cr)") && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			PLServer.Instance.photonView.RPC("CaptainBuy_Fuel", PhotonTargets.MasterClient, new object[]
			{
				PLEncounterManager.Instance.PlayerShip.ShipID,
				50
			});
		}
		// Each tracker-missile component gets its own refill buttons, stacked in 50 px rows from y
		// = 520.
		List<PLShipComponent> componentsOfType = PLEncounterManager.Instance.PlayerShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_TRACKERMISSILE, false);
		int num2 = 0;
		for (int i = 0; i < componentsOfType.Count; i++)
		{
			PLTrackerMissile plTrackerMissile = componentsOfType[i] as PLTrackerMissile;
			if (plTrackerMissile != null)
			{
				// Missing missiles are capacity minus `SubTypeData`. For example, capacity 8 with
				// 5 loaded gives 3, which shows a single-refill button and a 3-refill button for 3
				// × the refill price.
				int num3 = plTrackerMissile.AmmoCapacity - plTrackerMissile.SubTypeData;
				if (num3 > 0)
				{
					if (GUI.Button(new Rect(num, 520f + num2 * 50f, 400f, 40f), string.Concat(new string[]
					{
						"Buy 1 ",
						plTrackerMissile.Name,
						" Refill (",
						plTrackerMissile.MissileRefillPrice.ToString(),
						" Cr)"
					})) && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
					{
						PLServer.Instance.photonView.RPC("CaptainBuy_MissileRefill", PhotonTargets.MasterClient, new object[]
						{
							PLEncounterManager.Instance.PlayerShip.ShipID,
							plTrackerMissile.NetID,
							1,
							plTrackerMissile.MissileRefillPrice
						});
					}
					// The row counter advances whenever a button is drawn, whether or not it was
					// clicked, so later silos stack below.
					num2++;
					// With exactly one missing, the single-refill button already covers it, so no
					// second button is drawn.
					if (num3 > 1)
					{
						if (GUI.Button(new Rect(num, 520f + num2 * 50f, 400f, 40f), string.Concat(new string[]
						{
							"Buy ",
							num3.ToString(),
							" ",
							plTrackerMissile.Name,
							" Refills (",
							(plTrackerMissile.MissileRefillPrice * num3).ToString(),
							" Cr)"
						})) && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
						{
							PLServer.Instance.photonView.RPC("CaptainBuy_MissileRefill", PhotonTargets.MasterClient, new object[]
							{
								PLEncounterManager.Instance.PlayerShip.ShipID,
								plTrackerMissile.NetID,
								num3,
								plTrackerMissile.MissileRefillPrice * num3
							});
						}
						num2++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Lays items out in a two-column grid of half-width cells, rows 120 px apart. For example,
	/// index 3 lands in column 1, row 1, with a 48 px icon centred at the cell top and the name 70
	/// px below.
	/// </summary>
	private void DrawSpecial(Rect inSpecialsRect, PLShipComponent inShipComp, int inIndex)
	{
		int num = inIndex % 2;
		int num2 = inIndex / 2;
		float num3 = inSpecialsRect.width * 0.5f;
		float num4 = 120f;
		Rect position = new Rect(inSpecialsRect.x + num * num3, inSpecialsRect.y + num2 * num4, num3, num3);
		GUI.DrawTexture(new Rect(position.x + num3 * 0.5f - 24f, position.y, 48f, 48f), inShipComp.IconTexture());
		GUI.Label(new Rect(position.x, position.y + 70f, num3, 50f), inShipComp.Name, PLGlobal.Instance.guiStyleTraderRightMenuItemName);
	}

	protected virtual void DrawWaresTabLinks()
	{
		// The tab buttons sit 25 px above the scroll area, in the band `Draw` leaves free.
		if (GUI.Button(new Rect(this.BuySellAreaRect.x + 15f, this.BuySellAreaRect.y - 25f, 80f, 20f), "Buy"))
		{
			this.BuySellTabIndex = 0;
		}
		if (GUI.Button(new Rect(this.BuySellAreaRect.x + 125f, this.BuySellAreaRect.y - 25f, 80f, 20f), "Sell Cargo"))
		{
			this.BuySellTabIndex = 1;
		}
	}

	protected virtual void DrawWaresTab()
	{
		int num = this.BuySellTabIndex;
		if (num != 0)
		{
			if (num == 1)
			{
				// The Sell tab lists the player's components whose visual slot type differs from
				// their actual slot type.
				if (PLEncounterManager.Instance.PlayerShip != null)
				{
					List<PLShipComponent> list = new List<PLShipComponent>();
					foreach (PLShipComponent plshipComponent in PLEncounterManager.Instance.PlayerShip.MyStats.AllComponents)
					{
						if (plshipComponent.VisualSlotType != plshipComponent.ActualSlotType)
						{
							list.Add(plshipComponent);
						}
					}
					this.DrawTab(new OnClickActionBtn(this.OnSellComponent), new GetActionLabel(this.GetSellLabel), list);
				}
			}
		}
		else if (this.MyTraderInfo.MyPDE != null)
		{
			// The Buy tab lists every ware in the trader's `MyPDE.Wares` dictionary.
			List<PLShipComponent> list2 = new List<PLShipComponent>();
			foreach (PLShipComponent item in this.MyTraderInfo.MyPDE.Wares.Values)
			{
				list2.Add(item);
			}
			this.DrawTab(new OnClickActionBtn(this.OnBuyComponent), new GetActionLabel(this.GetBuyLabel), list2);
		}
	}

	/// <summary>
	/// Buy and sell labels are the same market price scaled with false or true; `DrawShipComponent`
	/// parses the label back to an int.
	/// </summary>
	private string GetBuyLabel(PLShipComponent inComp)
	{
		return inComp.GetScaledMarketPrice(false).ToString();
	}

	private string GetSellLabel(PLShipComponent inComp)
	{
		return inComp.GetScaledMarketPrice(true).ToString();
	}

	private void DrawTab(OnClickActionBtn inClickActionBtn, GetActionLabel inGetActionLabel, List<PLShipComponent> allComponents)
	{
		// Both tabs need the trader and its `MyPDE`, so even the Sell tab draws nothing without
		// them.
		if (this.MyTraderInfo != null && this.MyTraderInfo.MyPDE != null)
		{
			float num = 15f;
			// Sections follow this fixed order, and each returns its own height, so slot types
			// with no components add nothing and leave no gap.
			num += this.DrawSlotType(num, ESlotType.E_COMP_HULL, "Hull(s)", inClickActionBtn, inGetActionLabel, allComponents);
			num += this.DrawSlotType(num, ESlotType.E_COMP_HULLPLATING, "Hull Plating(s)", inClickActionBtn, inGetActionLabel, allComponents);
			num += this.DrawSlotType(num, ESlotType.E_COMP_REACTOR, "Reactor(s)", inClickActionBtn, inGetActionLabel, allComponents);
			num += this.DrawSlotType(num, ESlotType.E_COMP_THRUSTER, "Thrusters(s)", inClickActionBtn, inGetActionLabel, allComponents);
			num += this.DrawSlotType(num, ESlotType.E_COMP_WARP, "Warp Drive(s)", inClickActionBtn, inGetActionLabel, allComponents);
			num += this.DrawSlotType(num, ESlotType.E_COMP_SHLD, "Shield Generator(s)", inClickActionBtn, inGetActionLabel, allComponents);
			num += this.DrawSlotType(num, ESlotType.E_COMP_CPU, "CPU(s)", inClickActionBtn, inGetActionLabel, allComponents);
			num += this.DrawSlotType(num, ESlotType.E_COMP_TURRET, "Turret(s)", inClickActionBtn, inGetActionLabel, allComponents);
			num += this.DrawSlotType(num, ESlotType.E_COMP_TRACKERMISSILE, "Silo(s)", inClickActionBtn, inGetActionLabel, allComponents);
			num += this.DrawSlotType(num, ESlotType.E_COMP_MAINTURRET, "Main Turret(s)", inClickActionBtn, inGetActionLabel, allComponents);
			num += this.DrawSlotType(num, ESlotType.E_COMP_NUCLEARDEVICE, "Nuclear Devices(s)", inClickActionBtn, inGetActionLabel, allComponents);
			num += this.DrawSlotType(num, ESlotType.E_COMP_O2, "O2 Generator(s)", inClickActionBtn, inGetActionLabel, allComponents);
			num += this.DrawSlotType(num, ESlotType.E_COMP_PROGRAM, "Program(s)", inClickActionBtn, inGetActionLabel, allComponents);
			num += this.DrawSlotType(num, ESlotType.E_COMP_SCRAP, "Scrap(s)", inClickActionBtn, inGetActionLabel, allComponents);
			// Total content height plus 200 px of slack. It becomes the scroll height on the next
			// frame.
			this.WaresTabTotalScrollHeight = num + 200f;
		}
	}

	/// <summary>
	/// The header is drawn only before the first matching component. For example, three reactors
	/// take 50 + 3 × 40 = 170 px, and no reactors take 0.
	/// </summary>
	private float DrawSlotType(float inTop, ESlotType inSlotType, string inHeaderName, OnClickActionBtn inClickActionBtn, GetActionLabel inGetActionLabel, List<PLShipComponent> allComponents)
	{
		float num = 0f;
		bool flag = false;
		foreach (PLShipComponent plshipComponent in allComponents)
		{
			if (plshipComponent.ActualSlotType == inSlotType)
			{
				if (!flag)
				{
					GUI.Label(new Rect(15f, inTop + 15f, 300f, 40f), inHeaderName, PLGlobal.Instance.guiStyleTraderItemHeader);
					num += 50f;
					flag = true;
				}
				num += this.DrawShipComponent(inTop + num, plshipComponent, inClickActionBtn, inGetActionLabel);
			}
		}
		return num;
	}

	private void OnBuyComponent(PLShipComponent inComp, int inPrice)
	{
		// Only a local player with class ID 0 can select, and a component already selected this
		// frame is not added again.
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 && !this.WaresToBuy.Contains(inComp))
		{
			this.WaresToBuy.Add(inComp);
		}
	}

	private void OnSellComponent(PLShipComponent inComp, int inPrice)
	{
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 && !this.ComponentsToSell.Contains(inComp.NetID))
		{
			this.ComponentsToSell.Add(inComp.NetID);
		}
	}

	private float DrawShipComponent(float inTop, PLShipComponent inShipComp, OnClickActionBtn inClickActionBtn, GetActionLabel inGetActionLabel)
	{
		GUI.Label(new Rect(75f, inTop, 310f, 32f), inShipComp.Name, PLGlobal.Instance.guiStyleTraderItemName);
		Rect rect = new Rect(35f, inTop - 16f, 32f, 32f);
		GUI.DrawTexture(rect, inShipComp.IconTexture());
		// The label must be a plain integer string, since it is parsed twice below. `N0` adds
		// digit grouping per the current culture, for example 12500 → `12,500 Cr`.
		string text = inGetActionLabel(inShipComp);
		Rect rect2 = new Rect(415f, inTop - 16f, 90f, 32f);
		if (GUI.Button(rect2, int.Parse(text).ToString("N0") + " Cr"))
		{
			inClickActionBtn(inShipComp, int.Parse(text));
		}
		// Converts the mouse from screen space (origin bottom-left) to GUI space (origin
		// top-left), then into the scroll view's content space. This lets it be compared with the
		// icon rect, which is in content coordinates.
		Vector2 vector = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) - new Vector2(this.BuySellAreaRect.x, this.BuySellAreaRect.y) + this.BuySellArea_ScrollPos;
		if (rect.Contains(vector))
		{
			PLTooltip.AddRequest(new PLTooltipRequest(inShipComp, new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y), int.Parse(text)));
		}
		// Every row is a fixed 40 px, which `DrawSlotType` sums into section heights.
		return 40f;
	}
}
