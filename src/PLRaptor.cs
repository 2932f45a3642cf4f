/*
 * Drives a pathfinding creature that chases or flees the pawn it targets. A coroutine wakes every
 * 0.9 to 1.6 seconds. It finds the graph area the creature stands in, chooses to chase or flee
 * based on health, and asks the Seeker for a path. OnPathComplete stores the result. Update, on
 * the owning client, regenerates health, picks a target weighted by line of sight, attacks over
 * RPC, and follows the path or heads straight for the target. Update writes lastTarget and the
 * coroutine reads it, and pathRequestInProgress allows only one path request at a time.
 */
using Photon;
using Pathfinding;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PLRaptor : PLCreature
{
    protected override void Start()
    {
        base.Start();
        // The coroutine is started before seeker is assigned. Its first wait of at least 0.9
        // seconds means seeker is set before it is used.
        base.StartCoroutine(this.MainPathRoutine());
        this.seeker = base.GetComponent<Seeker>();
        this.MaxHealth = 180f;
        this.Health = this.MaxHealth;
        this.MeleeRange = 9f;
        this.MeleeDamage = 30f;
        this.MeleeMinAngle = 0.8f;
        this.DisplayTextHeight = 1.5f;
        this.PawnType = EPawnType.E_RAPTOR;
        // randOffset gives each raptor its own phase and frequency in the moveSpeed oscillation in
        // Update.
        this.randOffset = UnityEngine.Random.Range(0f, 10f);
        this.AttackSFX = "play_sx_creature_raptor_attack";
    }

    private IEnumerator MainPathRoutine()
    {
        // Once an area has been found, this stays true, and later failed lookups keep the previous
        // AreaIndex.
        bool setupAreaIndex = false;
        while (Application.isPlaying)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.9f, 1.6f));
            PLPathfinderGraphEntity pge = PLPathfinder.GetInstance().GetPGEforTLIAndTransform(this.MyCurrentTLI, base.transform);
            if (pge != null)
            {
                this.myPGEConstraint.constrainWalkability = true;
                this.myPGEConstraint.walkable = true;
                this.myPGEConstraint.graphMask = PLBot.GetContraintForPGE(ref this.myPGEConstraint, pge).graphMask;
                NNInfo nninfo = pge.Graph.GetNearest(base.transform.position, this.myPGEConstraint);
                if (nninfo.node != null)
                {
                    // The node's Area identifies the connected region the raptor can walk in.
                    // Targets and flee points are accepted only in this same area.
                    this.AreaIndex = nninfo.node.Area;
                    setupAreaIndex = true;
                }
            }
            bool shouldRunAwayFromCurrentLocation = false;
            // lastTarget is null until Update has picked a target, so no path is requested before
            // then.
            if (setupAreaIndex && pge != null && this.lastTarget != null)
            {
                float num = Vector3.Distance(this.lastTarget.transform.position, base.transform.position);
                // flag means chase. Below 45% health (81 of 180) the raptor flees, and once
                // fleeing it keeps fleeing until above 90% (162). At 5 health per second of
                // regeneration, that gap takes about 16 seconds to close.
                bool flag = this.Health > this.MaxHealth * 0.45f;
                if (this.inRunAwayState)
                {
                    flag = false;
                    if (this.Health > this.MaxHealth * 0.9f)
                    {
                        this.inRunAwayState = false;
                        flag = true;
                    }
                }
                if (flag)
                {
                    // The area constraint is switched on only for this lookup and switched off
                    // again, so the next lookup from the raptor's own position is not restricted.
                    this.myPGEConstraint.constrainArea = true;
                    this.myPGEConstraint.area = (int)this.AreaIndex;
                    NNInfo nninfo2 = pge.Graph.GetNearest(this.lastTarget.transform.position, this.myPGEConstraint);
                    this.myPGEConstraint.constrainArea = false;
                    // The target is chased only if a node in the raptor's own area lies within
                    // about 7.07 units (squared 50) of it.
                    if (nninfo2.node != null && Vector3.SqrMagnitude((Vector3)nninfo2.node.position - this.lastTarget.transform.position) < 50f && nninfo2.node.Area == this.AreaIndex)
                    {
                        if (num > 1f)
                        {
                            GraphNode node = nninfo2.node;
                            if (!this.pathRequestInProgress)
                            {
                                this.AreaIndex = node.Area;
                                this.pathRequestInProgress = true;
                                this.seeker.StartPath(base.transform.position, (Vector3)node.position, new OnPathDelegate(this.OnPathComplete), this.myPGEConstraint.graphMask);
                            }
                        }
                    }
                    else if (Time.time - this.LastDamageTakenTime < 10f)
                    {
                        shouldRunAwayFromCurrentLocation = true;
                    }
                }
                if (!flag)
                {
                    // The flee goal is the node in the same area that is farthest from the target
                    // and within about 39 units (squared 1525) of the raptor. Each node is skipped
                    // with a 20% chance, so the goal varies between runs.
                    this.inRunAwayState = true;
                    GraphNode closestValidNode = null;
                    // Starting at float.MinValue makes the first qualifying node the best so far.
                    float distClosestValidNode = float.MinValue;
                    pge.Graph.GetNodes(delegate(GraphNode node)
                    {
                        if (node.Area == this.AreaIndex && UnityEngine.Random.Range(0f, 1f) < 0.8f)
                        {
                            float num3 = Vector3.SqrMagnitude((Vector3)node.position - this.lastTarget.transform.position);
                            if (num3 > distClosestValidNode && Vector3.SqrMagnitude((Vector3)node.position - base.transform.position) < 1525f)
                            {
                                distClosestValidNode = num3;
                                closestValidNode = node;
                            }
                        }
                        // Returning true keeps GetNodes visiting the remaining nodes.
                        return true;
                    });
                    if (!this.pathRequestInProgress && closestValidNode != null)
                    {
                        this.pathRequestInProgress = true;
                        this.seeker.StartPath(base.transform.position, (Vector3)closestValidNode.position, new OnPathDelegate(this.OnPathComplete), this.myPGEConstraint.graphMask);
                    }
                }
            }
            // Unlike the branch above, distance is measured from the raptor itself. It picks a far
            // node up to about 39 units away, in the same area.
            if (shouldRunAwayFromCurrentLocation)
            {
                this.inRunAwayState = true;
                GraphNode closestValidNode = null;
                float distClosestValidNode = float.MinValue;
                pge.Graph.GetNodes(delegate(GraphNode node)
                {
                    if (node.Area == this.AreaIndex && UnityEngine.Random.Range(0f, 1f) < 0.8f)
                    {
                        float num3 = Vector3.SqrMagnitude((Vector3)node.position - base.transform.position);
                        if (num3 > distClosestValidNode && Vector3.SqrMagnitude((Vector3)node.position - base.transform.position) < 1525f)
                        {
                            distClosestValidNode = num3;
                            closestValidNode = node;
                        }
                    }
                    return true;
                });
                if (!this.pathRequestInProgress && closestValidNode != null)
                {
                    this.pathRequestInProgress = true;
                    this.seeker.StartPath(base.transform.position, (Vector3)closestValidNode.position, new OnPathDelegate(this.OnPathComplete), this.myPGEConstraint.graphMask);
                }
            }
        }
        yield break;
    }

    public override string GetName()
    {
        return "Xenoraptor";
    }

    [PunRPC]
    public virtual void MeleeAttack()
    {
        this.MyAnim.SetTrigger("Attack");
        // Subclasses may set AttackSFX to empty to play no attack sound.
        if (this.AttackSFX != string.Empty)
        {
            PLMusic.PostEvent(this.AttackSFX, base.gameObject);
        }
    }

    /// <summary>
    /// A failed path leaves the previous path in use. The flag is cleared either way, so the
    /// coroutine can request again.
    /// </summary>
    public void OnPathComplete(Path p)
    {
        if (!p.error)
        {
            this.currentPath = p;
            this.currentPathIndex = 0;
        }
        this.pathRequestInProgress = false;
    }

    /// <summary>
    /// Returns `to` pushed out along the line from `from` to minDist when closer than minDist: at
    /// distance 1.5 with minDist 2 the result is 0.5 further out, 2 units from `from`.
    /// </summary>
    private Vector3 EnsureMinDist(Vector3 from, Vector3 to, float minDist)
    {
        Vector3 a = to;
        float magnitude = (to - from).magnitude;
        if (magnitude < minDist)
        {
            a += (to - from).normalized * Mathf.Clamp(minDist - magnitude, 0f, minDist);
        }
        return a;
    }

    protected override void Update()
    {
        base.Update();
        if (PLServer.Instance != null)
        {
            // Armor grows with the server chaos level: at level 1 it is 5.
            this.m_Armor = 2f + PLServer.Instance.ChaosLevel * 3f;
        }
        // Health regenerates at 5 per second once 5 seconds have passed without damage, capped at
        // MaxHealth.
        if (Time.time - this.LastDamageTakenTime > 5f)
        {
            this.Health += Time.deltaTime * 5f;
            this.Health = Mathf.Clamp(this.Health, 0f, this.MaxHealth);
        }
        PLPawn plpawn = null;
        // num is the squared acquisition range. With Alertness 0 it is 150, about 12.2 units, and
        // with Alertness 1 it is 750, about 27.4 units.
        float num = 150f + this.Alertness * 600f;
        Vector3 vector = this.AddedVel;
        // This sits outside the ownership check, so the death sound plays once on every client.
        if (this.IsDead && !this.PlayedDeathSFX)
        {
            this.PlayedDeathSFX = true;
            if (this.DeathSFX != string.Empty)
            {
                PLMusic.PostEvent(this.DeathSFX, base.gameObject);
            }
        }
        // Targeting, attacks and movement run only on the owning client, after the first second of
        // life.
        if (this.Lifetime > 1f && base.photonView.isMine && !this.IsDead)
        {
            foreach (PLCreature plcreature in PLGameStatic.Instance.AllCreatures)
            {
                if (plcreature != null && plcreature != this)
                {
                    float num2 = Vector3.SqrMagnitude(base.transform.position - plcreature.transform.position);
                    if (num2 < 4f)
                    {
                        vector += Vector3.ProjectOnPlane(base.transform.position - plcreature.transform.position, Vector3.up).normalized * 7f * Mathf.Clamp(4f - num2, 0f, 4f);
                    }
                }
            }
            foreach (PLPawn plpawn2 in PLGameStatic.Instance.AllPawns)
            {
                if (!(plpawn2 == null) && !plpawn2.IsDead && !plpawn2.PreviewPawn && !plpawn2.Cloaked)
                {
                    float num3 = Vector3.SqrMagnitude(base.transform.position - plpawn2.transform.position);
                    // A pawn seen recently has its squared distance cut tenfold, about 3.16 times
                    // the distance. Visible pawns win over closer hidden ones and count from
                    // farther away.
                    if (this.HadRecentLOSSuccessToTarget(plpawn2))
                    {
                        num3 *= 0.1f;
                    }
                    if (num3 < num)
                    {
                        num = num3;
                        plpawn = plpawn2;
                    }
                }
            }
            Vector3 zero = Vector3.zero;
            Quaternion identity = Quaternion.identity;
            float num4 = 0f;
            if (plpawn != null)
            {
                // The aim point is pushed to at least 2 units away, so num4 is never below 4, even
                // when the pawn overlaps the raptor.
                Vector3 a = this.EnsureMinDist(base.transform.position, plpawn.transform.position, 2f);
                Debug.DrawLine(base.transform.position, a);
                zero = (a - base.transform.position).normalized;
                identity = PLGlobal.SafeLookRotation((plpawn.transform.position - base.transform.position).normalized, Vector3.up);
                num4 = Vector3.SqrMagnitude(base.transform.position - a);
            }
            // To attack, num4 must be below 8.1 (0.9 times MeleeRange 9), so the aim point is
            // within about 2.85 units. The raptor must not have been hit in the last 0.1 seconds.
            // It must face the target with a dot above MeleeMinAngle (0.8, about 37 degrees),
            // clamped to 0.93. The one-second cooldown is set here, before the RPC.
            if (plpawn != null && (num4 < this.MeleeRange * 0.9f && Time.time - this.LastDamageTakenTime > 0.1f) && (Vector3.Dot(zero, base.transform.forward) > Mathf.Clamp(this.MeleeMinAngle, 0f, 0.93f) && Time.time - this.LastAttackTime > 1f))
            {
                this.LastAttackTime = Time.time;
                base.photonView.RPC("MeleeAttack", PhotonTargets.All, new object[0]);
            }
            // Speed swings between 4 and 12 along a sine squared. Its angular rate is 0.5 +
            // randOffset*0.1, so 0.5 to 1.5 per second.
            this.moveSpeed = 4f + Mathf.Pow(Mathf.Sin((Time.time + this.randOffset) * (0.5f + this.randOffset * 0.1f)), 2f) * 8f;
            bool followedPath = false;
            if (this.currentPath != null && this.currentPathIndex < this.currentPath.vectorPath.Count && this.currentPathIndex >= 0)
            {
                // The path is followed while fleeing or without recent sight of the target. With
                // sight, the direct chase below is used instead.
                if (this.inRunAwayState || !this.HadRecentLOSSuccessToTarget(plpawn))
                {
                    Vector3 a2 = Vector3.zero;
                    Vector3 a3 = this.currentPath.vectorPath[this.currentPathIndex] + Vector3.up * 0.5f;
                    float num5 = Vector3.SqrMagnitude(a3 - base.transform.position);
                    // Within 1 unit of a waypoint raised by 0.5, the index moves to the next one.
                    // Past the last waypoint, the bounds check above stops path following.
                    if (num5 < 1f)
                    {
                        this.currentPathIndex++;
                    }
                    // Near the waypoint, the raptor heads straight at the target if one exists,
                    // and otherwise adds no path movement.
                    if ((a3 - base.transform.position).sqrMagnitude > 1f)
                    {
                        a2 = Vector3.ProjectOnPlane((a3 - base.transform.position).normalized, Vector3.up);
                    }
                    else if (plpawn != null)
                    {
                        a2 = zero;
                    }
                    vector += a2 * this.moveSpeed;
                    identity = PLGlobal.SafeLookRotation(a2, Vector3.up);
                    base.transform.rotation = Quaternion.Lerp(base.transform.rotation, Quaternion.Euler(new Vector3(0f, identity.eulerAngles.y, 0f)), Mathf.Clamp01(Time.deltaTime * 8f));
                    followedPath = true;
                }
            }
            if (!followedPath && plpawn != null)
            {
                vector += Vector3.ProjectOnPlane(zero, Vector3.up) * this.moveSpeed;
                base.transform.rotation = Quaternion.Lerp(base.transform.rotation, Quaternion.Euler(new Vector3(0f, identity.eulerAngles.y, 0f)), Mathf.Clamp01(Time.deltaTime * this.moveSpeed * 0.5f));
            }
            // Gravity is 16 units per second squared and is not clamped here. The -1 reset below
            // keeps a small downward push while grounded.
            this.yVel -= 16f * Time.deltaTime;
            vector.y += this.yVel;
            this.moveVecLastFrame = vector;
            // The target velocity is blended into smoothMoveVel at deltaTime*5, about 8% per frame
            // at 60 fps. This makes direction changes and knockback ramp in.
            this.smoothMoveVel = Vector3.Lerp(this.smoothMoveVel, vector, Mathf.Clamp01(Time.deltaTime * 5f));
            this.MyCharacterController.Move(this.smoothMoveVel * Time.deltaTime);
            if (this.MyCharacterController.isGrounded)
            {
                this.yVel = -1f;
            }
            this.AddedVel = Vector3.Lerp(this.AddedVel, Vector3.zero, Mathf.Clamp01(Time.deltaTime * 4f));
            // lastTarget keeps the previous pawn on frames with no target, so the coroutine keeps
            // reacting to it.
            if (plpawn != null)
            {
                this.lastTarget = plpawn;
            }
        }
    }

    /// <summary>
    /// Starting at the lowest float lets the first attack pass the cooldown.
    /// </summary>
    private float LastAttackTime = -3.40282347E+38f;

    protected string AttackSFX;

    protected Vector3 AddedVel = Vector3.zero;

    private float randOffset;

    private float yVel;

    protected Vector3 moveVecLastFrame = Vector3.zero;

    protected float moveSpeed = 4f;

    private Vector3 smoothMoveVel = Vector3.zero;

    private PLPawn lastTarget;

    public string DebugMsg = string.Empty;

    private Seeker seeker;

    private Path currentPath;

    public int currentPathIndex;

    private bool pathRequestInProgress;

    /// <summary>
    /// This is the graph area the raptor last stood in, and it limits both chase and flee goals.
    /// </summary>
    private uint AreaIndex;

    private bool inRunAwayState;

    /// <summary>
    /// This constraint is reused by every lookup, and its area flag is toggled around the chase
    /// lookup.
    /// </summary>
    private NNConstraint myPGEConstraint = new NNConstraint();
}
