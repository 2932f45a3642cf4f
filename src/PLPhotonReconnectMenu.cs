/*
 * Blocking dialog shown when the Photon Cloud connection fails. OnEnter fills the shared dynamic
 * menu with a status line and two buttons: one to reconnect, one to go offline. Draw shows the
 * detailed connection state each frame, hides the reconnect button for 3 seconds after each
 * attempt, and closes the menu by itself once the connection is ready.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PLPhotonReconnectMenu : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.borderWidth = 0.3f;
		this.borderHeight = 0.3f;
		this.borderMinWidth = 680f;
		this.borderMinHeight = 400f;
		// The player cannot dismiss this menu; it closes only through the buttons or a successful
		// connection.
		this.userCanClose = false;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		PLUIDynamicBasicMenu.Instance.Enter();
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 0f), new Vector2(800f, 600f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Sliced));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(0f, 150f), new Vector2(800f, 120f)), Color.white, "Connection failure to Photon Cloud!", 42, TextAnchor.MiddleCenter, false));
		// The status text is kept in a field so Draw can rewrite its label every frame.
		this.connStateText = new DBM_Text(new Rect(new Vector2(0f, 90f), new Vector2(600f, 240f)), Color.grey, string.Empty, 18, TextAnchor.MiddleCenter, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(this.connStateText);
		this.reconnectBtn = new DBM_Button(new Rect(-200f, 0f, 280f, 80f), Color.white, "Try To Reconnect", new ButtonClick(this.ClickTryToReconnect), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(this.reconnectBtn);
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(200f, 0f, 280f, 80f), Color.white, "Go Offline", new ButtonClick(this.ClickOffline), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
	}

	private void ClickTryToReconnect()
	{
		if (PhotonNetwork.offlineMode)
		{
			// Offline mode is turned off first so the connect call reaches the cloud and not the
			// local offline session.
			PhotonNetwork.offlineMode = false;
		}
		PLGlobal.ConnectToPhotonUsingSavedRegion();
		// Stamping the time makes Draw hide the button for the next 3 seconds, so repeated clicks
		// do not start overlapping attempts.
		this.TimeStartTryingToConnect = Time.time;
	}

	private void ClickOffline()
	{
		PhotonNetwork.offlineMode = true;
		this.MainMenu.CloseActiveMenu();
	}

	public override void Draw(bool inputEnabled = true)
	{
		PLUIDynamicBasicMenu.Instance.Activate();
		// lifetime comes from the base Update; the 1-second wait keeps the menu from closing on
		// the same frame it opens.
		if (PhotonNetwork.connectedAndReady && this.lifetime > 1f)
		{
			this.MainMenu.CloseActiveMenu();
		}
		// Both checks are needed because the label exists only after the dynamic menu has built
		// the element.
		if (this.connStateText != null && this.connStateText.Element_Label != null)
		{
			this.connStateText.Element_Label.text = "Current Connection State: " + PhotonNetwork.connectionStateDetailed.ToString();
		}
		if (this.reconnectBtn != null && this.reconnectBtn.element != null)
		{
			// TimeStartTryingToConnect starts at 0, so before any attempt the button is visible
			// once the game clock passes 3 seconds.
			this.reconnectBtn.element.Root.SetActive(Time.time - this.TimeStartTryingToConnect > 3f);
		}
	}

	public bool WaitingToConnect;

	public float TimeStartTryingToConnect;

	private DBM_Button reconnectBtn;

	private DBM_Text connStateText;
}
