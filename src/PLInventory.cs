/*
 * Stores inventory items by slot type, with one PLSlot per type created on demand. Every item is
 * also kept in the flat AllSlotItems list. Adding goes through INTERNAL_AddItem, which finds or
 * creates the slot, adds the item, sets the item's Slot and appends it to the list. RemoveItem
 * undoes both.
 */
using System.Collections.Generic;

public class PLInventory
{
	private Dictionary<ESlotType, PLSlot> m_TypeToItems = new Dictionary<ESlotType, PLSlot>();

	private List<PLSlotItem> m_AllSlotItems = new List<PLSlotItem>();

	/// <summary>
	/// Returns null for a type that has never had a slot.
	/// </summary>
	public PLSlot GetSlot(ESlotType inType)
	{
		if (this.m_TypeToItems.ContainsKey(inType))
		{
			return this.m_TypeToItems[inType];
		}
		return null;
	}

	/// <summary>
	/// Returns the dictionary's live value collection, so it reflects later slot creation.
	/// </summary>
	public IEnumerable<PLSlot> GetAllSlots()
	{
		return this.m_TypeToItems.Values;
	}

	/// <summary>
	/// Adds before removes in each slot; both items must already have slots, and their Slot fields
	/// are exchanged.
	/// </summary>
	public void Swap(PLSlotItem a, PLSlotItem b)
	{
		if (a != null && b != null)
		{
			// Swap leaves AllSlotItems untouched, since both items stay in this inventory.
			PLSlot slot = a.Slot;
			PLSlot slot2 = b.Slot;
			slot2.Add(a);
			slot2.Remove(b);
			slot.Add(b);
			slot.Remove(a);
			a.Slot = slot2;
			b.Slot = slot;
		}
	}

	protected PLSlot ForceGetSlot(ESlotType inType)
	{
		PLSlot plslot = this.GetSlot(inType);
		if (plslot == null)
		{
			plslot = new PLSlot();
			plslot.Type = inType;
			this.m_TypeToItems[inType] = plslot;
		}
		return plslot;
	}

	protected bool AddItem(PLSlotItem inItem, ESlotType inSlotType)
	{
		PLSlot plslot = this.ForceGetSlot(inSlotType);
		this.INTERNAL_AddItem(inItem, inSlotType);
		return true;
	}

	/// <summary>
	/// Has the same effect as AddItem, because INTERNAL_AddItem creates a missing slot itself.
	/// </summary>
	protected bool StrongAddItem(PLSlotItem inItem, ESlotType inSlotType)
	{
		this.INTERNAL_AddItem(inItem, inSlotType);
		return true;
	}

	protected void RemoveItem(PLSlotItem inItem)
	{
		PLSlot slot = inItem.Slot;
		if (slot != null)
		{
			slot.Remove(inItem);
		}
		// The item leaves the flat list even when it has no slot. An item added twice is listed
		// twice, and each call removes one copy.
		this.AllSlotItems.Remove(inItem);
	}

	private void INTERNAL_AddItem(PLSlotItem inItem, ESlotType inSlotType)
	{
		PLSlot plslot = this.ForceGetSlot(inSlotType);
		plslot.Add(inItem);
		inItem.Slot = plslot;
		this.AllSlotItems.Add(inItem);
	}

	public List<PLSlotItem> AllSlotItems
	{
		get
		{
			return this.m_AllSlotItems;
		}
		set
		{
			this.m_AllSlotItems = value;
		}
	}
}
