/*
 * Sets up a drone-flagged, infected carrier ship. Its stats setup fixes mass and per-type slot
 * limits, then, on the master client only, fills the slots with a fixed loadout. The sensor,
 * turret, hull and reactor levels in that loadout get a chance-driven boost. Start and
 * AboutToBeDestroyed bracket the ship's lifetime with a matching pair of idle-sound events.
 */
using UnityEngine;

public class PLInfectedCarrier : PLShipInfoBase
{
	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		// Base setup runs first, so the mass, flags and slot limits assigned below are the values
		// left in place.
		base.SetupShipStats(previewStats, startingPlayerShip);
		MyStats.Mass = 500f;
		ShipTypeID = EShipType.E_INFECTED_CARRIER;
		IsDrone = true;
		IsInfected = true;
		MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 8);
		MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 5);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 2);
		MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
		MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 4);
		MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);
		// Obtained from the ship's persistent info. Each Next call below consumes one value, so
		// reordering the boosted components changes which roll each one gets.
		PLRand shipDeterministicRand = GetShipDeterministicRand(PersistantShipInfo);
		if (PhotonNetwork.isMasterClient)
		{
			// Each boosted component adds GetChaosBoost of the generator's next value modulo 50 to
			// its base level.
			MyStats.AddShipComponent(new PLSensor_EM(6 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
			MyStats.AddShipComponent(new PLSporeTurret(1 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
			MyStats.AddShipComponent(new PLHull(EHullType.E_INFECTED_CARRIER_HULL, 1 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
			MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR_MK3, 9 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
			MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 1));
			MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL));
			// Four inertia thrusters exactly fill the limit of four set above.
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_INFECTED, 4));
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_INFECTED, 4));
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_INFECTED, 4));
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_INFECTED, 4));
		}
	}

	protected override void Start()
	{
		base.Start();
		PLMusic.PostEvent("play_sx_ship_enemy_infectedcarrier_idle", base.gameObject);
	}

	public override void AboutToBeDestroyed()
	{
		base.AboutToBeDestroyed();
		// Stops the idle sound posted in Start, so the two event names must stay paired.
		PLMusic.PostEvent("stop_sx_ship_enemy_infectedcarrier_idle", base.gameObject);
	}
}
