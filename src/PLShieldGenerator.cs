/// <summary>
/// Shield generator that holds a ship's current and maximum shield integrity and charges it from
/// reactor power. Init and LateUpdate set the working maximum from base integrity, level and the
/// ship's computing power. Tick turns the power actually received into a charge rate and requests
/// power only while below that maximum. AddStats reports these figures into PLShipStats, and the
/// static ShipUpdate adds the ship's summed charge rate to the shield each frame and decides
/// whether quantum shields are up. Charging stops in sectors whose encounter disables shields.
/// </summary>
public class PLShieldGenerator : PLPoweredShipComponent
{
	/// <summary>
	/// ShipUpdate adds charge with no bound. LateUpdate clamps it to 0 through m_CurrentMax when
	/// computing data is present.
	/// </summary>
	private float m_Current;

	/// <summary>
	/// Base integrity per type, before level and computing power are applied.
	/// </summary>
	private float m_Max;

	/// <summary>
	/// Working maximum: m_Max times a level multiplier, plus 10 per point of ComputingPower[1]. A
	/// 400 base with multiplier 1 and 5 computing gives 450.
	/// </summary>
	private float m_CurrentMax;

	/// <summary>
	/// Charge per second from the power actually received this tick; 0 when no power arrives.
	/// </summary>
	private float m_ChargeRateCurrent;

	private float m_ChargeRateMax;

	/// <summary>
	/// The constructor doesn't set this, so it stays 0 unless assigned through RecoveryRate.
	/// </summary>
	private float m_RecoveryRate;

	/// <summary>
	/// The constructor doesn't set this, so it stays 0 unless assigned through Deflection.
	/// </summary>
	private float m_Deflection;

	private float m_MinIntegrityForBubble;

	private float m_MinIntegrityPercentForQuantumShield;

	/// <summary>
	/// Shown in the extra info line.
	/// </summary>
	private int m_MinIntegrityAfterDamage;

	private int m_INTERNALMinIntegrityToCreateBubble;

