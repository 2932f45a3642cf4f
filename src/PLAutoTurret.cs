using UnityEngine;

public partial class PLAutoTurret : PLTurret
{
    private Quaternion AutoLocalRotation;
    private Vector3 m_TrackingPosition;
    private float m_BaseMaxPower;

    private void UpdateMaxPowerWatts()
    {
        // Recomputed from the base value each tick, so repeated ticks do not compound the level
        // multiplier.
        this.m_MaxPowerUsage_Watts = this.m_BaseMaxPower * this.LevelMultiplier(0.5f, 1f);
    }

    public override void Tick()
    {
        base.Tick();
        // Preview stats skip the power update.
        if (this.ShipStats.isPreview)
        {
            return;
        }
        this.UpdateMaxPowerWatts();
    }

    protected override string GetTurretPrefabPath()
    {
        return "NetworkPrefabs/Component_Prefabs/Turret";
    }

    public override string GetShortDesc()
    {
        return "Автоматическая турель";
    }

    public static PLShipComponent CreateRandom(float inRarity, int inSeed)
    {
        PLRand plrand = new PLRand(inSeed);
        int num = plrand.Next() % 1;
        // Level is random^rarity × 2.7, rounded, giving 0 to 3. Example: 0.5 with rarity 2 gives
        // 0.675, which rounds to 1.
        int lvl = Mathf.RoundToInt(Mathf.Pow((float)plrand.NextDouble(), inRarity) * 2.7f);
        return new PLAutoTurret(lvl, 0);
    }

    /// <summary>
    /// The subtype is not used; only level and subtype data reach the constructor.
    /// </summary>
    public static PLShipComponent CreateAutoTurretFromHash(int inSubType, int inLevel, int inSubTypeData)
    {
        return new PLAutoTurret(inLevel, inSubTypeData);
    }
}
