/*
 * Defines nuclear devices. The constructor fixes blast damage, range, fuel burn, turn rate and
 * price for each subtype, and marks only the megaton as experimental. The stat lines scale damage,
 * range and turn rate by level, but show fuel burn raw. AddStats raises the ship's RA signature
 * for merely carrying a device, and far more once a launch is under way.
 */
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
		switch (inType)
		{
		case ENuclearDeviceType.WD_LARGE:
			this.Name = "W.D. Large Nuclear Device";
			this.Desc = "A large guided nuke with a wide blast.";
			this.m_MaxDamage = 5000f;
			this.m_Range = 2200f;
			this.m_FuelBurnRate = 12f;
			this.m_TurnRate = 0.35f;
			this.m_MarketPrice = 9000;
			break;
		case ENuclearDeviceType.CU_ENFORCER:
			this.Name = "C.U. Enforcer";
			this.Desc = "A nimble Colonial Union nuke.";
			this.m_MaxDamage = 4000f;
			this.m_Range = 1800f;
			this.m_FuelBurnRate = 8f;
			this.m_TurnRate = 0.6f;
			this.m_MarketPrice = 8000;
			break;
		case ENuclearDeviceType.CU_PEACEKEEPER:
			this.Name = "C.U. Peacekeeper";
			this.Desc = "A heavy Colonial Union nuke.";
			this.m_MaxDamage = 6000f;
			this.m_Range = 2500f;
			this.m_FuelBurnRate = 10f;
			this.m_TurnRate = 0.45f;
			this.m_MarketPrice = 12000;
			break;
		case ENuclearDeviceType.EXP_MEGATON:
			this.Name = "Experimental Megaton";
			this.Desc = "An experimental nuke with an enormous blast that burns its fuel quickly.";
			this.m_MaxDamage = 9000f;
			this.m_Range = 3500f;
			this.m_FuelBurnRate = 14f;
			this.m_TurnRate = 0.3f;
			this.m_MarketPrice = 18000;
			this.Experimental = true;
			break;
		default:
			this.Name = "W.D. Small Nuclear Device";
			this.Desc = "A small guided nuke.";
			this.m_MaxDamage = 3000f;
			this.m_Range = 1500f;
			this.m_FuelBurnRate = 10f;
			this.m_TurnRate = 0.5f;
			this.m_MarketPrice = 6000;
			break;
		}
	}

	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand plrand = new PLRand(inSeed);
		// Only subtypes 0 to 2 can roll. The level factor is 3 rather than 2.7, so with rarity 1 a
		// roll of 0.9 gives 2.7, which is level 3.
		return new PLNuclearDevice((ENuclearDeviceType)(plrand.Next() % 3), Mathf.RoundToInt(Mathf.Pow((float)plrand.NextDouble(), inRarity) * 3f));
	}

	public static PLShipComponent CreateNuclearDeviceFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		// Any subtype without a case, including out-of-range values, becomes the small W.D.
		// device.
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
		// Example: the small device at base stats reads 3000, 1500, 10.0 and 50 before level
		// multipliers. Fuel burn keeps one decimal and ignores level.
		return (this.MaxDamage * base.LevelMultiplier(0.15f, 1f)).ToString("0") + str + (this.Range * base.LevelMultiplier(0.2f, 1f)).ToString("0") + "\n" + this.m_FuelBurnRate.ToString("0.0") + "\n" + (turnRate * 100f * base.LevelMultiplier(0.2f, 1f)).ToString("0");
	}

	public override void AddStats(PLShipStats inStats)
	{
		// Every carried device adds 1 RA signature. From launch stage 2 on it adds 20 more, 21 in
		// all.
		inStats.RASignature += 1f;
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
