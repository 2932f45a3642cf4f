/*
 * A confirmation dialog for kicking one player, who is given at construction. OnEnter builds the
 * question and the Yes/No buttons, and Draw closes the active menu once the player or its Photon
 * player is gone. Confirming marks the Photon player as unverified, sends that client a "KickSelf"
 * RPC, and schedules a forced leave four seconds later on the server.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PLKickPlayerMenu : PLMenu
{
	public PLKickPlayerMenu(PLPlayer inPlayer)
	{
		this.Player = inPlayer;
	}

	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.borderWidth = 0.3f;
		this.borderHeight = 0.3f;
		this.borderMinWidth = 600f;
		this.borderMinHeight = 300f;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		PLUIDynamicBasicMenu.Instance.Enter();
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		float yOffset = 0f;
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 0f), new Vector2(800f, 500f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Sliced));
		// Without a player the question is left out but the buttons are still built; Draw then
		// closes the menu on its first call.
		if (this.Player != null)
		{
			PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(0f, yOffset + 150f), new Vector2(800f, 120f)), Color.white, "Are you sure you want to kick: " + this.Player.GetPlayerName(false) + "?", 32, TextAnchor.MiddleCenter, false));
		}
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(new Vector2(-200f, yOffset - 50f), new Vector2(280f, 80f)), Color.white, "Yes", new ButtonClick(this.ClickConfirm), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(new Vector2(200f, yOffset - 50f), new Vector2(280f, 80f)), Color.white, "No", new ButtonClick(this.ClickCancel), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
	}

	private void ClickConfirm()
	{
		// Verified is cleared before the RPC goes out and before the timed leave is scheduled.
		this.Player.GetPhotonPlayer().Verified = false;
		this.Player.photonView.RPC("KickSelf", this.Player.GetPhotonPlayer(), new object[0]);
		// The coroutine runs on the server instance and acts four seconds after the RPC.
		PLServer.Instance.StartCoroutine(PLServer.Instance.ForceLeaveAfterSeconds(4f, this.Player.GetPhotonPlayer()));
		// CloseActiveMenu is called twice, once through the network manager's main menu and once
		// through this menu's own. When both refer to the same object, this closes the dialog and
		// then the menu beneath it.
		PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
		base.MainMenu.CloseActiveMenu();
	}

	private void ClickCancel()
	{
		base.MainMenu.CloseActiveMenu();
	}

	public override void Draw(bool inputEnabled = true)
	{
		// This covers a player who leaves while the dialog is open.
		if (this.Player == null || this.Player.GetPhotonPlayer() == null)
		{
			PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
			return;
		}
		PLUIDynamicBasicMenu.Instance.Activate();
	}

	private PLPlayer Player;
}
