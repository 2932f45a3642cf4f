using UnityEngine;

public class PLBasicTurret : PLTurret
{
    public override void Fire(int inProjID, Vector3 dir)
    {
        base.Fire(inProjID, dir);
        if (this.TurretInstance != null)
        {
            UnityEngine.Animation component = this.TurretInstance.GetComponent<UnityEngine.Animation>();
            // After every shot, every animation state on the turret instance plays at double
            // speed.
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
