/*
 * Implements a continuous fire-stream turret that tracks its firing as a Heat value from 0 to 1
 * instead of projectiles. Each Tick toggles the cached particle and light effects with IsFiring,
 * raises or lowers Heat, and every half second damages other ships near the damage particles. Once
 * Heat reaches full, one authoritative peer broadcasts an overheat RPC to all. While
 * LastOverheatedTime is within Overheat_Time, IsCurrentlyAbleToFire refuses to fire and the
 * right-hand UI shows how far the cooldown has run.
 */
using System;
using UnityEngine;

public class PLFlamelanceTurret : PLTurret
{
	/// <summary>
	/// Turret subtype 14: a close-range fire stream (ships within 2000 take damage) that overheats
	/// after about 6.7 s of firing and then cools down for Overheat_Time. It charges in a second.
	/// The sub-type data argument is not used.
	/// </summary>
	public PLFlamelanceTurret(int inLevel = 0, int inSubTypeData = 0)
	{
		this.Name = "Flamelance Turret";
		this.Desc = "Sprays a stream of fire at close range. Overheats when fired too long.";
		this.m_Damage = 50f;
		base.SubType = 14;
		this.m_MarketPrice = 7000;
		this.m_MaxPowerUsage_Watts = 5000f;
		this.FireDelay = 1f;
		this.TurretRange = 2000f;
		this.Overheat_Time = 6f;
		this.Overheat_MinDelay = 2f;
		this.MyDamageType = EDamageType.E_FIRE;
		base.Level = inLevel;
	}

	public override void GetRightUIInfo(out bool shouldShow, out float fillValue, out float fillValue2, out string labelText)
	{
		shouldShow = true;
		// Cooldown progress: 3 s after an overheat with Overheat_Time 6 this is 0.5, and it
		// reaches 1 when firing is allowed again.
		fillValue = Mathf.Clamp01((Time.time - this.LastOverheatedTime) / this.Overheat_Time);
		fillValue2 = this.Heat;
		labelText = "Heat";
	}

	/// <summary>
	/// ID 1 starts the looping fire sound and ID 2 stops it; playFireLoop keeps either event from
	/// being posted again every tick. The event is chosen by SubType: 14 for the flamelance sound,
	/// 15 for the biohazard sound.
	/// </summary>
	private void PlayFireSFX(int ID, GameObject target)
	{
		if (ID != 1)
		{
			if (ID == 2)
			{
				if (this.playFireLoop)
				{
					if (base.SubType == 14)
					{
						PLMusic.PostEvent("stop_ship_generic_external_weapon_flamelance_fire", target);
						this.playFireLoop = false;
					}
					if (base.SubType == 15)
					{
						PLMusic.PostEvent("stop_ship_generic_external_weapon_biohazardturret_fire", target);
						this.playFireLoop = false;
					}
				}
			}
		}
		else if (!this.playFireLoop)
		{
			if (base.SubType == 14)
			{
				PLMusic.PostEvent("play_ship_generic_external_weapon_flamelance_fire", target);
				this.playFireLoop = true;
			}
			if (base.SubType == 15)
			{
				PLMusic.PostEvent("play_ship_generic_external_weapon_biohazardturret_fire", target);
				this.playFireLoop = true;
			}
		}
	}

	private bool IsOverheated()
	{
		// True until Overheat_Time seconds after LastOverheatedTime.
		return Time.time - this.LastOverheatedTime < this.Overheat_Time;
	}

	public void NetOnOverheated()
	{
		this.LastOverheatedTime = Time.time;
	}

	/// <summary>
	/// Does nothing: no projectile or RPC is sent, and damage comes from the particle check in
	/// Tick.
	/// </summary>
	protected override void InnerCheckFire()
	{
	}

	protected override void UpdatePowerUsage(PLPlayer currentOperator)
	{
		// Full power while any heat remains, because normal cooling in Tick scales with delivered
		// power; no power at zero heat.
		if (this.Heat > 0f)
		{
			this.m_RequestPowerUsage_Percent = 1f;
			base.IsPowerActive = true;
			return;
		}
		this.m_RequestPowerUsage_Percent = 0f;
		base.IsPowerActive = false;
	}

