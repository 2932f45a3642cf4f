/*
 * Runs a homing spore projectile. While free, it turns toward and thrusts at the player ship. On
 * hitting a ship whose shields are up, it explodes through the base class. Otherwise it attaches
 * to the hull, becomes kinematic, and the master client then spawns up to five spiders on random
 * path nodes and deals 5 damage every 5 seconds.
 */
using System;
using UnityEngine;

public class PLInfectedSporeProj : PLProjectile
{
	private bool Attached;

	public ParticleSystem AttachedPS;

	public PLShipInfo ShipAttachedTo;

	private int SpawnedSpiders;

	/// <summary>
	/// Starting at the lowest float makes the first damage tick fire on the first attached
	/// FixedUpdate.
	/// </summary>
	private float LastShipDamageTime = -3.40282347E+38f;

	protected override void Start()
	{
		base.Start();
		PLMusic.PostEvent("play_sx_ship_enemy_infectedcarrier_weapon_launch", base.gameObject);
		PLMusic.PostEvent("play_sx_ship_enemy_infectedcarrier_weapon_projectile", base.gameObject);
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		if (this.MyRigidbody != null && !this.Attached)
		{
			// Without a player ship, the thrust stays at 1 and no steering happens.
			float num = 1f;
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				Quaternion b = Quaternion.LookRotation((PLEncounterManager.Instance.PlayerShip.Exterior.transform.position - base.transform.position).normalized);
				// Rotation closes 3 × fixedDeltaTime of the gap each step, a gradual turn toward
				// the ship.
				this.MyRigidbody.MoveRotation(Quaternion.Lerp(this.MyRigidbody.rotation, b, Time.fixedDeltaTime * 3f));
				float num2 = (PLEncounterManager.Instance.PlayerShip.Exterior.transform.position - base.transform.position).magnitude * 0.5f;
				if (PLEncounterManager.Instance.PlayerShip.ExteriorRigidbody != null)
				{
					// Thrust is at least the ship's speed, floored at 8. At 2000 units distance,
					// num2 is 1000, so 1000 × 0.0025 = 2.5; with the ship moving at 30, the thrust
					// becomes 30.
					float min = Mathf.Max(8f, PLEncounterManager.Instance.PlayerShip.ExteriorRigidbody.velocity.magnitude);
					num = Mathf.Clamp(num2 * 0.0025f, min, 600f);
				}
				else
				{
					// With no ship rigidbody, the same 2000-unit case gives 1000 × 0.01 = 10,
					// clamped up to 60.
					num = Mathf.Clamp(num2 * 0.01f, 60f, 450f);
				}
			}
			this.MyRigidbody.AddRelativeForce(Vector3.forward * num);
		}
		if (this.AttachedPS != null)
		{
			this.AttachedPS.enableEmission = this.Attached;
		}
		// Random.Range with int bounds excludes 350, so each FixedUpdate has a 1-in-350 chance to
		// try a spawn.
		if (this.ShipAttachedTo != null && this.Attached && UnityEngine.Random.Range(0, 350) == 0 && PhotonNetwork.isMasterClient && this.SpawnedSpiders < 5)
		{
			PLPathNode randomNode = this.ShipAttachedTo.ShipPathNetwork.GetRandomNode();
			Ray ray = new Ray(randomNode.transform.position, Vector3.up);
			RaycastHit raycastHit = default(RaycastHit);
			// The spider is placed on a surface found within 15 units above the node. The counter
			// rises only on a hit, so misses don't use up the five-spider limit.
			if (Physics.Raycast(ray, out raycastHit, 15f, 2048))
			{
				GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/Infected_Spider_01", raycastHit.point + Vector3.up * 0.1f, Quaternion.identity, 0, null);
				PLInfectedSpider component = gameObject.GetComponent<PLInfectedSpider>();
				if (component != null)
				{
					component.MyCurrentTLI = this.ShipAttachedTo.MyTLI;
				}
				this.SpawnedSpiders++;
			}
		}
		if (this.Attached && this.ShipAttachedTo != null && PhotonNetwork.isMasterClient && Time.time - this.LastShipDamageTime > 5f)
		{
			this.LastShipDamageTime = Time.time;
			// The spore's owner ship and turret are credited as the damage source.
			this.ShipAttachedTo.TakeDamage(5f, true, EDamageType.E_INFECTED, 1f, -1, PLEncounterManager.Instance.GetShipFromID(this.OwnerShipID), this.TurretID);
		}
	}

	public override void EmitExplostionParticleSystem(Vector3 pos, PLShipInfoBase ship = null)
	{
		// The impact sound is posted on the spawned explosion object, so it doesn't depend on this
		// projectile.
		GameObject gameObject = UnityEngine.Object.Instantiate(this.ExplosionPrefab, pos, this._transform.rotation);
		PLMusic.PostEvent("play_sx_ship_enemy_infectedcarrier_weapon_impact", gameObject);
	}

	public override void Explode(PLSpaceTarget target, Vector3 pos, Vector3 norm)
	{
		// Exploded is set first, so the base collision handler won't trigger again for this
		// projectile.
		this.Exploded = true;
		PLMusic.PostEvent("stop_sx_ship_enemy_infectedcarrier_weapon_projectile", base.gameObject);
		PLShipInfoBase pLShipInfoBase = target as PLShipInfoBase;
		if (pLShipInfoBase != null)
		{
			if (pLShipInfoBase.ShieldIsActive && pLShipInfoBase.MyStats.ShieldsCurrent > 0f)
			{
				base.Explode(pLShipInfoBase, pos, norm);
			}
			else
			{
				// If the ship isn't a PLShipInfo, ShipAttachedTo stays null. The spore still
				// attaches, but it neither spawns spiders nor deals damage.
				this.ShipAttachedTo = (pLShipInfoBase as PLShipInfo);
				this.Attached = true;
				base.transform.parent = pLShipInfoBase.Exterior.transform;
				// This moves the spore 2 units away from the ship's centre, along the line between
				// them.
				base.transform.position -= (pLShipInfoBase.Exterior.transform.position - base.transform.position).normalized * 2f;
				this.MyRigidbody.isKinematic = true;
				// The collider is offset 11 units back along local z from the attached spore.
				base.GetComponent<SphereCollider>().center = new Vector3(0f, 0f, -11f);
				PLMusic.PostEvent("play_sx_ship_enemy_infectedcarrier_weapon_attach", base.gameObject);
			}
		}
	}
}
