/*
 * Ground melee creature logic, also reused by the slime. Each owner frame it pushes away from
 * nearby creatures, picks the closest eligible pawn and then attacks, approaches or turns toward
 * it. Knockback from bolt hits and its own gravity are added into one move vector.
 * moveVecLastFrame records that vector so subclasses can react to movement.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLSpider : PLCreature
{
    /// <summary>
    /// Vertical speed for the creature's own gravity; it is reset to -1 on the ground.
    /// </summary>
    private float yVel;
    /// <summary>
    /// Starting at float.MinValue lets the first attack happen without waiting for the 1-second
    /// cooldown.
    /// </summary>
    private float LastAttackTime = float.MinValue;
    /// <summary>
    /// Knockback velocity from hits, added to each frame's movement and then decayed toward zero.
    /// </summary>
    protected Vector3 AddedVel = Vector3.zero;
    protected Vector3 moveVecLastFrame = Vector3.zero;
    /// <summary>
    /// Chase speed in units per second; subclasses lower it, for example to 1 for the slime.
    /// </summary>
    protected float moveSpeed = 12f;
    protected string AttackSFX = "play_sx_creature_spider_attack";

    protected override void Start()
    {
        base.Start();
        MaxHealth = 70f;
        Health = MaxHealth;
        MeleeRange = 8f;
        MeleeDamage = 40f;
        MeleeMinAngle = 0.8f;
        DisplayTextHeight = 1.5f;
        PawnType = EPawnType.E_SPIDER;
        DeathSFX = "play_sx_creature_spider_death";
    }

    public override string GetName()
    {
        return "Crawler";
    }

    [PunRPC]
    public virtual void MeleeAttack()
    {
        MyAnim.SetTrigger("Attack");
        if (AttackSFX != string.Empty)
        {
            PLMusic.PostEvent(AttackSFX, base.gameObject);
        }
    }

    /// <summary>
    /// Pushes the creature away from the attacker by a tenth of the damage. For example, a
    /// 40-damage hit adds 4 units per second of knockback.
    /// </summary>
    protected override void OnSuccessfulBoltDamage(float inDmg, int pawnBaseID)
    {
        base.OnSuccessfulBoltDamage(inDmg, pawnBaseID);
        PLPawnBase attacker = PLServer.GetPawnBaseWithID(pawnBaseID);
        if (attacker != null)
        {
            AddedVel += (base.transform.position - attacker.transform.position).normalized * inDmg * 0.1f;
        }
    }

    protected override void Update()
    {
        base.Update();
        if (PLServer.Instance != null)
        {
            // Armor scales with the server's ChaosLevel: level 3 gives 2 + 3 × 2 = 8.
            m_Armor = 2f + PLServer.Instance.ChaosLevel * 2f;
        }
        PLPawn closestPawn = null;
        // Squared search radius: 150 with Alertness 0, which is about 12.2 units.
        float closestSqrDist = 150f + Alertness * 600f;
        Vector3 moveVec = AddedVel;
        if (IsDead && !PlayedDeathSFX)
        {
            PlayedDeathSFX = true;
            if (DeathSFX != string.Empty)
            {
                PLMusic.PostEvent(DeathSFX, base.gameObject);
            }
        }
        if (Lifetime > 1f && photonView.isMine && !IsDead)
        {
            using (List<PLCreature>.Enumerator enumerator = PLGameStatic.Instance.AllCreatures.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PLCreature creature = enumerator.Current;
                    if (!(creature != null) || !(creature != this))
                    {
                        continue;
                    }
                    float sqrDist = Vector3.SqrMagnitude(base.transform.position - creature.transform.position);
                    // Creatures within 2 units (squared 4) push this one away horizontally by 7 ×
                    // (4 - squared distance). At squared distance 1 that gives 21.
                    if (sqrDist < 4f)
                    {
                        moveVec += Vector3.ProjectOnPlane(base.transform.position - creature.transform.position, Vector3.up).normalized * 7f * Mathf.Clamp(4f - sqrDist, 0f, 4f);
                    }
                }
            }
            using (List<PLPawn>.Enumerator enumerator2 = PLGameStatic.Instance.AllPawns.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    PLPawn pawn = enumerator2.Current;
                    if (pawn != null && !pawn.IsDead && !pawn.PreviewPawn && !pawn.Cloaked)
                    {
                        float pawnSqrDist = Vector3.SqrMagnitude(base.transform.position - pawn.transform.position);
                        if (HadRecentLOSSuccessToTarget(pawn))
                        {
                            // A pawn with recent line of sight counts as ten times closer, so it
                            // is preferred over nearer unseen pawns.
                            pawnSqrDist *= 0.1f;
                        }
                        if (pawnSqrDist < closestSqrDist)
                        {
                            closestSqrDist = pawnSqrDist;
                            closestPawn = pawn;
                        }
                    }
                }
            }
            if (closestPawn != null)
            {
                Vector3 dirToTarget = (closestPawn.transform.position - MeleeDamageLoc.position).normalized;
                Quaternion lookRot = PLGlobal.SafeLookRotation(dirToTarget, Vector3.up);
                float sqrDistToTarget = Vector3.SqrMagnitude(MeleeDamageLoc.position - closestPawn.transform.position);
                // The squared distance from MeleeDamageLoc is compared with 0.9 × MeleeRange, so a
                // range of 8 needs a squared distance below 7.2 (about 2.7 units). Attacks also
                // wait 0.1 s after taking damage and need the target within the clamped
                // MeleeMinAngle cone, here a dot above 0.8.
                if (sqrDistToTarget < MeleeRange * 0.9f && Time.time - base.LastDamageTakenTime > 0.1f && Vector3.Dot(dirToTarget, base.transform.forward) > Mathf.Clamp(MeleeMinAngle, 0f, 0.93f))
                {
                    if (Time.time - LastAttackTime > 1f)
                    {
                        LastAttackTime = Time.time;
                        photonView.RPC("MeleeAttack", PhotonTargets.All);
                    }
                    base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.Euler(new Vector3(0f, lookRot.eulerAngles.y, 0f)), Time.deltaTime);
                }
                else if (sqrDistToTarget > MeleeRange * 0.3f)
                {
                    moveVec += Vector3.ProjectOnPlane(dirToTarget, Vector3.up) * moveSpeed;
                    base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.Euler(new Vector3(0f, lookRot.eulerAngles.y, 0f)), Time.deltaTime * 4f);
                }
                else
                {
                    base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.Euler(new Vector3(0f, lookRot.eulerAngles.y, 0f)), Time.deltaTime);
                }
            }
            // Gravity of 16 units per second squared builds up in yVel, which is reset to -1 after
            // a grounded move to keep the controller pressed down.
            yVel -= 16f * Time.deltaTime;
            moveVec.y += yVel;
            moveVecLastFrame = moveVec;
            MyCharacterController.Move(moveVec * Time.deltaTime);
            if (MyCharacterController.isGrounded)
            {
                yVel = -1f;
            }
            // Knockback decays each frame by a fraction of Time.deltaTime × 4, clamped to at most
            // all of it.
            AddedVel = Vector3.Lerp(AddedVel, Vector3.zero, Mathf.Clamp01(Time.deltaTime * 4f));
        }
    }

    public override void FootstepInternal()
    {
        PLMusic.PostEvent("play_sx_creature_spider_walk", base.gameObject);
    }
}
