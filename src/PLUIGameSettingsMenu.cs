/*
 * Edits the player's game options through a panel of sliders, toggles and a name field, all bound
 * to PLXMLOptionsIO.Instance.CurrentOptions. Enter fills the controls from the stored options via
 * ResetUIToCurrent. After that, Update writes every control back into the options each frame while
 * visible and refreshes the value labels, so edits reach the options right away. Awake wires the
 * sliders to a hover sound and makes the metric and Kelvin toggles exclude each other. The player
 * name is stored only when editing ends, and Apply does nothing but play a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLUIGameSettingsMenu : PLUIMenu
{
	public static PLUIGameSettingsMenu Instance;

	public InputField GameNameInput;

	public Slider ChatFontSize;

	public Text ChatFontSizeLabel;

	public Slider ChatScreenWidth;

	public Text ChatScreenWidthLabel;

	public Slider ChatNumLines;

	public Text ChatNumLinesLabel;

	public Slider MouseSen_Foot;

	public Text MouseSen_FootLabel;

	public Slider MouseSen_Pilot;

	public Text MouseSen_PilotLabel;

	public Slider MouseSen_Turret;

	public Text MouseSen_TurretLabel;

	public Slider UIScale;

	public Text UIScaleLabel;

	public Slider UIMargin;

	public Text UIMarginLabel;

	public Slider ScreenTilt;

	public Text ScreenTiltLabel;

	public Toggle InGameUI;

	public Toggle InvertY_Foot;

	public Toggle InvertY_Turret;

	public Toggle InvertMouseY_Piloting;

	public Toggle ShowInGameControls;

	public Toggle ShowDamageNumbers;

	public Toggle PreferMetric;

	public Toggle PreferKelvin;

	public Toggle TurretCameraSmoothing;

	public Toggle RawMouseInput;

	public Toggle AutoSave;

	public Toggle ShowNotifications;

	public Toggle ProfanityFilter;

	public Toggle Analytics;

	public Slider AutoSaveTimer;

	public Text AutoSaveTimerLabel;

	public Button ChangeRegionButton;

	/// <summary>
	/// Every slider change plays the hover sound. The listeners ignore the new value, because the
	/// values themselves are stored by Update.
	/// </summary>
	private void Awake()
	{
		Instance = this;
		ChatFontSize.onValueChanged.AddListener(delegate
		{
			ValueChangeCheck();
		});
		ChatScreenWidth.onValueChanged.AddListener(delegate
		{
			ValueChangeCheck();
		});
		ChatNumLines.onValueChanged.AddListener(delegate
		{
			ValueChangeCheck();
		});
		MouseSen_Foot.onValueChanged.AddListener(delegate
		{
			ValueChangeCheck();
		});
		MouseSen_Pilot.onValueChanged.AddListener(delegate
		{
			ValueChangeCheck();
		});
		MouseSen_Turret.onValueChanged.AddListener(delegate
		{
			ValueChangeCheck();
		});
		UIScale.onValueChanged.AddListener(delegate
		{
			ValueChangeCheck();
		});
		UIMargin.onValueChanged.AddListener(delegate
		{
			ValueChangeCheck();
		});
		ScreenTilt.onValueChanged.AddListener(delegate
		{
			ValueChangeCheck();
		});
		AutoSaveTimer.onValueChanged.AddListener(delegate
		{
			ValueChangeCheck();
		});
		PreferKelvin.onValueChanged.AddListener(delegate
		{
			PreferKelvinChecked();
		});
		PreferMetric.onValueChanged.AddListener(delegate
		{
			PreferMetricChecked();
		});
	}

	/// <summary>
	/// Keeps at most one temperature preference on. Turning PreferMetric off raises its own change
	/// event, which calls PreferMetricChecked. That call finds metric off and does nothing, so the
	/// two handlers cannot loop.
	/// </summary>
	public void PreferKelvinChecked()
	{
		if (PreferKelvin.isOn && PreferMetric.isOn)
		{
			PreferMetric.isOn = false;
		}
	}

	public void PreferMetricChecked()
	{
		if (PreferMetric.isOn && PreferKelvin.isOn)
		{
			PreferKelvin.isOn = false;
		}
	}

	/// <summary>
	/// Loads the stored options after base.Enter. Setting slider and toggle values in code can
	/// raise their change listeners, so entering may play hover sounds.
	/// </summary>
	public override void Enter()
	{
		base.Enter();
		PLUIMainMenu.Instance.SetupPositionVR();
		ResetUIToCurrent();
	}

	protected override void Update()
	{
		base.Update();
		if (!Visuals.activeSelf)
		{
			return;
		}
		// Region changes are allowed only while PLServer.Instance is null.
		ChangeRegionButton.interactable = PLServer.Instance == null;
		if (!PLInput.Instance.ValidSelectedGameObject(Visuals.transform))
		{
			PLInput.Instance.SetSelectedGameObject(InGameUI.gameObject, 5f);
		}
		// Chat values are stored as whole-number strings, and the labels are derived from them. A
		// font value of 4 shows 16, a width value of 3 shows 650 (3*50+500), and a lines value of
		// 2 shows 20 (2*5+10).
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ChatFontSize", ChatFontSize.value.ToString("0"));
		ChatFontSizeLabel.text = Mathf.RoundToInt(ChatFontSize.value + 12f).ToString();
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ChatScreenWidth", ChatScreenWidth.value.ToString("0"));
		ChatScreenWidthLabel.text = Mathf.RoundToInt(ChatScreenWidth.value * 50f + 500f).ToString();
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ChatNumLines", ChatNumLines.value.ToString("0"));
		ChatNumLinesLabel.text = Mathf.RoundToInt(ChatNumLines.value * 5f + 10f).ToString();
		// The raw slider value is stored, while the label converts it to seconds as value*1080+120
		// and shows whole minutes. A value of 0 gives 120 s, shown as "2 min". A value of 0.5
		// gives 660 s, shown as "11 min". A value of 1 gives 1200 s, shown as "20 min".
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("AutosaveDelay", AutoSaveTimer.value);
		int num = Mathf.RoundToInt(AutoSaveTimer.value * 1080f + 120f);
		int num2 = num / 60;
		num -= num2 * 60;
		AutoSaveTimerLabel.text = num2 + " min";
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("MouseSensitivity_Foot", MouseSen_Foot.value);
		// The sensitivity and HUD scale labels show value*100 as a percent. For example, 0.25
		// shows "+25%".
		MouseSen_FootLabel.text = "+" + Mathf.RoundToInt(MouseSen_Foot.value * 100f) + "%";
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("MouseSensitivity_Piloting", MouseSen_Pilot.value);
		MouseSen_PilotLabel.text = "+" + Mathf.RoundToInt(MouseSen_Pilot.value * 100f) + "%";
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("MouseSensitivity_Turret", MouseSen_Turret.value);
		MouseSen_TurretLabel.text = "+" + Mathf.RoundToInt(MouseSen_Turret.value * 100f) + "%";
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("HUDScale", UIScale.value);
		UIScaleLabel.text = "+" + Mathf.RoundToInt(UIScale.value * 100f) + "%";
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("UIMargin", UIMargin.value);
		// Unlike the other percent labels, the margin value is shown as is, without multiplying by
		// 100.
		UIMarginLabel.text = "+" + Mathf.RoundToInt(UIMargin.value) + "%";
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("ScreenTilt", ScreenTilt.value);
		// Tilt is measured from 0.5, so a value of 0.5 shows "+0%" and 0.7 shows "+20%".
		ScreenTiltLabel.text = "+" + Mathf.RoundToInt((ScreenTilt.value - 0.5f) * 100f) + "%";
		// Toggles use two string encodings: some keys hold "1"/"0" and others "true"/"false".
		// ResetUIToCurrent reads each key with the matching parser, so changing one side's
		// encoding means changing the other as well.
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ShowInGameHUD", InGameUI.isOn ? "1" : "0");
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("InvertMouseY_Foot", InvertY_Foot.isOn ? "true" : "false");
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("Autosave", AutoSave.isOn ? "true" : "false");
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("InvertMouseY_Turret", InvertY_Turret.isOn ? "true" : "false");
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("InvertMouseY_Piloting", InvertMouseY_Piloting.isOn ? "true" : "false");
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("UnityAnalytics", Analytics.isOn ? "true" : "false");
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ShowInGameControls", ShowInGameControls.isOn ? "1" : "0");
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ShowDamageNumbers", ShowDamageNumbers.isOn ? "1" : "0");
		// Stores TempUnits as 1 for metric or 2 for Kelvin, checking metric first, and 0 when
		// neither is on.
		if (PreferMetric.isOn)
		{
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("TempUnits", "1");
		}
		else if (PreferKelvin.isOn)
		{
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("TempUnits", "2");
		}
		else
		{
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("TempUnits", "0");
		}
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("TurretCameraSmoothing", TurretCameraSmoothing.isOn ? "1" : "0");
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("RawMouseInput", RawMouseInput.isOn ? "1" : "0");
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ShowNotifications", ShowNotifications.isOn ? "1" : "0");
		// bool.ToString writes "True" or "False". ResetUIToCurrent compares the stored value with
		// true.ToString(), so the pair stays consistent.
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ProFilter", ProfanityFilter.isOn.ToString());
	}

	/// <summary>
	/// The name is stored only when editing ends, not per frame. The log shows both the event
	/// argument and the field's text.
	/// </summary>
	public void OnEndEdit_PlayerName(string newText)
	{
		Debug.Log(string.Concat("OnEndEdit_PlayerName: ", newText, "         : ", GameNameInput.text));
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("PlayerName", GameNameInput.text);
	}

	/// <summary>
	/// Loads every control from the options. A "true"/"false" key counts as on only for exactly
	/// "True" or "true", and any other text leaves it off. Numeric keys are on only when they parse
	/// to 1. PreferMetric is set before PreferKelvin, and a single TempUnits value can match at
	/// most one of them.
	/// </summary>
	private void ResetUIToCurrent()
	{
		Debug.Log("ResetUIToCurrent");
		GameNameInput.text = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("PlayerName");
		ChatFontSize.value = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ChatFontSize");
		ChatScreenWidth.value = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ChatScreenWidth");
		ChatNumLines.value = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ChatNumLines");
		MouseSen_Foot.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("MouseSensitivity_Foot");
		MouseSen_Pilot.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("MouseSensitivity_Piloting");
		MouseSen_Turret.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("MouseSensitivity_Turret");
		UIScale.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("HUDScale");
		UIMargin.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("UIMargin");
		ScreenTilt.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("ScreenTilt");
		AutoSaveTimer.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("AutosaveDelay");
		AutoSave.isOn = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("Autosave") == "True" || PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("Autosave") == "true";
		InvertY_Foot.isOn = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Foot") == "True" || PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Foot") == "true";
		InvertY_Turret.isOn = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Turret") == "True" || PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Turret") == "true";
		InvertMouseY_Piloting.isOn = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Piloting") == "True" || PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Piloting") == "true";
		Analytics.isOn = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("UnityAnalytics") == "True" || PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("UnityAnalytics") == "true";
		InGameUI.isOn = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ShowInGameHUD") == 1;
		ShowInGameControls.isOn = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ShowInGameControls") == 1;
		ShowDamageNumbers.isOn = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ShowDamageNumbers") == 1;
		PreferMetric.isOn = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("TempUnits") == 1;
		PreferKelvin.isOn = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("TempUnits") == 2;
		TurretCameraSmoothing.isOn = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("TurretCameraSmoothing") == 1;
		RawMouseInput.isOn = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("RawMouseInput") == 1;
		ShowNotifications.isOn = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ShowNotifications") == 1;
		ProfanityFilter.isOn = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("ProFilter") == true.ToString();
	}

	/// <summary>
	/// Called from every slider listener. It only plays the hover sound.
	/// </summary>
	public void ValueChangeCheck()
	{
		PLMusic.PostEvent("play_titlemenu_ui_hover", base.gameObject);
	}

	/// <summary>
	/// Only plays a confirm sound, since Update has already written every value into
	/// CurrentOptions.
	/// </summary>
	public void Apply()
	{
		PLMusic.PostEvent("play_sx_playermenu_click_major", base.gameObject);
	}

	/// <summary>
	/// Pushes the region selection menu. The button is only interactable while PLServer.Instance is
	/// null, as set in Update.
	/// </summary>
	public void ChangeRegion()
	{
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLRegionSelect());
	}
}
