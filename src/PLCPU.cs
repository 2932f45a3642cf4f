/*
 * Defines a ship CPU component whose class, set at construction, selects its name, price, power
 * draw and one effect. Tick sets the power request for the classes that need power. AddStats and
 * FinalLateAddStats fold the class's effect into a PLShipStats, scaled by delivered power where
 * GetPowerPercentInput is used. WhenProgramIsRun applies the one-shot effects of the quantum
 * classes each time a warp drive program runs. The stat-line methods format the same formulas for
 * display, so a change to one should be mirrored in the other.
 */
using System;
using UnityEngine;

public partial class PLCPU : PLPoweredShipComponent
{
	/// <summary>
	/// Base computing power before the level multiplier: 1 by default, 3 for the shield coprocessor
	/// and 2 for cyber defense.
	/// </summary>
	private float m_Speed;

	private float m_Defense;

	/// <summary>
	/// Drives every switch in this class and can be read or written through CPUClass; SubType holds
	/// the same value as an int.
	/// </summary>
	private ECPUClass m_CPUClass;

	/// <summary>
	/// Speed is the computing power a class adds. Only the jump processor and the shield
	/// coprocessor draw power (Tick requests it for them); the other classes keep a max of 0, so
	/// GetPowerPercentInput reads 1 and their effect is always whole.
	/// </summary>
	public PLCPU(ECPUClass inClass, int inLevel = 0)
	{
		base.ActualSlotType = ESlotType.E_COMP_CPU;
		base.SubType = (int)inClass;
		base.Level = inLevel;
		m_CPUClass = inClass;
		m_Speed = 1f;
		// Default conduit for every class; only the shield coprocessor case below overrides it,
		// with 2.
		SysInstConduit = 3;
		switch (inClass)
		{
		case ECPUClass.E_CPUTYPE_JUMP_PROCESSOR:
			Name = "Jump Processor";
			Desc = "Speeds up the jump calculation of a warp charge. Draws power only while a warp charge is prepared.";
			m_MarketPrice = 2000;
			// The jump processor's power cap depends on level, so it is computed here and again in
			// every Tick: 4400 W times LevelMultiplier(0.5, 1).
			UpdateMaxPowerWattsForJP();
			break;
		case ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR:
			Name = "Shield Coprocessor";
			Desc = "Adds 10 shield integrity per point of computing power and boosts the shield charge rate while powered.";
			m_Speed = 3f;
			m_MaxPowerUsage_Watts = 2000f;
			m_MarketPrice = 2500;
			SysInstConduit = 2;
			break;
		case ECPUClass.E_CPUTYPE_CYBER_DEF:
			Name = "Cyber Defense Processor";
			Desc = "Raises the ship's cyber defense rating against viruses.";
			m_Speed = 2f;
			m_MarketPrice = 2000;
			break;
		case ECPUClass.E_CPUTYPE_QUANTUM_CHARGER:
			Name = "Quantum Charger";
			Desc = "Recharges the shields by a share of their maximum each time a program runs.";
			m_MarketPrice = 3500;
			break;
		case ECPUClass.E_CPUTYPE_HEAT_BACKUP:
			Name = "Heat Backup Processor";
			Desc = "Cuts reactor heat output by 10% while the hull is below 30%.";
			m_MarketPrice = 1500;
			break;
		case ECPUClass.E_CPUTYPE_WARPCHARGE_BACKUP:
			Name = "Warp Charge Backup Processor";
			Desc = "Raises the warp charge rate by 20% while the hull is below 30%.";
			m_MarketPrice = 1500;
			break;
		case ECPUClass.E_CPUTYPE_THRUST_BACKUP:
			Name = "Thrust Backup Processor";
			Desc = "Raises thrust by 10% while the hull is below 30%.";
			m_MarketPrice = 1500;
			break;
		case ECPUClass.E_CPUTYPE_TURRETCHARGE_BACKUP:
			Name = "Turret Charge Backup Processor";
			Desc = "Raises turret charge speed by 10% while the hull is below 30%.";
			m_MarketPrice = 1500;
			break;
		case ECPUClass.E_CPUTYPE_TARGETING:
			Name = "Targeting Processor";
			Desc = "Raises turret damage by 5%.";
			m_MarketPrice = 3000;
			break;
		case ECPUClass.E_CPUTYPE_QUANTUM_SYS_HEAL_ENG:
			Name = "Quantum Engineering Repair Processor";
			Desc = "Repairs the engineering system by 5 each time a program runs.";
			m_MarketPrice = 2500;
			break;
		case ECPUClass.E_CPUTYPE_QUANTUM_SYS_HEAL_WPN:
			Name = "Quantum Weapons Repair Processor";
			Desc = "Repairs the weapons system by 5 each time a program runs.";
			m_MarketPrice = 2500;
			break;
		case ECPUClass.E_CPUTYPE_QUANTUM_SYS_HEAL_LIFE:
			Name = "Quantum Life Support Repair Processor";
			Desc = "Repairs the life support system by 5 each time a program runs.";
			m_MarketPrice = 2500;
			break;
		case ECPUClass.E_CPUTYPE_QUANTUM_SYS_HEAL_SCI:
			Name = "Quantum Science Repair Processor";
			Desc = "Repairs the science system by 5 each time a program runs.";
			m_MarketPrice = 2500;
			break;
		default:
			Name = "Processor";
			m_MarketPrice = 1500;
			break;
		}
	}

