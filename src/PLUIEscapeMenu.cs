/*
 * Runs the in-game escape menu. While it is visible, Update runs every frame: it keeps a selection
 * inside the menu, shows or hides buttons to match the game state, and relabels the Save and Load
 * buttons by host and warp status. The click handlers play a click sound and then push sub-menus
 * onto the main menu through AddActiveMenu. Save, Load and Edit Game Settings check their
 * conditions again on click, because the labels and visibility only describe those conditions and
 * do not block the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLUIEscapeMenu : PLUIMenu
{
	/// <summary>
	/// Assigned in Awake, so it points at whichever instance woke most recently.
	/// </summary>
	public static PLUIEscapeMenu Instance;

	public GameObject DefaultSelectedGO;

	public Button ShipComponentsBtn;

	public Button CustomizeAppearanceBtn;

	public Button EditGameSettingsBtn;

	public Text SaveBtnText;

	public Text LoadBtnText;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Repositions the main menu for VR each time this menu is entered, after the base menu's own
	/// Enter work.
	/// </summary>
	public override void Enter()
	{
		base.Enter();
		PLUIMainMenu.Instance.SetupPositionVR();
	}

	protected override void Update()
	{
		base.Update();
		// All per-frame work is skipped while the menu's visuals are hidden.
		if (!Visuals.activeSelf)
		{
			return;
		}
		// If the current UI selection lies outside this menu's visuals, for example after a
		// sub-menu closes, focus goes back to DefaultSelectedGO.
		if (!PLInput.Instance.ValidSelectedGameObject(Visuals.transform))
		{
			PLInput.Instance.SetSelectedGameObject(DefaultSelectedGO, 5f);
		}
		// These three visibilities are recomputed every frame, so they follow ship, pawn and
		// player changes without any event wiring.
		PLGlobal.SafeGameObjectSetActive(ShipComponentsBtn.gameObject, PLEncounterManager.Instance.PlayerShip != null);
		PLGlobal.SafeGameObjectSetActive(CustomizeAppearanceBtn.gameObject, PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CustomPawn != null && PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetCurrentCustomPawnData() != null);
		PLGlobal.SafeGameObjectSetActive(EditGameSettingsBtn.gameObject, PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0);
		// Anything other than a host with a non-null CPEI shows "Not Host". A host whose ship is
		// in warp sees "Can't Save (In Warp)", and a host with no ship sees "No Playership".
		if (PhotonNetwork.isMasterClient && PLEncounterManager.Instance.GetCPEI() != null)
		{
			if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp)
			{
				SaveBtnText.text = "Can't Save (In Warp)";
			}
			else if (PLEncounterManager.Instance.PlayerShip == null)
			{
				SaveBtnText.text = "Save Game (No Playership)";
			}
			else
			{
				SaveBtnText.text = "Save Game";
			}
		}
		else
		{
			SaveBtnText.text = "Can't Save (Not Host)";
		}
		// The Load label has only the warp case. A host with no player ship still sees "Load
		// Game".
		if (PhotonNetwork.isMasterClient && PLEncounterManager.Instance.GetCPEI() != null)
		{
			if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp)
			{
				LoadBtnText.text = "Can't Load (In Warp)";
			}
			else
			{
				LoadBtnText.text = "Load Game";
			}
		}
		else
		{
			LoadBtnText.text = "Can't Load (Not Host)";
		}
	}

	/// <summary>
	/// Switches to the tab menu at tab index 1 in expanded component view, then closes the active
	/// menu.
	/// </summary>
	public void OnClick_ShipComponents()
	{
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		PLTabMenu.Instance.TabMenuActive = true;
		PLTabMenu.Instance.CurrentTabIndex = 1;
		PLTabMenu.Instance.ExpandedComponentView = true;
		PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
	}

	public void OnClick_CustomAppearance()
	{
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		PLCustomPawnMenu newActiveMenu = new PLCustomPawnMenu(PLNetworkManager.Instance.LocalPlayer);
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(newActiveMenu);
	}

	/// <summary>
	/// Class ID 0 is checked again here, since the button's visibility is only refreshed in Update.
	/// </summary>
	public void OnClick_EditGameSettings()
	{
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLEditGameSettingsMenu());
		}
	}

	public void OnClick_Stats()
	{
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLUIGameStatisticsMenu());
	}

	public void OnClick_VideoSettings()
	{
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLVideoSettingsMenu());
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
	}

	public void OnClick_AudioSettings()
	{
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLAudioSettingsMenu());
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
	}

	public void OnClick_GameSettings()
	{
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLGameSettingsMenu());
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
	}

	public void OnClick_ViewManual()
	{
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLManualMenu());
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
	}

	public void OnClick_ViewControls()
	{
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLControlsMenu());
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
	}

	/// <summary>
	/// Opens the save menu only for a host with a non-null CPEI and a player ship that is not in
	/// warp. Otherwise the click only plays the sound.
	/// </summary>
	public void OnClick_Save()
	{
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		if (PhotonNetwork.isMasterClient && PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp)
		{
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLSaveGameMenu());
		}
	}

	public void OnClick_VRSettings()
	{
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLVRSettings());
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
	}

	/// <summary>
	/// Uses the same condition as OnClick_Save, player ship included, before opening the in-game
	/// load menu.
	/// </summary>
	public void OnClick_Load()
	{
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		if (PhotonNetwork.isMasterClient && PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp)
		{
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLInGameLoadMenu());
		}
	}

	/// <summary>
	/// Marks the loader as waiting on the network, then starts the network manager's
	/// DelayedLeaveGame coroutine by name with the argument 0.5f.
	/// </summary>
	public void OnClick_Disconnect()
	{
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		PLLoader.Instance.IsWaitingOnNetwork = true;
		PLNetworkManager.Instance.StartCoroutine("DelayedLeaveGame", 0.5f);
	}

	/// <summary>
	/// Sends the GameEnd stat synchronously, with real time since startup formatted to two
	/// decimals. Non-master clients in a room leave it before the application quits.
	/// </summary>
	public void OnClick_Quit()
	{
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		PLNetworkManager.Instance.SendStatEvent("GameEnd", Time.realtimeSinceStartup.ToString("0.00"), isAsync: false);
		if (PhotonNetwork.isNonMasterClientInRoom)
		{
			PhotonNetwork.LeaveRoom();
		}
		Application.Quit();
	}
}
