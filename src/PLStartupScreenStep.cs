/// <summary>
/// Holds one line of startup screen text, set at construction.
/// </summary>
internal class PLStartupScreenStep
{
	public string Text;

	public PLStartupScreenStep(string inText)
	{
		Text = inText;
	}
}
