/*
 * A straight-flying bolt effect that moves from a start point toward an aim point over a travel
 * time capped at MaxTime, and destroys itself once it hits something or outlives MaxLifeTime.
 * Setup fixes the path, beam quads and timing, and Start records the start time and the quad
 * materials. Each Update moves the head, checks the segment covered since the last frame against
 * combat-target collision spheres and doors, and sends damage over Photon or through a direct
 * call. When the travel time runs out without an earlier hit, it damages the originally hit
 * collider instead. EndBoltAtPosition is the single impact path, and the IsExploded flag makes it
 * act only once.
 */
using UnityEngine;
using System.Collections;

public class PLBolt : MonoBehaviour
{
	public GameObject[] QuadGOs;
	public GameObject LightGO;

	/// <summary>
	/// Setup overwrites this with the distance from origin to dest.
	/// </summary>
	public float Dist = 100.0f;

	protected float startTime = 0.0f;
	/// <summary>
	/// Travel duration in seconds; Setup replaces it with Dist / ProjSpeed clamped to MaxTime.
	/// </summary>
	protected float totalTime = 0.2f;

	protected Vector3 DestPosition;
	protected Vector3 DestNormal;
	protected Vector3 StartPosition;
	protected Vector3 Dir;

	/// <summary>
	/// Texture repeats per unit of beam length; the same factor scales the _ShotAlpha scroll in
	/// Update.
	/// </summary>
	protected float scaleFactor = 0.2f;

	string SFXLoop = string.Empty;
	string SFXHit = string.Empty;

	public void SetSFX(string inSFX)
	{
		this.SFXLoop = inSFX;
	}

	public void SetSFXHit(string inSFX)
	{
		this.SFXHit = inSFX;
	}

	protected Collider HitCollider;
	protected float MinDistToAnyDamageableObject = float.MaxValue;

	protected PLCombatTarget MyOwner;
	protected int BoltID;

	/// <summary>
	/// MaxTime caps the travel time, while MaxLifeTime destroys the bolt after that many seconds
	/// whether or not it hit anything.
	/// </summary>
	public float MaxTime = 0.5f;
	public float MaxLifeTime = 10.0f;

	public float DamageDoneMultiplier = 1.0f;
	public float DamageDone = 40;
	float LifeTime = 0;
	public float ProjSpeed = 100.0f;

	protected DS_Decals m_DecalsInstance;

	protected virtual void Start()
	{
		startTime = Time.time;

		this.ShotMaterials = new Material[this.QuadGOs.Length];

		for (int i = 0; i < this.QuadGOs.Length; i++)
		{
			ShotMaterials[i] = this.QuadGOs[i].GetComponent<Renderer>().material;
		}
	}

	protected Material[] ShotMaterials;
	public ParticleSystem[] OnFirePSs;

	/// <summary>
	/// The aim direction is (dest - origin) plus the accuracy offset, so DestPosition lies at the
	/// same distance as dest but not always on it. Example: origin (0,0,0), dest (0,0,50), zero
	/// offset and ProjSpeed 100 give Dist 50, DestPosition (0,0,50), StartPosition (0,0,-0.5) and
	/// totalTime 0.5.
	/// </summary>
	public virtual void Setup(Vector3 origin, Vector3 dest, Vector3 destNormal, Vector3 accuracyOffsetNormal, Transform inParent, PLCombatTarget owner, int inBoltID, Collider hitCollider)
	{
		// Emission stays off here; the first Update turns it on.
		foreach (ParticleSystem particleSystem1 in this.OnFirePSs)
		{
			particleSystem1.enableEmission = false;
		}

		this.gameObject.transform.position = origin;
		Quaternion rot = PLGlobal.SafeLookRotation((dest - origin).normalized + accuracyOffsetNormal);
		this.gameObject.transform.rotation = rot;
		this.Dist = (dest - origin).magnitude;
		this.StartPosition = origin;
		this.DestPosition = this.StartPosition + rot * new Vector3(0, 0, Dist);
		this.DestNormal = destNormal;
		this.HitCollider = hitCollider;

		// Moves the start 0.5 units back along the aim, after DestPosition has been computed from
		// the unshifted origin.
		this.StartPosition -= rot * (Vector3.forward * 0.5f);

		this.totalTime = Mathf.Clamp(this.Dist * (1.0f / ProjSpeed), 0.0f, MaxTime);

		this.MyOwner = owner;

		this.BoltID = inBoltID;

		this.Dir = (this.DestPosition - this.StartPosition).normalized;

		if(this.SFXLoop != string.Empty)	
			PLMusic.PostEvent("play_"+this.SFXLoop, this.LightGO);

		foreach (GameObject quadGO in this.QuadGOs)
		{
			// Each quad is stretched to Dist along the aim and centred at half of it, so it spans
			// from the origin to the aim point.
			quadGO.transform.localScale = new Vector3(0.02f, this.Dist, 0.02f);
			quadGO.transform.localPosition = new Vector3(0, 0, this.Dist * 0.5f);
			// Tiling follows length, for example Dist 50 × 0.2 = 10 repeats.
			quadGO.GetComponent<Renderer>().material.mainTextureScale = new Vector2(0.0f, this.Dist * scaleFactor);
		}

		this.gameObject.transform.parent = inParent;
		// Seeds the first swept hit segment at the shifted start.
		this.LastFrameEnd = this.StartPosition;
	}

