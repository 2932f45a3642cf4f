/*
 * An auto turret whose maximum power draw follows its level. The constructor sets it, and Tick
 * recomputes it except in ship previews. Two static factories build turrets, one from a seed and
 * rarity and one from hash fields.
 */
using UnityEngine;

public partial class PLAutoTurret : PLTurret
{
    private Quaternion AutoLocalRotation;
    private Vector3 m_TrackingPosition;
    private float m_BaseMaxPower;

    /// <summary>
    /// Auto turret subtype 0 (EAutoTurretType.RAILGUN). It sits in the auto turret slot, on the
    /// "Auto Turrets" power bar (15), and aims by itself. The sub-type data argument is not used.
    /// </summary>
    public PLAutoTurret(int inLevel = 0, int inSubTypeData = 0)
    {
        this.ActualSlotType = ESlotType.E_COMP_AUTO_TURRET;
        this.SysInstConduit = 15;
        this.Name = "Auto Turret";
        this.Desc = "A small turret that aims and fires on its own.";
        this.m_Damage = 80f;
        this.SubType = (int)EAutoTurretType.RAILGUN;
        this.m_MarketPrice = 2500;
        this.m_BaseMaxPower = 2500f;
        this.m_ProjSpeed = 700f;
        this.FireDelay = 2f;
        this.TurretRange = 5000f;
        this.Level = inLevel;
        this.UpdateMaxPowerWatts();
    }

    private void UpdateMaxPowerWatts()
    {
        // Base draw is 2500 W, scaled by LevelMultiplier(0.5, 1).
        this.m_MaxPowerUsage_Watts = this.m_BaseMaxPower * this.LevelMultiplier(0.5f, 1f);
    }

    public override void Tick()
    {
        base.Tick();
        // In a preview the recomputation is skipped, so the last value stays.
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
        // Level is round(r^rarity * 2.7): with r 0.5 and rarity 2, 0.675 rounds to 1, so a higher
        // rarity pushes levels down.
        int lvl = Mathf.RoundToInt(Mathf.Pow((float)plrand.NextDouble(), inRarity) * 2.7f);
        return new PLAutoTurret(lvl, 0);
    }

    public static PLShipComponent CreateAutoTurretFromHash(int inSubType, int inLevel, int inSubTypeData)
    {
        // inSubType does not affect the turret built.
        return new PLAutoTurret(inLevel, inSubTypeData);
    }
}
