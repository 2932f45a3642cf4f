/*
 * A heavier beam pistol that overrides its parent's price, auto-fire delay, damage, bolt and gun
 * prefabs; damage starts at 40 and grows by 12 per level.
 */
using System;
using UnityEngine;

public class PLPawnItem_Ranger : PLPawnItem_PierceLaserPistol
{
	public PLPawnItem_Ranger()
	{
		m_MarketPrice = 3000;
		MinAutoFireDelay = 0.5f;
	}

	protected override float CalcDamageDone()
	{
		return 40f + 12f * base.Level;
	}

	protected override GameObject CreateBoltGO()
	{
		return UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.HeavyBeamPistolBoltPrefab);
	}

	/// <summary>
	/// Level = round(r^inRarity × 3) for a seeded random r, so 0–3 when r lies in [0,1]; r 0.5 with
	/// rarity 2 gives 0.75, level 1 and damage 52.
	/// </summary>
	public static PLWare CreateRandom(float inRarity, int inSeed)
	{
		PLRand plrand = new PLRand(inSeed);
		PLPawnItem pawnItem = new PLPawnItem_Ranger { PawnItemType = EPawnItemType.E_RANGER };
		pawnItem.Level = Mathf.RoundToInt(Mathf.Pow((float)plrand.NextDouble(), inRarity) * 3f);
		return pawnItem;
	}

	protected override GameObject GetGunPrefab()
	{
		return PLGlobal.Instance.HeavyPiercingBeamPistolPrefab;
	}

	public override string GetItemName()
	{
		return "Тяжелый лучевой пистолет" + base.GetItemEnd();
	}
}
