/*
 * Draws one row with TextLeft and TextRight in their own styles, tinted by TextColor, and reports
 * a fixed height of 16 px.
 */
using UnityEngine;

public class PLBottomRightMenuSubItemTwoLines : PLBottomRightMenuSubItemBase
{
	public override float Draw(float startLeft, float startTop, bool heightOnly)
	{
		// Set before the visibility check, so the tint carries over to later GUI calls even when
		// this row is hidden.
		GUI.color = this.TextColor;
		if (this.Visible)
		{
			float num = 25f;
			GUI.Label(new Rect(startLeft + num + 10f, startTop, PLBottomRightMenu.MenuWidth, 20f), this.TextLeft, PLGlobal.Instance.guiStyleBottomRightSubMenuItemLeft);
			GUI.Label(new Rect(startLeft - num, startTop, PLBottomRightMenu.MenuWidth, 20f), this.TextRight, PLGlobal.Instance.guiStyleBottomRightSubMenuItemRight);
			return 16f;
		}
		return 0f;
	}

	public string TextLeft;

	public string TextRight;

	public Color TextColor;
}
