/*
 * Shows the VR options page. Enter loads its sliders, toggles and dropdowns from
 * PLXMLOptionsIO.Instance.CurrentOptions, and Update writes the main-page values back into those
 * options every frame while the menu is visible. A second page of per-controller position and
 * rotation offsets lives in the same menu, and ShowingOffsets chooses which background is active.
 * While that page is shown, Update stops writing main-page values. Offset sliders reach the
 * options only through ApplyOffsets, and ResetOffsets and StaticResetOffsets set them to zero. The
 * static Instance field holds the last instance to run Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;

public class PLUIVRSettings : PLUIMenu
{
	/// <summary>
	/// Publishes this menu through Instance and hooks the three main sliders so that any change to
	/// their value plays the hover sound. Assigning these sliders from code, as
	/// ResetUIToCurrentSettings does, also fires the listeners when the value actually changes.
	/// </summary>
	private void Awake()
	{
		PLUIVRSettings.Instance = this;
		this.RenderScale.onValueChanged.AddListener(delegate(float value)
		{
			this.ValueChangeCheck();
		});
		this.UIMargin.onValueChanged.AddListener(delegate(float value)
		{
			this.ValueChangeCheck();
		});
		this.UIDepth.onValueChanged.AddListener(delegate(float value)
		{
			this.ValueChangeCheck();
		});
	}

	/// <summary>
	/// Each time the menu opens it returns to the main page and rebuilds every widget from the
	/// stored options. Edits to offsets that were never applied are therefore discarded.
	/// </summary>
	public override void Enter()
	{
		base.Enter();
		this.ShowingOffsets = false;
		this.ResetUIToCurrentSettings();
	}

	/// <summary>
	/// Copies the main-page settings into the widgets, sets the ranges of the offset sliders, then
	/// loads the offsets. Toggles read their keys as integers and count as on only for exactly 1,
	/// which matches the "1"/"0" strings Update writes.
	/// </summary>
	public void ResetUIToCurrentSettings()
	{
		this.RenderScale.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VRRenderScale");
		this.UIMargin.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VRUIMargin");
		this.UIDepth.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VRUIDepth");
		this.VRControlMethod.value = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("VRControlMethod");
		this.VRControlMethod.RefreshShownValue();
		this.VRSetupType.value = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("VRSetupType");
		this.VRSetupType.RefreshShownValue();
		this.AutoRenderScale.isOn = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("AutoRenderScale") == 1);
		this.MotionVignette.isOn = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("MotionVignette") == 1);
		this.LeftHandEquip.isOn = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("LeftHandEquip") == 1);
		// Position offsets are limited to ±0.08 and rotation offsets to ±45. A stored value
		// outside these limits is clamped by the slider when it is loaded. A stored 0.1, for
		// example, shows as 0.08, and ApplyOffsets would then save 0.08.
		float minPosition = -0.08f;
		float maxPosition = 0.08f;
		float minRotation = -45f;
		float maxRotation = 45f;
		// The ranges must be assigned before ResetOffsetUIToCurrentSetting sets the values,
		// because a Unity Slider clamps its value to the range in force at the moment of
		// assignment. A stored negative offset would otherwise be cut off by a range that did not
		// include negatives.
		this.OculusTouch_Left_PosX.minValue = minPosition;
		this.OculusTouch_Left_PosY.minValue = minPosition;
		this.OculusTouch_Left_PosZ.minValue = minPosition;
		this.OculusTouch_Right_PosX.minValue = minPosition;
		this.OculusTouch_Right_PosY.minValue = minPosition;
		this.OculusTouch_Right_PosZ.minValue = minPosition;
		this.SteamVR_Left_PosX.minValue = minPosition;
		this.SteamVR_Left_PosY.minValue = minPosition;
		this.SteamVR_Left_PosZ.minValue = minPosition;
		this.SteamVR_Right_PosX.minValue = minPosition;
		this.SteamVR_Right_PosY.minValue = minPosition;
		this.SteamVR_Right_PosZ.minValue = minPosition;
		this.OculusTouch_Left_PosX.maxValue = maxPosition;
		this.OculusTouch_Left_PosY.maxValue = maxPosition;
		this.OculusTouch_Left_PosZ.maxValue = maxPosition;
		this.OculusTouch_Right_PosX.maxValue = maxPosition;
		this.OculusTouch_Right_PosY.maxValue = maxPosition;
		this.OculusTouch_Right_PosZ.maxValue = maxPosition;
		this.SteamVR_Left_PosX.maxValue = maxPosition;
		this.SteamVR_Left_PosY.maxValue = maxPosition;
		this.SteamVR_Left_PosZ.maxValue = maxPosition;
		this.SteamVR_Right_PosX.maxValue = maxPosition;
		this.SteamVR_Right_PosY.maxValue = maxPosition;
		this.SteamVR_Right_PosZ.maxValue = maxPosition;
		this.OculusTouch_Left_RotX.minValue = minRotation;
		this.OculusTouch_Left_RotY.minValue = minRotation;
		this.OculusTouch_Left_RotZ.minValue = minRotation;
		this.OculusTouch_Right_RotX.minValue = minRotation;
		this.OculusTouch_Right_RotY.minValue = minRotation;
		this.OculusTouch_Right_RotZ.minValue = minRotation;
		this.SteamVR_Left_RotX.minValue = minRotation;
		this.SteamVR_Left_RotY.minValue = minRotation;
		this.SteamVR_Left_RotZ.minValue = minRotation;
		this.SteamVR_Right_RotX.minValue = minRotation;
		this.SteamVR_Right_RotY.minValue = minRotation;
		this.SteamVR_Right_RotZ.minValue = minRotation;
		this.OculusTouch_Left_RotX.maxValue = maxRotation;
		this.OculusTouch_Left_RotY.maxValue = maxRotation;
		this.OculusTouch_Left_RotZ.maxValue = maxRotation;
		this.OculusTouch_Right_RotX.maxValue = maxRotation;
		this.OculusTouch_Right_RotY.maxValue = maxRotation;
		this.OculusTouch_Right_RotZ.maxValue = maxRotation;
		this.SteamVR_Left_RotX.maxValue = maxRotation;
		this.SteamVR_Left_RotY.maxValue = maxRotation;
		this.SteamVR_Left_RotZ.maxValue = maxRotation;
		this.SteamVR_Right_RotX.maxValue = maxRotation;
		this.SteamVR_Right_RotY.maxValue = maxRotation;
		this.SteamVR_Right_RotZ.maxValue = maxRotation;
		this.ResetOffsetUIToCurrentSetting();
	}

	/// <summary>
	/// Loads all 24 offset sliders, covering both hands and both controller families for position
	/// and rotation, from the options. It does not reset their ranges, so it relies on
	/// ResetUIToCurrentSettings having run at least once since the menu opened.
	/// </summary>
	public void ResetOffsetUIToCurrentSetting()
	{
		this.OculusTouch_Left_PosX.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Left_PosX");
		this.OculusTouch_Left_PosY.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Left_PosY");
		this.OculusTouch_Left_PosZ.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Left_PosZ");
		this.OculusTouch_Right_PosX.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Right_PosX");
		this.OculusTouch_Right_PosY.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Right_PosY");
		this.OculusTouch_Right_PosZ.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Right_PosZ");
		this.SteamVR_Left_PosX.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Left_PosX");
		this.SteamVR_Left_PosY.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Left_PosY");
		this.SteamVR_Left_PosZ.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Left_PosZ");
		this.SteamVR_Right_PosX.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Right_PosX");
		this.SteamVR_Right_PosY.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Right_PosY");
		this.SteamVR_Right_PosZ.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Right_PosZ");
		this.OculusTouch_Left_RotX.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Left_RotX");
		this.OculusTouch_Left_RotY.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Left_RotY");
		this.OculusTouch_Left_RotZ.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Left_RotZ");
		this.OculusTouch_Right_RotX.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Right_RotX");
		this.OculusTouch_Right_RotY.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Right_RotY");
		this.OculusTouch_Right_RotZ.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Right_RotZ");
		this.SteamVR_Left_RotX.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Left_RotX");
		this.SteamVR_Left_RotY.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Left_RotY");
		this.SteamVR_Left_RotZ.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Left_RotZ");
		this.SteamVR_Right_RotX.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Right_RotX");
		this.SteamVR_Right_RotY.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Right_RotY");
		this.SteamVR_Right_RotZ.value = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Right_RotZ");
	}

	/// <summary>
	/// Runs every frame. While the menu is visible it swaps between the main and offset
	/// backgrounds, and on the main page it keeps the options in step with the widgets.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		if (base.Visuals.activeSelf)
		{
			PLGlobal.SafeGameObjectSetActive(this.MainBG.gameObject, !this.ShowingOffsets);
			PLGlobal.SafeGameObjectSetActive(this.OffsetsBG.gameObject, this.ShowingOffsets);
			if (!this.ShowingOffsets)
			{
				// If nothing inside this menu holds input focus, focus is moved to the
				// control-method dropdown so that controller navigation always has a starting
				// point.
				if (!PLInput.Instance.ValidSelectedGameObject(base.Visuals.transform))
				{
					PLInput.Instance.SetSelectedGameObject(this.VRControlMethod.gameObject, 5f);
				}
				// Turning on the automatic render scale locks the slider. The slider then only
				// mirrors the scale XR is actually using, and its label is dimmed to Color.white
				// times 0.6, which scales alpha as well as RGB.
				this.RenderScale.interactable = !this.AutoRenderScale.isOn;
				if (!this.RenderScale.interactable)
				{
					// In auto mode VRRenderScale is never written, so the last manual value stays
					// stored and reappears when auto is turned off.
					this.RenderScale.value = XRSettings.eyeTextureResolutionScale;
					this.RenderScaleLabel.color = Color.white * 0.6f;
				}
				else
				{
					// A manual render scale is saved every frame rather than on Apply, so a change
					// takes effect in the options as soon as the slider moves.
					PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("VRRenderScale", this.RenderScale.value);
					this.RenderScaleLabel.color = Color.white;
				}
				// The render scale is shown as a percentage, so 1.25 becomes "125%". The UI margin
				// is rounded and prefixed with a plus sign, so 12.4 becomes "+12%". The depth is
				// shown to two decimals.
				this.RenderScaleLabel.text = Mathf.RoundToInt(this.RenderScale.value * 100f).ToString() + "%";
				this.UIMarginLabel.text = "+" + Mathf.RoundToInt(this.UIMargin.value).ToString() + "%";
				this.UIDepthLabel.text = this.UIDepth.value.ToString("0.00");
				// Dropdown indices are stored as integer strings, and toggles as "1" or "0", which
				// ResetUIToCurrentSettings reads back through GetStringValueAsInt.
				PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("VRControlMethod", this.VRControlMethod.value.ToString());
				PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("VRSetupType", this.VRSetupType.value.ToString());
				PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("AutoRenderScale", (!this.AutoRenderScale.isOn) ? "0" : "1");
				PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("LeftHandEquip", (!this.LeftHandEquip.isOn) ? "0" : "1");
				PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("VRUIMargin", this.UIMargin.value);
				PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("VRUIDepth", this.UIDepth.value);
				PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("MotionVignette", (!this.MotionVignette.isOn) ? "0" : "1");
			}
		}
	}

	/// <summary>
	/// Plays the hover sound. It is hooked to the main sliders in Awake.
	/// </summary>
	public void ValueChangeCheck()
	{
		PLMusic.PostEvent("play_titlemenu_ui_hover", base.gameObject);
	}

	/// <summary>
	/// Its only effect is the click sound, because Update has already written the main-page values
	/// into the options.
	/// </summary>
	public void Apply()
	{
		PLMusic.PostEvent("play_sx_playermenu_click_major", base.gameObject);
	}

	/// <summary>
	/// Switches to the offset page and reloads its sliders from the options, so it always starts
	/// from the saved offsets.
	/// </summary>
	public void ModifyCustomOffsets()
	{
		this.ShowingOffsets = true;
		this.ResetOffsetUIToCurrentSetting();
	}

	/// <summary>
	/// Returns to the main page without writing the offset sliders, so unapplied offset edits stay
	/// out of the options until ApplyOffsets runs.
	/// </summary>
	public void DontModifyCustomOffsets()
	{
		this.ShowingOffsets = false;
	}

	/// <summary>
	/// Sets every one of the 24 offset keys to zero in the options. It is static, so it can be
	/// called without a menu instance, and it does not touch any widgets.
	/// </summary>
	public static void StaticResetOffsets()
	{
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Left_PosX", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Left_PosY", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Left_PosZ", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Right_PosX", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Right_PosY", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Right_PosZ", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Left_RotX", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Left_RotY", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Left_RotZ", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Right_RotX", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Right_RotY", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Right_RotZ", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Left_PosX", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Left_PosY", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Left_PosZ", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Right_PosX", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Right_PosY", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Right_PosZ", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Left_RotX", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Left_RotY", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Left_RotZ", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Right_RotX", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Right_RotY", 0f);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Right_RotZ", 0f);
	}

	/// <summary>
	/// Zeroes the stored offsets, then reloads the whole UI from the options. Both pages therefore
	/// show the reset values, but any unsaved edits on the main page are replaced as well.
	/// </summary>
	public void ResetOffsets()
	{
		PLUIVRSettings.StaticResetOffsets();
		this.ResetUIToCurrentSettings();
	}

	/// <summary>
	/// Writes all 24 offset sliders into the options. This is the only path that stores edited
	/// offsets.
	/// </summary>
	public void ApplyOffsets()
	{
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Left_PosX", this.OculusTouch_Left_PosX.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Left_PosY", this.OculusTouch_Left_PosY.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Left_PosZ", this.OculusTouch_Left_PosZ.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Right_PosX", this.OculusTouch_Right_PosX.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Right_PosY", this.OculusTouch_Right_PosY.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Right_PosZ", this.OculusTouch_Right_PosZ.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Left_PosX", this.SteamVR_Left_PosX.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Left_PosY", this.SteamVR_Left_PosY.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Left_PosZ", this.SteamVR_Left_PosZ.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Right_PosX", this.SteamVR_Right_PosX.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Right_PosY", this.SteamVR_Right_PosY.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Right_PosZ", this.SteamVR_Right_PosZ.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Left_RotX", this.OculusTouch_Left_RotX.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Left_RotY", this.OculusTouch_Left_RotY.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Left_RotZ", this.OculusTouch_Left_RotZ.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Right_RotX", this.OculusTouch_Right_RotX.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Right_RotY", this.OculusTouch_Right_RotY.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("OculusTouch_Right_RotZ", this.OculusTouch_Right_RotZ.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Left_RotX", this.SteamVR_Left_RotX.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Left_RotY", this.SteamVR_Left_RotY.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Left_RotZ", this.SteamVR_Left_RotZ.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Right_RotX", this.SteamVR_Right_RotX.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Right_RotY", this.SteamVR_Right_RotY.value);
		PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("SteamVR_Right_RotZ", this.SteamVR_Right_RotZ.value);
	}

	/// <summary>
	/// Set in Awake. It is null until a menu instance has awoken.
	/// </summary>
	public static PLUIVRSettings Instance;

	public Slider RenderScale;

	public Slider UIMargin;

	public Slider UIDepth;

	public Text RenderScaleLabel;

	public Text UIMarginLabel;

	public Text UIDepthLabel;

	public Toggle AutoRenderScale;

	public Toggle LeftHandEquip;

	public Toggle MotionVignette;

	public PLUI_Dropdown VRControlMethod;

	public PLUI_Dropdown VRSetupType;

	/// <summary>
	/// True while the offset page is shown. Update uses it to pick the visible background and to
	/// pause writing main-page values. Enter and DontModifyCustomOffsets clear it, and
	/// ModifyCustomOffsets sets it.
	/// </summary>
	private bool ShowingOffsets;

	public GameObject MainBG;

	public GameObject OffsetsBG;

	public Slider OculusTouch_Left_PosX;

	public Slider OculusTouch_Left_PosY;

	public Slider OculusTouch_Left_PosZ;

	public Slider OculusTouch_Right_PosX;

	public Slider OculusTouch_Right_PosY;

	public Slider OculusTouch_Right_PosZ;

	public Slider OculusTouch_Left_RotX;

	public Slider OculusTouch_Left_RotY;

	public Slider OculusTouch_Left_RotZ;

	public Slider OculusTouch_Right_RotX;

	public Slider OculusTouch_Right_RotY;

	public Slider OculusTouch_Right_RotZ;

	public Slider SteamVR_Left_PosX;

	public Slider SteamVR_Left_PosY;

	public Slider SteamVR_Left_PosZ;

	public Slider SteamVR_Right_PosX;

	public Slider SteamVR_Right_PosY;

	public Slider SteamVR_Right_PosZ;

	public Slider SteamVR_Left_RotX;

	public Slider SteamVR_Left_RotY;

	public Slider SteamVR_Left_RotZ;

	public Slider SteamVR_Right_RotX;

	public Slider SteamVR_Right_RotY;

	public Slider SteamVR_Right_RotZ;
}
