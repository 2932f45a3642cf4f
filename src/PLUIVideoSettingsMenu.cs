/*
 * Shows the video options menu and keeps its widgets and the stored options in step. Enter and
 * ResetQualityOptionsToCurrent load the widgets from PLXMLOptionsIO.Instance.CurrentOptions.
 * Update writes quality, post-processing, FOV, brightness and frame-rate settings back every frame
 * while the menu is visible. Resolution, fullscreen and quality level are stored only by Apply,
 * which then asks PLXMLOptionsIO to apply the video settings. When the graphics preset changes,
 * the other settings are replaced with that preset's values and the widgets are reloaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLUIVideoSettingsMenu : PLUIMenu
{
	/// <summary>
	/// Changes to FOV, brightness and frame rate only play the hover sound. A change to the
	/// graphics preset goes to QualityUpdated, which can overwrite other settings.
	/// </summary>
	private void Awake()
	{
		PLUIVideoSettingsMenu.Instance = this;
		this.FOVSlider.onValueChanged.AddListener(delegate(float value)
		{
			this.ValueChangeCheck();
		});
		this.BrightnessSlider.onValueChanged.AddListener(delegate(float value)
		{
			this.ValueChangeCheck();
		});
		this.FramerateDropdown.onValueChanged.AddListener(delegate(int value)
		{
			this.ValueChangeCheck();
		});
		this.GraphicsDropdown.onValueChanged.AddListener(delegate(int value)
		{
			this.QualityUpdated();
		});
	}

	/// <summary>
	/// The FOV range is set to 60–110 before ResetQualityOptionsToCurrent assigns the stored value,
	/// so the slider clamps against this range. LastEnteredTime is recorded before the preset
	/// dropdown is assigned, so QualityUpdated ignores any change event that assignment raises.
	/// </summary>
	public override void Enter()
	{
		base.Enter();
		PLUIMainMenu.Instance.SetupPositionVR();
		this.LastEnteredTime = Time.time;
		this.FOVSlider.maxValue = 110f;
		this.FOVSlider.minValue = 60f;
		this.GraphicsDropdown.value = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("QualityLevel");
		this.ResetQualityOptionsToCurrent();
	}

	/// <summary>
	/// Ignores preset changes within 0.5 s of Enter, so opening the menu cannot overwrite the
	/// user's individual settings. If Enter ran at 10.0 s, a change at 10.3 s is ignored and one at
	/// 11.0 s applies the preset. After applying, the widgets are reloaded to show the preset's
	/// values.
	/// </summary>
	private void QualityUpdated()
	{
		if (Time.time - this.LastEnteredTime > 0.5f)
		{
			PLXMLOptionsIO.Instance.SetOtherSettingsToQualityLevel(this.GraphicsDropdown.value);
			this.ResetQualityOptionsToCurrent();
		}
	}

	protected override void Update()
	{
		base.Update();
		if (base.Visuals.activeSelf)
		{
			// If no widget in this menu has focus, focus moves to the graphics preset dropdown.
			if (!PLInput.Instance.ValidSelectedGameObject(base.Visuals.transform))
			{
				PLInput.Instance.SetSelectedGameObject(this.GraphicsDropdown.gameObject, 5f);
			}
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("TextureQuality", this.TexturesDropdown.value.ToString());
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("Antialiasing", (!this.SSAOToggle.isOn) ? "false" : "true");
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ShadowQuality", this.LightingDropdown.value.ToString());
			// Toggles are stored as "1" or "0". ResetQualityOptionsToCurrent treats any nonzero
			// value as on.
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("VSync", ((!this.VSyncToggle.isOn) ? 0 : 1).ToString());
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("PostProcessBloom", ((!this.BloomToggle.isOn) ? 0 : 1).ToString());
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("PostProcessSSAO", ((!this.SSAOToggle.isOn) ? 0 : 1).ToString());
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("PostProcessSunShafts", ((!this.SunshaftsToggle.isOn) ? 0 : 1).ToString());
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("PostProcessAntiAliasingType", this.SMAADropdown.value.ToString());
			// FOV is stored rounded to a whole number as a string, so 72.6 is saved as "73".
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("FieldOfView", this.FOVSlider.value.ToString("0"));
			PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("Brightness", this.BrightnessSlider.value);
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("GameFrameRateLimitSelector", this.FramerateDropdown.value.ToString());
			this.FOVSliderValue.text = this.FOVSlider.value.ToString("0");
			// Brightness is shown as a percentage, so 0.85 displays as "85%".
			this.BrightnessSliderValue.text = Mathf.RoundToInt(this.BrightnessSlider.value * 100f).ToString() + "%";
		}
	}

	/// <summary>
	/// The resolution index selects from the GetResolutions list. This lines up only because
	/// ResetQualityOptionsToCurrent built the dropdown's options from the same list in the same
	/// order.
	/// </summary>
	public void Apply()
	{
		if (this.ResolutionDropdown.value >= 0)
		{
			Resolution[] resolutions = PLVideoSettingsMenu.GetResolutions();
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ResX", resolutions[this.ResolutionDropdown.value].width.ToString());
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ResY", resolutions[this.ResolutionDropdown.value].height.ToString());
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("RefreshRate", resolutions[this.ResolutionDropdown.value].refreshRate.ToString());
		}
		// bool.ToString gives "True" or "False". The reader accepts both "True" and "true".
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("Fullscreen", this.FullscreenToggle.isOn.ToString());
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("QualityLevel", this.GraphicsDropdown.value.ToString());
		PLXMLOptionsIO.Instance.ApplyCurrentVideoSettings();
		PLMusic.PostEvent("play_sx_playermenu_click_major", base.gameObject);
	}

	private void ResetQualityOptionsToCurrent()
	{
		this.FOVSlider.value = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("FieldOfView");
		this.BrightnessSlider.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("Brightness");
		this.FramerateDropdown.value = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("GameFrameRateLimitSelector");
		this.FramerateDropdown.RefreshShownValue();
		Resolution[] resolutions = PLVideoSettingsMenu.GetResolutions();
		// The resolution options are rebuilt on every reset, one entry per resolution, such as
		// "1920x1080 @60hz". The entry for the active resolution is then selected.
		this.ResolutionDropdown.ClearOptions();
		foreach (Resolution resolution in resolutions)
		{
			this.ResolutionDropdown.options.Add(new PLUI_Dropdown.OptionData(resolution.width.ToString() + "x" + resolution.height.ToString() + " @" + resolution.refreshRate + "hz"));
		}
		this.ResolutionDropdown.value = PLVideoSettingsMenu.GetActiveResolutionIndex();
		this.ResolutionDropdown.RefreshShownValue();
		this.SMAADropdown.value = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessAntiAliasingType");
		this.SMAADropdown.RefreshShownValue();
		this.LightingDropdown.value = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ShadowQuality");
		this.LightingDropdown.RefreshShownValue();
		this.TexturesDropdown.value = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("TextureQuality");
		this.TexturesDropdown.RefreshShownValue();
		this.FullscreenToggle.isOn = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("Fullscreen") == bool.TrueString || PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("Fullscreen") == "true");
		this.VSyncToggle.isOn = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("VSync") != 0);
		this.SSAOToggle.isOn = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessSSAO") != 0);
		this.BloomToggle.isOn = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessBloom") != 0);
		this.SunshaftsToggle.isOn = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessSunShafts") != 0);
	}

	public void ValueChangeCheck()
	{
		PLMusic.PostEvent("play_titlemenu_ui_hover", base.gameObject);
	}

	public static PLUIVideoSettingsMenu Instance;

	public Slider FOVSlider;

	public Text FOVSliderValue;

	public Slider BrightnessSlider;

	public Text BrightnessSliderValue;

	public PLUI_Dropdown GraphicsDropdown;

	public PLUI_Dropdown ResolutionDropdown;

	public PLUI_Dropdown SMAADropdown;

	public PLUI_Dropdown LightingDropdown;

	public PLUI_Dropdown TexturesDropdown;

	public PLUI_Dropdown FramerateDropdown;

	public Toggle FullscreenToggle;

	public Toggle VSyncToggle;

	public Toggle SSAOToggle;

	public Toggle BloomToggle;

	public Toggle SunshaftsToggle;

	/// <summary>
	/// The time at which Enter last ran. QualityUpdated compares against it to ignore preset
	/// changes made during menu setup.
	/// </summary>
	private float LastEnteredTime;
}
