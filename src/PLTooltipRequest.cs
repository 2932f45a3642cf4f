/*
 * Describes one ware tooltip anchored near the mouse and draws it during repaint: a panel offset
 * from the cursor and clamped to the screen, with a white frame that turns red for contraband or
 * yellow for experimental wares, holding the name, icon, description, two stat columns and an
 * optional price.
 */
using UnityEngine;

public class PLTooltipRequest
{
	/// <summary>
	/// inPrice defaults to -1, which Draw treats as no price to show.
	/// </summary>
	public PLTooltipRequest(PLWare inComp, Vector2 inMousePos, int inPrice = -1)
	{
		this.Ware = inComp;
		this.MousePos = inMousePos;
		this.Price = inPrice;
	}

	public virtual void Draw()
	{
		if (this.Ware == null)
		{
			return;
		}
		// Panel height 250, width 420 and border unit 3; num4 widens only the left side of the
		// frame.
		float num = 250f;
		float num2 = 420f;
		float num3 = 3f;
		float num4 = 4f;
		// Everything is drawn only on Repaint events, so layout and input passes leave the screen
		// and tooltipRect untouched.
		if (Event.current.type == EventType.Repaint)
		{
			this.tooltipRect = new Rect(this.MousePos.x + num3 * (4f + num4), this.MousePos.y + 15f, num2, num);
			// Clamping keeps the frame, which reaches 15 left and 3 right of the panel, on screen:
			// at width 1920 a mouse x of 1800 gives 1824, clamped to 1920 - 426 = 1494.
			this.tooltipRect.x = Mathf.Clamp(this.tooltipRect.x, num3 * (1f + num4), Screen.width - (num2 + num3 * 2f));
			this.tooltipRect.y = Mathf.Clamp(this.tooltipRect.y, num3, Screen.height - (num + num3 * 2f));
			// The frame rect is the panel grown by 15 on the left and 3 on the other sides, giving
			// 438 by 256.
			Rect position = new Rect(this.tooltipRect.x - num3 * (1f + num4), this.tooltipRect.y - num3, this.tooltipRect.width + num3 * (2f + num4), this.tooltipRect.height + num3 * 2f);
			Color color = Color.white;
			if (this.Ware.Contraband)
			{
				color = Color.red;
			}
			else if (this.Ware.Experimental)
			{
				color = Color.yellow;
			}
			Graphics.DrawTexture(position, PLGlobal.Instance.WhitePixel, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, color);
			// The white pixel drawn first shows only as a tinted frame around the black panel
			// drawn over it.
			Graphics.DrawTexture(this.tooltipRect, PLGlobal.Instance.BlackPixel, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, color);
			if (this.Ware.Contraband)
			{
				GUI.color = color;
				Rect position2 = new Rect(this.tooltipRect.x + 10f, this.tooltipRect.y + 12f, num2 - 20f, 50f);
				GUI.Label(position2, "CONTRABAND", PLGlobal.Instance.guiStyleComponentMenuExtraLineRight);
			}
			else if (this.Ware.Experimental)
			{
				GUI.color = color;
				Rect position3 = new Rect(this.tooltipRect.x + 10f, this.tooltipRect.y + 12f, num2 - 20f, 50f);
				GUI.Label(position3, "EXPERIMENTAL", PLGlobal.Instance.guiStyleComponentMenuExtraLineRight);
			}
			Rect position4 = new Rect(this.tooltipRect.x + 10f, this.tooltipRect.y + 22f, num2 - 20f, 50f);
			GUI.Label(position4, this.Ware.GetItemName(), PLGlobal.Instance.guiStyleComponentMenuSlotTitle);
			GUI.color = Color.white;
			float num5 = 60f;
			float num6 = 120f;
			float num7 = 64f;
			Rect position5 = new Rect(this.tooltipRect.x + 10f, this.tooltipRect.y + num5, num7, num7);
			GUI.DrawTexture(position5, this.Ware.IconTexture());
			Rect position6 = new Rect(this.tooltipRect.x + 10f, this.tooltipRect.y + num5 + num6, 165f, num7);
			GUI.Label(position6, this.Ware.GetStatLineLeft(), PLGlobal.Instance.guiStyleComponentMenuExtraLineLeft);
			Rect position7 = new Rect(this.tooltipRect.x + 65f + num7, this.tooltipRect.y + num5 + num6, 60f, num7);
			GUI.Label(position7, this.Ware.GetStatLineRight(), PLGlobal.Instance.guiStyleComponentMenuExtraLineRight);
			// The extra lines repeat the stat columns 210 to the right, on the same row 180 below
			// the panel top.
			Rect position8 = new Rect(this.tooltipRect.x + 10f + 210f, this.tooltipRect.y + num5 + num6, 165f, num7);
			GUI.Label(position8, this.Ware.GetExtraLineLeft(), PLGlobal.Instance.guiStyleComponentMenuExtraLineLeft);
			Rect position9 = new Rect(this.tooltipRect.x + 65f + num7 + 210f, this.tooltipRect.y + num5 + num6, 60f, num7);
			GUI.Label(position9, this.Ware.GetExtraLineRight(), PLGlobal.Instance.guiStyleComponentMenuExtraLineRight);
			Rect position10 = new Rect(this.tooltipRect.x + 20f + num7, this.tooltipRect.y + 70f, num2 - 30f - num7, num6);
			GUI.Label(position10, this.Ware.Desc, PLGlobal.Instance.guiStyleMenuExtraSmallLabel);
			if (this.Price != -1)
			{
				GUI.color = Color.yellow;
				GUI.Label(new Rect(this.tooltipRect.x + 10f, this.tooltipRect.y + 40f, 200f, 30f), this.Price.ToString("N0") + " Cr", PLGlobal.Instance.guiStyleTraderItemPrice);
				GUI.color = Color.white;
			}
		}
	}

	public PLWare Ware;

	public int Price;

	public Vector2 MousePos;

	public GameObject VisualObj;

	protected Rect tooltipRect;
}
