/*
 * Base class for full-screen menus driven by PLMainMenu. Start stores the owning main menu. Update
 * records this frame's click state, the mouse position and how long the menu has been open. Draw
 * optionally darkens the screen, sizes a centred border rectangle from screen-relative fractions
 * within fixed limits, and draws the title; subclasses place their own content relative to
 * BorderRect.
 */
using System;
using UnityEngine;

public class PLMenu
{
	public virtual void Start(PLMainMenu inMainMenu)
	{
		this.MainMenu = inMainMenu;
	}

	public virtual bool AttemptCloseMenu()
	{
		return true;
	}

	public bool UserCanClose()
	{
		return this.userCanClose;
	}

	public virtual void OnEnter()
	{
	}

	public virtual void Update()
	{
		// Click state is sampled once per Update so drawing code reads the same values for the
		// whole frame.
		this.mouseUpThisFrame = PLInput.Instance.GetButtonUp(PLInput.EInputActionName.click);
		this.mouseDownHoldThisFrame = PLInput.Instance.GetButton(PLInput.EInputActionName.click);
		this.lifetime += Time.deltaTime;
		// The mouse y is flipped because Input.mousePosition counts up from the bottom, while GUI
		// rectangles count down from the top.
		this.MousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
	}

	public virtual void Draw(bool inputEnabled = true)
	{
		this.m_InputEnabled = inputEnabled;
		if (this.fullScreenDark)
		{
			GUI.color = new Color(0f, 0f, 0f, 0.75f);
			GUI.Box(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty, PLGlobal.Instance.guiStyleMenuBG);
			GUI.color = new Color(1f, 1f, 1f, 1f);
		}
		// The border is a fraction of the screen kept within limits: on 1920x1080 with the
		// defaults, 1728 wide clamps to 1500, and 972 tall stays within 500..1100.
		this.width = Mathf.Clamp(Screen.width * this.borderWidth, this.borderMinWidth, this.borderMaxWidth);
		this.height = Mathf.Clamp(Screen.height * this.borderHeight, this.borderMinHeight, this.borderMaxHeight);
		this.BorderRect = new Rect(Screen.width * 0.5f - this.width * 0.5f + this.PosOffset.x, Screen.height * 0.5f - this.height * 0.5f + this.PosOffset.y, this.width, this.height);
		float borderThickness = 2f;
		GUI.color = Color.white;
		// A white box 2 pixels larger on every side, covered next by a black box on BorderRect,
		// leaves a 2-pixel white outline.
		GUI.Box(new Rect(this.BorderRect.x - borderThickness, this.BorderRect.y - borderThickness, this.BorderRect.width + borderThickness * 2f, this.BorderRect.height + borderThickness * 2f), string.Empty, PLGlobal.Instance.guiStyleMenuBG);
		GUI.color = new Color(1f, 1f, 1f, 1f);
		GUI.color = Color.black;
		GUI.Box(this.BorderRect, string.Empty, PLGlobal.Instance.guiStyleMenuBG);
		GUI.color = new Color(1f, 1f, 1f, 1f);
		this.DrawHeader();
	}

	protected void DrawHeader()
	{
		// The title is uppercased and placed inside the border, inset by borderMargin on every
		// side.
		GUI.Label(new Rect(this.BorderRect.x + this.borderMargin, this.BorderRect.y + this.borderMargin, this.BorderRect.width - this.borderMargin * 2f, this.BorderRect.height - this.borderMargin * 2f), this.MenuTitle.ToUpper(), PLGlobal.Instance.guiStyleMenuHeader);
	}

	public virtual void OnClose()
	{
	}

	protected PLMainMenu MainMenu;

	public bool mouseUpThisFrame;

	public bool mouseDownHoldThisFrame;

	public Vector2 MousePosition;

	protected string MenuTitle = string.Empty;

	protected float borderMargin = 15f;

	protected float borderWidth = 0.9f;

	protected float borderHeight = 0.9f;

	protected float borderMinWidth = 500f;

	protected float borderMinHeight = 500f;

	protected float borderMaxWidth = 1500f;

	protected float borderMaxHeight = 1100f;

	protected float width;

	protected float height;

	/// <summary>
	/// Recomputed on every Draw, so it is only valid after the first Draw of a frame.
	/// </summary>
	protected Rect BorderRect;

	/// <summary>
	/// Read through UserCanClose; subclasses set it false for menus the player must not dismiss.
	/// </summary>
	protected bool userCanClose = true;

	/// <summary>
	/// Seconds since the menu started, added up in Update.
	/// </summary>
	protected float lifetime;

	protected float inputDelay = 0.25f;

	protected Color bgColor = new Color(0f, 0f, 0f, 0.975f);

	protected bool fullScreenDark = true;

	protected Vector2 PosOffset = Vector2.zero;

	protected bool m_InputEnabled;
}
