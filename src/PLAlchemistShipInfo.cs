/*
 * Sets up a carrier-derived ship type. Setup fills its stats with a fixed loadout plus a few
 * chaos-scaled random picks. On destruction it adds one extra scrap piece through an RPC, enemy
 * bot crew get a class-dependent starter inventory, and each frame keeps a boost value at a floor
 * and toggles a surrounding gas effect. Setup draws from a per-ship deterministic random sequence,
 * so rebuilding the same persistent ship repeats the same rolls as long as the draws stay in the
 * same order. Start must run before Update for the cached gas emission module to be filled.
 */
using System;
using UnityEngine;

public class PLAlchemistShipInfo : PLCarrierInfo
{
	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		// The base setup runs with default component creation switched off so it adds none of its
		// own components. The caller's flag is then restored, so the check below still honours it.
		bool shouldCreateDefaultComponents = base.ShouldCreateDefaultComponents;
		base.ShouldCreateDefaultComponents = false;
		base.SetupShipStats(previewStats, startingPlayerShip);
		base.ShouldCreateDefaultComponents = shouldCreateDefaultComponents;
		base.MyStats.SetSlotLimit(ESlotType.E_COMP_CARGO, 29);
		this.ShipName = "Caustic Corsair";
		this.ShipTypeID = EShipType.E_ALCHEMIST;
		// The sequence is seeded from the persistent ship info with 0, so repeated setups of the
		// same ship see the same values. Every Next or NextFloat below advances it, so inserting,
		// removing or reordering a draw changes all later picks.
		PLRand shipDeterministicRand = PLShipInfoBase.GetShipDeterministicRand(this.PersistantShipInfo, 0);
		// Components are only created on the master client, or locally for a preview, and only
		// when the restored flag allows it.
		if (this.ShouldCreateDefaultComponents && (PhotonNetwork.isMasterClient || previewStats))
		{
			// Each GetChaosBoost call consumes one draw, reduced modulo 50, and its result is
			// added to the listed base level.
			base.MyStats.AddShipComponent(new PLBioHazardTurret(1 + base.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLMissileTurret(3 + base.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLMegaTurretCU(0, 1), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLCaptainsChair(ECaptainsChairType.E_COLONIAL_CLASSIC, 0, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLExtractor(EExtractorType.E_AOG_REMOVER, 0, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLSensor_EM(2), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLSensor_Quantum(1), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLSensor_Radioactive(0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLSensor_LifeForm(0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLSensorDish(ESensorDishType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLCloakingSystem(ECloakingSystemType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			// Three rolls are drawn before the hull, each being half a random float plus 0.12 per
			// chaos level, clamped to 0..1. For example, NextFloat 0.6 at chaos level 2 gives 0.3
			// + 0.24 = 0.54.
			float num = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
			float num2 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
			float num3 = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
			base.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_MILITARYGRADE, 2 + base.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			// Below 0.9 the ship gets the level-3 Blue Goose shield. NextFloat 0.9 at chaos 4
			// gives 0.45 + 0.48 = 0.93, which selects the level-2 beam shield instead. Both
			// branches draw once for the boost, so the reactor's draw keeps the same position.
			if (num < 0.9f)
			{
				base.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_GTC_BLUE_GOOSE, 3 + base.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			else
			{
				base.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_BEAM_SHIELDS, 2 + base.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			// Below 0.725 the antimatter reactor is chosen, otherwise the Mk3 fusion reactor; a
			// roll of 0.54 picks antimatter and 0.8 picks fusion.
			if (num3 < 0.725f)
			{
				base.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_PF_ANTIMATTER_REACTOR, base.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			else
			{
				base.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR_MK3, base.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			}
			base.MyStats.AddShipComponent(new PLHullPlating(EHullPlatingType.E_HULLPLATING_CCGE, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLTrackerMissile(ETrackerMissileType.BIO, 0, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 2), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 2), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_JUMP_PROCESSOR, 1), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_TARGETING, 1), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR, 1), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_GTC_CUSTOM, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLOxygenGenerator(EO2GeneratorType.E_O2_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 2), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 2), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.UNION, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.CIVILIAN, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 1, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 1, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 1, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 1, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SITTING_DUCK_VIRUS_PROGRAM, 2, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.PHALANX_VIRUS_PROGRAM, 2, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			base.MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
		}
	}

	public override void LeaveExtraScrap()
	{
		base.LeaveExtraScrap();
		// Runs after the base scrap and asks every client to create one extra specific scrap piece
		// at a random point 20 units from the exterior, also passing the exterior position. The
		// piece is identified by the packed value from createHashFromInfo.
		PLServer.Instance.photonView.RPC("CreateSpecificShipScrapAtLocation", PhotonTargets.All, new object[]
		{
			this.Exterior.transform.position + UnityEngine.Random.onUnitSphere * 20f,
			this.Exterior.transform.position,
			(int)PLShipComponent.createHashFromInfo(20, 7, 0, 0, 12),
			true
		});
	}

	public override void CreateDefaultItemsForEnemyBotPlayer(PLPlayer inPlayer)
	{
		PLPawnInventory myInventory = inPlayer.MyInventory;
		PLServer instance = PLServer.Instance;
		int pawnInvItemIDCounter;
		// Each item takes the current server counter as its ID and then advances the counter, so
		// IDs stay unique across players. With the counter at 100, these three items get 100, 101
		// and 102.
		instance.PawnInvItemIDCounter = (pawnInvItemIDCounter = instance.PawnInvItemIDCounter) + 1;
		myInventory.UpdateItem(pawnInvItemIDCounter, 3, 0, 2, 2);
		PLPawnInventory myInventory2 = inPlayer.MyInventory;
		PLServer instance2 = PLServer.Instance;
		instance2.PawnInvItemIDCounter = (pawnInvItemIDCounter = instance2.PawnInvItemIDCounter) + 1;
		myInventory2.UpdateItem(pawnInvItemIDCounter, 4, 0, 2, 3);
		PLPawnInventory myInventory3 = inPlayer.MyInventory;
		PLServer instance3 = PLServer.Instance;
		instance3.PawnInvItemIDCounter = (pawnInvItemIDCounter = instance3.PawnInvItemIDCounter) + 1;
		myInventory3.UpdateItem(pawnInvItemIDCounter, 13, 0, 2, 4);
		// Class 0 gets two more items (103 and 104 in the example) and returns early; any other
		// class gets one item, 103.
		if (inPlayer.GetClassID() == 0)
		{
			PLPawnInventory myInventory4 = inPlayer.MyInventory;
			PLServer instance4 = PLServer.Instance;
			instance4.PawnInvItemIDCounter = (pawnInvItemIDCounter = instance4.PawnInvItemIDCounter) + 1;
			myInventory4.UpdateItem(pawnInvItemIDCounter, 8, 0, 2, 1);
			PLPawnInventory myInventory5 = inPlayer.MyInventory;
			PLServer instance5 = PLServer.Instance;
			instance5.PawnInvItemIDCounter = (pawnInvItemIDCounter = instance5.PawnInvItemIDCounter) + 1;
			myInventory5.UpdateItem(pawnInvItemIDCounter, 13, 0, 2, 5);
			return;
		}
		PLPawnInventory myInventory6 = inPlayer.MyInventory;
		PLServer instance6 = PLServer.Instance;
		instance6.PawnInvItemIDCounter = (pawnInvItemIDCounter = instance6.PawnInvItemIDCounter) + 1;
		myInventory6.UpdateItem(pawnInvItemIDCounter, 2, 0, 2, 1);
	}

	protected override void Start()
	{
		base.Start();
		if (this.SurroundingGas != null)
		{
			// The emission module is cached only when the gas system exists. Update writes to it
			// every frame while the gas system exists.
			this.SurroundingGas_Emm = this.SurroundingGas.emission;
		}
	}

	public override void Update()
	{
		// The value is held at 1.75 or above before base.Update runs, so the base logic never sees
		// a lower value.
		this.AcidicAtmoBoostAlpha = Mathf.Clamp(this.AcidicAtmoBoostAlpha, 1.75f, float.MaxValue);
		if (this.SurroundingGas != null)
		{
			// Emission stops while in warp and resumes after it. Unity's module struct writes
			// through to its particle system, so setting it on the cached copy takes effect.
			this.SurroundingGas_Emm.enabled = !this.InWarp;
		}
		base.Update();
	}

	public override string GetShipAttributes()
	{
		return "Воздух на корабле токсичен Иммунитет брони к кислотам";
	}

	public override string GetShipTypeName()
	{
		return "Алхимик";
	}

	public override string GetShipShortDesc()
	{
		return "Особый";
	}

	/// <summary>
	/// This may be left unassigned; then Start caches nothing and Update skips the emission toggle.
	/// </summary>
	public ParticleSystem SurroundingGas;

	private ParticleSystem.EmissionModule SurroundingGas_Emm;
}
