/*
 * Turns each phase-pistol shot into a three-round burst run as a coroutine on the owning pawn,
 * with heavier bolt and gun prefabs, damage that grows with Level, and a seeded random factory.
 */
using System;
using System.Collections;
using UnityEngine;

public class PLPawnItem_BurstPistol : PLPawnItem_PhasePistol
{
	public PLPawnItem_BurstPistol()
	{
		m_MarketPrice = 2500;
		// Held fire waits well past the 0.225 s burst before the next one.
		MinAutoFireDelay = 0.5f;
	}

	private IEnumerator BurstShot(int numberOfShots, float inDelay)
	{
		int loops = 0;
		while (loops < numberOfShots)
		{
			// Each loop fires one shot and then waits, so shots land at 0, 0.075 and 0.15 s and
			// the coroutine ends at 0.225 s.
			this.InternalFireSingleShot();
			yield return new WaitForSeconds(inDelay);
			loops++;
		}
		yield break;
	}

	protected override GameObject CreateBoltGO()
	{
		return UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.HeavyPistolBoltPrefab);
	}

	protected override float CalcDamageDone()
	{
		// Level 0 gives 15 damage per round; Level 3 gives 33.
		return 15f + 6f * this.Level;
	}

	protected override void InternalFireShot()
	{
		// The coroutine runs on the pawn, so Unity stops the burst if that pawn's GameObject is
		// destroyed or deactivated.
		this.MySetupPawn.StartCoroutine(this.BurstShot(3, 0.075f));
	}

	public static PLWare CreateRandom(float inRarity, int inSeed)
	{
		PLRand plrand = new PLRand(inSeed);
		// Level is round(r^inRarity × 3) for a seeded draw r; for example, r = 0.5 with inRarity =
		// 2 gives 0.75, which rounds to Level 1.
		return new PLPawnItem_BurstPistol
		{
			PawnItemType = EPawnItemType.E_BURST_PISTOL,
			Level = Mathf.RoundToInt(Mathf.Pow((float)plrand.NextDouble(), inRarity) * 3f)
		};
	}

	public override string GetItemName()
	{
		return "Разрывной пистолет" + this.GetItemEnd();
	}

	protected override GameObject GetGunPrefab()
	{
		return PLGlobal.Instance.HeavyPistolPrefab;
	}
}
