/*
 * A small grenade with a pulsing light and an ambient sound; its explosion is handled as a network
 * RPC. Only the master client computes damage. It hurts live combat targets in the same TLI as the
 * grenade, and damages repairable systems on that TLI's ship, within DamageRadius. Every client
 * then plays the explosion sound and runs the base explosion.
 */
using UnityEngine;

public class PLMiniGrenadeInstance : PLGrenadeInstance
{
    public global::UnityEngine.Light MainLight;
    private float LightAlpha = 0.0f;
    private bool LightGoingUp = true;
    public float DamageRadius = 7f;
    public float DamageMax = 40f;
    
    protected override void Start()
    {
        base.Start();
        PLMusic.PostEvent("play_sx_player_item_minigrenade_ambient", this.gameObject);
        // The grenade expires after 10 seconds of lifetime.
        this.m_UpdateTimingFactor = 1.5f;
        this.MaxLifetime = 10f;
    }

    [PunRPC]
    public override void Explode()
    {
        PLMusic.PostEvent("play_sx_player_item_minigrenade_explode", this.gameObject);
        if (PhotonNetwork.isMasterClient)
        {
            // Damage is credited to the player who owns the grenade's photon view. If no such
            // player exists, no damage is dealt at all.
            PLPlayer playerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(this.photonView.owner);
            if (playerForPhotonPlayer != null)
            {
                foreach (PLCombatTarget target in PLGameStatic.Instance.AllCombatTargets)
                {
                    // The target's friendliness must differ from whether the owner is on team 0.
                    // An owner on team 0 hits only unfriendly targets, and any other owner hits
                    // only friendly ones.
                    if (!(target == null) && !target.IsDead && (target.GetIsFriendly() != (playerForPhotonPlayer.TeamID == 0) && target.MyCurrentTLI == this.MyTLI))
                    {
                        float sqrMagnitude = (target.transform.position - this.transform.position).sqrMagnitude;
                        if ((double) sqrMagnitude < this.DamageRadius * (double) this.DamageRadius)
                        {
                            float distance = Mathf.Sqrt(sqrMagnitude);
                            // Proximity runs from 1 at the centre to 0 at the radius. With a
                            // 7-unit radius, 1.4 units gives 0.8, which deals the full 40. 3.5
                            // units gives 0.5, which deals 20. 6 units gives 0.14, which deals
                            // nothing, because 0.25 and below is ignored.
                            float proximity = 1f - Mathf.Clamp01(distance / this.DamageRadius);
                            int invokingCombatTargetId = -1;
                            if (playerForPhotonPlayer.GetPawn() != null)
                                invokingCombatTargetId = playerForPhotonPlayer.GetPawn().CombatTargetID;
                            if ((double) proximity > 0.75)
                                target.TakeDamage(this.DamageMax, true, invokingCombatTargetId);
                            else if ((double) proximity > 0.25)
                                target.TakeDamage(proximity * this.DamageMax, true, invokingCombatTargetId);
                        }
                    }
                }
                if (this.MyTLI != null && this.MyTLI.MyShipInfo != null)
                {
                    foreach (PLSystemInstance systemInstance in this.MyTLI.MyShipInfo.RepairableSystemInstances)
                    {
                        if (!(systemInstance == null) && !(systemInstance.MySystem == null))
                        {
                            float sqrMagnitude = (systemInstance.transform.position - this.transform.position).sqrMagnitude;
                            if ((double) sqrMagnitude < this.DamageRadius * (double) this.DamageRadius)
                            {
                                float distance = Mathf.Sqrt(sqrMagnitude);
                                float proximity = 1f - Mathf.Clamp01(distance / this.DamageRadius);
                                // Systems need proximity above 0.4, meaning closer than 4.2 units
                                // with the default radius. They take 5% of the scaled damage, so
                                // at most 2 at the centre.
                                if ((double) proximity > 0.4)
                                {
                                    systemInstance.MySystem.TakeDamage(proximity * this.DamageMax * 0.05f);
                                    // Damage notifications are sent only for human owners on team
                                    // 0.
                                    if (playerForPhotonPlayer.TeamID == 0 && !playerForPhotonPlayer.IsBot)
                                        PLServer.Instance.SendSystemDmgNotification(playerForPhotonPlayer, systemInstance.MySystem.SystemID, this.MyTLI.MyShipInfo);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Runs on every client, including those that skipped the damage pass.
        base.Explode();
    }

    protected override void Update()
    {
        base.Update();
        // Lifetime as a fraction of the 10-second limit, used to speed up the blinking as the
        // grenade ages.
        float lifeFraction = Mathf.Clamp01(this.Lifetime / this.MaxLifetime);
        if (this.LightAlpha >= 1.0)
            this.LightGoingUp = false;
        else if (this.LightAlpha <= 0.0)
            this.LightGoingUp = true;
        // The alpha bounces between 0 and 1 at a rate of 12 times the life fraction per second. At
        // birth it barely changes; at 10 seconds it swings fully in about 1/12 s. It can overshoot
        // past 0 or 1 by one frame before reversing.
        if (this.LightGoingUp)
            this.LightAlpha += Time.deltaTime * 12f * Mathf.Clamp01(lifeFraction);
        else
            this.LightAlpha -= Time.deltaTime * 12f * Mathf.Clamp01(lifeFraction);
        // The light's intensity follows the clamped alpha, from 0 up to 8.
        this.MainLight.intensity = Mathf.Clamp01(this.LightAlpha) * 8f;
    }
}
