/*
 * Defines a phase pistol variant with its own prefab, a price of 1000, a 0.15-second minimum
 * auto-fire delay and damage that grows with level.
 */
using UnityEngine;

public class PLPawnItem_SmugglersPistol : PLPawnItem_PhasePistol
{
	public PLPawnItem_SmugglersPistol()
	{
		m_MarketPrice = 1000;
		MinAutoFireDelay = 0.15f;
	}

	protected override float CalcDamageDone()
	{
		// Damage rises by 5 per level, so level 2 deals 20.
		return 10f + 5f * Level;
	}

	protected override GameObject GetGunPrefab()
	{
		return PLGlobal.Instance.SmugglersPistolPrefab;
	}

	public static new PLWare CreateRandom(float inRarity, int inSeed)
	{
		PLRand plrand = new PLRand(inSeed);
		PLPawnItem plpawnItem = new PLPawnItem_SmugglersPistol { PawnItemType = EPawnItemType.E_SMUGGLERS_PISTOL };
		// The level is round(r^inRarity × 3), between 0 and 3; r = 0.5 and rarity 2 give 0.75,
		// which is level 1.
		plpawnItem.Level = Mathf.RoundToInt(Mathf.Pow((float)plrand.NextDouble(), inRarity) * 3f);
		return plpawnItem;
	}

	public override string GetItemName()
	{
		return "Пистолет Смугглера" + GetItemEnd();
	}
}
