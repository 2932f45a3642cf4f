using System;
using UnityEngine;

public partial class PLMissionShipComponent : PLShipComponent
{
	public static PLShipComponent CreateMissionComponentFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		return new PLMissionShipComponent(inSubType, inLevel);
	}

	public override string GetShortDesc()
	{
		// The label is uppercased at runtime, and contraband takes priority over the mission
		// label.
		if (base.Contraband)
		{
			return "Контрабанда".ToUpper();
		}
		return "Предмет миссии".ToUpper();
	}
}
