/*
 * A missile that sets its speed, turning, lifetime and hit rules in Start and plays its launch and
 * flight sounds. Update latches LockedOn once the player ship's exterior comes within LockOnRange.
 * From then on, TrackingEnabled returns false.
 */
using UnityEngine;

public class PLAncientMissle : PLMissle
{ 
    /// <summary>
    /// Set only in Update and never reset to false.
    /// </summary>
    private bool LockedOn;
    protected override void Start()
    {
        base.Start();
        this.Speed = 560f;
        this.AccelerationFactor = 0.2f;
        this.TurnFactor = 0.25f;
        this.MaxLifetime = 90f;
        this.CanHitOwner = true;
        this.ShouldLeadTargetShip = true;
        this.LaserCanCauseExplosion = true;
        PLMusic.PostEvent("play_sx_ship_generic_external_weapon_rocket_shoot", base.gameObject);
        PLMusic.PostEvent("play_sx_ship_generic_external_weapon_rocket_projectile", base.gameObject);
    }

    public override void Update()
    {
        base.Update();
        if (PLEncounterManager.Instance.PlayerShip != null && !this.LockedOn)
        {
            float sqrMagnitude = (PLEncounterManager.Instance.PlayerShip.Exterior.transform.position - base.transform.position).sqrMagnitude;
            if (sqrMagnitude < this.LockOnRange * this.LockOnRange)
            {
                this.LockedOn = true;
            }
        }
    }

    /// <summary>
    /// Tracking stays on only until LockedOn is set.
    /// </summary>
    protected override bool TrackingEnabled()
    {
        return !this.LockedOn;
    }

    protected override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        base.OnPhotonSerializeView(stream, info);
    }
}
