/*
 * Builds an infected flagship drone with a mostly fixed loadout and registers it for encounters.
 * Start, on the master client only, registers the ship with the encounter manager under a fresh
 * server-wide ID. The stats setup sets flags, mass and slot limits, and adds a main-turret slot
 * for the mega turret. On the master client it then adds fixed-level sensors and turrets, plus a
 * hull, reactor and shield whose levels get a chance-driven boost.
 */
using Steamworks;
using UnityEngine;

public class PLInfectedFlagshipInfo : PLShipInfoBase
{
	public PLInfectedFlagshipInfo()
	{
	}

	protected override void Start()
	{
		base.Start();
		if (PhotonNetwork.isMasterClient)
		{
			// The post-increment hands this ship the counter's current value and advances it, so
			// the next registration gets a different ID.
			PLEncounterManager.Instance.RegisterShipInfo(PLServer.ServerSpaceTargetIDCounter++, this);
		}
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
		MyStats.SetSlotLimit(ESlotType.E_COMP_MAINTURRET, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);
		MyStats.Mass = 480f;
		// Only three values are drawn, in hull, reactor, shield order; reordering those lines
		// changes which roll each component receives.
		PLRand shipDeterministicRand = GetShipDeterministicRand(PersistantShipInfo);
		if (PhotonNetwork.isMasterClient)
		{
			// Sensors and turrets use fixed levels, so they do not vary with the generator or the
			// chaos level.
			MyStats.AddShipComponent(new PLSensor_EM(3));
			MyStats.AddShipComponent(new PLSensor_Quantum());
			MyStats.AddShipComponent(new PLSensor_Radioactive());
			MyStats.AddShipComponent(new PLSensor_LifeForm());
			MyStats.AddShipComponent(new PLDefenderTurret(3));
			MyStats.AddShipComponent(new PLCorruptedLaserTurret(3));
			// Fills the single main-turret slot allowed above.
			MyStats.AddShipComponent(new PLMegaTurretCU(3, 1));
			MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, GetChaosBoost(shipDeterministicRand.Next() % 50)));
			MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_A, GetChaosBoost(shipDeterministicRand.Next() % 50)));
			MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD_UP, GetChaosBoost(shipDeterministicRand.Next() % 50)));
			MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE));
			MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL));
			MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL));
			MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL));
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_MINI));
			MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF));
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
