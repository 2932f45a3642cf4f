/*
 * Defines a ship type that carries up to three research-material pickups on top of the usual ship
 * setup. On warp, the master client may fill an empty pickup slot at random. The three slot values
 * reach other clients through Photon serialization. Update on every client then spawns a visual
 * for each filled slot, wires it into the matching pickup, and clears the slot once that visual is
 * deactivated. Update also slides one transform per server research-material count. SetupShipStats
 * sets slot limits and installs default components, drawing many of them from a per-ship
 * deterministic generator unless this is the starting player ship.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLOutriderInfo : PLShipInfo
{
	/// <summary>
	/// Material type per pickup slot, where -1 means empty and 0..5 index ResearchTypeItemSubtypes.
	/// Update reads ResearchItemPickups[j] and ResearchItemGameObjects[j] for each of these three
	/// indices, so those arrays need at least three entries.
	/// </summary>
	private int[] PickupResearchItems = new int[] { -1, -1, -1 };

	public PLPickupObject[] ResearchItemPickups;

	/// <summary>
	/// Spawned visual per pickup slot. Start allocates it to match ResearchItemPickups, and each
	/// entry stays null until Update instantiates one for a filled slot.
	/// </summary>
	private GameObject[] ResearchItemGameObjects;

	/// <summary>
	/// Turns a slot's stored value into both the visual prefab index and the pickup's SubItemType.
	/// </summary>
	private int[] ResearchTypeItemSubtypes = new int[] { 0, 1, 2, 3, 4, 5 };

	public Transform[] ResearchMaterialTransforms;

	/// <summary>
	/// Smoothed 0..1 level per research transform, allocated in Start to the length of
	/// ResearchMaterialTransforms.
	/// </summary>
	private float[] ResearchMaterialAlpha;

	public override string GetShipShortDesc()
	{
        return "Исследовательский корабль";
	}

	public override string GetShipTypeName()
	{
        return "Агент";
	}

	public override void OnWarp()
	{
		base.OnWarp();
		// Only the master client rolls; the integer Range excludes its upper bound, so the chance
		// is one in two per warp.
		if (PhotonNetwork.isMasterClient && UnityEngine.Random.Range(0, 2) == 0)
		{
			AttemptAddResearchMaterial();
		}
	}

	private void AttemptAddResearchMaterial()
	{
		// Picks one of the three slots; if that slot is already filled, the attempt does nothing,
		// so a warp never replaces material already present.
		int num = UnityEngine.Random.Range(0, this.PickupResearchItems.Length);
		if (this.PickupResearchItems[num] == -1)
		{
			// The integer Range gives 0..5, matching the six entries of ResearchTypeItemSubtypes.
			this.PickupResearchItems[num] = UnityEngine.Random.Range(0, 6);
		}
	}

	public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
		// Readers must consume values in the same order writers send them: slot 0, then 1, then 2.
		if (stream.isWriting)
		{
			stream.SendNext(this.PickupResearchItems[0]);
			stream.SendNext(this.PickupResearchItems[1]);
			stream.SendNext(this.PickupResearchItems[2]);
		}
		else
		{
			// ReceiveNext returns object, so each value is unboxed back to int.
			this.PickupResearchItems[0] = (int)stream.ReceiveNext();
			this.PickupResearchItems[1] = (int)stream.ReceiveNext();
			this.PickupResearchItems[2] = (int)stream.ReceiveNext();
		}
	}

	public override void Update()
	{
		base.Update();
		if (base.MyStats.isPreview)
		{
			return;
		}
		if (PLServer.Instance != null)
		{
			// Bounded by the shorter of the two arrays, so extra transforms or extra material
			// counts are ignored.
			for (int i = 0; i < Mathf.Min(this.ResearchMaterialTransforms.Length, PLServer.Instance.ResearchMaterials.Length); i++)
			{
				// The target is count/10 clamped: 4 materials gives 0.4, and 10 or more gives 1.
				float b = Mathf.Clamp01(PLServer.Instance.ResearchMaterials[i] * 0.1f);
				// The step is deltaTime*0.33, about 0.0055 of the remaining gap per frame at 60
				// fps, so the level eases toward the target over several seconds instead of
				// jumping.
				this.ResearchMaterialAlpha[i] = Mathf.Lerp(this.ResearchMaterialAlpha[i], b, Mathf.Clamp01(Time.deltaTime * 0.33f));
				// At a level of 1 the transform sits 2.45 units below its parent's origin; at 0 it
				// sits at the origin.
				this.ResearchMaterialTransforms[i].localPosition = new Vector3(0f, -2.45f * this.ResearchMaterialAlpha[i], 0f);
			}
		}
		for (int j = 0; j < this.PickupResearchItems.Length; j++)
		{
			// About once per 120 frames for each slot, the pickup is re-added to the global pickup
			// list if it is missing; the Contains check prevents duplicate entries.
			if (UnityEngine.Random.Range(0, 120) == 0 && !PLGameStatic.Instance.m_AllPickupObjects.Contains(this.ResearchItemPickups[j]))
			{
				PLGameStatic.Instance.m_AllPickupObjects.Add(this.ResearchItemPickups[j]);
			}
			if (this.PickupResearchItems[j] != -1)
			{
				// The visual is created only once per fill. Start marked every pickup as PickedUp;
				// here the pickup is set back to false, and its item type and subtype are set from
				// the slot.
				if (this.ResearchItemGameObjects[j] == null)
				{
					GameObject gameObject;
					this.ResearchItemGameObjects[j] = (gameObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.ResearchMaterialsVisualPrefabs[this.ResearchTypeItemSubtypes[this.PickupResearchItems[j]]], this.ResearchItemPickups[j].transform.position, this.ResearchItemPickups[j].transform.rotation));
					gameObject.layer = 11;
					// SetParent with worldPositionStays true keeps the pose copied from the
					// pickup, so only the scale set next is changed.
					gameObject.transform.SetParent(this.ResearchItemPickups[j].transform, true);
					gameObject.transform.localScale = Vector3.one * 0.2f;
					this.ResearchItemPickups[j].VisibleObject = gameObject;
					// The pickup's collider comes from the spawned visual's hierarchy and is null
					// if the prefab has none.
					this.ResearchItemPickups[j].Collider = gameObject.GetComponentInChildren<Collider>();
					this.ResearchItemPickups[j].ItemType = EPawnItemType.E_RESEARCH_MAT;
					this.ResearchItemPickups[j].SubItemType = this.ResearchTypeItemSubtypes[this.PickupResearchItems[j]];
					this.ResearchItemPickups[j].PickedUp = false;
					this.ResearchItemPickups[j].ResetInternalItem();
				}
				// A deactivated visual empties the slot. Destroy takes effect at the end of the
				// frame, and Unity's == then reports the stale reference as null, so the next fill
				// of this slot spawns a fresh visual.
				if (!this.ResearchItemGameObjects[j].activeSelf)
				{
					this.PickupResearchItems[j] = -1;
					UnityEngine.Object.Destroy(this.ResearchItemGameObjects[j]);
				}
			}
		}
	}

	protected override void Start()
	{
		base.Start();
        ShipExplosionID = 12;
		// Both arrays that Update indexes are allocated here and stay null when their source
		// arrays are unassigned.
		if (this.ResearchMaterialTransforms != null)
		{
			this.ResearchMaterialAlpha = new float[this.ResearchMaterialTransforms.Length];
		}
		if (this.ResearchItemPickups != null)
		{
			for (int i = 0; i < this.ResearchItemPickups.Length; i++)
			{
				this.ResearchItemPickups[i].PickedUp = true;
				// Gives the pickups distinct IDs 9000, 9001, 9002 by index.
				this.ResearchItemPickups[i].PickupID = 9000 + i;
			}
			this.ResearchItemGameObjects = new GameObject[this.ResearchItemPickups.Length];
		}
	}

	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
        base.SetupShipStats(previewStats, startingPlayerShip);
		ShipTypeID = EShipType.E_OUTRIDER;
		GX_ID = 7;
		MyStats.Mass = 600f;
		ThrusterSFXEventName = "intrepid_external_thruster_large";
		ReverseThrustEnabled = true;
		NumberOfFuelCapsules = 20;
		FactionID = 0;
		OrbitCameraMinDistance = 50f;
		OrbitCameraMaxDistance = 150f;
		// Caps how many components of each slot type this ship accepts.
		MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 8);
		MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 4);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_MAINTURRET, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
		MyStats.SetSlotLimit(ESlotType.E_COMP_CARGO, 12);
		MyStats.SetSlotLimit(ESlotType.E_COMP_HULLPLATING, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_NUCLEARDEVICE, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_TRACKERMISSILE, 2);
		MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_CAPTAINS_CHAIR, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SALVAGE_SYSTEM, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SENSORDISH, 1);
		if (MyScreenBase != null)
		{
			MyScreenBase.ScreenThemeAtlas = PLGlobal.Instance.CurvedThemeAtlas;
		}
		// Default components are added only when the base class allows it, and only on the master
		// client or for a preview.
		if (base.ShouldCreateDefaultComponents && (PhotonNetwork.isMasterClient || previewStats))
		{
			MyStats.AddShipComponent(new PLCaptainsChair(ECaptainsChairType.E_COLONIAL_CLASSIC, 0, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLMegaTurret(), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLSensor_Quantum(1), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLSensor_Radioactive(1), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLSensor_LifeForm(1), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLSensorDish(ESensorDishType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			// The starting player ship gets a fixed loadout with no random draws.
			if (startingPlayerShip)
			{
				MyStats.AddShipComponent(new PLSensor_EM(3), -1, ESlotType.E_COMP_NONE);
				MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, 0), -1, ESlotType.E_COMP_NONE);
				MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR_MK2, 0), -1, ESlotType.E_COMP_NONE);
				MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_CGF_LIGHT, 1), -1, ESlotType.E_COMP_NONE);
				MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 2), -1, ESlotType.E_COMP_NONE);
				MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
				MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			}
			else
			{
				// The generator is seeded from the ship's persistent info, so the same ship yields
				// the same sequence. Changing the order or number of Next/NextFloat calls below
				// changes which components a given ship receives.
				PLRand randomForShip = PLShipInfoBase.GetShipDeterministicRand(base.PersistantShipInfo, 0);
				MyStats.AddShipComponent(new PLSensor_EM(3 + base.GetChaosBoost(randomForShip.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				// Each roll mixes a draw with ChaosLevel: a draw of 0.6 at ChaosLevel 2 gives
				// 0.3+0.24=0.54. Higher chaos pushes rolls toward the rarer branches.
				float num = Mathf.Clamp01(randomForShip.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
				float num2 = Mathf.Clamp01(randomForShip.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
				float num3 = Mathf.Clamp01(randomForShip.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
				float num4 = Mathf.Clamp01(randomForShip.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
				// Turret tiers by roll: a roll of 0.54 falls in [0.4, 0.6) and gets the basic
				// turret, while rolls of 0.95 or more get the phase turret, which starts at level
				// 2.
				if (num4 < 0.4f)
				{
					MyStats.AddShipComponent(new PLLaserTurret(1 + base.GetChaosBoost(randomForShip.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				}
				else if (num4 < 0.6f)
				{
					MyStats.AddShipComponent(new PLBasicTurret(1 + base.GetChaosBoost(randomForShip.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				}
				else if (num4 < 0.8f)
				{
					MyStats.AddShipComponent(new PLFocusLaserTurret(1 + base.GetChaosBoost(randomForShip.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				}
				else if (num4 < 0.9f)
				{
					MyStats.AddShipComponent(new PLDefenderTurret(1 + base.GetChaosBoost(randomForShip.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				}
				else if (num4 < 0.95f)
				{
					MyStats.AddShipComponent(new PLBioHazardTurret(1 + base.GetChaosBoost(randomForShip.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				}
				else
				{
					MyStats.AddShipComponent(new PLPhaseTurret(2 + base.GetChaosBoost(randomForShip.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
				}
				// Hull, reactor and shield each use their own earlier roll; a roll of 0.8 or more
				// picks the heavier variant.
				if (num3 < 0.8f)
				{
					MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, base.GetChaosBoost(randomForShip.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				}
				else
				{
					MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_MILITARYGRADE, base.GetChaosBoost(randomForShip.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				}
				if (num2 < 0.8f)
				{
					MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR_MK2, base.GetChaosBoost(randomForShip.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				}
				else
				{
					MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR_MK3, base.GetChaosBoost(randomForShip.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				}
				if (num < 0.6f)
				{
					MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_CGF_LIGHT, base.GetChaosBoost(randomForShip.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				}
				else if (num < 0.8f)
				{
					MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_CGF_HEAVY_SHIELD_GEN, base.GetChaosBoost(randomForShip.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				}
				else
				{
					MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_CGF_HEAVY_MK3, base.GetChaosBoost(randomForShip.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				}
				MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 2 + base.GetChaosBoost(randomForShip.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, base.GetChaosBoost(randomForShip.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, base.GetChaosBoost(randomForShip.Next() % 50)), -1, ESlotType.E_COMP_NONE);
				// Each condition draws a new value. The second branch is tested only when the
				// first boost is 3 or less, and it uses a fresh draw.
				if (base.GetChaosBoost(randomForShip.Next() % 50) > 3)
				{
					MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 0, 0), -1, ESlotType.E_COMP_NONE);
				}
				else if (base.GetChaosBoost(randomForShip.Next() % 50) > 5)
				{
					MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 0, 0), -1, ESlotType.E_COMP_NONE);
					MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.THRUSTER_BOOST, 0, 0), -1, ESlotType.E_COMP_NONE);
				}
			}
			// Components installed for both starting and randomized ships, after the
			// branch-specific ones.
			MyStats.AddShipComponent(new PLHullPlating(EHullPlatingType.E_HULLPLATING_CCGE, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_JUMP_PROCESSOR, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_QUANTUM_CHARGER, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_LONGRANGE_JUMP_MODULE, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLExtractor(EExtractorType.E_STARSALVAGE_E40, 0, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLOxygenGenerator(EO2GeneratorType.E_O2_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLTrackerMissile(ETrackerMissileType.NORMAL, 0, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.UNION, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.CIVILIAN, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 0, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.THRUSTER_BOOST, 0, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.REMOVE_ALL_VIRUSES, 0, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.OVERCHARGE, 0, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.BARRAGE, 0, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.DETECTOR, 0, 0), -1, ESlotType.E_COMP_NONE);
		}
	}

	public override string GetShipAttributes()
	{
        return "Присутствуют материалы для изучений\n+30% дипломатия";
	}

	public override void ShipFinalCalculateStats(ref PLShipStats inStats)
	{
		// The bonus is added after the base calculation, so it stacks on whatever the base already
		// put into DiplomacyBonus.
		base.ShipFinalCalculateStats(ref inStats);
		inStats.DiplomacyBonus += 0.3f;
	}

	public override void OnIsNewStartingShip()
	{
		base.OnIsNewStartingShip();
		// Only the master client seeds the starting research counts.
		if (PhotonNetwork.isMasterClient)
		{
			base.StartCoroutine(this.LateSetupResearchStarting());
		}
	}

	private IEnumerator LateSetupResearchStarting()
	{
		// Waits through three end-of-frame points before writing, so the server's values are set
		// after other setup in those frames. The six counts are assigned, not added, and need
		// ResearchMaterials to hold at least six entries.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		PLServer.Instance.ResearchMaterials[0] = 4;
		PLServer.Instance.ResearchMaterials[1] = 3;
		PLServer.Instance.ResearchMaterials[2] = 4;
		PLServer.Instance.ResearchMaterials[3] = 3;
		PLServer.Instance.ResearchMaterials[4] = 2;
		PLServer.Instance.ResearchMaterials[5] = 1;
		yield break;
	}
}
