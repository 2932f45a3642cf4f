public partial class PLExtractor : PLShipComponent
{
	/// <summary>
	/// Added to SalvageStabilityPercent by AddStats: E40 0.6, E70 0.8, AOG Remover 1, E900 1.4.
	/// </summary>
	private float m_Stability;

	/// <summary>
	/// Stability multiplies the salvage success rate of other ships' components (1 is the plain
	/// rate). The subtype data is kept for the hash. Unnamed subtypes get the E40's stats.
	/// </summary>
	public PLExtractor(EExtractorType inType, int inLevel = 0, int inSubTypeData = 0)
	{
		this.ActualSlotType = ESlotType.E_COMP_SALVAGE_SYSTEM;
		this.SubType = (int)inType;
		this.Level = inLevel;
		// Stored as a short, so the int argument is narrowed.
		this.SubTypeData = (short)inSubTypeData;
		switch (inType)
		{
		case EExtractorType.E_STARSALVAGE_E70:
			this.Name = "StarSalvage E70";
			this.Desc = "An improved salvage extractor.";
			this.m_Stability = 0.8f;
			this.m_MarketPrice = 3500;
			break;
		case EExtractorType.E_AOG_REMOVER:
			this.Name = "AOG Remover";
			this.Desc = "A dependable salvage extractor.";
			this.m_Stability = 1f;
			this.m_MarketPrice = 5000;
			break;
		case EExtractorType.E_STARSALVAGE_E900:
			this.Name = "StarSalvage E900";
			this.Desc = "A top-grade salvage extractor.";
			this.m_Stability = 1.4f;
			this.m_MarketPrice = 9000;
			break;
		default:
			this.Name = "StarSalvage E40";
			this.Desc = "A basic salvage extractor.";
			this.m_Stability = 0.6f;
			this.m_MarketPrice = 2000;
			break;
		}
	}

	public override void AddStats(PLShipStats inStats)
	{
		// Additive: an E70 adds 0.8 to whatever total the stats already hold.
		inStats.SalvageStabilityPercent += m_Stability;
	}

	public override string GetStatLineLeft()
	{
		return "Stability\n";
	}

	public override string GetStatLineRight()
	{
		// Shows stability times ten, rounded: an E900 shows 14 and an E40 shows 6.
		return (m_Stability * 10f).ToString("0");
	}

	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand rand = new PLRand(inSeed);
		// The subtype is the draw modulo 2 and the level is 0; any value the switch does not name
		// gets the E40 stats.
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

	public static PLShipComponent CreateExtractorFromHash(int inSubType, int inLevel, short inSubTypeData)
	{
		// Passes the subtype data through so it survives a rebuild from the hash.
		return new PLExtractor((EExtractorType)inSubType, inLevel, inSubTypeData);
	}
}