	/// <summary>
	/// Per type: integrity (m_Max), charge rate per second, the integrity the bubble needs again
	/// after it collapses, the share of max needed for quantum shields, power draw and price.
	/// The resistances themselves come from PLShipStats.TakeShieldDamage by subtype (7, 8, 15
	/// physical; 9, 12 beam; 16 energy). Unnamed subtypes get the light generator's stats.
	/// </summary>
	public PLShieldGenerator(EShieldGeneratorType inType, int inLevel = 0)
	{
		ActualSlotType = ESlotType.E_COMP_SHLD;
		SubType = (int)inType;
		Level = inLevel;
		switch (inType)
		{
		case EShieldGeneratorType.E_SG_CGF_HEAVY_SHIELD_GEN:
			Name = "CGF Heavy Shield Generator";
			Desc = "Sturdier shields that charge more slowly.";
			m_Max = 600f;
			m_ChargeRateMax = 16f;
			m_MinIntegrityAfterDamage = 150;
			m_MinIntegrityPercentForQuantumShield = 0.8f;
			m_MaxPowerUsage_Watts = 6500f;
			m_MarketPrice = 3500;
			break;
		case EShieldGeneratorType.E_SG_CGF_HEAVY_MK3:
			Name = "CGF Heavy Shield Generator MK3";
			Desc = "An improved heavy shield generator.";
			m_Max = 750f;
			m_ChargeRateMax = 18f;
			m_MinIntegrityAfterDamage = 150;
			m_MinIntegrityPercentForQuantumShield = 0.75f;
			m_MaxPowerUsage_Watts = 7500f;
			m_MarketPrice = 5500;
			break;
		case EShieldGeneratorType.E_SG_CGF_MINI:
			Name = "CGF Mini Shield Generator";
			Desc = "Small, quick-charging shields for light ships.";
			m_Max = 250f;
			m_ChargeRateMax = 28f;
			m_MinIntegrityAfterDamage = 50;
			m_MinIntegrityPercentForQuantumShield = 0.85f;
			m_MaxPowerUsage_Watts = 3500f;
			m_MarketPrice = 1500;
			break;
		case EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD:
			Name = "WD Particle Shield";
			Desc = "A particle shield of W.D. make.";
			m_Max = 500f;
			m_ChargeRateMax = 24f;
			m_MinIntegrityAfterDamage = 100;
			m_MinIntegrityPercentForQuantumShield = 0.8f;
			m_MaxPowerUsage_Watts = 6000f;
			m_MarketPrice = 3000;
			break;
		case EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD_UP:
			Name = "WD Particle Shield Upgraded";
			Desc = "An upgraded W.D. particle shield that charges faster.";
			m_Max = 650f;
			m_ChargeRateMax = 28f;
			m_MinIntegrityAfterDamage = 100;
			m_MinIntegrityPercentForQuantumShield = 0.75f;
			m_MaxPowerUsage_Watts = 7000f;
			m_MarketPrice = 5000;
			break;
		case EShieldGeneratorType.E_DENSE_PARTICLE_SHIELD:
			Name = "Dense Particle Shield";
			Desc = "A dense particle shield with high integrity.";
			m_Max = 800f;
			m_ChargeRateMax = 20f;
			m_MinIntegrityAfterDamage = 200;
			m_MinIntegrityPercentForQuantumShield = 0.8f;
			m_MaxPowerUsage_Watts = 8000f;
			m_MarketPrice = 6500;
			break;
		case EShieldGeneratorType.E_SG_HEAVY_TACTICAL_HOLOSCREEN:
			Name = "Heavy Tactical Holoscreen";
			Desc = "Shields slightly resistant to physical damage.";
			m_Max = 700f;
			m_ChargeRateMax = 18f;
			m_MinIntegrityAfterDamage = 150;
			m_MinIntegrityPercentForQuantumShield = 0.8f;
			m_MaxPowerUsage_Watts = 7000f;
			m_MarketPrice = 5000;
			break;
		case EShieldGeneratorType.E_SG_GTC_BLUE_GOOSE:
			Name = "GTC Blue Goose";
			Desc = "Shields resistant to physical damage.";
			m_Max = 550f;
			m_ChargeRateMax = 22f;
			m_MinIntegrityAfterDamage = 100;
			m_MinIntegrityPercentForQuantumShield = 0.8f;
			m_MaxPowerUsage_Watts = 6000f;
			m_MarketPrice = 4500;
			break;
		case EShieldGeneratorType.E_SG_BEAM_SHIELDS:
			Name = "Beam Shields";
			Desc = "Shields resistant to beam damage.";
			m_Max = 500f;
			m_ChargeRateMax = 22f;
			m_MinIntegrityAfterDamage = 100;
			m_MinIntegrityPercentForQuantumShield = 0.8f;
			m_MaxPowerUsage_Watts = 6000f;
			m_MarketPrice = 4500;
			break;
		case EShieldGeneratorType.E_SG_SECOND_HULL:
			Name = "Second Hull";
			Desc = "Very high integrity, but slow to charge and slow to come back after collapsing.";
			m_Max = 1000f;
			m_ChargeRateMax = 10f;
			m_MinIntegrityAfterDamage = 300;
			m_MinIntegrityPercentForQuantumShield = 0.9f;
			m_MaxPowerUsage_Watts = 8000f;
			m_MarketPrice = 8000;
			break;
		case EShieldGeneratorType.E_TETRAGONAL_SURFACE:
			Name = "Tetragonal Surface";
			Desc = "High-integrity shields that charge quickly.";
			m_Max = 850f;
			m_ChargeRateMax = 26f;
			m_MinIntegrityAfterDamage = 150;
			m_MinIntegrityPercentForQuantumShield = 0.7f;
			m_MaxPowerUsage_Watts = 8500f;
			m_MarketPrice = 9000;
			break;
		case EShieldGeneratorType.E_SG_SUPERIOR_BEAM_SHIELDS:
			Name = "Superior Beam Shields";
			Desc = "Shields highly resistant to beam damage.";
			m_Max = 700f;
			m_ChargeRateMax = 24f;
			m_MinIntegrityAfterDamage = 100;
			m_MinIntegrityPercentForQuantumShield = 0.75f;
			m_MaxPowerUsage_Watts = 7500f;
			m_MarketPrice = 8000;
			break;
		case EShieldGeneratorType.E_FORTIFIED_HOLOSCREEN:
			Name = "Fortified Holoscreen";
			Desc = "Shields highly resistant to physical damage.";
			m_Max = 900f;
			m_ChargeRateMax = 20f;
			m_MinIntegrityAfterDamage = 150;
			m_MinIntegrityPercentForQuantumShield = 0.75f;
			m_MaxPowerUsage_Watts = 8500f;
			m_MarketPrice = 10000;
			break;
		case EShieldGeneratorType.E_CORBINS_WALL:
			Name = "Corbin's Wall";
			Desc = "Massive shields resistant to energy damage.";
			m_Max = 1100f;
			m_ChargeRateMax = 18f;
			m_MinIntegrityAfterDamage = 200;
			m_MinIntegrityPercentForQuantumShield = 0.75f;
			m_MaxPowerUsage_Watts = 9000f;
			m_MarketPrice = 12000;
			break;
		default:
			Name = "CGF Light Shield Generator";
			Desc = "Light, dependable shields.";
			m_Max = 400f;
			m_ChargeRateMax = 20f;
			m_MinIntegrityAfterDamage = 80;
			m_MinIntegrityPercentForQuantumShield = 0.8f;
			m_MaxPowerUsage_Watts = 5000f;
			m_MarketPrice = 2000;
			break;
		}
	}

