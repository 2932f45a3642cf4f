/*
 * Acid-firing variant of the flamelance turret. The constructor replaces the name, description,
 * subtype, price and damage type. The two overrides swap in its damage label and prefab path;
 * firing behaviour is left to the base class.
 */
using UnityEngine;

public class PLBioHazardTurret : PLFlamelanceTurret
{
    /// <summary>
    /// Turret subtype 15: the flamelance's stream with an acid (biohazard) payload.
    /// </summary>
    public PLBioHazardTurret(int inLevel = 0, int inSubTypeData = 0) : base(inLevel, inSubTypeData)
    {
        this.Name = "BioHazard Turret";
        this.Desc = "Sprays a stream of acid at close range. Overheats when fired too long.";
        base.SubType = 15;
        this.m_MarketPrice = 6000;
        this.MyDamageType = EDamageType.E_BIOHAZARD;
    }

    protected override string GetDamageTypeString()
    {
        return "PHYSICAL (ACID)";
    }

    protected override string GetTurretPrefabPath()
    {
        return "NetworkPrefabs/Component_Prefabs/BioHazardTurret";
    }
}
