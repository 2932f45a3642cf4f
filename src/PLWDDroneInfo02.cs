/*
 * Configures a drone ship type: SetupShipStats runs the base setup, marks the ship as a drone,
 * sets slot limits and prefixes the name by faction, then on the master client alone fills the
 * slots from a per-ship deterministic random stream. Four rolls, each half a random float plus
 * 0.12 times the server chaos level, clamped to 0..1, choose the turret pair, hull, reactor and
 * shield, so more chaos shifts picks toward later branches. Chaos also adds random CPUs, and
 * Update and serialization add nothing to the base.
 */
using UnityEngine;

public class PLWDDroneInfo02 : PLShipInfoBase
{
	protected override void Start()
	{
		base.Start();
	}

	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		base.SetupShipStats(previewStats, startingPlayerShip);
		this.ShipTypeID = EShipType.E_WDDRONE2;
		this.IsDrone = true;
		this.GX_ID = 12;
		// The loadout below adds two turrets, one main turret, four sensors, two tracker missiles,
		// two thrusters and up to five CPUs, each within the limits set here.
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 8);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 5);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_MAINTURRET, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 2);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TRACKERMISSILE, 2);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);

		// Faction IDs other than 0, 1 and 2 leave the name unchanged.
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

		// Other clients run only the stat and slot setup above.
		if (PhotonNetwork.isMasterClient)
		{
			// Each Next or NextFloat call takes the next value from this stream, so adding,
			// removing or reordering calls below shifts every later draw.
			PLRand shipDeterministicRand = PLShipInfoBase.GetShipDeterministicRand(this.PersistantShipInfo, 0);
			// Example: a NextFloat of 0.4 at chaos 1 gives 0.2 + 0.12 = 0.32; at chaos 5 the chaos
			// term alone is 0.6.
			float randVal1 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
			float randVal2 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
			float randVal3 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
			float randVal4 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
			// With 0.32 the first two tests fail and the 0.5 branch adds two basic turrets; the
			// phase pair needs a value under 0.01, which at chaos 0 means a NextFloat under 0.02.
			if (randVal1 < 0.01f)
			{
				this.MyStats.AddShipComponent(new PLPhaseTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLPhaseTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			}
			else if (randVal1 < 0.3f)
			{
				this.MyStats.AddShipComponent(new PLBasicTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLSpreadshotTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			}
			else if (randVal1 < 0.5f)
			{
				this.MyStats.AddShipComponent(new PLBasicTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLBasicTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			}
			else if (randVal1 < 0.7f)
			{
				this.MyStats.AddShipComponent(new PLRailgunTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLSpreadshotTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			}
			else if (randVal1 < 0.9f)
			{
				this.MyStats.AddShipComponent(new PLRailgunTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLRailgunTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			}
			else
			{
				// Values from 0.9 up, a clamped 1 among them, take the spreadshot and phase pair.
				this.MyStats.AddShipComponent(new PLSpreadshotTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLPhaseTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			}
			// The main turret, sensors and missiles are fixed; only the EM sensor and
			// cyber-defense CPU levels draw from the stream.
			this.MyStats.AddShipComponent(new PLMegaTurret(), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_EM(2 + this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_Quantum(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_Radioactive(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_LifeForm(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLTrackerMissile(ETrackerMissileType.NORMAL, 0, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLTrackerMissile(ETrackerMissileType.SHIELD_PIERCE, 0, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 1 + this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			// randVal4 splits the hull on 0.5; the reactor splits at 0.5 and 0.85.
			if (randVal4 < 0.5f)
			{
				this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			else
			{
				this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_MILITARYGRADE, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			if (randVal2 < 0.5f)
			{
				this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			else if (randVal2 < 0.85f)
			{
				this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_A, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			else
			{
				this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_B, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			// At chaos 0 the dense shield needs a NextFloat of 1.8 or more; more chaos brings it
			// within reach.
			if (randVal3 < 0.9f)
			{
				this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD_UP, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			else
			{
				this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_DENSE_PARTICLE_SHIELD, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			this.MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
							this.MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			// One random CPU always; chaos above 1.5 adds one and above 4 two more, so chaos 5
			// gives four plus the cyber-defense CPU.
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

	/// <summary>
	/// Adds no per-frame work beyond the base class.
	/// </summary>
	public override void Update()
	{
		base.Update();
	}

	public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
	}
}
