/*
 * Builds an infected fighter drone whose loadout is rolled from a per-ship generator and the
 * server's chaos level. After the base setup it fixes flags, mass and slot limits. On the master
 * client only, it adds fixed sensors, then uses four clamped rolls to pick the turret pair, hull,
 * reactor and shield. It then adds a fixed drive and thrusters and a CPU count that grows with the
 * chaos level. The other overrides just defer to the base class.
 */
using Steamworks;
using UnityEngine;

public class PLInfectedFighterInfo : PLShipInfoBase
{
	public PLInfectedFighterInfo()
	{
	}

	protected override void Start()
	{
		base.Start();
	}

	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		base.SetupShipStats(previewStats, startingPlayerShip);
		ShipTypeID = EShipType.E_INFECTED_FIGHTER;
		IsDrone = true;
		IsInfected = true;
		GX_ID = 11;
		MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 8);
		MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 5);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
		MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 2);
		MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);
		MyStats.Mass = 480f;
		// Values come from this generator in a fixed order: the four floats first, then one Next
		// per boosted component, then one per random CPU. Inserting or reordering a draw shifts
		// every roll after it.
		PLRand shipDeterministicRand = GetShipDeterministicRand(PersistantShipInfo);
		if (PhotonNetwork.isMasterClient)
		{
			MyStats.AddShipComponent(new PLSensor_EM(2 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
			MyStats.AddShipComponent(new PLSensor_Quantum());
			MyStats.AddShipComponent(new PLSensor_Radioactive());
			MyStats.AddShipComponent(new PLSensor_LifeForm());
			// Each roll is half a NextFloat plus 0.12 per chaos level, clamped to [0,1]. For
			// example, NextFloat 0.4 at chaos level 1 gives 0.2 + 0.12 = 0.32, which picks the
			// railgun pair below. Higher chaos pushes rolls toward the later branches.
			float num = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
			float num2 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
			float num3 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
			float num4 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
			// Thresholds are checked in ascending order, so each branch covers the range from the
			// previous threshold up to its own. At chaos level 0 the defender pair needs a
			// NextFloat below 0.02.
			if (num < 0.01f)
			{
				MyStats.AddShipComponent(new PLDefenderTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
				MyStats.AddShipComponent(new PLDefenderTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
			}
			else if (num < 0.3f)
			{
				MyStats.AddShipComponent(new PLLaserTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
				MyStats.AddShipComponent(new PLLaserTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
			}
			else if (num < 0.6f)
			{
				MyStats.AddShipComponent(new PLRailgunTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
				MyStats.AddShipComponent(new PLRailgunTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
			}
			else if (num < 0.8f)
			{
				MyStats.AddShipComponent(new PLBasicTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
				MyStats.AddShipComponent(new PLRailgunTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
			}
			else if (num < 0.95f)
			{
				MyStats.AddShipComponent(new PLFocusLaserTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
				MyStats.AddShipComponent(new PLFocusLaserTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
			}
			else
			{
				MyStats.AddShipComponent(new PLRailgunTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
				MyStats.AddShipComponent(new PLDefenderTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
			}
			// Each of these three rolls splits at 0.5. Once the chaos level passes about 4.2, the
			// chaos term alone reaches 0.5, so with a non-negative NextFloat the second option is
			// always taken.
			if (num2 < 0.5f)
			{
				MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_LIGHT_HULL, GetChaosBoost(shipDeterministicRand.Next() % 50)));
			}
			else
			{
				MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, GetChaosBoost(shipDeterministicRand.Next() % 50)));
			}
			if (num3 < 0.5f)
			{
				MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR, GetChaosBoost(shipDeterministicRand.Next() % 50)));
			}
			else
			{
				MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_A, GetChaosBoost(shipDeterministicRand.Next() % 50)));
			}
			if (num4 < 0.5f)
			{
				MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD, GetChaosBoost(shipDeterministicRand.Next() % 50)));
			}
			else
			{
				MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD_UP, GetChaosBoost(shipDeterministicRand.Next() % 50)));
			}
			MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE));
			MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL));
			MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_SMALL));
			MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL));
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_MINI));
			MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF));
			// Two random CPUs are always requested, a third above chaos level 1.5 and two more
			// above 4. Together with the fixed CPU that makes three to six requests against the
			// limit of eight.
			AddRandomCPU(shipDeterministicRand.Next() % 50);
			AddRandomCPU(shipDeterministicRand.Next() % 50);
			if (PLServer.Instance.ChaosLevel > 1.5f)
			{
				AddRandomCPU(shipDeterministicRand.Next() % 50);
			}
			if (PLServer.Instance.ChaosLevel > 4f)
			{
				AddRandomCPU(shipDeterministicRand.Next() % 50);
				AddRandomCPU(shipDeterministicRand.Next() % 50);
			}
		}
	}

	public override void Update()
	{
		base.Update();
	}

	public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
	}
}
