/*
 * Drives a creature that appears after a delay, drops from above, then hunts the nearest pawn it
 * can see. Every frame, while it is alive, it dims nearby ship interior lights by random amounts
 * and takes damage-driven knockback from AddedVel. From four seconds of Lifetime it plays its
 * emergence once. From five seconds it moves: it separates from other creatures, drains nearby
 * pawns, steers toward its target and asks for a networked melee attack. Bolt hits add to
 * AddedVel, which Update adds to the movement and lets decay toward zero.
 */
using Photon;
using System;
using UnityEngine;
public class PLInfectedSpider : PLCreature
{
    protected override void Start()
    {
        base.Start();
        // Assigned after base.Start, so these values replace any the base set there.
        this.MaxHealth = 40f;
        this.Health = 40f;
        this.MeleeRange = 4f;
        this.MeleeDamage = 20f;
        this.PawnType = EPawnType.E_SPIDER;
    }

    public override string GetName()
    {
        return "Infected Crawler";
    }

    /// <summary>
    /// Knockback points from the attacker to this creature and scales with damage: 20 damage adds 2
    /// units per second to AddedVel. An ID that resolves to no pawn adds nothing.
    /// </summary>
    protected override void OnSuccessfulBoltDamage(float inDmg, int pawnBaseID)
    {
        base.OnSuccessfulBoltDamage(inDmg, pawnBaseID);
        PLPawnBase pawnBaseWithID = PLServer.GetPawnBaseWithID(pawnBaseID);
        if (pawnBaseWithID != null)
        {
            this.AddedVel += (base.transform.position - pawnBaseWithID.transform.position).normalized * inDmg * 0.1f;
        }
    }

    [PunRPC]
    public void MeleeAttack()
    {
        // Runs on every client through the RPC. It records the time that Update's one-second
        // cooldown reads, and it only plays the animation and sound.
        this.LastAttackTime = Time.time;
        this.MyAnim.SetTrigger("Attack");
        PLMusic.PostEvent("play_sx_creature_infected_crawler_attack", base.gameObject);
    }

