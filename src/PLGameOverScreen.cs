/*
 * Shows the crew-perished screen with run statistics and the Retry, Load and Leave choices.
 * OnEnter builds the layout. Retry and Load work only on the master client, and other players get
 * greyed buttons that do nothing. Update closes the screen once the ship is no longer destroyed or
 * the server is gone. Draw fills in the statistics each frame and delays making the menu visible.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PLGameOverScreen : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.borderWidth = 0.6f;
		this.borderHeight = 0.4f;
		this.borderMinWidth = 580f;
		this.borderMinHeight = 340f;
		// The player cannot dismiss this screen; it closes only through its buttons or Update.
		this.userCanClose = false;
		this.MenuTitle = "Your Crew Has Perished!";
	}

	public override void OnEnter()
	{
		base.OnEnter();
		PLUIDynamicBasicMenu.Instance.Enter();
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		float num = 0f;
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 0f), new Vector2(1200f, 800f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Filled));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(0f, num + 150f), new Vector2(800f, 450f)), Color.red, "Your Crew Has Perished!", 36, TextAnchor.MiddleCenter, false));
		this.infoTextLeft = new DBM_Text(new Rect(new Vector2(0f, num + 40f), new Vector2(800f, 450f)), Color.white, string.Empty, 24, TextAnchor.MiddleLeft, false);
		this.infoTextRight = new DBM_Text(new Rect(new Vector2(0f, num + 40f), new Vector2(800f, 450f)), Color.white, string.Empty, 24, TextAnchor.MiddleRight, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(this.infoTextLeft);
		PLUIDynamicBasicMenu.Instance.AddCommand(this.infoTextRight);
		// Non-host players get a grey label and a handler that does nothing, so the button still
		// shows but has no effect.
		if (PhotonNetwork.isMasterClient)
		{
			PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(new Vector2(-320f, num - 100f), new Vector2(280f, 120f)), Color.white, "Retry", new ButtonClick(this.ClickRetry), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
		}
		else
		{
			PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(new Vector2(-320f, num - 100f), new Vector2(280f, 120f)), Color.grey, "Retry (Host Only)", new ButtonClick(this.ClickBlank), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
		}
		if (PhotonNetwork.isMasterClient)
		{
			PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(new Vector2(0f, num - 100f), new Vector2(280f, 120f)), Color.white, "Load", new ButtonClick(this.ClickLoad), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
		}
		else
		{
			PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(new Vector2(0f, num - 100f), new Vector2(280f, 120f)), Color.grey, "Load (Host Only)", new ButtonClick(this.ClickBlank), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
		}
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(new Vector2(320f, num - 100f), new Vector2(280f, 120f)), Color.white, "Leave", new ButtonClick(this.ClickLeave), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
	}

	/// <summary>
	/// Target for the greyed host-only buttons.
	/// </summary>
	private void ClickBlank()
	{
	}

	private void ClickLoad()
	{
		// Checks for host again, since the host can change after OnEnter built the buttons.
		if (PhotonNetwork.isMasterClient)
		{
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLInGameLoadMenu());
		}
	}

	private void ClickRetry()
	{
		if (PhotonNetwork.isMasterClient)
		{
			// Resets the game clock, tells the other clients to retry, closes this screen, and
			// starts the server coroutine that waits for them; the loader is then marked as
			// waiting on the network.
			PLNetworkManager.Instance.Stats_GameStartTime = Time.realtimeSinceStartup;
			PLServer.Instance.photonView.RPC("ClientRetryGame", PhotonTargets.Others, new object[0]);
			PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
			PLServer.Instance.StartCoroutine("ServerWaitForRetryMessageSentToClients");
			PLLoader.Instance.IsWaitingOnNetwork = true;
		}
	}

	private void ClickLeave()
	{
		PLNetworkManager.Instance.OnLeaveGame(false);
		PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
	}

	public override void Update()
	{
		base.Update();
		// TimeActive drives the reveal delay in Draw.
		this.TimeActive += Time.deltaTime;
		// Closes the screen as soon as the server is missing or the ship is no longer destroyed,
		// for example after a retry or load starts.
		if (PLServer.Instance == null || !PLServer.Instance.PlayerShipIsDestroyed)
		{
			PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
		}
	}

	public override void Draw(bool inputEnabled = true)
	{
		string text = string.Empty;
		string text2 = string.Empty;
		text += "Number Of Jumps: \n";
		text2 += PLNetworkManager.Instance.NumJumps + " \n";
		text += "Enemies Destroyed: \n";
		text2 += PLNetworkManager.Instance.NumEnemiesDestroyed + " \n";
		text += "Game Time: \n";
		// Seconds are converted to minutes with one decimal, e.g. 150 seconds gives "2.5 min".
		text2 += (PLNetworkManager.Instance.Stats_GameEndTime / 60f).ToString("0.0") + " min\n";
		if (this.infoTextLeft != null && this.infoTextLeft.Element_Label != null)
		{
			this.infoTextLeft.Element_Label.text = text;
			// The right label is written together with the left one, as both were created together
			// in OnEnter.
			this.infoTextRight.Element_Label.text = text2;
		}
		// The menu is shown after 10 seconds or on a click, but never before 2 seconds: a click at
		// 1 second sets ShouldDraw, yet Activate waits until TimeActive passes 2.
		if (this.TimeActive > 10f || PLInput.Instance.GetButton(PLInput.EInputActionName.click))
		{
			this.ShouldDraw = true;
		}
		if (this.ShouldDraw && this.TimeActive > 2f)
		{
			PLUIDynamicBasicMenu.Instance.Activate();
		}
	}

	private DBM_Text infoTextLeft;

	private DBM_Text infoTextRight;

	private float TimeActive;

	private bool ShouldDraw;
}
