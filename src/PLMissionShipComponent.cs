using System;
using UnityEngine;

public partial class PLMissionShipComponent : PLShipComponent
{
	/// <summary>
	/// Subtypes 0 to 2 are mission cargo, which has no sale value; 3 and up are contraband (as the
	/// contraband test command adds them), which contraband dealers trade.
	/// </summary>
	public PLMissionShipComponent(int inSubType, int inLevel)
	{
		base.ActualSlotType = ESlotType.E_COMP_MISSION_COMPONENT;
		base.SubType = inSubType;
		base.Level = inLevel;
		if (inSubType >= 3)
		{
			base.Name = "Contraband";
			base.Desc = "Goods the Colonial Union does not allow. Keep them away from inspections.";
			base.Contraband = true;
			this.m_MarketPrice = 1500;
		}
		else
		{
			base.Name = "Mission Cargo";
			base.Desc = "Cargo needed for a mission.";
		}
	}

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
