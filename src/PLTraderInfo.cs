/*
 * Runs a trader whose ware list is synced over Photon. The master client assigns each trader an ID
 * in Update, then finds or creates a TraderPersistantDataEntry, stored either on an attached ship
 * or in the current encounter's persistent data. A client waits for its first serialize callback,
 * then asks the master once for every ware. Buy and sell RPCs run only on the master. They check
 * the player and ware, adjust crew credits, and broadcast RemoveWare or AddOrUpdateWare so each
 * peer's ware dictionary follows the master's. Prices come from market prices scaled by faction
 * reputation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLTraderInfo : PLMonoBehaviour
{
	private string m_Name;

	private string m_Desc;

	/// <summary>
	/// -1 means no ID yet. The master takes one from the server counter in Update, and clients
	/// receive it through OnPhotonSerializeView.
	/// </summary>
	private int m_TraderID = -1;

	/// <summary>
	/// When set, the data entry lives on the ship's persistent info, and Update never refreshes
	/// specials.
	/// </summary>
	public PLShipInfoBase OptionalShip;

	public bool ContrabandDealer;

	/// <summary>
	/// Null until Update finds or creates it once the trader ID is known.
	/// </summary>
	public TraderPersistantDataEntry MyPDE;

	/// <summary>
	/// Specials regenerate once the jump count is more than this past the last refresh. For
	/// example, if the last refresh was at jump 5, jump 7 (difference 2) keeps them and jump 8
	/// (difference 3) regenerates them.
	/// </summary>
	private int NumJumpsToRefreshSpecials = 2;

	protected bool m_SpaceTrader = true;

	/// <summary>
	/// Set on the first serialize callback. Together with ClientHasRequestedWares it makes a client
	/// request the ware list at most once.
	/// </summary>
	private bool ClientCanRequestWares;

	private bool ClientHasRequestedWares;

	public bool SpaceTrader
	{
		get
		{
			return m_SpaceTrader;
		}
		set
		{
			m_SpaceTrader = value;
		}
	}

	protected virtual void Start()
	{
		base.Start();
		// The streamed value shown here is the trader ID, which is resent each serialize pass.
		photonView.synchronization = ViewSynchronization.Unreliable;
	}

	public virtual TraderPersistantDataEntry CreateDataEntry(int inTraderID)
	{
		// Only the master fills in initial wares. The entry is registered under inTraderID, or on
		// the ship, so Update's lookups later find it instead of creating a second one.
		TraderPersistantDataEntry traderPersistantDataEntry = new TraderPersistantDataEntry();
		if (PhotonNetwork.isMasterClient)
		{
			CreateInitialWares(traderPersistantDataEntry);
		}
		if ((bool)OptionalShip)
		{
			OptionalShip.PersistantShipInfo.OptionalTPDE = traderPersistantDataEntry;
		}
		else
		{
			PLEncounterManager.Instance.GetCPEI().MyPersistantData.SetTraderDataEntry(inTraderID, traderPersistantDataEntry);
		}
		return traderPersistantDataEntry;
	}

	public virtual void CreateInitialWares(TraderPersistantDataEntry inPDE)
	{
		CreateSpecials(inPDE);
	}

	public virtual void CreateSpecials(TraderPersistantDataEntry inPDE)
	{
		// Records the jump at which specials were built, so Update measures the refresh interval
		// from here. The base version only clears specials.
		inPDE.LastSpecialRefreshJumpID = PLNetworkManager.Instance.NumJumps;
		inPDE.Specials.Clear();
	}

	protected override void Update()
	{
		base.Update();
		if (PhotonNetwork.isMasterClient && m_TraderID == -1)
		{
			// Post-increment gives each trader created on the master a distinct ID.
			m_TraderID = PLServer.Instance.TraderIDCounter++;
		}
		if (!PhotonNetwork.isMasterClient && ClientCanRequestWares && !ClientHasRequestedWares)
		{
			ClientHasRequestedWares = true;
			photonView.RPC("SendClient_AllWares", PhotonTargets.MasterClient);
		}
		// On clients this waits until the ID has arrived from the stream. If the ship has no
		// PersistantShipInfo yet, the check is retried next frame.
		if (MyPDE == null && m_TraderID != -1)
		{
			if ((bool)OptionalShip)
			{
				if (OptionalShip.PersistantShipInfo != null)
				{
					if (OptionalShip.PersistantShipInfo.OptionalTPDE == null)
					{
						MyPDE = CreateDataEntry(m_TraderID);
					}
					else
					{
						MyPDE = OptionalShip.PersistantShipInfo.OptionalTPDE;
					}
				}
			}
			else if (PLEncounterManager.Instance.GetCPEI() != null)
			{
				if (!PLEncounterManager.Instance.GetCPEI().MyPersistantData.IsTraderDataEntrySet(m_TraderID))
				{
					MyPDE = CreateDataEntry(m_TraderID);
				}
				else
				{
					MyPDE = PLEncounterManager.Instance.GetCPEI().MyPersistantData.GetDataEntry(m_TraderID);
				}
			}
		}
		if ((bool)OptionalShip || MyPDE == null || !PhotonNetwork.isMasterClient || PLNetworkManager.Instance.NumJumps - MyPDE.LastSpecialRefreshJumpID <= NumJumpsToRefreshSpecials)
		{
			return;
		}
		CreateSpecials(MyPDE);
	}

	/// <summary>
	/// Rejects negative prices. A captain-required purchase by a player whose class is not 0 must
	/// fit the crew-available pool and is taken from both pools. Any other purchase is checked
	/// against and taken from total credits only. The crew pool is then clamped to [0, total].
	/// Example: total 1000, available 300, class 0 pays 800, leaving total 200 with available
	/// clamped from 300 to 200.
	/// </summary>
	private bool AttemptAndDoBuyTransaction(int inPrice, int inClass, bool requireCaptain)
	{
		if (inPrice < 0)
		{
			return false;
		}
		int currentCrewCreditsAvailableToCrew = PLServer.Instance.CurrentCrewCreditsAvailableToCrew;
		int currentCrewCredits = PLServer.Instance.CurrentCrewCredits;
		if (inClass != 0 && requireCaptain)
		{
			if (inPrice <= currentCrewCreditsAvailableToCrew)
			{
				PLServer.Instance.CurrentCrewCreditsAvailableToCrew -= inPrice;
				PLServer.Instance.CurrentCrewCredits -= inPrice;
				PLServer.Instance.CurrentCrewCreditsAvailableToCrew = Mathf.Clamp(PLServer.Instance.CurrentCrewCreditsAvailableToCrew, 0, PLServer.Instance.CurrentCrewCredits);
				return true;
			}
		}
		else if (inPrice <= currentCrewCredits)
		{
			PLServer.Instance.CurrentCrewCredits -= inPrice;
			PLServer.Instance.CurrentCrewCreditsAvailableToCrew = Mathf.Clamp(PLServer.Instance.CurrentCrewCreditsAvailableToCrew, 0, PLServer.Instance.CurrentCrewCredits);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses the same tests as AttemptAndDoBuyTransaction but changes no credits and does not reject
	/// negative prices.
	/// </summary>
	public bool CanAfford(int inPrice, int inClass, bool requireCaptain)
	{
		int currentCrewCreditsAvailableToCrew = PLServer.Instance.CurrentCrewCreditsAvailableToCrew;
		int currentCrewCredits = PLServer.Instance.CurrentCrewCredits;
		if (inClass != 0 && requireCaptain)
		{
			if (inPrice <= currentCrewCreditsAvailableToCrew)
			{
				return true;
			}
		}
		else if (inPrice <= currentCrewCredits)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Linear scan comparing by reference. Returns -1 when absent, and needs MyPDE to be non-null.
	/// </summary>
	public int GetWareIDOfWare(PLWare ware)
	{
		foreach (int key in MyPDE.Wares.Keys)
		{
			if (MyPDE.Wares[key] == ware)
			{
				return key;
			}
		}
		return -1;
	}

	[PunRPC]
	protected virtual void BuyPawnItem(int inWareID, int inPrice, int inPlayer)
	{
		if (!PhotonNetwork.isMasterClient || MyPDE == null || PLServer.Instance == null)
		{
			// Debug.Break pauses the editor. In every case the method returns without acting.
			Debug.Break();
			return;
		}
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(inPlayer);
		// The charge is the larger of the sent price and the current buy price, so it is never
		// below GetWarePrice. The ware must be a PLPawnItem.
		if ((bool)playerFromPlayerID && MyPDE.Wares.ContainsKey(inWareID) && MyPDE.Wares[inWareID] is PLPawnItem pLPawnItem && AttemptAndDoBuyTransaction(Mathf.Max(inPrice, GetWarePrice(isSellPrice: false, pLPawnItem)), playerFromPlayerID.GetClassID(), requireCaptain: true))
		{
			playerFromPlayerID.MyInventory.UpdateItem(PLServer.Instance.PawnInvItemIDCounter++, (int)pLPawnItem.PawnItemType, pLPawnItem.SubType, pLPawnItem.Level, -1);
			// Sent to all peers, including the master, so the master's own dictionary loses the
			// ware through the RemoveWare handler.
			photonView.RPC("RemoveWare", PhotonTargets.All, inWareID);
			// Tells the class 0 player when another human on team 0 buys. The last-but-one
			// argument is 6000 ms past the estimated server time.
			if ((bool)PLServer.Instance && PhotonNetwork.isMasterClient && playerFromPlayerID.TeamID == 0 && !playerFromPlayerID.IsBot)
			{
				PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
				if ((bool)cachedFriendlyPlayerOfClass && playerFromPlayerID != cachedFriendlyPlayerOfClass)
				{
					PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), "[PL] has purchased: " + pLPawnItem.GetItemName(), playerFromPlayerID.GetPlayerID(), PLServer.Instance.GetEstimatedServerMs() + 6000, true);
				}
			}
		}
	}

	[PunRPC]
	protected virtual void SellPawnItem(int inNetID, int inPrice, int inPlayer)
	{
		if (!PhotonNetwork.isMasterClient || PLServer.Instance == null)
		{
			Debug.Break();
			return;
		}
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(inPlayer);
		if ((bool)playerFromPlayerID)
		{
			PLPawnItem itemAtNetID = playerFromPlayerID.MyInventory.GetItemAtNetID(inNetID);
			if (itemAtNetID != null)
			{
				// Clamps the payout to [0, current sell price], so the sent value can only lower
				// it.
				inPrice = Mathf.Clamp(inPrice, 0, Mathf.Max(0, GetWarePrice(isSellPrice: true, itemAtNetID)));
				playerFromPlayerID.MyInventory.photonView.RPC("RemoveItemByNetID", PhotonTargets.Others, itemAtNetID.NetID);
				playerFromPlayerID.MyInventory.RemoveItem(itemAtNetID);
				// The sold item goes back into the trader's stock as ware type 0.
				ServerAddWare(0, (int)itemAtNetID.getHash());
				// Sales by players whose class is not 0 also raise the crew-available pool. Sales
				// by class 0 raise only the total.
				if (playerFromPlayerID.GetClassID() != 0)
				{
					PLServer.Instance.CurrentCrewCreditsAvailableToCrew += inPrice;
				}
				PLServer.Instance.CurrentCrewCredits += inPrice;
				if (PhotonNetwork.isMasterClient && playerFromPlayerID.TeamID == 0 && !playerFromPlayerID.IsBot)
				{
					PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
					if ((bool)cachedFriendlyPlayerOfClass && playerFromPlayerID != cachedFriendlyPlayerOfClass)
					{
						PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), "[PL] has sold: " + itemAtNetID.GetItemName(), playerFromPlayerID.GetPlayerID(), PLServer.Instance.GetEstimatedServerMs() + 6000, true);
					}
				}
			}
		}
	}

	[PunRPC]
	protected virtual void SellComponent(int inShipID, int inNetID, int inPrice, int inPlayer)
	{
		if (!PhotonNetwork.isMasterClient || PLServer.Instance == null)
		{
			Debug.Break();
			return;
		}
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(inPlayer);
		// Only class 0 players may sell ship components.
		if (!playerFromPlayerID || playerFromPlayerID.GetClassID() != 0)
		{
			return;
		}
		PLShipInfoBase pLShipInfoBase = null;
		pLShipInfoBase = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (!(PLServer.Instance != null) || !(pLShipInfoBase != null) || pLShipInfoBase.MyStats == null || pLShipInfoBase.MyStats.ComponentIDMap == null || !pLShipInfoBase.MyStats.ComponentIDMap.ContainsKey(inNetID))
		{
			return;
		}
		inPrice = Mathf.Clamp(inPrice, 0, Mathf.Max(0, GetWarePrice(isSellPrice: true, pLShipInfoBase.MyStats.ComponentIDMap[inNetID])));
		// Components return to stock as ware type 1, and are removed from the ship after payment.
		ServerAddWare(1, (int)pLShipInfoBase.MyStats.ComponentIDMap[inNetID].getHash());
		PLServer.Instance.CurrentCrewCredits += inPrice;
		pLShipInfoBase.MyStats.RemoveShipComponentByNetID(inNetID);
	}

	/// <summary>
	/// Each reputation level with the sector's faction takes 5% off the price. Examples: rep 4
	/// gives 0.8, rep 12 gives 0.4 clamped to 0.5, and rep -4 gives 1.2.
	/// </summary>
	public float GetWareBuyPriceScalar()
	{
		float num = 1f;
		PLSectorInfo currentSector = PLServer.GetCurrentSector();
		if (currentSector != null)
		{
			int faction = currentSector.MySPI.Faction;
			if (faction != -1)
			{
				num -= 0.05f * PLServer.Instance.RepLevels[faction];
			}
		}
		return Mathf.Clamp(num, 0.5f, 2f);
	}

	public int GetWarePrice(bool isSellPrice, PLWare ware)
	{
		float wareBuyPriceScalar = GetWareBuyPriceScalar();
		// Buy price is the market buy price times the scalar, rounded. The sell price is capped at
		// buy minus 1, so buying back always costs more. Example: market buy 1000 at 0.8 gives
		// 800, and with a market sell of 900 the sell price returns 799.
		int num = Mathf.RoundToInt(Mathf.RoundToInt(ware.GetScaledMarketPrice(inIsSellPrice: false) * wareBuyPriceScalar));
		if (isSellPrice)
		{
			return Mathf.Min(ware.GetScaledMarketPrice(inIsSellPrice: true), num - 1);
		}
		return num;
	}

	[PunRPC]
	protected void BuyComponent(int inShipID, int Hash, int inPrice, int wareID, int inPlayerID)
	{
		CaptainBuyComponentInternal(inShipID, Hash, inPrice, wareID, inPlayerID);
	}

	protected PLShipComponent CaptainBuyComponentInternal(int inShipID, int Hash, int inPrice, int wareID, int inPlayerID, bool toCargo = true)
	{
		if (!PhotonNetwork.isMasterClient || PLServer.Instance == null)
		{
			Debug.Break();
			return null;
		}
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inShipID);
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(inPlayerID);
		if ((bool)playerFromPlayerID && playerFromPlayerID.GetClassID() == 0 && PLServer.Instance != null && (bool)shipFromID && shipFromID.MyStats != null)
		{
			if (MyPDE == null || !MyPDE.Wares.ContainsKey(wareID) || MyPDE.Wares[wareID] == null || (int)MyPDE.Wares[wareID].getHash() != Hash)
			{
				return null;
			}
			inPrice = Mathf.Max(inPrice, GetWarePrice(isSellPrice: false, MyPDE.Wares[wareID]));
			PLSlot slot = shipFromID.MyStats.GetSlot(ESlotType.E_COMP_CARGO);
			if ((!toCargo || (slot != null && slot.Count < slot.MaxItems)) && AttemptAndDoBuyTransaction(inPrice, playerFromPlayerID.GetClassID(), requireCaptain: true))
			{
				PLShipComponent pLShipComponent = PLShipComponent.CreateShipComponentFromHash(Hash);
				shipFromID.MyStats.AddShipComponent(pLShipComponent, -1, toCargo ? ESlotType.E_COMP_CARGO : pLShipComponent.ActualSlotType);
				photonView.RPC("RemoveWare", PhotonTargets.All, wareID);
				return pLShipComponent;
			}
		}
		return null;
	}

	protected void ServerAddWare(int wareType, int wareHash)
	{
		// The entry picks the new ware ID. Only other peers get the RPC, because the master
		// already added the ware here.
		int num = MyPDE.ServerAddWare(PLWare.CreateFromHash(wareType, wareHash));
		photonView.RPC("AddOrUpdateWare", PhotonTargets.Others, num, wareType, wareHash);
	}

	[PunRPC]
	protected virtual void BuyWare(int wareID, int playerID)
	{
	}

	[PunRPC]
	protected virtual void BuyAndEquipComponentWare(int inShipID, int Hash, int inPrice, int wareID)
	{
	}

	[PunRPC]
	protected virtual void SendClient_AllWares(PhotonMessageInfo pmi)
	{
		Debug.Log("SendClient_AllWares");
		// The reply goes only to the requesting player, taken from the RPC sender.
		StartCoroutine(DelayedSendClient_AllWares(pmi.sender));
	}

	private IEnumerator DelayedSendClient_AllWares(PhotonPlayer sender)
	{
		// Polls every 0.2 s until the data entry exists. The values are copied to a list so
		// changes to the dictionary during the yields do not break enumeration. One ware is sent
		// every 0.1 s.
		while (MyPDE == null)
		{
			yield return new WaitForSeconds(0.2f);
		}
		if (sender != null)
		{
			List<PLWare> allWaresCached = new List<PLWare>(MyPDE.Wares.Values);
			foreach (PLWare ware in allWaresCached)
			{
				photonView.RPC("AddOrUpdateWare", sender, ware.NetID, (int)ware.WareType, (int)ware.getHash());
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	[PunRPC]
	protected virtual void RemoveWare(int wareID)
	{
		if (MyPDE != null)
		{
			if (MyPDE.Wares.ContainsKey(wareID))
			{
				MyPDE.Wares.Remove(wareID);
			}
			// Makes the item shop rebuild its view after the stock changes.
			if (PLTabMenu.Instance != null && PLTabMenu.Instance.ItemShopMenu != null)
			{
				PLTabMenu.Instance.ItemShopMenu.InvalidateInternalDisplayMode();
			}
		}
	}

	[PunRPC]
	protected virtual void AddOrUpdateWare(int wareID, int wareType, int wareHash)
	{
		if (MyPDE != null)
		{
			if (MyPDE.Wares.ContainsKey(wareID))
			{
				PLWare pLWare = MyPDE.Wares[wareID];
				// An identical hash at the same ID is a no-op, which skips replacing the ware and
				// refreshing the UI.
				if (pLWare != null && (int)pLWare.getHash() == wareHash)
				{
					return;
				}
				MyPDE.Wares[wareID] = PLWare.CreateFromHash(wareType, wareHash);
			}
			else
			{
				MyPDE.Wares.Add(wareID, PLWare.CreateFromHash(wareType, wareHash));
			}
			if (PLTabMenu.Instance != null && PLTabMenu.Instance.ItemShopMenu != null)
			{
				PLTabMenu.Instance.ItemShopMenu.InvalidateInternalDisplayMode();
			}
			// Keeps NetID equal to the dictionary key, which DelayedSendClient_AllWares sends as
			// the ware ID.
			MyPDE.Wares[wareID].NetID = wareID;
		}
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// Any callback, reading or writing, enables the request. Update only acts on it on
		// non-master clients.
		ClientCanRequestWares = true;
		try
		{
			if (stream.isWriting)
			{
				stream.SendNext(m_TraderID);
			}
			else
			{
				m_TraderID = (int)stream.ReceiveNext();
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Returns 1 whatever the faction.
	/// </summary>
	protected float GetFactionPriceScalar()
	{
		float num = 1f;
		return num;
	}

	public string Name
	{
		get
		{
			return m_Name;
		}
		set
		{
			m_Name = value;
		}
	}

	public string Desc
	{
		get
		{
			return m_Desc;
		}
		set
		{
			m_Desc = value;
		}
	}
}
