using UnityEngine;

/// <summary>
/// Turret that fires each charge as a burst of three projectiles 0.15 s apart; the burst itself is
/// sent by PLTurret.InnerCheckFire from m_BurstShotCount and m_BurstShotTiming.
/// </summary>
public class PLBurstTurret : PLTurret
{
	/// <summary>
	/// Level is set last, after the base stats; the sub-type data argument is not used.
	/// </summary>
	public PLBurstTurret(int inLevel = 0, int inSubTypeData = 0)
	{
		this.Name = "Burst Turret";
		this.Desc = "Fires a rapid burst of three shots with each charge.";
		this.m_Damage = 120f;
		base.SubType = 6;
		this.m_MarketPrice = 4200;
		this.m_MaxPowerUsage_Watts = 4800f;
		this.m_ProjSpeed = 700f;
		this.FireDelay = 4.5f;
		this.TurretRange = 6000f;
		this.m_BurstShotCount = 3;
		this.m_BurstShotTiming = 0.15f;
		base.Level = inLevel;
	}

	protected override string GetTurretPrefabPath()
	{
		return "NetworkPrefabs/Component_Prefabs/BurstTurret";
	}
}
