/// <summary>
/// Screen that adds nothing beyond PLUIScreen's base setup and setup check.
/// </summary>
public class PLKeypadScreen : PLUIScreen
{
	protected override void SetupUI()
	{
		base.SetupUI();
	}

	public override bool UIIsSetup()
	{
		return base.UIIsSetup();
	}
}
