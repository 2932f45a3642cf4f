/*
 * Runs the settings tab bar. While visible, each frame it dims all five tab buttons to 75% white
 * and then brightens the tab whose settings menu is showing. It checks video, audio, game,
 * controls and VR in that order, so only the first showing menu is highlighted. ClickNav plays a
 * click sound and replaces the active main-menu entry with the settings menu for the tab index.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLUISettingsTopBar : PLUIMenu
{
	public static PLUISettingsTopBar Instance;

	public Button VideoSettings;

	public Button AudioSettings;

	public Button GameSettings;

	public Button ControlsSettings;

	public Button VRSettings;

	private void Awake()
	{
		PLUISettingsTopBar.Instance = this;
	}

	protected override void Update()
	{
		base.Update();
		if (this.Visuals.activeSelf)
		{
			// Reset every frame before highlighting, so a tab stays bright only while its menu
			// shows.
			this.VideoSettings.targetGraphic.color = Color.white * 0.75f;
			this.AudioSettings.targetGraphic.color = Color.white * 0.75f;
			this.GameSettings.targetGraphic.color = Color.white * 0.75f;
			this.ControlsSettings.targetGraphic.color = Color.white * 0.75f;
			this.VRSettings.targetGraphic.color = Color.white * 0.75f;
			if (PLUIVideoSettingsMenu.Instance.IsShowing())
			{
				this.VideoSettings.targetGraphic.color = Color.white;
			}
			else if (PLUIAudioSettingsMenu.Instance.IsShowing())
			{
				this.AudioSettings.targetGraphic.color = Color.white;
			}
			else if (PLUIGameSettingsMenu.Instance.IsShowing())
			{
				this.GameSettings.targetGraphic.color = Color.white;
			}
			else if (PLUIControlsMenu.Instance.IsShowing())
			{
				this.ControlsSettings.targetGraphic.color = Color.white;
			}
			else if (PLUIVRSettings.Instance.IsShowing())
			{
				this.VRSettings.targetGraphic.color = Color.white;
			}
		}
	}

	public void ClickNav(int index)
	{
		if (base.gameObject != null)
		{
			PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		}
		// Indices 0 to 4 map to video, audio, game, controls and VR. Any other index plays the
		// sound and changes nothing.
		switch (index)
		{
		default:
			return;
		case 0:
			PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLVideoSettingsMenu());
			return;
		case 1:
			PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLAudioSettingsMenu());
			return;
		case 2:
			PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLGameSettingsMenu());
			return;
		case 3:
			PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLControlsMenu());
			return;
		case 4:
			PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLVRSettings());
			return;
		}
	}
}
