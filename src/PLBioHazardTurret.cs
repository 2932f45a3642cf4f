using UnityEngine;

/// <summary>
/// Flamelance turret variant with its own damage label and prefab.
/// </summary>
public class PLBioHazardTurret : PLFlamelanceTurret
{
    protected override string GetDamageTypeString()
    {
        return "PHYSICAL (ACID)";
    }

    protected override string GetTurretPrefabPath()
    {
        return "NetworkPrefabs/Component_Prefabs/BioHazardTurret";
    }
}
