/*
 * One entry in the main menu's tree of animated text choices. Each choice registers itself with
 * PLMainMenu on construction, and AddSubChoice builds children linked back to their parent. Draw
 * sets the style, target colour and target position for the current depth and moves the menu's
 * shared CurrentY cursor down; Update then eases the real colour and position toward those targets
 * and handles hover and click. Hover only selects a choice whose depth and parent match the menu's
 * current depth and current choice, so only one level of the tree responds at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLMenuChoice
{
	/// <summary>
	/// Root constructor: it sets no Name, Tip, parent or action.
	/// </summary>
	public PLMenuChoice(bool inIsRootChoice, PLMainMenu inMenu)
	{
		this.IsRootChoice = inIsRootChoice;
		// Registration happens before the styles are set up, so the menu holds the choice from the
		// moment it is built.
		inMenu.AddChoice(this);
		this.MyTextStyle.alignment = TextAnchor.MiddleLeft;
		this.MyTextStyle.font = inMenu.MenuFont;
		this.MyTipStyle.font = inMenu.MenuFont;
		this.MyTipStyle.fontSize = 12;
		this.MyTipStyle.fontStyle = FontStyle.Italic;
	}

	public PLMenuChoice(string inName, string inTip, PLMenuChoice.OnActivateDel inOnActivate, PLMainMenu inMenu, PLMenuChoice inParent)
	{
		this.Name = inName;
		this.Tip = inTip;
		this.IsRootChoice = false;
		this.OnActivate = inOnActivate;
		this.ParentChoice = inParent;
		inMenu.AddChoice(this);
		this.MyTextStyle.alignment = TextAnchor.MiddleLeft;
		this.MyTextStyle.font = inMenu.MenuFont;
		this.MyTipStyle.font = inMenu.MenuFont;
		this.MyTipStyle.fontSize = 12;
		this.MyTipStyle.fontStyle = FontStyle.Italic;
	}

	public PLMenuChoice AddSubChoice(string inName, string inTip, PLMenuChoice.OnActivateDel inOnActivate, PLMainMenu inMenu)
	{
		// The new child gets this choice as its parent, which is what Update and ChangeIndex use
		// to match it to the open level.
		PLMenuChoice subChoice = new PLMenuChoice(inName, inTip, inOnActivate, inMenu, this);
		this.SubChoices.Add(subChoice);
		return subChoice;
	}

	/// <summary>
	/// Resets only direct children, pushing them off to the left so they slide in again.
	/// </summary>
	public void ResetChildren()
	{
		foreach (PLMenuChoice subChoice in this.SubChoices)
		{
			subChoice.ResetValues();
		}
	}

	public void ResetValues()
	{
		// A random extra offset of 50 to 400 puts each child between -850 and -1200, so siblings
		// slide in at different speeds.
		this.MyCurrentXOffset = -800f - UnityEngine.Random.Range(50f, 400f);
		this.MyTextColor = Color.black;
	}

	public void Draw(int depth, PLMainMenu menu, bool isActive)
	{
		// Depth is saved for Update, which only reacts when it equals the menu's current depth.
		this.Depth = depth;
		switch (depth)
		{
		case 0:
			this.MyTextStyle.fontSize = 34;
			if (this == menu.CurrentChoiceSelection || isActive)
			{
				// At the top level the selected or active choice turns black and the others white;
				// at depth 1 it is white against grey.
				this.TargetColor = Color.black;
			}
			else
			{
				this.TargetColor = Color.white;
			}
			break;
		case 1:
			this.MyTextStyle.fontSize = 22;
			if (this == menu.CurrentChoiceSelection || isActive)
			{
				this.TargetColor = Color.white;
			}
			else
			{
				this.TargetColor = Color.grey;
			}
			break;
		default:
			this.MyTextStyle.fontSize = 16;
			this.TargetColor = Color.white;
			break;
		}
		// The target is read from the shared cursor before this choice moves it, so choices stack
		// in the order they are drawn.
		this.TargetCurrentY = menu.CurrentY;
		if (this.IsHidden)
		{
			this.TargetCurrentXOffset = -800f;
		}
		else
		{
			this.TargetCurrentXOffset = 0f;
		}
		if (depth > 0)
		{
			// Each depth is indented 50 pixels from a 5% left margin; the menu's MenuItemWidth and
			// MenuItemHeight arrays need an entry for every depth drawn.
			this.DrawRect = new Rect(Screen.width * 0.05f + 50f * depth + this.MyCurrentXOffset, this.MyCurrentY, menu.MenuItemWidth[depth], menu.MenuItemHeight[depth]);
		}
		else
		{
			this.DrawRect = new Rect(Screen.width * 0.05f + 50f * depth + this.MyCurrentXOffset, this.MyCurrentY, menu.MenuItemWidth[depth], menu.MenuItemHeight[depth]);
		}
		// Hidden choices do not move the cursor, so visible siblings close up the gap.
		if (!this.IsHidden)
		{
			menu.CurrentY += menu.MenuItemHeight[depth];
		}
		this.MyTextStyle.normal.textColor = this.MyTextColor;
		GUI.Label(this.DrawRect, this.Name, this.MyTextStyle);
		if (this == menu.CurrentChoiceSelection && !this.IsHidden)
		{
			Rect position = new Rect(this.DrawRect.x + 30f, this.DrawRect.yMax + 3f, 250f, 20f);
			this.MyTipStyle.normal.textColor = Color.white;
			GUI.Label(position, this.Tip, this.MyTipStyle);
			// The space kept for the tip is twice its wrapped height at 250 wide, and
			// ExtendedDrawRect grows by that plus 3 so hovering over the tip keeps the selection.
			float tipHeight = this.MyTipStyle.CalcHeight(new GUIContent(this.Tip), 250f) * 2f;
			menu.CurrentY += tipHeight;
			this.ExtendedDrawRect = new Rect(this.DrawRect.x, this.DrawRect.y, this.DrawRect.width, this.DrawRect.height + tipHeight + 3f);
		}
		else
		{
			this.ExtendedDrawRect = this.DrawRect;
		}
	}

	public void Update(PLMainMenu menu)
	{
		// Each value moves a fraction of deltaTime*14 of the way to its target per frame, an
		// ease-out that slows as it nears the target.
		this.MyTextColor = Color.Lerp(this.MyTextColor, this.TargetColor, Time.deltaTime * 14f);
		this.MyCurrentY = Mathf.Lerp(this.MyCurrentY, this.TargetCurrentY, Time.deltaTime * 14f);
		this.MyCurrentXOffset = Mathf.Lerp(this.MyCurrentXOffset, this.TargetCurrentXOffset, Time.deltaTime * 14f);
		Vector2 mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		// Only a visible choice of the open level, under the mouse, can take the selection.
		if (this.ExtendedDrawRect.Contains(mousePosition) && menu.CurrentDepth == this.Depth && menu.CurrentMenuChoice == this.ParentChoice && !this.IsHidden)
		{
			menu.CurrentChoiceSelection = this;
			if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.click))
			{
				// The click fires the choice that was just selected, which is this one.
				menu.CurrentChoiceSelection.OnActivate();
			}
		}
	}

	/// <summary>
	/// Returns this choice's position among the parent's children, or -1 if it is not among them.
	/// </summary>
	private int GetIndex(PLMenuChoice inParentChoice)
	{
		int index = 0;
		foreach (PLMenuChoice subChoice in inParentChoice.SubChoices)
		{
			if (subChoice == this)
			{
				return index;
			}
			index++;
		}
		return -1;
	}

	public void ChangeIndex(PLMainMenu menu, bool isUp)
	{
		PLMenuChoice parentChoice = this.ParentChoice;
		if (this.ParentChoice != null)
		{
			int index = this.GetIndex(parentChoice);
			if (index != -1)
			{
				if (isUp)
				{
					index--;
				}
				else
				{
					index++;
				}
			}
			// Moving past either end wraps: with 3 children, down from index 2 gives 3 and becomes
			// 0, and up from 0 gives -1 and becomes 2.
			if (index >= parentChoice.SubChoices.Count)
			{
				index = 0;
			}
			else if (index < 0)
			{
				index = parentChoice.SubChoices.Count - 1;
			}
			// Only the selection moves; the order of SubChoices is unchanged.
			menu.CurrentChoiceSelection = parentChoice.SubChoices[index];
		}
	}

	public bool IsActive
	{
		get
		{
			return this.m_IsActive;
		}
		set
		{
			this.m_IsActive = value;
		}
	}

	public bool IsRootChoice
	{
		get
		{
			return this.m_IsRootChoice;
		}
		set
		{
			this.m_IsRootChoice = value;
		}
	}

	public bool IsSelected
	{
		get
		{
			return this.m_IsSelected;
		}
		set
		{
			this.m_IsSelected = value;
		}
	}

	public string Name
	{
		get
		{
			return this.m_Name;
		}
		set
		{
			this.m_Name = value;
		}
	}

	public PLMenuChoice.OnActivateDel OnActivate
	{
		get
		{
			return this.m_OnActivate;
		}
		set
		{
			this.m_OnActivate = value;
		}
	}

	public List<PLMenuChoice> SubChoices
	{
		get
		{
			return this.m_SubChoices;
		}
		set
		{
			this.m_SubChoices = value;
		}
	}

	public string Tip
	{
		get
		{
			return this.m_Tip;
		}
		set
		{
			this.m_Tip = value;
		}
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

	public Rect ExtendedDrawRect
	{
		get
		{
			return this.m_ExtendedDrawRect;
		}
		set
		{
			this.m_ExtendedDrawRect = value;
		}
	}

	public PLMenuChoice ParentChoice
	{
		get
		{
			return this.m_ParentChoice;
		}
		set
		{
			this.m_ParentChoice = value;
		}
	}

	private PLMenuChoice m_ParentChoice;

	private bool m_IsSelected;

	private bool m_IsActive;

	private string m_Name;

	private string m_Tip;

	private UnityEngine.Rect m_DrawRect = default(UnityEngine.Rect);

	private UnityEngine.Rect m_ExtendedDrawRect = default(UnityEngine.Rect);

	private int Depth;

	private bool m_IsRootChoice;

	private List<PLMenuChoice> m_SubChoices = new List<PLMenuChoice>();

	private GUIStyle MyTextStyle = new GUIStyle();

	private GUIStyle MyTipStyle = new GUIStyle();

	private PLMenuChoice.OnActivateDel m_OnActivate;

	private Color MyTextColor = Color.white;

	private Color TargetColor = Color.white;

	/// <summary>
	/// Choices start 400 pixels above the top and slide down to their place.
	/// </summary>
	private float MyCurrentY = -400f;

	public float TargetCurrentY = -400f;

	private float MyCurrentXOffset = -400f;

	private float TargetCurrentXOffset = -400f;

	/// <summary>
	/// New choices start hidden, so nothing shows until the menu unhides them.
	/// </summary>
	public bool IsHidden = true;

	public delegate void OnActivateDel();
}
