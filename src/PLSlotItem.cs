/*
 * Holds a ware's place in an inventory as plain get/set properties: slot type, slot, owning
 * inventory and whether it can be dragged. Init records only the inventory. OnReSort does nothing
 * here and is there for subclasses to override.
 */
using UnityEngine;

public class PLSlotItem : PLWare
{
	protected ESlotType m_SlotType;

	private PLSlot m_Slot;

	private PLInventory m_Inventory;

	private bool m_IsDraggingEnabled;

	public PLInventory Inventory
	{
		get
		{
			return m_Inventory;
		}
		set
		{
			m_Inventory = value;
		}
	}

	public ESlotType ActualSlotType
	{
		get
		{
			return m_SlotType;
		}
		set
		{
			m_SlotType = value;
		}
	}

	public PLSlot Slot
	{
		get
		{
			return m_Slot;
		}
		set
		{
			m_Slot = value;
		}
	}

	public bool IsDraggingEnabled
	{
		get
		{
			return m_IsDraggingEnabled;
		}
		set
		{
			m_IsDraggingEnabled = value;
		}
	}

	public virtual void OnReSort()
	{
	}

	public virtual void Init(PLInventory inInventory)
	{
		m_Inventory = inInventory;
	}
}
