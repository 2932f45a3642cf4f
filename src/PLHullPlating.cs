/*
 * Defines the single hull plating type, which keeps a base armor and an extra bottom armor value
 * in public fields.
 */
using UnityEngine;

public partial class PLHullPlating : PLShipComponent
{
	/// <summary>
	/// CCGE is the only plating type; the plating's armor values are kept on the component.
	/// </summary>
	public PLHullPlating(EHullPlatingType inType, int inLevel = 0)
	{
		this.ActualSlotType = ESlotType.E_COMP_HULLPLATING;
		this.SubType = (int)inType;
		this.Level = inLevel;
		this.Name = "CCGE Hull Plating";
		this.Desc = "Armored plating fitted over the hull, thickest on the underside.";
		this.m_Armor = 0.1f;
		this.m_BottomBonusArmor = 0.05f;
		this.m_MarketPrice = 1500;
	}

	public static PLShipComponent CreateHullPlatingFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		// The hashed subtype is ignored; every plating rebuilt from a hash is CCGE.
		return new PLHullPlating(EHullPlatingType.E_HULLPLATING_CCGE, inLevel);
	}

	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand plrand = new PLRand(inSeed);
		// Modulo 1 always yields subtype 0; the level rolls from 0 to 3 with the 2.7 factor.
		return new PLHullPlating((EHullPlatingType)(plrand.Next() % 1), Mathf.RoundToInt(Mathf.Pow((float)plrand.NextDouble(), inRarity) * 2.7f));
	}

	public float m_Armor;

	public float m_BottomBonusArmor;
}
