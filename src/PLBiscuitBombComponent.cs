using UnityEngine;

/// <summary>
/// Nuclear device variant; the hash's subtype data is ignored.
/// </summary>
public class PLBiscuitBombComponent : PLNuclearDevice
{
    /// <summary>
    /// NORMAL is the only bomb type. It sits in the biscuit bomb slot with the stats of a small
    /// device at a smaller blast.
    /// </summary>
    public PLBiscuitBombComponent(BiscuitBombType inType, int inLevel) : base(ENuclearDeviceType.WD_SMALL, inLevel)
    {
        this.ActualSlotType = ESlotType.E_COMP_BISCUIT_BOMB;
        this.SubType = (int)inType;
        this.Name = "Biscuit Bomb";
        this.Desc = "The biscuit factory's guided bomb.";
        this.m_MaxDamage = 1500f;
        this.m_Range = 1000f;
        this.m_MarketPrice = 2000;
    }

    public static PLShipComponent CreateBiscuitBombFromHash(int inSubType, int inLevel, int inSubTypeData)
    {
        return new PLBiscuitBombComponent((BiscuitBombType)inSubType, inLevel);
    }
}
