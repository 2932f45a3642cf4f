/*
 * Programs run from a ship's program slot, and each subtype either sends a virus or triggers an
 * effect on its own ship. Programs earn charges, stored in Level, through the warp drive's
 * ChargePrograms. Execute fires only once Level reaches MaxLevelCharges and resets Level to 0. The
 * master client issues virus sends as RPCs, while timed boosts record Time.time and
 * FinalLateAddStats applies them on each stat pass while the window lasts. After every run each
 * CPU component is told through WhenProgramIsRun, and MakesSenseToRun holds the bot rules for when
 * to run a program.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class PLWarpDriveProgram : PLShipComponent
{
	/// <summary>
	/// Chooses the send-a-virus branch in ExecuteBasedOnType and the virus rule in MakesSenseToRun.
	/// </summary>
	public bool IsVirus;

	/// <summary>
	/// NONE for non-virus programs, otherwise the virus subtype to send.
	/// </summary>
	public EVirusType VirusType;

	/// <summary>
	/// Execute needs Level at or above this: Level 2 of 3 does nothing, while 3 of 3 runs.
	/// </summary>
	public int MaxLevelCharges;

	public string ShortName;

	private float VirusBroadcastTime;

	/// <summary>
	/// Each timed effect keeps a duration in seconds, a strength and the Time.time of its last run.
	/// Only the running subtype's trio is set; the others stay 0, so their window test "elapsed
	/// &lt; 0" is false and they never apply. Example: a last run of -1000 at Time.time 5 gives
	/// 1005 s elapsed, beyond every duration, so the effect is off.
	/// </summary>
	private float ShieldBooster_ActiveTime;

	private float ShieldBooster_BoostAmount;

	private float ShieldBooster_LastActivationTime;

	private float ThrusterBooster_ActiveTime;

	private float ThrusterBooster_BoostAmount;

	private float ThrusterBooster_LastActivationTime;

	private float Detector_ActiveTime;

	private float Detector_BoostAmount;

	private float Detector_LastActivationTime;

	private float Barrage_ActiveTime;

	private float Barrage_BoostAmount;

	private float Barrage_LastActivationTime;

	private float Overcharge_ActiveTime;

	private float Overcharge_BoostAmount;

	private float Overcharge_LastActivationTime;

	private float HullFlaw_ActiveTime;

	private float HullFlaw_LastActivationTime;

	private float ShutdownDefenses_ActiveTime;

	private float ShutdownDefenses_LastActivationTime;

	/// <summary>
	/// Level is the charges held (the warp drive adds them per jump), up to MaxLevelCharges (at
	/// most the 5 squares the program screen shows). Virus programs send the matching EVirusType;
	/// RAND_LARGE sends the corruption virus. Timed programs get their boost and duration, with the
	/// last activation far in the past so they start inactive. Prices are sell prices.
	/// </summary>
	public PLWarpDriveProgram(EWarpDriveProgramType inType, int inLevel = 0, int inSubTypeData = 0)
	{
		ActualSlotType = ESlotType.E_COMP_PROGRAM;
		SubType = (int)inType;
		Level = inLevel;
		SubTypeData = (short)inSubTypeData;
		Name = GetNameFromSubtype(inType);
		// Reset before the switch so only virus subtypes carry a virus type.
		VirusType = EVirusType.NONE;
		switch (inType)
		{
		case EWarpDriveProgramType.SITTING_DUCK_VIRUS_PROGRAM:
			ShortName = "DUCK";
			MaxLevelCharges = 3;
			m_MarketPrice = 2500;
			Desc = "Sends a virus that shuts down the target's thrusters.";
			IsVirus = true;
			VirusType = EVirusType.SITTING_DUCK;
			break;
		case EWarpDriveProgramType.PHALANX_VIRUS_PROGRAM:
			ShortName = "PHLX";
			MaxLevelCharges = 3;
			m_MarketPrice = 2500;
			Desc = "Sends a virus that stops the target's shields from charging.";
			IsVirus = true;
			VirusType = EVirusType.PHALANX;
			break;
		case EWarpDriveProgramType.THRUSTER_BOOST:
			ShortName = "THRST";
			MaxLevelCharges = 2;
			m_MarketPrice = 1500;
			Desc = "Raises thrust by 50% for 15 seconds.";
			ThrusterBooster_ActiveTime = 15f;
			ThrusterBooster_BoostAmount = 0.5f;
			ThrusterBooster_LastActivationTime = -1000f;
			break;
		case EWarpDriveProgramType.DETECTOR:
			ShortName = "DTCT";
			MaxLevelCharges = 2;
			m_MarketPrice = 1500;
			Desc = "Doubles all sensor detection for 20 seconds.";
			Detector_ActiveTime = 20f;
			Detector_BoostAmount = 2f;
			Detector_LastActivationTime = -1000f;
			break;
		case EWarpDriveProgramType.SHIELD_BOOSTER:
			ShortName = "SHLD";
			MaxLevelCharges = 2;
			m_MarketPrice = 2000;
			Desc = "Adds 30 to the shield charge rate for 10 seconds.";
			ShieldBooster_ActiveTime = 10f;
			ShieldBooster_BoostAmount = 30f;
			ShieldBooster_LastActivationTime = -1000f;
			break;
		case EWarpDriveProgramType.INSTANT_WARP_CHARGE:
			ShortName = "WARP";
			MaxLevelCharges = 5;
			m_MarketPrice = 4000;
			Desc = "Fully charges the warp drive at once.";
			break;
		case EWarpDriveProgramType.FULL_HEAL_ALL_SYSTEMS:
			ShortName = "HEAL";
			MaxLevelCharges = 4;
			m_MarketPrice = 3500;
			Desc = "Fully repairs every ship system.";
			break;
		case EWarpDriveProgramType.REMOVE_ALL_VIRUSES:
			ShortName = "AV";
			MaxLevelCharges = 3;
			m_MarketPrice = 2000;
			Desc = "Removes all hostile viruses from the ship.";
			break;
		case EWarpDriveProgramType.GENTLEMENS_WELCOME:
			ShortName = "GENT";
			MaxLevelCharges = 3;
			m_MarketPrice = 3000;
			Desc = "Sends a virus that keeps the target's quantum shields down.";
			IsVirus = true;
			VirusType = EVirusType.GENTLEMENS_WELCOME;
			break;
		case EWarpDriveProgramType.SIPHEN:
			ShortName = "SIPH";
			MaxLevelCharges = 3;
			m_MarketPrice = 3000;
			Desc = "Sends a virus that siphons credits from the target.";
			IsVirus = true;
			VirusType = EVirusType.STEAL_CREDITS;
			break;
		case EWarpDriveProgramType.WARP_DISABLE_VIRUS_PROGRAM:
			ShortName = "NOWRP";
			MaxLevelCharges = 3;
			m_MarketPrice = 3000;
			Desc = "Sends a virus that stops the target's warp charge.";
			IsVirus = true;
			VirusType = EVirusType.WARP_DISABLE;
			break;
		case EWarpDriveProgramType.TROJAN_HORSE_VIRUS_PROGRAM:
			ShortName = "BKDR";
			MaxLevelCharges = 4;
			m_MarketPrice = 2500;
			Desc = "Sends a virus that drops the target's cyber defense to zero.";
			IsVirus = true;
			VirusType = EVirusType.TROJAN_HORSE;
			break;
		case EWarpDriveProgramType.BLOCK_LONG_RANGE_COMMS:
			ShortName = "BLOCK";
			MaxLevelCharges = 4;
			m_MarketPrice = 2000;
			Desc = "Blocks long range communications.";
			break;
		case EWarpDriveProgramType.RAND_SMALL:
			ShortName = "0x84";
			MaxLevelCharges = 2;
			m_MarketPrice = 1500;
			Desc = "Sends an unknown virus. It may infect your own ship.";
			IsVirus = true;
			VirusType = EVirusType.RAND_SMALL;
			break;
		case EWarpDriveProgramType.CAPACITOR:
			ShortName = "CAP";
			MaxLevelCharges = 3;
			m_MarketPrice = 3000;
			Desc = "Gives 3 charges to the other programs.";
			break;
		case EWarpDriveProgramType.RAND_LARGE:
			ShortName = "0xF5";
			MaxLevelCharges = 4;
			m_MarketPrice = 2500;
			Desc = "Sends an unknown virus that corrupts the target's screens.";
			IsVirus = true;
			VirusType = EVirusType.CORRUPTION;
			break;
		case EWarpDriveProgramType.SYBER_SHEILD:
			ShortName = "SYBR";
			MaxLevelCharges = 3;
			m_MarketPrice = 3500;
			Desc = "Sends a virus that cuts the target's turret damage by 30%.";
			IsVirus = true;
			VirusType = EVirusType.SYBER_SHIELD;
			break;
		case EWarpDriveProgramType.BARRAGE:
			ShortName = "BRRG";
			MaxLevelCharges = 3;
			m_MarketPrice = 4000;
			Desc = "Raises turret damage by 50% for 10 seconds.";
			Barrage_ActiveTime = 10f;
			Barrage_BoostAmount = 1.5f;
			Barrage_LastActivationTime = -1000f;
			break;
		case EWarpDriveProgramType.OVERCHARGE:
			ShortName = "OVCH";
			MaxLevelCharges = 3;
			m_MarketPrice = 4000;
			Desc = "Raises reactor output by 30% for 15 seconds.";
			Overcharge_ActiveTime = 15f;
			Overcharge_BoostAmount = 1.3f;
			Overcharge_LastActivationTime = -1000f;
			break;
		case EWarpDriveProgramType.HULL_POWERED_ARMOR_FLAW:
			ShortName = "FLAW";
			MaxLevelCharges = 3;
			m_MarketPrice = 3500;
			Desc = "Sends a virus that halves the target's hull armor.";
			IsVirus = true;
			VirusType = EVirusType.ARMOR_FLAW;
			break;
		case EWarpDriveProgramType.SYBER_THREAT:
			ShortName = "THRT";
			MaxLevelCharges = 3;
			m_MarketPrice = 2000;
			Desc = "Runs against the targeted ship.";
			break;
		case EWarpDriveProgramType.SHUTDOWN_DEFENSES:
			ShortName = "SHTDN";
			MaxLevelCharges = 5;
			m_MarketPrice = 6000;
			Desc = "Sends a virus that takes down the target's shields, armor and cyber defense.";
			IsVirus = true;
			VirusType = EVirusType.SHUTDOWN_DEFENSES;
			break;
		default:
			ShortName = "PRGM";
			MaxLevelCharges = 3;
			m_MarketPrice = 1500;
			Desc = string.Empty;
			break;
		}
	}

	/// <summary>
	/// Display names by subtype; any unlisted value falls to the default.
	/// </summary>
	public static string GetNameFromSubtype(EWarpDriveProgramType subtype)
	{
		switch (subtype)
		{
		case EWarpDriveProgramType.SITTING_DUCK_VIRUS_PROGRAM:
			return "Sitting Duck [VIRUS]";
		case EWarpDriveProgramType.GENTLEMENS_WELCOME:
			return "Gentleman's Welcome [VIRUS]";
		case EWarpDriveProgramType.SIPHEN:
			return "Siphon Credits [VIRUS]";
		case EWarpDriveProgramType.WARP_DISABLE_VIRUS_PROGRAM:
			return "Warp Disable [VIRUS]";
		case EWarpDriveProgramType.PHALANX_VIRUS_PROGRAM:
			return "Phalanx [VIRUS]";
		case EWarpDriveProgramType.TROJAN_HORSE_VIRUS_PROGRAM:
			return "Backdoor [VIRUS]";
		case EWarpDriveProgramType.BLOCK_LONG_RANGE_COMMS:
			return "Block Long Range Comms";
		case EWarpDriveProgramType.SHIELD_BOOSTER:
			return "Emergency Shield Boosting";
		case EWarpDriveProgramType.INSTANT_WARP_CHARGE:
			return "Instant Warp Charge";
		case EWarpDriveProgramType.CAPACITOR:
			return "Capacitor";
		case EWarpDriveProgramType.DETECTOR:
			return "Detector";
		case EWarpDriveProgramType.THRUSTER_BOOST:
			return "Thrust Booster";
		case EWarpDriveProgramType.FULL_HEAL_ALL_SYSTEMS:
			return "Instant System Self-Healing";
		case EWarpDriveProgramType.REMOVE_ALL_VIRUSES:
			return "Instant AntiVirus";
		case EWarpDriveProgramType.RAND_SMALL:
			return "0x84B7A2 [VIRUS]";
		case EWarpDriveProgramType.RAND_LARGE:
			return "0xF592B1 [VIRUS]";
		case EWarpDriveProgramType.BARRAGE:
			return "Barrage";
		case EWarpDriveProgramType.OVERCHARGE:
			return "OverCharge";
		case EWarpDriveProgramType.SYBER_SHEILD:
			return "Syber's Shield [VIRUS]";
		case EWarpDriveProgramType.SYBER_THREAT:
			return "Syber Threat";
		case EWarpDriveProgramType.HULL_POWERED_ARMOR_FLAW:
			return "Armor Flaw [VIRUS]";
		case EWarpDriveProgramType.SHUTDOWN_DEFENSES:
			return "Shutdown Defenses [VIRUS]";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Describes the slot type, upper-cased, rather than the program itself.
	/// </summary>
	public override string GetShortDesc()
	{
		return PLShipComponent.GetStringForType(ActualSlotType).ToUpper();
	}

	/// <summary>
	/// The sell price is the listed price; the buy price adds 20% and rounds. Example: 2500 sells
	/// for 2500 and buys for 3000, and 1500 buys for 1800.
	/// </summary>
	public override int GetScaledMarketPrice(bool inIsSellPrice)
	{
		if (inIsSellPrice)
		{
			return m_MarketPrice;
		}
		return Mathf.RoundToInt(m_MarketPrice * 1.2f);
	}

	/// <summary>
	/// Without a full charge nothing happens, not even the CPU notification.
	/// </summary>
	public virtual void Execute()
	{
		if (Level >= MaxLevelCharges)
		{
			ExecuteBasedOnType();
		}
	}

	public override void Unequip()
	{
		SubTypeData = -1;
		base.Unequip();
	}

	/// <summary>
	/// Spends every charge before the effect, so one fill gives one run whatever the effect does.
	/// </summary>
	protected virtual void ExecuteBasedOnType()
	{
		Level = 0;
		EWarpDriveProgramType subType = (EWarpDriveProgramType)SubType;
		if (IsVirus)
		{
			// Virus sends happen only on the master client; elsewhere a virus program still loses
			// its charges and notifies CPUs but sends nothing.
			if (PhotonNetwork.isMasterClient && PLServer.Instance != null)
			{
				if (VirusType == EVirusType.RAND_SMALL)
				{
					// Random.Range(0, 2) returns 0 or 1, so half the runs queue the virus as usual
					// and half infect this ship instead.
					if (Random.Range(0, 2) == 0)
					{
						// The per-ship queue counter is post-incremented, so each send from a ship
						// carries a new sequence number, along with the server-ms time it was
						// sent.
						PLServer.Instance.photonView.RPC("AddToSendQueue", PhotonTargets.All, ShipStats.Ship.ShipID, ShipStats.Ship.VirusSendQueueCounter++, (int)VirusType, PLServer.Instance.GetEstimatedServerMs());
					}
					else
					{
						// For self-infection, the virus names this ship as sender and as already
						// infected and is added straight to its own components. The other clients
						// are then sent the ship ID, the new NetID and the server-ms time.
						PLVirus pLVirus = new PLVirus(VirusType, 0, 0);
						pLVirus.Sender = ShipStats.Ship;
						pLVirus.InitialTime = PLServer.Instance.GetEstimatedServerMs();
						pLVirus.InfectionCompletedOnShips.Add(ShipStats.Ship.ShipID);
						PLShipComponent pLShipComponent = ShipStats.AddShipComponent(pLVirus);
						PLServer.Instance.photonView.RPC("SetupSelfInfectedVirus", PhotonTargets.Others, ShipStats.Ship.ShipID, pLShipComponent.NetID, PLServer.Instance.GetEstimatedServerMs());
					}
				}
				else
				{
					// Every other virus subtype is always queued, with the same arguments as the
					// coin-flip send.
					PLServer.Instance.photonView.RPC("AddToSendQueue", PhotonTargets.All, ShipStats.Ship.ShipID, ShipStats.Ship.VirusSendQueueCounter++, (int)VirusType, PLServer.Instance.GetEstimatedServerMs());
				}
			}
		}
		else
		{
			switch (subType)
			{
			case EWarpDriveProgramType.REMOVE_ALL_VIRUSES:
				ShipStats.Ship.RemoveHostileViruses();
				break;
			// Gives 3 charges through the warp drive's ChargePrograms in place of its node count;
			// with no warp drive installed no program gains charges.
			case EWarpDriveProgramType.CAPACITOR:
			{
				PLWarpDrive shipComponent = ShipStats.GetShipComponent<PLWarpDrive>(ESlotType.E_COMP_WARP);
				if (shipComponent != null)
				{
					shipComponent.ChargePrograms(chargeToFull: false, 3);
				}
				break;
			}
			case EWarpDriveProgramType.BLOCK_LONG_RANGE_COMMS:
				// Sets the server-wide flag; running this program never clears it.
				if (PLServer.Instance != null)
				{
					PLServer.Instance.LongRangeCommsDisabled = true;
				}
				break;
			// Timed boosts only stamp Time.time here; FinalLateAddStats applies them while the
			// time since the stamp is under the duration. A second run restarts the window instead
			// of stacking.
			case EWarpDriveProgramType.SHIELD_BOOSTER:
				ShieldBooster_LastActivationTime = Time.time;
				break;
			case EWarpDriveProgramType.THRUSTER_BOOST:
				ThrusterBooster_LastActivationTime = Time.time;
				break;
			case EWarpDriveProgramType.DETECTOR:
				Detector_LastActivationTime = Time.time;
				break;
			case EWarpDriveProgramType.BARRAGE:
				Barrage_LastActivationTime = Time.time;
				break;
			case EWarpDriveProgramType.OVERCHARGE:
				Overcharge_LastActivationTime = Time.time;
				break;
			// All three charge levels go to full and the stage jumps straight to ready.
			case EWarpDriveProgramType.INSTANT_WARP_CHARGE:
				ShipStats.Ship.WarpChargeState_Levels[0] = 1f;
				ShipStats.Ship.WarpChargeState_Levels[1] = 1f;
				ShipStats.Ship.WarpChargeState_Levels[2] = 1f;
				ShipStats.Ship.WarpChargeStage = EWarpChargeStage.E_WCS_READY;
				break;
			// Each of the four systems is restored to max health if present; a missing one is
			// skipped.
			case EWarpDriveProgramType.FULL_HEAL_ALL_SYSTEMS:
				if (ShipStats.Ship.EngineeringSystem != null)
				{
					ShipStats.Ship.EngineeringSystem.Health = ShipStats.Ship.EngineeringSystem.MaxHealth;
				}
				if (ShipStats.Ship.ComputerSystem != null)
				{
					ShipStats.Ship.ComputerSystem.Health = ShipStats.Ship.ComputerSystem.MaxHealth;
				}
				if (ShipStats.Ship.WeaponsSystem != null)
				{
					ShipStats.Ship.WeaponsSystem.Health = ShipStats.Ship.WeaponsSystem.MaxHealth;
				}
				if (ShipStats.Ship.LifeSupportSystem != null)
				{
					ShipStats.Ship.LifeSupportSystem.Health = ShipStats.Ship.LifeSupportSystem.MaxHealth;
				}
				break;
			}
		}
		// Every run, virus or not, ends by telling each CPU component which program ran.
		List<PLShipComponent> componentsOfType = ShipStats.GetComponentsOfType(ESlotType.E_COMP_CPU);
		for (int i = 0; i < componentsOfType.Count; i++)
		{
			if (componentsOfType[i] is PLCPU pLCPU)
			{
				pLCPU.WhenProgramIsRun(this);
			}
		}
	}

	public override string GetExtraLineLeft()
	{
		return string.Empty;
	}

	public override string GetExtraLineRight()
	{
		return string.Empty;
	}

	public override void Tick()
	{
		base.Tick();
	}

	/// <summary>
	/// Level holds charges, so the shown level is fixed at 1.
	/// </summary>
	public override string GetLevelForDisplay()
	{
		return "1";
	}

	/// <summary>
	/// Each window is tested on its own against Time.time. Boosts multiply thrust by 1.5, detection
	/// by 2, turret damage by 1.5 and reactor output by 1.3, and add 30 to shield charge rate and
	/// its max. Example: a thrust boost run at Time.time 100 applies until just before 115.
	/// </summary>
	public override void FinalLateAddStats(PLShipStats inStats)
	{
		base.FinalLateAddStats(inStats);
		if (Time.time - ThrusterBooster_LastActivationTime < ThrusterBooster_ActiveTime)
		{
			inStats.ThrustOutputCurrent *= 1f + ThrusterBooster_BoostAmount;
			inStats.ThrustOutputMax *= 1f + ThrusterBooster_BoostAmount;
		}
		if (Time.time - Detector_LastActivationTime < Detector_ActiveTime)
		{
			inStats.EMDetection *= Detector_BoostAmount;
			inStats.QTDetection *= Detector_BoostAmount;
			inStats.RADetection *= Detector_BoostAmount;
			inStats.LFDetection *= Detector_BoostAmount;
		}
		if (Time.time - Barrage_LastActivationTime < Barrage_ActiveTime)
		{
			inStats.TurretDamageFactor *= Barrage_BoostAmount;
		}
		if (Time.time - Overcharge_LastActivationTime < Overcharge_ActiveTime)
		{
			inStats.ReactorOutputFactor *= Overcharge_BoostAmount;
		}
		if (Time.time - ShieldBooster_LastActivationTime < ShieldBooster_ActiveTime)
		{
			inStats.ShieldsChargeRate += ShieldBooster_BoostAmount;
			inStats.ShieldsChargeRateMax += ShieldBooster_BoostAmount;
		}
	}

	/// <summary>
	/// Rebuilds from stored subtype, level and data; timed windows come back inactive because the
	/// constructor resets their last run.
	/// </summary>
	public static PLShipComponent CreateWarpDriveProgramFromHash(int inSubType, int inLevel, short inSubTypeData)
	{
		return new PLWarpDriveProgram((EWarpDriveProgramType)inSubType, inLevel, inSubTypeData);
	}

	/// <summary>
	/// The subtype is Next() % 8, so for a non-negative draw only the first eight enum values
	/// occur; programs start without charges.
	/// </summary>
	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand pLRand = new PLRand(inSeed);
		return new PLWarpDriveProgram((EWarpDriveProgramType)(pLRand.Next() % 8), 0, 0);
	}

	/// <summary>
	/// Bot rule for running a program now. Virus programs need a nonzero GetPriorityLevel(20) value
	/// p and at least one target, then must pass a per-call roll. The draw lies in [0, 2 − 0.4p)
	/// and must be under 0.01, so p = 1 gives about 0.6% and p = 4 gives 2.5%.
	/// </summary>
	public bool MakesSenseToRun(PLBot inBot, int numVirusTargets, int numVirusesIHave)
	{
		if (IsVirus)
		{
			return inBot.PlayerOwner.GetPriorityLevel(20) != 0 && numVirusTargets > 0 && Random.Range(0f, 2f - inBot.PlayerOwner.GetPriorityLevel(20) * 0.4f) < 0.01f;
		}
		switch (SubType)
		{
		// Subtypes without a rule below always make sense.
		default:
			return true;
		// Needs a hit within the last 10 s, shields under 10% of max and alert level above 1.
		case 4:
			if (Time.time - ShipStats.Ship.LastDamageRecievedTime < 10f && ShipStats.ShieldsCurrent < ShipStats.ShieldsMax * 0.1f)
			{
				return ShipStats.Ship.AlertLevel > 1;
			}
			return false;
		// Same as the rule above, but with shields under half of max.
		case 14:
			if (Time.time - ShipStats.Ship.LastDamageRecievedTime < 10f && ShipStats.ShieldsCurrent < ShipStats.ShieldsMax * 0.5f)
			{
				return ShipStats.Ship.AlertLevel > 1;
			}
			return false;
		// Needs a target ship and alert level above 1.
		case 17:
		case 20:
			if (ShipStats.Ship.TargetShip != null)
			{
				return ShipStats.Ship.AlertLevel > 1;
			}
			return false;
		// Needs reactor usage over half, a target ship and alert level above 1.
		case 18:
			if (ShipStats.ReactorTotalUsagePercent > 0.5f && ShipStats.Ship.TargetShip != null)
			{
				return ShipStats.Ship.AlertLevel > 1;
			}
			return false;
		// With a target and any alert, rolls weighted by repair importance r: the draw in [0, 1 −
		// r) must be under 0.01, so r = 0.5 gives 2%. The roll counts only when r exceeds 0.2.
		case 6:
			if (ShipStats.Ship.TargetShip != null && ShipStats.Ship.AlertLevel > 0)
			{
				float repairSystemImportance = inBot.GetRepairSystemImportance();
				return Random.Range(0f, 1f - repairSystemImportance) < 0.01f && repairSystemImportance > 0.2f;
			}
			return false;
		// Needs the three warp charge levels to average under half while prepping; for example
		// 0.2, 0.4 and 0.3 average 0.3. It also needs a hit in the last 10 s, shields under 10%,
		// hull under 20% and alert above 1.
		case 5:
		{
			float num = (ShipStats.Ship.WarpChargeState_Levels[0] + ShipStats.Ship.WarpChargeState_Levels[1] + ShipStats.Ship.WarpChargeState_Levels[2]) / 3f;
			if (num < 0.5f && ShipStats.Ship.WarpChargeStage == EWarpChargeStage.E_WCS_PREPPING && Time.time - ShipStats.Ship.LastDamageRecievedTime < 10f && ShipStats.ShieldsCurrent < ShipStats.ShieldsMax * 0.1f && ShipStats.Ship.AlertLevel > 1 && ShipStats.HullCurrent < ShipStats.HullMax * 0.2f)
			{
				return ShipStats.Ship.AlertLevel > 1;
			}
			return false;
		}
		// Needs at least one virus aboard, a hit in the last 10 s and shields under 10%, then
		// alert above 1.
		case 7:
			if (numVirusesIHave > 0 && Time.time - ShipStats.Ship.LastDamageRecievedTime < 10f && ShipStats.ShieldsCurrent < ShipStats.ShieldsMax * 0.1f)
			{
				return ShipStats.Ship.AlertLevel > 1;
			}
			return false;
		}
	}
}
