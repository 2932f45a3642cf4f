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

    /// <summary>
    /// SubTypeData holds the rounds loaded (0 unless given). Per type: damage (the blast radius is
    /// 0.6 × this), speed (the missile flies at 40 × this), damage type, capacity, refill price per
    /// round and price; the prefab index is the subtype. Unnamed subtypes get the standard
    /// missile's stats.
    /// </summary>
    public PLTrackerMissile(ETrackerMissileType inType = ETrackerMissileType.NORMAL, int inLevel = 0, int inSubTypeData = 0)
    {
        this.ActualSlotType = ESlotType.E_COMP_TRACKERMISSILE;
        this.SubType = (int)inType;
        this.Level = inLevel;
        this.SubTypeData = (short)inSubTypeData;
        this.PrefabID = (int)inType;
        void Set(string name, string desc, float damage, float speed, EDamageType damageType, int capacity, int refillPrice, int price)
        {
            this.Name = name;
            this.Desc = desc;
            this.Damage = damage;
            this.Speed = speed;
            this.DamageType = damageType;
            this.AmmoCapacity = capacity;
            this.MissileRefillPrice = refillPrice;
            this.m_MarketPrice = price;
        }
        switch (inType)
        {
            case ETrackerMissileType.SHIELD_PIERCE:
                Set("Shield Piercing Missiles", "Tracking missiles that pierce shields.", 600f, 6f, EDamageType.E_SHIELD_PIERCE_PHYS, 6, 150, 3000);
                break;
            case ETrackerMissileType.STRAIGHTSHOT:
                Set("Straightshot Missiles", "Fast, heavy missiles that fly straight.", 1000f, 9f, EDamageType.E_PHYSICAL, 6, 120, 2500);
                break;
            case ETrackerMissileType.WD_SPECIAL:
                Set("W.D. Special Missiles", "Heavy W.D. tracking missiles.", 900f, 7f, EDamageType.E_PHYSICAL, 6, 150, 3500);
                break;
            case ETrackerMissileType.BIO:
                Set("Bio Missiles", "Tracking missiles with a biohazard payload.", 700f, 5f, EDamageType.E_BIOHAZARD, 6, 150, 3000);
                break;
            default:
                Set("Tracker Missiles", "Standard tracking missiles.", 800f, 6f, EDamageType.E_PHYSICAL, 8, 100, 2000);
                break;
        }
    }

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
