/*
 * Holds one networked list of pawn items and keeps each client's copy in step with the master
 * client through Photon RPCs. The master numbers each inventory from a shared static counter.
 * Other clients ask the master for that number in Start. Once a client has a local player, it
 * tells the master it is ready, which starts a per-player coroutine that streams UpdateItem calls
 * for each item whose ServerUpdatedTime is newer than its last send. UpdateItem creates or
 * refreshes local items, while the removal and action RPCs wait briefly for an item that may not
 * have arrived yet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLPawnInventoryBase : PLMonoBehaviour
{
	private int m_InventoryID;

	protected string m_Name;

	/// <summary>
	/// The one list this class edits. GetAllItems can be overridden to expose more lists, and in
	/// this class only the duplicate check in AddItem_Internal consults them.
	/// </summary>
	private List<PLPawnItem> m_AllItems = new List<PLPawnItem>();

	/// <summary>
	/// Set once, so the ready RPC in Update goes out a single time per inventory.
	/// </summary>
	private bool ClientToldServerItIsReady;

	public PLPlayer PlayerOwner;

	/// <summary>
	/// Shared by every inventory on the master client, so IDs are handed out in Start order: 0, 1,
	/// 2 and so on.
	/// </summary>
	private static int InventoryIDCounter = 0;

	private float m_WeightCapacity;

	private Color m_Color;

	public virtual List<List<PLPawnItem>> GetAllItems(bool noAltInv = false)
	{
		return new List<List<PLPawnItem>> { m_AllItems };
	}

	public List<PLPawnItem> AllItems
	{
		get
		{
			return m_AllItems;
		}
		set
		{
			m_AllItems = value;
		}
	}

	public int InventoryID
	{
		get
		{
			return m_InventoryID;
		}
		set
		{
			m_InventoryID = value;
		}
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

	public Color Color
	{
		get
		{
			return m_Color;
		}
		set
		{
			m_Color = value;
		}
	}

	public float WeightCapacity
	{
		get
		{
			return m_WeightCapacity;
		}
		set
		{
			m_WeightCapacity = value;
		}
	}

	public virtual void Clear()
	{
		// Non-null items are copied first because RemoveItem removes from the list being walked,
		// which would break the foreach; the final Clear drops any null entries left behind.
		List<PLPawnItem> list = new List<PLPawnItem>();
		foreach (PLPawnItem allItem in AllItems)
		{
			if ((allItem != null))
			{
				list.Add(allItem);
			}
		}
		foreach (PLPawnItem item in list)
		{
			if ((item != null))
			{
				RemoveItem(item);
			}
		}
		AllItems.Clear();
	}

	protected override void Start()
	{
		m_Color = Color.grey;
		base.Start();
		// Only the master assigns IDs; a client asks the master instead, and the reply arrives
		// later through SetInventoryID.
		if (PhotonNetwork.isMasterClient)
		{
			m_InventoryID = InventoryIDCounter++;
		}
		else
		{
			photonView.RPC("AskServerForInvID", PhotonTargets.MasterClient);
		}
	}

	protected override void Update()
	{
		base.Update();
		// Checked each frame until the ready RPC is sent, which needs a known local player and an
		// ID other than -1.
		if (!PhotonNetwork.isMasterClient && !ClientToldServerItIsReady && (PLNetworkManager.Instance.LocalPlayer != null) && m_InventoryID != -1)
		{
			ClientToldServerItIsReady = true;
			photonView.RPC("TellServerClientIsReadyForUpdates", PhotonTargets.MasterClient, PLNetworkManager.Instance.LocalPlayer.GetPlayerID());
			Debug.Log("Sending TellServerClientIsReadyForUpdates   m_InventoryID:" + m_InventoryID);
		}
		// Registration with the network manager's list is retried every frame, so it happens as
		// soon as the manager exists and only once.
		if ((PLNetworkManager.Instance != null) && !PLNetworkManager.Instance.AllPawnInventories.Contains(this))
		{
			PLNetworkManager.Instance.AllPawnInventories.Add(this);
		}
	}

	[PunRPC]
	public void AskServerForInvID(PhotonMessageInfo pmi)
	{
		// Replies only to the asking client, with the master's ID for this same networked object.
		photonView.RPC("SetInventoryID", pmi.sender, m_InventoryID);
	}

	[PunRPC]
	public void SetInventoryID(int inInvID)
	{
		m_InventoryID = inInvID;
	}

	[PunRPC]
	public void TellServerClientIsReadyForUpdates(int inPlayerID)
	{
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(inPlayerID);
		// An unknown player ID is only logged; a known player gets its own streaming coroutine.
		if (playerFromPlayerID != null)
		{
			StartCoroutine(KeepSendingClientsUpdatedInventory(playerFromPlayerID));
		}
		Debug.Log("Recieved TellServerClientIsReadyForUpdates inPlayerID:" + inPlayerID);
	}

	private IEnumerator KeepSendingClientsUpdatedInventory(PLPlayer inPlayer)
	{
		int msgCount = 0;
		// Last time each item NetID was sent to this player; an item missing here has never been
		// sent.
		Dictionary<int, float> netIDToLastUpdatedTime = new Dictionary<int, float>();
		// Stops once play ends, this object is gone or the player is null.
		while (Application.isPlaying && (this.gameObject != null) && (inPlayer != null))
		{
			if (inPlayer.GetPhotonPlayer() != null)
			{
				// Walks a copy because the list can change while the coroutine is suspended
				// between yields.
				List<PLPawnItem> myItems = new List<PLPawnItem>(AllItems);
				foreach (PLPawnItem pawnItem in myItems)
				{
					if ((pawnItem != null) && pawnItem.NetID != -1)
					{
						float num = float.MinValue;
						if (netIDToLastUpdatedTime.ContainsKey(pawnItem.NetID))
						{
							num = netIDToLastUpdatedTime[pawnItem.NetID];
						}
						// Sends when the item changed after its last send or was never sent; e.g.
						// last sent at 12.0 with ServerUpdatedTime 12.5 gives a resend, while
						// ServerUpdatedTime 11.8 does not.
						if (pawnItem.ServerUpdatedTime - num > 0f || num == float.MinValue)
						{
							netIDToLastUpdatedTime[pawnItem.NetID] = Time.time;
							photonView.RPC("UpdateItem", inPlayer.GetPhotonPlayer(), pawnItem.NetID, (int)pawnItem.PawnItemType, pawnItem.SubType, pawnItem.Level, pawnItem.EquipID);
							msgCount++;
						}
						// Throttle: after more than 10 sends, pause 0.4 seconds before continuing
						// the same sweep.
						if (msgCount > 10)
						{
							msgCount = 0;
							yield return new WaitForSeconds(0.4f);
						}
					}
				}
			}
			// Each full sweep over the items is followed by a 0.2 second wait.
			yield return new WaitForSeconds(0.2f);
		}
	}

	protected void AddItem_Internal(int inItemID, PLPawnItem inPawnItem)
	{
		// Skips the add if any list from GetAllItems already holds an item with this NetID. A new
		// item is stamped with the current time so the streaming coroutine sends it out.
		bool flag = false;
		foreach (List<PLPawnItem> allItem in GetAllItems())
		{
			foreach (PLPawnItem item in allItem)
			{
				if ((item != null) && item.NetID == inItemID)
				{
					flag = true;
					break;
				}
			}
		}
		if (!flag)
		{
			inPawnItem.ServerUpdatedTime = Time.time;
			m_AllItems.Add(inPawnItem);
		}
	}

	[PunRPC]
	public void ServerItemSwap(int targetInvID, int itemNetID)
	{
		// Moves the item with this NetID from this inventory into the one with ID targetInvID;
		// nothing moves if the target is unknown.
		PLPawnInventoryBase invAtID = PLNetworkManager.Instance.GetInvAtID(targetInvID);
		PLPawnInventoryBase pLPawnInventoryBase = this;
		PLPawnItem itemAtNetID = pLPawnInventoryBase.GetItemAtNetID(itemNetID);
		if ((invAtID != null))
		{
			// If this inventory lacks the item and its owner is off planet with a class, the class
			// locker inventory is searched instead and becomes the source.
			if ((itemAtNetID == null) && (pLPawnInventoryBase.PlayerOwner != null) && !pLPawnInventoryBase.PlayerOwner.OnPlanet && pLPawnInventoryBase.PlayerOwner.GetClassID() != -1)
			{
				PLServerClassInfo pLServerClassInfo = PLServer.Instance.ClassInfos[pLPawnInventoryBase.PlayerOwner.GetClassID()];
				if (pLServerClassInfo != null)
				{
					pLPawnInventoryBase = pLServerClassInfo.ClassLockerInventory;
					itemAtNetID = pLPawnInventoryBase.GetItemAtNetID(itemNetID);
				}
			}
			if ((itemAtNetID != null) && (pLPawnInventoryBase != null))
			{
				// The item is unequipped, added to the target, then passed to RemoveItem on the
				// source, which also calls UnSetup on it.
				itemAtNetID.EquipID = -1;
				invAtID.AllItems.Add(itemAtNetID);
				pLPawnInventoryBase.RemoveItem(itemAtNetID);
			}
		}
		if ((PLTabMenu.Instance != null))
		{
			PLTabMenu.Instance.ShouldRecreateLocalInventory = true;
		}
	}

	[PunRPC]
	public void UpdateItem(int inNetID, int inType, int inSubType, int inLevel, int inEquipID)
	{
		// Refreshes an item already held here; otherwise builds one from type, subtype and level.
		// Unknown types give null from CreateFromInfo and are ignored.
		PLPawnItem itemAtNetID = GetItemAtNetID(inNetID);
		if ((itemAtNetID != null))
		{
			itemAtNetID.EquipID = inEquipID;
			itemAtNetID.Level = inLevel;
			itemAtNetID.SubType = inSubType;
			itemAtNetID.PawnItemType = (EPawnItemType)inType;
		}
		else
		{
			EPawnItemType inType2 = (EPawnItemType)inType;
			PLPawnItem pLPawnItem = PLPawnItem.CreateFromInfo(inType2, inSubType, inLevel);
			if ((pLPawnItem != null))
			{
				pLPawnItem.NetID = inNetID;
				pLPawnItem.EquipID = inEquipID;
				AddItem_Internal(inNetID, pLPawnItem);
			}
		}
		if (PLNetworkManager.Instance.IsInternalBuild)
		{
			Debug.Log((("UpdateItem:    player: " + ((PlayerOwner != null) ? PlayerOwner.GetPlayerName(false) : "null")) + "    equipID: " + inEquipID));
		}
		if ((PLTabMenu.Instance != null))
		{
			PLTabMenu.Instance.ShouldRecreateLocalInventory = true;
		}
	}

	public float GetCurrentWeight()
	{
		float num = 0f;
		// Sums Weight over this inventory's own list; e.g. items of 1.5 and 2 give 3.5.
		foreach (PLPawnItem allItem in m_AllItems)
		{
			num += allItem.Weight;
		}
		return num;
	}

	[PunRPC]
	public virtual void RemoveItemByNetID(int inNetID)
	{
		// Removal runs in a coroutine so it can wait for the item to exist.
		StartCoroutine(SafeRemoveItemByNetID(inNetID));
	}

	private IEnumerator SafeRemoveItemByNetID(int inNetID)
	{
		PLPawnItem item = GetItemAtNetID(inNetID);
		int loops = 0;
		// Retries up to 6 times, 0.5 seconds apart (about 3 seconds), so a removal that arrives
		// before UpdateItem has created the item still applies; if the item never appears, nothing
		// happens.
		while ((item == null) && loops < 6)
		{
			yield return new WaitForSeconds(0.5f);
			item = GetItemAtNetID(inNetID);
			loops++;
		}
		if ((item != null))
		{
			RemoveItem(item);
		}
	}

	public void RemoveItem(PLPawnItem inItem)
	{
		// Null or absent items are ignored, but the tab menu is still told to rebuild.
		if ((inItem != null) && m_AllItems.Contains(inItem))
		{
			inItem.UnSetup();
			m_AllItems.Remove(inItem);
		}
		if ((PLTabMenu.Instance != null))
		{
			PLTabMenu.Instance.ShouldRecreateLocalInventory = true;
		}
	}

	[PunRPC]
	public void ItemOnAction(int inNetID, string inAction)
	{
		Debug.Log("PLPawnInventoryBase::ItemOnAction");
		StartCoroutine(SafeItemOnAction(inNetID, inAction));
	}

	private IEnumerator SafeItemOnAction(int inNetID, string inAction)
	{
		PLPawnItem item = GetItemAtNetID(inNetID);
		int loops = 0;
		// Uses the same wait as SafeRemoveItemByNetID: up to 6 retries, 0.5 seconds apart, before
		// the action is dropped.
		while ((item == null) && loops < 6)
		{
			yield return new WaitForSeconds(0.5f);
			item = GetItemAtNetID(inNetID);
			loops++;
		}
		if ((item != null))
		{
			item.OnAction(inAction);
		}
	}

	public PLPawnItem GetItemAtNetID(int inNetID)
	{
		// Returns the first match in this inventory's own list only, not in other lists
		// GetAllItems may return.
		foreach (PLPawnItem allItem in m_AllItems)
		{
			if ((allItem != null) && allItem.NetID == inNetID)
			{
				return allItem;
			}
		}
		return null;
	}

	public T GetPawnItemOfType<T>() where T : PLPawnItem
	{
		foreach (PLPawnItem allItem in m_AllItems)
		{
			// IsAssignableFrom also matches subclasses of T; the first such item in list order
			// wins.
			if ((allItem != null) && typeof(T).IsAssignableFrom(allItem.GetType()))
			{
				return allItem as T;
			}
		}
		return null;
	}

	public T GetPawnItemOfType_MostExpensive<T>() where T : PLPawnItem
	{
		T result = null;
		// The highest scaled buy price wins; ties keep the earlier item, and null comes back when
		// nothing matches.
		int num = int.MinValue;
		foreach (PLPawnItem allItem in m_AllItems)
		{
			if ((allItem != null) && typeof(T).IsAssignableFrom(allItem.GetType()))
			{
				int scaledMarketPrice = allItem.GetScaledMarketPrice(false);
				if (scaledMarketPrice > num)
				{
					result = allItem as T;
					num = scaledMarketPrice;
				}
			}
		}
		return result;
	}

	public List<T> GetPawnItemsOfType<T>() where T : PLPawnItem
	{
		// Returns every matching item in list order, or an empty list when none match.
		List<T> list = new List<T>();
		foreach (PLPawnItem allItem in m_AllItems)
		{
			if ((allItem != null) && typeof(T).IsAssignableFrom(allItem.GetType()))
			{
				list.Add(allItem as T);
			}
		}
		return list;
	}
}
