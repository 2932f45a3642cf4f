using UnityEngine;

public partial class PLOxygenGenerator : PLShipComponent
{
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
		// This must use the same 0.5 level multiplier as AddStats so that the displayed rate
		// matches the applied one.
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
