/*
 * Asks for an online player name in a dialog whose closing is turned off, built from dynamic-menu
 * commands each time it is entered. Every Draw copies the input field's text into the "PlayerName"
 * option, so the option follows the typing frame by frame. Continue replaces this menu with the
 * join-game menu, but only once that stored option is non-empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PLInputPlayerNameMenu : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.borderWidth = 0.6f;
		this.borderHeight = 0.4f;
		// With closing turned off, Continue is the way forward that this menu offers.
		this.userCanClose = false;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		PLUIDynamicBasicMenu.Instance.Enter();
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 0f), new Vector2(700f, 300f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Sliced));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(0f, 80f), new Vector2(400f, 90f)), Color.white, "Enter your online player name: ", 22, TextAnchor.UpperCenter, false));
		this.PlayerNameInput = new DBM_InputField(new Rect(new Vector2(0f, 0f), new Vector2(400f, 60f)));
		PLUIDynamicBasicMenu.Instance.AddCommand(this.PlayerNameInput);
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(new Vector2(0f, -100f), new Vector2(180f, 80f)), Color.white, "Continue", new ButtonClick(this.PressContinue), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
	}

	private void PressContinue()
	{
		// Reads the stored option, not the field; Draw writes one into the other on every frame.
		// An empty name leaves the menu open and shows no message.
		if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("PlayerName") != string.Empty)
		{
			base.MainMenu.CloseActiveMenu();
			base.MainMenu.AddActiveMenu(new PLJoinGameMenu());
		}
	}

	public override void Draw(bool inputEnabled = true)
	{
		PLUIDynamicBasicMenu.Instance.Activate();
		// While Field is null the copy is skipped, so the stored name keeps its previous value.
		if (this.PlayerNameInput.Field != null)
		{
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("PlayerName", this.PlayerNameInput.Field.text);
		}
	}

	private DBM_InputField PlayerNameInput;
}
