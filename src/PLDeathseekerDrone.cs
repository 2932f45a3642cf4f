/*
 * Sets up a drone ship: each blade gets a spawned spark effect when the ship starts, and
 * SetupShipStats defines the drone's stats and loadout. Start gives each blade the particle system
 * and light from its spark object, plus the blade's own collider, and AboutToBeDestroyed removes
 * those spark objects. SetupShipStats sets stats and slot limits on every client but adds
 * components only on the master client. The component rolls come from a per-ship deterministic
 * random, so the same persistent ship info gives the same rolls.
 */
using System;
using UnityEngine;

public class PLDeathseekerDrone : PLShipInfoBase
{
	/// <summary>
	/// Must not be null: both Start and AboutToBeDestroyed loop over it without a check.
	/// </summary>
	public PLDeathseekerBlade[] MyBlades;

	protected override void Start()
	{
		base.Start();
		// Without an exterior, no sparks are made and each blade's MyPS stays null, which the null
		// check in AboutToBeDestroyed handles.
		if (Exterior != null)
		{
			PLDeathseekerBlade[] myBlades = MyBlades;
			for (int i = 0; i < myBlades.Length; i++)
			{
				PLDeathseekerBlade pldeathseekerBlade = myBlades[i];
				// Each blade gets its own copy of the shared spark prefab, and both the particle
				// system and the light are taken from that copy.
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.BladeSparks);
				// The spark object survives scene loads, so it is only removed by the Destroy call
				// in AboutToBeDestroyed.
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
				pldeathseekerBlade.MyPS = gameObject.GetComponent<ParticleSystem>();
				pldeathseekerBlade.MyLight = gameObject.GetComponent<Light>();
				pldeathseekerBlade.MyCollider = pldeathseekerBlade.GetComponent<Collider>();
			}
		}
	}

	public override void AboutToBeDestroyed()
	{
		base.AboutToBeDestroyed();
		foreach (PLDeathseekerBlade pldeathseekerBlade in MyBlades)
		{
			if (pldeathseekerBlade.MyPS != null)
			{
				// Destroying the spark's GameObject also removes the blade's light, because both
				// components are on the same object.
				UnityEngine.Object.Destroy(pldeathseekerBlade.MyPS.gameObject);
			}
		}
	}

	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		base.SetupShipStats(previewStats, startingPlayerShip);
		ShipTypeID = EShipType.E_DEATHSEEKER_DRONE;
		IsDrone = true;
		ShouldUseExteriorRendererMeshAsHullMesh = false;
		ShipExplosionID = 10;
		MyStats.Mass = 1200f;
		MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 8);
		MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 5);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 4);
		MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 2);
		MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 8);
		MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);
		CreditsLeftBehind = 1500;
		PLRand shipDeterministicRand = PLShipInfoBase.GetShipDeterministicRand(PersistantShipInfo, 0);
		if (PhotonNetwork.isMasterClient)
		{
			// Every roll is Next() % 50, a value from 0 to 49 passed to GetChaosBoost. The rolls
			// are used in call order, so adding or moving a Next call changes every roll after it.
			MyStats.AddShipComponent(new PLSensor_EM(2 + GetChaosBoost((int)(shipDeterministicRand.Next() % 50U))), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLSensor_Quantum(0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLSensor_Radioactive(0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLSensor_LifeForm(0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_MILITARYGRADE, 3 + GetChaosBoost((int)(shipDeterministicRand.Next() % 50U))), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_B, 7 + GetChaosBoost((int)(shipDeterministicRand.Next() % 50U))), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE, 0), -1, ESlotType.E_COMP_NONE);
			// These four thrusters fill the four thruster slots, and the eight inertia thrusters
			// below fill their eight slots.
			MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 4), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 4), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 4), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 4), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL, 6), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_SUPER, 6), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_SUPER, 6), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_SUPER, 6), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_SUPER, 6), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_SUPER, 6), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_SUPER, 6), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_SUPER, 6), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_SUPER, 6), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 0), -1, ESlotType.E_COMP_NONE);
			// Together with the fixed cyber-defense CPU, a drone gets three CPUs at chaos up to
			// 1.5, four above 1.5, and six above 4. A chaos level of exactly 4 still gives four.
			// Six stays within the eight-CPU slot limit.
			AddRandomCPU((int)(shipDeterministicRand.Next() % 50U));
			AddRandomCPU((int)(shipDeterministicRand.Next() % 50U));
			if (PLServer.Instance.ChaosLevel > 1.5f)
			{
				AddRandomCPU((int)(shipDeterministicRand.Next() % 50U));
			}
			if (PLServer.Instance.ChaosLevel > 4f)
			{
				AddRandomCPU((int)(shipDeterministicRand.Next() % 50U));
				AddRandomCPU((int)(shipDeterministicRand.Next() % 50U));
			}
		}
	}
}
