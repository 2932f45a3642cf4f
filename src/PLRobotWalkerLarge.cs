/*
 * Stronger walker with the same behaviour, doubled health, more armor, a longer corpse time and a
 * higher label.
 */
using UnityEngine;

public class PLRobotWalkerLarge : PLRobotWalker
{
    protected override void Start()
    {
        base.Start();
        MaxHealth = 800f;
        Health = MaxHealth;
        m_Armor = 20f;
        DestroyWhenDead_Seconds = 50f;
        DisplayTextHeight = 5f;
    }

    public override string GetName()
    {
        return "Elite Paladin";
    }
}
