using UnityEngine;

/// <summary>
/// Laser-based keeper variant with its own power draw, prefab and bot/drone-only auto aim.
/// </summary>
public class PLMegaTurret_KeeperBeam : PLLaserTurret
{
    public override void UpdateMaxPowerUsageWatts()
    {
        // Base draw of 21800 W scaled by component level.
        this.MaxPowerUsage_Watts = 21800f * this.LevelMultiplier(0.2f, 1f);
    }

    protected override bool AutoAimTrackingIsEnabled()
    {
        PLPlayer controllingPlayer = PLServer.Instance.GetPlayerFromPlayerID(this.ShipStats.Ship.GetCurrentTurretControllerPlayerID(this.TurretID));
        bool operatedByBot = false;
        if ((Object) controllingPlayer != (Object) null && controllingPlayer.IsBot)
            operatedByBot = true;
        if (!operatedByBot)
            return this.ShipStats.Ship.IsDrone;
        return true;
    }

    protected override string GetTurretPrefabPath()
    {
        return "NetworkPrefabs/Component_Prefabs/MegaTurret3";
    }
}
