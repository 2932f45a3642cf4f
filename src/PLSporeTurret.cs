/*
 * Turret subtype 8 with fixed base stats and its own prefab path. Firing and fire checks are
 * passed straight on to the base turret behaviour.
 */
using UnityEngine;

public class PLSporeTurret : PLTurret
{
	public PLSporeTurret(int inLevel = 0, int inSubTypeData = 0)
	{
		this.Name = "Spore Turret";
		this.Desc = string.Empty;
		this.m_Damage = 550f;
		base.SubType = 8;
		this.m_MarketPrice = 2800;
		this.m_MaxPowerUsage_Watts = 900f;
		this.m_ProjSpeed = 500f;
		this.FireDelay = 10f;
		this.TurretRange = 60000f;
		base.Level = inLevel;
	}

	public override void Fire(int inProjID, Vector3 dir)
	{
		base.Fire(inProjID, dir);
	}

	protected override void InnerCheckFire()
	{
		base.InnerCheckFire();
	}

	protected override string GetTurretPrefabPath()
	{
		return "NetworkPrefabs/Component_Prefabs/SporeTurret";
	}
}