	public float Speed
	{
		get
		{
			return m_Speed;
		}
		set
		{
			m_Speed = value;
		}
	}

	public override string GetStatLineLeft()
	{
		switch (m_CPUClass)
		{
		case ECPUClass.E_CPUTYPE_JUMP_PROCESSOR:
			return "Type\nJump Processor";
		case ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR:
			return "Type\nShield Boost";
		case ECPUClass.E_CPUTYPE_CYBER_DEF:
			return "Type\nCyber Defense";
		case ECPUClass.E_CPUTYPE_QUANTUM_CHARGER:
			// The recharge share is shown as a rounded percent: at level 3, 0.05 + 0.03 = 0.08,
			// shown as +8% of max.
			return "Shield Recharger\n+" + Mathf.RoundToInt(100f * GetPercentOfMaxShieldsToRecharge()) + "% of max";
		case ECPUClass.E_CPUTYPE_TARGETING:
			return "Type\nTurret Damage Bonus";
		default:
			return string.Empty;
		}
	}

	public override string GetStatLineRight()
	{
		switch (m_CPUClass)
		{
		case ECPUClass.E_CPUTYPE_JUMP_PROCESSOR:
			// Shows computing power times ten, rounded to a whole number; with a level multiplier
			// of 1, a jump processor (Speed 1) shows +10.
			return StringFromCPUClass(m_CPUClass) + "\n+" + (Speed * LevelMultiplier(0.5f, 1f) * 10f).ToString("0");
		case ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR:
			// Same formula as AddStats uses; with a multiplier of 1, the shield coprocessor's
			// Speed of 3 shows +30.
			return StringFromCPUClass(m_CPUClass) + "\n+" + (Speed * LevelMultiplier(0.5f, 1f) * 10f).ToString("0");
		case ECPUClass.E_CPUTYPE_CYBER_DEF:
			// Matches the rating AddStats adds for cyber defense, without the power factor: Speed
			// 2 × 0.25 = 0.5 at a multiplier of 1, shown as 0.5.
			return StringFromCPUClass(m_CPUClass) + "\n" + (m_Speed * 0.25f * LevelMultiplier(0.75f, 1f)).ToString("0.0");
		case ECPUClass.E_CPUTYPE_TARGETING:
			return StringFromCPUClass(m_CPUClass) + "\n+5%";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Short codes for the stat line; classes without one get an empty string.
	/// </summary>
	private string StringFromCPUClass(ECPUClass inClass)
	{
		switch (inClass)
		{
		case ECPUClass.E_CPUTYPE_JUMP_PROCESSOR:
			return "JP";
		case ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR:
			return "SCP";
		case ECPUClass.E_CPUTYPE_CYBER_DEF:
			return "CD";
		case ECPUClass.E_CPUTYPE_TARGETING:
			return "TGT";
		default:
			return string.Empty;
		}
	}

	private void UpdateMaxPowerWattsForJP()
	{
		m_MaxPowerUsage_Watts = 4400f * LevelMultiplier(0.5f, 1f);
	}

	/// <summary>
	/// Share of maximum shields restored per program run: 5% plus 1% per level, with no upper bound
	/// on level.
	/// </summary>
	private float GetPercentOfMaxShieldsToRecharge()
	{
		return 0.05f + base.Level * 0.01f;
	}

	/// <summary>
	/// Each quantum class applies its effect once per call and every other class does nothing. The
	/// charger raises shields by a share of ShipStats.ShieldsMax and then clamps to the generator's
	/// own CurrentMax, so both the ship total and the generator max matter. The repair classes add
	/// a flat 5 health to one ship system and skip the step when that system is null.
	/// </summary>
	public void WhenProgramIsRun(PLWarpDriveProgram inProgram)
	{
		if (m_CPUClass == ECPUClass.E_CPUTYPE_QUANTUM_CHARGER)
		{
			// With no shield generator in the shield slot, the recharge does not happen.
			PLShieldGenerator shipComponent = base.ShipStats.GetShipComponent<PLShieldGenerator>(ESlotType.E_COMP_SHLD, false);
			if (shipComponent != null)
			{
				shipComponent.Current += base.ShipStats.ShieldsMax * GetPercentOfMaxShieldsToRecharge();
				shipComponent.Current = Mathf.Clamp(shipComponent.Current, 0f, shipComponent.CurrentMax);
				return;
			}
		}
		else if (m_CPUClass == ECPUClass.E_CPUTYPE_QUANTUM_SYS_HEAL_ENG)
		{
			if (base.ShipStats.Ship.EngineeringSystem != null)
			{
				base.ShipStats.Ship.EngineeringSystem.Health += 5f;
				return;
			}
		}
		else if (m_CPUClass == ECPUClass.E_CPUTYPE_QUANTUM_SYS_HEAL_WPN)
		{
			if (base.ShipStats.Ship.WeaponsSystem != null)
			{
				base.ShipStats.Ship.WeaponsSystem.Health += 5f;
				return;
			}
		}
		else if (m_CPUClass == ECPUClass.E_CPUTYPE_QUANTUM_SYS_HEAL_LIFE)
		{
			if (base.ShipStats.Ship.LifeSupportSystem != null)
			{
				base.ShipStats.Ship.LifeSupportSystem.Health += 5f;
				return;
			}
		}
		else if (m_CPUClass == ECPUClass.E_CPUTYPE_QUANTUM_SYS_HEAL_SCI && base.ShipStats.Ship.ComputerSystem != null)
		{
			base.ShipStats.Ship.ComputerSystem.Health += 5f;
		}
	}

	/// <summary>
	/// The shield coprocessor adds computing power at full strength whatever power it receives;
	/// other classes are scaled by GetPowerPercentInput. The class's enum value doubles as its
	/// index into ComputingPower, so a class whose value lies inside the array adds there and
	/// returns before the cyber defense and targeting checks.
	/// </summary>
	public override void AddStats(PLShipStats inStats)
	{
		if (m_CPUClass == ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR)
		{
			inStats.ComputingPower[(int)CPUClass] += Speed * LevelMultiplier(0.5f, 1f);
			return;
		}
		if ((int)CPUClass < inStats.ComputingPower.Length)
		{
			inStats.ComputingPower[(int)CPUClass] += Speed * LevelMultiplier(0.5f, 1f) * GetPowerPercentInput();
			return;
		}
		if (m_CPUClass == ECPUClass.E_CPUTYPE_CYBER_DEF)
		{
			// Rating added is Speed × 0.25 × LevelMultiplier(0.75, 1) × power share, e.g. 2 × 0.25
			// × 1 × 1 = 0.5.
			inStats.CyberDefenseRating += m_Speed * 0.25f * LevelMultiplier(0.75f, 1f) * GetPowerPercentInput();
			return;
		}
		if (m_CPUClass == ECPUClass.E_CPUTYPE_TARGETING)
		{
			// Multiplies rather than adds, so the bonus compounds with other damage factors: 1.05
			// at full power, 1.025 at half.
			inStats.TurretDamageFactor *= 1f + 0.05f * GetPowerPercentInput();
		}
	}

	/// <summary>
	/// The base is called first. The shield coprocessor raises the charge rate by its power share
	/// (up to 1) and always raises the charge rate max by 1.
	/// </summary>
	public override void FinalLateAddStats(PLShipStats inStats)
	{
		base.FinalLateAddStats(inStats);
		if (m_CPUClass == ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR)
		{
			inStats.ShieldsChargeRate += GetPowerPercentInput();
			inStats.ShieldsChargeRateMax += 1f;
		}
		// The backup classes act only below 30% hull: with HullMax 1000, a hull of 299 qualifies
		// and 300 does not. Each CPU has one class, so at most one of these branches applies.
		if (inStats.HullCurrent < inStats.HullMax * 0.3f)
		{
			if (m_CPUClass == ECPUClass.E_CPUTYPE_THRUST_BACKUP)
			{
				inStats.ThrustOutputCurrent *= 1.1f;
				return;
			}
			if (m_CPUClass == ECPUClass.E_CPUTYPE_HEAT_BACKUP)
			{
				inStats.ReactorHeatOutputFactor *= 0.9f;
				return;
			}
			if (m_CPUClass == ECPUClass.E_CPUTYPE_WARPCHARGE_BACKUP)
			{
				inStats.WarpChargeRate *= 1.2f;
				return;
			}
			if (m_CPUClass == ECPUClass.E_CPUTYPE_TURRETCHARGE_BACKUP)
			{
				inStats.TurretChargeFactor *= 1.1f;
			}
		}
	}

	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand rand = new PLRand(inSeed);
		// The subtype is the draw modulo 13 and the level is always 0; the hash path below keeps
		// the given level instead.
		int inSubType = rand.Next() % 13;
		int level = 0;
		return new PLCPU((ECPUClass)inSubType, level);
	}

	public static PLShipComponent CreateCPUFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		// Subtype data is not used; class and level fully rebuild the component.
		return new PLCPU((ECPUClass)inSubType, inLevel);
	}

