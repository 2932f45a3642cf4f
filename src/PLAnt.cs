using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ground ant: once its emergence is handled it crawls toward the nearest hostile pawn and bites
/// within melee range. Base of the other ants (PLAntRavager adds a ranged spit).
/// </summary>
public class PLAnt : PLCreature
{
	// Set on prefabs whose ant digs out of the ground when spawned (plays "Emerge"); other ants
	// stand ready from their first frame.
	public bool EmergesFromGround;

	public float TimeEmergedHandled;

	public bool HasEmergeBeenHandled;

	protected string AttackSFX = "play_sx_creature_ant_attack";

	protected float moveSpeed = 10f;

	protected Vector3 AddedVel = Vector3.zero;

	private float yVel;

	private float LastAttackTime = float.MinValue;

	protected override void Start()
	{
		base.Start();
		MaxHealth = 80f;
		Health = MaxHealth;
		MeleeRange = 7f;
		MeleeDamage = 30f;
		MeleeMinAngle = 0.8f;
		DisplayTextHeight = 1.5f;
		PawnType = EPawnType.E_ANT_DRONE;
		DeathSFX = "play_sx_creature_ant_death";
	}

	public override string GetName()
	{
		return "Ant Drone";
	}

	[PunRPC]
	public virtual void MeleeAttack()
	{
		MyAnim.SetTrigger("Attack");
		PLMusic.PostEvent(AttackSFX, base.gameObject);
	}

	protected override void OnSuccessfulBoltDamage(float inDmg, int pawnBaseID)
	{
		base.OnSuccessfulBoltDamage(inDmg, pawnBaseID);
		PLPawnBase attacker = PLServer.GetPawnBaseWithID(pawnBaseID);
		if (attacker != null)
		{
			// Knockback away from the shooter, 0.1 units/s per damage point, faded out in Update.
			AddedVel += (base.transform.position - attacker.transform.position).normalized * inDmg * 0.1f;
		}
	}

	protected override void Update()
	{
		base.Update();
		// Emergence is handled once, on the first frame; the ant (and a ravager's spit) waits one
		// second after it before acting, which covers the dig-out animation.
		if (!HasEmergeBeenHandled)
		{
			HasEmergeBeenHandled = true;
			TimeEmergedHandled = Time.time;
			if (EmergesFromGround)
			{
				MyAnim.SetTrigger("Emerge");
			}
		}
		if (Lifetime <= 1f || !photonView.isMine || IsDead || Time.time - TimeEmergedHandled <= 1f)
		{
			return;
		}
		Vector3 moveVec = AddedVel;
		foreach (PLCreature creature in PLGameStatic.Instance.AllCreatures)
		{
			if (creature != null && creature != this)
			{
				float sqrDist = Vector3.SqrMagnitude(base.transform.position - creature.transform.position);
				if (sqrDist < 4f)
				{
					// Separation push within 2 units, strongest when overlapping.
					moveVec += Vector3.ProjectOnPlane(base.transform.position - creature.transform.position, Vector3.up).normalized * 7f * Mathf.Clamp(4f - sqrDist, 0f, 4f);
				}
			}
		}
		PLPawn target = null;
		// Squared search radius: about 14 units at zero alertness, about 27 at alertness 1.
		float closestSqrDist = 200f + Alertness * 500f;
		foreach (PLPawn pawn in PLGameStatic.Instance.AllPawns)
		{
			if (pawn == null || pawn.IsDead || pawn.PreviewPawn || pawn.Cloaked || pawn.GetIsFriendly() == GetIsFriendly())
			{
				continue;
			}
			float sqrDist = Vector3.SqrMagnitude(base.transform.position - pawn.transform.position);
			if (HadRecentLOSSuccessToTarget(pawn))
			{
				// Visible pawns count as ten times closer, so they win over nearer hidden ones.
				sqrDist *= 0.1f;
			}
			if (sqrDist < closestSqrDist)
			{
				closestSqrDist = sqrDist;
				target = pawn;
			}
		}
		if (target != null)
		{
			Vector3 dirToTarget = (target.transform.position - MeleeDamageLoc.position).normalized;
			Quaternion lookRot = PLGlobal.SafeLookRotation(dirToTarget, Vector3.up);
			Quaternion yawRot = Quaternion.Euler(new Vector3(0f, lookRot.eulerAngles.y, 0f));
			float sqrDistToTarget = Vector3.SqrMagnitude(MeleeDamageLoc.position - target.transform.position);
			// Like the other crawlers, MeleeRange is compared with a squared distance.
			if (sqrDistToTarget < MeleeRange * 0.9f && Time.time - base.LastDamageTakenTime > 0.1f && Vector3.Dot(dirToTarget, base.transform.forward) > Mathf.Clamp(MeleeMinAngle, 0f, 0.93f))
			{
				if (Time.time - LastAttackTime > 1f)
				{
					LastAttackTime = Time.time;
					photonView.RPC("MeleeAttack", PhotonTargets.All);
				}
				base.transform.rotation = Quaternion.Slerp(base.transform.rotation, yawRot, Time.deltaTime);
			}
			else if (sqrDistToTarget > MeleeRange * 0.3f)
			{
				moveVec += Vector3.ProjectOnPlane(dirToTarget, Vector3.up) * moveSpeed;
				base.transform.rotation = Quaternion.Slerp(base.transform.rotation, yawRot, Time.deltaTime * 4f);
			}
		}
		// Gravity of 16 units/s², reset while grounded so fall speed does not build up.
		yVel -= 16f * Time.deltaTime;
		moveVec.y += yVel;
		MyCharacterController.Move(moveVec * Time.deltaTime);
		if (MyCharacterController.isGrounded)
		{
			yVel = -1f;
		}
		AddedVel = Vector3.Lerp(AddedVel, Vector3.zero, Mathf.Clamp01(Time.deltaTime * 4f));
	}
}
