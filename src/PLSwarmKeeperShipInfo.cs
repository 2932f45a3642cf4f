/*
 * Drives a swarm-keeper drone that fires a continuous damage beam, animates its thrusters, and
 * turns toward a swarm-commander sector. Start gathers each thruster's particle systems, flares
 * and lights into multimaps keyed by the thruster's instance ID. Update then reads those maps
 * every frame. The beam raycast records lastTargetDamageTime, which the impact sound, the hit glow
 * and ShipFinalCalculateStats all read. SetupShipStats fixes the slot limits and, on the master
 * client only, fills the slots from a deterministic per-ship random stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PLSwarmKeeperShipInfo : PLShipInfoBase
{
	/// <summary>
	/// Fills the thruster effect maps only when Exterior exists. Otherwise the maps stay empty and
	/// the effect loops in Update do nothing.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		this.FactionID = 6;
		this.DragMultiplier = 1.4f;
		this.AngDragMultiplier = 300000f;
		if (this.Exterior != null)
		{
			this.InitThrusterLocalPos = new Vector3[this.KeeperThrusters.Length];
			int num = 0;
			// A thruster can own several effects of one kind, so each child component is added
			// under the same instance-ID key.
			foreach (GameObject gameObject in this.KeeperThrusters)
			{
				ParticleSystem[] componentsInChildren = gameObject.GetComponentsInChildren<ParticleSystem>();
				ProFlare[] componentsInChildren2 = gameObject.GetComponentsInChildren<ProFlare>();
				Light[] componentsInChildren3 = gameObject.GetComponentsInChildren<Light>();
				foreach (ParticleSystem particleSystem in componentsInChildren)
				{
					this.ThrusterToPS.Add(gameObject.GetInstanceID(), particleSystem);
				}
				foreach (ProFlare proFlare in componentsInChildren2)
				{
					this.ThrusterToFlare.Add(gameObject.GetInstanceID(), proFlare);
				}
				foreach (Light light in componentsInChildren3)
				{
					this.ThrusterToLight.Add(gameObject.GetInstanceID(), light);
				}
				this.InitThrusterLocalPos[num] = gameObject.transform.localPosition;
				num++;
			}
		}
	}

	public override void OnDisable()
	{
		base.OnDisable();
		// Stops the looping impact sound if it is still playing, because Update will no longer run
		// to post the stop event.
		if (this.IsPlayingHitPSImpactSFX)
		{
			this.IsPlayingHitPSImpactSFX = false;
			PLMusic.PostEvent("stop_sx_ship_enemy_keeper_mainbeam_impact", this.HitPS.gameObject);
		}
	}

	public override void Update()
	{
		base.Update();
		// The beam is sampled at most once every 0.25 s, not every frame. Each hit therefore
		// applies 165 beam plus 65 lightning damage, so 230 per tick and up to 920 per second as
		// passed to TakeDamage.
		if (Time.time - this.BeamTickTimeLast > 0.25f)
		{
			this.BeamTickTimeLast = Time.time;
			RaycastHit raycastHit;
			int layerMask = 524289;
			// A sphere of radius 4 is swept from BeamFireLoc along its forward axis, up to 10000
			// units. Only colliders whose parent chain holds a PLShipInfoBase take damage.
			if (Physics.SphereCast(new Ray(this.BeamFireLoc.position, this.BeamFireLoc.forward), 4f, out raycastHit, 10000f, layerMask))
			{
				PLShipInfoBase pLShipInfoBase = null;
				if (raycastHit.collider != null)
				{
					pLShipInfoBase = raycastHit.collider.GetComponentInParent<PLShipInfoBase>();
				}
				if (pLShipInfoBase != null)
				{
					pLShipInfoBase.TakeDamage(165f, false, EDamageType.E_BEAM, UnityEngine.Random.Range(0f, 1f), -1, this, -1);
					pLShipInfoBase.TakeDamage(65f, false, EDamageType.E_LIGHTNING, UnityEngine.Random.Range(0f, 1f), -1, this, -1);
					this.HitPS.transform.position = raycastHit.point;
					this.HitPS.Emit(25);
					// Sets the hit glow to full. Below, it decays at 3 per second, so it fades out
					// about 0.33 s after the last hit.
					this.HitAlpha = 1f;
					this.lastTargetDamageTime = Time.time;
				}
			}
		}
		// The impact sound plays while the last hit is under 0.5 s old. The flag makes sure the
		// play and stop events are each posted once per transition, not every frame.
		if (Time.time - this.lastTargetDamageTime < 0.5f)
		{
			if (!this.IsPlayingHitPSImpactSFX)
			{
				this.IsPlayingHitPSImpactSFX = true;
				PLMusic.PostEvent("play_sx_ship_enemy_keeper_mainbeam_impact", this.HitPS.gameObject);
			}
		}
		else if (this.IsPlayingHitPSImpactSFX)
		{
			this.IsPlayingHitPSImpactSFX = false;
			PLMusic.PostEvent("stop_sx_ship_enemy_keeper_mainbeam_impact", this.HitPS.gameObject);
		}
		// At full glow the hit light has intensity 10 and the flare scale is 500. Both scale
		// linearly down to 0.
		this.HitLight.intensity = this.HitAlpha * 10f;
		this.HitFlare.GlobalScale = this.HitAlpha * 500f;
		this.HitAlpha -= Time.deltaTime * 3f;
		this.HitAlpha = Mathf.Clamp01(this.HitAlpha);
		// Thrusters turn toward the direction opposite the AI manoeuvre vector, with lerp factor
		// deltaTime×4 clamped to 1.
		Quaternion b = Quaternion.LookRotation(-this.MyShipControl.AI_Manuever.normalized);
		int num = 0;
		foreach (GameObject gameObject in this.KeeperThrusters)
		{
			gameObject.transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, b, Mathf.Clamp01(Time.deltaTime * 4f));
			num++;
		}
		float num2 = 0f;
		// The manoeuvre magnitude drives all thruster effects. For example, 0.5 gives flare scale
		// 5, light intensity 5 and emission rate 20. Flares and particles switch on above 0.1,
		// while lights switch on for any value above 0.
		num2 = this.MyShipControl.AI_Manuever.magnitude;
		foreach (int key in this.ThrusterToFlare.Keys)
		{
			foreach (ProFlare proFlare in this.ThrusterToFlare[key])
			{
				proFlare.enabled = (num2 > 0.1f);
				proFlare.GlobalScale = 10f * num2;
			}
		}
		foreach (int key2 in this.ThrusterToLight.Keys)
		{
			foreach (Light light in this.ThrusterToLight[key2])
			{
				light.enabled = (num2 > 0f);
				light.intensity = 10f * num2;
			}
		}
		foreach (int key3 in this.ThrusterToPS.Keys)
		{
			foreach (ParticleSystem particleSystem in this.ThrusterToPS[key3])
			{
				particleSystem.enableEmission = (num2 > 0.1f);
				particleSystem.emissionRate = 40f * num2;
			}
		}
		// Runs until a heading is found, and only for a ship created by the current encounter
		// while the player is in that encounter's sector.
		if (!this.InitRotationSet && this.Exterior != null && PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().MyCreatedShipInfos.Contains(this) && PLServer.GetCurrentSector() != null && PLServer.GetCurrentSector().ID == PLEncounterManager.Instance.GetCPEI().GetSectorID())
		{
			using (Dictionary<int, PLSectorInfo>.ValueCollection.Enumerator sectorEnumerator = PLGlobal.Instance.Galaxy.AllSectorInfos.Values.GetEnumerator())
			{
				while (sectorEnumerator.MoveNext())
				{
					PLSectorInfo plsectorInfo = sectorEnumerator.Current;
					// The loop does not break, so if several sectors carry the swarm-commander
					// indication, the last one enumerated sets the heading.
					if (plsectorInfo != null && plsectorInfo.VisualIndication == ESectorVisualIndication.SWARM_CMDR)
					{
						this.InitRotationSet = true;
						Vector3 vector = plsectorInfo.Position - PLServer.GetCurrentSector().Position;
						// Remaps the galaxy offset (x, y, z) to (x, −z, y) before it is used as a
						// look direction in ship space.
						vector = new Vector3(vector.x, -vector.z, vector.y);
						Quaternion quaternion = PLGlobal.SafeLookRotation(vector.normalized);
						this.Exterior.transform.rotation = quaternion;
						this.MyRot = quaternion;
					}
				}
			}
		}
		// Once the heading is set, the AI is pinned to it every frame at full inertia throttle.
		if (this.InitRotationSet)
		{
			this.MyShipControl.AI_TargetRot = this.MyRot;
			this.MyShipControl.InertiaThrottle = 1f;
		}
	}

	public override void ShipFinalCalculateStats(ref PLShipStats inStats)
	{
		// The manoeuvre thrust multiplier grows with the time since the last beam hit. Right after
		// a hit it is ×20, after 100 s it is ×65 (0.5×90+20), and from 200 s on it is ×110.
		inStats.ManeuverThrustOutputCurrent *= 20f + Mathf.Clamp01((Time.time - this.lastTargetDamageTime) * 0.005f) * 90f;
		inStats.ManeuverThrustOutputMax *= 20f + Mathf.Clamp01((Time.time - this.lastTargetDamageTime) * 0.005f) * 90f;
		// Inertia thrust is a flat ×20, unaffected by combat.
		inStats.InertiaThrustOutputCurrent *= 20f;
		inStats.InertiaThrustOutputMax *= 20f;
	}

	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		base.SetupShipStats(previewStats, startingPlayerShip);
		this.ShipTypeID = EShipType.E_SWARM_KEEPER;
		this.IsDrone = true;
		this.ShipName = "Охранник роя";
		this.MyStats.Mass = 2000f;
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 8);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 5);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 3);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 2);
		// The random stream is derived from the persistent ship info. Each Next() call consumes
		// one value, so reordering or inserting components changes which roll each component
		// receives.
		PLRand shipDeterministicRand = PLShipInfoBase.GetShipDeterministicRand(this.PersistantShipInfo, 0);
		// Components are added only on the master client.
		if (PhotonNetwork.isMasterClient)
		{
			// Each Next() % 50 yields a value from 0 to 49, which is passed through GetChaosBoost
			// and added to the component's base level.
			this.MyStats.AddShipComponent(new PLSensor_EM(2 + this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_Quantum(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_Radioactive(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_LifeForm(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLLaserTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLLaserTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLLaserTurret(this.GetChaosBoost(shipDeterministicRand.Next() % 50), 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_MILITARYGRADE, 1 + this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_B, 4 + this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD, this.GetChaosBoost(shipDeterministicRand.Next() % 50)), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL, 5), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL, 5), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 0), -1, ESlotType.E_COMP_NONE);
		}
	}

	public Transform BeamFireLoc;

	public Transform Beam;

	public GameObject[] KeeperThrusters;

	/// <summary>
	/// Holds the Time.time of the last beam sample, which gates the 0.25 s interval.
	/// </summary>
	public float BeamTickTimeLast;

	private Vector3[] InitThrusterLocalPos;

	public bool InitRotationSet;

	private Quaternion MyRot;

	/// <summary>
	/// Keyed by thruster GameObject instance ID, with several values allowed per key.
	/// </summary>
	private PLMultiMap<ParticleSystem> ThrusterToPS = new PLMultiMap<ParticleSystem>();

	private PLMultiMap<ProFlare> ThrusterToFlare = new PLMultiMap<ProFlare>();

	private PLMultiMap<Light> ThrusterToLight = new PLMultiMap<Light>();

	public ParticleSystem HitPS;

	public ProFlare HitFlare;

	public Light HitLight;

	private float HitAlpha;

	private float lastTargetDistLessThan5ToDamageTime;

	/// <summary>
	/// Holds the Time.time of the last beam hit. The sound, the fade timing and the thrust scaling
	/// all read it.
	/// </summary>
	private float lastTargetDamageTime;

	private bool IsPlayingHitPSImpactSFX;
}
