/*
 * Runs a trader's shop screen. A coroutine started in Start keeps AllSIDs, the list of row
 * widgets, in step with the trader's wares. For a space trader it also covers the ship's cargo,
 * fuel, coolant and missile refills; for any other trader it covers the local player's inventory.
 * Update then shows, stacks and sorts those rows each frame by DisplayMode and SortMode. When a
 * ship component is picked for comparison, ItemBeingTraded is set and Update swaps the list for a
 * trade view that diffs its stat lines against each installed part in the same slot. Purchases and
 * trades are sent as RPCs to the master client only when the local player's class ID is 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PLItemShopMenu : MonoBehaviour
{
	/// <summary>
	/// Picks the comparer key order in Update: 0 sorts by name first, 1 by short description first,
	/// any other value by price first. The sort shortcut cycles it 0, 1, 2, 0.
	/// </summary>
	public int SortMode;
	/// <summary>
	/// 0 shows rows whose IsSellView is false (buy rows); 1 shows sell rows. It also indexes which
	/// DisplayModeBGs image is drawn white.
	/// </summary>
	public int DisplayMode;
	public ScrollRect MainScrollView;
	public RectTransform MainScrollViewGrid;
	public Text ShopTitle;
	public Text ShopDescLabel;
	/// <summary>
	/// A null value means the shop is closed. Update then hides both panels, and the coroutine
	/// tears down every row on its next pass.
	/// </summary>
	protected PLTraderInfo TraderInfo;
	public RectTransform RootWidget;
	public Text CreditsAvailableLabel;
	public Text CreditsTotalLabel;
	/// <summary>
	/// The button at index i is drawn with a white normal colour when SortMode equals i, and grey
	/// otherwise.
	/// </summary>
	public Button[] SortingLabels;
	public Image[] DisplayModeBGs;
	public Sprite TabMenuFill;
	public Sprite TabMenuOutline;
	public Sprite TabMenuCircle;
	public GameObject TradeMenu;
	public Text TradeCompType;
	public Text TradeChangesLeft;
	public Text TradeChangesRightA;
	public Text TradeChangesRightB;
	public Text TradeChangesRightChanges;
	public GameObject Trade_LeftRoot;
	public GameObject Trade_RightRoot;
	/// <summary>
	/// The card built for ItemBeingTraded in Trade_LeftRoot. It is destroyed and rebuilt whenever
	/// ItemBeingTraded stops matching its Ware.
	/// </summary>
	private SmallShopItemDisplay LeftTradeDisplay;
	/// <summary>
	/// While non-null, Update hides the item list and runs UpdateTradeMenu. It is cleared by the
	/// back input, the tab menu, OnConfirmTrade or OnCancelTrade.
	/// </summary>
	public PLWare ItemBeingTraded;
	/// <summary>
	/// The installed component card the offer is compared against. When nothing is focused,
	/// UpdateTradeMenu falls back to the first card.
	/// </summary>
	public SmallShopItemDisplay SelectedRightDisplay;
	private int InternalDisplayMode;
	/// <summary>
	/// One card per installed component whose slot type matches the offered part. The cards are
	/// laid out left to right, 300 units apart.
	/// </summary>
	private List<SmallShopItemDisplay> RightTradeDisplays;
	/// <summary>
	/// Every shop row currently built. The coroutine adds and removes rows; Update shows, positions
	/// and sorts them.
	/// </summary>
	public List<PLShopItemDisplay> AllSIDs;
	/// <summary>
	/// Created once in Start and kept hidden. The coroutine adds it to AllSIDs and shows it only
	/// while a space trader is open.
	/// </summary>
	private PLShopItemDisplay_Custom FuelSID;
	private PLShopItemDisplay_Custom CoolantSID;
	private PLWare HoverWare;
	/// <summary>
	/// Missile refill rows, matched to missiles by AdditionalID, which holds the missile's NetID.
	/// </summary>
	private List<PLShopItemDisplay_Custom> MissileSIDs;
	private List<PLShopItemDisplay_Custom> MissilesSID;
	/// <summary>
	/// Refilled on every UpdateTradeMenu call: the plain block dims unselected cards and the
	/// selected block draws the chosen card white.
	/// </summary>
	private ColorBlock buttonColorBlock;
	private ColorBlock buttonColorBlockSelected;
	/// <summary>
	/// Scratch lists that UpdateTradeMenu clears and refills on every call.
	/// </summary>
	private List<PLWare> processedWares;
	private List<SmallShopItemDisplay> ssidsToDelete;

	/// <summary>
	/// Creates the empty collections and sets InternalDisplayMode to -1, the same value
	/// SetTraderInfo and InvalidateInternalDisplayMode assign.
	/// </summary>
	public PLItemShopMenu()
	{
		InternalDisplayMode = -1;
		RightTradeDisplays = new List<SmallShopItemDisplay>();
		AllSIDs = new List<PLShopItemDisplay>();
		MissileSIDs = new List<PLShopItemDisplay_Custom>();
		MissilesSID = new List<PLShopItemDisplay_Custom>();
		buttonColorBlock = default(ColorBlock);
		buttonColorBlockSelected = default(ColorBlock);
		processedWares = new List<PLWare>();
		ssidsToDelete = new List<SmallShopItemDisplay>();
	}

	/// <summary>
	/// Does nothing without a server, and does nothing for a class-0 player who has no ship. Any
	/// other local player, or none at all, gets the not-captain message instead of a purchase.
	/// </summary>
	public void OnBuyFuel(PLShopItemDisplay_Custom inSID)
	{
		if (PLServer.Instance != null)
		{
			if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
			{
				if (PLEncounterManager.Instance.PlayerShip != null)
				{
					// The spend is recorded locally before the request goes out. No credit check
					// is made here; the master client receives the ship ID and the row's buy price
					// through CaptainBuy_Fuel.
					PLGameProgressManager.Instance.OnCreditsSpent(inSID.GetPrice(false));
					PLServer.Instance.photonView.RPC("CaptainBuy_Fuel", PhotonTargets.MasterClient, PLEncounterManager.Instance.PlayerShip.ShipID, inSID.GetPrice(false));
				}
			}
			else
			{
				PLTabMenu.Instance.TimedErrorMsg = "You are not the Captain! Can't buy fuel.";
			}
		}
	}

	/// <summary>
	/// Follows the same rules as OnBuyFuel, but sends CaptainBuy_Coolant.
	/// </summary>
	public void OnBuyCoolant(PLShopItemDisplay_Custom inSID)
	{
		if (PLServer.Instance != null)
		{
			if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
			{
				if (PLEncounterManager.Instance.PlayerShip != null)
				{
					PLGameProgressManager.Instance.OnCreditsSpent(inSID.GetPrice(false));
					PLServer.Instance.photonView.RPC("CaptainBuy_Coolant", PhotonTargets.MasterClient, PLEncounterManager.Instance.PlayerShip.ShipID, inSID.GetPrice(false));
				}
			}
			else
			{
				PLTabMenu.Instance.TimedErrorMsg = "You are not the Captain! Can't buy coolant.";
			}
		}
	}

	/// <summary>
	/// Unlike the fuel and coolant handlers, this one does not check that PLServer.Instance exists
	/// before using it.
	/// </summary>
	public void OnBuyMissileRefill(PLShopItemDisplay_Custom inSID)
	{
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				PLGameProgressManager.Instance.OnCreditsSpent(inSID.GetPrice(false));
				// AdditionalID carries the NetID of the missile to refill, and the 1 sent next to
				// it is the quantity argument of the RPC.
				PLServer.Instance.photonView.RPC("CaptainBuy_MissileRefill", PhotonTargets.MasterClient, PLEncounterManager.Instance.PlayerShip.ShipID, inSID.AdditionalID, 1, inSID.GetPrice(false));
			}
		}
		else
		{
			PLTabMenu.Instance.TimedErrorMsg = "You are not the Captain! Can't buy missile refills.";
		}
	}

	private void Start()
	{
		// The coroutine runs at once up to its first yield, which comes before any use of FuelSID
		// or CoolantSID. Creating those rows after this call is therefore in time. The coroutine
		// is owned by the network manager's object, not by this menu.
		PLNetworkManager.Instance.StartCoroutine(UpdateMainItems());
		FuelSID = CreateSIDObject<PLShopItemDisplay_Custom>(MainScrollViewGrid.transform, false, false);
		FuelSID.Setup("Fuel Capsule", "FUEL", 125, -1, OnBuyFuel);
		CoolantSID = CreateSIDObject<PLShopItemDisplay_Custom>(MainScrollViewGrid.transform, false, false);
		CoolantSID.Setup("Coolant", "COOLANT", 50, -2, OnBuyCoolant);
		// With a server present, the prices passed to Setup are replaced by the server's base
		// prices. The coroutine later scales these by the trader's reputation scalar.
		if (PLServer.Instance != null)
		{
			CoolantSID.SetPrice(PLServer.Instance.GetCoolantBasePrice());
			FuelSID.SetPrice(PLServer.Instance.GetFuelBasePrice());
		}
		CoolantSID.RootWidget.SetActive(false);
		FuelSID.RootWidget.SetActive(false);
	}

	/// <summary>
	/// Acts only on a real change of trader. Opening a trader also toggles the tab menu; passing
	/// null just clears the trader, and the next Update hides the panels.
	/// </summary>
	public void SetTraderInfo(PLTraderInfo inTrader)
	{
		if (TraderInfo != inTrader)
		{
			InternalDisplayMode = -1;
			TraderInfo = inTrader;
			if (inTrader != null)
			{
				PLTabMenu.Instance.OnToggleTabMenu();
			}
		}
	}

	public PLTraderInfo GetTraderInfo()
	{
		return TraderInfo;
	}

	/// <summary>
	/// A linear scan that compares by reference against each right-hand card's Ware.
	/// </summary>
	private bool IsDisplayedWareInRightSideTradeMenu(PLWare ware)
	{
		foreach (SmallShopItemDisplay rightTradeDisplay in RightTradeDisplays)
		{
			if (rightTradeDisplay.Ware == ware)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Builds a comparison card by hand: a 280x50 "BG" root carrying an Image and a Button, with
	/// Name, Desc, StatLeft and StatRight texts placed below it at fixed offsets. The caller owns
	/// the card and must destroy it through BG.gameObject.
	/// </summary>
	private SmallShopItemDisplay CreateSSIDFromWare(PLWare ware, Transform ssidParent)
	{
		SmallShopItemDisplay cachedSSID = new SmallShopItemDisplay();
		GameObject cachedRootObject = new GameObject("BG", typeof(Image), typeof(Button));
		cachedRootObject.transform.SetParent(ssidParent);
		cachedRootObject.transform.localPosition = Vector3.zero;
		cachedRootObject.transform.localRotation = Quaternion.identity;
		cachedRootObject.transform.localScale = Vector3.one;
		cachedSSID.BG = cachedRootObject.GetComponent<Image>();
		cachedSSID.BG.sprite = TabMenuFill;
		cachedSSID.BG.type = Image.Type.Sliced;
		cachedSSID.BG.color = Color.white;
		cachedSSID.BG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 280f);
		cachedSSID.BG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
		cachedSSID.Button = cachedSSID.BG.GetComponent<Button>();
		GameObject cachedNameObject = new GameObject("Name", typeof(Text));
		cachedNameObject.transform.SetParent(cachedRootObject.transform);
		cachedNameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		cachedNameObject.transform.localRotation = Quaternion.identity;
		cachedNameObject.transform.localScale = Vector3.one;
		cachedSSID.Name = cachedNameObject.GetComponent<Text>();
		cachedSSID.Name.alignment = TextAnchor.MiddleLeft;
		cachedSSID.Name.resizeTextForBestFit = true;
		cachedSSID.Name.resizeTextMinSize = 8;
		cachedSSID.Name.resizeTextMaxSize = 35;
		cachedSSID.Name.font = PLGlobal.Instance.MainFont;
		cachedSSID.Name.GetComponent<RectTransform>().anchoredPosition3D = cachedSSID.Name.transform.localPosition;
		cachedSSID.Name.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 230f);
		cachedSSID.Name.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40f);
		cachedSSID.Name.text = ware.Name;
		cachedSSID.Name.color = Color.black;
		GameObject cachedDescObject = new GameObject("Desc", typeof(Text));
		cachedDescObject.transform.SetParent(cachedRootObject.transform);
		cachedDescObject.transform.localPosition = new Vector3(0f, -85f, 0f);
		cachedDescObject.transform.localRotation = Quaternion.identity;
		cachedDescObject.transform.localScale = Vector3.one;
		cachedSSID.Desc = cachedDescObject.GetComponent<Text>();
		cachedSSID.Desc.alignment = TextAnchor.UpperLeft;
		cachedSSID.Desc.resizeTextForBestFit = true;
		cachedSSID.Desc.resizeTextMinSize = 8;
		cachedSSID.Desc.resizeTextMaxSize = 16;
		cachedSSID.Desc.font = PLGlobal.Instance.MainFont;
		cachedSSID.Desc.GetComponent<RectTransform>().anchoredPosition3D = cachedSSID.Desc.transform.localPosition;
		cachedSSID.Desc.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 250f);
		cachedSSID.Desc.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 100f);
		cachedSSID.Desc.text = ware.Desc;
		GameObject cachedStatLeftObject = new GameObject("StatLeft", typeof(Text));
		cachedStatLeftObject.transform.SetParent(cachedRootObject.transform);
		cachedStatLeftObject.transform.localPosition = new Vector3(-40f, -240f, 0f);
		cachedStatLeftObject.transform.localRotation = Quaternion.identity;
		cachedStatLeftObject.transform.localScale = Vector3.one;
		cachedSSID.StatLeft = cachedStatLeftObject.GetComponent<Text>();
		cachedSSID.StatLeft.alignment = TextAnchor.UpperLeft;
		cachedSSID.StatLeft.fontSize = 17;
		cachedSSID.StatLeft.font = PLGlobal.Instance.MainFont;
		cachedSSID.StatLeft.GetComponent<RectTransform>().anchoredPosition3D = cachedSSID.StatLeft.transform.localPosition;
		cachedSSID.StatLeft.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 180f);
		cachedSSID.StatLeft.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150f);
		// StatLeft holds stat labels and StatRight holds their values, one per line.
		// CalculateTradeChanges rebuilds both columns with the same "\n" join and pairs them up by
		// line index.
		cachedSSID.StatLeft.text = ware.GetStatLineLeft() + "\n" + ware.GetExtraLineLeft();
		GameObject cachedStatRightObject = new GameObject("StatRight", typeof(Text));
		cachedStatRightObject.transform.SetParent(cachedRootObject.transform);
		cachedStatRightObject.transform.localPosition = new Vector3(60f, -240f, 0f);
		cachedStatRightObject.transform.localRotation = Quaternion.identity;
		cachedStatRightObject.transform.localScale = Vector3.one;
		cachedSSID.StatRight = cachedStatRightObject.GetComponent<Text>();
		cachedSSID.StatRight.alignment = TextAnchor.UpperRight;
		cachedSSID.StatRight.fontSize = 17;
		cachedSSID.StatRight.font = PLGlobal.Instance.MainFont;
		cachedSSID.StatRight.GetComponent<RectTransform>().anchoredPosition3D = cachedSSID.StatRight.transform.localPosition;
		cachedSSID.StatRight.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 140f);
		cachedSSID.StatRight.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150f);
		cachedSSID.StatRight.text = ware.GetStatLineRight() + "\n" + ware.GetExtraLineRight();
		cachedSSID.Ware = ware;
		return cachedSSID;
	}

	/// <summary>
	/// Called every frame while ItemBeingTraded is set. It syncs the left card and the right-hand
	/// cards, resolves the selected card, lays out and colours the cards, then either fills or
	/// clears the four change labels.
	/// </summary>
	private void UpdateTradeMenu()
	{
		// ItemBeingTraded is read before the cancel check below, so it must be non-null on entry;
		// Update only calls this method when it is.
		TradeCompType.text = ItemBeingTraded.GetShortDesc();
		// Cancelling clears ItemBeingTraded, so the rest of this call tears the view down. The
		// left card is destroyed, no slot is scanned, and every right-hand card is deleted because
		// processedWares stays empty.
		if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.prev_menu) || PLTabMenu.Instance.TabMenuActive)
		{
			ItemBeingTraded = null;
		}
		if (LeftTradeDisplay != null && LeftTradeDisplay.Ware != ItemBeingTraded)
		{
			Destroy(LeftTradeDisplay.BG.gameObject);
			LeftTradeDisplay = null;
		}
		if (LeftTradeDisplay == null && ItemBeingTraded != null)
		{
			LeftTradeDisplay = CreateSSIDFromWare(ItemBeingTraded, Trade_LeftRoot.transform);
		}
		// A ware that is not a ship component gets no right-hand cards, and the change labels stay
		// empty.
		PLShipComponent playerProposedShipComponent = ItemBeingTraded as PLShipComponent;
		processedWares.Clear();
		ssidsToDelete.Clear();
		if (playerProposedShipComponent != null)
		{
			// Every installed component in the same ActualSlotType gets a card if it lacks one.
			// All matches go into processedWares, so the loop further down can drop cards for
			// parts that are no longer installed.
			foreach (PLShipComponent shipComponent in PLEncounterManager.Instance.PlayerShip.MyStats.AllComponents)
			{
				if (shipComponent.ActualSlotType == playerProposedShipComponent.ActualSlotType)
				{
					if (!IsDisplayedWareInRightSideTradeMenu(shipComponent))
					{
						SmallShopItemDisplay rhsSSID = CreateSSIDFromWare(shipComponent, Trade_RightRoot.transform);
						RightTradeDisplays.Add(rhsSSID);
					}
					processedWares.Add(shipComponent);
				}
			}
		}
		foreach (SmallShopItemDisplay rightDisplay in RightTradeDisplays)
		{
			if (!processedWares.Contains(rightDisplay.Ware))
			{
				ssidsToDelete.Add(rightDisplay);
			}
		}
		foreach (SmallShopItemDisplay smallShopItemDisplay in ssidsToDelete)
		{
			RightTradeDisplays.Remove(smallShopItemDisplay);
			Destroy(smallShopItemDisplay.BG.gameObject);
		}
		// Unity reports a destroyed object as null. This drops a selection whose card was
		// destroyed in an earlier frame, for example by a cancel that left SelectedRightDisplay
		// pointing at a deleted card.
		if (SelectedRightDisplay != null && SelectedRightDisplay.BG == null)
		{
			SelectedRightDisplay = null;
		}
		if (SelectedRightDisplay == null && RightTradeDisplays.Count > 0)
		{
			SelectedRightDisplay = RightTradeDisplays[0];
		}
		// Cards sit at x = 0, 300, 600 and so on. A card that holds EventSystem focus becomes the
		// selection, so clicking or navigating to a card picks it.
		float cachedDisplayX = 0f;
		foreach (SmallShopItemDisplay rightTradeDisplay in RightTradeDisplays)
		{
			rightTradeDisplay.BG.transform.localPosition = new Vector3(cachedDisplayX, 0f, 0f);
			cachedDisplayX += 300f;
			if (EventSystem.current.currentSelectedGameObject == rightTradeDisplay.BG.gameObject)
			{
				SelectedRightDisplay = rightTradeDisplay;
			}
		}
		// Unselected cards get dim grey button colours and dim texts. The selected card gets white
		// button colours, black name text and white detail texts.
		buttonColorBlock.normalColor = Color.grey * 0.2f;
		buttonColorBlock.highlightedColor = Color.grey;
		buttonColorBlock.pressedColor = Color.grey;
		buttonColorBlock.colorMultiplier = 1f;
		buttonColorBlockSelected.normalColor = Color.white;
		buttonColorBlockSelected.highlightedColor = Color.white;
		buttonColorBlockSelected.pressedColor = Color.white;
		buttonColorBlockSelected.colorMultiplier = 1f;
		foreach (SmallShopItemDisplay rightTradeDisplay in RightTradeDisplays)
		{
			if (rightTradeDisplay == SelectedRightDisplay)
			{
				rightTradeDisplay.Name.color = Color.black;
				rightTradeDisplay.Button.colors = buttonColorBlockSelected;
				rightTradeDisplay.Desc.color = Color.white;
				rightTradeDisplay.StatLeft.color = Color.white;
				rightTradeDisplay.StatRight.color = Color.white;
			}
			else
			{
				rightTradeDisplay.Name.color = Color.grey * 0.8f;
				rightTradeDisplay.Button.colors = buttonColorBlock;
				rightTradeDisplay.Desc.color = Color.grey * 0.5f;
				rightTradeDisplay.StatLeft.color = Color.grey * 0.5f;
				rightTradeDisplay.StatRight.color = Color.grey * 0.5f;
			}
		}
		if (SelectedRightDisplay != null && ItemBeingTraded != null)
		{
			// The root is shifted by minus the selected card's x so that card sits at the root's
			// origin. With three cards, selecting the third one at x 600 moves the root to x -600.
			Trade_RightRoot.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f - SelectedRightDisplay.BG.transform.localPosition.x, 100f, 0f);
			CalculateTradeChanges();
		}
		else
		{
			Trade_RightRoot.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 100f, 0f);
			PLGlobal.SafeLabelSetText(TradeChangesLeft, string.Empty);
			PLGlobal.SafeLabelSetText(TradeChangesRightA, string.Empty);
			PLGlobal.SafeLabelSetText(TradeChangesRightB, string.Empty);
			PLGlobal.SafeLabelSetText(TradeChangesRightChanges, string.Empty);
		}
	}

	/// <summary>
	/// Works only for a ship component while the local player's class ID is 0; otherwise it shows
	/// the not-captain message. A selected right-hand card is expected here, because its NetID is
	/// read straight away.
	/// </summary>
	public void OnConfirmTrade()
	{
		PLShipComponent playerProposedShipComponent = ItemBeingTraded as PLShipComponent;
		if (playerProposedShipComponent != null && PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			PLShipComponent playerShipComponent = PLEncounterManager.Instance.PlayerShip.MyStats.GetComponentFromNetID(SelectedRightDisplay.Ware.NetID);
			if (playerShipComponent != null)
			{
				// Net cost is the false-flag price of the offered part minus the true-flag price
				// of the installed one. For example, 1000 minus 400 needs at least 600 crew
				// credits.
				int cachedTradingCost = GetTraderInfo().GetWarePrice(false, ItemBeingTraded) - GetTraderInfo().GetWarePrice(true, playerShipComponent);
				if (PLServer.Instance.CurrentCrewCredits >= cachedTradingCost)
				{
					PLMusic.PostEvent("play_sx_ingamemenu_ui_buy", null);
					// The installed part is sold first with its true-flag price, then the offered
					// part is bought and equipped with its false-flag price. Both requests go to
					// the master client in that order.
					GetTraderInfo().photonView.RPC("SellComponent", PhotonTargets.MasterClient, PLEncounterManager.Instance.PlayerShip.ShipID, playerShipComponent.NetID, GetTraderInfo().GetWarePrice(true, playerShipComponent), PLNetworkManager.Instance.LocalPlayer.GetPlayerID());
					GetTraderInfo().photonView.RPC("BuyAndEquipComponent", PhotonTargets.MasterClient, PLEncounterManager.Instance.PlayerShip.ShipID, (int)playerProposedShipComponent.getHash(), GetTraderInfo().GetWarePrice(false, playerProposedShipComponent), playerProposedShipComponent.NetID, PLNetworkManager.Instance.LocalPlayer.GetPlayerID());
				}
				else
				{
					PLTabMenu.Instance.TimedErrorMsg = "Not enough credits to complete transaction!";
				}
			}
		}
		else
		{
			PLTabMenu.Instance.TimedErrorMsg = "You are not the Captain! Can't trade.";
		}
		// The trade view closes whatever the outcome, including when the credit check fails.
		ItemBeingTraded = null;
	}

	public void OnCancelTrade()
	{
		ItemBeingTraded = null;
	}

	/// <summary>
	/// Labels arrive lowercased from CalculateTradeChanges. For these stats a rise is coloured red
	/// and a fall green, the reverse of every other stat.
	/// </summary>
	private bool Stat_LowerIsBetter(string inStat)
	{
		return inStat == "em signature" || inStat == "power usage" || inStat == "charge time" || inStat == "emer. cooldown";
	}

	/// <summary>
	/// Rebuilds four aligned columns: TradeChangesLeft holds labels, TradeChangesRightA the
	/// installed value, TradeChangesRightB the offered value, and TradeChangesRightChanges the
	/// signed difference. A credits row is appended last.
	/// </summary>
	private void CalculateTradeChanges()
	{
		PLGlobal.SafeLabelSetText(TradeChangesLeft, string.Empty);
		PLGlobal.SafeLabelSetText(TradeChangesRightA, string.Empty);
		PLGlobal.SafeLabelSetText(TradeChangesRightB, string.Empty);
		PLGlobal.SafeLabelSetText(TradeChangesRightChanges, string.Empty);
		// Each ware's left text yields its label lines and its right text yields the matching
		// value lines. Both are lowercased so labels compare case-insensitively and match
		// Stat_LowerIsBetter.
		string[] leftWareStatLinesLeft = (ItemBeingTraded.GetStatLineLeft().ToLower() + "\n" + ItemBeingTraded.GetExtraLineLeft().ToLower()).Split('\n');
		string[] leftWareStatLinesRight = (ItemBeingTraded.GetStatLineRight().ToLower() + "\n" + ItemBeingTraded.GetExtraLineRight().ToLower()).Split('\n');
		string[] rightWareStatLinesLeft = (SelectedRightDisplay.Ware.GetStatLineLeft().ToLower() + "\n" + SelectedRightDisplay.Ware.GetExtraLineLeft().ToLower()).Split('\n');
		string[] rightWareStatLinesRight = (SelectedRightDisplay.Ware.GetStatLineRight().ToLower() + "\n" + SelectedRightDisplay.Ware.GetExtraLineRight().ToLower()).Split('\n');
		// i indexes the installed part's lines and j the offered part's lines. Every pair of lines
		// is tested, so a label repeated on either side produces more than one row.
		int i = 0;
		foreach (string rightStatLineLabel in rightWareStatLinesLeft)
		{
			int j = 0;
			foreach (string leftStatLineLabel in leftWareStatLinesLeft)
			{
				// Lines pair up when their labels are equal and not "-", and both value arrays
				// reach that index. This guards against a ware whose value text has fewer lines
				// than its label text.
				if (rightStatLineLabel == leftStatLineLabel && rightStatLineLabel != "-" && rightWareStatLinesRight.Length > i && leftWareStatLinesRight.Length > j)
				{
					// The installed value alone decides the parse. If it contains a dot, both
					// values are read as floats; otherwise both are read as integers.
					if (rightWareStatLinesRight[i].Contains("."))
					{
						float rightFloatVal = 0f;
						float leftFloatVal = 0f;
						// Takes the first signed decimal number in each value line. Rows whose
						// numbers fail to parse append nothing to any column, so the columns stay
						// aligned.
						string rightFloatString = Regex.Match(rightWareStatLinesRight[i], "[-+]?[0-9]*\\.?[0-9]+").Value;
						string leftFloatString = Regex.Match(leftWareStatLinesRight[j], "[-+]?[0-9]*\\.?[0-9]+").Value;
						if (rightFloatString != string.Empty && leftFloatString != string.Empty && float.TryParse(rightFloatString, out rightFloatVal) && float.TryParse(leftFloatString, out leftFloatVal))
						{
							TradeChangesLeft.text += rightStatLineLabel.ToUpper() + "\n";
							// Difference is offered minus installed. For example, power usage
							// going from 3.5 to 2.0 gives -1.5, which is shown green as "(-1.5)"
							// because lower is better for that stat.
							float cachedDifference = leftFloatVal - rightFloatVal;
							// An unchanged value still appends an empty change line, keeping the
							// four columns on the same row count.
							if (cachedDifference == 0f)
							{
								TradeChangesRightA.text = TradeChangesRightA.text + "<color=#000000>" + rightFloatVal.ToString("0.0") + "</color>\n";
								TradeChangesRightB.text += leftFloatVal.ToString("0.0") + "\n";
								TradeChangesRightChanges.text += "\n";
							}
							else if (Stat_LowerIsBetter(rightStatLineLabel))
							{
								// For lower-is-better stats a positive difference is a loss and is
								// drawn red; a negative one is drawn green.
								if (cachedDifference > 0f)
								{
									Text tradeChangesRightA2 = TradeChangesRightA;
									tradeChangesRightA2.text = tradeChangesRightA2.text + "<color=#000000>" + rightFloatVal.ToString("0.0") + "</color>\n";
									Text tradeChangesRightB2 = TradeChangesRightB;
									tradeChangesRightB2.text += leftFloatVal.ToString("0.0") + "\n";
									Text tradeChangesRightChanges2 = TradeChangesRightChanges;
									tradeChangesRightChanges2.text = tradeChangesRightChanges2.text + "<color=red>(+" + cachedDifference.ToString("0.0") + ")</color>\n";
								}
								else if (cachedDifference < 0f)
								{
									Text tradeChangesRightA3 = TradeChangesRightA;
									tradeChangesRightA3.text = tradeChangesRightA3.text + "<color=#000000>" + rightFloatVal.ToString("0.0") + "</color>\n";
									Text tradeChangesRightB3 = TradeChangesRightB;
									tradeChangesRightB3.text += leftFloatVal.ToString("0.0") + "\n";
									Text tradeChangesRightChanges3 = TradeChangesRightChanges;
									tradeChangesRightChanges3.text = tradeChangesRightChanges3.text + "<color=green>(" + cachedDifference.ToString("0.0") + ")</color>\n";
								}
							}
							else if (cachedDifference > 0f)
							{
								Text tradeChangesRightA4 = TradeChangesRightA;
								tradeChangesRightA4.text = tradeChangesRightA4.text + "<color=#000000>" + rightFloatVal.ToString("0.0") + "</color>\n";
								Text tradeChangesRightB4 = TradeChangesRightB;
								tradeChangesRightB4.text += leftFloatVal.ToString("0.0") + "\n";
								Text tradeChangesRightChanges4 = TradeChangesRightChanges;
								tradeChangesRightChanges4.text = tradeChangesRightChanges4.text + "<color=green>(+" + cachedDifference.ToString("0.0") + ")</color>\n";
							}
							else if (cachedDifference < 0f)
							{
								Text tradeChangesRightA5 = TradeChangesRightA;
								tradeChangesRightA5.text = tradeChangesRightA5.text + "<color=#000000>" + rightFloatVal.ToString("0.0") + "</color>\n";
								Text tradeChangesRightB5 = TradeChangesRightB;
								tradeChangesRightB5.text += leftFloatVal.ToString("0.0") + "\n";
								Text tradeChangesRightChanges5 = TradeChangesRightChanges;
								tradeChangesRightChanges5.text = tradeChangesRightChanges5.text + "<color=red>(" + cachedDifference.ToString("0.0") + ")</color>\n";
							}
						}
					}
					else
					{
						int rightIntVal2 = 0;
						int leftIntVal2 = 0;
						// The integer pattern matches digits only, so any sign in the value text
						// is not captured. A damage value going from 10 to 12 shows "(+2)" in
						// green.
						string rightIntString = Regex.Match(rightWareStatLinesRight[i], "\\d+").Value;
						string leftIntString = Regex.Match(leftWareStatLinesRight[j], "\\d+").Value;
						if (rightIntString != string.Empty && leftIntString != string.Empty && int.TryParse(rightIntString, out rightIntVal2) && int.TryParse(leftIntString, out leftIntVal2))
						{
							TradeChangesLeft.text += rightStatLineLabel.ToUpper() + "\n";
							int cachedIntDifference = leftIntVal2 - rightIntVal2;
							if (cachedIntDifference == 0)
							{
								TradeChangesRightA.text = TradeChangesRightA.text + "<color=#000000>" + rightIntVal2 + "</color>\n";
								TradeChangesRightB.text += leftIntVal2 + "\n";
								TradeChangesRightChanges.text += "\n";
							}
							else if (Stat_LowerIsBetter(rightStatLineLabel))
							{
								if (cachedIntDifference > 0)
								{
									Text tradeChangesRightA6 = TradeChangesRightA;
									tradeChangesRightA6.text = tradeChangesRightA6.text + "<color=#000000>" + rightIntVal2 + "</color>\n";
									Text tradeChangesRightB6 = TradeChangesRightB;
									tradeChangesRightB6.text += leftIntVal2 + "\n";
									Text tradeChangesRightChanges6 = TradeChangesRightChanges;
									tradeChangesRightChanges6.text = tradeChangesRightChanges6.text + "<color=red>(+" + cachedIntDifference + ")</color>\n";
								}
								else if (cachedIntDifference < 0)
								{
									Text tradeChangesRightA7 = TradeChangesRightA;
									tradeChangesRightA7.text = tradeChangesRightA7.text + "<color=#000000>" + rightIntVal2 + "</color>\n";
									Text tradeChangesRightB7 = TradeChangesRightB;
									tradeChangesRightB7.text += leftIntVal2 + "\n";
									Text tradeChangesRightChanges7 = TradeChangesRightChanges;
									tradeChangesRightChanges7.text = tradeChangesRightChanges7.text + "<color=green>(" + cachedIntDifference + ")</color>\n";
								}
							}
							else if (cachedIntDifference > 0)
							{
								Text tradeChangesRightA8 = TradeChangesRightA;
								tradeChangesRightA8.text = tradeChangesRightA8.text + "<color=#000000>" + rightIntVal2 + "</color>\n";
								Text tradeChangesRightB8 = TradeChangesRightB;
								tradeChangesRightB8.text += leftIntVal2 + "\n";
								Text tradeChangesRightChanges8 = TradeChangesRightChanges;
								tradeChangesRightChanges8.text = tradeChangesRightChanges8.text + "<color=green>(+" + cachedIntDifference + ")</color>\n";
							}
							else if (cachedIntDifference < 0)
							{
								Text tradeChangesRightA9 = TradeChangesRightA;
								tradeChangesRightA9.text = tradeChangesRightA9.text + "<color=#000000>" + rightIntVal2 + "</color>\n";
								Text tradeChangesRightB9 = TradeChangesRightB;
								tradeChangesRightB9.text += leftIntVal2 + "\n";
								Text tradeChangesRightChanges9 = TradeChangesRightChanges;
								tradeChangesRightChanges9.text = tradeChangesRightChanges9.text + "<color=red>(" + cachedIntDifference + ")</color>\n";
							}
						}
					}
				}
				j++;
			}
			i++;
		}
		// The credits row compares current crew credits with the balance left after the trade.
		TradeChangesLeft.text += "CREDITS\n";
		int cachedPrice = GetTraderInfo().GetWarePrice(true, SelectedRightDisplay.Ware) - GetTraderInfo().GetWarePrice(false, ItemBeingTraded);
		// After negation, cachedPrice is the net cost. For example, a sell price of 400 and a buy
		// price of 1000 give -600, then 600. That is shown as credits minus 600, with "(-600)" in
		// red. A negative cost adds to the balance and shows green.
		cachedPrice *= -1;
		if (cachedPrice == 0)
		{
			Text tradeChangesRightA10 = TradeChangesRightA;
			tradeChangesRightA10.text = tradeChangesRightA10.text + "<color=#000000>" + PLServer.Instance.CurrentCrewCredits + "</color>\n";
			Text tradeChangesRightB10 = TradeChangesRightB;
			tradeChangesRightB10.text = tradeChangesRightB10.text + (PLServer.Instance.CurrentCrewCredits - cachedPrice) + "\n";
			TradeChangesRightChanges.text += "\n";
		}
		else if (cachedPrice < 0)
		{
			Text tradeChangesRightA11 = TradeChangesRightA;
			tradeChangesRightA11.text = tradeChangesRightA11.text + "<color=#000000>" + PLServer.Instance.CurrentCrewCredits + "</color>\n";
			Text tradeChangesRightB11 = TradeChangesRightB;
			tradeChangesRightB11.text = tradeChangesRightB11.text + (PLServer.Instance.CurrentCrewCredits - cachedPrice) + "\n";
			Text tradeChangesRightChanges10 = TradeChangesRightChanges;
			tradeChangesRightChanges10.text = tradeChangesRightChanges10.text + "<color=green>(+" + -cachedPrice + ")</color>\n";
		}
		else if (cachedPrice > 0)
		{
			Text tradeChangesRightA12 = TradeChangesRightA;
			tradeChangesRightA12.text = tradeChangesRightA12.text + "<color=#000000>" + PLServer.Instance.CurrentCrewCredits + "</color>\n";
			Text tradeChangesRightB12 = TradeChangesRightB;
			tradeChangesRightB12.text = tradeChangesRightB12.text + (PLServer.Instance.CurrentCrewCredits - cachedPrice) + "\n";
			Text tradeChangesRightChanges11 = TradeChangesRightChanges;
			tradeChangesRightChanges11.text = tradeChangesRightChanges11.text + "<color=red>(" + -cachedPrice + ")</color>\n";
		}
	}

	private bool IsDisplayingMissileSIDWithNetID(int inNetID)
	{
		foreach (PLShopItemDisplay_Custom missileSID in MissileSIDs)
		{
			if (missileSID.AdditionalID == inNetID)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Update has three states: no trader (both panels hidden), trading (list hidden, trade view
	/// driven), and browsing (list shown, filtered, positioned and sorted). The tooltip and tab
	/// highlights then run in every state.
	/// </summary>
	private void Update()
	{
		if (TraderInfo == null)
		{
			HoverWare = null;
			if (RootWidget.gameObject.activeSelf)
			{
				RootWidget.gameObject.SetActive(false);
			}
			if (TradeMenu.gameObject.activeSelf)
			{
				TradeMenu.SetActive(false);
			}
		}
		else if (ItemBeingTraded != null)
		{
			HoverWare = null;
			if (RootWidget.gameObject.activeSelf)
			{
				RootWidget.gameObject.SetActive(false);
			}
			if (!TradeMenu.gameObject.activeSelf)
			{
				TradeMenu.SetActive(true);
			}
			UpdateTradeMenu();
		}
		else
		{
			PLGlobal.SafeLabelSetText(ShopTitle, TraderInfo.Name);
			string inDesc = TraderInfo.Desc;
			if (GetTraderInfo().GetWareBuyPriceScalar() != 1f)
			{
				// The trader's price scalar is shown as a whole-number percentage. For example,
				// 1.15 gives "+15%" and 0.9 gives "-10%"; the format string's second section
				// supplies the minus sign.
				inDesc = inDesc + "\n<color=yellow>REPUTATION PRICE CHANGE: " + Mathf.RoundToInt((GetTraderInfo().GetWareBuyPriceScalar() - 1f) * 100f).ToString("+0.##;-#.##") + "%</color>";
			}
			PLGlobal.SafeLabelSetText(ShopDescLabel, inDesc);
			if (!RootWidget.gameObject.activeSelf)
			{
				RootWidget.gameObject.SetActive(true);
			}
			if (TradeMenu.gameObject.activeSelf)
			{
				TradeMenu.SetActive(false);
			}
			// These shortcuts set the same values as the BUY, SELL and SORT buttons.
			if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.shortcut_shop_buy))
			{
				DisplayMode = 0;
			}
			if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.shortcut_shop_sell))
			{
				DisplayMode = 1;
			}
			if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.shortcut_shop_sort))
			{
				SortMode++;
				SortMode %= 3;
			}
			// Visible rows stack downward from y -50 in 85-unit steps at x 575, so the third row
			// sits at -220. Positions are taken from the list before the sort below, so a new
			// order shows up on the next frame.
			float cachedPosY = -50f;
			int cachedNumDisplayed = 0;
			foreach (PLShopItemDisplay aSID in AllSIDs)
			{
				if (aSID.IsSellView == (DisplayMode == 1))
				{
					if (!aSID.RootWidget.activeSelf)
					{
						aSID.RootWidget.SetActive(true);
					}
					aSID.transform.localPosition = new Vector3(575f, cachedPosY, 0f);
					cachedNumDisplayed++;
					cachedPosY -= 85f;
				}
				else if (aSID.RootWidget.activeSelf)
				{
					aSID.RootWidget.SetActive(false);
				}
			}
			// Compares name, short description, price (each row in its own buy or sell mode),
			// NetID, then instance ID. SortMode only changes which of the first three keys leads.
			// The instance ID breaks every remaining tie, so the order stays stable from frame to
			// frame even though List.Sort is unstable.
			AllSIDs.Sort(delegate(PLShopItemDisplay w1, PLShopItemDisplay w2)
			{
				// A null entry compares equal to everything.
				if (w1 != null && w2 != null)
				{
					int num = w1.GetItemName().CompareTo(w2.GetItemName());
					int num2 = w1.GetShortDesc().CompareTo(w2.GetShortDesc());
					int num3 = w1.GetPrice(w1.IsSellView).CompareTo(w2.GetPrice(w2.IsSellView));
					int num4 = w1.GetNetID().CompareTo(w2.GetNetID());
					int num5 = w1.GetInstanceID().CompareTo(w2.GetInstanceID());
					if (SortMode == 0)
					{
						if (num != 0)
						{
							return num;
						}
						if (num2 != 0)
						{
							return num2;
						}
						if (num3 != 0)
						{
							return num3;
						}
						if (num4 != 0)
						{
							return num4;
						}
						return num5;
					}
					if (SortMode == 1)
					{
						if (num2 != 0)
						{
							return num2;
						}
						if (num != 0)
						{
							return num;
						}
						if (num3 != 0)
						{
							return num3;
						}
						if (num4 != 0)
						{
							return num4;
						}
						return num5;
					}
					if (num3 != 0)
					{
						return num3;
					}
					if (num2 != 0)
					{
						return num2;
					}
					if (num != 0)
					{
						return num;
					}
					if (num4 != 0)
					{
						return num4;
					}
					return num5;
				}
				return 0;
			});
			// The grid's height fits the visible rows: 4 rows give 4 * 85 + 20 = 360.
			MainScrollViewGrid.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, cachedNumDisplayed * 85f + 20f);
			// The back input or the tab menu closes the shop, as OnClickCLOSE does.
			if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.prev_menu) || PLTabMenu.Instance.TabMenuActive)
			{
				SetTraderInfo(null);
				PLMusic.PostEvent("play_titlemenu_ui_exit", base.gameObject);
			}
		}
		// Input.mousePosition counts y from the bottom of the screen, so y is flipped before the
		// tooltip request is made.
		if (HoverWare != null)
		{
			PLTooltip.AddRequest(new PLTooltipRequest(HoverWare, new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y), -1));
		}
		// Highlights the sorting label at index SortMode, then the display-mode background at
		// index DisplayMode.
		int cachedButtonIndex = 0;
		Button[] sortingLabels = SortingLabels;
		foreach (Button sortingLabel in sortingLabels)
		{
			if (SortMode == cachedButtonIndex)
			{
				ColorBlock cb3 = sortingLabel.colors;
				cb3.normalColor = Color.white;
				sortingLabel.colors = cb3;
			}
			else
			{
				ColorBlock cb4 = sortingLabel.colors;
				cb4.normalColor = Color.grey * 0.8f;
				sortingLabel.colors = cb4;
			}
			cachedButtonIndex++;
		}
		cachedButtonIndex = 0;
		Image[] displayModeBGs = DisplayModeBGs;
		foreach (Image displayModeBG in displayModeBGs)
		{
			if (DisplayMode == cachedButtonIndex)
			{
				displayModeBG.color = Color.white;
			}
			else
			{
				displayModeBG.color = Color.grey;
			}
			cachedButtonIndex++;
		}
	}

	public void OnHoverEnterWare(PLWare ware)
	{
		HoverWare = ware;
	}

	/// <summary>
	/// Clears only when the pointer leaves the ware that is still hovered. Without this check, an
	/// exit from the old element arriving after an enter on a new one would wipe the new hover.
	/// </summary>
	public void OnHoverExitWare(PLWare ware)
	{
		if (HoverWare == ware)
		{
			HoverWare = null;
		}
	}

	/// <summary>
	/// Adds an EventTrigger whose pointer-enter and pointer-exit entries call the hover handlers
	/// with the captured ware.
	/// </summary>
	private void AddWareHoverEventTrigger(GameObject obj, PLWare ware)
	{
		EventTrigger et = obj.AddComponent<EventTrigger>();
		EventTrigger.Entry entryEnter = new EventTrigger.Entry();
		entryEnter.eventID = EventTriggerType.PointerEnter;
		entryEnter.callback.AddListener(delegate
		{
			OnHoverEnterWare(ware);
		});
		et.triggers.Add(entryEnter);
		EventTrigger.Entry entryExit = new EventTrigger.Entry();
		entryExit.eventID = EventTriggerType.PointerExit;
		entryExit.callback.AddListener(delegate
		{
			OnHoverExitWare(ware);
		});
		et.triggers.Add(entryExit);
	}

	/// <summary>
	/// Builds a 1050x80 shop row by hand: a black background, name, yellow price, icon with
	/// outline, level badge, info text, an optional COMPARE button and a BUY/SELL button. The row
	/// is then parented under wareParent with its transform reset.
	/// </summary>
	private T CreateSIDObject<T>(Transform wareParent, bool isSellView, bool createSwapButton) where T : PLShopItemDisplay
	{
		GameObject cachedRootObject = new GameObject("ShopItem", typeof(RectTransform));
		PLShopItemDisplay cachedSID = cachedRootObject.AddComponent<T>();
		// Layer 5 is Unity's built-in UI layer.
		cachedRootObject.layer = 5;
		cachedRootObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1050f);
		cachedRootObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 80f);
		GameObject cachedBGObject = new GameObject("BG", typeof(Image));
		cachedBGObject.transform.SetParent(cachedRootObject.transform);
		cachedBGObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		cachedBGObject.transform.localRotation = Quaternion.identity;
		cachedBGObject.transform.localScale = Vector3.one;
		cachedSID.BGTexture = cachedBGObject.GetComponent<Image>();
		cachedSID.BGTexture.GetComponent<RectTransform>().anchoredPosition3D = cachedSID.BGTexture.transform.localPosition;
		cachedSID.BGTexture.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1050f);
		cachedSID.BGTexture.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 80f);
		cachedSID.BGTexture.sprite = TabMenuFill;
		cachedSID.BGTexture.type = Image.Type.Sliced;
		cachedSID.BGTexture.color = Color.black;
		cachedBGObject.layer = 5;
		GameObject cachedNameObject = new GameObject("Name", typeof(Text));
		cachedNameObject.transform.SetParent(cachedRootObject.transform);
		cachedNameObject.transform.localPosition = new Vector3(-200f, 10f, 0f);
		cachedNameObject.transform.localRotation = Quaternion.identity;
		cachedNameObject.transform.localScale = Vector3.one;
		cachedSID.NameLabel = cachedNameObject.GetComponent<Text>();
		cachedSID.NameLabel.alignment = TextAnchor.MiddleLeft;
		cachedSID.NameLabel.resizeTextForBestFit = true;
		cachedSID.NameLabel.resizeTextMinSize = 8;
		cachedSID.NameLabel.resizeTextMaxSize = 35;
		cachedSID.NameLabel.font = PLGlobal.Instance.MainFont;
		cachedSID.NameLabel.GetComponent<RectTransform>().anchoredPosition3D = cachedSID.NameLabel.transform.localPosition;
		cachedSID.NameLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 450f);
		cachedSID.NameLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40f);
		GameObject cachedPriceObject = new GameObject("Price", typeof(Text));
		cachedPriceObject.transform.SetParent(cachedRootObject.transform);
		cachedPriceObject.transform.localPosition = new Vector3(325f, 0f, 0f);
		cachedPriceObject.transform.localRotation = Quaternion.identity;
		cachedPriceObject.transform.localScale = Vector3.one;
		cachedSID.PriceLabel = cachedPriceObject.GetComponent<Text>();
		cachedSID.PriceLabel.alignment = TextAnchor.MiddleRight;
		cachedSID.PriceLabel.resizeTextForBestFit = true;
		cachedSID.PriceLabel.resizeTextMinSize = 8;
		cachedSID.PriceLabel.resizeTextMaxSize = 28;
		cachedSID.PriceLabel.color = Color.yellow;
		cachedSID.PriceLabel.font = PLGlobal.Instance.MainFont;
		cachedSID.PriceLabel.GetComponent<RectTransform>().anchoredPosition3D = cachedSID.PriceLabel.transform.localPosition;
		cachedSID.PriceLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 350f);
		cachedSID.PriceLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40f);
		GameObject cachedIconObject = new GameObject("Icon", typeof(RawImage));
		cachedIconObject.transform.SetParent(cachedRootObject.transform);
		cachedIconObject.transform.localPosition = new Vector3(-480f, 0f, 0f);
		cachedIconObject.transform.localRotation = Quaternion.identity;
		cachedIconObject.transform.localScale = Vector3.one;
		cachedSID.IconTexture = cachedIconObject.GetComponent<RawImage>();
		cachedSID.IconTexture.GetComponent<RectTransform>().anchoredPosition3D = cachedSID.IconTexture.transform.localPosition;
		cachedSID.IconTexture.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 54f);
		cachedSID.IconTexture.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 54f);
		cachedSID.IconTexture.color = Color.white;
		cachedIconObject.layer = 5;
		GameObject cachedOutlineObject = new GameObject("Icon", typeof(Image));
		cachedOutlineObject.transform.SetParent(cachedRootObject.transform);
		cachedOutlineObject.transform.localPosition = new Vector3(-480f, 0f, 0f);
		cachedOutlineObject.transform.localRotation = Quaternion.identity;
		cachedOutlineObject.transform.localScale = Vector3.one;
		Image cachedOutlineImage = cachedOutlineObject.GetComponent<Image>();
		cachedOutlineImage.GetComponent<RectTransform>().anchoredPosition3D = cachedOutlineImage.transform.localPosition;
		cachedOutlineImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 64f);
		cachedOutlineImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 64f);
		cachedOutlineImage.color = Color.white;
		cachedOutlineImage.sprite = TabMenuOutline;
		cachedOutlineImage.type = Image.Type.Sliced;
		cachedOutlineObject.layer = 5;
		// The outline sits on top of the icon. Without this setting it would catch the pointer
		// events meant for the icon's hover trigger.
		cachedOutlineImage.raycastTarget = false;
		GameObject cachedLevelBGObject = new GameObject("LevelBG", typeof(Image));
		cachedLevelBGObject.transform.SetParent(cachedRootObject.transform);
		cachedLevelBGObject.transform.localPosition = new Vector3(-450f, 28f, 0f);
		cachedLevelBGObject.transform.localRotation = Quaternion.identity;
		cachedLevelBGObject.transform.localScale = Vector3.one;
		cachedSID.LevelBG = cachedLevelBGObject.GetComponent<Image>();
		cachedSID.LevelBG.GetComponent<RectTransform>().anchoredPosition3D = cachedSID.LevelBG.transform.localPosition;
		cachedSID.LevelBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 40f);
		cachedSID.LevelBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40f);
		cachedSID.LevelBG.color = Color.white;
		cachedSID.LevelBG.sprite = TabMenuCircle;
		cachedLevelBGObject.layer = 5;
		GameObject cachedLevelObject = new GameObject("Level", typeof(Text));
		cachedLevelObject.transform.SetParent(cachedLevelBGObject.transform);
		cachedLevelObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		cachedLevelObject.transform.localRotation = Quaternion.identity;
		cachedLevelObject.transform.localScale = Vector3.one;
		cachedSID.Level = cachedLevelObject.GetComponent<Text>();
		cachedSID.Level.alignment = TextAnchor.MiddleCenter;
		cachedSID.Level.resizeTextForBestFit = true;
		cachedSID.Level.resizeTextMinSize = 8;
		cachedSID.Level.resizeTextMaxSize = 25;
		cachedSID.Level.color = Color.black;
		cachedSID.Level.font = PLGlobal.Instance.MainFont;
		cachedSID.Level.GetComponent<RectTransform>().anchoredPosition3D = cachedSID.Level.transform.localPosition;
		cachedSID.Level.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 40f);
		cachedSID.Level.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40f);
		GameObject cachedInfoObject = new GameObject("Info", typeof(Text));
		cachedInfoObject.transform.SetParent(cachedRootObject.transform);
		cachedInfoObject.transform.localPosition = new Vector3(-250f, -20f, 0f);
		cachedInfoObject.transform.localRotation = Quaternion.identity;
		cachedInfoObject.transform.localScale = Vector3.one;
		cachedSID.InfoLabel = cachedInfoObject.GetComponent<Text>();
		cachedSID.InfoLabel.alignment = TextAnchor.MiddleLeft;
		cachedSID.InfoLabel.resizeTextForBestFit = true;
		cachedSID.InfoLabel.resizeTextMinSize = 8;
		cachedSID.InfoLabel.resizeTextMaxSize = 18;
		cachedSID.InfoLabel.color = Color.grey * 0.68f;
		cachedSID.InfoLabel.font = PLGlobal.Instance.MainFont;
		cachedSID.InfoLabel.GetComponent<RectTransform>().anchoredPosition3D = cachedSID.InfoLabel.transform.localPosition;
		cachedSID.InfoLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 350f);
		cachedSID.InfoLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 30f);
		ColorBlock cachedColorBlock = default(ColorBlock);
		cachedColorBlock.normalColor = Color.grey;
		cachedColorBlock.highlightedColor = Color.white;
		cachedColorBlock.pressedColor = Color.white;
		cachedColorBlock.colorMultiplier = 1f;
		// Only ship-component wares get the COMPARE button. Its click routes through the row's
		// OnTradeWare.
		if (createSwapButton)
		{
			GameObject cachedSwapButtonObject = new GameObject("TradeButton", typeof(Image), typeof(Button));
			cachedSwapButtonObject.transform.SetParent(cachedRootObject.transform);
			cachedSwapButtonObject.transform.localPosition = new Vector3(150f, 0f, 0f);
			cachedSwapButtonObject.transform.localRotation = Quaternion.identity;
			cachedSwapButtonObject.transform.localScale = Vector3.one;
			cachedSID.TradeButton = cachedSwapButtonObject.GetComponent<Button>();
			cachedSID.TradeButtonBG = cachedSwapButtonObject.GetComponent<Image>();
			cachedSID.TradeButton.colors = cachedColorBlock;
			cachedSID.TradeButtonBG.sprite = TabMenuFill;
			cachedSID.TradeButtonBG.type = Image.Type.Sliced;
			cachedSID.TradeButton.onClick.AddListener(delegate
			{
				cachedSID.OnTradeWare();
			});
			cachedSID.TradeButtonBG.GetComponent<RectTransform>().anchoredPosition3D = cachedSID.TradeButtonBG.transform.localPosition;
			cachedSID.TradeButtonBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100f);
			cachedSID.TradeButtonBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
			GameObject cachedSwapLabelObject = new GameObject("TradeButtonLabel", typeof(Text));
			cachedSwapLabelObject.transform.SetParent(cachedSwapButtonObject.transform);
			cachedSwapLabelObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			cachedSwapLabelObject.transform.localRotation = Quaternion.identity;
			cachedSwapLabelObject.transform.localScale = Vector3.one;
			cachedSID.TradeButtonLabel = cachedSwapLabelObject.GetComponent<Text>();
			cachedSID.TradeButtonLabel.alignment = TextAnchor.MiddleCenter;
			cachedSID.TradeButtonLabel.resizeTextForBestFit = true;
			cachedSID.TradeButtonLabel.resizeTextMinSize = 8;
			cachedSID.TradeButtonLabel.resizeTextMaxSize = 18;
			cachedSID.TradeButtonLabel.color = Color.black;
			cachedSID.TradeButtonLabel.raycastTarget = false;
			cachedSID.TradeButtonLabel.text = "COMPARE";
			cachedSID.TradeButtonLabel.font = PLGlobal.Instance.MainFont;
			cachedSID.TradeButtonLabel.GetComponent<RectTransform>().anchoredPosition3D = cachedSID.TradeButtonLabel.transform.localPosition;
			cachedSID.TradeButtonLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 80f);
			cachedSID.TradeButtonLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40f);
		}
		// The BUY/SELL button is drawn with the same grey and white colour block as the COMPARE
		// button.
		GameObject cachedBuyButtonObject = new GameObject("BuySellButton", typeof(Image), typeof(Button));
		cachedBuyButtonObject.transform.SetParent(cachedRootObject.transform);
		cachedBuyButtonObject.transform.localPosition = new Vector3(270f, 0f, 0f);
		cachedBuyButtonObject.transform.localRotation = Quaternion.identity;
		cachedBuyButtonObject.transform.localScale = Vector3.one;
		cachedSID.BuySellButton = cachedBuyButtonObject.GetComponent<Button>();
		cachedSID.BuySellButtonBG = cachedBuyButtonObject.GetComponent<Image>();
		cachedSID.BuySellButton.colors = cachedColorBlock;
		cachedSID.BuySellButtonBG.sprite = TabMenuFill;
		cachedSID.BuySellButtonBG.type = Image.Type.Sliced;
		cachedSID.BuySellButton.onClick.AddListener(delegate
		{
			cachedSID.OnClickBuy();
		});
		cachedSID.BuySellButtonBG.GetComponent<RectTransform>().anchoredPosition3D = cachedSID.BuySellButtonBG.transform.localPosition;
		cachedSID.BuySellButtonBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100f);
		cachedSID.BuySellButtonBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
		GameObject cachedBuyLabelObject = new GameObject("BuySellButtonLabel", typeof(Text));
		cachedBuyLabelObject.transform.SetParent(cachedBuyButtonObject.transform);
		cachedBuyLabelObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		cachedBuyLabelObject.transform.localRotation = Quaternion.identity;
		cachedBuyLabelObject.transform.localScale = Vector3.one;
		cachedSID.BuySellButtonLabel = cachedBuyLabelObject.GetComponent<Text>();
		cachedSID.BuySellButtonLabel.alignment = TextAnchor.MiddleCenter;
		cachedSID.BuySellButtonLabel.resizeTextForBestFit = true;
		cachedSID.BuySellButtonLabel.resizeTextMinSize = 8;
		cachedSID.BuySellButtonLabel.resizeTextMaxSize = 18;
		cachedSID.BuySellButtonLabel.color = Color.black;
		// Labels ignore raycasts so clicks land on the button underneath.
		cachedSID.BuySellButtonLabel.raycastTarget = false;
		if (isSellView)
		{
			cachedSID.BuySellButtonLabel.text = "SELL";
		}
		else
		{
			cachedSID.BuySellButtonLabel.text = "BUY";
		}
		cachedSID.BuySellButtonLabel.font = PLGlobal.Instance.MainFont;
		cachedSID.BuySellButtonLabel.GetComponent<RectTransform>().anchoredPosition3D = cachedSID.BuySellButtonLabel.transform.localPosition;
		cachedSID.BuySellButtonLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 80f);
		cachedSID.BuySellButtonLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40f);
		cachedSID.RootWidget = cachedRootObject;
		if (cachedSID != null)
		{
			cachedSID.MyMenu = this;
			cachedSID.IsSellView = isSellView;
			// The row is moved under wareParent only after it is fully built. Its scale, position
			// and rotation are then reset so the parent's transform does not distort it.
			cachedRootObject.transform.SetParent(wareParent);
			cachedRootObject.transform.localScale = Vector3.one;
			cachedRootObject.transform.localPosition = Vector3.zero;
			cachedRootObject.transform.localRotation = Quaternion.identity;
		}
		return cachedSID as T;
	}

	/// <summary>
	/// Returns the first row whose ware is the same object, or null when no row shows that ware.
	/// </summary>
	private PLShopItemDisplay GetSIDFromWare(PLWare ware)
	{
		foreach (PLShopItemDisplay aSID in AllSIDs)
		{
			if (aSID.GetWare() == ware)
			{
				return aSID;
			}
		}
		return null;
	}

	/// <summary>
	/// Matches a refill row by the missile's NetID stored in AdditionalID.
	/// </summary>
	private PLShopItemDisplay_Custom GetSIDFromMissile(PLTrackerMissile missile)
	{
		foreach (PLShopItemDisplay_Custom missileSID in MissileSIDs)
		{
			if (missileSID.AdditionalID == missile.NetID)
			{
				return missileSID;
			}
		}
		return null;
	}

	public void SetDisplayMode(int inMode)
	{
		DisplayMode = inMode;
	}

	public void SetSortMode(int inMode)
	{
		SortMode = inMode;
	}

	/// <summary>
	/// Runs once per frame at end of frame for as long as the application plays. Each pass collects
	/// every row still wanted into processedSIDList, then removes rows that are missing from it or
	/// report IsValid false. It waits one more frame after each row it creates or destroys, so a
	/// large shop fills in over several frames.
	/// </summary>
	private IEnumerator UpdateMainItems()
	{
		while (Application.isPlaying)
		{
			yield return new WaitForEndOfFrame();
			List<PLShopItemDisplay> removeList = new List<PLShopItemDisplay>();
			if (TraderInfo != null && TraderInfo.MyPDE != null)
			{
				List<PLShopItemDisplay> processedSIDList = new List<PLShopItemDisplay>();
				List<PLWare> cachedWares = new List<PLWare>();
				// The wares are copied to a list because the loop yields between frames, and the
				// dictionary may change during that time. Iterating it live would throw once it
				// was modified.
				cachedWares.AddRange(TraderInfo.MyPDE.Wares.Values);
				foreach (PLWare aWare in cachedWares)
				{
					// Contraband is listed only by contraband dealers. A row is created only when
					// no existing row already shows that exact ware.
					if (GetTraderInfo() != null && (!aWare.Contraband || GetTraderInfo().ContrabandDealer) && !IsDisplayingWare(aWare))
					{
						PLShopItemDisplay_Ware wareSID = CreateSIDObject<PLShopItemDisplay_Ware>(MainScrollViewGrid.transform, false, aWare.WareType == EWareType.SHIP_COMP);
						AddWareHoverEventTrigger(wareSID.IconTexture.gameObject, aWare);
						if (wareSID.TradeButton != null)
						{
							AddWareHoverEventTrigger(wareSID.TradeButton.gameObject, aWare);
						}
						AddWareHoverEventTrigger(wareSID.BuySellButton.gameObject, aWare);
						wareSID.MyWare = aWare;
						AllSIDs.Add(wareSID);
						yield return new WaitForEndOfFrame();
					}
					// A ware already on display is marked as still wanted here, so the cleanup
					// loop keeps its row.
					processedSIDList.Add(GetSIDFromWare(aWare));
				}
				if (TraderInfo != null)
				{
					// A space trader buys from the ship's cargo and hidden cargo, and sells fuel,
					// coolant and missile refills. Any other trader buys from the local player's
					// inventory instead.
					if (TraderInfo.SpaceTrader)
					{
						List<PLShipComponent> cachedComps = new List<PLShipComponent>();
						cachedComps.AddRange(PLEncounterManager.Instance.PlayerShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_CARGO, true));
						cachedComps.AddRange(PLEncounterManager.Instance.PlayerShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_HIDDENCARGO, true));
						foreach (PLShipComponent item in cachedComps)
						{
							if (item != null)
							{
								bool cachedDisplaying = IsDisplayingWare(item);
								if (GetTraderInfo() != null && (!item.Contraband || GetTraderInfo().ContrabandDealer) && !cachedDisplaying)
								{
									PLShopItemDisplay_Ware wareSID = CreateSIDObject<PLShopItemDisplay_Ware>(MainScrollViewGrid.transform, true, false);
									AddWareHoverEventTrigger(wareSID.IconTexture.gameObject, item);
									AddWareHoverEventTrigger(wareSID.BuySellButton.gameObject, item);
									wareSID.MyWare = item;
									AllSIDs.Add(wareSID);
									yield return new WaitForEndOfFrame();
								}
							}
							processedSIDList.Add(GetSIDFromWare(item));
						}
						// FuelSID is reused across passes instead of rebuilt, and it is shown
						// again when it returns to the list.
						if (!AllSIDs.Contains(FuelSID))
						{
							AllSIDs.Add(FuelSID);
							if (!FuelSID.RootWidget.activeSelf)
							{
								FuelSID.RootWidget.SetActive(true);
							}
						}
						processedSIDList.Add(FuelSID);
						FuelSID.SetName("Fuel Capsules (" + PLEncounterManager.Instance.PlayerShip.NumberOfFuelCapsules + " / 200)");
						if (PLServer.Instance != null && GetTraderInfo() != null)
						{
							// The price is the server base price times the reputation scalar,
							// rounded. For example, a base of 100 with a scalar of 1.2 gives 120.
							FuelSID.SetPrice(Mathf.RoundToInt(PLServer.Instance.GetFuelBasePrice() * GetTraderInfo().GetWareBuyPriceScalar()));
						}
						if (!AllSIDs.Contains(CoolantSID))
						{
							AllSIDs.Add(CoolantSID);
							if (!CoolantSID.RootWidget.activeSelf)
							{
								CoolantSID.RootWidget.SetActive(true);
							}
						}
						processedSIDList.Add(CoolantSID);
						// The coolant level is a fraction shown as a whole percent; 0.456 shows as
						// "46%".
						CoolantSID.SetName("Coolant (" + (PLEncounterManager.Instance.PlayerShip.ReactorCoolantLevelPercent * 100f).ToString("0") + "%)");
						if (PLServer.Instance != null && GetTraderInfo() != null)
						{
							CoolantSID.SetPrice(Mathf.RoundToInt(PLServer.Instance.GetCoolantBasePrice() * GetTraderInfo().GetWareBuyPriceScalar()));
						}
						// One refill row is made per tracker missile. Its name shows the missile's
						// SubTypeData over its AmmoCapacity.
						List<PLShipComponent> cachedMissiles = new List<PLShipComponent>();
						cachedMissiles.AddRange(PLEncounterManager.Instance.PlayerShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_TRACKERMISSILE, false));
						foreach (PLShipComponent item in cachedMissiles)
						{
							PLTrackerMissile missile = item as PLTrackerMissile;
							if (missile != null)
							{
								int cachedNetID = item.NetID;
								bool cachedDisplaying = IsDisplayingMissileSIDWithNetID(cachedNetID);
								if (!cachedDisplaying)
								{
									PLShopItemDisplay_Custom missileSID = CreateSIDObject<PLShopItemDisplay_Custom>(MainScrollViewGrid.transform, false, false);
									missileSID.Setup(item.GetItemName() + " Refill", "MISSILE REFILL", missile.MissileRefillPrice, -3, OnBuyMissileRefill);
									missileSID.AdditionalID = item.NetID;
									AllSIDs.Add(missileSID);
									MissileSIDs.Add(missileSID);
									yield return new WaitForEndOfFrame();
								}
								// Looked up again after a possible creation, so a row exists here
								// either way. Its price is rescaled on every pass.
								PLShopItemDisplay_Custom cachedMissileSID = GetSIDFromMissile(missile);
								if (GetTraderInfo() != null)
								{
									cachedMissileSID.SetPrice(Mathf.RoundToInt(missile.MissileRefillPrice * GetTraderInfo().GetWareBuyPriceScalar()));
								}
								processedSIDList.Add(cachedMissileSID);
								cachedMissileSID.SetName(item.GetItemName() + " Refill" + " (" + missile.SubTypeData + "/" + missile.AmmoCapacity + ")");
							}
						}
					}
					else if (PLNetworkManager.Instance.LocalPlayer != null)
					{
						// Only inventory items whose PawnItemType is not 0 get sell rows.
						List<PLPawnItem> cachedItems = new List<PLPawnItem>();
						cachedItems.AddRange(PLNetworkManager.Instance.LocalPlayer.MyInventory.AllItems);
						foreach (PLPawnItem item in cachedItems)
						{
							if (item != null && item.PawnItemType != 0)
							{
								bool cachedDisplaying = IsDisplayingWare(item);
								if (GetTraderInfo() != null && (!item.Contraband || GetTraderInfo().ContrabandDealer) && !cachedDisplaying)
								{
									PLShopItemDisplay_Ware wareSID = CreateSIDObject<PLShopItemDisplay_Ware>(MainScrollViewGrid.transform, true, false);
									AddWareHoverEventTrigger(wareSID.IconTexture.gameObject, item);
									AddWareHoverEventTrigger(wareSID.BuySellButton.gameObject, item);
									wareSID.MyWare = item;
									AllSIDs.Add(wareSID);
									yield return new WaitForEndOfFrame();
								}
								processedSIDList.Add(GetSIDFromWare(item));
							}
						}
					}
				}
				// A row is removed when this pass did not list it or when it reports itself
				// invalid.
				foreach (PLShopItemDisplay aSID in AllSIDs)
				{
					bool cachedProcessed = processedSIDList.Contains(aSID);
					if (!aSID.IsValid() || !cachedProcessed)
					{
						removeList.Add(aSID);
					}
				}
				// Fuel and coolant rows are hidden whenever this pass did not list them, for
				// example at a trader that is not a space trader.
				if (!processedSIDList.Contains(CoolantSID) && CoolantSID.RootWidget.activeSelf)
				{
					CoolantSID.RootWidget.SetActive(false);
				}
				if (!processedSIDList.Contains(FuelSID) && FuelSID.RootWidget.activeSelf)
				{
					FuelSID.RootWidget.SetActive(false);
				}
			}
			else
			{
				// With no trader or no ware set, every row is removed.
				removeList.AddRange(AllSIDs);
			}
			// Each removed row leaves AllSIDs and, if it is a refill row, MissileSIDs.
			foreach (PLShopItemDisplay aSID2 in removeList)
			{
				AllSIDs.Remove(aSID2);
				RemoveFromMissileSIDsIfMissile(aSID2);
				// Rows whose KeepWhenRemoved is true are only hidden, so they can be added back
				// later. Other rows are destroyed, one per frame.
				if (!aSID2.KeepWhenRemoved())
				{
					UnityEngine.Object.Destroy(aSID2.RootWidget.gameObject);
					yield return new WaitForEndOfFrame();
				}
				else
				{
					aSID2.RootWidget.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Matches by reference and removes the row from MissileSIDs if it is there.
	/// </summary>
	private void RemoveFromMissileSIDsIfMissile(PLShopItemDisplay sid)
	{
		PLShopItemDisplay_Custom cachedMissile = null;
		foreach (PLShopItemDisplay_Custom missileSID in MissileSIDs)
		{
			if (missileSID == sid)
			{
				cachedMissile = missileSID;
			}
		}
		if (cachedMissile != null)
		{
			MissileSIDs.Remove(cachedMissile);
		}
	}

	public void InvalidateInternalDisplayMode()
	{
		InternalDisplayMode = -1;
	}

	/// <summary>
	/// Closes the shop and plays the exit sound, the same as the back input in Update.
	/// </summary>
	public void OnClickCLOSE()
	{
		SetTraderInfo(null);
		PLMusic.PostEvent("play_titlemenu_ui_exit", base.gameObject);
	}

	public void OnClickBUY()
	{
		DisplayMode = 0;
		PLMusic.PostEvent("play_sx_playermenu_click_minor", base.gameObject);
	}

	public void OnClickSELL()
	{
		DisplayMode = 1;
		PLMusic.PostEvent("play_sx_playermenu_click_minor", base.gameObject);
	}

	/// <summary>
	/// The sort buttons set SortMode to 0, 1 or 2, the key orders used by the comparer in Update.
	/// </summary>
	public void OnClickSORTBYNAME()
	{
		SortMode = 0;
		PLMusic.PostEvent("play_sx_playermenu_click_minor", base.gameObject);
	}

	public void OnClickSORTBYTYPE()
	{
		SortMode = 1;
		PLMusic.PostEvent("play_sx_playermenu_click_minor", base.gameObject);
	}

	public void OnClickSORTBYPRICE()
	{
		SortMode = 2;
		PLMusic.PostEvent("play_sx_playermenu_click_minor", base.gameObject);
	}

	/// <summary>
	/// Compares by reference, so a different object holding the same ware data gets its own row.
	/// </summary>
	private bool IsDisplayingWare(PLWare ware)
	{
		foreach (PLShopItemDisplay aSID in AllSIDs)
		{
			if (aSID.GetWare() == ware)
			{
				return true;
			}
		}
		return false;
	}
}
