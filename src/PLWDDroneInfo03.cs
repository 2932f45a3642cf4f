/*
 * Configures a second drone type in the same way: base setup, drone flag, slot limits, a faction
 * name prefix, and on the master client a loadout from a per-ship deterministic stream whose four
 * chaos-shifted rolls choose turrets, hull, reactor and shield. It has no main turret or tracker
 * missile slots, always adds two random CPUs, and picks mostly laser turrets. Update also lets the
 * master client send one virus to the current target once alert level passes 1, broadcast to all
 * clients through the server.
 */
using System;
using UnityEngine;

public class PLWDDroneInfo03 : PLShipInfoBase
{
	/// <summary>
	/// Set before the virus roll, so each ship makes one attempt at most, even when the roll picks
	/// no virus.
	/// </summary>
	private bool HasSentVirus;

	protected override void Start()
	{
		base.Start();
	}

	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		base.SetupShipStats(previewStats, startingPlayerShip);
		this.ShipTypeID = EShipType.E_WDDRONE3;
		this.IsDrone = true;
		this.GX_ID = 13;
		// The loadout adds two turrets, four sensors, one thruster, and a cyber-defense CPU plus
		// two to five random CPUs, at most six of the eight CPU slots.
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 8);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 5);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 2);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);
		switch (base.FactionID)
		{
			default:
				break;
			case 0:
				this.ShipName = "C.U. " + this.ShipName;
				break;
			case 1:
				this.ShipName = "Neutral " + this.ShipName;
				break;
			case 2:
				this.ShipName = "W.D. " + this.ShipName;
				break;
		}
		if (PhotonNetwork.isMasterClient)
		{
			// Each Next or NextFloat call advances this stream, so the order of draws below
			// decides which component each value feeds.
			PLRand shipDeterministicRand = PLShipInfoBase.GetShipDeterministicRand(this.PersistantShipInfo, 0);
			// Example: at chaos 2, a NextFloat of 0.6 gives 0.3 + 0.24 = 0.54.
			float randVal1 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
			float randVal2 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
			float randVal3 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
			float randVal4 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
			// That 0.54 fails the 0.3, 0.4 and 0.5 tests and lands in the 0.7 branch, adding two
			// laser turrets.
			if (randVal1 < 0.3f)
			{
				this.MyStats.AddShipComponent(new PLBasicTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLBasicTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			}
			else if (randVal1 < 0.4f)
			{
				this.MyStats.AddShipComponent(new PLFocusLaserTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLLaserTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			}
			else if (randVal1 < 0.5f)
			{
				this.MyStats.AddShipComponent(new PLRailgunTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLLaserTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			}
			else if (randVal1 < 0.7f)
			{
				this.MyStats.AddShipComponent(new PLLaserTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLLaserTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			}
			else if (randVal1 < 0.9f)
			{
				this.MyStats.AddShipComponent(new PLFocusLaserTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLFocusLaserTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			}
			else if (randVal1 < 0.95f)
			{
				this.MyStats.AddShipComponent(new PLPhaseTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLFocusLaserTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			}
			else
			{
				// Values from 0.95 up, a clamped 1 among them, give the focus laser and defender
				// pair.
				this.MyStats.AddShipComponent(new PLFocusLaserTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLDefenderTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			}
			// The EM sensor starts at level 3 and the cyber-defense CPU below at 2, each raised by
			// a chaos boost drawn from the stream.
			this.MyStats.AddShipComponent(new PLSensor_EM(3 + this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_Quantum(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_Radioactive(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_LifeForm(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 2 + this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			if (randVal4 < 0.5f)
			{
				this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			else
			{
				this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_MILITARYGRADE, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			// Reactor: under 0.5 null point A, under 0.8 null point B, else antimatter, which at
			// chaos 0 needs a NextFloat of 1.6 or more.
			if (randVal2 < 0.5f)
			{
				this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_A, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			else if (randVal2 < 0.8f)
			{
				this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_B, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			else
			{
				this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_PF_ANTIMATTER_REACTOR, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			// Shield tiers split at 0.5 and 0.9, so higher chaos favors the upgraded and dense
			// shields.
			if (randVal3 < 0.5f)
			{
				this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			else if (randVal3 < 0.9f)
			{
				this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD_UP, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			else
			{
				this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_DENSE_PARTICLE_SHIELD, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			this.MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
							this.MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			// Two random CPUs always; chaos above 1.5 adds a third and above 4 two more, five at
			// most.
			this.AddRandomCPU(shipDeterministicRand.Next() % 50);
			this.AddRandomCPU(shipDeterministicRand.Next() % 50);
			if (PLServer.Instance.ChaosLevel > 1.5f)
			{
				this.AddRandomCPU(shipDeterministicRand.Next() % 50);
			}
			if (PLServer.Instance.ChaosLevel > 4f)
			{
				this.AddRandomCPU(shipDeterministicRand.Next() % 50);
				this.AddRandomCPU(shipDeterministicRand.Next() % 50);
			}
		}
	}
	public override void Update()
	{
		base.Update();
		// Runs on the master client only, once per ship, after AlertLevel exceeds 1 while a target
		// ship is set.
		if (PhotonNetwork.isMasterClient && !this.HasSentVirus && base.AlertLevel > 1 && this.TargetShip != null)
		{
			this.HasSentVirus = true;
			// Random.Range with int bounds gives 0 to 99; each 10-value band above 10 maps to one
			// virus, 81 to 99 to PHALANX, and 0 to 10 to none. Example: 75 passes 70 but not 80,
			// so BREATHLESS.
			int num = UnityEngine.Random.Range(0, 100);
			EVirusType evirusType = EVirusType.NONE;
			if (num > 80)
			{
				evirusType = EVirusType.PHALANX;
			}
			else if (num > 70)
			{
				evirusType = EVirusType.BREATHLESS;
			}
			else if (num > 60)
			{
				evirusType = EVirusType.TROJAN_HORSE;
			}
			else if (num > 50)
			{
				evirusType = EVirusType.ARMOR_FLAW;
			}
			else if (num > 40)
			{
				evirusType = EVirusType.SITTING_DUCK;
			}
			else if (num > 30)
			{
				evirusType = EVirusType.SHUTDOWN_DEFENSES;
			}
			else if (num > 20)
			{
				evirusType = EVirusType.SYBER_SHIELD;
			}
			else if (num > 10)
			{
				evirusType = EVirusType.WARP_DISABLE;
			}
			if (evirusType != EVirusType.NONE)
			{
				// Sends every client this ship's ID, the counter's value before its increment, the
				// virus as an int, and GetEstimatedServerMs.
				PLServer.Instance.photonView.RPC("AddToSendQueue", PhotonTargets.All, new object[]
				{
					this.ShipID,
					this.VirusSendQueueCounter++,
					(int)evirusType,
					PLServer.Instance.GetEstimatedServerMs()
				});
			}
		}
	}
	public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
	}
}
