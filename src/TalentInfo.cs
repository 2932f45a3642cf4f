/// <summary>
/// Talent data: rank cap, IDs, research costs and warps.
/// </summary>
public class TalentInfo
{
	public TalentInfo()
	{
	}

	public string Name;

	public string Desc;

	public int MaxRank;

	public int ClassID;

	public int TalentID;

	public int[] ResearchCost;

	public int WarpsToResearch;
}
