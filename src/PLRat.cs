/*
 * Makes a slower PLSpider variant with its own pawn type and death and attack sounds. It plays a
 * walk sound at a jittered interval while moving.
 */
using Photon;
using System;
using UnityEngine;
public class PLRat : PLSpider
{
    protected override void Start()
    {
        base.Start();
        // Set after base.Start, so these override the values the spider base assigns.
        this.moveSpeed = 3f;
        this.PawnType = EPawnType.E_RAT;
        this.DeathSFX = "play_sx_creature_largerat_death";
        this.AttackSFX = "play_sx_creature_largerat_attack1";
    }

    protected override void Update()
    {
        base.Update();
        // The interval is 0.3 seconds and the stored time is jittered by ±0.1, so sounds come 0.2
        // to 0.4 seconds apart while smoothed forward motion exceeds 0.1.
        if (Time.time - this.LastPlayedForwardTime > 0.3f && this.DeltaForwardSmooth.magnitude > 0.1f)
        {
            this.LastPlayedForwardTime = Time.time + UnityEngine.Random.Range(-0.1f, 0.1f);
            PLMusic.PostEvent("play_sx_creature_largerat_walk_idle", base.gameObject);
        }
    }

    public override string GetName()
    {
        return "Large Rat";
    }

    private float LastPlayedForwardTime;
}
