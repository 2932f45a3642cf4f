/*
 * Guided missile that steers toward a target ship, stays in step across Photon clients, and deals
 * direct and splash damage when it explodes. Each frame Update resolves the owner and target ship
 * IDs to ships, picks a desired direction, eases heading and speed toward it, and writes the
 * rigidbody velocity. The owning client steers by local tracking and streams the IDs and a
 * predicted position through OnPhotonSerializeView. Other clients steer toward that position and
 * scale their speed by their distance from it. Explode sends the direct hit to the master client,
 * applies splash damage only there, then hides the missile and removes it.
 */
using Photon;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PLMissle : PLProjectile
{
    public float DmgRadius;
    public float MaxDamage;
    public float TurnFactor;
    /// <summary>
    /// -1 means no target. Any other value is resolved to TargetShip by UpdateOwnerAndTargetShips,
    /// which retries every frame until the ship is found.
    /// </summary>
    public int TargetShipID = -1;
    public PLShipInfoBase TargetShip;
    public PLShipInfoBase OwnerShip;
    private Vector3 LerpedHeading;
    protected float LerpedSpeed;
    public ParticleSystem SmokeSys;
    protected ParticleSystem.EmissionModule SmokeSys_Emm;
    /// <summary>
    /// On the owner this is its own rigidbody position each frame. On other clients it is the last
    /// received value, which the owner sends one second ahead. Vector3.zero means nothing has been
    /// received yet, and it turns off the remote steering and speed corrections.
    /// </summary>
    protected Vector3 m_SyncedWorldPosition = Vector3.zero;
    private float LastWorldPosSyncTime;
    public float AccelerationFactor = 1f;
    protected bool ShouldLerpSpeed = true;
    protected bool CanHitOwner;
    protected bool ShouldLeadTargetShip = true;
    public bool ExplodeWhenWithinExplodeRanage;
    public float ExplodeRange = 20f;
    /// <summary>
    /// Set once the missile is within about 87% of ExplodeRange of the target. After that it turns
    /// at 30% of its normal rate and explodes as soon as it is farther away than ExplodeRange.
    /// </summary>
    private bool GotWithinExplodeRange;
    public GameObject[] VisibleObjects;
    /// <summary>
    /// Makes Explode run at most once per client.
    /// </summary>
    private bool IsDestroyed;
    public float TrackingDelay;
    private Renderer MyRenderer;
    private Collider MyCollider;
    public void SetLerpedHeading(Vector3 inHeading)
    {
        this.LerpedHeading = inHeading;
    }
    public void SetLerpedSpeed(float inSpeed)
    {
        this.LerpedSpeed = inSpeed;
    }
    protected override void Start()
    {
        base.Start();
        this.LerpedHeading = base.transform.forward;
        this.MyRenderer = base.GetComponent<Renderer>();
        this.MyCollider = base.GetComponent<Collider>();
        if (this.SmokeSys != null)
        {
            this.SmokeSys_Emm = this.SmokeSys.emission;
        }
    }
    /// <summary>
    /// IDs are resolved lazily and retried every frame, because they can arrive through the stream
    /// before the encounter manager knows the ship. The owner setup runs once, on the frame the
    /// owner ship is first found.
    /// </summary>
    protected void UpdateOwnerAndTargetShips()
    {
        if (this.TargetShipID != -1 && this.TargetShip == null)
        {
            this.TargetShip = PLEncounterManager.Instance.GetShipFromID(this.TargetShipID);
        }
        if (this.OwnerShipID != -1 && this.OwnerShip == null)
        {
            this.OwnerShip = PLEncounterManager.Instance.GetShipFromID(this.OwnerShipID);
            if (this.OwnerShip != null)
            {
                // The missile's collider is enabled at the same point the collision with the owner
                // is excluded.
                base.GetComponent<Collider>().enabled = true;
                if (!this.CanHitOwner)
                {
                    Physics.IgnoreCollision(this.OwnerShip.Exterior.GetComponent<Collider>(), this.MyCollider);
                }
                this.OnOwnerShipValid();
            }
        }
    }
    public override void Update()
    {
        base.Update();
        this.UpdateOwnerAndTargetShips();
        // Re-registers every frame, so the missile returns to the server's active list if it was
        // taken out of it.
        if (!PLServer.Instance.m_ActiveProjectiles.Contains(this))
        {
            PLServer.Instance.m_ActiveProjectiles.Add(this);
        }
        Vector3 vector = base.transform.forward;
        Vector3 vector2 = Vector3.zero;
        if (this.TargetShip != null)
        {
            if (this.ShouldLeadTargetShip && this.TargetShip.ExteriorRigidbody != null)
            {
                // Lead pursuit. With the target 100 units away and LerpedSpeed 50, d2 is 2 s. A
                // target velocity of (10,0,0) moves the aim point 20 units ahead, and the
                // missile's own travel over those 2 s is subtracted before normalizing.
                float d = (this.TargetShip.GetCurrentSensorPosition() - base.transform.position).magnitude;
                float d2 = d / this.LerpedSpeed;
                Vector3 a = this.TargetShip.GetCurrentSensorPosition() + this.TargetShip.ExteriorRigidbody.velocity * d2;
                Vector3 a2 = base.GetComponent<Rigidbody>().velocity * d2;
                vector2 = (a - (base.transform.position + a2)).normalized;
            }
            else
            {
                vector2 = (this.TargetShip.Exterior.transform.position - base.transform.position).normalized;
            }
            if (this.ExplodeWhenWithinExplodeRanage)
            {
                if (!this.GotWithinExplodeRange)
                {
                    // With ExplodeRange 20 the missile arms inside a squared distance of 300
                    // (about 17.3 units) and explodes once the distance goes past 20, that is,
                    // while it moves away after its closest pass.
                    if ((this.TargetShip.GetCurrentSensorPosition() - base.transform.position).sqrMagnitude < this.ExplodeRange * this.ExplodeRange * 0.75f)
                    {
                        this.GotWithinExplodeRange = true;
                    }
                }
                else if ((this.TargetShip.GetCurrentSensorPosition() - base.transform.position).sqrMagnitude > this.ExplodeRange * this.ExplodeRange)
                {
                    this.Explode(null, base.transform.position, base.transform.forward);
                    return;
                }
            }
        }
        // Direction toward the synced position, used only by non-owners. Before any sync it
        // normalizes the zero vector, which gives zero.
        Vector3 vector3 = (this.m_SyncedWorldPosition - base.transform.position).normalized;
        if (base.photonView != null)
        {
            if (base.photonView.isMine)
            {
                this.m_SyncedWorldPosition = base.GetComponent<Rigidbody>().position;
                if (vector2 != Vector3.zero && this.TrackingEnabled())
                {
                    vector = vector2;
                }
            }
            else if (this.m_SyncedWorldPosition != Vector3.zero)
            {
                // Over the first second after each packet, the heading blends from pointing at the
                // owner's predicted position to pointing at the target. For example, 0.25 s after
                // a packet it is a quarter of the way. With no target, vector2 is zero, so the
                // blend shrinks toward zero.
                vector = Vector3.Lerp(vector3, vector2, Mathf.Clamp01(Time.time - this.LastWorldPosSyncTime));
            }
        }
        else if (vector2 != Vector3.zero && this.TrackingEnabled())
        {
            vector = vector2;
        }
        // Before Lifetime passes TrackingDelay the heading keeps its launch value. Afterwards,
        // with TurnFactor 5 at 60 fps, each frame moves about 8% of the way toward the desired
        // direction.
        if (this.Lifetime > this.TrackingDelay)
        {
            if (this.GotWithinExplodeRange)
            {
                this.LerpedHeading = Vector3.Lerp(this.LerpedHeading, vector, Mathf.Clamp01(Time.deltaTime * this.TurnFactor * 0.3f));
            }
            else
            {
                this.LerpedHeading = Vector3.Lerp(this.LerpedHeading, vector, Mathf.Clamp01(Time.deltaTime * this.TurnFactor));
            }
        }
        if (this.ShouldLerpSpeed)
        {
            // Eases speed toward Speed times the modifier at a rate of AccelerationFactor per
            // second. Without easing the speed jumps straight to that value.
            this.LerpedSpeed = Mathf.Lerp(this.LerpedSpeed, this.Speed * this.SpeedModifier(), Mathf.Clamp01(Time.deltaTime * this.AccelerationFactor));
        }
        else
        {
            this.LerpedSpeed = this.Speed * this.SpeedModifier();
        }
        // LerpedHeading is not renormalized, and a lerp between unit vectors is shorter than 1
        // mid-turn, so the actual speed dips below LerpedSpeed during sharp turns.
        this.MyRigidbody.velocity = this.LerpedHeading * this.LerpedSpeed;
        base.transform.rotation = PLGlobal.SafeLookRotation(this.LerpedHeading);
    }
    /// <summary>
    /// On non-owners the speed follows the squared distance from the synced position. At 0 units it
    /// gives 0.5, at 5 units 0.5 + 0.25 = 0.75, and from about 7.75 units it caps at 1.1. Owners
    /// and offline missiles return 1.
    /// </summary>
    protected virtual float SpeedModifier()
    {
        if (base.photonView != null && !base.photonView.isMine && this.m_SyncedWorldPosition != Vector3.zero)
        {
            float num = (base.transform.position - this.m_SyncedWorldPosition).sqrMagnitude;
            return 0.5f + Mathf.Clamp(num * 0.01f, 0f, 0.6f);
        }
        return 1f;
    }
    protected virtual bool TrackingEnabled()
    {
        return true;
    }
    protected virtual void OnOwnerShipValid()
    {
    }
    /// <summary>
    /// Other clients receive the OnDestroyed RPC and call this again, and their own RPC reaches the
    /// first client too. The IsDestroyed guard turns these repeat calls into no-ops.
    /// </summary>
    public override void Explode(PLSpaceTarget target, Vector3 pos, Vector3 norm)
    {
        if (!this.IsDestroyed)
        {
            this.IsDestroyed = true;
            int targetShipSystemID = this.TargetShipSystemID;
            if (target != null)
            {
                // The master client applies direct-hit damage. The array order has to match the
                // parameters of the ServerTakeDamageProjectile RPC.
                PLServer.Instance.photonView.RPC("ServerTakeDamageProjectile", PhotonTargets.MasterClient, new object[]
                {
                    target.SpaceTargetID,
                    this.Damage,
                    false,
                    this.ProjID,
                    (int)this.MyDamageType,
                    targetShipSystemID,
                    this.OwnerShipID,
                    this.TurretID
                });
                PLShipInfoBase plshipInfoBase = target as PLShipInfoBase;
                if (plshipInfoBase != null)
                {
                    PLGlobal.Instance.CreateShieldEffectLight(pos, plshipInfoBase.ExteriorTransformCached, 0.5f, plshipInfoBase);
                }
            }
            // The loop runs over a snapshot of AllShips, so it is unaffected if the dictionary
            // changes while damage is applied.
            List<PLShipInfoBase> list = new List<PLShipInfoBase>();
            list.AddRange(PLEncounterManager.Instance.AllShips.Values);
            foreach (PLShipInfoBase plshipInfoBase2 in list)
            {
                if (plshipInfoBase2 != null && plshipInfoBase2.Exterior != null)
                {
                    if (plshipInfoBase2.ExteriorRigidbody != null)
                    {
                        // Every ship with a rigidbody is pushed, whatever its distance, with a
                        // force of MaxDamage times 20 and a radius of 2000.
                        plshipInfoBase2.ExteriorRigidbody.AddExplosionForce(this.MaxDamage * 20f, pos, 2000f);
                    }
                    float d = (plshipInfoBase2.ExteriorTransformCached.position - pos).magnitude;
                    // Quadratic falloff. With DmgRadius 50 and MaxDamage 100, a ship 25 units away
                    // gets num 0.5 and 25 damage, and a ship 50 or more units away gets none.
                    float num = 1f - Mathf.Clamp01(d / this.DmgRadius);
                    // Only the master client applies splash damage, which keeps it from being
                    // counted once per client. Amounts of 1 or less are skipped.
                    if (PhotonNetwork.isMasterClient && this.MaxDamage * num * num > 1f)
                    {
                        plshipInfoBase2.TakeDamage(this.MaxDamage * num * num, false, EDamageType.E_PHYSICAL, global::UnityEngine.Random.Range(0f, 1f), this.TargetShipSystemID, this.OwnerShip, this.TurretID);
                    }
                }
            }
            this.EmitExplostionParticleSystem(pos, null);
            if (this.MyRenderer != null)
            {
                this.MyRenderer.enabled = false;
            }
            if (this.MyCollider != null)
            {
                this.MyCollider.enabled = false;
            }
            foreach (GameObject gameObject in this.VisibleObjects)
            {
                if (gameObject != null && gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }
            }
            // The owner keeps the hidden object for 3 s and then destroys it over the network.
            // Other clients are told to explode at this position.
            if (base.photonView != null)
            {
                if (base.photonView.isMine)
                {
                    base.StartCoroutine(this.DestroyInTime(3f));
                }
                base.photonView.RPC("OnDestroyed", PhotonTargets.Others, new object[]
                {
                    base.transform.position
                });
                return;
            }
            if (base.photonView == null)
            {
                // Missiles without a PhotonView are removed at once.
                global::UnityEngine.Object.Destroy(base.gameObject);
            }
        }
    }
    [PunRPC]
    private void OnDestroyed(Vector3 inLoc)
    {
        // The target is null, so the receiving client sends no second direct-hit RPC, and its
        // splash pass deals damage only if it is the master client.
        this.Explode(null, inLoc, Vector3.up);
    }
    private IEnumerator DestroyInTime(float inSec)
    {
        yield return new WaitForSeconds(inSec);
        PhotonNetwork.Destroy(base.gameObject);
        yield break;
    }
    /// <summary>
    /// The read order must mirror the write order: ProjID, TargetShipID, OwnerShipID,
    /// TargetShipSystemID, position.
    /// </summary>
    protected virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(this.ProjID);
            stream.SendNext(this.TargetShipID);
            stream.SendNext(this.OwnerShipID);
            stream.SendNext(this.TargetShipSystemID);
            // Sends the position one second ahead along the current velocity, and remote clients
            // steer toward that point.
            stream.SendNext(this.m_SyncedWorldPosition + base.GetComponent<Rigidbody>().velocity);
            return;
        }
        // If a cast fails, the fields read before it keep their new values and the rest, including
        // LastWorldPosSyncTime, stay unchanged.
        try
        {
            this.ProjID = (int)stream.ReceiveNext();
            this.TargetShipID = (int)stream.ReceiveNext();
            this.OwnerShipID = (int)stream.ReceiveNext();
            this.TargetShipSystemID = (int)stream.ReceiveNext();
            this.m_SyncedWorldPosition = (Vector3)stream.ReceiveNext();
            this.LastWorldPosSyncTime = Time.time;
        }
        catch (InvalidCastException)
        {
        }
    }
}