	public ECPUClass CPUClass
	{
		get
		{
			return m_CPUClass;
		}
		set
		{
			m_CPUClass = value;
		}
	}

	/// <summary>
	/// The class with value 0 recomputes its level-based power cap every tick and requests full
	/// power only while the warp charge stage is prepping. The shield coprocessor requests full
	/// power only while shields are below max and either the startup switchboard's late status 2 is
	/// on, or the ship is not a PLShipInfo, or it has no switchboard. Other classes keep whatever
	/// request base.Tick leaves.
	/// </summary>
	public override void Tick()
	{
		base.Tick();
		if (CPUClass == 0 && base.ShipStats.Ship != null)
		{
			UpdateMaxPowerWattsForJP();
			if (base.ShipStats.Ship.WarpChargeStage == EWarpChargeStage.E_WCS_PREPPING)
			{
				IsPowerActive = true;
				m_RequestPowerUsage_Percent = 1f;
				return;
			}
			IsPowerActive = false;
			m_RequestPowerUsage_Percent = 0f;
			return;
		}
		else if (CPUClass == ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR)
		{
			PLShipInfo plshipInfo = base.ShipStats.Ship as PLShipInfo;
			if (plshipInfo == null || plshipInfo.StartupSwitchBoard == null || plshipInfo.StartupSwitchBoard.GetLateStatus(2))
			{
				float shieldsMax = base.ShipStats.ShieldsMax;
				float shieldsCurrent = base.ShipStats.ShieldsCurrent;
				if (shieldsMax > shieldsCurrent)
				{
					IsPowerActive = true;
					m_RequestPowerUsage_Percent = 1f;
					return;
				}
			}
			IsPowerActive = false;
			m_RequestPowerUsage_Percent = 0f;
		}
	}
}
