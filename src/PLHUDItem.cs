/*
 * Base for menu-drawn controls. Draw records the rect and input flag so subclasses can read
 * DrawRect after calling it.
 */
using UnityEngine;

public class PLHUDItem
{
	protected PLMenu m_Menu;

	protected Rect m_DrawRect;

	protected bool m_InputEnabled;

	public PLHUDItem(PLMenu inMenu)
	{
		this.m_Menu = inMenu;
	}

	public Rect DrawRect
	{
		get
		{
			return this.m_DrawRect;
		}
		set
		{
			this.m_DrawRect = value;
		}
	}

	public virtual void Draw(Rect inRect, bool inputEnabled)
	{
		this.m_InputEnabled = inputEnabled;
		this.m_DrawRect = inRect;
	}
}
