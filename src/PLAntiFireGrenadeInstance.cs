/*
 * A grenade that fights fires and cools the reactor on the ship of its TLI. Explode applies a
 * one-time burst before calling the base explosion. While the grenade exists, Update keeps
 * reducing fire intensity and reactor temperature every frame and pulses MainLight. On its first
 * contact with a surface, the owning client freezes it in place.
 */
using UnityEngine;

public class PLAntiFireGrenadeInstance : PLGrenadeInstance
{
    public Light MainLight;
    
    private float LightAlpha;
    
    private bool LightGoingUp;
    
    private float m_FirefightingEffect_Radius;
    
    private float m_FirefightingEffect_Strength;

    protected override void Start()
    {
        base.Start();
        // The grenade lasts 12 seconds; this also sets how fast the light pulse speeds up.
        this.MaxLifetime = 12f;
        // Strength scales every fire and reactor reduction in this class.
        this.m_FirefightingEffect_Strength = 1f;
    }

    [PunRPC]
    public override void Explode()
    {
        PLMusic.PostEvent("play_sx_player_item_firekillergrenade_explode", base.gameObject);
        if (this.MyTLI != null && this.MyTLI.MyShipInfo != null)
        {
            // The fires are copied into an array, so the loop runs over a fixed snapshot.
            PLFire[] array = new PLFire[this.MyTLI.MyShipInfo.AllFires.Values.Count];
            this.MyTLI.MyShipInfo.AllFires.Values.CopyTo(array, 0);
            foreach (PLFire plfire in array)
            {
                float sqrMagnitude= (plfire.transform.position - base.transform.position).sqrMagnitude;
                // The squared thresholds 18 and 64 mean about 4.24 and 8 units: fires inside lose
                // 2 intensity, and fires between lose 0.75.
                if (sqrMagnitude < 18f)
                {
                    plfire.Intensity -= this.m_FirefightingEffect_Strength * 2f;
                }
                else if (sqrMagnitude < 64f)
                {
                    plfire.Intensity -= this.m_FirefightingEffect_Strength * 0.75f;
                }
            }
            if (this.MyTLI.MyShipInfo.ReactorInstance != null)
            {
                float sqrMagnitude2 = (this.MyTLI.MyShipInfo.ReactorInstance.transform.position - base.transform.position).sqrMagnitude;
                // The reactor is cooled only within the inner 4.24-unit radius.
                if (sqrMagnitude2 < 18f)
                {
                    this.MyTLI.MyShipInfo.MyStats.ReactorTempCurrent -= 300f * this.m_FirefightingEffect_Strength;
                }
            }
        }
        base.Explode();
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);
        // Contacts with colliders on layers 13 or 14 neither stick the grenade nor start the
        // ambient sound.
        if (collision.collider.gameObject.layer != 13 && collision.collider.gameObject.layer != 14)
        {
            // Only the owning client sticks it, once, turning it kinematic and facing along the
            // contact normal.
            if (!this.m_IsStuck && this._photonView != null && this._photonView.isMine)
            {
                this.m_IsStuck = true;
                this._rigidbody.isKinematic = true;
                this._rigidbody.velocity = Vector3.zero;
                this._rigidbody.rotation = Quaternion.LookRotation(collision.contacts[0].normal);
            }
            PLMusic.PostEvent("play_sx_player_item_firekillergrenade_ambient", base.gameObject);
        }
    }

    protected override void Update()
    {
        base.Update();
        // The pulse rate grows with age: at 6 of 12 seconds num is 0.5, so alpha moves 6 per
        // second.
        float num = Mathf.Clamp01(this.Lifetime / this.MaxLifetime);
        // Alpha bounces between 0 and 1 by flipping direction at each end.
        if (this.LightAlpha >= 1f)
        {
            this.LightGoingUp = false;
        }
        else if (this.LightAlpha <= 0f)
        {
            this.LightGoingUp = true;
        }
        if (this.LightGoingUp)
        {
            this.LightAlpha += Time.deltaTime * 12f * Mathf.Clamp01(num);
        }
        else
        {
            this.LightAlpha -= Time.deltaTime * 12f * Mathf.Clamp01(num);
        }
        // Light intensity stays between 0 and 8.
        this.MainLight.intensity = Mathf.Clamp01(this.LightAlpha) * 8f;
        if (this.MyTLI != null && this.MyTLI.MyShipInfo != null)
        {
            PLFire[] array = new PLFire[this.MyTLI.MyShipInfo.AllFires.Values.Count];
            this.MyTLI.MyShipInfo.AllFires.Values.CopyTo(array, 0);
            foreach (PLFire plfire in array)
            {
                float sqrMagnitude = (plfire.transform.position - base.transform.position).sqrMagnitude;
                if (sqrMagnitude < 18f)
                {
                    // The continuous effect removes 0.16 intensity per second near the grenade and
                    // 0.08 in the outer ring.
                    plfire.Intensity -= Time.deltaTime * this.m_FirefightingEffect_Strength * 0.16f;
                }
                else if (sqrMagnitude < 64f)
                {
                    plfire.Intensity -= Time.deltaTime * this.m_FirefightingEffect_Strength * 0.08f;
                }
            }
            if (this.MyTLI.MyShipInfo.ReactorInstance != null)
            {
                float sqrMagnitude2 = (this.MyTLI.MyShipInfo.ReactorInstance.transform.position - base.transform.position).sqrMagnitude;
                if (sqrMagnitude2 < 18f)
                {
                    // Within 4.24 units the reactor loses 30 temperature per second.
                    this.MyTLI.MyShipInfo.MyStats.ReactorTempCurrent -= Time.deltaTime * 30f * this.m_FirefightingEffect_Strength;
                }
            }
        }
    }
}
