/*
 * A projectile turret whose stats are fixed in its constructor. After each shot passes through the
 * base Fire, every animation state on the spawned turret instance is set to double speed.
 */
using UnityEngine;

public class PLBasicTurret : PLTurret
{
    /// <summary>
    /// Turret subtype 2 (CreateTurretFromHash builds it for 2, 5, 12 and unknown codes). The
    /// sub-type data argument is not used.
    /// </summary>
    public PLBasicTurret(int inLevel = 0, int inSubTypeData = 0)
    {
        this.Name = "Basic Turret";
        this.Desc = "A simple projectile turret.";
        this.m_Damage = 120f;
        base.SubType = 2;
        this.m_MarketPrice = 1500;
        // The power draw is fixed here and does not change with level.
        this.m_MaxPowerUsage_Watts = 3000f;
        this.m_ProjSpeed = 700f;
        this.FireDelay = 2.5f;
        this.TurretRange = 6000f;
        base.Level = inLevel;
    }

    public override void Fire(int inProjID, Vector3 dir)
    {
        base.Fire(inProjID, dir);
        // The animation speed-up is skipped while no turret instance exists.
        if (this.TurretInstance != null)
        {
            UnityEngine.Animation component = this.TurretInstance.GetComponent<UnityEngine.Animation>();
            foreach (AnimationState animationState in component)
            {
                animationState.speed = 2f;
            }
        }
    }

    protected override string GetTurretPrefabPath()
    {
        return "NetworkPrefabs/Component_Prefabs/Turret";
    }
}
