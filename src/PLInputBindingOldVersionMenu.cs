/*
 * Warns that the input-bindings file is an old version and offers to replace it with the defaults
 * or skip. The player cannot close it any other way. Recreating also resets the controls menu's
 * active category. With XR enabled, the choice is made without asking.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.XR;

public class PLInputBindingOldVersionMenu : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.borderWidth = 0.6f;
		this.borderHeight = 0.4f;
		this.borderMinWidth = 580f;
		this.borderMinHeight = 340f;
		this.userCanClose = false;
		this.MenuTitle = "Input Bindings File: Old Version";
	}

	public override void OnEnter()
	{
		base.OnEnter();
		PLUIDynamicBasicMenu.Instance.Enter();
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 0f), new Vector2(900f, 780f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Filled));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(0f, 200f), new Vector2(800f, 420f)), Color.white, "Your input bindings file seems to be a older version! We highly recommend you Recreate Default File to replace your binding file with the new default. \n\nINFO: Recreating the default file will erase any modifications you may have made to your bindings file!", 25, TextAnchor.MiddleCenter, false));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(-200f, -50f, 280f, 80f), Color.white, "Recreate Default File (Latest Version)", new ButtonClick(this.ClickRecreateBindings), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(200f, -50f, 280f, 80f), Color.white, "Skip (Not Recommended)", new ButtonClick(this.ClickSkip), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
	}

	private void ClickRecreateBindings()
	{
		// Replaces the bindings file with the defaults, losing any custom bindings.
		PLInput.Instance.RecreateDefaultBindings();
		// As the controls menu's own reset does: its buttons still point at the replaced controllers.
		PLUIControlsMenu.Instance.ResetActiveCategory();
		this.MainMenu.CloseActiveMenu();
	}

	private void ClickSkip()
	{
		this.MainMenu.CloseActiveMenu();
	}

	public override void Draw(bool inputEnabled = true)
	{
		// In XR the warning is not shown: the first Draw recreates the bindings and closes the
		// menu without waiting for a click.
		if (XRSettings.enabled)
		{
			this.ClickRecreateBindings();
		}
		PLUIDynamicBasicMenu.Instance.Activate();
	}
}