	public override void Init(PLInventory inInventory, int inNetID)
	{
		base.Init(inInventory, inNetID);
		// Starts full because current is set to the new maximum. Reads ComputingPower[1], so
		// ShipStats and its computing array must exist when Init runs.
		m_CurrentMax = m_Max * LevelMultiplier(0.5f) + ShipStats.ComputingPower[1] * 10f;
		m_Current = m_CurrentMax;
	}

	public override string GetExtraLineLeft()
	{
		return base.GetExtraLineLeft() + "Min Integrity";
	}

	public override string GetExtraLineRight()
	{
		return base.GetExtraLineRight() + MinIntegrityAfterDamage;
	}

	public override string GetStatLineLeft()
	{
		return "Integrity\nCharge Rate\nMin For QT Shields";
	}

	public override string GetStatLineRight()
	{
		// Same order as GetStatLineLeft. Computing power is left out of the shown integrity, and a
		// threshold of 0.8 shows as 80%.
		return (m_Max * LevelMultiplier(0.25f)).ToString("0") + "\n" + (m_ChargeRateMax * LevelMultiplier(0.1f)).ToString("0") + "\n" + (MinIntegrityPercentForQuantumShield * 100f).ToString("0") + "%";
	}

	public override void AddStats(PLShipStats inStats)
	{
		// Adds rather than assigns, so with several generators the ship figures are totals.
		inStats.ShieldsMax += m_CurrentMax;
		inStats.ShieldsCurrent += Current;
		if (inStats.isPreview)
		{
			// Preview stats show the full rated charge rate, whatever power is available.
			inStats.ShieldsChargeRate += m_ChargeRateMax * LevelMultiplier(0.5f);
			inStats.ShieldsChargeRateMax += m_ChargeRateMax * LevelMultiplier(0.5f);
		}
		else if (PLEncounterManager.Instance.GetCPEI() != null && !PLEncounterManager.Instance.GetCPEI().DisableShieldsInSector)
		{
			inStats.ShieldsChargeRate += m_ChargeRateCurrent;
			inStats.ShieldsChargeRateMax += m_ChargeRateMax * LevelMultiplier(0.5f);
		}
		// Deflection gets a level multiplier only here.
		inStats.ShieldsDeflection += Deflection * LevelMultiplier(0.1f);
		inStats.ShieldsRecoveryRate += m_RecoveryRate;
	}

	public override void Tick()
	{
		base.Tick();
		// Follows the power fraction received: base 20 at half power with multiplier 1 charges 10
		// per second.
		m_ChargeRateCurrent = m_ChargeRateMax * GetPowerPercentInput() * LevelMultiplier(0.5f);
		PLShipInfo pLShipInfo = ShipStats.Ship as PLShipInfo;
		// Requests full power only while below maximum and, on a PLShipInfo with a startup
		// switchboard, only once its status 2 is on. A full shield therefore draws no reactor
		// output.
		if (m_Current < m_CurrentMax && (pLShipInfo == null || pLShipInfo.StartupSwitchBoard == null || pLShipInfo.StartupSwitchBoard.GetLateStatus(2)))
		{
			m_RequestPowerUsage_Percent = 1f;
			IsPowerActive = true;
		}
		else
		{
			m_RequestPowerUsage_Percent = 0f;
			IsPowerActive = false;
		}
	}

