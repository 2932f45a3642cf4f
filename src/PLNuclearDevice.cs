using System;
using UnityEngine;

public partial class PLNuclearDevice : PLShipComponent
{
	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand plrand = new PLRand((long)inSeed);
		// The level range here is 0 to 3, using a factor of 3 instead of the 2.7 used by other
		// components.
		return new PLNuclearDevice((ENuclearDeviceType)(plrand.Next() % 3), Mathf.RoundToInt(Mathf.Pow((float)plrand.NextDouble(), inRarity) * 3f));
	}

	public static PLShipComponent CreateNuclearDeviceFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		return new PLNuclearDevice((ENuclearDeviceType)inSubType, inLevel);
	}

	public float MaxDamage
	{
		get
		{
			return this.m_MaxDamage;
		}
		set
		{
			this.m_MaxDamage = value;
		}
	}

	public float Range
	{
		get
		{
			return this.m_Range;
		}
		set
		{
			this.m_Range = value;
		}
	}

	public float FuelBurnRate
	{
		get
		{
			return this.m_FuelBurnRate;
		}
		set
		{
			this.m_FuelBurnRate = value;
		}
	}

	public float TurnRate
	{
		get
		{
			return this.m_TurnRate;
		}
		set
		{
			this.m_TurnRate = value;
		}
	}

	public override string GetStatLineLeft()
	{
		return "Max Damage\nDamage Range\nFuel Burn Rate\nTurn Speed";
	}

	public override string GetStatLineRight()
	{
		string str = "\n";
		float turnRate = this.TurnRate;
		// Fuel burn rate is shown unscaled by level, with one decimal place. Turn rate is shown
		// multiplied by 100.
		return (this.MaxDamage * base.LevelMultiplier(0.15f, 1f)).ToString("0") + str + (this.Range * base.LevelMultiplier(0.2f, 1f)).ToString("0") + "\n" + this.m_FuelBurnRate.ToString("0.0") + "\n" + (turnRate * 100f * base.LevelMultiplier(0.2f, 1f)).ToString("0");
	}

	public override void AddStats(PLShipStats inStats)
	{
		inStats.RASignature += 1f;
		// The device always adds 1 to the RA signature. Once the launch stage reaches 2, it adds
		// another 20, for a total of 21.
		if (inStats.Ship.NuclearLaunchStage >= 2)
		{
			inStats.RASignature += 20f;
		}
	}

	protected float m_MaxDamage;

	protected float m_Range;

	protected float m_FuelBurnRate;

	protected float m_TurnRate;
}
