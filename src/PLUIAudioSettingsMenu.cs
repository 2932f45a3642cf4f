/*
 * Keeps an audio options screen and the stored option values in step. Entering loads the sliders,
 * toggles and capture-device dropdown from the current options. Each frame the menu is visible,
 * the control values are written back, so a change takes effect with no confirm step. While voice
 * chat and microphone are both on and the voice manager has fully started, the dropdown is rebuilt
 * from the device list at most every five seconds, or at once if it is empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PLUIAudioSettingsMenu : PLUIMenu
{
	public static PLUIAudioSettingsMenu Instance;

	public Transform VCDrawer;

	public Slider MusicSlider;

	public Text MusicSliderLabel;

	public Slider SFXSlider;

	public Text SFXSliderLabel;

	public Slider VCSlider;

	public Text VCSliderLabel;

	public Slider VADSlider;

	public Text VADSliderLabel;

	public Toggle VCEnabledToggle;

	public Toggle MicEnabledToggle;

	public Toggle PTTEnabledToggle;

	public PLUI_Dropdown CaptureDeviceDropdown;

	/// <summary>
	/// Time.time of the last dropdown rebuild; starting at 0 does not delay the first rebuild,
	/// because an empty dropdown forces one.
	/// </summary>
	private float LastCaptureDeviceSelectorUpdateTime;

	private void Awake()
	{
		PLUIAudioSettingsMenu.Instance = this;
		// These listeners only play a sound; the new values are stored by Update.
		this.MusicSlider.onValueChanged.AddListener(delegate(float value)
		{
			this.ValueChangeCheck();
		});
		this.SFXSlider.onValueChanged.AddListener(delegate(float value)
		{
			this.ValueChangeCheck();
		});
		this.VCSlider.onValueChanged.AddListener(delegate(float value)
		{
			this.ValueChangeCheck();
		});
		this.VADSlider.onValueChanged.AddListener(delegate(float value)
		{
			this.ValueChangeCheck();
		});
	}

	/// <summary>
	/// Only plays a click sound, since Update has already stored every value.
	/// </summary>
	public void Apply()
	{
		PLMusic.PostEvent("play_sx_playermenu_click_major", base.gameObject);
	}

	public override void Enter()
	{
		base.Enter();
		// Loads the stored values before Update runs, so Update does not write leftover control
		// values over the saved options.
		this.ResetUIToCurrentSettings();
	}

	private void ResetUIToCurrentSettings()
	{
		this.MusicSlider.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VolumeMusic");
		this.SFXSlider.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VolumeSoundEffects");
		this.VCSlider.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VolumeVoice");
		this.VADSlider.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VADLevel");
		// A toggle is on only when the stored value is exactly 1; any other number turns it off.
		this.VCEnabledToggle.isOn = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("VoiceChatEnabled") == 1);
		this.MicEnabledToggle.isOn = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("MicrophoneEnabled") == 1);
		this.PTTEnabledToggle.isOn = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PushToTalkEnabled") == 1);
		// Index 0 is the default-device entry that Update places first.
		this.CaptureDeviceDropdown.value = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("CaptureDeviceIndex");
	}

	protected override void Update()
	{
		base.Update();
		// A hidden menu neither refreshes nor saves anything.
		if (!this.Visuals.activeSelf)
		{
			return;
		}
		// Keeps controller focus inside this menu by moving it to the music slider.
		if (!PLInput.Instance.ValidSelectedGameObject(this.Visuals.transform))
		{
			PLInput.Instance.SetSelectedGameObject(this.MusicSlider.gameObject, 5f);
		}
		if (this.VCEnabledToggle.isOn && this.MicEnabledToggle.isOn && PLVoiceChatManager.Instance.GetIsFullyStarted() && (Time.time - this.LastCaptureDeviceSelectorUpdateTime > 5f || this.CaptureDeviceDropdown.options.Count == 0))
		{
			this.LastCaptureDeviceSelectorUpdateTime = Time.time;
			this.CaptureDeviceDropdown.ClearOptions();
			// The default entry goes first, so skipped null devices shift every later index down.
			this.CaptureDeviceDropdown.options.Add(new PLUI_Dropdown.OptionData("Default Capture Device"));
			foreach (PLVoiceChatManager.CaptureDeviceInfo captureDeviceInfo in PLVoiceChatManager.Instance.AllCaptureDevices)
			{
				if (captureDeviceInfo != null)
				{
					this.CaptureDeviceDropdown.options.Add(new PLUI_Dropdown.OptionData(captureDeviceInfo.Name));
				}
			}
			// Clamps a stale selection: a stored index of 3 with two devices listed (3 options in
			// all) becomes 0.
			if (this.CaptureDeviceDropdown.value >= this.CaptureDeviceDropdown.options.Count)
			{
				this.CaptureDeviceDropdown.value = 0;
			}
			this.CaptureDeviceDropdown.RefreshShownValue();
		}
		PLGlobal.SafeGameObjectSetActive(this.VCDrawer.gameObject, this.VCEnabledToggle.isOn);
		// For example, a value of 0.756 shows as 76%.
		this.MusicSliderLabel.text = Mathf.RoundToInt(this.MusicSlider.value * 100f) + "%";
		this.SFXSliderLabel.text = Mathf.RoundToInt(this.SFXSlider.value * 100f) + "%";
		this.VCSliderLabel.text = Mathf.RoundToInt(this.VCSlider.value * 100f) + "%";
		this.VADSliderLabel.text = Mathf.RoundToInt(this.VADSlider.value * 100f) + "%";
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("VolumeMusic", this.MusicSlider.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("VolumeSoundEffects", this.SFXSlider.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("VolumeVoice", this.VCSlider.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("VADLevel", this.VADSlider.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("PushToTalkEnabled", this.PTTEnabledToggle.isOn ? "1" : "0");
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("MicrophoneEnabled", this.MicEnabledToggle.isOn ? "1" : "0");
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("VoiceChatEnabled", this.VCEnabledToggle.isOn ? "1" : "0");
		// The device index is saved only once the dropdown can have been filled; until then the
		// stored index is left unchanged.
		if (PLVoiceChatManager.Instance.GetIsFullyStarted())
		{
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("CaptureDeviceIndex", this.CaptureDeviceDropdown.value.ToString());
		}
	}

	public void ValueChangeCheck()
	{
		PLMusic.PostEvent("play_titlemenu_ui_hover", base.gameObject);
	}
}