	public override void Tick()
	{
		base.Tick();
		if (this.TurretInstance != null && base.ShipStats.Ship != null)
		{
			// Caches the effects on the first Tick that has an instance: OptionalGameObjects 0 to
			// 4 are particle systems, 5 is the hit effect spawned below and 6 is a light.
			// EmissionModule is a struct that controls its system, so setting enabled on the
			// cached copies toggles emission. The particle buffer is sized to the damage system's
			// max particles.
			if (this.FlameBeamSmoke == null)
			{
				this.FlameBeamSmoke = this.TurretInstance.OptionalGameObjects[0].GetComponent<ParticleSystem>();
				this.FlameBeam1 = this.TurretInstance.OptionalGameObjects[1].GetComponent<ParticleSystem>();
				this.FlameBeam2 = this.TurretInstance.OptionalGameObjects[2].GetComponent<ParticleSystem>();
				this.FlameBeam3_Damage = this.TurretInstance.OptionalGameObjects[3].GetComponent<ParticleSystem>();
				this.FlameBeam4_CloseStretch = this.TurretInstance.OptionalGameObjects[4].GetComponent<ParticleSystem>();
				this.FlameBeam6 = this.TurretInstance.OptionalGameObjects[6].GetComponent<Light>();
				this.FlameBeamSmoke_Emm = this.FlameBeamSmoke.emission;
				this.FlameBeam1_Emm = this.FlameBeam1.emission;
				this.FlameBeam2_Emm = this.FlameBeam2.emission;
				this.FlameBeam3_Emm = this.FlameBeam3_Damage.emission;
				this.FlameBeam4_Emm = this.FlameBeam4_CloseStretch.emission;
				this.damageParticles = new ParticleSystem.Particle[this.FlameBeam3_Damage.maxParticles];
			}
			if (this.FlameBeamSmoke != null)
			{
				this.FlameBeamSmoke_Emm.enabled = this.IsFiring;
			}
			if (this.FlameBeam1 != null)
			{
				this.FlameBeam1_Emm.enabled = this.IsFiring;
			}
			if (this.FlameBeam2 != null)
			{
				this.FlameBeam2_Emm.enabled = this.IsFiring;
			}
			if (this.FlameBeam3_Damage != null)
			{
				this.FlameBeam3_Emm.enabled = this.IsFiring;
			}
			if (this.FlameBeam4_CloseStretch != null)
			{
				this.FlameBeam4_Emm.enabled = this.IsFiring;
			}
			if (this.FlameBeam6 != null)
			{
				this.FlameBeam6.enabled = this.IsFiring;
				// The light brightens with heat, from 4 at zero heat to 7 at full, each frame
				// scaled by a random 0.9 to 1.05.
				this.FlameBeam6.intensity = (4f + this.Heat * 3f) * UnityEngine.Random.Range(0.9f, 1.05f);
			}
			if (this.IsFiring)
			{
				// Firing heats at 0.15 per second, so 0 to 1 takes about 6.7 s.
				this.Heat += Time.deltaTime * 0.15f;
				this.PlayFireSFX(1, this.TurretInstance.gameObject);
			}
			else if (this.IsOverheated())
			{
				this.PlayFireSFX(2, this.TurretInstance.gameObject);
				// Cooling while overheated is fixed at 0.2 per second, 5 s from full, whatever the
				// power.
				this.Heat -= Time.deltaTime * 0.2f;
			}
			else
			{
				this.PlayFireSFX(2, this.TurretInstance.gameObject);
				// Normal cooling is 0.25 per second at full power and stops entirely at zero
				// power.
				this.Heat -= Time.deltaTime * 0.25f * base.GetPowerPercentInput();
			}
			// The overheat RPC may be sent by the peer with control of the turret, or by the
			// master client when nobody controls it (ID -1) or a bot does.
			bool canSignalOverheat = false;
			if (base.ControlEnabled)
			{
				canSignalOverheat = true;
			}
			int currentTurretControllerPlayerID = base.ShipStats.Ship.GetCurrentTurretControllerPlayerID(this.TurretID);
			if (PhotonNetwork.isMasterClient && currentTurretControllerPlayerID == -1)
			{
				canSignalOverheat = true;
			}
			if (PhotonNetwork.isMasterClient && currentTurretControllerPlayerID != -1)
			{
				PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(currentTurretControllerPlayerID);
				if (playerFromPlayerID != null && playerFromPlayerID.IsBot)
				{
					canSignalOverheat = true;
				}
			}
			if (Time.time - this.LastDamageTickTime > 0.5f && base.IsEquipped)
			{
				this.LastDamageTickTime = Time.time;
				// Only the first particleCount entries of the buffer are current; the index check
				// below skips the rest.
				int particleCount = this.FlameBeam3_Damage.GetParticles(this.damageParticles);
				foreach (PLShipInfoBase ship in PLEncounterManager.Instance.AllShips.Values)
				{
					if (ship != null && ship != base.ShipStats.Ship)
					{
						float hitCount = 0f;
						float sqrDistance = (this.TurretInstance.transform.position - ship.Exterior.transform.position).sqrMagnitude;
						// Squared distances avoid square roots: 4,000,000 means 2000 units from
						// the turret, and 1600 means 40 units from a particle to the ship's
						// centre.
						if (sqrDistance < 4000000f)
						{
							int particleIndex = 0;
							foreach (ParticleSystem.Particle particle in this.damageParticles)
							{
								if (particleIndex < particleCount && (particle.position - ship.Exterior.transform.position).sqrMagnitude < 1600f)
								{
									hitCount += 1f;
								}
								particleIndex++;
							}
						}
						// At least two particles must be near. Damage is hits × 50 × 0.1 ×
						// LevelMultiplier(0.15, 1) × TurretDamageFactor, e.g. 6 hits with both
						// multipliers at 1 deal 30 per half-second tick.
						if (hitCount >= 2f)
						{
							ship.TakeDamage(hitCount * this.m_Damage * 0.1f * base.LevelMultiplier(0.15f, 1f) * base.ShipStats.TurretDamageFactor, false, this.MyDamageType, UnityEngine.Random.Range(0f, 1f), -1, base.ShipStats.Ship, this.TurretID);
							// One chance in eight (the integer Range excludes 8), and only when
							// the target's shield is down, to place a hit effect. A ray cast
							// inward from 200 units out in a random direction finds a point on the
							// hull; if it misses, the effect is destroyed.
							if (UnityEngine.Random.Range(0, 8) == 0 && !ship.ShieldIsActive)
							{
								GameObject hitObject = UnityEngine.Object.Instantiate<GameObject>(this.TurretInstance.OptionalGameObjects[5], ship.Exterior.transform, false);
								Vector3 direction = UnityEngine.Random.onUnitSphere;
								Vector3 origin = ship.Exterior.transform.position + direction * 200f;
								RaycastHit raycastHit;
								if (ship.GetExteriorMeshCollider().Raycast(new Ray(origin, -direction), out raycastHit, 200f))
								{
									hitObject.transform.localScale = Vector3.one;
									hitObject.transform.position = raycastHit.point;
									hitObject.transform.rotation = Quaternion.LookRotation(raycastHit.normal);
									hitObject.SetActive(true);
								}
								else
								{
									UnityEngine.Object.Destroy(hitObject);
								}
							}
						}
					}
				}
			}
			// Requires Overheat_MinDelay seconds since the last overheat, so the RPC is not sent
			// again while heat is still near 1; 0.9999 allows for float rounding just short of 1.
			if (Time.time - this.LastOverheatedTime > this.Overheat_MinDelay && canSignalOverheat && this.Heat >= 0.9999f)
			{
				PLServer.Instance.photonView.RPC("FlameturretOverheated", PhotonTargets.All, new object[]
				{
					base.ShipStats.Ship.ShipID,
					this.TurretID
				});
				if (base.SubType == 14)
				{
					PLMusic.PostEvent("play_ship_generic_external_weapon_flamelance_overheat", this.TurretInstance.gameObject);
				}
				if (base.SubType == 15)
				{
					PLMusic.PostEvent("play_ship_generic_external_weapon_biohazard_overheat", this.TurretInstance.gameObject);
				}
			}
			// Clamped last, so this tick's overheat check can see heat slightly above 1 while the
			// stored value stays in 0..1.
			this.Heat = Mathf.Clamp01(this.Heat);
		}
	}

