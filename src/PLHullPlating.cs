using UnityEngine;

public partial class PLHullPlating : PLShipComponent
{
	public static PLShipComponent CreateHullPlatingFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		// The plating type is always CCGE here. inSubType and inSubTypeData are ignored.
		return new PLHullPlating(EHullPlatingType.E_HULLPLATING_CCGE, inLevel);
	}

	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand plrand = new PLRand((long)inSeed);
		// Taking a value modulo 1 always gives 0, so this yields the first plating type. The RNG
		// call still moves the seeded sequence forward.
		return new PLHullPlating((EHullPlatingType)(plrand.Next() % 1), Mathf.RoundToInt(Mathf.Pow((float)plrand.NextDouble(), inRarity) * 2.7f));
	}

	public float m_Armor;

	public float m_BottomBonusArmor;
}
