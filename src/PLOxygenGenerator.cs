/*
 * Defines oxygen generators, whose level-scaled refill rate is added to the ship's oxygen refill
 * total.
 */
using UnityEngine;

public partial class PLOxygenGenerator : PLShipComponent
{
	/// <summary>
	/// The refill rate adds 1% oxygen per second per point at full life-support health.
	/// </summary>
	public PLOxygenGenerator(EO2GeneratorType inType = EO2GeneratorType.E_O2_NORMAL, int inLevel = 0)
	{
		base.ActualSlotType = ESlotType.E_COMP_O2;
		base.SubType = (int)inType;
		base.Level = inLevel;
		// Only the large type gets rate 4; every other subtype, including unknown hashed ones,
		// falls back to rate 2.
		if (inType == EO2GeneratorType.E_O2_LARGE)
		{
			this.Name = "Large O2 Generator";
			this.Desc = "Refills the ship's oxygen twice as fast.";
			this.m_RefillRate = 4f;
			this.m_MarketPrice = 3000;
		}
		else
		{
			this.Name = "O2 Generator";
			this.Desc = "Refills the ship's oxygen.";
			this.m_RefillRate = 2f;
			this.m_MarketPrice = 1500;
		}
	}

	public override void AddStats(PLShipStats inStats)
	{
		inStats.OxygenRefillRate += this.RefillRate * base.LevelMultiplier(0.5f, 1f);
	}

	public override string GetStatLineLeft()
	{
		return "Refill Rate";
	}

	public override string GetStatLineRight()
	{
		// Rounds to a whole number, so fractional scaled rates display rounded.
		return (this.m_RefillRate * base.LevelMultiplier(0.5f, 1f)).ToString("0");
	}

	public float RefillRate
	{
		get
		{
			return this.m_RefillRate;
		}
		set
		{
			this.m_RefillRate = value;
		}
	}

	public static PLShipComponent CreateO2GeneratorFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		return new PLOxygenGenerator((EO2GeneratorType)inSubType, inLevel);
	}

	private float m_RefillRate;
}
