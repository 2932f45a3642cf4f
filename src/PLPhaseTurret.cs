/*
 * Defines the phase turret, which deals its damage the moment it fires by sphere-casting from the
 * barrel instead of launching a projectile. Tick keeps the power ceiling current and lazily caches
 * the prefab's particle systems. Fire plays those systems, drops the cloak, then resolves the
 * first thing hit and sends damage to the master client by RPC. A swarm-collider check runs after
 * the cast, using the hit distance, so a swarm ship can take damage from the same shot.
 */
using System;
using System.Linq;
using UnityEngine;

public class PLPhaseTurret : PLTurret
{
	/// <summary>
	/// Turret subtype 11: an instant hit along the barrel. The sub-type data argument is not used.
	/// </summary>
	public PLPhaseTurret(int inLevel = 0, int inSubTypeData = 0)
	{
		this.Name = "Phase Turret";
		this.Desc = "Fires a phase blast that hits at once.";
		this.m_Damage = 350f;
		base.SubType = 11;
		this.m_MarketPrice = 8000;
		this.FireDelay = 4f;
		this.TurretRange = 9000f;
		base.Level = inLevel;
		// Sets the level-scaled power ceiling at once; Tick repeats this so later level changes
		// apply.
		this.UpdateMaxPowerUsageWatts();
	}

	public void UpdateMaxPowerUsageWatts()
	{
		this.MaxPowerUsage_Watts = 14000f * base.LevelMultiplier(0.2f, 1f);
	}

	protected override string GetTurretPrefabPath()
	{
		return "NetworkPrefabs/Component_Prefabs/PhaseTurret";
	}

	protected override string GetDamageTypeString()
	{
		return "ENERGY (PHASE)";
	}

	public override bool ApplyLeadingToAutoAimShot()
	{
		// No lead is added to auto-aimed shots, since the hit lands instantly.
		return false;
	}

	public override void Tick()
	{
		base.Tick();
		if (this.TurretInstance != null)
		{
			this.UpdateMaxPowerUsageWatts();
			// Fetches the six particle systems only while a beam reference is missing. The prefab
			// needs at least five optional objects.
			if (this.beamPS == null || this.beamPS2 == null)
			{
				this.beamPS = this.TurretInstance.BeamObject.GetComponent<ParticleSystem>();
				this.flarePS = this.TurretInstance.OptionalGameObjects[0].GetComponent<ParticleSystem>();
				this.flarePS2 = this.TurretInstance.OptionalGameObjects[1].GetComponent<ParticleSystem>();
				this.beamPS2 = this.TurretInstance.OptionalGameObjects[2].GetComponent<ParticleSystem>();
				this.flarePS3 = this.TurretInstance.OptionalGameObjects[3].GetComponent<ParticleSystem>();
				this.beamPS3 = this.TurretInstance.OptionalGameObjects[4].GetComponent<ParticleSystem>();
				// The emission module is kept so Tick can change flarePS2's rate without fetching
				// it each frame.
				this.flarePS2_emmModule = this.flarePS2.emission;
			}
			if (this.flarePS2 != null)
			{
				// For 0.3 s after a shot the flare emits quality level × 200 per second, e.g. 600
				// at level 3, then stops.
				float num = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("QualityLevel") * 200f;
				this.flarePS2_emmModule.rateOverTime = ((Time.time - this.LastFireTime < 0.3f) ? num : 0f);
			}
		}
	}

