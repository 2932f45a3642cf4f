public class PLPawnItem_Hands : PLPawnItem
{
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
