/*
 * Models a ship reactor and runs the ship's per-frame heat and power model. The constructor sets
 * per-type stats, and AddStats and FinalLateAddStats feed max temperature and EM signature into
 * PLShipStats. ShipUpdate is the per-frame driver. It drains coolant and moves reactor
 * temperature, then rebuilds boosted output from the reactor plus auxiliary power. At most every
 * half second it reapplies per-system request limits through SetPowerLevels, then either zeroes
 * every powered component or shares reactor output among them. GetPowerLevelOfType reads back how
 * much of each conduit's capacity is in use, and Tick lets subtype 11 scale its output with
 * temperature.
 */
using UnityEngine;

public class PLReactor : PLShipComponent
{
	/// <summary>
	/// Rated output before level scaling. For subtype 11, Tick overwrites it from
	/// OriginalEnergyOutputMax each tick, so for that reactor it changes with temperature.
	/// </summary>
	public float EnergyOutputMax;

	/// <summary>
	/// FinalLateAddStats multiplies this by the ship's usage fraction, so a value of 8 at 50% usage
	/// adds 4 to the EM signature.
	/// </summary>
	public float EnergySignatureAmt;

	/// <summary>
	/// Base value only; the level multiplier is applied where it enters ship stats and the stat
	/// line.
	/// </summary>
	public float TempMax;

	public float EmergencyCooldownTime;

	/// <summary>
	/// Feeds ShipUpdate's heating rate and is shown as a percent, so 1.05 displays as 105%.
	/// </summary>
	public float HeatOutput;

	/// <summary>
	/// ShipUpdate counts only reactors with this flag set in its active-reactor tally.
	/// </summary>
	public bool isActive;

	private float OriginalEnergyOutputMax;

