public partial class PLDistressSignal : PLShipComponent
{
	public int DistressBeepIndex;

	/// <summary>
	/// The signal type decides which ships answer the call (PLShipInfoBase).
	/// </summary>
	public PLDistressSignal(EDistressSignalType inType, int inLevel = 0)
	{
		this.ActualSlotType = ESlotType.E_COMP_DISTRESS_SIGNAL;
		this.SubType = (int)inType;
		this.Level = inLevel;
		// Values not listed, including any unknown value, become the Union signal.
		switch (inType)
		{
		case EDistressSignalType.WD:
			this.Name = "W.D. Distress Signal";
			this.Desc = "A W.D. distress call. May draw W.D. drones.";
			break;
		case EDistressSignalType.CIVILIAN:
			this.Name = "Civilian Distress Signal";
			this.Desc = "A civilian distress call. May draw civilian ships, and sometimes W.D. drones.";
			break;
		case EDistressSignalType.PIRATE:
			this.Name = "Pirate Distress Signal";
			this.Desc = "A false distress call. May lure W.D. drones and civilian ships.";
			break;
		default:
			this.Name = "Union Distress Signal";
			this.Desc = "A Colonial Union distress call.";
			break;
		}
		// Every signal type sells for 500.
		this.m_MarketPrice = 500;
	}

	/// <summary>
	/// Same short label for every signal type.
	/// </summary>
	public override string GetShortDesc()
	{
		return "DISTRESS SIGNAL";
	}

	public static PLShipComponent CreateDistressSignalFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		// Subtype data is not used; type and level fully rebuild the component.
		return new PLDistressSignal((EDistressSignalType)inSubType, inLevel);
	}
}
