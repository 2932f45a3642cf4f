/// <summary>
/// Screen that only sets its ScreenID to 9 on Start.
/// </summary>
public class PLShipAlertScreen : PLUIScreen
{
	protected override void Start()
	{
		base.Start();
		ScreenID = 9;
	}
}
