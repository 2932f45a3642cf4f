/*
 * Sets up the Roland ship: slot limits, fuel, faction, default loadout, display text and final
 * stat changes. Default components are built only when ShouldCreateDefaultComponents is set, and
 * only on the master client or for a preview. A starting player ship gets a fixed loadout. Any
 * other Roland draws its parts from a per-ship seeded sequence scaled by ChaosLevel, then both get
 * the same common parts. ShipFinalCalculateStats doubles EM signature and inertia thrust and
 * raises shield charge by 25%.
 */
using UnityEngine;

public class PLRolandInfo : PLShipInfo
{
	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		base.SetupShipStats(previewStats, startingPlayerShip);
		ShipTypeID = EShipType.E_ROLAND;
		ThrusterSFXEventName = "ship_roland_external_thruster_large";
		MyStats.Mass = 1020f;
		ShipExplosionID = 8;
		ReverseThrustEnabled = false;
		GX_ID = 32;
		MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 5);
		MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 4);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 2);
		MyStats.SetSlotLimit(ESlotType.E_COMP_MAINTURRET, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 4);
		MyStats.SetSlotLimit(ESlotType.E_COMP_CARGO, 48);
		MyStats.SetSlotLimit(ESlotType.E_COMP_HULLPLATING, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_NUCLEARDEVICE, 2);
		MyStats.SetSlotLimit(ESlotType.E_COMP_TRACKERMISSILE, 2);
		MyStats.SetSlotLimit(ESlotType.E_COMP_AUTO_TURRET, 4);
		MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 2);
		MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_CAPTAINS_CHAIR, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SALVAGE_SYSTEM, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SENSORDISH, 1);
		// The curved screen theme applies only when a screen object exists.
		if (MyScreenBase != null)
		{
			MyScreenBase.ScreenThemeAtlas = PLGlobal.Instance.CurvedThemeAtlas;
		}
		NumberOfFuelCapsules = 40;
		FactionID = 0;
		// When defaults are off, the hull's limits, fuel and faction are still set, but no
		// components are added.
		if (!ShouldCreateDefaultComponents)
		{
			return;
		}
		// previewStats lets a non-master client build the loadout, so a preview shows parts that
		// would otherwise exist only on the master.
		if (PhotonNetwork.isMasterClient || previewStats)
		{
			MyStats.AddShipComponent(new PLMegaTurret());
			MyStats.AddShipComponent(new PLCaptainsChair(ECaptainsChairType.E_COLONIAL_CLASSIC));
			MyStats.AddShipComponent(new PLSensor_Quantum(1));
			MyStats.AddShipComponent(new PLSensor_Radioactive(1));
			MyStats.AddShipComponent(new PLSensor_LifeForm(1));
			MyStats.AddShipComponent(new PLSensorDish());
			// A starting player ship gets a fixed, unrandomized loadout with no chaos boosts.
			if (startingPlayerShip)
			{
				MyStats.AddShipComponent(new PLSensor_EM(2));
				MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, 1));
				MyStats.AddShipComponent(new PLReactor(EReactorType.ROLAND_REACTOR));
				MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_CGF_HEAVY_SHIELD_GEN));
				MyStats.AddShipComponent(new PLLaserTurret());
				MyStats.AddShipComponent(new PLBasicTurret());
				MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 1));
				MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF));
				MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF));
				MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF));
				MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF));
			}
			else
			{
				// The seed comes from PersistantShipInfo, so the same ship rebuilds the same
				// loadout. Each Next() or NextFloat() call consumes one value, so reordering lines
				// changes what an existing seed produces.
				PLRand shipDeterministicRand = PLShipInfoBase.GetShipDeterministicRand(PersistantShipInfo);
				MyStats.AddShipComponent(new PLSensor_EM(2 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
				// Each roll is half a random draw plus 0.12 per ChaosLevel, clamped to 0..1, so
				// higher chaos pushes the rolls toward better tiers. Example: a draw of 0.6 at
				// chaos 3 gives 0.3 + 0.36 = 0.66.
				float num = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
				float num2 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
				float num3 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
				float num4 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
				// num4 picks the turret pair by band: below 0.3, 0.5, 0.7, 0.9 and 0.95, else the
				// top band. The 0.66 example lands in the 0.5–0.7 band: a focus laser and a
				// railgun.
				if (num4 < 0.3f)
				{
					MyStats.AddShipComponent(new PLLaserTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
					MyStats.AddShipComponent(new PLBasicTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
				}
				else if (num4 < 0.5f)
				{
					MyStats.AddShipComponent(new PLLaserTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
					MyStats.AddShipComponent(new PLLaserTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
				}
				else if (num4 < 0.7f)
				{
					MyStats.AddShipComponent(new PLFocusLaserTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
					MyStats.AddShipComponent(new PLRailgunTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
				}
				else if (num4 < 0.9f)
				{
					MyStats.AddShipComponent(new PLFocusLaserTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
					MyStats.AddShipComponent(new PLBurstTurret(GetChaosBoost(shipDeterministicRand.Next() % 50)));
				}
				else if (num4 < 0.95f)
				{
					// The two highest bands add 1 to each turret's level on top of the chaos
					// boost.
					MyStats.AddShipComponent(new PLFocusLaserTurret(1 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
					MyStats.AddShipComponent(new PLPhaseTurret(1 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
				}
				else
				{
					MyStats.AddShipComponent(new PLFocusLaserTurret(1 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
					MyStats.AddShipComponent(new PLBioHazardTurret(1 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
				}
				// num2 picks the hull: below 0.75 the standard CCG hull, otherwise the
				// military-grade one.
				if (num2 < 0.75f)
				{
					MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, GetChaosBoost(shipDeterministicRand.Next() % 50)));
				}
				else
				{
					MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_MILITARYGRADE, GetChaosBoost(shipDeterministicRand.Next() % 50)));
				}
				MyStats.AddShipComponent(new PLReactor(EReactorType.ROLAND_REACTOR, GetChaosBoost(shipDeterministicRand.Next() % 50)));
				// num picks the shield with the same 0.75 split: the heavy generator, or beam
				// shields above it.
				if (num < 0.75f)
				{
					MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_CGF_HEAVY_MK3, GetChaosBoost(shipDeterministicRand.Next() % 50)));
				}
				else
				{
					MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_BEAM_SHIELDS, GetChaosBoost(shipDeterministicRand.Next() % 50)));
				}
				MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 1 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
				MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, GetChaosBoost(shipDeterministicRand.Next() % 50)));
				MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, GetChaosBoost(shipDeterministicRand.Next() % 50)));
				MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, GetChaosBoost(shipDeterministicRand.Next() % 50)));
				MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, GetChaosBoost(shipDeterministicRand.Next() % 50)));
				// Each condition draws a fresh value, so the else-if test uses a different boost
				// than the first check.
				if (GetChaosBoost(shipDeterministicRand.Next() % 50) > 3)
				{
					MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER));
				}
				else if (GetChaosBoost(shipDeterministicRand.Next() % 50) > 5)
				{
					MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER));
					MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.THRUSTER_BOOST));
				}
			}
			// These common parts follow both branches, so starting and generated Rolands share
			// them.
			MyStats.AddShipComponent(new PLHullPlating(EHullPlatingType.E_HULLPLATING_CCGE));
			MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_JUMP_PROCESSOR));
			MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR));
			MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE));
			MyStats.AddShipComponent(new PLOxygenGenerator(EO2GeneratorType.E_O2_NORMAL));
			MyStats.AddShipComponent(new PLTrackerMissile());
			MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.UNION));
			MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.CIVILIAN));
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_NORMAL, 3));
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_NORMAL, 3));
			MyStats.AddShipComponent(new PLManeuverThruster());
			MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER));
			MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.THRUSTER_BOOST));
			MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.OVERCHARGE));
			MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.FULL_HEAL_ALL_SYSTEMS));
			MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.REMOVE_ALL_VIRUSES));
		}
	}

	public override string GetShipShortDesc()
	{
		return "Тяжелый боевой корабль";
	}

	public override string GetShipTypeName()
	{
		return "Роланд";
	}

	public override string GetShipAttributes()
	{
		return "+100% обнаружение вашего корабля другими +25% скорости восстановления щита";
	}

	/// <summary>
	/// Applies the class traits after the base calculation: EM signature doubled, shield charge
	/// rate and cap raised by 25%, and inertia thrust output and cap doubled.
	/// </summary>
	public override void ShipFinalCalculateStats(ref PLShipStats inStats)
	{
		base.ShipFinalCalculateStats(ref inStats);
		inStats.EMSignature *= 2f;
		inStats.ShieldsChargeRate *= 1.25f;
		inStats.ShieldsChargeRateMax *= 1.25f;
		inStats.InertiaThrustOutputCurrent *= 2f;
		inStats.InertiaThrustOutputMax *= 2f;
	}
}
