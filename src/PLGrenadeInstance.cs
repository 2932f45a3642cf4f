/*
 * A networked grenade that tracks its own age, streams its transform to other clients and explodes
 * once Lifetime passes MaxLifetime. Update does the per-frame work: it picks a send interval,
 * mirrors the stuck flag onto the collider and rigidbody, applies the spawn layer and teleport
 * location from Photon instantiation data once, then checks the fuse. The stuck flag is the only
 * state carried by OnPhotonSerializeView; the owner writes it and every other client reads it.
 * Explode spawns the optional effect on the grenade's layer and destroys the object, and as a
 * PunRPC it can also be called remotely.
 */
using UnityEngine;

public class PLGrenadeInstance : PLMonoBehaviour
{
    public GameObject ExplosionPrefab;

    protected float Lifetime;
    protected float MaxLifetime;
    
    protected float LastTransformInfoSentTime;
    bool initDataCompleted;
    public int LastTransformNetUpdate_ServerMsTime;

    [PunRPC]
    public virtual void Explode()
    {
        if (ExplosionPrefab != null)
        {
            GameObject newExplosion = GameObject.Instantiate(ExplosionPrefab, transform.position, transform.rotation);

            // Keep the pawn layer
            newExplosion.layer = this.gameObject.layer;
            // Iterating a Transform visits direct children only, so deeper descendants of the
            // explosion keep their prefab layer.
            foreach (Transform child in newExplosion.transform)
            {
                child.gameObject.layer = this.gameObject.layer;
            }

        }
        GameObject.Destroy(this.gameObject);
    }

    protected override void Start()
    {
        base.Start();
        m_Collider = GetComponent<Collider>();
    }

    protected override void Update()
    {
        base.Update();
        Lifetime += Time.deltaTime;
        // The send interval grows as the grenade ages: 0.1s for the first 1.5s, 0.2s until 3s,
        // then 0.3s, and 0.5s at any age while stuck.
        float updateTime;
        if (m_IsStuck)
        {
            updateTime = 0.5f;
        }
        else
        {
            if (Lifetime > 3f)
            {
                updateTime = 0.3f;
            }
            else if (Lifetime > 1.5f)
            {
                updateTime = 0.2f;
            }
            else
            {
                updateTime = 0.1f;
            }
        }

        // Remote copies get m_IsStuck from the stream, so these lines keep their collider and
        // physics in step with the owner's.
        if (m_Collider != null)
        {
            m_Collider.enabled = !m_IsStuck;
        }
        if (_rigidbody != null)
        {
            _rigidbody.isKinematic = m_IsStuck;
        }

        if (m_IsStuck)
        {
            _rigidbody.velocity = Vector3.zero;
            _rigidbody.useGravity = false;
        }
        // Only the owning client sends, and the interval is scaled by m_UpdateTimingFactor; at
        // Lifetime 2s with a factor of 1.5, a send goes out every 0.3s.
        if (photonView.isMine && (Time.time - LastTransformInfoSentTime) > (updateTime * m_UpdateTimingFactor))
        {
            LastTransformInfoSentTime = Time.time;
            PLServer.Instance.SendUnreliableGrenadeTransformUpdateToOthers(photonView, _rigidbody);
        }
        // Applied once: element 0 is the layer for the grenade and its direct children, element 1
        // the sub-hub ID used to find MyTLI. Until the data exists, the check repeats every frame.
        if (photonView != null && !initDataCompleted)
        {
            if (photonView.instantiationData != null)
            {

                initDataCompleted = true;
                int layer = (int)photonView.instantiationData[0];
                int subHubID = (int)photonView.instantiationData[1];

                this.gameObject.layer = layer;
                foreach (Transform child in transform)
                {
                    child.gameObject.layer = layer;
                }

                MyTLI = PLTeleportationLocationInstance.GetTLIWIthSubHubID(subHubID);
            }

        }

        // Every instance runs this check on its own timer: each grenade sets its fuse (MaxLifetime)
        // in Start.
        if (Lifetime > MaxLifetime)
        {
            Explode();
        }
    }

    protected bool m_GrenadeGravityEnabled;
    protected bool m_IsStuck;
    protected Collider m_Collider;
    public new PLTeleportationLocationInstance MyTLI;

    protected float m_UpdateTimingFactor;

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // The owner writes the stuck flag; receivers overwrite theirs, which Update then turns
            // into collider and kinematic settings.
            stream.SendNext(m_IsStuck);
        }
        else
        {
            m_IsStuck = (bool)stream.ReceiveNext();
        }
    }

    protected virtual void FixedUpdate()
    {
        // Adds a downward force of 5 each physics step on the owner only, on top of the
        // rigidbody's own gravity, and never while stuck.
        if (m_GrenadeGravityEnabled && photonView.isMine && !m_IsStuck)
        {
            _rigidbody.AddForce(-5 * Vector3.up);
        }
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        // Bounce audio plays only for impacts faster than 3.5; the collider's tag selects the
        // material switch and the speed goes to the impact RTPC.
        if (collision.relativeVelocity.magnitude > 3.5f)
        {
            PLMusic.SetSwitch("material", collision.collider.tag, this.gameObject);
            PLMusic.SetObjectRTPCValue("impact_magnitude", collision.relativeVelocity.magnitude, this.gameObject);
            PLMusic.PostEvent("play_sx_player_item_grenade_bounce", this.gameObject);
        }
    }

}
