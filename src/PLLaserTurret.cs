/*
 * Runs a continuous-beam turret. CheckFire, on the master client only, broadcasts a TurretFire RPC
 * with a new projectile ID once the turret is fully charged and idle. Fire then zeroes the charge,
 * stamps LastFireTime and ProjIDLast and turns the beam on. While the beam is on, each Tick runs
 * at most one damage check: a sphere cast from the firing point routes ship and space-target hits
 * to PLServer.LaserTurretDamage, sets off mines and projectiles, or spawns an impact explosion,
 * then tests swarm colliders along the measured beam length. Each Tick also sizes and shows the
 * beam mesh, starts or stops sounds, and prunes old per-projectile counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Photon;

public class PLLaserTurret : PLTurret
{
	/// <summary>
	/// Set by Fire and cleared in Tick once BeamActiveTime has passed; it gates damage checks, beam
	/// visibility and sounds.
	/// </summary>
	protected bool IsBeamActive = false;

	protected float BeamActiveTime = 0f;
	/// <summary>
	/// Upper bound only: Tick runs at most one check per call, so below 30 frames a second fewer
	/// checks happen.
	/// </summary>
	protected float DamageChecksPerSecond = 30f;
	protected float LastDamageCheckTime = -1f;

	/// <summary>
	/// Multipliers applied to the beam mesh after it is sized from LaserDist and LaserBaseRadius:
	/// xz sets thickness, y sets length.
	/// </summary>
	protected float m_Laser_xzScale = 0.033f;
	protected float m_Laser_yScale = 1.07f;

	/// <summary>
	/// Distance from the firing point to the last sphere-cast hit; a missed check keeps the
	/// previous value, and it is 0 until the first hit.
	/// </summary>
	public float LaserDist = 0f;
	protected float LaserBaseRadius = 0f;

	/// <summary>
	/// Passed to LaserTurretExplosion when the beam hits nothing it can damage; the lightning
	/// subclass sets 1.
	/// </summary>
	public int laserTurretExplosionID = 0;

	/// <summary>
	/// Edge flag so the start and stop sound events post once per beam rather than every Tick.
	/// </summary>
	private bool beamSFXActive = false;

	/// <summary>
	/// ProjIDLast is the current shot's ID and BeamTickCount counts its damage checks; Fire resets
	/// both, and both travel with every LaserTurretDamage call.
	/// </summary>
	private int ProjIDLast = -1;
	private int BeamTickCount = 0;

	/// <summary>
	/// Counters keyed by projectile ID, created on demand and pruned in Tick. The clear time starts
	/// at -101 so that the first Tick prunes at once.
	/// </summary>
	private Dictionary<int, ProjBeamCounter> ProjBeamCounters = new Dictionary<int, ProjBeamCounter>();
	private float LastClearProjBeamCountersTime = -101f;
	public EDamageType LaserDamageType;

    /// <summary>
    /// Sound event names; empty strings, the default set in the constructor, are skipped when the
    /// beam starts or stops.
    /// </summary>
    protected string PlayShootSFX;
    protected string StopShootSFX;

    protected string PlayProjSFX;
    protected string StopProjSFX;

	/// <summary>
	/// Turret subtype 1. Damage is per check, so a 2 s beam at 30 checks a second deals 60 times
	/// it. The power cap comes from UpdateMaxPowerUsageWatts, so a subclass's own draw applies.
	/// The sub-type data argument is not used.
	/// </summary>
	public PLLaserTurret(int inLevel = 0, int inSubTypeData = 0)
	{
		this.Name = "Laser Turret";
		this.Desc = "Fires a beam that burns the target for as long as it lasts.";
		this.m_Damage = 6f;
		base.SubType = 1;
		this.m_MarketPrice = 3000;
		this.FireDelay = 6f;
		this.TurretRange = 8000f;
		this.BeamActiveTime = 2f;
		this.LaserBaseRadius = 1f;
		this.LaserDamageType = EDamageType.E_BEAM;
		this.PlayShootSFX = string.Empty;
		this.StopShootSFX = string.Empty;
		this.PlayProjSFX = string.Empty;
		this.StopProjSFX = string.Empty;
		base.Level = inLevel;
		// Called last so the cap reflects the level just assigned.
		this.UpdateMaxPowerUsageWatts();
	}

	/// <summary>
	/// Get-or-create: an unseen ID gets a new counter that is stored, so later calls for the same
	/// shot share it.
	/// </summary>
	public ProjBeamCounter GetCounterForProjID(int inProjID)
	{
		if (ProjBeamCounters.ContainsKey(inProjID))
		{
			return ProjBeamCounters[inProjID];
		}
		ProjBeamCounter ret = new ProjBeamCounter(inProjID);
		ProjBeamCounters.Add(inProjID, ret);
		return ret;
	}

	protected override string GetDamageTypeString()
	{
		return "ENERGY (BEAM)";
	}

	public virtual void UpdateMaxPowerUsageWatts()
	{
		MaxPowerUsage_Watts = 6200f * LevelMultiplier(0.2f, 1f);
	}

	protected override float GetDPS()
	{
		return base.GetDPS() * (DamageChecksPerSecond * BeamActiveTime);
	}

	protected override void CheckFire()
	{
		// Requires charge above 0.99 and no running beam, so a held trigger cannot restart a beam
		// mid-burn.
		if (IsFiring && ChargeAmount > 0.99f && PhotonNetwork.isMasterClient && !IsBeamActive)
		{
			PLServer.Instance.photonView.RPC("TurretFire", PhotonTargets.All, new object[]
			{
				ShipStats.Ship.ShipID,
				TurretID,
				PLServer.Instance.ServerProjIDCounter,
				Vector3.zero
			});
			// Incremented after sending so that the next shot carries a different ID.
			PLServer.Instance.ServerProjIDCounter++;
		}
	}

	/// <summary>
	/// Tests every swarm collider of every ship in the encounter against a line that starts 5 units
	/// ahead of the firing point and ends laserDist along its forward. It keeps the intersection
	/// closest to the firing point by squared distance. numHit counts colliders with at least one
	/// intersection, not intersection points. With no hit it returns null, Vector3.zero and 0.
	/// </summary>
	public static PLSwarmCollider GetHitSwarmCollider(float laserDist, out Vector3 hitLoc, out int numHit, PLTurretInstance TurretInstance)
	{
		PLSwarmCollider ret = null;
		Vector3 hitLocWorld = Vector3.zero;
		float curDistSq = float.MaxValue;

		int numhit = 0;

		foreach (PLShipInfoBase spaceTarg in PLEncounterManager.Instance.AllShips.Values)
		{
			if (spaceTarg != null)
			{
				foreach (PLSwarmCollider OptionalSwarmCollider in spaceTarg.OptionalSwarmColliders)
				{
					bool hit = false;
					Vector3[] hits;
					hits = PLSwarmCollider.FindLineSphereIntersections(TurretInstance.FiringLoc.transform.position + TurretInstance.FiringLoc.transform.forward * 5f, TurretInstance.FiringLoc.transform.position + TurretInstance.FiringLoc.transform.forward * laserDist, OptionalSwarmCollider.transform.position, OptionalSwarmCollider.ColliderRadius);
					foreach (Vector3 newHit in hits)
					{
						hit = true;
						float thisDistSq = (TurretInstance.FiringLoc.transform.position - newHit).sqrMagnitude;
						if (thisDistSq < curDistSq)
						{
							ret = OptionalSwarmCollider;
							curDistSq = thisDistSq;
							hitLocWorld = newHit;
						}
					}
					// Example: three colliders crossed, one of them twice, gives numHit 3.
					if (hit)
					{
						numhit += 1;
					}
				}
			}
		}
		if (ret != null)
		{
			hitLoc = hitLocWorld;
			numHit = numhit;
			return ret;
		}
		else
		{
			hitLoc = Vector3.zero;
			numHit = 0;
			return null;
		}
	}

	public override void Tick()
	{
		// Returns before base.Tick when the encounter manager or input system is missing, so
		// nothing in the turret updates in that state.
		if (PLEncounterManager.Instance == null || PLInput.Instance == null)
		{
			return;
		}
		base.Tick();

		// Refreshed every Tick, so level changes and subclass overrides both set the current power
		// cap.
		UpdateMaxPowerUsageWatts();

		//reclaim memory
		if (Time.time - this.LastClearProjBeamCountersTime > 5f)
		{
			// Every 5 s, this drops counters more than 50 IDs behind the current shot; with
			// ProjIDLast 120, IDs below 70 go. The values are copied to a list first because
			// removing from a dictionary while enumerating it throws.
			this.LastClearProjBeamCountersTime = Time.time;
			List<ProjBeamCounter> tmpPBCs = new List<ProjBeamCounter>(this.ProjBeamCounters.Values);
			for (int i = 0; i < tmpPBCs.Count; i++)
			{
				if (tmpPBCs[i] != null && tmpPBCs[i].ProjID < ProjIDLast - 50)
				{
					ProjBeamCounters.Remove(tmpPBCs[i].ProjID);
				}
			}
		}


		// The beam ends once more than BeamActiveTime has passed since LastFireTime: 2 s here, 1.5
		// s for lightning.
		if (IsBeamActive && Time.time - LastFireTime > BeamActiveTime)
		{
			IsBeamActive = false;
		}

		if (IsBeamActive && TurretInstance != null && (Time.time - LastDamageCheckTime) > (1f / DamageChecksPerSecond))
		{
			BeamTickCount += 1;

			LastDamageCheckTime = Time.time;
			// Per-check damage from base damage, level and the ship's damage factor; the swarm
			// branch multiplies it again by the number of colliders hit.
			float testDamage = (this.m_Damage) * LevelMultiplier(0.15f, 1f) * ShipStats.TurretDamageFactor;
			Ray inRay = new Ray(TurretInstance.FiringLoc.position, TurretInstance.FiringLoc.forward);

			RaycastHit raycastHit;
			int m_LayerMask = 524289;
			int origLayer = ShipStats.Ship.Exterior.GetComponent<Collider>().gameObject.layer;
			ShipStats.Ship.Exterior.GetComponent<Collider>().gameObject.layer = 31;
			try
			{
				// Sphere cast of radius 3, reaching up to 20000 units, with the mask above;
				// everything inside runs only on a hit.
				if (Physics.SphereCast(inRay, 3f, out raycastHit, 20000f, m_LayerMask))
				{
				PLShipInfoBase component = null;
				if (raycastHit.collider != null)
				{
					component = raycastHit.collider.GetComponentInParent<PLShipInfoBase>();
				}
				// A mine is looked up only when no ship owns the collider, so ship hits take
				// priority.
				PLProximityMine mine = null;
				if (component == null)
				{
					mine = raycastHit.collider.GetComponentInParent<PLProximityMine>();
				}

				// Handled independently of the damage branches below: an active matrix point is
				// knocked out through OnHit.
				if (raycastHit.collider.gameObject.name.StartsWith("MatrixPoint"))
				{
					PLMatrixPoint mp = raycastHit.collider.GetComponent<PLMatrixPoint>();
					if (mp != null && mp.IsActiveAndBlocking())
					{
						mp.OnHit();
					}
				}

				PLSpaceTarget component2 = null;
				if (raycastHit.transform != null)
				{
					component2 = raycastHit.transform.GetComponentInParent<PLSpaceTarget>();
				}
				if (mine != null)
				{
					PLServer.Instance.photonView.RPC("ProximityMineExplode", PhotonTargets.All, new object[]
					{
						mine.EncounterNetID
					});
				}
				else if (component != null)
				{
					// The firing ship never damages itself.
					if (component != ShipStats.Ship)
					{
						// rand is drawn once so the RPC and the local call use the same value. A
						// non-master client sends the damage to the master and also applies it
						// locally, while the master only applies it locally. The hit point is
						// passed in the target exterior's local space.
						float rand = UnityEngine.Random.Range(0f, 1f);
						if (!PhotonNetwork.isMasterClient)
						{
                            PLServer.Instance.photonView.RPC("LaserTurretDamage", PhotonTargets.MasterClient, new object[]
							{
								component.ShipID, 
								this.ShipStats.Ship.ShipID, 
								testDamage, 
								rand, 
								component.Exterior.transform.InverseTransformPoint(raycastHit.point), 
								TurretID, 
								ProjIDLast, 
								BeamTickCount,
								TurretID,
							});
						}
						PLServer.Instance.LaserTurretDamage(component.ShipID, this.ShipStats.Ship.ShipID, testDamage, rand, component.Exterior.transform.InverseTransformPoint(raycastHit.point), TurretID, ProjIDLast, BeamTickCount, TurretID);
					}
				}
				else if (component2 != null)
				{
					if (component2 != ShipStats.Ship)
					{
						float rand2 = UnityEngine.Random.Range(0f, 1f);
						if (!PhotonNetwork.isMasterClient)
						{
							PLServer.Instance.photonView.RPC("LaserTurretDamage", PhotonTargets.MasterClient, new object[]
							{
								component2.SpaceTargetID,
								this.ShipStats.Ship.ShipID,
								testDamage,
								rand2,
								component2.transform.InverseTransformPoint(raycastHit.point),
								TurretID,
								ProjIDLast,
								BeamTickCount,
								TurretID,
							});
						}
						PLServer.Instance.LaserTurretDamage(component2.SpaceTargetID, this.ShipStats.Ship.ShipID, testDamage, rand2, component2.transform.InverseTransformPoint(raycastHit.point), TurretID, ProjIDLast, BeamTickCount, TurretID);
					}
				}
				else if (raycastHit.collider != null && raycastHit.collider.CompareTag("Projectile"))
				{
					PLProjectile component3 = raycastHit.collider.gameObject.GetComponent<PLProjectile>();
					// Only projectiles that allow laser detonation explode here; other clients are
					// told through the MissileExplode RPC.
					if (component3 != null && component3.LaserCanCauseExplosion)
					{
						component3.Explode(null, raycastHit.point, raycastHit.normal);
						PLServer.Instance.photonView.RPC("MissileExplode", PhotonTargets.Others, new object[]
						{
							component3.ProjID
						});
					}
				}
				else
				{
					// Anything else gets an impact explosion of type laserTurretExplosionID at the
					// hit point, sent to the other clients and run locally.
					PLServer.Instance.photonView.RPC("LaserTurretExplosion", PhotonTargets.Others, new object[]
						{
							raycastHit.point,
							-1,
							this.laserTurretExplosionID
						});
					PLServer.Instance.LaserTurretExplosion(raycastHit.point, -1, this.laserTurretExplosionID);
				}
				// Beam length comes from the hit, so both the visual and the swarm test stop at
				// the obstacle.
				LaserDist = (raycastHit.point - TurretInstance.FiringLoc.position).magnitude;
				}
				Vector3 beamHitLocWorldSpace;
				int numSwarmCollidersHit;
				// Swarm colliders are tested even when the cast missed, using the LaserDist kept
				// from the last hit.
				PLSwarmCollider hitSwarmCollider = PLLaserTurret.GetHitSwarmCollider(LaserDist, out beamHitLocWorldSpace, out numSwarmCollidersHit, TurretInstance);
				if (hitSwarmCollider != null)
				{
					float rand3 = UnityEngine.Random.Range(0f, 1f);
					hitSwarmCollider.MyShipInfo.HandleSwarmColliderHitVisuals(hitSwarmCollider, beamHitLocWorldSpace);
					// Damage scales with the colliders crossed: numSwarmCollidersHit 3 with
					// testDamage 10 sends 30. In this branch the hit point stays in world space.
					if (!PhotonNetwork.isMasterClient)
					{
						PLServer.Instance.photonView.RPC("LaserTurretDamage", PhotonTargets.MasterClient, new object[]
						{
							hitSwarmCollider.MyShipInfo.SpaceTargetID,
							this.ShipStats.Ship.ShipID,
							testDamage * numSwarmCollidersHit,
							rand3,
							beamHitLocWorldSpace,
							TurretID,
							ProjIDLast,
							BeamTickCount,
							TurretID,
						});
					}
					PLServer.Instance.LaserTurretDamage(hitSwarmCollider.MyShipInfo.SpaceTargetID, this.ShipStats.Ship.ShipID, testDamage * numSwarmCollidersHit, rand3, beamHitLocWorldSpace, TurretID, ProjIDLast, BeamTickCount, TurretID);
				}
			}
			catch
			{

			}
			// Placed after the try/catch so the exterior layer is put back whether or not a check
			// threw.
			ShipStats.Ship.Exterior.GetComponent<Collider>().gameObject.layer = origLayer;
		}

		if (TurretInstance != null && TurretInstance.BeamObject != null)
		{
			// Centres the beam mesh halfway along LaserDist; dividing by lossyScale.x cancels the
			// turret's world scale.
			TurretInstance.BeamObject.transform.localPosition = new Vector3(0f, 0f, LaserDist * 0.5f) * (1f / TurretInstance.transform.lossyScale.x);
			// noise is an absolute sine in 0..1, so the radius wobbles by up to 0.01 before the xz
			// multiplier.
			float noise = Mathf.Abs(Mathf.Sin(Time.time * 5f % 3.14159274f * 2f));
			Vector3 baseScale = new Vector3(LaserBaseRadius + 0.01f * noise, LaserDist * 0.5f, LaserBaseRadius + 0.01f * noise) * (1f / TurretInstance.transform.lossyScale.x);
			// Example with LaserDist 1000 and unit scale: y = 500 × 1.07 = 535, and x and z range
			// from about 0.033 to 0.0333.
			TurretInstance.BeamObject.transform.localScale = new Vector3(baseScale.x * this.m_Laser_xzScale, baseScale.y * this.m_Laser_yScale, baseScale.z * this.m_Laser_xzScale);
			if (this.TurretInstance.BeamObject.activeSelf != this.IsBeamActive)
			{
				this.TurretInstance.BeamObject.SetActive(this.IsBeamActive);
			}
			if (this.TurretInstance.BeamObjectRenderer == null)
			{
				// The renderer is looked up once and then cached on the turret instance.
				this.TurretInstance.BeamObjectRenderer = this.TurretInstance.BeamObject.GetComponent<Renderer>();
			}
			// Feeds the shader the seconds elapsed since LastFireTime.
			this.TurretInstance.BeamObjectRenderer.material.SetFloat("_TimeSinceShot", Time.time - this.LastFireTime);
			if (IsBeamActive)
			{
				if (!beamSFXActive)
				{
					beamSFXActive = true;
                    if (PlayShootSFX != string.Empty)
                    {
                        PLMusic.PostEvent(PlayShootSFX, TurretInstance.gameObject);
                    }
                    if (PlayProjSFX != string.Empty)
                    {
                        PLMusic.PostEvent(PlayProjSFX, TurretInstance.gameObject);
                    }
				}
				// OptionalGameObjects[0] follows the beam state, so the prefab needs at least one
				// entry there.
				if (!this.TurretInstance.OptionalGameObjects[0].activeSelf)
				{
					this.TurretInstance.OptionalGameObjects[0].SetActive(true);
				}
			}
			else
			{
				if (beamSFXActive)
				{
					beamSFXActive = false;
                    if (StopShootSFX != string.Empty)
                    {
                        PLMusic.PostEvent(StopShootSFX, TurretInstance.gameObject);
                    }
                    if (StopProjSFX != string.Empty)
                    {
                        PLMusic.PostEvent(StopProjSFX, TurretInstance.gameObject);
                    }
				}
				if (this.TurretInstance.OptionalGameObjects[0].activeSelf)
				{
					this.TurretInstance.OptionalGameObjects[0].SetActive(false);
				}
			}
		}
	}

	public override void Fire(int inProjID, Vector3 dir)
	{
		// Zeroing the charge keeps CheckFire from refiring until the turret recharges;
		// BeamTickCount restarts for the new ID.
		ChargeAmount = 0f;
		LastFireTime = Time.time;
		IsBeamActive = true;
		ProjIDLast = inProjID;
		BeamTickCount = 0;
		// Firing drops the cloak only if it was activated more than 3 s ago; firing within 3 s of
		// cloaking leaves it on.
		if (Time.time - ShipStats.Ship.LastCloakingSystemActivatedTime > 3f)
		{
			ShipStats.Ship.SetIsCloakingSystemActive(false);
		}
	}

	public override bool ApplyLeadingToAutoAimShot()
	{
		return false;
	}

	protected override string GetTurretPrefabPath()
	{
		return "NetworkPrefabs/Component_Prefabs/LaserTurret";
	}
}
