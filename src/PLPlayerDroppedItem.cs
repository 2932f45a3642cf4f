/*
 * Holds a dropped item's hash, world position and ID, all set by the constructor.
 */
using UnityEngine;

public class PLPlayerDroppedItem
{
	public uint ItemHash;

	public Vector3 Position;

	public int DroppedItemID;

	public PLPlayerDroppedItem(uint hash, Vector3 pos, int itemID)
	{
		this.ItemHash = hash;
		this.Position = pos;
		this.DroppedItemID = itemID;
	}
}
