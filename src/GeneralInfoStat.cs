/// <summary>
/// A pair of strings, Left and Right, listed in GeneralInfo.MyStats.
/// </summary>
public class GeneralInfoStat
{
	public GeneralInfoStat()
	{
	}

	public string Left;

	public string Right;
}
