/*
 * A stationary turret that, on the master client, keeps a target, fires bolts at it and broadcasts
 * its aim. Update runs on every client for visuals (smoke, flare tint, spotlight, targeting sound,
 * barrel rotation). Target checks and firing run only on the master, which sends barrel rotation
 * and target ID; other clients apply these through NetworkUpdate. The attached targeting component
 * is asked for a new target only when the current one fails the fire checks, so a valid target is
 * kept until it dies, cloaks, leaves range or loses line of sight. Network-spawned turrets wait
 * for their parent pawn and then attach to it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PLGroundTurret : PLCombatTarget
{
    public Transform Barrel;
    public Transform Base;
    public Transform FireLoc;

    public Light Spotlight;

    public Vector3 BarrelOffset_Off;

    public PLPawnBase Target;
    public PLCombatTarget Owner;

    public float TargetLockOnRange;
    public float FireRatePerSecond;
    float LastFireTime;

    float LastNetUpdate;

    public PLGroundTurretTargeting MyTargetingComponent;

    public ParticleSystem[] FlarePSs;
    public ParticleSystem SmokePSs;
    public ProFlare MyProFlare;

    Color DefaultTintColor;

    public int[] FactionsToAttack;
    public bool InvertFactionMask;

    public GameObject BoltPrefab;

    protected override void Start()
    {
        base.Start();
        PLGameStatic.Instance.AllGroundTurrets.Add(this);
        photonView.synchronization = ViewSynchronization.Unreliable;
        DontDestroyOnLoad(this.gameObject);

        if (MyProFlare != null)
        {
            DefaultTintColor = MyProFlare.GlobalTintColor;
        }

        // The location comes from a parent TLI, or else from the current game's TLI. A parent ship
        // connection overrides both with its ship's TLI.
        PLTeleportationLocationInstance parentTLI = GetComponentInParent<PLTeleportationLocationInstance>();
        if (PLNetworkManager.Instance.CurrentGame != null && parentTLI == null)
        {
            parentTLI = PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>();
        }
        MyCurrentTLI = parentTLI;

        PLShipConnection parentShipConnection = GetComponentInParent<PLShipConnection>();
        if (parentShipConnection == null)
        {
            CurrentShip = null;
        }
        else
        {
            CurrentShip = parentShipConnection.MyShip;
            MyCurrentTLI = parentShipConnection.MyShip.MyTLI;
        }
    }

    void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        if (photonView.instantiationData != null && photonView.instantiationData.Length > 0)
        {
            // Element 0 is the pawn base ID to attach to and element 1 the attach ID passed to
            // OnTurretAttach.
            StartCoroutine(SafeInit((int)photonView.instantiationData[0], (int)photonView.instantiationData[1]));
        }
    }

    IEnumerator SafeInit(int pawnBaseID, int attachID)
    {
        PLPawnBase pawnBase = null;
        int loops = 0;
        // Polls up to 50 times with a 0.25s wait after each miss, giving up silently after about
        // 12.5s if the pawn never appears.
        while (pawnBase == null && loops < 50)
        {
            pawnBase = PLServer.GetPawnBaseWithID(pawnBaseID);
            loops++;

            if (pawnBase == null)
            {
                yield return new WaitForSeconds(0.25f);
            }
        }

        if (pawnBase != null)
        {
            pawnBase.OnTurretAttach(this, attachID);
        }
    }

    protected override void OnDeath()
    {        
        Destroy(gameObject);
    }

    protected override void OnSuccessfulBoltDamage(float inDmg, int pawnBaseID)
    {
        // Forwards the ID to the targeting strategy; the faction guardian strategy stores it and
        // treats that pawn as hostile from then on.
        base.OnSuccessfulBoltDamage(inDmg, pawnBaseID);

        if (MyTargetingComponent != null)
        {
            MyTargetingComponent.OnSuccessfulBoltDamage(pawnBaseID);
        }
    }

    public void FireShot(int boltID, Vector3 aimAtPoint)
    {
        LastFireTime = Time.time;
        GameObject shotObj = GameObject.Instantiate(BoltPrefab);
        PLBolt bolt = shotObj.GetComponent<PLBolt>();
        // Each bolt does 40 damage and is credited to Owner when one is set, otherwise to this
        // turret.
        bolt.DamageDone = 40;
        bolt.Setup(FireLoc.position, aimAtPoint, Vector3.up, Vector3.zero,
                   null, (Owner != null ? Owner : this), boltID, null);

        Transform[] children = shotObj.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            // Layer 10 is used only when a location is known and it has no ship info; a null
            // location or a ship location gives layer 11.
            if (MyCurrentTLI != null && MyCurrentTLI.MyShipInfo == null)
            {
                child.gameObject.layer = 10;
            }
            else
            {
                child.gameObject.layer = 11;
            }
        }

        PLMusic.PostEvent("play_player_item_blaster_shoot", this.gameObject);

        foreach (ParticleSystem ps in FlarePSs)
        {
            ps.Emit(10);
        }
    }
    protected override void Update()
    {
        base.Update();

        if (MyTargetingComponent == null)
        {
            MyTargetingComponent = GetComponent<PLGroundTurretTargeting>();
        }

        if (SmokePSs != null)
        {
            // Smoke emits for 1s after each shot, and the flare tint doubles for 0.05s.
            SmokePSs.enableEmission = Time.time - LastFireTime < 1f;
        }

        if (MyProFlare != null)
        {
            if (Time.time - LastFireTime < 0.05f)
            {
                MyProFlare.GlobalTintColor = DefaultTintColor * 2;
            }
            else
            {
                MyProFlare.GlobalTintColor = DefaultTintColor;
            }
        }

        if (Target != null)
        {
            Spotlight.enabled = true;
            // MyProFlare is optional here, as in the tint block above.
            if (MyProFlare != null)
                MyProFlare.enabled = true;
            // PlayTargetSFX resets when the target is lost, so the targeting sound plays once per
            // acquisition.
            if (!PlayTargetSFX)
            {
                PLMusic.PostEvent("play_npc_groundturret_targetting", this.gameObject);
                PlayTargetSFX = true;
            }
        }
        else
        {
            Spotlight.enabled = false;
            if (MyProFlare != null)
                MyProFlare.enabled = false;
            PlayTargetSFX = false;
        }

        if (PhotonNetwork.isMasterClient)
        {
            // Sends every 0.4s, with -1 as the target ID when there is none.
            if (Time.time - LastNetUpdate > 0.4f)
            {
                LastNetUpdate = Time.time;

                PLServer.Instance.SendUnreliableGroundTurretUpdateToOthers(CombatTargetID, Barrel.rotation, (Target != null ? Target.CombatTargetID : -1));
            }

            if (Target != null &&
                !Target.PreviewPawn &&
                !Target.IsDead &&
                !Target.Cloaked &&
                HadRecentLOSSuccessToTarget(Target) &&
                Vector3.SqrMagnitude(Target.transform.position - this.transform.position) < (TargetLockOnRange * TargetLockOnRange))
            {
                // Shot spacing is the reciprocal of the fire rate; at 2 shots per second, shots
                // are at least 0.5s apart.
                if (Time.time - LastFireTime > (1f / FireRatePerSecond))
                {

                    float temp = Vector3.Dot((Target.transform.position - FireLoc.position).normalized, FireLoc.forward);
                    // A dot product above 0.9 means the target is within about 25.8 degrees of the
                    // barrel's forward axis, so the turret only fires once it has mostly turned
                    // toward the target.
                    if (temp > 0.9f)
                    {
                        LastFireTime = Time.time;

                        // Spreads the shot by a random direction scaled by up to 0.03 before
                        // normalising.
                        float jitter = UnityEngine.Random.Range(0.001f, 0.03f);
                        Vector3 randPoint = UnityEngine.Random.onUnitSphere;
                        Ray ray = new Ray(FireLoc.position, (FireLoc.forward + (randPoint * jitter)).normalized);
                        RaycastHit hit = new RaycastHit();
                        Vector3 aimAtPoint = new Vector3();
                        Vector3 aimAtNormal = new Vector3();
                        Collider hitCollider = null;
                        if (Physics.Raycast(ray, out hit, 5000f, 2 | GetCurrentRaycastCollisionMask() | 32768))
                        {
                            aimAtPoint = hit.point;
                            aimAtNormal = hit.normal;
                            hitCollider = hit.collider;
                        }
                        else
                        {
                            aimAtPoint = ray.origin + (ray.direction * 100f);
                            aimAtNormal = -ray.direction;
                        }


                        // A shot is only fired and sent to others when the ray hit a collider. The
                        // bolt ID comes from the shared counter, so the local bolt and the remote
                        // copies share one ID.
                        if (hitCollider != null)
                        {
                            int boltID = BoltIDCounter++;

                            FireShot(boltID, aimAtPoint);
                            // The last argument is true when the fire rate is below 4 per second.
                            PLServer.Instance.SendConfigurableGroundTurretFire(CombatTargetID, boltID, aimAtPoint, FireRatePerSecond < 4f);
                        }
                    }
                }
            }
            else
            {
                if (MyTargetingComponent != null)
                {
                   // Reached whenever the current target is missing or fails any check; the
                   // strategy may replace it or clear it to null.
                   MyTargetingComponent.UpdateTurretTargeting(this);
                }
            }
        }

        if (Target != null)
        {
            // With a target, the barrel turns at a clamped rate of deltaTime times 5 (about 0.083
            // of the remaining angle per frame at 60 fps). With none, it drifts back to
            // BarrelOffset_Off five times slower.
            Barrel.rotation = Quaternion.Slerp(Barrel.rotation, Quaternion.LookRotation(Target.transform.position - FireLoc.position), Mathf.Clamp01(Time.deltaTime * 5));
        }
        else
        {
            Barrel.rotation = Quaternion.Slerp(Barrel.rotation, Quaternion.Euler(this.BarrelOffset_Off), Mathf.Clamp01(Time.deltaTime));
        }
    }

    bool PlayTargetSFX;

    public void NetworkUpdate(Quaternion rot, int combatTargetID)
    {
        // Snaps only when more than 10 degrees off, and leaves smaller corrections to the local
        // slerp in Update.
        if (Quaternion.Angle(Barrel.rotation, rot) > 10)
        {
            Barrel.rotation = rot;
        }

        Target = PLServer.GetPawnBaseWithID(combatTargetID);
    }
}
