public partial class PLDistressSignal : PLShipComponent
{
	public int DistressBeepIndex;

	public override string GetShortDesc()
	{
		// A fixed label is returned for every signal type.
		return "DISTRESS SIGNAL";
	}

	public static PLShipComponent CreateDistressSignalFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		return new PLDistressSignal((EDistressSignalType)inSubType, inLevel);
	}
}
