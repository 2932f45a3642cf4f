/*
 * Base for ship projectiles. It caches components in Start, ramps its light up and its lens flare
 * down over the first second, and dies after MaxLifetime. On impact, it reports damage to the
 * master client by RPC, spawns the explosion prefab and destroys itself. Subclasses override
 * Explode, FixedUpdate, EmitExplostionParticleSystem and ShouldExplodeOnContact, and they share
 * the Exploded flag.
 */
using System;
using UnityEngine;

public class PLProjectile : PLMonoBehaviour
{
	public GameObject ExplosionPrefab;

	public EDamageType MyDamageType;

	public GameObject FlamesPrefab;

	public float Damage;

	protected float Lifetime;

	public float MaxLifetime;

	public float Speed;

	public Vector3 TargetVelocity;

	public PLShipInfoBase Target;

	public ETarget TargetSys;

	public float TrackingPower;

	public LensFlare MyLensFlare;

	public int OwnerShipID;

	public int TurretID;

	public int ProjID;

	public float LockOnRange;

	private bool WasWithinLockOnRange;

	protected bool Exploded;

	public bool ExplodeOnMaxLifetime;

	public bool LaserCanCauseExplosion;

	private int m_TargetShipSystemID;

	private Light MyLight;

	protected Rigidbody MyRigidbody;

	public string SFXName;

	public int TargetShipSystemID
	{
		get
		{
			return this.m_TargetShipSystemID;
		}
		set
		{
			this.m_TargetShipSystemID = value;
		}
	}

	public bool IsExploded()
	{
		return this.Exploded;
	}

	protected override void Start()
	{
		base.Start();
		this.MyLensFlare = base.GetComponent<LensFlare>();
		this.MyLight = base.GetComponent<Light>();
		this.MyRigidbody = base.GetComponent<Rigidbody>();
		// An empty SFXName means no looping sound; OnDisable uses the same test before posting the
		// stop event.
		if (this.SFXName != string.Empty)
		{
			PLMusic.PostEvent("play_" + this.SFXName, base.gameObject);
		}
	}

	public virtual void Update()
	{
		this.Lifetime += Time.deltaTime;
		if (this.MyLight != null)
		{
			// At a Lifetime of 0.25, light intensity is 0.25 and flare brightness is 0.75. Both
			// settle after 1 second.
			this.MyLight.intensity = Mathf.Clamp01(this.Lifetime);
		}
		if (this.MyLensFlare != null)
		{
			this.MyLensFlare.brightness = Mathf.Clamp01(1f - this.Lifetime);
		}
		if (this.Lifetime > this.MaxLifetime)
		{
			if (this.ExplodeOnMaxLifetime)
			{
				this.EmitExplostionParticleSystem(this._transform.position, null);
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void EmitExplostionParticleSystem(Vector3 pos, PLShipInfoBase ship = null)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(this.ExplosionPrefab, pos, this._transform.rotation);
	}

	private void OnDisable()
	{
		// The stop event is skipped when the network manager is missing or shutting down.
		if (PLNetworkManager.Instance != null && !PLNetworkManager.Instance.IsShuttingDown && this.SFXName != string.Empty)
		{
			PLMusic.PostEvent("stop_" + this.SFXName, base.gameObject);
		}
	}

	public virtual void Explode(PLSpaceTarget target, Vector3 pos, Vector3 norm)
	{
		bool flag = false;
		PLShipInfoBase pLShipInfoBase = target as PLShipInfoBase;
		if (pLShipInfoBase != null)
		{
			// lhs points from the ship's centre to the projectile; rhs is the ship's down vector.
			Vector3 lhs = (base.transform.position - pLShipInfoBase.Exterior.transform.position).normalized;
			Vector3 rhs = -pLShipInfoBase.Exterior.transform.up;
			// A dot above -0.1 means the projectile is less than about 5.7° above the ship's
			// horizontal plane (asin 0.1). That includes anything level with or below the ship.
			if (Vector3.Dot(lhs, rhs) > -0.1f)
			{
				flag = true;
			}
			PLServer.Instance.photonView.RPC("ServerTakeDamageProjectile", PhotonTargets.MasterClient, new object[]
			{
				pLShipInfoBase.ShipID,
				this.Damage,
				flag,
				this.ProjID,
				(int)this.MyDamageType,
				this.TargetShipSystemID,
				this.OwnerShipID,
				this.TurretID
			});
			PLGlobal.Instance.CreateShieldEffectLight(pos, pLShipInfoBase.ExteriorTransformCached, 0.5f, pLShipInfoBase);
		}
		else if (target != null)
		{
			// A non-ship target is addressed by its SpaceTargetID, with flag always false.
			PLServer.Instance.photonView.RPC("ServerTakeDamageProjectile", PhotonTargets.MasterClient, new object[]
			{
				target.SpaceTargetID,
				this.Damage,
				flag,
				this.ProjID,
				(int)this.MyDamageType,
				this.TargetShipSystemID,
				this.OwnerShipID,
				this.TurretID
			});
		}
		// With a null target, the projectile only spawns the explosion and destroys itself; no
		// damage is sent.
		this.EmitExplostionParticleSystem(pos, null);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public virtual bool ShouldExplodeOnContact(Collision collision)
	{
		return true;
	}

	public float GetLifeTime()
	{
		return this.Lifetime;
	}

	private void OnCollisionEnter(Collision collision)
	{
		// Collisions with the projectile's own collider are ignored.
		if (collision.collider != base.GetComponent<Collider>())
		{
			// Only colliders on layer 0 or 19 can set off the projectile.
			if (collision.collider.gameObject.layer == 0 || collision.collider.gameObject.layer == 19)
			{
				// Projectile- and Ship-tagged colliders are skipped here, and the subclass can
				// veto the explosion.
				if (collision.collider.gameObject.tag != "Projectile" && collision.collider.gameObject.tag != "Ship" && !this.Exploded && this.ShouldExplodeOnContact(collision))
				{
					this.EmitExplostionParticleSystem(base.transform.position, null);
					this.Explode(null, base.transform.position, Vector3.zero);
					UnityEngine.Object.Destroy(base.gameObject);
					// Code after Destroy still runs, because Unity removes the object at the end
					// of the frame.
					PLProximityMine componentInParent = collision.collider.GetComponentInParent<PLProximityMine>();
					if (componentInParent != null)
					{
						// Mines are detonated on every client through a server RPC keyed by the
						// mine's network ID.
						PLServer.Instance.photonView.RPC("ProximityMineExplode", PhotonTargets.All, new object[]
						{
							componentInParent.EncounterNetID
						});
					}
					else if (collision.collider.gameObject.name.StartsWith("MatrixPoint"))
					{
						PLMatrixPoint component = collision.collider.GetComponent<PLMatrixPoint>();
						// A matrix point reacts only when it reports itself active and blocking.
						if (component != null && component.IsActiveAndBlocking())
						{
							component.OnHit();
						}
					}
					this.Exploded = true;
				}
			}
		}
	}
}
