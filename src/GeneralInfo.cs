/*
 * Holds a name, description and list of left/right stat pairs.
 */
using System.Collections.Generic;

public class GeneralInfo
{
	public GeneralInfo()
	{
	}

	public string Name;

	public string Desc;

	public List<GeneralInfoStat> MyStats = new List<GeneralInfoStat>();
}