	/// <summary>
	/// Per type: output in MW, max temperature, heat output factor, emergency cooldown in
	/// seconds, EM signature at full usage and price. OriginalEnergyOutputMax keeps the rated
	/// output, which the ThermoCore (subtype 11) scales by temperature in Tick. Unnamed subtypes
	/// get the CU fusion reactor's stats.
	/// </summary>
	public PLReactor(EReactorType inType, int inLevel = 0)
	{
		ActualSlotType = ESlotType.E_COMP_REACTOR;
		SubType = (int)inType;
		Level = inLevel;
		isActive = true;
		switch (inType)
		{
		case EReactorType.E_REAC_WD_NULL_POINT_REACTOR_A:
			Name = "WD Null Point Reactor A";
			Desc = "A W.D. reactor with solid output.";
			EnergyOutputMax = 20000f;
			TempMax = 2000f;
			HeatOutput = 1f;
			EmergencyCooldownTime = 15f;
			EnergySignatureAmt = 8f;
			m_MarketPrice = 4000;
			break;
		case EReactorType.E_REAC_WD_NULL_POINT_REACTOR_B:
			Name = "WD Null Point Reactor B";
			Desc = "A stronger W.D. null point reactor that runs a little hotter.";
			EnergyOutputMax = 23000f;
			TempMax = 2200f;
			HeatOutput = 1.05f;
			EmergencyCooldownTime = 15f;
			EnergySignatureAmt = 9f;
			m_MarketPrice = 5500;
			break;
		case EReactorType.E_REAC_CU_FUSION_REACTOR_MK2:
			Name = "CU Fusion Reactor MK2";
			Desc = "An improved Colonial Union fusion reactor.";
			EnergyOutputMax = 21000f;
			TempMax = 2000f;
			HeatOutput = 0.9f;
			EmergencyCooldownTime = 12f;
			EnergySignatureAmt = 8f;
			m_MarketPrice = 4500;
			break;
		case EReactorType.E_REAC_FB_MINI_REACTOR:
			Name = "FB Mini Reactor";
			Desc = "A small, cool-running reactor.";
			EnergyOutputMax = 12000f;
			TempMax = 1500f;
			HeatOutput = 0.8f;
			EmergencyCooldownTime = 10f;
			EnergySignatureAmt = 5f;
			m_MarketPrice = 1500;
			break;
		case EReactorType.E_REAC_GTC_QUIET_CUPCAKE:
			Name = "GTC Quiet Cupcake";
			Desc = "A reactor with a low EM signature.";
			EnergyOutputMax = 16000f;
			TempMax = 1800f;
			HeatOutput = 0.85f;
			EmergencyCooldownTime = 14f;
			EnergySignatureAmt = 4f;
			m_MarketPrice = 3500;
			break;
		case EReactorType.E_REAC_CU_FUSION_REACTOR_MK3:
			Name = "CU Fusion Reactor MK3";
			Desc = "The strongest Colonial Union fusion reactor.";
			EnergyOutputMax = 25000f;
			TempMax = 2300f;
			HeatOutput = 0.95f;
			EmergencyCooldownTime = 12f;
			EnergySignatureAmt = 9f;
			m_MarketPrice = 7000;
			break;
		case EReactorType.E_REAC_PF_ANTIMATTER_REACTOR:
			Name = "PF Antimatter Reactor";
			Desc = "Very high output, but hot and loud on sensors.";
			EnergyOutputMax = 32000f;
			TempMax = 2500f;
			HeatOutput = 1.2f;
			EmergencyCooldownTime = 20f;
			EnergySignatureAmt = 12f;
			m_MarketPrice = 12000;
			break;
		case EReactorType.ANCIENT_REACTOR:
			Name = "Ancient Reactor";
			Desc = "A reactor of unknown origin that runs remarkably cool.";
			EnergyOutputMax = 30000f;
			TempMax = 3000f;
			HeatOutput = 0.7f;
			EmergencyCooldownTime = 10f;
			EnergySignatureAmt = 6f;
			m_MarketPrice = 15000;
			break;
		case EReactorType.ROLAND_REACTOR:
			Name = "Roland Reactor";
			Desc = "A high-output custom reactor.";
			EnergyOutputMax = 26000f;
			TempMax = 2400f;
			HeatOutput = 1f;
			EmergencyCooldownTime = 15f;
			EnergySignatureAmt = 10f;
			m_MarketPrice = 9000;
			break;
		case EReactorType.THERMOCORE_REACTOR:
			Name = "ThermoCore Reactor";
			Desc = "Output rises with the reactor temperature.";
			EnergyOutputMax = 36000f;
			TempMax = 2600f;
			HeatOutput = 1.1f;
			EmergencyCooldownTime = 18f;
			EnergySignatureAmt = 10f;
			m_MarketPrice = 11000;
			break;
		default:
			Name = "CU Fusion Reactor";
			Desc = "A standard Colonial Union fusion reactor.";
			EnergyOutputMax = 18000f;
			TempMax = 1800f;
			HeatOutput = 0.9f;
			EmergencyCooldownTime = 12f;
			EnergySignatureAmt = 7f;
			m_MarketPrice = 3000;
			break;
		}
		// Must come after the switch. Tick always multiplies this copy, not EnergyOutputMax, so
		// repeated ticks don't compound the scaling.
		OriginalEnergyOutputMax = EnergyOutputMax;
	}

	public override string GetExtraLineRight()
	{
		// Values line up one for one with GetExtraLineLeft's labels; a signature of 9 shows as
		// 9.0.
		return base.GetExtraLineRight() + Mathf.RoundToInt(HeatOutput * 100f) + "%\n" + EnergySignatureAmt.ToString("0.0") + "\n";
	}

	public override string GetExtraLineLeft()
	{
		return base.GetExtraLineLeft() + "Heat Output\nEM Signature\n";
	}

	public override string GetStatLineLeft()
	{
		return "Max Temp\nEmer. Cooldown\nOutput";
	}

	public override string GetStatLineRight()
	{
		// Temperature and output are shown level-scaled, as AddStats and ShipUpdate use them; the
		// cooldown is shown unscaled.
		return (TempMax * LevelMultiplier(0.1f)).ToString("0") + " kP\n" + EmergencyCooldownTime.ToString("0.0") + " sec\n" + (EnergyOutputMax * LevelMultiplier(0.1f)).ToString("0") + " MW";
	}

	public override void AddStats(PLShipStats inStats)
	{
		// Adds rather than assigns, so ReactorTempMax is the sum over every reactor whose AddStats
		// runs.
		inStats.ReactorTempMax += TempMax * LevelMultiplier(0.1f);
	}