	public override void Fire(int inProjID, Vector3 dir)
	{
		// Resetting charge and stamping LastFireTime restart the charge cycle and open the flare
		// window that Tick reads.
		this.ChargeAmount = 0f;
		this.LastFireTime = Time.time;
		if (this.FireTurretSoundSFX != string.Empty)
		{
			PLMusic.PostEvent(this.FireTurretSoundSFX, base.TurretInstance.gameObject);
		}
		if (this.beamPS != null)
		{
			this.beamPS.Emit(40);
		}
		if (this.flarePS != null)
		{
			this.flarePS.Emit(2);
		}
		if (this.beamPS2 != null)
		{
			this.beamPS2.Emit(8);
		}
		if (this.beamPS3 != null)
		{
			this.beamPS3.Emit(8);
		}
		if (this.flarePS3 != null)
		{
			this.flarePS3.Emit(12);
		}
		// Firing drops the cloak unless it was switched on within the last 2 seconds.
		if (Time.time - base.ShipStats.Ship.LastCloakingSystemActivatedTime > 2f)
		{
			base.ShipStats.Ship.SetIsCloakingSystemActive(false);
		}
		Ray ray = new Ray(base.TurretInstance.FiringLoc.position, base.TurretInstance.FiringLoc.forward);
		RaycastHit raycastHit2;
		int layerMask = 524289;
		int layer = base.ShipStats.Ship.Exterior.GetComponent<Collider>().gameObject.layer;
		// Moves the ship's own exterior collider to layer 31 during the cast so the beam does not
		// stop on its own hull. The old layer is restored after the try block.
		base.ShipStats.Ship.Exterior.GetComponent<Collider>().gameObject.layer = 31;
		float magnitude = 0f;
		try
		{
			// Casts a sphere of radius 3 out to 20000 units; only the first hit counts.
			if (Physics.SphereCast(ray, 3f, out raycastHit2, 20000f, layerMask))
			{
				PLMusic.PostEvent("play_ship_generic_external_weapon_phaseturret_impact", raycastHit2.collider.gameObject);
				PLShipInfoBase plshipInfoBase = null;
				if (raycastHit2.collider != null)
				{
					plshipInfoBase = raycastHit2.collider.GetComponentInParent<PLShipInfoBase>();
				}
				PLProximityMine plproximityMine = null;
				// A mine is looked up only when no ship owns the collider. When found, it takes
				// precedence over the ship and target branches.
				if (!plshipInfoBase)
				{
					plproximityMine = raycastHit2.collider.GetComponentInParent<PLProximityMine>();
				}
				// Matrix points are handled apart from the branches below, and take the hit only
				// while active and blocking.
				if (raycastHit2.collider.gameObject.name.StartsWith("MatrixPoint"))
				{
					PLMatrixPoint component = raycastHit2.collider.GetComponent<PLMatrixPoint>();
					if (component != null && component.IsActiveAndBlocking())
					{
						component.OnHit();
					}
				}
				PLSpaceTarget plspaceTarget = null;
				if (raycastHit2.transform != null)
				{
					plspaceTarget = raycastHit2.transform.GetComponentInParent<PLSpaceTarget>();
				}
				if (plproximityMine != null)
				{
					PLServer.Instance.photonView.RPC("ProximityMineExplode", PhotonTargets.All, new object[]
					{
						plproximityMine.EncounterNetID
					});
				}
				else if (plshipInfoBase != null)
				{
					// Hits on the firing ship itself are dropped. Damage goes to the master client
					// with the turret's damage and the shooter's IDs.
					if (plshipInfoBase != base.ShipStats.Ship)
					{
						PLServer.Instance.photonView.RPC("ServerTakeDamageProjectile", PhotonTargets.MasterClient, new object[]
						{
							plshipInfoBase.SpaceTargetID,
							this.m_Damage,
							false,
							inProjID,
							9,
							-1,
							base.ShipStats.Ship.ShipID,
							this.TurretID
						});
					}
				}
				else if (plspaceTarget != null)
				{
					if (plspaceTarget != base.ShipStats.Ship)
					{
						PLServer.Instance.photonView.RPC("ServerTakeDamageProjectile", PhotonTargets.MasterClient, new object[]
						{
							plspaceTarget.SpaceTargetID,
							this.m_Damage,
							false,
							inProjID,
							9,
							-1,
							base.ShipStats.Ship.ShipID,
							this.TurretID
						});
					}
				}
				else if (raycastHit2.collider != null && raycastHit2.collider.CompareTag("Projectile"))
				{
					PLProjectile component2 = raycastHit2.collider.gameObject.GetComponent<PLProjectile>();
					if (component2 != null && component2.LaserCanCauseExplosion)
					{
						// Explodes the projectile locally, then tells the other clients to explode
						// the same one.
						component2.Explode(null, raycastHit2.point, raycastHit2.normal);
						PLServer.Instance.photonView.RPC("MissileExplode", PhotonTargets.Others, new object[]
						{
							component2.ProjID
						});
					}
				}
				// Stays 0 when the cast hits nothing; the distance is passed to the swarm check
				// below.
				magnitude = (raycastHit2.point - base.TurretInstance.FiringLoc.position).magnitude;
			}
			Vector3 v;
			int num2;
			// Checked after the cast, so one shot can damage both a cast target and a swarm ship.
			PLSwarmCollider hitSwarmCollider = PLLaserTurret.GetHitSwarmCollider(magnitude, out v, out num2, base.TurretInstance);
			if (hitSwarmCollider != null)
			{
				float num3 = UnityEngine.Random.Range(0f, 1f);
				PLMusic.PostEvent("play_ship_generic_external_weapon_phaseturret_impact", hitSwarmCollider.gameObject);
				hitSwarmCollider.MyShipInfo.HandleSwarmColliderHitVisuals(hitSwarmCollider, v);
				PLServer.Instance.photonView.RPC("ServerTakeDamageProjectile", PhotonTargets.MasterClient, new object[]
				{
					hitSwarmCollider.MyShipInfo.SpaceTargetID,
					this.m_Damage,
					false,
					inProjID,
					9,
					-1,
					base.ShipStats.Ship.ShipID,
					this.TurretID
				});
			}
		}
		catch
		{
		}
		// Runs after the catch, which drops any exception from the cast, so the layer is restored
		// either way.
		base.ShipStats.Ship.Exterior.GetComponent<Collider>().gameObject.layer = layer;
	}

	private ParticleSystem beamPS;

	private ParticleSystem flarePS;

	private ParticleSystem flarePS2;

	private ParticleSystem flarePS3;

	private ParticleSystem beamPS2;

	private ParticleSystem beamPS3;

	private ParticleSystem.EmissionModule flarePS2_emmModule;
}
