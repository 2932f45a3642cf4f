public partial class PLExtractor : PLShipComponent
{
	private float m_Stability;

	public override void AddStats(PLShipStats inStats)
	{
		// Stability adds straight into the ship total, so several extractors stack.
		inStats.SalvageStabilityPercent += m_Stability;
	}

	public override string GetStatLineLeft()
	{
		return "Stability\n";
	}

	public override string GetStatLineRight()
	{
		// Shown scaled by ten and rounded, for example 0.45 shows "5".
		return (m_Stability * 10f).ToString("0");
	}

	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand rand = new PLRand(inSeed);
		// Only subtype 0 or 1 comes out of this, at level 0 with subtype data 0.
		int inSubType = rand.Next() % 2;
		int level = 0;
		return new PLExtractor((EExtractorType)inSubType, level, 0);
	}

	public override string GetExtraLineLeft()
	{
		return string.Empty;
	}

	public override string GetExtraLineRight()
	{
		return string.Empty;
	}

	/// <summary>
	/// Subtype data arrives as a short and is widened to int for the constructor.
	/// </summary>
	public static PLShipComponent CreateExtractorFromHash(int inSubType, int inLevel, short inSubTypeData)
	{
		return new PLExtractor((EExtractorType)inSubType, inLevel, (int)inSubTypeData);
	}
}