	public override void FinalLateAddStats(PLShipStats inStats)
	{
		base.FinalLateAddStats(inStats);
		// Uses the usage fraction ShipUpdate last stored, so the signature follows load rather
		// than capacity.
		inStats.EMSignature += EnergySignatureAmt * inStats.ReactorTotalUsagePercent;
	}

	public static float GetInternalSysInstPowerUsagePercentForComponent(PLPoweredShipComponent inComp)
	{
		// A conduit of -1, or an index past the ship's slider array, means no conduit limit, and
		// the method returns 1 (full power).
		if (inComp.SysInstConduit != -1 && inComp.SysInstConduit < inComp.ShipStats.Ship.PowerPercent_SysIntConduits.Length)
		{
			return inComp.ShipStats.Ship.PowerPercent_SysIntConduits[inComp.SysInstConduit];
		}
		return 1f;
	}

	public static void ShipUpdate(PLShipInfoBase inShipInfo, PLReactor shipReactor)
	{
		// Engineer talents change coolant drain, heat and output only on the player ship and only
		// when a server instance exists; otherwise every talent factor stays 1.
		PLPlayer pLPlayer = null;
		if (PLServer.Instance != null && inShipInfo.GetIsPlayerShip())
		{
			pLPlayer = PLServer.Instance.GetCachedFriendlyPlayerOfClass((int)EClass.Engineer);
		}
		float num = 0f;
		if (inShipInfo.ReactorCoolantLevelPercent > 0f)
		{
			// Pump cooling grows with the square of pump state: pump 1 gives 0.2 and pump 0.5
			// gives 0.05. With coolant at zero, num stays 0 and the pump gives no cooling.
			num = Mathf.Pow(inShipInfo.ReactorCoolingPumpState, 2f) * 0.2f;
			float num2 = 1f;
			if (pLPlayer != null)
			{
				num2 = 1f - pLPlayer.Talents[20] * 0.15f;
			}
			// With pump 1 and no talent, coolant falls 0.0015 per second. Each rank of talent 20
			// cuts the drain by 15%.
			inShipInfo.ReactorCoolantLevelPercent -= num * 0.0075f * Time.deltaTime * num2;
		}
		float num3 = 1f;
		if (pLPlayer != null)
		{
			// Each rank of talent 46 lowers heat produced by 2%.
			num3 *= 1f - pLPlayer.Talents[46] * 0.02f;
		}
		// Reads ReactorBoostedOutputMax from the previous call, since it is recomputed further
		// down. With 250 or less, or no reactor, temperature just falls a flat 15 per second.
		if (inShipInfo.MyStats.ReactorBoostedOutputMax > 250f && shipReactor != null)
		{
			// Temperature changes by 135 per second times heat produced minus cooling, where
			// cooling is a base 0.5 plus the pump term. At full usage with HeatOutput 1, unit
			// factors and pump 1, that is (1 - 0.7) * 135 = +40.5 per second. At zero usage with
			// the pump off, it is -67.5 per second.
			inShipInfo.MyStats.ReactorTempCurrent += (Mathf.Clamp01(inShipInfo.MyStats.ReactorTotalUsagePercent) * shipReactor.HeatOutput * inShipInfo.MyStats.ReactorHeatOutputFactor * num3 - (0.5f + num)) * 135f * Time.deltaTime;
		}
		else
		{
			inShipInfo.MyStats.ReactorTempCurrent += -15f * Time.deltaTime;
		}
		// With ReactorTempMax 2000, the range is 140 to 2050. The upper bound lies above max so
		// the overheat test below can be reached.
		inShipInfo.MyStats.ReactorTempCurrent = Mathf.Clamp(inShipInfo.MyStats.ReactorTempCurrent, inShipInfo.MyStats.ReactorTempMax * 0.07f, inShipInfo.MyStats.ReactorTempMax * 1.025f);
		// Only the master client triggers an overheat, and only while reactor cooling is enabled.
		if (inShipInfo.MyStats.ReactorTempCurrent >= inShipInfo.MyStats.ReactorTempMax && inShipInfo.ReactorCoolingEnabled && PhotonNetwork.isMasterClient)
		{
			PLServer.Instance.ServerShipOverheat(inShipInfo.ShipID);
		}
		int num4 = 0;
		// Cached list, rebuilt at most once per second by GetAllPoweredComponents.
		System.Collections.Generic.List<PLPoweredShipComponent> allPoweredComponents = GetAllPoweredComponents(inShipInfo.MyStats);
		float num5 = inShipInfo.AuxOutputPowerAmount;
		if (shipReactor != null)
		{
			// The reactor's share is level-scaled here, so a reactor's level raises the whole
			// ship's power budget.
			num5 += shipReactor.EnergyOutputMax * shipReactor.LevelMultiplier(0.1f);
		}
		if (pLPlayer != null)
		{
			// Each rank of talent 45 raises total output by 2%.
			num5 *= 1f + pLPlayer.Talents[45] * 0.02f;
		}
		// The 0.01 floor means a ship with no reactor and no aux power still reports 0.01 times
		// ReactorOutputFactor. A 20000 reactor at multiplier 1 with factor 1 gives 20000.01.
		inShipInfo.MyStats.ReactorBoostedOutputMax = (0.01f + num5) * inShipInfo.MyStats.ReactorOutputFactor;
		// Conduits 0 to 3 take the per-system sliders; conduit 4 takes the ship-wide total limit.
		if (Time.time - inShipInfo.MyStats.LastReactorSetPowerLevelsTime > 0.5f)
		{
			inShipInfo.MyStats.LastReactorSetPowerLevelsTime = Time.time;
			for (int i = 0; i < 5; i++)
			{
				if (i != 4)
				{
					SetPowerLevels(inShipInfo.MyStats, i, inShipInfo.SystemPowerLevels[i]);
				}
				else
				{
					SetPowerLevels(inShipInfo.MyStats, 4, inShipInfo.ReactorTotalPowerLimitPercent);
				}
			}
		}
		// Null for ship infos that aren't PLShipInfo, which then skip both startup checks.
		PLShipInfo pLShipInfo = inShipInfo as PLShipInfo;
		// Three blocking states each zero usage, output, and every component's input and request
		// limit: overheat, startup step below 1, and switchboard status 0 off. Only the overheat
		// branch sets IsEmergencyCooling; the other two leave it as it was.
		if (inShipInfo.IsReactorOverheated())
		{
			inShipInfo.IsEmergencyCooling = true;
			inShipInfo.MyStats.ReactorTotalUsagePercent = 0f;
			inShipInfo.MyStats.ReactorTotalOutput = 0f;
			foreach (PLPoweredShipComponent item in allPoweredComponents)
			{
				item.InputPower_Watts = 0f;
				item.RequestPowerUsage_Limit = 0f;
			}
		}
		else if (pLShipInfo != null && pLShipInfo.StartupStepIndex < 1)
		{
			inShipInfo.MyStats.ReactorTotalUsagePercent = 0f;
			inShipInfo.MyStats.ReactorTotalOutput = 0f;
			foreach (PLPoweredShipComponent item2 in allPoweredComponents)
			{
				item2.InputPower_Watts = 0f;
				item2.RequestPowerUsage_Limit = 0f;
			}
		}
		else if (pLShipInfo != null && pLShipInfo.StartupSwitchBoard != null && !pLShipInfo.StartupSwitchBoard.GetLateStatus(0))
		{
			inShipInfo.MyStats.ReactorTotalUsagePercent = 0f;
			inShipInfo.MyStats.ReactorTotalOutput = 0f;
			foreach (PLPoweredShipComponent item3 in allPoweredComponents)
			{
				item3.InputPower_Watts = 0f;
				item3.RequestPowerUsage_Limit = 0f;
			}
		}
		else
		{
			// Emergency cooling clears only once none of the blocking states hold.
			inShipInfo.IsEmergencyCooling = false;
			if (inShipInfo.MyStats.ReactorBoostedOutputMax > 0.01f)
			{
				// Divides last pass's ReactorTotalOutput by the new boosted max, since the output
				// total is rebuilt only further down.
				inShipInfo.MyStats.ReactorTotalUsagePercent = inShipInfo.MyStats.ReactorTotalOutput / inShipInfo.MyStats.ReactorBoostedOutputMax;
			}
			else
			{
				inShipInfo.MyStats.ReactorTotalUsagePercent = 0f;
			}
			System.Collections.Generic.List<PLShipComponent> componentsOfType = inShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_REACTOR, includeCargo: false);
			foreach (PLShipComponent item4 in componentsOfType)
			{
				if (typeof(PLReactor).IsAssignableFrom(item4.GetType()))
				{
					PLReactor pLReactor = (PLReactor)item4;
					if (pLReactor != null && pLReactor.isActive)
					{
						num4++;
					}
				}
			}
			float num6 = 0f;
			// Conduit limits are refreshed for every component before any demand is summed.
			foreach (PLPoweredShipComponent item5 in allPoweredComponents)
			{
				if (item5 != null)
				{
					item5.InternalSysInst_PowerLimitPercent = GetInternalSysInstPowerUsagePercentForComponent(item5);
				}
			}
			foreach (PLPoweredShipComponent item6 in allPoweredComponents)
			{
				if (item6.IsPowerActive)
				{
					// A component's demand is its max watts times the smallest of its request
					// limit, its requested percent and its conduit limit.
					num6 += item6.MaxPowerUsage_Watts * Mathf.Min(item6.RequestPowerUsage_Limit, item6.RequestPowerUsage_Percent, item6.InternalSysInst_PowerLimitPercent);
				}
			}
			float num7 = 1f;
			// The allowed output is boosted max times the total limit. When demand exceeds it,
			// every component is cut by the same factor. With 15000 allowed and 20000 demanded,
			// the factor is 0.75, so a 4000 W demand receives 3000 W.
			if (num6 > inShipInfo.MyStats.ReactorBoostedOutputMax * inShipInfo.ReactorTotalPowerLimitPercent)
			{
				num7 = Mathf.Clamp01(inShipInfo.MyStats.ReactorBoostedOutputMax * inShipInfo.ReactorTotalPowerLimitPercent / num6);
			}
			// Rebuilt from zero so the total equals the watts actually handed out; inactive
			// components get 0.
			inShipInfo.MyStats.ReactorTotalOutput = 0f;
			foreach (PLPoweredShipComponent item7 in allPoweredComponents)
			{
				if (item7.IsPowerActive)
				{
					float num8 = item7.MaxPowerUsage_Watts * Mathf.Min(item7.RequestPowerUsage_Limit, item7.RequestPowerUsage_Percent, item7.InternalSysInst_PowerLimitPercent) * num7;
					item7.InputPower_Watts = num8;
					inShipInfo.MyStats.ReactorTotalOutput += num8;
				}
				else
				{
					item7.InputPower_Watts = 0f;
				}
			}
		}
	}

	public override void Tick()
	{
		base.Tick();
		// Only subtype 11 scales output with how hot it runs, from 2% when cold up to full rated
		// output at max. A rated 36000 at 1300 of 2600 gives 18000. The zero check guards the
		// divide.
		if (ShipStats != null && ShipStats.ReactorTempMax != 0f && SubType == 11)
		{
			EnergyOutputMax = OriginalEnergyOutputMax * Mathf.Clamp(ShipStats.ReactorTempCurrent / ShipStats.ReactorTempMax, 0.02f, 1f);
		}
	}

	public static System.Collections.Generic.List<PLPoweredShipComponent> GetAllPoweredComponents(PLShipStats inShipStats)
	{
		// Callers get the same list object each time. A rebuild clears and refills it in place, so
		// added or removed components can take up to a second to appear.
		if (Time.time - inShipStats.LastPoweredComponentUpdateTime > 1f)
		{
			inShipStats.LastPoweredComponentUpdateTime = Time.time;
			inShipStats.AllPoweredComponents.Clear();
			foreach (PLShipComponent allComponent in inShipStats.AllComponents)
			{
				if (allComponent is PLPoweredShipComponent item)
				{
					inShipStats.AllPoweredComponents.Add(item);
				}
			}
		}
		return inShipStats.AllPoweredComponents;
	}

	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand pLRand = new PLRand(inSeed);
		// The subtype comes from the first 7 reactor types by modulo. The level is a draw raised
		// to inRarity, times 2.51, rounded; for draws in 0 to 1 that gives levels 0 to 3. Higher
		// inRarity pushes the draw toward 0, and so toward lower levels.
		return new PLReactor((EReactorType)(pLRand.Next() % 7), Mathf.RoundToInt(Mathf.Pow((float)pLRand.NextDouble(), inRarity) * 2.51f));
	}

	public static PLShipComponent CreateReactorFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		// inSubTypeData is ignored; subtype and level alone define the reactor.
		return new PLReactor((EReactorType)inSubType, inLevel);
	}

	/// <summary>
	/// Scratch list that GetPowerLevelOfType clears and refills on each call.
	/// </summary>
	private static System.Collections.Generic.List<ESlotType> MatchingSlotTypes = new System.Collections.Generic.List<ESlotType>();

	/// <summary>
	/// Returns the fraction of a conduit's capacity in use: input watts of active, powered,
	/// non-cargo components in its slot group, divided by GetMaxUsageOfConduitID. Conduit 4 returns
	/// total reactor usage. An overheated reactor reports 0 for every conduit.
	/// </summary>
	public static float GetPowerLevelOfType(PLShipStats inStats, int inID)
	{
		if (inStats.Ship.IsReactorOverheated())
		{
			return 0f;
		}
		if (inID != 4)
		{
			MatchingSlotTypes.Clear();
			float num = 0f;
			switch (inID)
			{
			// Group 0 is thrusters and warp, 1 computing, sensing and cloaking, 2 shields, 3
			// turrets. Any ID outside 0 to 3 uses group 0.
			case 0:
			default:
				MatchingSlotTypes.Add(ESlotType.E_COMP_THRUSTER);
				MatchingSlotTypes.Add(ESlotType.E_COMP_INERTIA_THRUSTER);
				MatchingSlotTypes.Add(ESlotType.E_COMP_MANEUVER_THRUSTER);
				MatchingSlotTypes.Add(ESlotType.E_COMP_WARP);
				break;
			case 1:
				MatchingSlotTypes.Add(ESlotType.E_COMP_CPU);
				MatchingSlotTypes.Add(ESlotType.E_COMP_SENS);
				MatchingSlotTypes.Add(ESlotType.E_COMP_SENSORDISH);
				MatchingSlotTypes.Add(ESlotType.E_COMP_CLOAKING_SYS);
				break;
			case 2:
				MatchingSlotTypes.Add(ESlotType.E_COMP_SHLD);
				break;
			case 3:
				MatchingSlotTypes.Add(ESlotType.E_COMP_TURRET);
				MatchingSlotTypes.Add(ESlotType.E_COMP_AUTO_TURRET);
				MatchingSlotTypes.Add(ESlotType.E_COMP_MAINTURRET);
				break;
			}
			foreach (PLShipComponent allComponent in inStats.AllComponents)
			{
				// Unpowered and cargo-slot components count toward no conduit.
				if (allComponent == null || !allComponent.IsPowered || allComponent.InCargoSlot())
				{
					continue;
				}
				bool flag = false;
				for (int i = 0; i < MatchingSlotTypes.Count; i++)
				{
					if (allComponent.ActualSlotType == MatchingSlotTypes[i])
					{
						flag = true;
					}
				}
				if (flag && allComponent is PLPoweredShipComponent pLPoweredShipComponent && pLPoweredShipComponent.IsPowerActive)
				{
					num += pLPoweredShipComponent.InputPower_Watts;
				}
			}
			return num / inStats.GetMaxUsageOfConduitID(inID);
		}
		return inStats.ReactorTotalUsagePercent;
	}

	/// <summary>
	/// For conduits 0 to 3, stores the slider and caps each active component's request limit, so
	/// the group's requested watts fit in level times the group's total max watts. Conduit 4 only
	/// stores the total limit.
	/// </summary>
	public static void SetPowerLevels(PLShipStats inShipStats, int inID, float level)
	{
		if (inID < 4)
		{
			inShipStats.Ship.SystemPowerLevels[inID] = level;
			System.Collections.Generic.List<ESlotType> list = new System.Collections.Generic.List<ESlotType>();
			switch (inID)
			{
			case 0:
			default:
				list.Add(ESlotType.E_COMP_THRUSTER);
				list.Add(ESlotType.E_COMP_INERTIA_THRUSTER);
				list.Add(ESlotType.E_COMP_MANEUVER_THRUSTER);
				list.Add(ESlotType.E_COMP_WARP);
				break;
			case 1:
				list.Add(ESlotType.E_COMP_CPU);
				list.Add(ESlotType.E_COMP_SENS);
				list.Add(ESlotType.E_COMP_SENSORDISH);
				list.Add(ESlotType.E_COMP_CLOAKING_SYS);
				break;
			case 2:
				list.Add(ESlotType.E_COMP_SHLD);
				break;
			case 3:
				list.Add(ESlotType.E_COMP_TURRET);
				list.Add(ESlotType.E_COMP_MAINTURRET);
				list.Add(ESlotType.E_COMP_AUTO_TURRET);
				break;
			}
			System.Collections.Generic.List<PLShipComponent> allComponents = inShipStats.AllComponents;
			System.Collections.Generic.List<PLPoweredShipComponent> list2 = new System.Collections.Generic.List<PLPoweredShipComponent>();
			float num = 0f;
			float num2 = 0f;
			foreach (PLShipComponent item2 in allComponents)
			{
				if (item2 == null || !item2.IsPowered)
				{
					continue;
				}
				bool flag = false;
				foreach (ESlotType item3 in list)
				{
					if (item2.ActualSlotType == item3)
					{
						flag = true;
					}
				}
				if (!flag || !(item2 is PLPoweredShipComponent pLPoweredShipComponent))
				{
					continue;
				}
				// Cargo-slot components get a zero limit and add nothing to the group's max watts.
				if (pLPoweredShipComponent.InCargoSlot())
				{
					pLPoweredShipComponent.RequestPowerUsage_Limit = 0f;
					continue;
				}
				if (pLPoweredShipComponent.IsPowerActive)
				{
					// During an overheat, active components are limited to 0 and left out of
					// list2, so the scaling below doesn't touch them.
					if (inShipStats.Ship.IsReactorOverheated())
					{
						pLPoweredShipComponent.RequestPowerUsage_Limit = 0f;
					}
					else
					{
						num += pLPoweredShipComponent.RequestPowerUsage_Percent * pLPoweredShipComponent.MaxPowerUsage_Watts;
						list2.Add(pLPoweredShipComponent);
					}
				}
				// Inactive components still add their max watts, so they enlarge the budget for
				// the active ones.
				num2 += pLPoweredShipComponent.MaxPowerUsage_Watts;
			}
			// With 0.1 or less of boosted output, this block is skipped and every active component
			// in list2 gets limit 0.
			if (inShipStats.ReactorBoostedOutputMax > 0.1f)
			{
				float num3 = num2 / inShipStats.ReactorBoostedOutputMax;
				// The boosted max cancels out, so the budget is level times the group's max watts.
				// Two 6000 W shields at level 0.5, both requesting 100%, give a budget of 6000
				// against 12000 requested, so each limit becomes 0.5.
				float num4 = level * num3 * inShipStats.ReactorBoostedOutputMax;
				float num5 = 1f;
				if (num > num4)
				{
					num5 = num4 / num;
				}
				{
					foreach (PLPoweredShipComponent item4 in list2)
					{
						item4.RequestPowerUsage_Limit = item4.RequestPowerUsage_Percent * num5;
					}
					return;
				}
			}
			foreach (PLPoweredShipComponent item5 in list2)
			{
				item5.RequestPowerUsage_Limit = 0f;
			}
		}
		else if (inID == 4)
		{
			// Stores the ship-wide limit that ShipUpdate applies to total output.
			inShipStats.Ship.ReactorTotalPowerLimitPercent = level;
		}
	}

	public override void Unequip()
	{
		base.Unequip();
	}

	public override void Equip()
	{
		base.Equip();
		// Keeps the same fraction of max temperature when this reactor is fitted, using its
		// unscaled TempMax. A ship at 1000 of 2000 moves to 1300 for a TempMax of 2600; anything
		// above max lands at this reactor's full TempMax.
		ShipStats.ReactorTempCurrent = Mathf.Clamp01(ShipStats.ReactorTempCurrent / ShipStats.ReactorTempMax) * TempMax;
	}
}
