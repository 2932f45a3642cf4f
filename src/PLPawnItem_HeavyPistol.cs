/*
 * Heavy pistol variant of the phase pistol with its own prefabs, a 0.6-second minimum auto-fire
 * delay and level-scaled damage. When the pawn is not sprinting, each shot adds extra recoil,
 * accuracy penalty and heat. CreateRandom rolls its level from a seed.
 */
using System;
using UnityEngine;

public class PLPawnItem_HeavyPistol : PLPawnItem_PhasePistol
{
  public PLPawnItem_HeavyPistol()
  {
    m_MarketPrice = 3500;
    MinAutoFireDelay = 0.6f;
  }

  protected override float CalcDamageDone()
  {
    // Level 2 gives 60 + 24 = 84 damage.
    return 60f + 12f * base.Level;
  }

  protected override GameObject CreateBoltGO()
  {
    return UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.HeavyPistolBoltPrefab);
  }

  public override string GetItemName()
  {
    return "Тяжелый пистолет" + this.GetItemEnd();
  }

  protected override GameObject GetGunPrefab()
  {
    return PLGlobal.Instance.HeavyPistolPrefab;
  }

  public static PLWare CreateRandom(float inRarity, int inSeed)
  {
    PLRand plrand = new PLRand(inSeed);
    PLPawnItem plpawnItem = new PLPawnItem_HeavyPistol { PawnItemType = EPawnItemType.E_HEAVY_PISTOL };
    // A draw of 0.5 with rarity 2 gives 0.25 × 3 = 0.75, which rounds to level 1; for draws below
    // 1, higher rarity pushes the level down.
    plpawnItem.Level = Mathf.RoundToInt(Mathf.Pow((float)plrand.NextDouble(), inRarity) * 3f);
    return plpawnItem;
  }

  public override void FireShot(Vector3 aimAtPoint, Vector3 destNormal, int newBoltID, Collider hitCollider)
  {
    base.FireShot(aimAtPoint, destNormal, newBoltID, hitCollider);
    if (this.MySetupPawn != null && !this.MySetupPawn.IsSprinting)
    {
      PLPawnIK myIK = this.MySetupPawn.MyIK;
      myIK.ShotFeedbackAmt += 0.1f;
      this.MySetupPawn.CurrentAccuracyRating += 8f;
      this.Heat += 0.2f;
    }
  }
}
