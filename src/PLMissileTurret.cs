/// <summary>
/// Missile turret built on the laser turret, differing only in power draw and prefab.
/// </summary>
public class PLMissileTurret : PLLaserTurret
{
    /// <summary>
    /// Turret subtype 10: a light beam turret that can also lock on and launch the ship's tracker
    /// missiles.
    /// </summary>
    public PLMissileTurret(int inLevel = 0, int inSubTypeData = 0) : base(inLevel, inSubTypeData)
    {
        this.Name = "Missile Turret";
        this.Desc = "A light beam turret that can lock on and launch tracker missiles.";
        this.m_Damage = 5f;
        this.SubType = 10;
        this.m_MarketPrice = 4000;
        this.HasTrackingMissileCapability = true;
    }

    public override void UpdateMaxPowerUsageWatts()
    {
        // Base draw of 3200 W scaled by component level.
        this.MaxPowerUsage_Watts = 3200f * this.LevelMultiplier(0.2f, 1f);
    }

    protected override string GetTurretPrefabPath()
    {
        return "NetworkPrefabs/Component_Prefabs/MissileTurret";
    }
}
