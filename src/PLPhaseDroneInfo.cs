/*
 * Makes an enemy drone that keeps jumping to random nearby points while it has a target. The
 * master client tries a jump every 1.25 seconds and broadcasts it through the Phase RPC. Every
 * client then runs the jump effects and moves the drone. LastPhaseBeginTime is the shared clock:
 * for one second after a jump, Update hides the renderers and collider, blocks detection, zeroes
 * signatures and plays a looping sound. ShipFinalCalculateStats also zeroes the signatures in that
 * window. Start must cache the renderers before Update can hide them.
 */
using System.Collections;
using UnityEngine;

public class PLPhaseDroneInfo : PLShipInfoBase
{
	/// <summary>
	/// Time.time of the last jump attempt on the master client; it spaces attempts at least 1.25
	/// seconds apart.
	/// </summary>
	private float LastPhaseTryTime;

	/// <summary>
	/// Time.time when the last jump began; the drone counts as phased for one second after it.
	/// </summary>
	private float LastPhaseBeginTime;

	private Renderer[] exteriorRenderers;

	/// <summary>
	/// Tracks whether the phase loop sound is playing, so play and stop events are posted only when
	/// the state changes.
	/// </summary>
	private bool IsPlayingPhaseSFXLoop;

	protected override void Start()
	{
		base.Start();
		if (Exterior != null)
		{
			exteriorRenderers = Exterior.GetComponentsInChildren<Renderer>();
		}
	}

