/*
 * Configures the shock-drone ship type. SetupShipStats sets mass, slot limits and a credit drop.
 * On the master client it then installs a fixed set of components plus extra random CPUs that
 * scale with the server chaos level. Component levels and random CPUs all draw from one
 * deterministic per-ship random stream, in call order.
 */
using UnityEngine;

public class PLTriCorpShockDrone : PLShipInfoBase
{
	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		base.SetupShipStats(previewStats, startingPlayerShip);
		this.ShipTypeID = EShipType.E_SHOCK_DRONE;
		this.IsDrone = true;
		this.ShouldUseExteriorRendererMeshAsHullMesh = false;
		this.MyStats.Mass = 1800f;
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 8);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 5);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 4);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 2);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 8);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);
		this.CreditsLeftBehind = 1500;
		// Every Next() call below advances the same per-ship stream, so changing the order or
		// count of calls shifts the values every later component receives.
		PLRand shipDeterministicRand = PLShipInfoBase.GetShipDeterministicRand(this.PersistantShipInfo, 0);
		if (PhotonNetwork.isMasterClient)
		{
			// Lightning turrets get base level 2 plus a chaos boost derived from a roll of 0 to
			// 49.
			this.MyStats.AddShipComponent(new PLLightningTurret(2 + this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLLightningTurret(2 + this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_EM(2 + this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_Quantum(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_Radioactive(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_LifeForm(0), -1, ESlotType.E_COMP_NONE);
			// The hull and reactor start at higher base levels, 6 and 12, before the chaos boost
			// is added.
			this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_MILITARYGRADE, 6 + this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_B, 12 + this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 4), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL, 1), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_SUPER, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 0), -1, ESlotType.E_COMP_NONE);
			// Two random CPUs are always added. One more is added above chaos 1.5, and two more
			// above chaos 4. Chaos 2 therefore gives 3 random CPUs, and chaos 5 gives 5, plus the
			// fixed CPU.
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
}
