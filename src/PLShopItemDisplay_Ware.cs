/*
 * Drives one shop entry backed by a single ware. Update refreshes the name, description, price,
 * level and icon each frame. Clicking buy or sell validates state and checks credits on purchases.
 * It then sends the matching RPC to the master client. Ship components and pawn items take
 * separate paths, and other ware types are ignored.
 */
using UnityEngine;

public class PLShopItemDisplay_Ware : PLShopItemDisplay
{
    public PLWare MyWare;
	
	public override void OnClickBuy()
	{
		// Returns silently if the ship, menu, trader, ware or local player is missing, so the
		// steps below need no null checks of their own.
		if (!(PLEncounterManager.Instance.PlayerShip != null) || !(MyMenu != null) || !(MyMenu.GetTraderInfo() != null) || this.MyWare == null || !(PLNetworkManager.Instance.LocalPlayer != null))
		{
			return;
		}
		int warePrice = MyMenu.GetTraderInfo().GetWarePrice(IsSellView, this.MyWare);
		// Credits are checked only when buying. For example, with 900 credits and a price of
		// 1,000, the error is set and nothing is sent.
		if (!this.IsSellView && PLServer.Instance.CurrentCrewCredits < warePrice)
		{
			PLTabMenu.Instance.TimedErrorMsg = "Not enough credits to complete transaction!";
			return;
		}
		if (this.MyWare.WareType == EWareType.SHIP_COMP)
		{
			PLShipComponent shipComponent = this.MyWare as PLShipComponent;
			if (shipComponent != null)
			{
				MyMenu.InvalidateInternalDisplayMode();
				if (this.IsSellView)
				{
					PLMusic.PostEvent("play_sx_ingamemenu_ui_buy", base.gameObject);
					// Progress is credited locally before the master client handles the sale. The
					// component is identified by its NetID on the player ship.
					PLGameProgressManager.Instance.OnCreditsEarned(warePrice);
					MyMenu.GetTraderInfo().photonView.RPC("SellComponent", PhotonTargets.MasterClient, PLEncounterManager.Instance.PlayerShip.ShipID, shipComponent.NetID, MyMenu.GetTraderInfo().GetWarePrice(this.IsSellView, shipComponent), PLNetworkManager.Instance.LocalPlayer.GetPlayerID());
				}
				else
				{
					PLMusic.PostEvent("play_sx_ingamemenu_ui_buy", base.gameObject);
					PLGameProgressManager.Instance.OnCreditsSpent(warePrice);
					// Buying sends the component's hash as an int along with its NetID, while
					// selling sends only the NetID.
					MyMenu.GetTraderInfo().photonView.RPC("BuyComponent", PhotonTargets.MasterClient, PLEncounterManager.Instance.PlayerShip.ShipID, (int)shipComponent.getHash(), MyMenu.GetTraderInfo().GetWarePrice(this.IsSellView, shipComponent), shipComponent.NetID, PLNetworkManager.Instance.LocalPlayer.GetPlayerID());
				}
			}
		}
		else
		{
			// Any ware type other than ship component or pawn item ends the method with no effect.
			if (this.MyWare.WareType != EWareType.PAWN_ITEM)
			{
				return;
			}
			PLPawnItem pawnItem = this.MyWare as PLPawnItem;
			if (pawnItem != null)
			{
				MyMenu.InvalidateInternalDisplayMode();
				if (this.IsSellView)
				{
					PLMusic.PostEvent("play_sx_ingamemenu_ui_buy", base.gameObject);
					PLGameProgressManager.Instance.OnCreditsEarned(warePrice);
					MyMenu.GetTraderInfo().photonView.RPC("SellPawnItem", PhotonTargets.MasterClient, pawnItem.NetID, MyMenu.GetTraderInfo().GetWarePrice(this.IsSellView, pawnItem), PLNetworkManager.Instance.LocalPlayer.GetPlayerID());
				}
				else
				{
					PLMusic.PostEvent("play_sx_ingamemenu_ui_buy", base.gameObject);
					PLGameProgressManager.Instance.OnCreditsSpent(warePrice);
					// Buying identifies the pawn item by the trader's ware ID rather than by its
					// NetID.
					MyMenu.GetTraderInfo().photonView.RPC("BuyPawnItem", PhotonTargets.MasterClient, MyMenu.GetTraderInfo().GetWareIDOfWare(pawnItem), MyMenu.GetTraderInfo().GetWarePrice(this.IsSellView, pawnItem), PLNetworkManager.Instance.LocalPlayer.GetPlayerID());
				}
			}
		}
	}

	protected override void Update()
	{
		if (this.MyWare != null && MyMenu != null && PLEncounterManager.Instance.PlayerShip != null)
		{
			NameLabel.text = this.MyWare.GetItemName();
			InfoLabel.text = this.MyWare.GetShortDesc();
			// The menu is already known to be non-null here, so only a missing trader yields the
			// dash.
			if (!(MyMenu != null) || !(MyMenu.GetTraderInfo() != null))
			{
				PriceLabel.text = "-";
			}
			else
			{
				// N0 adds group separators and drops decimals, so 12500 shows as "12,500 CR" in an
				// en-US culture.
				PriceLabel.text = MyMenu.GetTraderInfo().GetWarePrice(IsSellView, MyWare).ToString("N0") + " CR";
			}
			Level.text = this.MyWare.GetLevelForDisplay();
			// The integer Range excludes 10, so on average one frame in ten reloads the icon
			// texture.
			if (Random.Range(0, 10) == 1)
			{
				IconTexture.texture = this.MyWare.IconTexture();
			}
			// Nothing here deactivates the icon again.
			if (IconTexture.mainTexture != null && !IconTexture.gameObject.activeSelf)
			{
				IconTexture.gameObject.SetActive(value: true);
			}
		}
	}

	public override void OnTradeWare()
	{
		// Only records the ware on the menu; no trade happens here.
		MyMenu.ItemBeingTraded = this.MyWare;
	}

	public override string GetItemName()
	{
		return MyWare.GetItemName();
	}

	public override int GetPrice(bool isSellView)
	{
		// Unlike Update, this assumes trader info is present.
		return MyMenu.GetTraderInfo().GetWarePrice(isSellView, MyWare);
	}

	public override string GetShortDesc()
	{
		return MyWare.GetShortDesc();
	}

	public override int GetNetID()
	{
		return MyWare.NetID;
	}

	public override PLWare GetWare()
	{
		return MyWare;
	}

	public override bool IsValid()
	{
		return MyWare != null;
	}
}