	/// <summary>
	/// Fixes the drone's slot limits and, on the master client only, builds its loadout from a
	/// per-ship seeded random sequence. Each Next() call consumes one value, so reordering these
	/// lines changes the loadout an existing seed yields. ChaosLevel adds parts: above 1.5 a third
	/// random CPU, above 3 a second phase turret, above 4 two more CPUs. At the top, 3 fixed plus 5
	/// random CPUs exactly fill the 8 CPU slots.
	/// </summary>
	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		base.SetupShipStats(previewStats, startingPlayerShip);
		ShipTypeID = EShipType.E_PHASE_DRONE;
		IsDrone = true;
		CreditsLeftBehind = 1500;
		ShipExplosionID = 9;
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
		PLRand shipDeterministicRand = PLShipInfoBase.GetShipDeterministicRand(PersistantShipInfo);
		if (PhotonNetwork.isMasterClient)
		{
			MyStats.AddShipComponent(new PLSensor_EM(2 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
			MyStats.AddShipComponent(new PLSensor_Quantum());
			MyStats.AddShipComponent(new PLSensor_Radioactive());
			MyStats.AddShipComponent(new PLSensor_LifeForm());
			MyStats.AddShipComponent(new PLPhaseTurret(2 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
			if (PLServer.Instance.ChaosLevel > 3f)
			{
				MyStats.AddShipComponent(new PLPhaseTurret(2 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
			}
			MyStats.AddShipComponent(new PLHull(EHullType.E_PHASEDRONE_HULL, GetChaosBoost(shipDeterministicRand.Next() % 50)));
			MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR_MK2, 2 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
			MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_HEAVY_TACTICAL_HOLOSCREEN, 2 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
			MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE));
			MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 1));
			MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 1));
			MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL));
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_MINI));
			MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF));
			MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR));
			MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR));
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

	public override void ShipFinalCalculateStats(ref PLShipStats inStats)
	{
		base.ShipFinalCalculateStats(ref inStats);
		// Keeps every signature at zero in the final stats during the one-second phase window, so
		// sensors see nothing while the drone is hidden.
		if (Time.time - LastPhaseBeginTime < 1f)
		{
			inStats.EMSignature = 0f;
			inStats.QTSignature = 0f;
			inStats.RASignature = 0f;
			inStats.LFSignature = 0f;
		}
	}

	public override void OnDisable()
	{
		base.OnDisable();
		if (IsPlayingPhaseSFXLoop && Exterior != null)
		{
			PLMusic.PostEvent("stop_sx_ship_enemy_phasedrone_warp", Exterior);
		}
	}

	public override void Update()
	{
		base.Update();
		// Runs only on the master client, at most once per 1.25 seconds, with a live target and
		// without the SITTING_DUCK virus.
		if (PhotonNetwork.isMasterClient && Time.time - LastPhaseTryTime > 1.25f && Exterior != null && TargetShip != null && !HasVirusOfType(EVirusType.SITTING_DUCK))
		{
			LastPhaseTryTime = Time.time;
			// Jump distance is 80 + u³·400 for u in 0..1, so the range is 80 to 480. The cube
			// favors short hops: u = 0.5 gives 80 + 0.125·400 = 130.
			Vector3 position = Exterior.transform.position + Random.onUnitSphere * (80f + Mathf.Pow(Random.Range(0f, 1f), 3f) * 400f);
			// Random.Range(0, 50) yields 0–49, so each attempt jumps with a 10/50 = 20% chance,
			// and only when no collider lies between the current and target points.
			if (Random.Range(0, 50) < 10 && !Physics.Linecast(Exterior.transform.position, position, Physics.DefaultRaycastLayers))
			{
				base.photonView.RPC("Phase", PhotonTargets.All, position);
			}
		}
		// True once more than one second has passed since the jump began, meaning the drone is
		// visible and detectable again.
		bool flag = Time.time - LastPhaseBeginTime > 1f;
		if (exteriorRenderers != null)
		{
			Renderer[] array = exteriorRenderers;
			foreach (Renderer renderer in array)
			{
				if (renderer != null)
				{
					renderer.enabled = flag;
				}
			}
		}
		if (ExteriorMeshCollider != null)
		{
			ExteriorMeshCollider.enabled = flag;
		}
		MyStats.CanBeDetected = flag;
		// A playing state equal to flag means it is out of step: the sound should play exactly
		// while flag is false. Only then is an event posted.
		if (IsPlayingPhaseSFXLoop == flag)
		{
			IsPlayingPhaseSFXLoop = !flag;
			if (IsPlayingPhaseSFXLoop)
			{
				PLMusic.PostEvent("play_sx_ship_enemy_phasedrone_warp", Exterior);
			}
			else
			{
				PLMusic.PostEvent("stop_sx_ship_enemy_phasedrone_warp", Exterior);
			}
		}
		if (!flag)
		{
			MyStats.EMSignature = 0f;
			MyStats.QTSignature = 0f;
			MyStats.RASignature = 0f;
			MyStats.LFSignature = 0f;
		}
	}

	/// <summary>
	/// Waits out the one-second phase window, then spawns the phase effect at the drone's new
	/// position, marking its reappearance.
	/// </summary>
	private IEnumerator DelayedEndPhasePS()
	{
		yield return new WaitForSeconds(1f);
		Object.Instantiate(PLGlobal.Instance.PhasePS, Exterior.transform.position, Quaternion.identity);
	}

	[PunRPC]
	private void Phase(Vector3 targetLoc)
	{
		Object.Instantiate(PLGlobal.Instance.PhasePS, Exterior.transform.position, Quaternion.identity);
		GameObject gameObject = Object.Instantiate(PLGlobal.Instance.PhaseTrailPS, Exterior.transform.position, Quaternion.identity);
		if (gameObject != null)
		{
			PLPhaseTrail pLPhaseTrail = gameObject.GetComponent<PLPhaseTrail>();
			if (pLPhaseTrail != null)
			{
				pLPhaseTrail.StartPos = Exterior.transform.position;
				pLPhaseTrail.End = Exterior.transform;
			}
		}
		// Clears every ship's cached detection of this drone, so it is no longer reported as
		// detected right after jumping.
		foreach (PLShipInfoBase value in PLEncounterManager.Instance.AllShips.Values)
		{
			if (!(value != null) || !(value.MySensorObjectShip != null))
			{
				continue;
			}
			PLSensorObjectCacheData pLSensorObjectCacheData = value.MySensorObjectShip.IsDetectedBy_CachedInfo(this, true);
			if (pLSensorObjectCacheData != null)
			{
				pLSensorObjectCacheData.LastDetectedCheckTime = 0f;
				pLSensorObjectCacheData.IsDetected = false;
			}
		}
		StartCoroutine(DelayedEndPhasePS());
		MyStats.EMSignature = 0f;
		MyStats.QTSignature = 0f;
		MyStats.RASignature = 0f;
		MyStats.LFSignature = 0f;
		MyStats.CanBeDetected = false;
		// Starts the one-second window that Update and ShipFinalCalculateStats use to hide the
		// drone.
		LastPhaseBeginTime = Time.time;
		Exterior.transform.position = targetLoc;
	}
}
