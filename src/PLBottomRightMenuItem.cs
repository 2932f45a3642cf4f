/*
 * A sliding panel anchored to the screen's right edge, holding a title and a stack of sub-items.
 * Draw sets the targets: an on-screen or off-screen X from Visible, a Y that puts the panel's
 * bottom at startBottomY, and a TargetHeight of 50 plus the sub-items' heights. Update eases the
 * current values toward those targets, so the two must be called repeatedly together. Draw returns
 * CurrentHeight so that a caller can stack panels upward.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLBottomRightMenuItem
{
	public PLBottomRightMenuItem(string inTitle)
	{
		this.Title = inTitle;
	}

	public virtual void Start()
	{
		// Starts 50 px past the right edge, so the first Updates slide the panel in.
		this.CurrentX = Screen.width + 50;
		this.TargetHeight = 40f;
	}

	public virtual void Update()
	{
		// A factor of deltaTime × 4 moves about 6.7% of the remaining distance per frame at 60
		// fps, easing in without an exact arrival.
		this.CurrentHeight = Mathf.Lerp(this.CurrentHeight, this.TargetHeight, Time.deltaTime * 4f);
		this.CurrentX = Mathf.Lerp(this.CurrentX, this.TargetX, Time.deltaTime * 4f);
		this.CurrentY = Mathf.Lerp(this.CurrentY, this.TargetY, Time.deltaTime * 4f);
		foreach (PLBottomRightMenuSubItemBase subItem in this.AllSubMenuItems)
		{
			if (subItem != null)
			{
				subItem.Update();
			}
		}
	}

	public virtual float Draw(float startBottomY, bool heightOnly)
	{
		GUI.color = Color.white;
		float num = 0f;
		// A hidden panel stops drawing and reports zero height once it has slid more than 25 px
		// past the edge.
		if (!this.Visible && this.CurrentX > Screen.width + 25)
		{
			return 0f;
		}
		if (this.Visible)
		{
			this.TargetX = Screen.width - PLBottomRightMenu.MenuWidth - 5f;
		}
		else
		{
			this.TargetX = Screen.width + 50;
		}
		// On the first real draw, height and Y snap to their targets, so the panel doesn't grow
		// from zero.
		if (this.FirstDraw && !heightOnly)
		{
			this.CurrentHeight = this.TargetHeight;
			this.CurrentY = startBottomY - this.TargetHeight;
			this.FirstDraw = false;
		}
		// The background is only drawn on Repaint events; layout and input passes skip it.
		if (!heightOnly && Event.current.type == EventType.Repaint)
		{
			Graphics.DrawTexture(new Rect(this.CurrentX, this.CurrentY, PLBottomRightMenu.MenuWidth, this.CurrentHeight), PLGlobal.Instance.BlackPixel_84);
		}
		this.TargetY = startBottomY - this.CurrentHeight;
		if (!heightOnly)
		{
			GUI.Label(new Rect(this.CurrentX + 20f, this.CurrentY + 20f, PLBottomRightMenu.MenuWidth, 30f), this.Title, PLGlobal.Instance.guiStyleBottomRightMenuItemTitle);
		}
		num += 50f;
		float num2 = 0f;
		foreach (PLBottomRightMenuSubItemBase subItem in this.AllSubMenuItems)
		{
			if (subItem != null)
			{
				// Sub-items stack downward below the 50-pixel title area, and heightOnly passes
				// through to them.
				num2 += subItem.Draw(this.CurrentX, this.CurrentY + 50f + num2, heightOnly);
			}
		}
		num += num2;
		this.TargetHeight = num;
		return this.CurrentHeight;
	}

	public string Title;

	public float CurrentX;

	public float TargetX;

	public float CurrentY;

	public float TargetY;

	public float CurrentHeight;

	public float TargetHeight;

	public bool Expanded;

	public int SortRank;

	private bool FirstDraw = true;

	public List<PLBottomRightMenuSubItemBase> AllSubMenuItems = new List<PLBottomRightMenuSubItemBase>();

	public bool Visible = true;
}
