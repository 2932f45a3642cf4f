/*
 * Mission objective that is met when the team-0 crew holds enough items of one pawn item type and
 * subtype. Each player's own inventory is counted together with the class locker for that player's
 * class. CheckIfCompleted recounts across all players on every call, and the objective also counts
 * as done while its mission is. On mission completion the master client walks the same containers
 * and collects up to AmountNeeded matching item NetIDs. It then sends a RemoveItemByNetID RPC to
 * all clients for each one.
 */
using System;
using System.Collections.Generic;

public class PLMissionObjective_PickupItem : PLMissionObjective
{
	private EPawnItemType ItemTypeToPickup;

	private int SubItemType;

	/// <summary>
	/// The objective names the item as a level-0 item of that type and subtype would name itself.
	/// </summary>
	public PLMissionObjective_PickupItem(EPawnItemType inItemType, int inSubItemType, int inAmountNeeded)
	{
		this.ItemTypeToPickup = inItemType;
		this.SubItemType = inSubItemType;
		this.AmountNeeded = inAmountNeeded;
		this.m_ObjectiveText = "Collect " + PLPawnItem.CreateFromInfo(inItemType, inSubItemType, 0).GetItemName();
	}

	public override void OnMissionCompleted()
	{
		base.OnMissionCompleted();
		if (PhotonNetwork.isMasterClient)
		{
			// removedCount is shared by every player in the loop, so the AmountNeeded cap applies
			// to the whole crew, not to each player.
			int removedCount = 0;
			using (List<PLPlayer>.Enumerator playerEnumerator = PLServer.Instance.AllPlayers.GetEnumerator())
			{
				while (playerEnumerator.MoveNext())
				{
					PLPlayer player = playerEnumerator.Current;
					if (player != null && player.TeamID == 0)
					{
						// IDs are collected per player and removed only after both lists have been
						// enumerated, so neither AllItems list changes while it is being iterated.
						List<int> inventoryNetIDs = new List<int>();
						List<int> lockerNetIDs = new List<int>();
						// A class ID outside ClassInfos, such as -1, skips the locker, and only
						// the player's inventory is searched.
						if (player.GetClassID() >= 0 && player.GetClassID() < PLServer.Instance.ClassInfos.Count)
						{
							using (List<PLPawnItem>.Enumerator lockerEnumerator = PLServer.Instance.ClassInfos[player.GetClassID()].ClassLockerInventory.AllItems.GetEnumerator())
							{
								while (lockerEnumerator.MoveNext())
								{
									PLPawnItem lockerItem = lockerEnumerator.Current;
									// Locker items are taken before the player's own inventory.
									// For example, with AmountNeeded 2, one locker match and two
									// inventory matches, the locker item and the first inventory
									// item are removed.
									if (removedCount < this.AmountNeeded && lockerItem != null && lockerItem.PawnItemType == this.ItemTypeToPickup)
									{
										if (lockerItem.SubType == this.SubItemType)
										{
											lockerNetIDs.Add(lockerItem.NetID);
											removedCount++;
										}
									}
								}
							}
						}
						using (List<PLPawnItem>.Enumerator inventoryEnumerator = player.MyInventory.AllItems.GetEnumerator())
						{
							while (inventoryEnumerator.MoveNext())
							{
								PLPawnItem inventoryItem = inventoryEnumerator.Current;
								if (removedCount < this.AmountNeeded && inventoryItem != null && inventoryItem.PawnItemType == this.ItemTypeToPickup && inventoryItem.SubType == this.SubItemType)
								{
									inventoryNetIDs.Add(inventoryItem.NetID);
									removedCount++;
								}
							}
						}
						using (List<int>.Enumerator inventoryIDEnumerator = inventoryNetIDs.GetEnumerator())
						{
							while (inventoryIDEnumerator.MoveNext())
							{
								int inventoryNetID = inventoryIDEnumerator.Current;
								// The RPC goes to PhotonTargets.All, so every client removes the
								// same item by its NetID.
								player.MyInventory.photonView.RPC("RemoveItemByNetID", PhotonTargets.All, new object[]
								{
									inventoryNetID
								});
							}
						}
						using (List<int>.Enumerator lockerIDEnumerator = lockerNetIDs.GetEnumerator())
						{
							while (lockerIDEnumerator.MoveNext())
							{
								int lockerNetID = lockerIDEnumerator.Current;
								PLServer.Instance.ClassInfos[player.GetClassID()].ClassLockerInventory.photonView.RPC("RemoveItemByNetID", PhotonTargets.All, new object[]
								{
									lockerNetID
								});
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns 0 when there is no PLServer instance.
	/// </summary>
	private int GetNumItemsCurrent()
	{
		int count = 0;
		if (PLServer.Instance != null)
		{
			using (List<PLPlayer>.Enumerator playerEnumerator = PLServer.Instance.AllPlayers.GetEnumerator())
			{
				while (playerEnumerator.MoveNext())
				{
					PLPlayer player = playerEnumerator.Current;
					if (!(player == null) && player.TeamID == 0)
					{
						if (player.GetClassID() >= 0 && player.GetClassID() < PLServer.Instance.ClassInfos.Count)
						{
							using (List<PLPawnItem>.Enumerator lockerEnumerator = PLServer.Instance.ClassInfos[player.GetClassID()].ClassLockerInventory.AllItems.GetEnumerator())
							{
								while (lockerEnumerator.MoveNext())
								{
									PLPawnItem lockerItem = lockerEnumerator.Current;
									if (lockerItem != null && lockerItem.PawnItemType == this.ItemTypeToPickup && lockerItem.SubType == this.SubItemType)
									{
										count++;
									}
								}
							}
						}
						using (List<PLPawnItem>.Enumerator inventoryEnumerator = player.MyInventory.AllItems.GetEnumerator())
						{
							while (inventoryEnumerator.MoveNext())
							{
								PLPawnItem inventoryItem = inventoryEnumerator.Current;
								if (inventoryItem != null && inventoryItem.PawnItemType == this.ItemTypeToPickup && inventoryItem.SubType == this.SubItemType)
								{
									count++;
								}
							}
						}
					}
				}
			}
		}
		return count;
	}

	public override void CheckIfCompleted()
	{
		base.CheckIfCompleted();
		this.AmountCompleted = this.GetNumItemsCurrent();
		// The MyMissionIsCompleted term keeps IsCompleted true while it is set, whatever the
		// recount gives. This matters once OnMissionCompleted has taken the items away.
		this.IsCompleted = (this.AmountCompleted >= this.AmountNeeded || this.MyMissionIsCompleted);
	}
}
