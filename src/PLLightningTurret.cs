/*
 * Reuses the laser beam logic with lightning damage, a 1.5 s beam (GetDPS multiplier 30 × 1.5 =
 * 45), a 7500 W base draw and explosion ID 1. After the base Tick, it shows a bolt object on
 * OptionalGameObjects[1] that stretches with LaserDist and scrolls its texture.
 */
using UnityEngine;
using Photon;
public class PLLightningTurret : PLLaserTurret
{
	private Material lightningMat;

	/// <summary>
	/// Turret subtype 9: lightning damage with the lightning hit effect (explosion 1).
	/// </summary>
	public PLLightningTurret(int inLevel = 0, int inSubTypeData = 0) : base(inLevel, inSubTypeData)
	{
		Name = "Lightning Turret";
		Desc = "Fires a bolt of lightning that arcs to the target.";
		m_Damage = 10f;
		SubType = 9;
		m_MarketPrice = 7000;
		TurretRange = 6000f;
		BeamActiveTime = 1.5f;
		LaserDamageType = EDamageType.E_LIGHTNING;
		laserTurretExplosionID = 1;
	}

	public override void UpdateMaxPowerUsageWatts()
	{
		MaxPowerUsage_Watts = 7500f * LevelMultiplier(0.2f, 1f);
	}
	protected override string GetDamageTypeString()
	{
		return "ENERGY (LTNG)";
	}

	protected override string GetTurretPrefabPath()
	{
		return "NetworkPrefabs/Component_Prefabs/LightningTurret";
	}

	public override void Equip()
	{
		base.Equip();
	}

	public override void Tick()
	{
		base.Tick();

		if (TurretInstance != null)
		{
			if (lightningMat == null)
			{
				// The material is fetched once and reused; this needs a Renderer on
				// OptionalGameObjects[1].
				lightningMat = TurretInstance.OptionalGameObjects[1].GetComponent<Renderer>().material;
			}

			TurretInstance.OptionalGameObjects[1].SetActive(IsBeamActive);

			if (IsBeamActive)
			{
				// The bolt is LaserDist × 0.33 long with texture tiling LaserDist × 0.0035, so at
				// 1000 units it is 330 long with 3.5 repeats; the offset scrolls 5 units a second.
				TurretInstance.OptionalGameObjects[1].transform.localScale = new Vector3(14, 14, LaserDist * 0.33f);
				lightningMat.mainTextureScale = new Vector2(1f, LaserDist * 0.0035f);
				lightningMat.mainTextureOffset += new Vector2(0f, -Time.deltaTime * 5f);
			}
		}


	}
}
