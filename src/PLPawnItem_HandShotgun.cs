/*
 * Pistol variant that fires four pellets per round from a 12-round magazine, using the heavy
 * pistol model and its own bolt.
 */
using UnityEngine;

public class PLPawnItem_HandShotgun : PLPawnItem_PhasePistol
{
	public PLPawnItem_HandShotgun()
	{
		m_MarketPrice = 4000;
		MinAutoFireDelay = 0.8f;
		// Starts loaded with 12 rounds of four pellets; an ammo refill tops it up by a fifth.
		UsesAmmo = true;
		AmmoMax = 12;
		AmmoCurrent = AmmoMax;
	}

	protected override float CalcDamageDone()
	{
		// Damage per pellet grows 4 per level: level 0 does 26 and level 3 does 38.
		return 26f + 4f * base.Level;
	}

	protected override GameObject CreateBoltGO()
	{
		return Object.Instantiate(PLGlobal.Instance.ShotgunPistolBoltPrefab);
	}

	protected override void InternalFireShot()
	{
		// The rating is saved before the first pellet and restored between pellets, so whatever a
		// single shot does to it, every pellet starts from the same accuracy. With no ammo nothing
		// fires.
		float currentAccuracyRating = MySetupPawn.CurrentAccuracyRating;
		if (base.AmmoCurrent > 0)
		{
			InternalFireSingleShot();
			MySetupPawn.CurrentAccuracyRating = currentAccuracyRating;
			InternalFireSingleShot();
			MySetupPawn.CurrentAccuracyRating = currentAccuracyRating;
			InternalFireSingleShot();
			MySetupPawn.CurrentAccuracyRating = currentAccuracyRating;
			InternalFireSingleShot();
			base.AmmoCurrent--;
		}
	}

	public override string GetItemName()
	{
		return "Hand Cannon" + GetItemEnd();
	}

	public static PLWare CreateRandom(float inRarity, int inSeed)
	{
		PLRand pLRand = new PLRand(inSeed);
		PLPawnItem pLPawnItem = new PLPawnItem_HandShotgun { PawnItemType = EPawnItemType.E_HAND_SHOTGUN };
		// Level is round(r^rarity × 3) for r in [0, 1), so it ranges 0 to 3. A higher rarity
		// lowers it: r = 0.5 with rarity 2 gives round(0.75) = 1.
		pLPawnItem.Level = Mathf.RoundToInt(Mathf.Pow((float)pLRand.NextDouble(), inRarity) * 3f);
		return pLPawnItem;
	}

	protected override GameObject GetGunPrefab()
	{
		return PLGlobal.Instance.HeavyPistolPrefab;
	}
}
