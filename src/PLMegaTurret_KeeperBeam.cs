using UnityEngine;

/// <summary>
/// Laser-based keeper variant with its own power draw, prefab and bot/drone-only auto aim.
/// </summary>
public class PLMegaTurret_KeeperBeam : PLLaserTurret
{
    /// <summary>
    /// Main turret subtype 2: a laser-type main turret with a long, wide beam. Like every main
    /// turret it sits in the main turret slot, on the "Main Turret" power bar (10), and can launch
    /// tracker missiles.
    /// </summary>
    public PLMegaTurret_KeeperBeam(int inLevel = 0, int inSubTypeData = 0) : base(inLevel, inSubTypeData)
    {
        this.ActualSlotType = ESlotType.E_COMP_MAINTURRET;
        this.IsMainTurret = true;
        this.SysInstConduit = 10;
        this.HasTrackingMissileCapability = true;
        this.Name = "Keeper Beam";
        this.Desc = "A massive sustained beam.";
        this.m_Damage = 20f;
        this.SubType = 2;
        this.m_MarketPrice = 15000;
        this.FireDelay = 20f;
        this.TurretRange = 10600f;
        this.BeamActiveTime = 3f;
        this.LaserBaseRadius = 3f;
    }

    public override void UpdateMaxPowerUsageWatts()
    {
        // Base draw of 21800 W scaled by component level.
        this.MaxPowerUsage_Watts = 21800f * this.LevelMultiplier(0.2f, 1f);
    }

    protected override bool AutoAimTrackingIsEnabled()
    {
        PLPlayer controllingPlayer = PLServer.Instance.GetPlayerFromPlayerID(this.ShipStats.Ship.GetCurrentTurretControllerPlayerID(this.TurretID));
        bool operatedByBot = false;
        if (controllingPlayer != null && controllingPlayer.IsBot)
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
