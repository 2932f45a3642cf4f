/*
 * Represents one virus infection on a ship. Its subtype picks a stat penalty that
 * FinalLateAddStats applies to the host, while Update runs per-frame corruption or credit
 * siphoning. Update then flags the component to self-destruct once the infection window, kept in
 * estimated server milliseconds, has run out. Equip supplies the infection start: the master
 * client stamps it, other clients ask the master for it by RPC, and expiry waits until it is
 * known.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class PLVirus : PLShipComponent
{
	public float Corruption_Amt;

	public int TimeLimitMs;

	public int InfectionTimeLimitMs;

	/// <summary>
	/// int.MinValue means the start is not known yet; Update never expires the virus while it holds
	/// that value.
	/// </summary>
	public int InitialInfectionTime;

	public int InitialTime;

	/// <summary>
	/// Ship that launched the virus; SiphenUpdate does nothing while it is null and compares it
	/// with the player ship to choose which side gains.
	/// </summary>
	public PLShipInfoBase Sender;

	public bool InitialSendDone;

	public Dictionary<int, int> AttemptCounterMap = new Dictionary<int, int>();

	/// <summary>
	/// Time.time of the last siphon roll, limiting rolls to one per 0.5 s.
	/// </summary>
	private float LastSiphenAttemptTime;

	/// <summary>
	/// Ship IDs this virus has already infected; the self-infection path adds the sender's own ID.
	/// </summary>
	public List<int> InfectionCompletedOnShips = new List<int>();

	private float LocalLifetime;

	/// <summary>
	/// A virus may be sent for TimeLimitMs (30 s) and stays on an infected ship for
	/// InfectionTimeLimitMs (60 s; corruption, which builds up over 200 s, stays 200 s). The
	/// infection start stays int.MinValue until Equip or the master sets it.
	/// </summary>
	public PLVirus(EVirusType inType, int inLevel, int inSubTypeData)
	{
		ActualSlotType = ESlotType.E_COMP_VIRUS;
		SubType = (int)inType;
		Level = inLevel;
		SubTypeData = (short)inSubTypeData;
		TimeLimitMs = 30000;
		InfectionTimeLimitMs = 60000;
		InitialInfectionTime = int.MinValue;
		switch (inType)
		{
		case EVirusType.SITTING_DUCK:
			Name = "Sitting Duck";
			Desc = "Shuts down the infected ship's thrusters.";
			break;
		case EVirusType.GENTLEMENS_WELCOME:
			Name = "Gentleman's Welcome";
			Desc = "Keeps the infected ship's quantum shields from coming up.";
			break;
		case EVirusType.STEAL_CREDITS:
			Name = "Siphon Credits";
			Desc = "Siphons credits from the infected ship.";
			break;
		case EVirusType.WARP_DISABLE:
			Name = "Warp Disable";
			Desc = "Stops the infected ship's warp charge.";
			break;
		case EVirusType.PHALANX:
			Name = "Phalanx";
			Desc = "Stops the infected ship's shields from charging.";
			break;
		case EVirusType.TROJAN_HORSE:
			Name = "Backdoor";
			Desc = "Drops the infected ship's cyber defense to zero.";
			break;
		case EVirusType.BREATHLESS:
			Name = "Breathless";
			Desc = "Stops the infected ship's oxygen refill.";
			break;
		case EVirusType.SYBER_SHIELD:
			Name = "Syber's Shield";
			Desc = "Cuts the infected ship's turret damage by 30%.";
			break;
		case EVirusType.ARMOR_FLAW:
			Name = "Armor Flaw";
			Desc = "Halves the infected ship's hull armor.";
			break;
		case EVirusType.SHUTDOWN_DEFENSES:
			Name = "Shutdown Defenses";
			Desc = "Takes down the infected ship's shields, armor and cyber defense.";
			break;
		case EVirusType.CORRUPTION:
			Name = "0xF592B1";
			Desc = "Slowly corrupts the infected ship's screens.";
			InfectionTimeLimitMs = 200000;
			break;
		case EVirusType.RAND_SMALL:
			Name = "0x84B7A2";
			Desc = "Disables one pair of the infected ship's systems.";
			break;
		default:
			Name = "Virus";
			break;
		}
	}

	/// <summary>
	/// Subtypes without a case here (siphon, corruption, Gentleman's Welcome) change no stats; the
	/// rest zero or scale the host's values.
	/// </summary>
	public override void FinalLateAddStats(PLShipStats inStats)
	{
		switch ((EVirusType)SubType)
		{
		case EVirusType.SITTING_DUCK:
			inStats.ThrustOutputCurrent = 0f;
			break;
		case EVirusType.WARP_DISABLE:
			inStats.WarpChargeRate = 0f;
			break;
		case EVirusType.BREATHLESS:
			inStats.OxygenRefillRate = 0f;
			break;
		case EVirusType.PHALANX:
			inStats.ShieldsChargeRate = 0f;
			break;
		case EVirusType.TROJAN_HORSE:
			inStats.CyberDefenseRating = 0f;
			break;
		case EVirusType.SYBER_SHIELD:
			// Multiplies rather than sets, so it compounds with other factors: 1.5 becomes 1.05.
			inStats.TurretDamageFactor *= 0.7f;
			break;
		case EVirusType.ARMOR_FLAW:
			inStats.HullArmor *= 0.5f;
			break;
		case EVirusType.SHUTDOWN_DEFENSES:
			inStats.ShieldsChargeRate = 0f;
			inStats.ShieldsCurrent = 0f;
			inStats.CyberDefenseRating = 0f;
			inStats.HullArmor = 0f;
			inStats.QuantumShieldsCanBeEnabled = false;
			break;
		// At most one branch applies; while NetID is -1 none does, so the virus has no effect
		// before it gets a network ID.
		case EVirusType.RAND_SMALL:
			if (ShouldApplyRandSmallEffectID(0))
			{
				inStats.CyberDefenseRating = 0f;
				inStats.ShieldsChargeRate = 0f;
			}
			else if (ShouldApplyRandSmallEffectID(1))
			{
				inStats.ThrustOutputCurrent = 0f;
				inStats.WarpChargeRate = 0f;
			}
			else if (ShouldApplyRandSmallEffectID(2))
			{
				inStats.EMDetection = 0f;
				inStats.EMSignature *= 3f;
			}
			else if (ShouldApplyRandSmallEffectID(3))
			{
				inStats.ThrustOutputCurrent = 0f;
				inStats.ShieldsChargeRate = 0f;
			}
			break;
		}
	}

	/// <summary>
	/// Gives the same answer for the same NetID and galaxy seed. Example: NetID 37 and seed 10 give
	/// 47 % 4 = 3, so only ID 3 returns true. A negative sum gives a negative remainder in C#,
	/// which matches no ID.
	/// </summary>
	private bool ShouldApplyRandSmallEffectID(int inID)
	{
		if (SubType == 14 && base.NetID != -1)
		{
			int num = (base.NetID + PLServer.Instance.GalaxySeed) % 4;
			return inID == num;
		}
		return false;
	}

	public override void Update()
	{
		switch ((EVirusType)SubType)
		{
		case EVirusType.CORRUPTION:
			CorruptionUpdate();
			break;
		case EVirusType.STEAL_CREDITS:
			SiphenUpdate();
			break;
		}
		LocalLifetime += Time.deltaTime;
		// The 1 s grace and the sentinel check keep a new virus alive until its start is known;
		// after that, leaving the window measured from that start flags the component to
		// self-destruct.
		if (LocalLifetime > 1f && PLServer.Instance != null && ShipStats != null && InitialInfectionTime != int.MinValue && !PLGlobal.WithinTimeLimit(PLServer.Instance.GetEstimatedServerMs(), InitialInfectionTime, InfectionTimeLimitMs))
		{
			ShouldSelfDestruct = true;
		}
	}

	/// <summary>
	/// Adds 0.005 per second of frame time, so from 0 it reaches the cap after 200 s, in step with
	/// the 200000 ms infection limit of this subtype.
	/// </summary>
	private void CorruptionUpdate()
	{
		Corruption_Amt += Time.deltaTime * 0.005f;
		Corruption_Amt = Mathf.Clamp01(Corruption_Amt);
	}

	public override void Equip()
	{
		base.Equip();
		// A start that is already set is kept. Only the master stamps it, so clients share one
		// server-ms value; a non-master sends the ship ID and NetID to ask the master.
		if (InitialInfectionTime == int.MinValue)
		{
			if (PhotonNetwork.isMasterClient)
			{
				InitialInfectionTime = PLServer.Instance.GetEstimatedServerMs();
				Debug.Log("PLVirus::Equip");
			}
			else if (PLServer.Instance != null)
			{
				PLServer.Instance.photonView.RPC("AskServerForVirusSetupInfo", PhotonTargets.MasterClient, ShipStats.Ship.ShipID, base.NetID);
			}
		}
		if (PhotonNetwork.isMasterClient)
		{
			ShipStats.Ship.AlertLevel = 2;
		}
	}

	private void SiphenUpdate()
	{
		// Runs on the master only, and only while the infected ship holds more than 120
		// left-behind credits. Each roll, at most one per 0.5 s, draws an amount from 60 to 119,
		// since the int overload of Random.Range excludes 120. It succeeds with chance 1 in
		// ceil(amount × 0.04): 100 gives 4, so 1 in 4.
		if (PhotonNetwork.isMasterClient && Sender != null && PLServer.Instance != null && PLEncounterManager.Instance != null)
		{
			int num = 60;
			int num2 = 120;
			if (ShipStats.Ship.CreditsLeftBehind > num2)
			{
				int num3 = Random.Range(num, num2);
				if (Time.time - LastSiphenAttemptTime > 0.5f)
				{
					LastSiphenAttemptTime = Time.time;
					if (Random.Range(0, Mathf.CeilToInt(num3 * 0.04f)) == 0)
					{
						// When the player ship is the sender, the infected ship loses the amount
						// and the crew gains twice it. For any other sender, the crew loses the
						// amount and the sender's left-behind credits grow by it.
						if (Sender == PLEncounterManager.Instance.PlayerShip)
						{
							ShipStats.Ship.CreditsLeftBehind -= num3;
							PLServer.Instance.CurrentCrewCredits += num3 * 2;
						}
						else
						{
							PLServer.Instance.CurrentCrewCredits -= num3;
							Sender.CreditsLeftBehind += num3;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds from stored subtype, level and subtype data; runtime state such as Sender and the
	/// infection start comes back unset.
	/// </summary>
	public static PLShipComponent CreateVirusFromHash(int inSubType, int inLevel, short inSubTypeData)
	{
		return new PLVirus((EVirusType)inSubType, inLevel, inSubTypeData);
	}
}