	/// <summary>
	/// Linear path that subclasses may override; alpha runs from 0 at the start to 1 at
	/// DestPosition.
	/// </summary>
	protected virtual Vector3 CalcPosition(float alpha)
	{
		return Vector3.Lerp(this.StartPosition, this.DestPosition, alpha);
	}

	public Vector3 LastFrameEnd = new Vector3();
	public GameObject BoltHitPrefab;
	protected virtual void Update()
	{
		// Without a server instance nothing advances, not even the lifetime check.
		if (PLServer.Instance == null)
			return;
		// Progress from 0 to 1; with totalTime 0.5, 0.25 s after Start gives 0.5.
		float alpha = Mathf.Clamp01((Time.time - this.startTime) / this.totalTime);
		if (!IsExploded)
			foreach (ParticleSystem particleSystem1 in this.OnFirePSs)
			{
				particleSystem1.enableEmission = true;
			}

		LifeTime += Time.deltaTime;
		// This destroy does not depend on any hit and can come before the one second delay in
		// DestroyInTime.
		if (LifeTime > MaxLifeTime)
			Destroy(this.gameObject);

		foreach (Material shotMaterial in this.ShotMaterials)
		{
			if (shotMaterial != null)
				shotMaterial.SetFloat("_ShotAlpha", -alpha * this.Dist * scaleFactor);
		}

		Vector3 test = CalcPosition(alpha);

		this.LightGO.transform.position = test;

		// After impact the light fades by Time.deltaTime × 5 of what is left each frame.
		if (IsExploded && LightGO != null)
		{
			Light light = LightGO.GetComponent<Light>();
			if (light != null)
			{
				light.intensity = Mathf.Lerp(light.intensity, 0, Time.deltaTime*5);
			}
		}

		// This is decided before this frame's target sweep. If a target is also hit this frame,
		// the block below still applies system damage, force and decals, and only its impact
		// effect is skipped by the IsExploded guard.
		bool colliderHit = Time.time - this.startTime > totalTime && !IsExploded;

		if(!IsExploded && MyOwner != null)
		{
			// check if we hit a target
			PLCombatTarget minTarget = null;
			float minDist = float.MaxValue;
			bool isHead=false;
			
			// Sweeping from last frame's end to the current head catches targets passed between
			// frames.
			Vector3 rayStart = LastFrameEnd;
			Vector3 rayEnd = test;

			Vector3 rayDir = (test - LastFrameEnd).normalized;
			this.LightGO.transform.rotation = Quaternion.LookRotation(rayDir); ;
			foreach (PLCombatTarget pawnBase in PLGameStatic.Instance.AllCombatTargets)
			{
				if (pawnBase != null && pawnBase != this.MyOwner && pawnBase.gameObject!= null && pawnBase.ShouldTakeDamage())
				{
					// Skip this pawn if we won't hit them
					if (!this.MyOwner.CanHitFriendlyTargets && pawnBase.GetIsFriendly() == this.MyOwner.GetIsFriendly())
						continue;

					foreach (PLPawnCollisionSphere sphere in pawnBase.MyCollisionSpheres)
					{
						if (sphere != null)
						{
							// first check if we hit the sphere
							float sqDist = PLGlobal.ClosestSqDistBetweenSegmentAndPoint(rayStart, rayEnd, sphere.transform.position);
							// The closest sphere is chosen by squared distance from the bolt's
							// start, and its IsHead flag becomes the damage's head flag.
							float dist = Vector3.SqrMagnitude(this.StartPosition - sphere.transform.position);
							// A sphere counts as hit when the segment passes within its radius;
							// both sides are compared as squares.
							if (sqDist < sphere.Radius * sphere.Radius && dist < minDist)
							{
								minDist = dist;
								minTarget = pawnBase;
								isHead = sphere.IsHead;
							}
						}
					}
				}
			}
			Vector3 doorCollisionPos;
			// Doors are tested over the same segment.
			PLDoor doorHit = PLGlobal.GetHitDoor(new Ray(rayStart, rayDir), rayStart, rayEnd, false, (rayEnd - rayStart).magnitude, out doorCollisionPos, true);
			PLPawnBase pbase = minTarget as PLPawnBase;
			// Pawns come first, then other targets, then doors, regardless of which is nearer.
			// Pawns that have a photonView get the damage as an RPC to all clients.
			if (pbase != null)
			{
				// We still need to go through with the RPC, for client-client damage
				if (pbase.photonView != null)
					pbase.photonView.RPC("TakeBoltDamage", PhotonTargets.All, DamageDoneMultiplier * DamageDone, this.BoltID, this.MyOwner.CombatTargetID, isHead);
				else
					pbase.TakeBoltDamage(DamageDoneMultiplier * DamageDone, this.BoltID, this.MyOwner.CombatTargetID, isHead);

				// The impact sits at the target's position, facing back along the flight.
				this.EndBoltAtPosition(pbase.transform.position, PLGlobal.SafeLookRotation(-Dir), true);
			}
			else if (minTarget != null)
			{
				// Non-pawn targets are damaged through the server's view, keyed by their
				// CombatTargetID.
				PLServer.Instance.photonView.RPC("CombatTargetGeneric_TakeBoltDamage", PhotonTargets.All, minTarget.CombatTargetID, (DamageDoneMultiplier * DamageDone), this.BoltID, this.MyOwner.CombatTargetID,isHead);
				this.EndBoltAtPosition(minTarget.transform.position, PLGlobal.SafeLookRotation(-Dir), true);
			}
			else if (doorHit != null)
			{
				// The impact is placed 0.05 units before the door contact.
				this.EndBoltAtPosition(doorCollisionPos - Dir * 0.05f, PLGlobal.SafeLookRotation(-Dir));
			}

			// The segment start only moves forward while the bolt is live.
			LastFrameEnd = rayEnd;
		}
			

		// Travel time has elapsed with no hit, so the bolt ends at the destination found by the
		// original raycast.
		if (colliderHit)
		{
			// the ray hit something
			Vector3 decalPos = this.DestPosition + this.DestNormal * 0.05f;
			Vector3 decalNormal = -this.DestNormal;

			this.EndBoltAtPosition(this.DestPosition, PLGlobal.SafeLookRotation(this.DestNormal));

			if (this.HitCollider != null)
			{
				PLSystemInstance system = this.HitCollider.GetComponent<PLSystemInstance>();
				if (system != null && system.MySystem != null)
				{
					// Systems take 5% of the damage and are sent only to the master client; for
					// example 40 × 1 × 0.05 = 2.
					PLServer.Instance.photonView.RPC("SystemTakeBoltDamage", PhotonTargets.MasterClient,
						   this.DamageDoneMultiplier * this.DamageDone * 0.05f, this.MyOwner.CurrentShip.ShipID, system.MySystem.SystemID, this.MyOwner.CombatTargetID, this.BoltID);
				}	
			
				Rigidbody rigidBody = this.HitCollider.GetComponent<Rigidbody>();
				if (rigidBody != null)
				{
					// The impulse into the surface is 15% of the base damage, for example 40 ×
					// 0.15 = 6, without the multiplier.
					rigidBody.AddForceAtPosition(-DestNormal * this.DamageDone * 0.15f, DestPosition, ForceMode.Impulse);
				}
			}
			PLCameraSystem.Instance.BulletDecals.CreateDecal(new Ray(decalPos, decalNormal));
			PLCameraSystem.Instance.SkinnedBulletDecals.CreateDecal(new Ray(decalPos, decalNormal));
		}
	}

