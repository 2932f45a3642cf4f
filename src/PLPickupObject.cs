/*
 * Follows the same pickup pattern as the ship-component pickup, but for pawn items. Update mirrors
 * PickedUp into PickupObjectPersistantData and toggles VisibleObject, while GetItemName creates a
 * PLPawnItem from the type fields on first use and caches it.
 */
using UnityEngine;

public class PLPickupObject : MonoBehaviour
{
	public PLInterior MyInterior;

	public PLPersistantEncounterInstance MyPEI;

	public EPawnItemType ItemType;

	public int SubItemType;

	public int ItemLevel;

	public GameObject VisibleObject;

	public Collider Collider;

	public float PercentChanceToAppear = 1f;

	public bool PickedUp
	{
		get
		{
			return this.m_PickedUp;
		}
		set
		{
			this.m_PickedUp = value;
		}
	}

	public int PickupID
	{
		get
		{
			return this.m_PickupID;
		}
		set
		{
			this.m_PickupID = value;
		}
	}

	private void Update()
	{
		if (this.MyPEI != null && this.PickupID != -1)
		{
			this.MyPEI.MyPersistantData.PickupObjectPersistantData[this.PickupID] = this.PickedUp;
		}
		// Unlike the ship-component pickup, this one tolerates a missing VisibleObject.
		if (this.VisibleObject != null)
		{
			if (this.m_PickedUp)
			{
				if (this.VisibleObject.activeSelf)
				{
					this.VisibleObject.SetActive(false);
				}
			}
			else if (!this.VisibleObject.activeSelf)
			{
				this.VisibleObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Clearing the cache makes the next GetItemName rebuild the item from the current ItemType,
	/// SubItemType and ItemLevel.
	/// </summary>
	public void ResetInternalItem()
	{
		this.m_InternalPawnItem = null;
	}

	public string GetItemName()
	{
		if (this.m_InternalPawnItem == null)
		{
			this.m_InternalPawnItem = PLPawnItem.CreateFromInfo(this.ItemType, this.SubItemType, this.ItemLevel);
		}
		if (this.m_InternalPawnItem != null)
		{
			return this.m_InternalPawnItem.GetItemName();
		}
		// Reached when CreateFromInfo yields null, so callers get an empty name instead of an
		// exception.
		return string.Empty;
	}

	private bool m_PickedUp;

	private PLPawnItem m_InternalPawnItem;

	private int m_PickupID = -1;
}
