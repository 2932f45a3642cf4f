using UnityEngine;

public class PLFocusLaserTurret : PLLaserTurret
{
  /// <summary>
  /// Max draw is 12000 W scaled by LevelMultiplier(0.2, 1), so it rises with turret level.
  /// </summary>
  public override void UpdateMaxPowerUsageWatts()
  {
    m_MaxPowerUsage_Watts = 12000f * LevelMultiplier(0.2f, 1f);
  }

  protected override string GetTurretPrefabPath()
  {
    return "NetworkPrefabs/Component_Prefabs/FocusLaserTurret";
  }
}
