/*
 * Drives a large walking enemy that wakes when a hostile pawn comes near, turns to face it, fires
 * a beam at it and carries networked ground turrets on its body. The owning client picks the
 * target, steers the animator and sends position updates; other clients follow the received pose
 * and target id instead. The master client spawns the turrets once, deals beam damage and destroys
 * the turrets when the walker dies. Wake-up state spreads through the Startup RPC and the
 * serialized stream, and it gates firing, the muzzle glow, aim IK and turret activity.
 */
using System.Collections.Generic;
using UnityEngine;
using RootMotion.FinalIK;

public class PLRobotWalker : PLCreature
{
    public ParticleSystem BeamPS;
    public ProFlare Fire_Flare;
    public Light Fire_LightPoint;
    public Transform FireLoc;
    public GameObject HitPSPrefab;
    /// <summary>
    /// Time of the last beam shot on the master client; shots need at least 5 seconds between them.
    /// </summary>
    private float LastFireTime;
    public AimIK MyAimIK;
    /// <summary>
    /// Combat target id of the current target, or -1 for none; the owner sets it and the stream
    /// sends it to the other clients.
    /// </summary>
    private int TargetPawnBaseID = -1;
    public Transform[] TurretLocs;
    /// <summary>
    /// Set on the first master-client Update so the turrets are spawned only once per walker.
    /// </summary>
    private bool createdTurrets;
    /// <summary>
    /// Only filled on the master client, which spawned the turrets, so OnDeath on other clients has
    /// nothing to destroy.
    /// </summary>
    private List<PLGroundTurret> MyTurrets = new List<PLGroundTurret>();
    private Vector3 NetPos;
    private Vector3 NetRot;
    /// <summary>
    /// Seconds since wake-up; reset to 0 while asleep, and firing waits until it passes 5.
    /// </summary>
    private float TimeAwakened;
    /// <summary>
    /// Set by the Startup RPC or by the serialized stream, and never cleared by this class.
    /// </summary>
    private bool HasStartupBeenHandled;

    protected override void Start()
    {
        base.Start();
        MaxHealth = 400f;
        Health = MaxHealth;
        m_Armor = 13f;
        DestroyWhenDead_Seconds = 30f;
        DisplayTextHeight = 3f;
    }

    /// <summary>
    /// Turrets on this walker are reported active only after it has woken up.
    /// </summary>
    public override bool ChildTurretsShouldBeActive()
    {
        return HasStartupBeenHandled;
    }

    /// <summary>
    /// Puts an attached turret on its mount point, with zero offset, no rotation and unit scale,
    /// and makes this walker its owner. inAttachID indexes TurretLocs directly, so it has to fall
    /// within that array.
    /// </summary>
    public override void OnTurretAttach(PLGroundTurret turret, int inAttachID)
    {
        base.OnTurretAttach(turret, inAttachID);
        turret.transform.parent = TurretLocs[inAttachID];
        turret.transform.localPosition = Vector3.zero;
        turret.transform.localRotation = Quaternion.identity;
        turret.transform.localScale = Vector3.one;
        turret.Owner = this;
        turret.gameObject.AddComponent<PLGroundTurretTargeting_Owner>();
    }

    public override string GetName()
    {
        return "Paladin";
    }

    protected override void OnDeath()
    {
        // The base handling runs first, then the death animation plays and the turrets spawned
        // here are removed over the network.
        base.OnDeath();
        MyAnim.SetTrigger("OnDeath");
        for (int i = 0; i < MyTurrets.Count; i++)
        {
            if (MyTurrets[i] != null)
            {
                PhotonNetwork.Destroy(MyTurrets[i].gameObject);
            }
        }
        MyTurrets.Clear();
    }

    /// <summary>
    /// Only the owner sends updates: every 0.1 s by default, or every 0.05 s when a non-bot player
    /// controls the walker.
    /// </summary>
    protected override void HandleMoveToTargetPos()
    {
        if (photonView != null && photonView.isMine)
        {
            float sendInterval = 0.1f;
            if (MyPlayer != null && !MyPlayer.IsBot)
            {
                sendInterval = 0.05f;
            }
            if (Time.time - LastSendUpdateTime > sendInterval)
            {
                LastSendUpdateTime = Time.time;
                SendNetUpdate();
            }
        }
    }