    protected override void Update()
    {
        base.Update();
        PLPawn plpawn = null;
        float num = float.MaxValue;
        // Lights are dimmed only while the creature is alive and its current interior has ship
        // info with a light list.
        if (this.MyCurrentTLI != null && this.MyCurrentTLI.MyShipInfo != null && this.MyCurrentTLI.MyShipInfo.InteriorShipLights != null && !this.IsDead)
        {
            // num2 indexes AllInteriorShipLightModIntensities in step with InteriorShipLights. It
            // is advanced for null lights too, so the two stay aligned.
            int num2 = 0;
            foreach (Light light in this.MyCurrentTLI.MyShipInfo.InteriorShipLights)
            {
                if (light != null)
                {
                    // This is a squared distance: 30 is about 5.5 units and 90 about 9.5 units.
                    float num3 = Vector3.SqrMagnitude(light.transform.position - base.transform.position);
                    if (num3 < 30f)
                    {
                        // Within the near radius, r squared is subtracted for a uniform r,
                        // averaging 1/3 per frame.
                        this.MyCurrentTLI.MyShipInfo.AllInteriorShipLightModIntensities[num2] = this.MyCurrentTLI.MyShipInfo.AllInteriorShipLightModIntensities[num2] - Mathf.Pow(UnityEngine.Random.Range(0f, 1f), 2f);
                    }
                    else if (num3 < 90f)
                    {
                        // In the outer ring, (r1*r2) cubed is subtracted, which averages 1/16, so
                        // dips are weaker and rarer.
                        this.MyCurrentTLI.MyShipInfo.AllInteriorShipLightModIntensities[num2] = this.MyCurrentTLI.MyShipInfo.AllInteriorShipLightModIntensities[num2] - Mathf.Pow(UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f), 3f);
                    }
                }
                num2++;
            }
        }
        if (this.Lifetime > 4f)
        {
            // HasEmerged makes the emerge trigger, particle stop and ceiling sound happen once.
            if (!this.HasEmerged)
            {
                this.HasEmerged = true;
                this.MyAnim.SetTrigger("Emerge");
                this.EmergePS.enableEmission = false;
                PLMusic.PostEvent("play_sx_creature_infected_crawler_emerge_ceiling", base.gameObject);
            }
            // Movement starts one second after emergence.
            if (this.Lifetime > 5f && !this.IsDead)
            {
                // Movement starts from the knockback velocity, and separation and chase terms are
                // added to it.
                Vector3 vector = this.AddedVel;
                if (this.MyCharacterController.isGrounded && !this.PlayedLandSFX)
                {
                    this.PlayedLandSFX = true;
                    PLMusic.PostEvent("play_sx_creature_infected_crawler_land", base.gameObject);
                }
                // If the list contains this creature, its offset is zero and normalizes to zero,
                // so it adds no push. Within 2 units (squared 4) the push is 7*(4-d²): at d²=1
                // this gives 21 units per second.
                foreach (PLCreature plcreature in PLGameStatic.Instance.AllCreatures)
                {
                    if (plcreature != null)
                    {
                        float num4 = Vector3.SqrMagnitude(base.transform.position - plcreature.transform.position);
                        if (num4 < 4f)
                        {
                            vector += Vector3.ProjectOnPlane(base.transform.position - plcreature.transform.position, Vector3.up).normalized * 7f * Mathf.Clamp(4f - num4, 0f, 4f);
                        }
                    }
                }
                // num starts at float.MaxValue, so the first eligible pawn always becomes the
                // target, and closer pawns replace it.
                foreach (PLPawn plpawn2 in PLGameStatic.Instance.AllPawns)
                {
                    if (!(plpawn2 == null) && !plpawn2.IsDead && !plpawn2.PreviewPawn && !plpawn2.Cloaked)
                    {
                        float num5 = Vector3.SqrMagnitude(base.transform.position - plpawn2.transform.position);
                        if (num5 < num)
                        {
                            num = num5;
                            plpawn = plpawn2;
                        }
                        // Damage is applied only where the pawn's view is owned. Each pawn within
                        // about 2.83 units (squared 8) takes 10 health per second.
                        if (plpawn2.photonView.isMine && num5 < 8f)
                        {
                            plpawn2.TakeDamage(10f * Time.deltaTime, true, this.CombatTargetID);
                        }
                    }
                }
                // Gravity, movement and rotation all run only while some target exists.
                if (plpawn != null)
                {
                    Vector3 normalized = (plpawn.transform.position - base.transform.position).normalized;
                    Quaternion a = PLGlobal.SafeLookRotation(normalized, Vector3.up);
                    // num is a squared distance, so the 3.6 threshold (0.9 times MeleeRange 4) is
                    // met within about 1.9 units.
                    if (num < this.MeleeRange * 0.9f)
                    {
                        // Only the owner sends the RPC, and MeleeAttack's LastAttackTime enforces
                        // one attack per second.
                        if (Time.time - this.LastAttackTime > 1f && base.photonView.isMine)
                        {
                            base.photonView.RPC("MeleeAttack", PhotonTargets.All, new object[0]);
                        }
                    }
                    else
                    {
                        vector += normalized * 4f;
                    }
                    // The frame time is clamped to 0.05, so one long frame adds at most 0.8 of
                    // downward speed.
                    this.yVel -= 16f * Mathf.Clamp(Time.deltaTime, 0f, 0.05f);
                    vector.y += this.yVel;
                    this.MyCharacterController.Move(vector * Time.deltaTime);
                    if (this.MyCharacterController.isGrounded)
                    {
                        // Resetting to -1 instead of 0 keeps a small downward push while grounded.
                        this.yVel = -1f;
                    }
                    // Knockback decays by deltaTime*4 per frame, about 6.7% per frame at 60 fps.
                    this.AddedVel = Vector3.Lerp(this.AddedVel, Vector3.zero, Mathf.Clamp01(Time.deltaTime * 4f));
                    // Only yaw is taken from the look rotation, so the body stays upright.
                    base.transform.rotation = Quaternion.Euler(new Vector3(0f, a.eulerAngles.y, 0f));
                }
            }
        }
    }

    public override void FootstepInternal()
    {
        PLMusic.PostEvent("play_sx_creature_infected_crawler_walk", base.gameObject);
    }

    /// <summary>
    /// Starting at the lowest float lets the first attack pass the cooldown check.
    /// </summary>
    private float LastAttackTime = -3.40282347E+38f;

    private int NumberOfFramesNotMoving;

    public ParticleSystem EmergePS;

    private bool HasEmerged;

    private float yVel;

    private bool PlayedLandSFX;

    private float LastJumpTime = -3.40282347E+38f;

    protected Vector3 AddedVel = Vector3.zero;
}
