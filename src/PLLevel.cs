/// <summary>
/// Plain data holder; ID defaults to zero until assigned.
/// </summary>
public class PLLevel
{
	//level ID
	public int ID;
}
