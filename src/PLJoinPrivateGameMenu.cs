/*
 * A password prompt for one private room, drawn with immediate-mode GUI inside the base border.
 * Join lowercases the password, stores its MD5 hash and the private flag on the network manager,
 * and then passes the stored room to the join menu's ActuallyJoinRoom, which still applies its own
 * capacity check. Cancel closes this menu.
 */
using System;
using UnityEngine;

public class PLJoinPrivateGameMenu : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.MenuTitle = "Join Private Game";
		this.borderWidth = 0.2f;
		this.borderHeight = 0.2f;
		this.borderMinWidth = 600f;
		this.borderMinHeight = 240f;
	}

	public override void Draw(bool inputEnabled = true)
	{
		base.Draw(inputEnabled);
		GUI.Label(PLGlobal.Instance.Offset(this.BorderRect, new Rect(15f, 55f, 300f, 40f)), "Enter password to join private game:", PLGlobal.Instance.guiStyleMenuSmallLabel);
		this.m_EnteredPassword = GUI.PasswordField(PLGlobal.Instance.Offset(this.BorderRect, new Rect(15f, 100f, 250f, 40f)), this.m_EnteredPassword, '*', PLGlobal.Instance.guiStyleMenuTextField);
		// GUI.Button runs before inputEnabled is checked, so the button is drawn and reacts to
		// clicks, but the click is ignored while input is disabled.
		if (GUI.Button(PLGlobal.Instance.Offset(this.BorderRect, new Rect(15f, 150f, 190f, 40f)), "Join Private Crew", PLGlobal.Instance.guiStyleMenuButton) && inputEnabled)
		{
			PLNetworkManager.Instance.IsPrivateGame = true;
			// Lowercasing makes the password case-insensitive: "Secret" and "SECRET" produce the
			// same hash.
			PLNetworkManager.Instance.PrivateGameHash = PLGlobal.GetMd5Hash(this.m_EnteredPassword.ToLower());
			this.m_JoinGameMenu.ActuallyJoinRoom(this.m_Room);
		}
		if (GUI.Button(PLGlobal.Instance.Offset(this.BorderRect, new Rect(300f, 150f, 150f, 40f)), "Cancel", PLGlobal.Instance.guiStyleMenuButton) && inputEnabled)
		{
			base.MainMenu.CloseActiveMenu();
		}
	}

	private string m_EnteredPassword;

	private RoomInfo m_Room;

	private PLJoinGameMenu m_JoinGameMenu;
}
