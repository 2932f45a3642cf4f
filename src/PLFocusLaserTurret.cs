/*
 * Sets up a laser turret variant by overwriting the base stats in its constructor. It scales peak
 * power draw by level and supplies its own prefab path.
 */
using UnityEngine;

public class PLFocusLaserTurret : PLLaserTurret
{
  /// <summary>
  /// Turret subtype 4: a short, concentrated beam.
  /// </summary>
  public PLFocusLaserTurret(int inLevel = 0, int inSubTypeData = 0) : base(inLevel, inSubTypeData)
  {
    Name = "Focus Laser Turret";
    Desc = "Fires a short, concentrated beam.";
    m_Damage = 18f;
    SubType = 4;
    m_MarketPrice = 5000;
    FireDelay = 7f;
    TurretRange = 9000f;
    BeamActiveTime = 1f;
    LaserBaseRadius = 1.5f;
  }

  public override void UpdateMaxPowerUsageWatts()
  {
    // The power draw is a 12000 W base scaled by LevelMultiplier with arguments 0.2 and 1.
    m_MaxPowerUsage_Watts = 12000f * LevelMultiplier(0.2f, 1f);
  }

  protected override string GetTurretPrefabPath()
  {
    return "NetworkPrefabs/Component_Prefabs/FocusLaserTurret";
  }
}
