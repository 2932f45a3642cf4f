/// <summary>
/// Main turret subtype 1: the same charge-and-fire cannon as PLMegaTurret, renamed, priced at
/// 10000, and built from the MegaTurret2 prefab.
/// </summary>
public class PLMegaTurretCU : PLMegaTurret
{
    /// <summary>
    /// Main turret subtype 1.
    /// </summary>
    public PLMegaTurretCU(int inLevel = 0, int inSubTypeData = 0) : base(inLevel, inSubTypeData)
    {
        this.Name = "C.U. Main Turret";
        this.SubType = 1;
        this.m_MarketPrice = 10000;
    }

    protected override string GetTurretPrefabPath()
    {
        return "NetworkPrefabs/Component_Prefabs/MegaTurret2";
    }
}
