/*
 * Shows one error message with a Confirm button that closes the menu. The message is passed to the
 * constructor. OnEnter rebuilds the dynamic menu around it, and the first Draw after the label
 * exists turns on best-fit sizing so long messages fit the box.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PLErrorMessageMenu : PLMenu
{
	/// <summary>
	/// The text is stored here and only placed on screen in OnEnter.
	/// </summary>
	public PLErrorMessageMenu(string inErrorMsg)
	{
		this.m_ErrorMsg = inErrorMsg;
	}

	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.borderWidth = 0.3f;
		this.borderHeight = 0.3f;
		this.borderMinWidth = 600f;
		this.borderMinHeight = 400f;
	}

	private void ClickConfirm()
	{
		this.MainMenu.CloseActiveMenu();
	}

	public override void OnEnter()
	{
		base.OnEnter();
		PLUIDynamicBasicMenu.Instance.Enter();
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		// Reset so best-fit sizing is applied to the label created below.
		this.setupErrorMsg = false;
		float num = 0f;
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 0f), new Vector2(800f, 500f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Filled));
		this.errorMsg = new DBM_Text(new Rect(new Vector2(0f, num + 150f), new Vector2(800f, 260f)), Color.white, this.m_ErrorMsg, 42, TextAnchor.MiddleCenter, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(this.errorMsg);
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(new Vector2(0f, num - 100f), new Vector2(280f, 80f)), Color.white, "Confirm", new ButtonClick(this.ClickConfirm), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
	}

	public override void Draw(bool inputEnabled = true)
	{
		PLUIDynamicBasicMenu.Instance.Activate();
		// Element_Label exists only after the element is built, so the sizing is set on the first
		// Draw where it is non-null, then never again.
		if (this.errorMsg != null && this.errorMsg.Element_Label != null && !this.setupErrorMsg)
		{
			this.setupErrorMsg = true;
			this.errorMsg.Element_Label.resizeTextForBestFit = true;
			this.errorMsg.Element_Label.resizeTextMaxSize = 40;
			this.errorMsg.Element_Label.resizeTextMinSize = 10;
		}
	}

	private string m_ErrorMsg;

	private DBM_Text errorMsg;

	private bool setupErrorMsg;
}
