/// <summary>
/// Main turret variant that only swaps the prefab.
/// </summary>
public class PLMegaTurretCU : PLMegaTurret
{
    protected override string GetTurretPrefabPath()
    {
        return "NetworkPrefabs/Component_Prefabs/MegaTurret2";
    }
}
