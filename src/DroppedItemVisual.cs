/*
 * Links a dropped item's data to its scene object and reports the item's name through a pawn item
 * built from the stored hash.
 */
using UnityEngine;

public class DroppedItemVisual
{
	public string GetPawnItemName()
	{
		// Built once on first call and cached, so later changes to DroppedItem's hash do not
		// change the returned name.
		bool flag = this.internalItem == null;
		if (flag)
		{
			this.internalItem = PLPawnItem.CreatePawnItemFromHash((int)this.DroppedItem.ItemHash);
		}
		return this.internalItem.GetItemName();
	}

	public PLPlayerDroppedItem DroppedItem;

	public GameObject Visual;

	public int LastExistActivationFrame;

	public int LastDisplayActivationFrame;

	private PLPawnItem internalItem;
}
