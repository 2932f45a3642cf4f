/*
 * Lets a player edit the current game's privacy, password and ship name, and sends the changes to
 * the master client. Start records the current privacy flag and ship name. OnEnter rebuilds the
 * shared dynamic menu with labels, two input fields, an On/Off pair, and Back and Apply buttons.
 * Draw runs repeatedly: it recolours the pair from m_IsPrivateRoom, configures each input field
 * once its Field exists, and shows the password row only for a private game. Apply sends the
 * settings RPC, then a rename only if the typed name differs from the one recorded at Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PLEditGameSettingsMenu : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.MenuTitle = "Edit Game Settings";
		// Seeds the toggle from the live network setting so the first Draw highlights the current
		// choice before any click.
		this.m_IsPrivateRoom = PLNetworkManager.Instance.IsPrivateGame;
		// Captured once at Start, not in OnEnter; UpdateShipName compares the typed text against
		// this value, not against the ship's live name.
		this.CachedShipName = PLEncounterManager.Instance.PlayerShip.ShipName;
		this.borderMinHeight = 430f;
		this.borderMinWidth = 650f;
		this.borderWidth = 0.5f;
		this.borderHeight = 0.5f;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		PLUIDynamicBasicMenu.Instance.Enter();
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		// num is the vertical base for every row; rows sit at num+200, +100, 0, -100 and -180, so
		// changing it moves the whole form.
		float num = 0f;
		// New input fields are created below, so the one-time setup in Draw must run again for
		// them.
		this.setupShipNameField = false;
		this.setupPasswordField = false;
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 0f), new Vector2(800f, 540f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Filled));
		// The game-name row is added only inside a Photon room, because it reads room.name.
		if (PhotonNetwork.room != null)
		{
			PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(-200f, num + 200f), new Vector2(250f, 60f)), Color.white, "Game Name: ", 24, TextAnchor.MiddleLeft, false));
			PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(110f, num + 200f), new Vector2(350f, 60f)), Color.white, PhotonNetwork.room.name, 24, TextAnchor.MiddleRight, false));
		}
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(-200f, num + 100f), new Vector2(250f, 60f)), Color.white, "Ship Name: ", 24, TextAnchor.MiddleLeft, false));
		this.ShipNameInput = new DBM_InputField(new Rect(new Vector2(110f, num + 100f), new Vector2(350f, 60f)));
		PLUIDynamicBasicMenu.Instance.AddCommand(this.ShipNameInput);
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(-200f, num), new Vector2(250f, 60f)), Color.white, "Private Game: ", 24, TextAnchor.MiddleLeft, false));
		this.PrivateGame_On = new DBM_Button(new Rect(new Vector2(60f, num), new Vector2(150f, 60f)), Color.white, "On", new ButtonClick(this.TurnOnPrivateGame), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(this.PrivateGame_On);
		this.PrivateGame_Off = new DBM_Button(new Rect(new Vector2(210f, num), new Vector2(150f, 60f)), Color.white, "Off", new ButtonClick(this.TurnOffPrivateGame), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(this.PrivateGame_Off);
		// passText and PasswordInput are kept in fields so Draw can hide this row when the game is
		// public.
		this.passText = new DBM_Text(new Rect(new Vector2(-200f, num - 100f), new Vector2(150f, 60f)), Color.white, "Password: ", 24, TextAnchor.MiddleLeft, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(this.passText);
		this.PasswordInput = new DBM_InputField(new Rect(new Vector2(110f, num - 100f), new Vector2(350f, 60f)));
		PLUIDynamicBasicMenu.Instance.AddCommand(this.PasswordInput);
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(new Vector2(-200f, num - 180f), new Vector2(180f, 80f)), Color.white, "Back", new ButtonClick(this.Back), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(new Vector2(200f, num - 180f), new Vector2(180f, 80f)), Color.white, "Apply", new ButtonClick(this.Apply), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
	}

	private void TurnOnPrivateGame()
	{
		this.m_IsPrivateRoom = true;
	}

	private void TurnOffPrivateGame()
	{
		this.m_IsPrivateRoom = false;
	}

	private void Apply()
	{
		if (this.m_IsPrivateRoom)
		{
			// The password is lowercased before hashing, so "Secret" and "secret" send the same
			// MD5 hash.
			PLServer.Instance.photonView.RPC("EditGameSettings", PhotonTargets.MasterClient, new object[]
			{
				PLGlobal.GetMd5Hash(this.PasswordInput.Field.text.ToLower())
			});
		}
		else
		{
			// An empty string is sent for a public game.
			PLServer.Instance.photonView.RPC("EditGameSettings", PhotonTargets.MasterClient, new object[]
			{
				string.Empty
			});
		}
		// The rename is sent before the menu closes, while ShipNameInput still holds the typed
		// text.
		this.UpdateShipName();
		this.MainMenu.CloseActiveMenu();
	}

	private void Back()
	{
		this.MainMenu.CloseActiveMenu();
	}

	public override void Draw(bool inputEnabled = true)
	{
		PLUIDynamicBasicMenu.Instance.Activate();
		// The selected choice gets the normal colours and the other the muted ones; Button stays
		// null until the element is built, hence the checks.
		if (this.m_IsPrivateRoom)
		{
			if (this.PrivateGame_On.Button != null)
			{
				this.PrivateGame_On.Button.colors = PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock;
			}
			if (this.PrivateGame_Off.Button != null)
			{
				this.PrivateGame_Off.Button.colors = PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock_Muted;
			}
		}
		else
		{
			if (this.PrivateGame_On.Button != null)
			{
				this.PrivateGame_On.Button.colors = PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock_Muted;
			}
			if (this.PrivateGame_Off.Button != null)
			{
				this.PrivateGame_Off.Button.colors = PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock;
			}
		}
		// Field is null until the UI element exists, so setup waits for the first Draw where it
		// does; the flag keeps it from running every frame.
		if (this.PasswordInput.Field != null && !this.setupPasswordField)
		{
			this.setupPasswordField = true;
			this.PasswordInput.Field.contentType = InputField.ContentType.Password;
		}
		// The name is filled in only once; setting it every frame would overwrite whatever the
		// player types.
		if (this.ShipNameInput.Field != null && !this.setupShipNameField)
		{
			this.setupShipNameField = true;
			this.ShipNameInput.Field.text = PLEncounterManager.Instance.PlayerShip.ShipName;
		}
		// Hides both the password label and the field whenever the game is public.
		if (this.PasswordInput != null && this.PasswordInput.element != null)
		{
			PLGlobal.SafeGameObjectSetActive(this.PasswordInput.element.Root, this.m_IsPrivateRoom);
		}
		if (this.passText != null && this.passText.element != null)
		{
			PLGlobal.SafeGameObjectSetActive(this.passText.element.Root, this.m_IsPrivateRoom);
		}
	}

	private void UpdateShipName()
	{
		// No rename RPC is sent if the field is missing or the text is unchanged from
		// CachedShipName.
		if (this.ShipNameInput.Field != null && this.CachedShipName != this.ShipNameInput.Field.text)
		{
			PLEncounterManager.Instance.PlayerShip.photonView.RPC("Captain_NameShip", PhotonTargets.MasterClient, new object[]
			{
				this.ShipNameInput.Field.text
			});
		}
	}

	/// <summary>
	/// The local selection only; nothing reaches the server until Apply.
	/// </summary>
	private bool m_IsPrivateRoom;

	private bool m_ShowPassword;

	private string CachedShipName;

	private DBM_InputField ShipNameInput;

	private DBM_Button PrivateGame_On;

	private DBM_Button PrivateGame_Off;

	private DBM_Text passText;

	private DBM_InputField PasswordInput;

	private bool setupShipNameField;

	private bool setupPasswordField;
}
