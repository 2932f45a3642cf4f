/// <summary>
/// Shield part. Capacity comes from level and ship computing power, and charging draws reactor
/// power.
/// </summary>
public class PLShieldGenerator : PLPoweredShipComponent
{
	private float m_Current;

	private float m_Max;

	private float m_CurrentMax;

	private float m_ChargeRateCurrent;

	private float m_ChargeRateMax;

	private float m_RecoveryRate;

	private float m_Deflection;

	private float m_MinIntegrityForBubble;

	private float m_MinIntegrityPercentForQuantumShield;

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
		void Set(string name, string desc, float max, float chargeRate, int minAfterDamage, float minQTPercent, float power, int price)
		{
			Name = name;
			Desc = desc;
			m_Max = max;
			m_ChargeRateMax = chargeRate;
			m_MinIntegrityAfterDamage = minAfterDamage;
			m_MinIntegrityPercentForQuantumShield = minQTPercent;
			m_MaxPowerUsage_Watts = power;
			m_MarketPrice = price;
		}
		switch (inType)
		{
		case EShieldGeneratorType.E_SG_CGF_HEAVY_SHIELD_GEN:
			Set("CGF Heavy Shield Generator", "Sturdier shields that charge more slowly.", 600f, 16f, 150, 0.8f, 6500f, 3500);
			break;
		case EShieldGeneratorType.E_SG_CGF_HEAVY_MK3:
			Set("CGF Heavy Shield Generator MK3", "An improved heavy shield generator.", 750f, 18f, 150, 0.75f, 7500f, 5500);
			break;
		case EShieldGeneratorType.E_SG_CGF_MINI:
			Set("CGF Mini Shield Generator", "Small, quick-charging shields for light ships.", 250f, 28f, 50, 0.85f, 3500f, 1500);
			break;
		case EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD:
			Set("WD Particle Shield", "A particle shield of W.D. make.", 500f, 24f, 100, 0.8f, 6000f, 3000);
			break;
		case EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD_UP:
			Set("WD Particle Shield Upgraded", "An upgraded W.D. particle shield that charges faster.", 650f, 28f, 100, 0.75f, 7000f, 5000);
			break;
		case EShieldGeneratorType.E_DENSE_PARTICLE_SHIELD:
			Set("Dense Particle Shield", "A dense particle shield with high integrity.", 800f, 20f, 200, 0.8f, 8000f, 6500);
			break;
		case EShieldGeneratorType.E_SG_HEAVY_TACTICAL_HOLOSCREEN:
			Set("Heavy Tactical Holoscreen", "Shields slightly resistant to physical damage.", 700f, 18f, 150, 0.8f, 7000f, 5000);
			break;
		case EShieldGeneratorType.E_SG_GTC_BLUE_GOOSE:
			Set("GTC Blue Goose", "Shields resistant to physical damage.", 550f, 22f, 100, 0.8f, 6000f, 4500);
			break;
		case EShieldGeneratorType.E_SG_BEAM_SHIELDS:
			Set("Beam Shields", "Shields resistant to beam damage.", 500f, 22f, 100, 0.8f, 6000f, 4500);
			break;
		case EShieldGeneratorType.E_SG_SECOND_HULL:
			Set("Second Hull", "Very high integrity, but slow to charge and slow to come back after collapsing.", 1000f, 10f, 300, 0.9f, 8000f, 8000);
			break;
		case EShieldGeneratorType.E_TETRAGONAL_SURFACE:
			Set("Tetragonal Surface", "High-integrity shields that charge quickly.", 850f, 26f, 150, 0.7f, 8500f, 9000);
			break;
		case EShieldGeneratorType.E_SG_SUPERIOR_BEAM_SHIELDS:
			Set("Superior Beam Shields", "Shields highly resistant to beam damage.", 700f, 24f, 100, 0.75f, 7500f, 8000);
			break;
		case EShieldGeneratorType.E_FORTIFIED_HOLOSCREEN:
			Set("Fortified Holoscreen", "Shields highly resistant to physical damage.", 900f, 20f, 150, 0.75f, 8500f, 10000);
			break;
		case EShieldGeneratorType.E_CORBINS_WALL:
			Set("Corbin's Wall", "Massive shields resistant to energy damage.", 1100f, 18f, 200, 0.75f, 9000f, 12000);
			break;
		default:
			Set("CGF Light Shield Generator", "Light, dependable shields.", 400f, 20f, 80, 0.8f, 5000f, 2000);
			break;
		}
	}

	public override void Init(PLInventory inInventory, int inNetID)
	{
		base.Init(inInventory, inNetID);
		// The shield starts full. Each point of ComputingPower[1] adds 10 capacity, so m_Max 100
		// with 3 points gives 100 * mult + 30.
		m_CurrentMax = m_Max * LevelMultiplier(0.5f) + (float)ShipStats.ComputingPower[1] * 10f;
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
		return (m_Max * LevelMultiplier(0.25f)).ToString("0") + "\n" + (m_ChargeRateMax * LevelMultiplier(0.1f)).ToString("0") + "\n" + (MinIntegrityPercentForQuantumShield * 100f).ToString("0") + "%";
	}

	public override void AddStats(PLShipStats inStats)
	{
		inStats.ShieldsMax += m_CurrentMax;
		inStats.ShieldsCurrent += Current;
		// Charge rate counts in a preview, or when the current encounter info exists and does not
		// disable shields. With null info, no charge rate is added.
		if (inStats.isPreview)
		{
			inStats.ShieldsChargeRate += m_ChargeRateMax * LevelMultiplier(0.5f);
			inStats.ShieldsChargeRateMax += m_ChargeRateMax * LevelMultiplier(0.5f);
		}
		else if (PLEncounterManager.Instance.GetCPEI() != null && !PLEncounterManager.Instance.GetCPEI().DisableShieldsInSector)
		{
			inStats.ShieldsChargeRate += m_ChargeRateCurrent;
			inStats.ShieldsChargeRateMax += m_ChargeRateMax * LevelMultiplier(0.5f);
		}
		inStats.ShieldsDeflection += Deflection * LevelMultiplier(0.1f);
		inStats.ShieldsRecoveryRate += m_RecoveryRate;
	}

	public override void Tick()
	{
		base.Tick();
		// Charge rate follows the fraction of requested power actually delivered.
		m_ChargeRateCurrent = m_ChargeRateMax * GetPowerPercentInput() * LevelMultiplier(0.5f);
		PLShipInfo pLShipInfo = ShipStats.Ship as PLShipInfo;
		// Full power is requested only while below max, and only when switchboard switch 2 is on
		// or there is no switchboard.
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

	/// <summary>
	/// Charges shields, copies the value into ship stats, then checks the quantum shield. Current
	/// is not clamped here. LateUpdate clamps it to CurrentMax.
	/// </summary>
	public static void ShipUpdate(PLShieldGenerator inShieldGenerator)
	{
		if (inShieldGenerator != null)
		{
			if (PLEncounterManager.Instance.GetCPEI() != null && !PLEncounterManager.Instance.GetCPEI().DisableShieldsInSector)
			{
				inShieldGenerator.Current += inShieldGenerator.ShipStats.ShieldsChargeRate * UnityEngine.Time.deltaTime;
			}
			inShieldGenerator.ShipStats.ShieldsCurrent = inShieldGenerator.Current;
			// The quantum shield needs at least the set share of max. Example: max 500 and 0.8
			// need 400.
			inShieldGenerator.ShipStats.Ship.IsQuantumShieldActive = inShieldGenerator.ShipStats.Ship.ShieldIsActive && inShieldGenerator.ShipStats.QuantumShieldsCanBeEnabled && inShieldGenerator.ShipStats.ShieldsCurrent >= inShieldGenerator.ShipStats.ShieldsMax * inShieldGenerator.MinIntegrityPercentForQuantumShield && !inShieldGenerator.ShipStats.Ship.IsSensorWeaknessActive(ESensorWeakness.QT_SHLDS_DISABLE);
		}
	}

	public override void LateUpdate()
	{
		// Index 1 is read, so at least two entries are needed. The clamp trims Current when
		// computing power falls.
		if (ShipStats.ComputingPower != null && ShipStats.ComputingPower.Length > 1)
		{
			m_CurrentMax = m_Max * LevelMultiplier(0.25f) + (float)ShipStats.ComputingPower[1] * 10f;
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
		// Type is the draw mod 10. Level is round(x^inRarity * 2.7).
		return new PLShieldGenerator((EShieldGeneratorType)(pLRand.Next() % 10), UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Pow((float)pLRand.NextDouble(), inRarity) * 2.7f));
	}

	public static PLShipComponent CreateShieldGeneratorFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		return new PLShieldGenerator((EShieldGeneratorType)inSubType, inLevel);
	}
}
