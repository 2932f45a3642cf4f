/// <summary>
/// Missile turret built on the laser turret, differing only in power draw and prefab.
/// </summary>
public class PLMissileTurret : PLLaserTurret
{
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
