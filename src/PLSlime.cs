/*
 * Slow crawler that reuses the spider's chase and melee logic, with its own sounds, a speed of 1
 * and a throttled movement sound.
 */
using UnityEngine;

public class PLSlime : PLSpider
{
    private float LastMovementPlayTime;

    protected override void Start()
    {
        base.Start();
        moveSpeed = 1f;
        PawnType = EPawnType.E_SLIME;
        AttackSFX = "play_sx_creature_lava_slime_attack";
        DeathSFX = "play_sx_creature_lava_slime_death";
    }

    public override string GetName()
    {
        return "Slime";
    }

    protected override void Update()
    {
        base.Update();
        // The movement sound plays at most once per second while last frame's move vector is
        // longer than 0.2.
        if (moveVecLastFrame.magnitude > 0.2f && Time.time - LastMovementPlayTime > 1f)
        {
            LastMovementPlayTime = Time.time;
            PLMusic.PostEvent("play_sx_creature_lava_slime_movement", base.gameObject);
        }
    }

    [PunRPC]
    public override void MeleeAttack()
    {
        base.MeleeAttack();
        // The melee frame is triggered right after the base animation and sound, on each client
        // that receives the RPC.
        OnMeleeAttackFrame();
    }
}
