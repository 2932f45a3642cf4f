/*
 * Records which beam tick counters have been handled for one projectile ID.
 */
using System.Collections.Generic;

public class ProjBeamCounter
{
	public int ProjID;

	private HashSet<int> ProcessedBeamTickCounters = new HashSet<int>();

	public ProjBeamCounter(int inProjID)
	{
		this.ProjID = inProjID;
	}

	/// <summary>
	/// Tests and records in one call: the first call for a value returns false and stores it, and
	/// later calls return true.
	/// </summary>
	public bool HasProcessedBeamTickCounter(int inBeamTickCounter)
	{
		if (this.ProcessedBeamTickCounters.Contains(inBeamTickCounter))
		{
			return true;
		}
		this.ProcessedBeamTickCounters.Add(inBeamTickCounter);
		return false;
	}
}
