/// <summary>
/// Sub-priority kinds, compared with AIPriority.TypeData (an int holding an
/// EAIPriorityListDisplayed value), so they are int constants. INVESTIGATE is the science
/// sub-priority that fires probes to search the sector for undetected ships.
/// </summary>
public class SubPriority
{
	public static class ESubType
	{
		public const int INVESTIGATE = (int)EAIPriorityListDisplayed.SCI_SEARCH_FOR_SHIPS;
	}
}