	/// <summary>
	/// Uses the bolt's own prefab, or the global laser pistol hit effect when none is set.
	/// </summary>
	protected virtual GameObject CreateBoltHitGO(Vector3 inPos, Quaternion hitRot)
	{
		if (this.BoltHitPrefab != null)
		{
			return GameObject.Instantiate(this.BoltHitPrefab, inPos, hitRot);
		}
		else
		{
			return GameObject.Instantiate(PLGlobal.Instance.LaserPistolBoltHit, inPos, hitRot);
		}
	}

	/// <summary>
	/// Only the first call acts; later calls find IsExploded set and do nothing.
	/// </summary>
	protected virtual void EndBoltAtPosition(Vector3 inPos, Quaternion hitRot, bool hitPawn = false)
	{
		if (!IsExploded)
		{
			GameObject go = CreateBoltHitGO(inPos, hitRot);
			// The impact becomes a sibling of the bolt, so destroying the bolt does not destroy
			// it.
			go.transform.parent = gameObject.transform.parent;
			LightGO.gameObject.SetActive(false);

			if(SFXHit != string.Empty)
				PLMusic.PostEvent(SFXHit, go);
			else
				PLMusic.PostEvent("play_player_item_blaster_bullet_hit_generic", go);

			foreach (ParticleSystem particleSystem1 in this.OnFirePSs)
			{
				particleSystem1.enableEmission = false;
			}

			if (this.MyOwner != null)
			{
				Transform[] childTransforms = go.GetComponentsInChildren<Transform>();
				foreach (Transform childTransform in childTransforms)
				{
					// Layer 10 when the owner's MyCurrentTLI has no MyShipInfo, otherwise 11.
					if (this.MyOwner != null && this.MyOwner.MyCurrentTLI != null && this.MyOwner.MyCurrentTLI.MyShipInfo == null)
						childTransform.gameObject.layer = 10;
					else
						childTransform.gameObject.layer = 11;
				}
			}

			IsExploded = true;

			// Stop this sound
			if(SFXLoop != string.Empty)
				PLMusic.PostEvent("stop_"+this.SFXLoop, LightGO);

			// The bolt lingers one second so the trailing light can fade.
			StartCoroutine(DestroyInTime(1.0f));
		}
	}

	private IEnumerator DestroyInTime(float inTime)
	{
		yield return new WaitForSeconds(inTime);
		Destroy(gameObject);
	}

	bool IsExploded = false;
}
