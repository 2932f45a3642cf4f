/*
 * Ship component inventory: components are filed under their own slot type, and callers can set
 * per-slot and global item limits on the slot that ForceGetSlot returns for a type.
 */
using UnityEngine;

public class PLShipInventory : PLInventory
{
	public bool AddComponent(PLShipComponent inComponent)
	{
		return base.AddItem(inComponent, inComponent.SlotType);
	}

	public void SetSlotLimit(ESlotType inType, int inMaxItems)
	{
		PLSlot plslot = base.ForceGetSlot(inType);
		plslot.MaxItems = inMaxItems;
	}

	public void SetGlobalSlotLimit(ESlotType inType, int inMaxItems)
	{
		PLSlot plslot = base.ForceGetSlot(inType);
		plslot.GlobalMaxItems = inMaxItems;
	}
}
