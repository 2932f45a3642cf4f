/*
 * Flying melee creature, also shown as an unknown creature when its pawn type is E_FROZEN_MONSTER.
 * It works like the spider: the owner pushes away from nearby living creatures, picks the closest
 * eligible pawn, then attacks, approaches at a fixed speed or turns. It adds a looping idle sound
 * component and a throttled flying sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLWasteWasp : PLCreature
{
    protected Vector3 AddedVel;
    private float yVel;
    private float LastAttackTime;
    private PLAmbientSFXControl AmbientIdle;
    private float LastPlayedForwardTime;

    protected override void Start()
    {
        base.Start();
        MaxHealth = 85f;
        Health = MaxHealth;
        MeleeRange = 9f;
        MeleeDamage = 30f;
        // Below the 0 clamp used in Update, so the attack cone becomes any target in front (dot
        // above 0).
        MeleeMinAngle = -0.5f;
        if (PawnType == EPawnType.E_FROZEN_MONSTER)
        {
            DisplayTextHeight = 3f;
        }
        else
        {
            DisplayTextHeight = 6f;
        }
        DeathSFX = "play_sx_creature_wastewasp_death";
        // Adds a component set to the flying idle event, created once per wasp in Start.
        AmbientIdle = base.gameObject.AddComponent<PLAmbientSFXControl>();
        AmbientIdle.Event = "sx_creature_wastewasp_flying_idle";
    }

    [PunRPC]
    public void MeleeAttack()
    {
        MyAnim.SetTrigger("Attack");
        PLMusic.PostEvent("play_sx_creature_wasp_attack", base.gameObject);
    }

    public override string GetName()
    {
        if (PawnType == EPawnType.E_FROZEN_MONSTER)
        {
            return "Unknown Creature";
        }
        return "Waste Wasp";
    }

    protected override void Update()
    {
        base.Update();
        if (PLServer.Instance != null)
        {
            m_Armor = 2f + PLServer.Instance.ChaosLevel * 2f;
        }
        PLPawn closestPawn = null;
        // Squared search radius: 700 with Alertness 0, which is about 26.5 units.
        float closestSqrDist = 700f + Alertness * 3600f;
        Vector3 moveVec = AddedVel;
        // The flying sound only plays within 1.8 s of an attack. The random offset spaces repeats
        // between about 1.8 and 2.3 seconds apart.
        if (Time.time - LastPlayedForwardTime > 2f)
        {
            if (Time.time - LastAttackTime < 1.8f)
            {
                LastPlayedForwardTime = Time.time + Random.Range(-0.2f, 0.3f);
                PLMusic.PostEvent("play_sx_creature_wastewasp_flying_forward", base.gameObject);
            }
        }
        if (Lifetime > 1f && photonView.isMine && !IsDead)
        {
            using (List<PLCreature>.Enumerator enumerator = PLGameStatic.Instance.AllCreatures.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PLCreature creature = enumerator.Current;
                    // Dead creatures are skipped. Its own entry has a zero offset, so it adds no
                    // push.
                    if (!(creature != null) || creature.IsDead)
                    {
                        continue;
                    }
                    float sqrDist = Vector3.SqrMagnitude(base.transform.position - creature.transform.position);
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
                // The same attack test as the crawler, with MeleeRange 9: squared distance below
                // 8.1 (about 2.85 units), 0.1 s after the last damage taken, and the target in the
                // forward half.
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
                    // Chases at a fixed 10 units per second, ignoring any speed field.
                    moveVec += Vector3.ProjectOnPlane(dirToTarget, Vector3.up) * 10f;
                    base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.Euler(new Vector3(0f, lookRot.eulerAngles.y, 0f)), Time.deltaTime * 4f);
                }
                else
                {
                    base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.Euler(new Vector3(0f, lookRot.eulerAngles.y, 0f)), Time.deltaTime);
                }
            }
            // The gravity step uses a frame time capped at 0.05 s, so one long frame adds at most
            // 0.8 to the fall speed.
            yVel -= 16f * Mathf.Clamp(Time.deltaTime, 0f, 0.05f);
            moveVec.y += yVel;
            MyCharacterController.Move(moveVec * Time.deltaTime);
            if (MyCharacterController.isGrounded)
            {
                yVel = -1f;
            }
            AddedVel = Vector3.Lerp(AddedVel, Vector3.zero, Mathf.Clamp01(Time.deltaTime * 4f));
        }
    }
}