	public static void ShipUpdate(PLShieldGenerator inShieldGenerator)
	{
		if (inShieldGenerator != null)
		{
			if (PLEncounterManager.Instance.GetCPEI() != null && !PLEncounterManager.Instance.GetCPEI().DisableShieldsInSector)
			{
				// Adds the ship-wide ShieldsChargeRate, summed over generators in AddStats, to
				// this one generator's integrity.
				inShieldGenerator.Current += inShieldGenerator.ShipStats.ShieldsChargeRate * UnityEngine.Time.deltaTime;
			}
			// The ship stat is overwritten with this generator's value after charging.
			inShieldGenerator.ShipStats.ShieldsCurrent = inShieldGenerator.Current;
			// Quantum shields need an active shield, permission from ship stats, integrity at or
			// above the threshold share of max (480 of 600 at 0.8) and no QT_SHLDS_DISABLE sensor
			// weakness.
			inShieldGenerator.ShipStats.Ship.IsQuantumShieldActive = inShieldGenerator.ShipStats.Ship.ShieldIsActive && inShieldGenerator.ShipStats.QuantumShieldsCanBeEnabled && inShieldGenerator.ShipStats.ShieldsCurrent >= inShieldGenerator.ShipStats.ShieldsMax * inShieldGenerator.MinIntegrityPercentForQuantumShield && !inShieldGenerator.ShipStats.Ship.IsSensorWeaknessActive(ESensorWeakness.QT_SHLDS_DISABLE);
		}
	}

	public override void LateUpdate()
	{
		// Guarded so a ship without computing data keeps its last maximum. Recomputing each frame
		// lets a change in computing power resize the shield, and the clamp removes any overshoot
		// from charging.
		if (ShipStats.ComputingPower != null && ShipStats.ComputingPower.Length > 1)
		{
			m_CurrentMax = m_Max * LevelMultiplier(0.25f) + ShipStats.ComputingPower[1] * 10f;
			m_Current = UnityEngine.Mathf.Clamp(m_Current, 0f, m_CurrentMax);
		}
	}

	public float ChargeRateMax
	{
		get
		{
			return m_ChargeRateMax;
		}
		set
		{
			m_ChargeRateMax = value;
		}
	}

	public float Current
	{
		get
		{
			return m_Current;
		}
		set
		{
			m_Current = value;
		}
	}

	public float Max
	{
		get
		{
			return m_Max;
		}
		set
		{
			m_Max = value;
		}
	}

	public float ChargeRateCurrent
	{
		get
		{
			return m_ChargeRateCurrent;
		}
		set
		{
			m_ChargeRateCurrent = value;
		}
	}

	public float RecoveryRate
	{
		get
		{
			return m_RecoveryRate;
		}
		set
		{
			m_RecoveryRate = value;
		}
	}

	public float Deflection
	{
		get
		{
			return m_Deflection;
		}
		set
		{
			m_Deflection = value;
		}
	}

	public float MinIntegrityForBubble
	{
		get
		{
			return m_MinIntegrityForBubble;
		}
		set
		{
			m_MinIntegrityForBubble = value;
		}
	}

	public float CurrentMax
	{
		get
		{
			return m_CurrentMax;
		}
		set
		{
			m_CurrentMax = value;
		}
	}

	public float MinIntegrityPercentForQuantumShield
	{
		get
		{
			return m_MinIntegrityPercentForQuantumShield;
		}
		set
		{
			m_MinIntegrityPercentForQuantumShield = value;
		}
	}

	public int MinIntegrityToCreateBubble
	{
		get
		{
			return m_INTERNALMinIntegrityToCreateBubble;
		}
		set
		{
			m_INTERNALMinIntegrityToCreateBubble = value;
		}
	}

	public int MinIntegrityAfterDamage
	{
		get
		{
			return m_MinIntegrityAfterDamage;
		}
		set
		{
			m_MinIntegrityAfterDamage = value;
		}
	}

	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand pLRand = new PLRand(inSeed);
		// The subtype comes from the first 10 generator types by modulo. The level is a draw
		// raised to inRarity, times 2.7, rounded, so higher inRarity favours lower levels.
		return new PLShieldGenerator((EShieldGeneratorType)(pLRand.Next() % 10), UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Pow((float)pLRand.NextDouble(), inRarity) * 2.7f));
	}

	public static PLShipComponent CreateShieldGeneratorFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		// inSubTypeData is ignored.
		return new PLShieldGenerator((EShieldGeneratorType)inSubType, inLevel);
	}
}
