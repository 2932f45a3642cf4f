using System;
using UnityEngine;

public partial class PLNuclearDevice : PLShipComponent
{
	/// <summary>
	/// Per type: blast damage, blast range, fuel burn rate (100 burns one unit of fuel a second),
	/// turn rate (shown ×100) and price. The megaton is experimental. Unnamed subtypes get the
	/// small W.D. device's stats.
	/// </summary>
	public PLNuclearDevice(ENuclearDeviceType inType, int inLevel = 0)
	{
		base.ActualSlotType = ESlotType.E_COMP_NUCLEARDEVICE;
		base.SubType = (int)inType;
		base.Level = inLevel;
		void Set(string name, string desc, float maxDamage, float range, float fuelBurnRate, float turnRate, int price)
		{
			this.Name = name;
			this.Desc = desc;
			this.m_MaxDamage = maxDamage;
			this.m_Range = range;
			this.m_FuelBurnRate = fuelBurnRate;
			this.m_TurnRate = turnRate;
			this.m_MarketPrice = price;
		}
		switch (inType)
		{
		case ENuclearDeviceType.WD_LARGE:
			Set("W.D. Large Nuclear Device", "A large guided nuke with a wide blast.", 5000f, 2200f, 12f, 0.35f, 9000);
			break;
		case ENuclearDeviceType.CU_ENFORCER:
			Set("C.U. Enforcer", "A nimble Colonial Union nuke.", 4000f, 1800f, 8f, 0.6f, 8000);
			break;
		case ENuclearDeviceType.CU_PEACEKEEPER:
			Set("C.U. Peacekeeper", "A heavy Colonial Union nuke.", 6000f, 2500f, 10f, 0.45f, 12000);
			break;
		case ENuclearDeviceType.EXP_MEGATON:
			Set("Experimental Megaton", "An experimental nuke with an enormous blast that burns its fuel quickly.", 9000f, 3500f, 14f, 0.3f, 18000);
			this.Experimental = true;
			break;
		default:
			Set("W.D. Small Nuclear Device", "A small guided nuke.", 3000f, 1500f, 10f, 0.5f, 6000);
			break;
		}
	}

	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand plrand = new PLRand(inSeed);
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
