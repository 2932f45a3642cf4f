/*
 * Defines the captain's chair ship component. Its subtype picks the name, price and one 10% stat
 * multiplier, which LateAddStats applies. Equip spawns the matching chair prefab under the ship's
 * chair pivot and keeps it in MyInstance, and Unequip destroys that object, so the two are
 * expected in pairs. Two static factories build chairs, one from a seed and one from stored hash
 * fields.
 */
using System;
using UnityEngine;

public class PLCaptainsChair : PLShipComponent
{
    /// <summary>
    /// Scene object of the spawned chair. Equip sets it only when a pivot exists, and Unequip
    /// clears it.
    /// </summary>
    public PLCaptainsChairInstance MyInstance;

    /// <summary>
    /// Each chair type raises one stat group by 10% (LateAddStats). The subtype data is kept for
    /// the hash.
    /// </summary>
    public PLCaptainsChair(ECaptainsChairType inType, int inLevel = 0, int inSubTypeData = 0)
    {
        this.ActualSlotType = ESlotType.E_COMP_CAPTAINS_CHAIR;
        this.SubType = (int)inType;
        this.Level = inLevel;
        this.SubTypeData = (short)inSubTypeData;
        // Any type other than the two named cases, including E_COLONIAL_CLASSIC, gets the classic
        // name, description and the lower 1500 price.
        switch (inType)
        {
            case ECaptainsChairType.E_COLONIAL_MODERN:
                this.Name = "Colonial Modern Chair";
                this.Desc = "Raises the shield charge rate by 10%.";
                this.m_MarketPrice = 2000;
                break;
            case ECaptainsChairType.E_WD_CLASSIC:
                this.Name = "W.D. Classic Chair";
                this.Desc = "Raises turret charge speed by 10%.";
                this.m_MarketPrice = 2000;
                break;
            default:
                this.Name = "Colonial Classic Chair";
                this.Desc = "Raises EM detection by 10%.";
                this.m_MarketPrice = 1500;
                break;
        }
    }

    public override void LateAddStats(PLShipStats inStats)
    {
        // Each bonus is a multiply: a shield charge rate of 20 becomes 22. A subtype outside the
        // three gives no bonus.
        switch ((ECaptainsChairType)this.SubType)
        {
            case ECaptainsChairType.E_COLONIAL_CLASSIC:
                inStats.EMDetection *= 1.1f;
                return;
            case ECaptainsChairType.E_COLONIAL_MODERN:
                inStats.ShieldsChargeRate *= 1.1f;
                inStats.ShieldsChargeRateMax *= 1.1f;
                return;
            case ECaptainsChairType.E_WD_CLASSIC:
                inStats.TurretChargeFactor *= 1.1f;
                return;
            default:
                return;
        }
    }

    private string GetChairPrefabName()
    {
        switch ((ECaptainsChairType)this.SubType)
        {
            // Unknown subtypes use the Colonial Classic prefab, matching the constructor's default
            // naming.
            default:
            case ECaptainsChairType.E_COLONIAL_CLASSIC:
                return "ColonialClassicChair";
            case ECaptainsChairType.E_COLONIAL_MODERN:
                return "ColonialModernChair";
            case ECaptainsChairType.E_WD_CLASSIC:
                return "WDClassicChair";
        }
    }

    public override void Equip()
    {
        base.Equip();
        PLShipInfo plshipInfo = this.ShipStats.Ship as PLShipInfo;
        // A visible chair appears only on a PLShipInfo ship with a chair pivot. Otherwise nothing
        // is spawned and MyInstance is left as it was.
        if (plshipInfo != null && plshipInfo.CaptainsChairPivot != null)
        {
            // The resource path is NetworkPrefabs/ plus the prefab name, e.g.
            // NetworkPrefabs/WDClassicChair.
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("NetworkPrefabs/" + this.GetChairPrefabName(), typeof(GameObject)));
            gameObject.transform.parent = plshipInfo.CaptainsChairPivot;
            // Resetting the local transform after parenting puts the chair exactly on the pivot,
            // with the pivot's rotation and no extra scale.
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localRotation = Quaternion.identity;
            gameObject.transform.localScale = Vector3.one;
            this.MyInstance = gameObject.GetComponent<PLCaptainsChairInstance>();
        }
    }

    public override void Unequip()
    {
        base.Unequip();
        if (this.MyInstance != null)
        {
            // Destroying the object and clearing the field makes a second Unequip do nothing.
            UnityEngine.Object.Destroy(this.MyInstance.gameObject);
            this.MyInstance = null;
        }
    }

    public static PLShipComponent CreateRandom(float inRarity, int inSeed)
    {
        // The same seed always gives the same chair, and Next() % 3 picks one of three enum
        // values.
        return new PLCaptainsChair((ECaptainsChairType)(new PLRand(inSeed).Next() % 3), 0, 0);
    }

    public static PLShipComponent CreateCaptainsChairFromHash(int inSubType, int inLevel, short inSubTypeData)
    {
        // Rebuilds a chair from the values stored in a component hash, keeping SubTypeData.
        return new PLCaptainsChair((ECaptainsChairType)inSubType, inLevel, inSubTypeData);
    }
}
