/*
 * Fires a piercing hit-scan beam. Setup runs once with the shot's end points and applies every
 * effect at once: it damages a struck system, pushes a hit rigidbody, places decals, and sends
 * network damage to each hostile target whose collision spheres lie along the beam. It then
 * damages the target under the hit point unless that target already took a head hit. Afterwards,
 * Update only fades and shrinks the beam quads until the object destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLPierceBeamBolt : PLBolt
{
	public GameObject[] AltQuadGOs;

	protected Material[] AltShotMaterials;

	protected override void Start()
	{
		base.Start();
		// Reading Renderer.material gives each quad its own material instance, so fading this bolt
		// does not affect other bolts.
		this.AltShotMaterials = new Material[this.AltQuadGOs.Length];
		int index = 0;
		foreach (GameObject quad in this.AltQuadGOs)
		{
			this.AltShotMaterials[index] = quad.GetComponent<Renderer>().material;
			index++;
		}
	}

	public override void Setup(Vector3 origin, Vector3 dest, Vector3 destNormal, Vector3 accuracyOffsetNormal, Transform inParent, PLCombatTarget owner, int inBoltID, Collider hitCollider)
	{
		base.Setup(origin, dest, destNormal, accuracyOffsetNormal, inParent, owner, inBoltID, hitCollider);
		this.totalTime = 0.1f;
		foreach (GameObject quad in this.AltQuadGOs)
		{
			// The extra quads are centred halfway along the beam, and their texture tiles with the
			// beam's length through scaleFactor.
			quad.transform.localPosition = new Vector3(0f, 0f, this.Dist * 0.5f);
			quad.GetComponent<Renderer>().material.mainTextureScale = new Vector2(0f, this.Dist * this.scaleFactor);
		}
		Vector3 point = this.DestPosition + this.DestNormal * 0.05f;
		Vector3 normal = -this.DestNormal;
		if (this.HitCollider != null)
		{
			PLSystemInstance systemInstance = this.HitCollider.GetComponent<PLSystemInstance>();
			if (systemInstance != null && systemInstance.MySystem != null)
			{
				// System damage is one twentieth of normal bolt damage and is sent only to the
				// master client.
				PLServer.Instance.photonView.RPC("SystemTakeBoltDamage", PhotonTargets.MasterClient, new object[]
				{
					this.DamageDoneMultiplier * this.DamageDone * 0.05f,
					this.MyOwner.CurrentShip.ShipID,
					systemInstance.MySystem.SystemID,
					this.MyOwner.CombatTargetID,
					this.BoltID
				});
			}
			Rigidbody hitBody = this.HitCollider.GetComponent<Rigidbody>();
			if (hitBody != null)
			{
				hitBody.AddForceAtPosition(-this.DestNormal * this.DamageDone * 0.15f, this.DestPosition, ForceMode.Impulse);
			}
		}
		PLCameraSystem.Instance.BulletDecals.CreateDecal(new Ray(point, normal));
		PLCameraSystem.Instance.SkinnedBulletDecals.CreateDecal(new Ray(point, normal));
		PLCombatTarget directTarget = null;
		if (this.HitCollider != null)
		{
			directTarget = this.HitCollider.GetComponentInParent<PLCombatTarget>();
			// The direct target is dropped if it is the shooter, cannot take damage, or is on the
			// shooter's side, which matches the filter used in the pierce loop below.
			if (directTarget != null && (directTarget == this.MyOwner || directTarget.gameObject == null || !directTarget.ShouldTakeDamage() || directTarget.GetIsFriendly() == this.MyOwner.GetIsFriendly()))
			{
				directTarget = null;
			}
		}
		List<PLCombatTarget> allCombatTargets = PLGameStatic.Instance.AllCombatTargets;
		foreach (PLCombatTarget target in allCombatTargets)
		{
			if (target != null && target != this.MyOwner && target.gameObject != null && target.ShouldTakeDamage() && target.GetIsFriendly() != this.MyOwner.GetIsFriendly())
			{
				float closestSqDist = float.MaxValue;
				bool hitHead = false;
				bool hitAny = false;
				foreach (PLPawnCollisionSphere sphere in target.MyCollisionSpheres)
				{
					// A sphere counts as hit when the squared distance from its centre to the
					// start–dest segment is below its squared radius.
					float segmentSqDist = PLGlobal.ClosestSqDistBetweenSegmentAndPoint(this.StartPosition, this.DestPosition, sphere.transform.position);
					float startSqDist = Vector3.SqrMagnitude(this.StartPosition - sphere.transform.position);
					if (segmentSqDist < sphere.Radius * sphere.Radius)
					{
						hitAny = true;
						if (startSqDist < closestSqDist)
						{
							closestSqDist = startSqDist;
						}
						// A single head sphere on the path marks the whole target as a head hit.
						hitHead |= sphere.IsHead;
					}
				}
				if (hitAny)
				{
					// Dropping the direct target here stops a head hit from also receiving the
					// non-head direct damage below. A body-only hit on that target is not dropped.
					if (target == directTarget && hitHead)
					{
						directTarget = null;
					}
					// Pawns take damage through their own network view; other combat targets go
					// through the server view using their ID.
					PLPawnBase pawn = target as PLPawnBase;
					if (pawn != null)
					{
						pawn.photonView.RPC("TakeBoltDamage", PhotonTargets.All, new object[]
						{
							this.DamageDoneMultiplier * this.DamageDone,
							this.BoltID,
							this.MyOwner.CombatTargetID,
							hitHead
						});
					}
					else if (target != null)
					{
						PLServer.Instance.photonView.RPC("CombatTargetGeneric_TakeBoltDamage", PhotonTargets.All, new object[]
						{
							target.CombatTargetID,
							this.DamageDoneMultiplier * this.DamageDone,
							this.BoltID,
							this.MyOwner.CombatTargetID,
							hitHead
						});
					}
				}
			}
		}
		if (directTarget != null)
		{
			PLPawnBase directPawn = directTarget as PLPawnBase;
			if (directPawn != null)
			{
				directPawn.photonView.RPC("TakeBoltDamage", PhotonTargets.All, new object[]
				{
					this.DamageDoneMultiplier * this.DamageDone,
					this.BoltID,
					this.MyOwner.CombatTargetID,
					false
				});
			}
			else if (directTarget != null)
			{
				PLServer.Instance.photonView.RPC("CombatTargetGeneric_TakeBoltDamage", PhotonTargets.All, new object[]
				{
					directTarget.CombatTargetID,
					this.DamageDoneMultiplier * this.DamageDone,
					this.BoltID,
					this.MyOwner.CombatTargetID,
					false
				});
			}
		}
		this.EndBoltAtPosition(this.DestPosition, PLGlobal.SafeLookRotation(-this.Dir), false);
	}

	private void Update()
	{
		// Alpha falls by 2 per second from 1 at startTime - 0.2, so it is 0.6 at startTime and
		// reaches 0 at startTime + 0.3.
		float alpha = Mathf.Clamp01(1f - 2f * (Time.time - (this.startTime - 0.2f)));
		if (this.ShotMaterials != null)
		{
			for (int i = 0; i < this.ShotMaterials.Length; i++)
			{
				if (this.ShotMaterials[i] != null)
				{
					this.ShotMaterials[i].SetFloat("_ShotAlpha", alpha);
				}
			}
		}
		if (this.AltShotMaterials != null)
		{
			for (int j = 0; j < this.AltShotMaterials.Length; j++)
			{
				if (this.AltShotMaterials[j] != null)
				{
					this.AltShotMaterials[j].SetFloat("_ShotAlpha", alpha);
				}
			}
		}
		foreach (GameObject quad in this.QuadGOs)
		{
			// Widths scale with alpha squared, so at alpha 0.6 the main quads are 0.25 × 0.36 =
			// 0.09 wide and thin out faster than they fade.
			quad.transform.localScale = new Vector3(0.25f * alpha * alpha, this.Dist, 0.25f * alpha * alpha);
		}
		foreach (GameObject altQuad in this.AltQuadGOs)
		{
			altQuad.transform.localScale = new Vector3(0.5f * alpha * alpha, this.Dist * 0.5f, 0.5f * alpha * alpha);
		}
		if (alpha <= 0.001f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	protected override GameObject CreateBoltHitGO(Vector3 inPos, Quaternion hitRot)
	{
		return UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.PiercingLaserPistolBoltHit, inPos, hitRot);
	}

	protected override void EndBoltAtPosition(Vector3 inPos, Quaternion hitRot, bool hitPawn = false)
	{
		GameObject hitGO = this.CreateBoltHitGO(inPos, hitRot);
		// The hit effect is parented to the bolt's parent rather than the bolt, so it survives the
		// bolt's own destruction.
		hitGO.transform.parent = base.gameObject.transform.parent;
		PLMusic.PostEvent("play_player_item_blaster_bullet_hit_generic", hitGO);
		if (this.MyOwner != null)
		{
			Transform[] childTransforms = hitGO.GetComponentsInChildren<Transform>();
			foreach (Transform child in childTransforms)
			{
				// Layer 10 is used when the owner's TLI has no ship info; a missing TLI, or any
				// ship info, gives layer 11.
				if (this.MyOwner != null && this.MyOwner.MyCurrentTLI != null && this.MyOwner.MyCurrentTLI.MyShipInfo == null)
				{
					child.gameObject.layer = 10;
				}
				else
				{
					child.gameObject.layer = 11;
				}
			}
		}
	}
}
