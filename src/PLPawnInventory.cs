/*
 * Keeps a player's pawn items, works out each frame which one is held, and runs the items'
 * per-frame hooks. The held item is picked by an equip slot number, ActiveItemEquipID. Three
 * things can set that slot: the local player's item keys, a bot's utility request on the master
 * client, or the ServerEquip RPC, which moves items between slots. The master client creates the
 * starting items once and drops a held item that has become invalid. Other clients report their
 * slot changes to the master through a queued RPC.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLPawnInventory : PLPawnInventoryBase
{
	public void OnLateJoin(PhotonPlayer inPlayer)
	{
	}

	public void SetCreatedStartingItems(bool inCreated)
	{
		this.CreatedStartingItems = inCreated;
	}

	public override List<List<PLPawnItem>> GetAllItems(bool noAltInv = false)
	{
		// Adds the class locker's item lists to the base lists only while the player is off-planet
		// and has a class ID inside the range of ClassInfos.
		List<List<PLPawnItem>> allItems = base.GetAllItems(false);
		if (!noAltInv && this.MyPlayer != null && !this.MyPlayer.OnPlanet && this.MyPlayer.GetClassID() != -1 && PLServer.Instance.ClassInfos.Count > this.MyPlayer.GetClassID())
		{
			PLServerClassInfo plserverClassInfo = PLServer.Instance.ClassInfos[this.MyPlayer.GetClassID()];
			if (plserverClassInfo != null)
			{
				foreach (List<PLPawnItem> item in plserverClassInfo.ClassLockerInventory.GetAllItems(true))
				{
					allItems.Add(item);
				}
			}
		}
		return allItems;
	}

	private void Update()
	{
		base.Update();
		if (PhotonNetwork.isMasterClient && !this.CreatedStartingItems && PLServer.Instance != null)
		{
			this.CreatedStartingItems = true;
			PLServer instance = PLServer.Instance;
			int pawnInvItemIDCounter;
			// Post-increment: UpdateItem gets the counter's old value and the server counter moves
			// on by one, so a counter of 7 gives ID 7 and leaves 8.
			instance.PawnInvItemIDCounter = (pawnInvItemIDCounter = instance.PawnInvItemIDCounter) + 1;
			this.UpdateItem(pawnInvItemIDCounter, 0, 0, 0, 0);
		}
		// With no camera system, no item is set up, updated or switched this frame.
		if (PLCameraSystem.Instance == null)
		{
			return;
		}
		// An item that is not set up yet gets Setup once the pawn is known. From then on it gets
		// OnUpdate each frame, plus either OnActive or OnInActive.
		foreach (PLPawnItem plpawnItem in this.AllItems)
		{
			if (plpawnItem != null)
			{
				if (plpawnItem.IsSetup)
				{
					plpawnItem.OnUpdate();
					if (plpawnItem == this.ActiveItem)
					{
						plpawnItem.OnActive();
					}
					else
					{
						plpawnItem.OnInActive();
					}
				}
				else if (this.MyPawn != null)
				{
					plpawnItem.Setup(this.MyPawn, this);
				}
			}
		}
		if (this.MyPawn != null)
		{
			// When nothing is held, the first item in AllItems becomes active. The master also
			// records its slot number.
			if (this.ActiveItem == null && this.AllItems.Count > 0 && this.MyPlayer != null && this.MyPlayer.GetPlayerID() != -1)
			{
				foreach (PLPawnItem plpawnItem2 in this.AllItems)
				{
					this.ActiveItem = plpawnItem2;
					if (PhotonNetwork.isMasterClient)
					{
						this.ActiveItemEquipID = this.ActiveItem.EquipID;
					}
					break;
				}
			}
			// Item keys are read only for the local pawn while the camera is in the "LocalPawn"
			// mode.
			bool flag = PLNetworkManager.Instance != null && this.MyPawn == PLNetworkManager.Instance.MyLocalPawn && PLCameraSystem.Instance != null && PLCameraSystem.Instance.CurrentCameraMode != null && PLCameraSystem.Instance.CurrentCameraMode.GetModeString() == "LocalPawn";
			bool flag2 = false;
			if (flag)
			{
				// Keys item1 to item6 map to slots 0 to 5. If several are released in the same
				// frame, the last one checked wins, and flag2 records that the player caused the
				// change.
				if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.item1))
				{
					this.ActiveItemEquipID = 0;
					flag2 = true;
				}
				if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.item2))
				{
					this.ActiveItemEquipID = 1;
					flag2 = true;
				}
				if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.item3))
				{
					this.ActiveItemEquipID = 2;
					flag2 = true;
				}
				if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.item4))
				{
					this.ActiveItemEquipID = 3;
					flag2 = true;
				}
				if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.item5))
				{
					this.ActiveItemEquipID = 4;
					flag2 = true;
				}
				if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.item6))
				{
					this.ActiveItemEquipID = 5;
					flag2 = true;
				}
			}
			// On the master, a bot's utility choice overrides any slot chosen above.
			if (PhotonNetwork.isMasterClient && this.MyPlayer.IsBot)
			{
				this.ActiveItemEquipID = this.GetAIActiveItemEquipID();
			}
			// Holds the slot of the item held before validation, so the code below can tell
			// whether the selection changed.
			int num = 0;
			if (this.ActiveItem != null)
			{
				num = this.ActiveItem.EquipID;
			}
			// The master drops a held item that is gone, unslotted (-1) or no longer equippable,
			// and falls back to slot 0.
			if (PhotonNetwork.isMasterClient && this.ActiveItem != null && (!this.AllItems.Contains(this.ActiveItem) || this.ActiveItem.EquipID == -1 || !this.ActiveItem.CanBeEquipped))
			{
				this.ActiveItem = null;
				this.ActiveItemEquipID = 0;
			}
			// Finds the item in the new slot. If no item is there, ActiveItem is left as it was. A
			// non-master client sends the change only when it came from a key press this frame.
			if (num != this.ActiveItemEquipID)
			{
				foreach (PLPawnItem plpawnItem3 in this.AllItems)
				{
					if (plpawnItem3 != null && plpawnItem3.EquipID == this.ActiveItemEquipID)
					{
						this.ActiveItem = plpawnItem3;
						if (!PhotonNetwork.isMasterClient && flag2)
						{
							PLServer.Instance.QueueRPC("PlayerChangeActivePawnItem", PhotonTargets.MasterClient, new object[]
							{
								this.MyPlayer.GetPlayerID(),
								this.ActiveItemEquipID
							});
							break;
						}
						break;
					}
				}
			}
			if (this.ActiveItem != null)
			{
				this.MyPawn.IsAimingGun = this.ActiveItem.IsAiming();
				return;
			}
		}
		else if (PLNetworkManager.Instance.CurrentGame != null)
		{
			// With no pawn yet, looks for the pawn owned by this player and clears every item's
			// setup state so the items are set up again against that pawn.
			foreach (PLPawn plpawn in PLGameStatic.Instance.AllPawns)
			{
				if (plpawn != null && plpawn.MyPlayer == this.MyPlayer)
				{
					this.MyPawn = plpawn;
					this.ResetPawnItemSetup();
					break;
				}
			}
		}
	}

	public override void Clear()
	{
		base.Clear();
		this.ActiveItem = null;
		this.ActiveItemEquipID = 1;
	}

	/// <summary>
	/// Returns the first item in AllItems whose slot matches, or null if none does.
	/// </summary>
	public PLPawnItem GetItemAtEquipID(int inEquipID)
	{
		foreach (PLPawnItem plpawnItem in this.AllItems)
		{
			if (plpawnItem != null && plpawnItem.EquipID == inEquipID)
			{
				return plpawnItem;
			}
		}
		return null;
	}

	/// <summary>
	/// Makes Update call Setup again on every item in the next frame that has a pawn.
	/// </summary>
	public void ResetPawnItemSetup()
	{
		foreach (PLPawnItem plpawnItem in this.AllItems)
		{
			plpawnItem.IsSetup = false;
		}
	}

	/// <summary>
	/// Any controller that is not a bot controller yields slot 0.
	/// </summary>
	private int GetAIActiveItemEquipID()
	{
		PLBotController plbotController = this.MyPawn.MyController as PLBotController;
		if (plbotController != null)
		{
			return this.DetermineActiveItemEquipID_WithUtility(plbotController.AI_ItemUtilityRequest);
		}
		return 0;
	}

	/// <summary>
	/// Among equippable, slotted items whose main or alternate utility matches, picks the one with
	/// the highest scaled market price. Prices 120 and 300 choose the 300 item's slot. A tie keeps
	/// the earlier item. E_NONE or no match gives slot 0.
	/// </summary>
	private int DetermineActiveItemEquipID_WithUtility(EItemUtilityType utility)
	{
		if (utility == EItemUtilityType.E_NONE)
		{
			return 0;
		}
		PLPawnItem plpawnItem = null;
		// Starts at -1 so that an item priced 0 can still be chosen.
		int num = -1;
		foreach (PLPawnItem plpawnItem2 in this.AllItems)
		{
			if (plpawnItem2 != null && plpawnItem2.CanBeEquipped && plpawnItem2.EquipID != -1 && (plpawnItem2.MyUtilityType == utility || plpawnItem2.MyAltUtilityType == utility))
			{
				int scaledMarketPrice = plpawnItem2.GetScaledMarketPrice(true);
				if (scaledMarketPrice > num)
				{
					num = scaledMarketPrice;
					plpawnItem = plpawnItem2;
				}
			}
		}
		if (plpawnItem != null)
		{
			return plpawnItem.EquipID;
		}
		return 0;
	}

	/// <summary>
	/// The setter acts only on a real change: it plays the equip sound for the local player's pawn
	/// and stamps LastActiveItemChangeTime.
	/// </summary>
	public int ActiveItemEquipID
	{
		get
		{
			return this.m_ActiveItemEquipID;
		}
		set
		{
			if (this.m_ActiveItemEquipID != value)
			{
				if (PLNetworkManager.Instance != null && this.MyPlayer == PLNetworkManager.Instance.LocalPlayer && this.MyPawn != null)
				{
					PLMusic.PostEvent("play_player_item_equip", this.MyPawn.gameObject);
				}
				this.LastActiveItemChangeTime = Time.time;
				this.m_ActiveItemEquipID = value;
			}
		}
	}

	/// <summary>
	/// Moves the item to slot equipmentID and gives its old slot to the current occupant. If A is
	/// in slot 2 and B in slot 0, moving A to 0 puts B in 2. A hands item never moves, and if the
	/// target slot holds a hands item, nothing changes.
	/// </summary>
	[PunRPC]
	public void ServerEquip(int itemNetID, int equipmentID)
	{
		PLPawnItem itemAtNetID = base.GetItemAtNetID(itemNetID);
		if (itemAtNetID != null && itemAtNetID.CanBeEquipped)
		{
			bool flag = itemAtNetID.PawnItemType == EPawnItemType.E_HANDS;
			if (equipmentID != -1 && !flag)
			{
				PLPawnItem itemAtEquipID = this.GetItemAtEquipID(equipmentID);
				if (itemAtEquipID != null)
				{
					if (itemAtEquipID.PawnItemType != EPawnItemType.E_HANDS)
					{
						itemAtEquipID.EquipID = itemAtNetID.EquipID;
					}
					else
					{
						flag = true;
					}
				}
			}
			if (!flag)
			{
				itemAtNetID.EquipID = equipmentID;
			}
		}
	}

	public PLPlayer MyPlayer;

	/// <summary>
	/// Found by matching pawn owner in Update when not yet set.
	/// </summary>
	private PLPawn MyPawn;

	public PLPawnItem ActiveItem;

	private int m_ActiveItemEquipID;

	/// <summary>
	/// Set once by the master on its first Update so the starting item is created a single time.
	/// </summary>
	private bool CreatedStartingItems;

	public float LastActiveItemChangeTime;
}
