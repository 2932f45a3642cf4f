/*
 * Modal prompt that asks whether to enable in-game voice chat and stores the choice in the
 * `VoiceChatEnabled` option. `Start` sets the border and makes the menu unclosable. `OnEnter`
 * builds the prompt as commands in the shared dynamic menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PLVoiceChatActivationMenu : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.borderWidth = 0.6f;
		this.borderHeight = 0.4f;
		this.borderMinWidth = 580f;
		this.borderMinHeight = 340f;
		// With `userCanClose` false, the player must pick one of the two buttons.
		this.userCanClose = false;
		this.MenuTitle = "Activate Voice Chat?";
	}

	public override void OnEnter()
	{
		base.OnEnter();
		PLUIDynamicBasicMenu.Instance.Enter();
		// Clears commands left in the shared dynamic menu by earlier menus before adding this
		// prompt's background, text and buttons.
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		float d = 0f;
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 0f), new Vector2(1200f, 800f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, UnityEngine.UI.Image.Type.Sliced));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(0f, d + 150f), new Vector2(800f, 450f)), Color.white, "PULSAR includes built-in voice chat functionality. Do you want to enable this functionality? \n\nINFO: Disabling voice chat will prevent you from hearing or communicating with other players.", 30, TextAnchor.MiddleCenter, false));
		// Enable sits 250 px left of centre and disable 250 px right, both 100 px below centre.
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(new Vector2(-250f, d - 100f), new Vector2(320f, 120f)), Color.white, "ENABLE\nIn-Game Voice Chat", new ButtonClick(this.ClickConfirm), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(new Vector2(250f, d - 100f), new Vector2(320f, 120f)), Color.white, "DISABLE\nIn-Game Voice Chat", new ButtonClick(this.ClickCancel), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
	}

	private void ClickConfirm()
	{
		// Stored as the string `1`; cancelling stores `0`. Either choice closes the menu.
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("VoiceChatEnabled", "1");
		this.MainMenu.CloseActiveMenu();
	}

	private void ClickCancel()
	{
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("VoiceChatEnabled", "0");
		this.MainMenu.CloseActiveMenu();
	}

	public override void Draw(bool inputEnabled = true)
	{
		// All visible content comes from the commands added in `OnEnter`, so each frame only keeps
		// the dynamic menu active; `base.Draw` is not called.
		PLUIDynamicBasicMenu.Instance.Activate();
	}
}
