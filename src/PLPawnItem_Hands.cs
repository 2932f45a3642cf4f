public class PLPawnItem_Hands : PLPawnItem
{
	public PLPawnItem_Hands()
	{
		// Held in the hands: it takes an item slot (ServerEquip) and can be the active item.
		CanBeEquipped = true;
	}

	public override string GetItemName()
	{
		return "Руки";
	}

	/// <summary>
	/// Zero weight means no item animation layer is applied.
	/// </summary>
	public override float GetItemLayerTargetWeight()
	{
		return 0f;
	}
}