    /// <summary>
    /// Sends the pose only when it moved more than about 0.32 units (squared distance 0.1) or
    /// turned more than 5 degrees since the last send. Random.Range(0, 30) also gives a 1-in-30
    /// chance per call of resending an unchanged pose.
    /// </summary>
    protected override void SendNetUpdate()
    {
        Vector3 position = base.transform.position;
        Quaternion rotation = base.transform.rotation;
        if (Vector3.SqrMagnitude(LastSentNetPos - position) > 0.1f ||
            Quaternion.Angle(LastSentNetRot, rotation) > 5f ||
            Random.Range(0, 30) == 0)
        {
            LastSentNetPos = position;
            LastSentNetRot = rotation;
            PLServer.Instance.SendUnreliablePawnBasePositionUpdateToOthers(
                CombatTargetID, LastSentNetPos, LastSentNetRot);
        }
    }

    [PunRPC]
    public virtual void Startup()
    {
        HasStartupBeenHandled = true;
    }

    /// <summary>
    /// Runs on every client: plays the beam particles, flash and sound, and spawns a hit effect at
    /// endLoc. Only the master client then applies damage.
    /// </summary>
    [PunRPC]
    protected virtual void Fire(Vector3 endLoc)
    {
        // The flare is set to 100 here, and Update then eases it back toward 8 or 0.
        BeamPS.Emit(5);
        Fire_Flare.GlobalScale = 100f;
        PLMusic.PostEvent("play_sx_npc_paladin_maincannon_fire", base.gameObject);
        GameObject hitEffect = Object.Instantiate(HitPSPrefab, endLoc, Quaternion.identity);
        hitEffect.SetActive(true);
        if (PhotonNetwork.isMasterClient)
        {
            foreach (PLCombatTarget target in PLGameStatic.Instance.AllCombatTargets)
            {
                if (target != null && target != this)
                {
                    Vector3 dirToTarget = (target.transform.position - FireLoc.position).normalized;
                    Quaternion.LookRotation(dirToTarget);
                    float aimDot = Vector3.Dot(dirToTarget, FireLoc.forward);
                    float sqrDistToHit = Vector3.SqrMagnitude(target.transform.position - endLoc);
                    // A target is hit if it lies within about 8.1 degrees of the muzzle direction
                    // (dot above 0.99), or within 4 units of the impact point (squared distance
                    // below 16). The TakeDamage RPC goes to that target's owner with 60f and this
                    // walker's id.
                    if (aimDot > 0.99f || sqrDistToHit < 16f)
                    {
                        target.photonView.RPC(
                            "TakeDamage",
                            target.photonView.owner,
                            60f, true, CombatTargetID);
                    }
                }
            }
        }
    }

