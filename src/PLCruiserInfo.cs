/*
 * Defines a ship type's fixed mass, slot limits and default loadout, plus flat bonuses applied
 * during final stat calculation. Parts are created only when ShouldCreateDefaultComponents is set
 * and the caller is the master client or is building preview stats. A starting player ship gets a
 * fixed set of parts. Other ships draw their turrets, hull, reactor, shield and part levels from a
 * random sequence seeded by PersistantShipInfo, so the same persistent ship rebuilds with the same
 * parts. Both paths then add one shared set of utility parts and warp programs.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class PLCruiserInfo : PLShipInfo
{
	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		// The base call runs first, so the type id, mass, slot limits and faction set below
		// replace whatever the base assigned.
		base.SetupShipStats(previewStats, startingPlayerShip);
		this.ShipTypeID = EShipType.E_WDCRUISER;
		this.ThrusterSFXEventName = "ship_wdcruiser_external_thruster_large";
		this.GX_ID = 8;
		this.ReverseThrustEnabled = false;
		this.MyStats.Mass = 520f;
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 4);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 5);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 2);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_MAINTURRET, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_CARGO, 24);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULLPLATING, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_NUCLEARDEVICE, 2);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TRACKERMISSILE, 2);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_CAPTAINS_CHAIR, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SENSORDISH, 1);
		// The screen theme is applied only when a screen base exists; a ship without one skips
		// this step.
		if (this.MyScreenBase != null)
		{
			this.MyScreenBase.ScreenThemeAtlas = PLGlobal.Instance.SquareThemeAtlas;
		}
		this.NumberOfFuelCapsules = 15;
		this.FactionID = 2;
		// Preview stats can build the loadout on a non-master client, so preview screens show the
		// same parts the master would create.
		if (this.ShouldCreateDefaultComponents && (PhotonNetwork.isMasterClient || previewStats))
		{
			this.MyStats.AddShipComponent(new PLMegaTurret(), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLCaptainsChair(ECaptainsChairType.E_WD_CLASSIC, 0, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_Quantum(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_Radioactive(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_LifeForm(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensorDish(ESensorDishType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLTrackerMissile(ETrackerMissileType.WD_SPECIAL, 0, 0), -1, ESlotType.E_COMP_NONE);
			// The starting player ship takes no random draws; its levels are fixed, and the two
			// thrusters share level 2.
			if (startingPlayerShip)
			{
				this.MyStats.AddShipComponent(new PLSensor_EM(2), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_MILITARYGRADE, 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_B, 1), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD, 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLBasicTurret(1, 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLSpreadshotTurret(1, 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 0), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 2), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 2), -1, ESlotType.E_COMP_NONE);
			}
			else
			{
				// Seed index 0 on the persistent info makes the sequence repeatable. Every later
				// Next and NextFloat call consumes it in order, so inserting, removing or
				// reordering a draw changes the parts that existing ships rebuild with.
				PLRand rand = PLShipInfoBase.GetShipDeterministicRand(this.PersistantShipInfo, 0);
				// Every part level in this branch comes from a fresh Next() % 50 passed to
				// GetChaosBoost; the EM sensor starts from a base of 2.
				this.MyStats.AddShipComponent(new PLSensor_EM(2 + base.GetChaosBoost(rand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				// Each roll is NextFloat × 0.5 plus ChaosLevel × 0.12, clamped to 0–1. With
				// ChaosLevel 2 and a draw of 0.5, the roll is 0.25 + 0.24 = 0.49. The four rolls
				// are drawn in a fixed order: shield, hull, reactor, turret.
				float shieldRoll = Mathf.Clamp01(rand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
				float hullRoll = Mathf.Clamp01(rand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
				float reactorRoll = Mathf.Clamp01(rand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
				float turretRoll = Mathf.Clamp01(rand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
				// The turret bands are below 0.3, below 0.5, below 0.7, below 0.9, below 0.95, and
				// everything else. A roll of 0.49 lands in the railgun band. Every band adds two
				// turrets and draws two levels, so the draws after this block stay aligned
				// whichever band is chosen.
				if (turretRoll < 0.3f)
				{
					this.MyStats.AddShipComponent(new PLLaserTurret(base.GetChaosBoost(rand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
					this.MyStats.AddShipComponent(new PLSpreadshotTurret(base.GetChaosBoost(rand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				}
				else if (turretRoll < 0.5f)
				{
					this.MyStats.AddShipComponent(new PLRailgunTurret(base.GetChaosBoost(rand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
					this.MyStats.AddShipComponent(new PLSpreadshotTurret(base.GetChaosBoost(rand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				}
				else if (turretRoll < 0.7f)
				{
					this.MyStats.AddShipComponent(new PLFocusLaserTurret(base.GetChaosBoost(rand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
					this.MyStats.AddShipComponent(new PLSpreadshotTurret(base.GetChaosBoost(rand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				}
				else if (turretRoll < 0.9f)
				{
					// This band pairs two spreadshots, each with 2 added to its drawn level.
					this.MyStats.AddShipComponent(new PLSpreadshotTurret(2 + base.GetChaosBoost(rand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
					this.MyStats.AddShipComponent(new PLSpreadshotTurret(2 + base.GetChaosBoost(rand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				}
				else if (turretRoll < 0.95f)
				{
					// The two highest bands add 1 to each drawn level.
					this.MyStats.AddShipComponent(new PLSpreadshotTurret(1 + base.GetChaosBoost(rand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
					this.MyStats.AddShipComponent(new PLPhaseTurret(1 + base.GetChaosBoost(rand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				}
				else
				{
					this.MyStats.AddShipComponent(new PLDefenderTurret(1 + base.GetChaosBoost(rand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
					this.MyStats.AddShipComponent(new PLPhaseTurret(1 + base.GetChaosBoost(rand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				}
				// The value held in reactorRoll picks the hull: military grade below 0.9, layered
				// from 0.9 up. Both choices draw one level.
				if (reactorRoll < 0.9f)
				{
					this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_MILITARYGRADE, base.GetChaosBoost(rand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				}
				else
				{
					this.MyStats.AddShipComponent(new PLHull(EHullType.E_LAYERED_HULL, base.GetChaosBoost(rand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				}
				// The value held in hullRoll picks the reactor: the null point type below 0.9, the
				// fusion Mk3 type otherwise. Both choices draw one level.
				if (hullRoll < 0.9f)
				{
					this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_B, base.GetChaosBoost(rand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				}
				else
				{
					this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR_MK3, base.GetChaosBoost(rand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				}
				// The shield uses a lower cutoff than the hull and reactor: 0.8 instead of 0.9.
				if (shieldRoll < 0.8f)
				{
					this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD, base.GetChaosBoost(rand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				}
				else
				{
					this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_DENSE_PARTICLE_SHIELD, base.GetChaosBoost(rand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				}
				// The CPU and both thrusters each draw their own level, so the two thrusters can
				// end up at different levels.
				this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, base.GetChaosBoost(rand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 2 + base.GetChaosBoost(rand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 2 + base.GetChaosBoost(rand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			// From here on, both the starting and the random branch get the same parts at level 0.
			this.MyStats.AddShipComponent(new PLHullPlating(EHullPlatingType.E_HULLPLATING_CCGE, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_JUMP_PROCESSOR, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_WDJUMP, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLOxygenGenerator(EO2GeneratorType.E_O2_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.WD, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.CIVILIAN, 0), -1, ESlotType.E_COMP_NONE);
			// Six warp drive programs are added, each at level 0.
			this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 0, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.THRUSTER_BOOST, 0, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SITTING_DUCK_VIRUS_PROGRAM, 0, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.PHALANX_VIRUS_PROGRAM, 0, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.REMOVE_ALL_VIRUSES, 0, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.FULL_HEAL_ALL_SYSTEMS, 0, 0), -1, ESlotType.E_COMP_NONE);
		}
	}

	public override string GetShipAttributes()
	{
		return "+35% скорость зарядки турелей\n+10% устрашение";
	}

	public override string GetShipShortDesc()
	{
		return "Ударный корабль";
	}

	/// <summary>
	/// Applied after the base calculation, so the 1.35 multiplies whatever charge factor the base
	/// left: 1.0 becomes 1.35 and 1.2 becomes 1.62. Intimidation gets a flat 0.1 added, matching
	/// the attribute text.
	/// </summary>
	public override void ShipFinalCalculateStats(ref PLShipStats inStats)
	{
		base.ShipFinalCalculateStats(ref inStats);
		inStats.TurretChargeFactor *= 1.35f;
		inStats.IntimidationBonus += 0.1f;
	}

	public override string GetShipTypeName()
	{
		return "W.D. Крейсер";
	}

	/// <summary>
	/// Only forwards to the base; this type adds no extra synced state.
	/// </summary>
	public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
	}
}