	protected override bool IsCurrentlyAbleToFire()
	{
		return !this.IsOverheated();
	}

	protected override string GetTurretPrefabPath()
	{
		return "NetworkPrefabs/Component_Prefabs/FlamelanceTurret";
	}

	protected override string GetDamageTypeString()
	{
		return "PHYSICAL (FIRE)";
	}

	protected override bool ShouldAIFire()
	{
		// Hysteresis for the AI: it keeps firing until heat reaches 0.9, then waits for heat to
		// fall below 0.5 before starting again.
		return (this.IsFiring && this.Heat < 0.9f) || (!this.IsFiring && this.Heat < 0.5f);
	}

	/// <summary>
	/// Ranges from 0 to 1 and is read by the UI, the light, the power request and the AI firing
	/// check.
	/// </summary>
	public float Heat;

	/// <summary>
	/// Set by NetOnOverheated; it starts the overheat window.
	/// </summary>
	public float LastOverheatedTime;

	/// <summary>
	/// Length of the forced cooldown after an overheat; 6 s for this turret.
	/// </summary>
	protected float Overheat_Time;

	/// <summary>
	/// Minimum seconds between overheat broadcasts; 2 s for this turret.
	/// </summary>
	protected float Overheat_MinDelay;

	private ParticleSystem FlameBeamSmoke;

	private ParticleSystem FlameBeam1;

	private ParticleSystem FlameBeam2;

	private ParticleSystem FlameBeam3_Damage;

	private ParticleSystem FlameBeam4_CloseStretch;

	private Light FlameBeam6;

	private ParticleSystem.EmissionModule FlameBeamSmoke_Emm;

	private ParticleSystem.EmissionModule FlameBeam1_Emm;

	private ParticleSystem.EmissionModule FlameBeam2_Emm;

	private ParticleSystem.EmissionModule FlameBeam3_Emm;

	private ParticleSystem.EmissionModule FlameBeam4_Emm;

	private ParticleSystem.Particle[] damageParticles;

	/// <summary>
	/// Limits the particle damage check to once every 0.5 s.
	/// </summary>
	private float LastDamageTickTime;

	protected bool CreateFlameHitObjects;

	protected EDamageType MyDamageType;

	private bool playFireLoop;

	private bool playFireImpactLoop;
}
