/*
 * Forwards Draw unchanged to the left/right selector base.
 */
using UnityEngine;

public class PLLargeLeftRightSelector : PLLeftRightSelector
{
	public PLLargeLeftRightSelector(PLMenu inMenu) : base(inMenu)
	{
	}

	public override void Draw(Rect inRect, bool inputEnabled)
	{
		base.Draw(inRect, inputEnabled);
	}
}
