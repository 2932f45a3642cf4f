/*
 * Defines tracker missile ammo as a ship component: the constructor fills name, description,
 * damage, speed, damage type, capacity and prices from the missile type, factories build one from
 * stored hash values or from a seed, and the market price scales with how full the magazine is.
 */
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
        // SubType and PrefabID both take the enum's integer value, so a missile type maps straight
        // to a prefab index.
        this.SubType = (int)inType;
        this.Level = inLevel;
        // The loaded round count is narrowed to short here.
        this.SubTypeData = (short)inSubTypeData;
        this.PrefabID = (int)inType;
        switch (inType)
        {
            case ETrackerMissileType.SHIELD_PIERCE:
                this.Name = "Shield Piercing Missiles";
                this.Desc = "Tracking missiles that pierce shields.";
                this.Damage = 600f;
                this.Speed = 6f;
                this.DamageType = EDamageType.E_SHIELD_PIERCE_PHYS;
                this.AmmoCapacity = 6;
                this.MissileRefillPrice = 150;
                this.m_MarketPrice = 3000;
                break;
            case ETrackerMissileType.STRAIGHTSHOT:
                this.Name = "Straightshot Missiles";
                this.Desc = "Fast, heavy missiles that fly straight.";
                this.Damage = 1000f;
                this.Speed = 9f;
                this.DamageType = EDamageType.E_PHYSICAL;
                this.AmmoCapacity = 6;
                this.MissileRefillPrice = 120;
                this.m_MarketPrice = 2500;
                break;
            case ETrackerMissileType.WD_SPECIAL:
                this.Name = "W.D. Special Missiles";
                this.Desc = "Heavy W.D. tracking missiles.";
                this.Damage = 900f;
                this.Speed = 7f;
                this.DamageType = EDamageType.E_PHYSICAL;
                this.AmmoCapacity = 6;
                this.MissileRefillPrice = 150;
                this.m_MarketPrice = 3500;
                break;
            case ETrackerMissileType.BIO:
                this.Name = "Bio Missiles";
                this.Desc = "Tracking missiles with a biohazard payload.";
                this.Damage = 700f;
                this.Speed = 5f;
                this.DamageType = EDamageType.E_BIOHAZARD;
                this.AmmoCapacity = 6;
                this.MissileRefillPrice = 150;
                this.m_MarketPrice = 3000;
                break;
            default:
                this.Name = "Tracker Missiles";
                this.Desc = "Standard tracking missiles.";
                this.Damage = 800f;
                this.Speed = 6f;
                this.DamageType = EDamageType.E_PHYSICAL;
                this.AmmoCapacity = 8;
                this.MissileRefillPrice = 100;
                this.m_MarketPrice = 2000;
                break;
        }
    }

    /// <summary>
    /// Rebuilds a missile from its subtype, level and loaded count; the integer is cast to the enum
    /// without a check, so unknown values fall to the standard missile.
    /// </summary>
    public static PLShipComponent CreateTrackerMissileFromHash(int inSubType, int inLevel, int inSubTypeData)
    {
        return new PLTrackerMissile((ETrackerMissileType)inSubType, inLevel, inSubTypeData);
    }

    public override int GetScaledMarketPrice(bool inIsSellPrice)
    {
        // Scales the base price by loaded rounds over capacity: a standard missile with 4 of 8
        // rounds is priced at half the base, an empty one at 0, and more rounds than capacity
        // raise it above base. Capacity is at least 6 for every type set in the constructor, so
        // the division never hits zero.
        return Mathf.RoundToInt(base.GetScaledMarketPrice(inIsSellPrice) * (this.SubTypeData / (float)AmmoCapacity));
    }

    public static PLShipComponent CreateRandom(float inRarity, int inSeed)
    {
        PLRand prand = new PLRand(inSeed);
        // The subtype is PLRand's next value modulo 3, and the missile starts at level 0 with no
        // rounds loaded.
        return new PLTrackerMissile((ETrackerMissileType)(prand.Next() % 3), 0, 0);
    }
}
