using UnityEngine;
public partial class PLTrackerMissile : PLShipComponent
{
    public float Damage;
    public float Speed;
    public EDamageType DamageType;
    public int PrefabID;
    public int AmmoCapacity;
    public int TargetedSystemID;
    public int MissileRefillPrice;

    public static PLShipComponent CreateTrackerMissileFromHash(int inSubType, int inLevel, int inSubTypeData)
    {
        return new PLTrackerMissile((ETrackerMissileType)inSubType, inLevel, inSubTypeData);
    }

    public override int GetScaledMarketPrice(bool inIsSellPrice)
    {
        // SubTypeData holds the rounds left, so price scales by the fraction still loaded: base
        // 1000 with 3 of 4 rounds sells for 750. A zero AmmoCapacity divides by zero.
        return Mathf.RoundToInt((float)base.GetScaledMarketPrice(inIsSellPrice) * ((float)this.SubTypeData / (float)AmmoCapacity));
    }

    public static PLShipComponent CreateRandom(float inRarity, int inSeed)
    {
        PLRand prand = new PLRand(inSeed);
        // Random missiles start at level 0 with zero SubTypeData, so they price at zero.
        return new PLTrackerMissile((ETrackerMissileType)(prand.Next() % 3), 0, 0);
    }
}