    protected override void Update()
    {
        base.Update();
        // Spawns one networked turret per mount point. The walker's CombatTargetID and the mount
        // index go along as instantiation data.
        if (PhotonNetwork.isMasterClient && !createdTurrets)
        {
            createdTurrets = true;
            int turretIndex = 0;
            Transform[] turretLocs = TurretLocs;
            foreach (Transform turretLoc in turretLocs)
            {
                object[] data = new object[2] { CombatTargetID, turretIndex };
                GameObject turretObject = PhotonNetwork.Instantiate(
                    "NetworkPrefabs/GroundTurret_BanditLandDrone",
                    turretLoc.position, turretLoc.rotation, 0, data);
                turretIndex++;
                MyTurrets.Add(turretObject.GetComponent<PLGroundTurret>());
            }
        }
        if (HasStartupBeenHandled)
        {
            TimeAwakened += Time.deltaTime;
        }
        else
        {
            TimeAwakened = 0f;
        }
        // The glow eases toward 8 while awake and alive, and toward 0 otherwise. Below 0.6 the
        // flare and point light are switched off, and the light intensity follows the flare at one
        // tenth of its scale.
        Fire_Flare.GlobalScale = Mathf.Lerp(
            Fire_Flare.GlobalScale,
            (!HasStartupBeenHandled || IsDead) ? 0f : 8f,
            Mathf.Clamp01(Time.deltaTime));
        Fire_LightPoint.intensity = Fire_Flare.GlobalScale * 0.1f;
        Fire_Flare.enabled = Fire_Flare.GlobalScale > 0.6f;
        Fire_LightPoint.enabled = Fire_Flare.GlobalScale > 0.6f;
        MyAimIK.enabled = HasStartupBeenHandled && !IsDead;
        PLPawn closestPawn = null;
        // Search radius in squared units: with Alertness 0 it is 450, which is about 21.2 units.
        float closestSqrDist = 450f + Alertness * 16000f;
        MyAnim.SetBool("IsDead", IsDead);
        // Nothing happens during the first second of life or after death, apart from the visual
        // updates above.
        if (Lifetime > 1f && !IsDead)
        {
            // This branch runs only on the owner, which chooses the target and drives the
            // animator. It returns at the end, so the remote-follow code below runs only on other
            // clients.
            if (photonView.isMine)
            {
                using (List<PLPawn>.Enumerator enumerator = PLGameStatic.Instance.AllPawns.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        PLPawn pawn = enumerator.Current;
                        // Skips missing, friendly, dead, preview and cloaked pawns, and any pawn
                        // whose MyCurrentTLI or MyInterior differs from this walker's.
                        if (!(pawn != null) || pawn.GetIsFriendly() == GetIsFriendly() ||
                            pawn.IsDead || pawn.MyCurrentTLI != MyCurrentTLI ||
                            pawn.MyInterior != MyInterior || pawn.PreviewPawn ||
                            pawn.Cloaked)
                            continue;
                        float sqrDist = Vector3.SqrMagnitude(
                            base.transform.position - pawn.transform.position);
                        if (HasStartupBeenHandled && HadRecentLOSSuccessToTarget(pawn))
                        {
                            // Once awake, a pawn with recent line of sight counts as ten times
                            // closer. For example, a pawn 60 units away gives 3600 × 0.1 = 360,
                            // which is under 450, so it can still be chosen.
                            sqrDist *= 0.1f;
                        }
                        if (sqrDist < closestSqrDist)
                        {
                            closestSqrDist = sqrDist;
                            closestPawn = pawn;
                        }
                    }
                }
                // A target found after 3 seconds of life wakes the walker for every client. The
                // steering below then starts in the same frame.
                if (closestPawn != null && Lifetime > 3f)
                {
                    if (!HasStartupBeenHandled)
                    {
                        photonView.RPC("Startup", PhotonTargets.All);
                    }
                    Vector3 fireDirFlat = Vector3.ProjectOnPlane(
                        FireLoc.forward, Vector3.up).normalized;
                    Vector3 dirToTargetFlat = Vector3.ProjectOnPlane(
                        closestPawn.transform.position - base.transform.position, Vector3.up).normalized;
                    float aimDot = Vector3.Dot(dirToTargetFlat, fireDirFlat);
                    float sqrDistToTarget = Vector3.SqrMagnitude(
                        closestPawn.transform.position - base.transform.position);
                    float forwardAmount = 0f;
                    float turnAmount = 0f;
                    float angleToTarget = Vector3.Angle(Vector3.ProjectOnPlane(
                        base.transform.forward, Vector3.up).normalized, dirToTargetFlat);
                    // Firing and walking forward happen only when the body faces the target within
                    // 5 degrees on the horizontal plane.
                    if (angleToTarget < 5f)
                    {
                        // Fire is sent only from the master client, at most once per 5 seconds and
                        // 5 seconds after wake-up, with recent line of sight. The 120-unit ray
                        // uses the target's collision mask, and if it hits nothing no shot is
                        // sent.
                        if (PhotonNetwork.isMasterClient && Time.time - LastFireTime > 5f &&
                            HadRecentLOSSuccessToTarget(closestPawn) && TimeAwakened > 5f)
                        {
                            LastFireTime = Time.time;
                            RaycastHit hitInfo;
                            bool didHit = Physics.Raycast(
                                new Ray(FireLoc.position, FireLoc.forward), out hitInfo, 120f,
                                closestPawn.GetCurrentRaycastCollisionMask());
                            if (didHit)
                            {
                                photonView.RPC("Fire", PhotonTargets.All, hitInfo.point);
                            }
                        }
                        // Forward drive is the distance minus 4. A target 10 units away gives 6,
                        // and one closer than 4 units gives a negative value.
                        forwardAmount = Mathf.Sqrt(sqrDistToTarget) - 4f;
                    }
                    Vector3 dirToTarget = (closestPawn.transform.position - base.transform.position).normalized;
                    Quaternion lookRot = Quaternion.LookRotation(dirToTarget);
                    float currentYaw = base.transform.rotation.eulerAngles.y;
                    float targetYaw = lookRot.eulerAngles.y;
                    float yawDelta = Mathf.DeltaAngle(currentYaw, targetYaw);
                    // Turning is the negated signed yaw difference, so a target 30 degrees to the
                    // right yields -30.
                    turnAmount = 0f - yawDelta;
                    // Aim IK weight eases toward (180 - angle) / 180. For example, a target 90
                    // degrees off gives a weight of 0.5, and one straight ahead gives 1.
                    MyAimIK.solver.IKPositionWeight = Mathf.Lerp(
                        MyAimIK.solver.IKPositionWeight,
                        Mathf.Clamp01((180f - angleToTarget) / 180f),
                        Mathf.Clamp01(Time.deltaTime * 2f));
                    MyAimIK.solver.target = closestPawn.transform;
                    MyAnim.SetFloat("Forward", forwardAmount);
                    MyAnim.SetFloat("Turning", turnAmount);
                    MyAnim.SetBool("StartedUp", HasStartupBeenHandled);
                    TargetPawnBaseID = closestPawn.CombatTargetID;
                }
                else
                {
                    MyAnim.SetFloat("Forward", 0f);
                    MyAnim.SetFloat("Turning", 0f);
                    MyAnim.SetBool("StartedUp", HasStartupBeenHandled);
                    TargetPawnBaseID = -1;
                }
                // Zero velocity is passed, so any movement comes from elsewhere, such as the
                // animation; SimpleMove still applies gravity.
                MyCharacterController.SimpleMove(Vector3.zero);
                return;
            }
            // Non-owner path: follows the networked TargetPos and TargetRot and aims at the synced
            // target id, if one is set.
            PLPawnBase targetPawnBase = PLServer.GetPawnBaseWithID(TargetPawnBaseID);
            Vector3 lookDir = (TargetPos - base.transform.position).normalized;
            float sqrDistToTargetPos = Vector3.SqrMagnitude(
                base.transform.position - TargetPos);
            float flatSqrDistToTargetPos = Vector3.SqrMagnitude(
                Vector3.ProjectOnPlane(base.transform.position - TargetPos, Vector3.up));
            if (targetPawnBase != null)
            {
                lookDir = (targetPawnBase.transform.position - base.transform.position).normalized;
            }
            else
            {
                lookDir = (TargetRot * Vector3.forward).normalized;
            }
            if (targetPawnBase != null)
            {
                Vector3 flatDirToTarget = Vector3.ProjectOnPlane(
                    targetPawnBase.transform.position - base.transform.position, Vector3.up).normalized;
                // With a known target, the IK weight eases toward how closely the body faces the
                // flattened direction to it.
                MyAimIK.solver.IKPositionWeight = Mathf.Lerp(
                    MyAimIK.solver.IKPositionWeight,
                    Vector3.Dot(base.transform.forward, flatDirToTarget),
                    Mathf.Clamp01(Time.deltaTime));
                MyAimIK.solver.target = targetPawnBase.transform;
            }
            else
            {
                MyAimIK.solver.IKPositionWeight = Mathf.Lerp(
                    MyAimIK.solver.IKPositionWeight, 0f, Mathf.Clamp01(Time.deltaTime));
                // With no target, a rotation more than 60 degrees from the received one snaps
                // straight to it.
                if (Quaternion.Angle(base.transform.rotation, TargetRot) > 60f)
                {
                    base.transform.rotation = TargetRot;
                }
            }
            float facingDot = Vector3.Dot(base.transform.forward, lookDir);
            // A position more than 5 units (squared 25) from the received one is teleported to it.
            if (sqrDistToTargetPos > 25f)
            {
                base.transform.position = TargetPos;
                sqrDistToTargetPos = 0f;
            }
            float forward = 0f;
            float rotate = 0f;
            Quaternion desiredRot = Quaternion.LookRotation(lookDir);
            float myYaw = base.transform.rotation.eulerAngles.y;
            float desiredYaw = desiredRot.eulerAngles.y;
            float yawOffset = Mathf.DeltaAngle(myYaw, desiredYaw);
            // Walks forward at 5 only when more than about 1.41 units away horizontally (squared
            // 2) and within 5 degrees of the look direction. Otherwise it only turns.
            if (flatSqrDistToTargetPos > 2f)
            {
                if (Mathf.Abs(yawOffset) < 5f)
                {
                    forward = 5f;
                }
                else
                {
                    rotate = 0f - yawOffset;
                }
            }
            else
            {
                rotate = 0f - yawOffset;
            }
            MyAnim.SetFloat("Forward", forward);
            MyAnim.SetFloat("Turning", rotate);
            MyAnim.SetFloat("WalkSpeed", 1.1f);
            MyAnim.SetFloat("RotateSpeed", 1.1f);
            MyAnim.SetBool("StartedUp", HasStartupBeenHandled);
            MyCharacterController.SimpleMove(Vector3.zero);
        }
    }

    protected override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        base.OnPhotonSerializeView(stream, info);
        // Writes and reads must stay in the same order: TargetPawnBaseID first, then
        // HasStartupBeenHandled.
        if (stream.isWriting)
        {
            stream.SendNext(TargetPawnBaseID);
            stream.SendNext(HasStartupBeenHandled);
            return;
        }
        TargetPawnBaseID = (int)stream.ReceiveNext();
        HasStartupBeenHandled = (bool)stream.ReceiveNext();
    }
}
