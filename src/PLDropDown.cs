/*
 * Draws a single-choice menu control each frame. It shows a blue box with the chosen option's text
 * and, while open, a column of option labels below it that select on mouse release. Clicks are
 * read from the owning menu's mouseUpThisFrame flag and cleared there once used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLDropDown : PLHUDItem
{
	private List<KeyValuePair<int, string>> m_Options;

	private int m_CurrentIndex;

	private bool m_IsOpen;

	public PLDropDown(PLMenu inMenu) : base(inMenu)
	{
	}

	public void AddOption(string inText)
	{
		// The key is the list position at the time of adding; the third option gets key 2. Draw
		// stores the key in CurrentIndex and indexes the list with it, so keys must match
		// positions.
		this.m_Options.Add(new KeyValuePair<int, string>(this.m_Options.Count, inText));
	}

	public override void Draw(Rect inRect, bool inputEnabled)
	{
		base.Draw(inRect, inputEnabled);
		// An out-of-range index resets to 0. With an empty list this also gives 0, and nothing is
		// drawn.
		if (this.CurrentIndex >= this.m_Options.Count || this.CurrentIndex < 0)
		{
			this.CurrentIndex = 0;
		}
		if (this.m_Options.Count > 0)
		{
			Graphics.DrawTexture(this.DrawRect, PLGlobal.Instance.WhitePixel, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, Color.blue);
			GUI.Label(this.DrawRect, this.m_Options[this.CurrentIndex].Value.ToString(), PLGlobal.Instance.guiStyleMenuSmallLabel);
			if (this.IsOpen)
			{
				// Rows start 5 units below the box and are one box-height apart. A box at y=100
				// with height 20 puts rows at y=125, 145, 165 and so on.
				float num = inRect.yMax + 5f;
				foreach (KeyValuePair<int, string> current in this.m_Options)
				{
					Rect rect = new Rect(inRect.x, num, inRect.width, inRect.height);
					GUI.Label(rect, current.Value.ToString(), PLGlobal.Instance.guiStyleMenuSmallLabel);
					if (this.m_Menu.mouseUpThisFrame && rect.Contains(this.m_Menu.MousePosition))
					{
						this.IsOpen = false;
						// Clearing the flag consumes the click, so the check below and any later
						// reader of the flag this frame see no release.
						this.m_Menu.mouseUpThisFrame = false;
						this.CurrentIndex = current.Key;
						break;
					}
					num += inRect.height;
				}
			}
			// A release no row took opens the list if it lands on the box, and closes it anywhere
			// else.
			if (this.m_Menu.mouseUpThisFrame)
			{
				if (inRect.Contains(this.m_Menu.MousePosition))
				{
					this.IsOpen = true;
					this.m_Menu.mouseUpThisFrame = false;
				}
				else
				{
					this.IsOpen = false;
				}
			}
		}
	}

	public List<KeyValuePair<int, string>> Options
	{
		get
		{
			return this.m_Options;
		}
		set
		{
			this.m_Options = value;
		}
	}

	public int CurrentIndex
	{
		get
		{
			return this.m_CurrentIndex;
		}
		set
		{
			this.m_CurrentIndex = value;
		}
	}

	public bool IsOpen
	{
		get
		{
			return this.m_IsOpen;
		}
		set
		{
			this.m_IsOpen = value;
		}
	}
}
