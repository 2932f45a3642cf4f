/// <summary>
/// A bottom-right menu item that adds nothing beyond the inherited title and sub-item behaviour.
/// </summary>
public class PLBottomRightMenuItemTransmission : PLBottomRightMenuItem
{
	public PLBottomRightMenuItemTransmission(string inTitle) : base(inTitle)
	{
	}
}
