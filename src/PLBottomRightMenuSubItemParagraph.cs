/*
 * Draws PreText, Text and PostText joined into one wrapped label, and reports its height as the
 * measured text height plus 25 px.
 */
using UnityEngine;

public class PLBottomRightMenuSubItemParagraph : PLBottomRightMenuSubItemBase
{
	public override float Draw(float startLeft, float startTop, bool heightOnly)
	{
		if (this.Visible)
		{
			float num = 25f;
			// Measured at the label's width, MenuWidth minus 50, so the reported height follows
			// the same wrapping.
			float num2 = PLGlobal.Instance.guiStyleBottomRightSubMenuItemSmallText.CalcHeight(new GUIContent(this.PreText + this.Text + this.PostText), PLBottomRightMenu.MenuWidth - num * 2f);
			GUI.Label(new Rect(startLeft + num + 10f, startTop, PLBottomRightMenu.MenuWidth - num * 2f, 20f), this.PreText + this.Text + this.PostText, PLGlobal.Instance.guiStyleBottomRightSubMenuItemSmallText);
			return num2 + 25f;
		}
		return 0f;
	}

	public string Text;

	public string PreText;

	public string PostText;
}
