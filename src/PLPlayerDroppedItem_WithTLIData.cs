/*
 * Extends the dropped-item record with a sub-hub ID and an interior ID.
 */
using UnityEngine;

public class PLPlayerDroppedItem_WithTLIData : PLPlayerDroppedItem
{
	public int SubHubID;

	public int InteriorID;

	public PLPlayerDroppedItem_WithTLIData(uint hash, Vector3 pos, int itemID, int subhubID, int interiorID) : base(hash, pos, itemID)
	{
		this.SubHubID = subhubID;
		this.InteriorID = interiorID;
	}
}
