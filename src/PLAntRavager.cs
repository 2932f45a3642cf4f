/*
 * Ranged ant enemy that spits acid bolts at hostile pawns. On the owning client, Update picks a
 * target and, at most once per two seconds, broadcasts the FireProj RPC with that target's combat
 * ID. Every client then plays the spit animation and sound, raycasts toward the target and spawns
 * its own bolt through FireShot. CreateBoltGO is the virtual hook that supplies the projectile
 * object.
 */
using System;
using UnityEngine;

public class PLAntRavager : PLAnt
{
	public GameObject ProjPrefab;

	public Transform FireLoc;

	private float m_RangedDamage;

	private float m_LastFireProjTime;

	protected int m_BoltIDCounter;

	protected override void Start()
	{
		base.Start();
		MaxHealth = 140f;
		Health = MaxHealth;
		DisplayTextHeight = 2f;
		MeleeRange = 9f;
		MeleeDamage = 50f;
		PawnType = EPawnType.E_ANT_RAVAGER;
	}

	protected override void Update()
	{
		base.Update();
		// Targeting runs only on the owner, and only once the ant is over a second old and its
		// emerge was handled more than a second ago.
		if (Lifetime > 1f && photonView.isMine && !IsDead && (Time.time - TimeEmergedHandled > 1f) && HasEmergeBeenHandled)
		{
			PLPawn pLPawn = null;
			// Squared-distance cutoff: 200 at Alertness 0, about 14 units. A pawn with recent line
			// of sight scores at 5%, so it can be picked from about 63 units.
			float num = 200f + Alertness * 300f;
			foreach (PLPawn allPawn in PLGameStatic.Instance.AllPawns)
			{
				if (!(allPawn != null) || allPawn.IsDead || allPawn.GetIsFriendly() == GetIsFriendly() || allPawn.PreviewPawn || allPawn.Cloaked)
				{
					continue;
				}
				float num2 = Vector3.SqrMagnitude(base.transform.position - allPawn.transform.position);
				if (HadRecentLOSSuccessToTarget(allPawn))
				{
					num2 *= 0.05f;
				}
				if (num2 < num)
				{
					num = num2;
					pLPawn = allPawn;
				}
			}
			if (pLPawn != null && !(Time.time - m_LastFireProjTime <= 2f))
			{
				m_LastFireProjTime = Time.time;
				photonView.RPC("FireProj", PhotonTargets.All, pLPawn.CombatTargetID);
			}
		}
	}

	[PunRPC]
	protected virtual void FireProj(int targetPawnBaseID)
	{
		float num = 2f;
		float num2 = 0f;
		// With num at 2 and num2 at 0 this works out to 0, so the random unit vector adds no
		// spread.
		float num3 = Mathf.Clamp01(num - num) * 0.01f + num2 * 0.025f / num;
		Vector3 vector = UnityEngine.Random.onUnitSphere;
		PLPawnBase pawnBaseWithID = PLServer.GetPawnBaseWithID(targetPawnBaseID);
		MyAnim.SetTrigger("Spit");
		PLMusic.PostEvent("play_sx_creature_largeant_acid_shoot", base.gameObject);
		if (pawnBaseWithID != null)
		{
			Ray ray = new Ray(FireLoc.position, ((pawnBaseWithID.transform.position - FireLoc.position).normalized + vector * num3).normalized);
			RaycastHit hitInfo = default(RaycastHit);
			Vector3 landLocation = default(Vector3);
			Vector3 destNormal = default(Vector3);
			Collider hitCollider = null;
			// If the ray hits nothing within 5000 units, the bolt is aimed 100 units along it,
			// with the normal facing back.
			if (Physics.Raycast(ray, out hitInfo, 5000f, 2 | GetCurrentRaycastCollisionMask() | 0x8000))
			{
				landLocation = hitInfo.point;
				destNormal = hitInfo.normal;
				hitCollider = hitInfo.collider;
			}
			else
			{
				landLocation = ray.origin + ray.direction * 100f;
				destNormal = -ray.direction;
			}
			// Post-increment: this bolt takes the counter's current value, and the counter moves
			// on.
			int num4 = BoltIDCounter++;
			int newBoltID = num4;
			FireShot(landLocation, destNormal, newBoltID, hitCollider);
		}
	}

	public override string GetName()
	{
		return "Ravager";
	}

	protected virtual GameObject CreateBoltGO()
	{
		return UnityEngine.Object.Instantiate(ProjPrefab);
	}//protected virtual GameObject CreateBoltGO()

	public void FireShot(Vector3 aimAtPoint, Vector3 destNormal, int newBoltID, Collider hitCollider)
	{
		GameObject gameObject = CreateBoltGO();
		PLBolt component = gameObject.GetComponent<PLBolt>();
		component.DamageDone = m_RangedDamage;
		// The bolt flies at 70% of the prefab's speed.
		component.ProjSpeed *= 0.7f;
		component.SetSFX("sx_creature_largeant_acid_loop");
		component.SetSFXHit("play_sx_creature_largeant_acid_impact");
		component.Setup(FireLoc.position, aimAtPoint, destNormal, Vector3.zero, null, this, newBoltID, hitCollider);
		Transform[] componentsInChildren = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform transform in componentsInChildren)
		{
			// Each transform goes to layer 10 when the creature has a current TLI whose MyShipInfo
			// is null, and to layer 11 otherwise.
			if ((bool)MyCurrentTLI && MyCurrentTLI.MyShipInfo == null)
			{
				transform.gameObject.layer = 10;
			}
			else
			{
				transform.gameObject.layer = 11;
			}
		}
	}//public void FireShot(Vector3 aimAtPoint, Vector3 destNormal, int newBoltID, Collider hitCollider)
}
