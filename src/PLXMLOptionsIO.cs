/*
 * Loads, keeps, applies and saves the player's settings through an XML file in the working
 * directory. Three option sets work together: CurrentOptions is what the game edits,
 * WrittenOptions mirrors the file, and AppliedVideoOptions is a snapshot taken whenever video
 * settings are pushed to Unity. Start reads the file or builds defaults, fills any missing keys,
 * then applies video settings. Update later saves CurrentOptions whenever it has drifted from
 * WrittenOptions. Awake sets the static Instance, and Update sets it again every frame.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.XR;

public class PLXMLOptionsIO : MonoBehaviour
{
    /// <summary>
    /// CalcResDiff and GetClosestResolutionToCurrentSetting read options through this reference
    /// rather than through this.
    /// </summary>
    public static PLXMLOptionsIO Instance;

    /// <summary>
    /// Live settings that the game edits. Update compares them with m_WrittenOptions to decide when
    /// to save.
    /// </summary>
    private PLOptionsData m_CurrentOptions = new PLOptionsData();

    /// <summary>
    /// Mirror of what is on disk. ReadCurrentOptions fills it from the file, and it is overwritten
    /// from m_CurrentOptions after each save, so equality means nothing is pending.
    /// </summary>
    private PLOptionsData m_WrittenOptions = new PLOptionsData();

    /// <summary>
    /// A relative path, so the file lives in the process's working directory.
    /// </summary>
    private string xmlFileName = "settings.xml";

    /// <summary>
    /// Replaced by a fresh document on every read and every write.
    /// </summary>
    private XmlDocument xmlDoc;

    /// <summary>
    /// Set once ReadCurrentOptions finishes, whether the file existed or defaults were used.
    /// </summary>
    public bool HasLoadedFromFile;

    /// <summary>
    /// Guards the one-time starmap buffer reset in Update.
    /// </summary>
    private bool m_HasDoneInitialStarmapDSPBufferSize;

    /// <summary>
    /// Seconds this component has been updating. Saving and the buffer reset wait until it passes
    /// 0.2.
    /// </summary>
    private float Lifetime;

    /// <summary>
    /// Copy of CurrentOptions taken at the start of each ApplyCurrentVideoSettings.
    /// </summary>
    private PLOptionsData m_AppliedOptions = new PLOptionsData();

    public PLOptionsData CurrentOptions
    {
        get
        {
            return this.m_CurrentOptions;
        }
        set
        {
            this.m_CurrentOptions = value;
        }
    }

    public PLOptionsData WrittenOptions
    {
        get
        {
            return this.m_WrittenOptions;
        }
        set
        {
            this.m_WrittenOptions = value;
        }
    }

    public PLOptionsData AppliedVideoOptions
    {
        get
        {
            return this.m_AppliedOptions;
        }
        set
        {
            this.m_AppliedOptions = value;
        }
    }

    private void Awake()
    {
        // Instance is reachable from Awake on, but options are only loaded in Start, so readers
        // before then see options that have not been loaded.
        PLXMLOptionsIO.Instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        this.ReadCurrentOptions();
    }

    // Update is called once per frame
    private void Update()
    {
        // Reassigned every frame, so the last component to update holds Instance.
        PLXMLOptionsIO.Instance = this;
        this.Lifetime += Time.deltaTime;
        // Internal builds can press F7 to re-read settings.xml, refill defaults and reapply video
        // settings.
        if (PLNetworkManager.Instance.IsInternalBuild && Input.GetKeyDown(KeyCode.F7))
        {
            this.ReadCurrentOptions();
        }
        // Re-evaluated every frame, so toggling the UnityAnalytics option takes effect at once,
        // and internal builds always have analytics off. Both "True" (bool.TrueString) and "true"
        // count as on, because this class writes both forms.
        Analytics.enabled = (!PLNetworkManager.Instance.IsInternalBuild && (this.CurrentOptions.GetStringValue("UnityAnalytics") == bool.TrueString || this.CurrentOptions.GetStringValue("UnityAnalytics") == "true"));
        PerformanceReporting.enabled = Analytics.enabled;
        if (this.Lifetime > 0.2f)
        {
            // With int arguments, Random.Range excludes the upper bound, so this is a 1-in-150
            // chance per frame. At 60 frames per second, a pending change is saved after about 2.5
            // seconds on average. Saving only when the two sets differ avoids rewriting an
            // unchanged file.
            if (UnityEngine.Random.Range(0, 150) == 32 && !this.m_CurrentOptions.Equals(this.m_WrittenOptions))
            {
                this.WriteCurrentOptions();
                // Copying after the write makes the sets equal, so later frames see no pending
                // change until CurrentOptions is edited again.
                this.m_WrittenOptions.CopyFrom(this.m_CurrentOptions);
            }
            // Runs once, on the first frame after 0.2 s on which the tab menu exists. It sizes the
            // starmap buffer from the stored StarmapSectorBufferSize index.
            if (!this.m_HasDoneInitialStarmapDSPBufferSize && PLTabMenu.Instance != null)
            {
                this.m_HasDoneInitialStarmapDSPBufferSize = true;
                PLTabMenu.Instance.ResetDSPBufferSize(PLGlobal.GetDSPBufferSizeFromIndex(this.CurrentOptions.GetStringValueAsInt("StarmapSectorBufferSize")));
            }
        }
    }

    // Reads our option values from file (if the file exists) into our container
    private void ReadCurrentOptions()
    {
        // Create a new XmlDocument object
        this.xmlDoc = new XmlDocument();
        // With no resolver, the document does not fetch external DTDs or entities that the file
        // references.
        this.xmlDoc.XmlResolver = null;

        bool fileLoaded = true;

        // A missing file and a FileNotFoundException both lead to defaults. Other load errors,
        // such as malformed XML, are not caught here and leave the method.
        if (System.IO.File.Exists(this.xmlFileName))
        {
            // get the xmlDoc document and load xml
            try
            {
                this.xmlDoc.Load(this.xmlFileName);
            }
            catch (FileNotFoundException)
            {
                fileLoaded = false;
            }
        }
        else
        {
            fileLoaded = false;
        }

        if (fileLoaded == true)
        {
            // for each childnode in the document's root node
            foreach (XmlNode rootNode in this.xmlDoc.DocumentElement.ChildNodes)
            {
                if (rootNode.Name == "StringOptions")
                {
                    foreach (XmlNode childNode in rootNode.ChildNodes)
                    {
                        string name = childNode.Name;
                        string innerText = childNode.InnerText;
                        // Values go into m_WrittenOptions first and are then copied to
                        // m_CurrentOptions. The two therefore start equal, and Update does not
                        // rewrite the file right after loading.
                        this.m_WrittenOptions.SetStringValue(name, innerText);
                    }
                }
                else if (rootNode.Name == "FloatOptions")
                {
                    foreach (XmlNode childNode in rootNode.ChildNodes)
                    {
                        string name = childNode.Name;
                        string innerText = childNode.InnerText;
                        // Invariant culture keeps the decimal separator a period, so "0.25" parses
                        // the same under every locale. A non-numeric value throws from
                        // float.Parse.
                        this.m_WrittenOptions.SetFloatValue(name, float.Parse(innerText, CultureInfo.InvariantCulture));
                    }
                }
            }
            this.m_CurrentOptions.CopyFrom(this.m_WrittenOptions);
        }
        else
        {
            // Without a file, defaults are built and video settings applied here, and the key
            // checks below still run afterwards.
            this.SetDefaultOptions();
        }

        this.HasLoadedFromFile = true;

        // From here on, each check gives a default to a key that reads back as -1, or to a key
        // that is absent where HasStringValue or HasFloatValue is used. An older settings file
        // therefore still ends with a value for every key. All of these edits go to
        // m_CurrentOptions only, and m_WrittenOptions is left without them.
        if (this.m_CurrentOptions.GetStringValueAsInt("ScreensFrameRateLimitSelector") == -1)
        {
            this.m_CurrentOptions.SetStringValue("ScreensFrameRateLimitSelector", "0");
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("GameFrameRateLimitSelector") == -1)
        {
            this.m_CurrentOptions.SetStringValue("GameFrameRateLimitSelector", "0");
        }
        // Clamped to 0–4, the range of PostProcessAntiAliasingType values that
        // SetOtherSettingsToQualityLevel writes.
        if (this.m_CurrentOptions.GetStringValueAsInt("PostProcessAntiAliasingType") < 0 || this.m_CurrentOptions.GetStringValueAsInt("PostProcessAntiAliasingType") > 4)
        {
            this.m_CurrentOptions.SetStringValue("PostProcessAntiAliasingType", "0");
        }
        if (this.m_CurrentOptions.GetFloatValue("MouseSensitivity_Foot") == -1f)
        {
            this.m_CurrentOptions.SetFloatValue("MouseSensitivity_Foot", 0.25f);
        }
        if (this.m_CurrentOptions.GetFloatValue("MouseSensitivity_Piloting") == -1f)
        {
            this.m_CurrentOptions.SetFloatValue("MouseSensitivity_Piloting", 0.25f);
        }
        if (this.m_CurrentOptions.GetFloatValue("MouseSensitivity_Turret") == -1f)
        {
            this.m_CurrentOptions.SetFloatValue("MouseSensitivity_Turret", 0.25f);
        }
        if (this.m_CurrentOptions.GetStringValue("LastCreatedShipName") == string.Empty)
        {
            this.m_CurrentOptions.SetStringValue("LastCreatedShipName", "U.S.S. Intrepid");
        }
        if (this.m_CurrentOptions.GetStringValue("InputBindingsFilename") == string.Empty)
        {
            m_CurrentOptions.SetStringValue("InputBindingsFilename", "default.bindings");
        }
        // Any negative tilt, not just -1, is reset to 0.5.
        if (this.m_CurrentOptions.GetFloatValue("ScreenTilt") < 0f)
        {
            this.m_CurrentOptions.SetFloatValue("ScreenTilt", 0.5f);
        }
        // Capped at 8, the largest value the quality presets store. ApplyCurrentVideoSettings
        // turns 8 into 6 + 8 * 4 = 38 pixel lights.
        if (this.m_CurrentOptions.GetStringValueAsInt("PixelLightCount") > 8)
        {
            this.m_CurrentOptions.SetStringValue("PixelLightCount", "8");
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("ChatFontSize") == -1)
        {
            this.m_CurrentOptions.SetStringValue("ChatFontSize", "1");
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("ChatScreenWidth") == -1)
        {
            this.m_CurrentOptions.SetStringValue("ChatScreenWidth", "1");
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("ChatNumLines") == -1)
        {
            this.m_CurrentOptions.SetStringValue("ChatNumLines", "0");
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("PilotCameraMode") == -1)
        {
            this.m_CurrentOptions.SetStringValue("PilotCameraMode", "0");
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("PilotControlMode") == -1)
        {
            this.m_CurrentOptions.SetStringValue("PilotControlMode", "0");
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("LeftHanded") == -1)
        {
            this.m_CurrentOptions.SetStringValue("LeftHanded", "false");
        }
        // Autosave is stored as "true"/"false" (PLUIGameSettingsMenu), so its presence is checked.
        if (!this.m_CurrentOptions.HasStringValue("Autosave"))
        {
            this.m_CurrentOptions.SetStringValue("Autosave", "true");
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("ShowNotifications") == -1)
        {
            this.m_CurrentOptions.SetStringValue("ShowNotifications", "1");
        }
        if (!this.m_CurrentOptions.HasStringValue("ShowFullGames"))
        {
            this.m_CurrentOptions.SetStringValue("ShowFullGames", "false");
        }
        if (!this.m_CurrentOptions.HasStringValue("ShowPrivateGames"))
        {
            this.m_CurrentOptions.SetStringValue("ShowPrivateGames", "true");
        }
        if (!this.m_CurrentOptions.HasStringValue("ProFilter"))
        {
            this.m_CurrentOptions.SetStringValue("ProFilter", bool.TrueString);
        }
        if (this.m_CurrentOptions.GetFloatValue("AutosaveDelay") == -1f)
        {
            this.m_CurrentOptions.SetFloatValue("AutosaveDelay", 0.3f);
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("StarmapSectorBufferSize") == -1)
        {
            this.m_CurrentOptions.SetStringValue("StarmapSectorBufferSize", "1");
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("PushToTalkEnabled") == -1)
        {
            this.m_CurrentOptions.SetStringValue("PushToTalkEnabled", "1");
        }
        if (this.m_CurrentOptions.GetFloatValue("VADLevel") == -1f)
        {
            this.m_CurrentOptions.SetFloatValue("VADLevel", 0.5f);
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("MicrophoneEnabled") == -1)
        {
            this.m_CurrentOptions.SetStringValue("MicrophoneEnabled", "1");
        }
        if (this.m_CurrentOptions.GetFloatValue("VolumeMusic") == -1f)
        {
            this.m_CurrentOptions.SetFloatValue("VolumeMusic", 0.5f);
        }
        if (this.m_CurrentOptions.GetFloatValue("VolumeVoice") == -1f)
        {
            this.m_CurrentOptions.SetFloatValue("VolumeVoice", 0.5f);
        }
        if (this.m_CurrentOptions.GetFloatValue("VRRenderScale") == -1f)
        {
            this.m_CurrentOptions.SetFloatValue("VRRenderScale", 1f);
        }
        if (this.m_CurrentOptions.GetFloatValue("UIMargin") == -1f)
        {
            this.m_CurrentOptions.SetFloatValue("UIMargin", 0f);
        }
        if (!this.m_CurrentOptions.HasFloatValue("VRUIDepth"))
        {
            this.m_CurrentOptions.SetFloatValue("VRUIDepth", 0f);
        }
        if (this.m_CurrentOptions.GetFloatValue("VRUIMargin") == -1f)
        {
            this.m_CurrentOptions.SetFloatValue("VRUIMargin", 20f);
        }
        // If either controller's left-hand offset is missing, the VR controller offsets are reset
        // through PLUIVRSettings.StaticResetOffsets.
        if (!this.m_CurrentOptions.HasFloatValue("OculusTouch_Left_PosX") || !this.m_CurrentOptions.HasFloatValue("SteamVR_Left_PosX"))
        {
            PLUIVRSettings.StaticResetOffsets();
        }
        // Exosuit_Scale stands for the whole group: when it is missing, all four exosuit position
        // and scale values are written together.
        if (!this.m_CurrentOptions.HasFloatValue("Exosuit_Scale"))
        {
            this.m_CurrentOptions.SetFloatValue("Exosuit_PosX", 0f);
            this.m_CurrentOptions.SetFloatValue("Exosuit_PosY", -0.01f);
            this.m_CurrentOptions.SetFloatValue("Exosuit_PosZ", 0.025f);
            this.m_CurrentOptions.SetFloatValue("Exosuit_Scale", 1.5f);
        }
        if (this.m_CurrentOptions.GetFloatValue("Brightness") == -1f)
        {
            this.m_CurrentOptions.SetFloatValue("Brightness", 0f);
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("StatsConsent") == -1)
        {
            this.m_CurrentOptions.SetStringValue("StatsConsent", "false");
        }
        if (!this.m_CurrentOptions.HasStringValue("UnityAnalytics"))
        {
            this.m_CurrentOptions.SetStringValue("UnityAnalytics", "true");
        }
        if (this.m_CurrentOptions.GetFloatValue("VolumeSoundEffects") == -1f)
        {
            this.m_CurrentOptions.SetFloatValue("VolumeSoundEffects", 0.5f);
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("PostProcessSSAO") == -1)
        {
            this.m_CurrentOptions.SetStringValue("PostProcessSSAO", "0");
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("ShowInGameHUD") == -1)
        {
            this.m_CurrentOptions.SetStringValue("ShowInGameHUD", "1");
        }
        if (this.CurrentOptions.GetStringValueAsInt("ShowInGameControls") == -1)
        {
            this.m_CurrentOptions.SetStringValue("ShowInGameControls", "1");
        }
        if (this.CurrentOptions.GetStringValueAsInt("ShowDamageNumbers") == -1)
        {
            this.m_CurrentOptions.SetStringValue("ShowDamageNumbers", "1");
        }
        if (this.CurrentOptions.GetStringValueAsInt("ProceduralFaceMaterialEnabled") == -1)
        {
            this.m_CurrentOptions.SetStringValue("ProceduralFaceMaterialEnabled", "0");
        }
        if (this.CurrentOptions.GetStringValueAsInt("VoiceChatEnabled") == -1)
        {
            this.m_CurrentOptions.SetStringValue("VoiceChatEnabled", "0");
        }
        if (this.CurrentOptions.GetStringValueAsInt("LeftHandEquip") == -1)
        {
            this.m_CurrentOptions.SetStringValue("LeftHandEquip", "0");
        }
        if (this.CurrentOptions.GetFloatValue("HUDScale") == -1f)
        {
            this.m_CurrentOptions.SetFloatValue("HUDScale", 0.5f);
        }
        if (this.m_CurrentOptions.GetFloatValue("MouseSensitivity_Turret") == -1f)
        {
            this.m_CurrentOptions.SetFloatValue("MouseSensitivity_Turret", 0.25f);
        }
        if (this.CurrentOptions.GetStringValueAsInt("TurretCameraSmoothing") == -1)
        {
            this.m_CurrentOptions.SetStringValue("TurretCameraSmoothing", "1");
        }
        if (this.CurrentOptions.GetStringValueAsInt("CaptureDeviceIndex") == -1)
        {
            this.m_CurrentOptions.SetStringValue("CaptureDeviceIndex", "0");
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("RawMouseInput") == -1)
        {
            this.m_CurrentOptions.SetStringValue("RawMouseInput", "1");
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("LightingMode") == -1)
        {
            this.m_CurrentOptions.SetStringValue("LightingMode", "0");
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("MotionVignette") == -1)
        {
            this.m_CurrentOptions.SetStringValue("MotionVignette", "1");
        }
        if (this.m_CurrentOptions.GetStringValueAsInt("TempUnits") == -1)
        {
            this.m_CurrentOptions.SetStringValue("TempUnits", "0");
        }
        // If any stored resolution value is missing, SetDefaultOptions resets the resolution,
        // fullscreen, quality level, VSync, field of view, sensitivities, volumes and the level 1
        // preset, overwriting values read from the file. Otherwise the stored settings are applied
        // as they are.
        if (this.m_CurrentOptions.GetStringValueAsInt("ResX") == -1 || this.m_CurrentOptions.GetStringValueAsInt("ResY") == -1 || this.m_CurrentOptions.GetStringValueAsInt("RefreshRate") == -1)
        {
            this.SetDefaultOptions();
        }
        else
        {
            this.ApplyCurrentVideoSettings();
        }
    }

    private void SetDefaultOptions()
    {
        // Starts from the last entry of Screen.resolutions. Its refresh rate is stored as well, so
        // IsResolutionCorrect has a value to compare.
        Resolution resolution = Screen.resolutions[Screen.resolutions.Length-1];
        this.m_CurrentOptions.SetStringValue("ResX", resolution.width.ToString());
        this.m_CurrentOptions.SetStringValue("ResY", resolution.height.ToString());
        this.m_CurrentOptions.SetStringValue("RefreshRate", resolution.refreshRate.ToString());
        
        this.m_CurrentOptions.SetStringValue("Fullscreen", "true");
        this.m_CurrentOptions.SetStringValue("QualityLevel", "1");
        this.m_CurrentOptions.SetStringValue("VSync", "0");
        this.m_CurrentOptions.SetStringValue("FieldOfView", "80");
        this.m_CurrentOptions.SetFloatValue("Brightness", 0f);
        this.m_CurrentOptions.SetFloatValue("MouseSensitivity_Foot", 0.25f);
        this.m_CurrentOptions.SetFloatValue("MouseSensitivity_Piloting", 0.25f);
        this.m_CurrentOptions.SetFloatValue("MouseSensitivity_Turret", 0.25f);
        this.m_CurrentOptions.SetStringValue("LeftHanded", "false");
        this.m_CurrentOptions.SetStringValue("StarmapSectorBufferSize", "1");
        this.m_CurrentOptions.SetFloatValue("VolumeMusic", 0.5f);
        this.m_CurrentOptions.SetFloatValue("VolumeSoundEffects", 0.5f);
        // Preset 1 matches the QualityLevel stored above, and it writes the same "1" for
        // StarmapSectorBufferSize.
        this.SetOtherSettingsToQualityLevel(1);
        // Both callers reach this line, so fresh defaults are pushed to Unity immediately.
        this.ApplyCurrentVideoSettings();
    }

    /// <summary>
    /// Writes one graphics preset into CurrentOptions without applying it, and callers then run
    /// ApplyCurrentVideoSettings. Any level outside 1–4 falls through to the lowest preset in case
    /// 0. Levels 1 and 2 do not set PostProcessSSAO, so it keeps whatever value it had.
    /// </summary>
    public void SetOtherSettingsToQualityLevel(int inQualityLevel)
    {
        switch (inQualityLevel)
        {
            case 0:
            default:
                this.CurrentOptions.SetStringValue("Antialiasing", "0");
                this.CurrentOptions.SetStringValue("DoAnisotropicFiltering", "false");
                this.CurrentOptions.SetStringValue("PixelLightCount", "2");
                this.CurrentOptions.SetStringValue("TextureQuality", "2");
                this.CurrentOptions.SetStringValue("ShadowQuality", "0");
                this.CurrentOptions.SetStringValue("PostProcessBloom", "0");
                this.CurrentOptions.SetStringValue("PostProcessOutline", "0");
                this.CurrentOptions.SetStringValue("PostProcessSunShafts", "0");
                this.CurrentOptions.SetStringValue("StarmapSectorBufferSize", "0");
                this.CurrentOptions.SetStringValue("PostProcessSSAO", "0");
                this.CurrentOptions.SetStringValue("PostProcessAntiAliasingType", "0");
                // The lowest preset is the only one that sets LightingMode to 1.
                this.CurrentOptions.SetStringValue("LightingMode", "1");
                return;
            case 1:
                this.CurrentOptions.SetStringValue("Antialiasing", "0");
                this.CurrentOptions.SetStringValue("DoAnisotropicFiltering", "false");
                this.CurrentOptions.SetStringValue("PixelLightCount", "4");
                this.CurrentOptions.SetStringValue("TextureQuality", "1");
                this.CurrentOptions.SetStringValue("ShadowQuality", "1");
                this.CurrentOptions.SetStringValue("PostProcessBloom", "0");
                this.CurrentOptions.SetStringValue("PostProcessOutline", "0");
                this.CurrentOptions.SetStringValue("PostProcessSunShafts", "0");
                this.CurrentOptions.SetStringValue("StarmapSectorBufferSize", "1");
                this.CurrentOptions.SetStringValue("PostProcessAntiAliasingType", "0");
                this.CurrentOptions.SetStringValue("LightingMode", "0");
                return;
            case 2:
                this.CurrentOptions.SetStringValue("Antialiasing", "0");
                this.CurrentOptions.SetStringValue("DoAnisotropicFiltering", "false");
                this.CurrentOptions.SetStringValue("PixelLightCount", "4");
                this.CurrentOptions.SetStringValue("TextureQuality", "1");
                this.CurrentOptions.SetStringValue("ShadowQuality", "1");
                this.CurrentOptions.SetStringValue("PostProcessBloom", "1");
                this.CurrentOptions.SetStringValue("PostProcessOutline", "1");
                this.CurrentOptions.SetStringValue("PostProcessSunShafts", "1");
                this.CurrentOptions.SetStringValue("StarmapSectorBufferSize", "1");
                this.CurrentOptions.SetStringValue("PostProcessAntiAliasingType", "2");
                this.CurrentOptions.SetStringValue("LightingMode", "0");
                return;
            case 3:
                this.CurrentOptions.SetStringValue("Antialiasing", "1");
                this.CurrentOptions.SetStringValue("DoAnisotropicFiltering", "true");
                this.CurrentOptions.SetStringValue("PixelLightCount", "6");
                this.CurrentOptions.SetStringValue("TextureQuality", "0");
                this.CurrentOptions.SetStringValue("ShadowQuality", "2");
                this.CurrentOptions.SetStringValue("PostProcessBloom", "1");
                this.CurrentOptions.SetStringValue("PostProcessOutline", "1");
                this.CurrentOptions.SetStringValue("PostProcessSunShafts", "1");
                this.CurrentOptions.SetStringValue("StarmapSectorBufferSize", "2");
                this.CurrentOptions.SetStringValue("PostProcessSSAO", "1");
                this.CurrentOptions.SetStringValue("PostProcessAntiAliasingType", "3");
                this.CurrentOptions.SetStringValue("LightingMode", "0");
                return;
            case 4:
                this.CurrentOptions.SetStringValue("Antialiasing", "8");
                this.CurrentOptions.SetStringValue("DoAnisotropicFiltering", "true");
                this.CurrentOptions.SetStringValue("PixelLightCount", "8");
                this.CurrentOptions.SetStringValue("TextureQuality", "0");
                this.CurrentOptions.SetStringValue("ShadowQuality", "3");
                this.CurrentOptions.SetStringValue("PostProcessBloom", "1");
                this.CurrentOptions.SetStringValue("PostProcessOutline", "1");
                this.CurrentOptions.SetStringValue("PostProcessSunShafts", "1");
                this.CurrentOptions.SetStringValue("StarmapSectorBufferSize", "2");
                this.CurrentOptions.SetStringValue("PostProcessSSAO", "1");
                this.CurrentOptions.SetStringValue("PostProcessAntiAliasingType", "4");
                this.CurrentOptions.SetStringValue("LightingMode", "0");
                return;
        }
    }

    public void ApplyCurrentVideoSettings()
    {
        // The snapshot is taken before anything is pushed, so AppliedVideoOptions records what
        // this call is applying.
        this.AppliedVideoOptions.CopyFrom(this.CurrentOptions);

        // While XR is enabled the Unity quality level is left alone. Otherwise it changes only
        // when it differs, and the true argument also applies expensive changes.
        if (!XRSettings.enabled && QualitySettings.GetQualityLevel() != this.CurrentOptions.GetStringValueAsInt("QualityLevel"))
        {
            QualitySettings.SetQualityLevel(this.CurrentOptions.GetStringValueAsInt("QualityLevel"), true);
        }
        // Any stored QualityLevel sets the same global shader LOD limit, whatever the level.
        if (this.CurrentOptions.GetStringValueAsInt("QualityLevel") != -1)
        {
            Shader.globalMaximumLOD = 400;
        }
        // Each Unity setting from here on is written only when the stored value is present (not
        // -1) and differs from the current one.
        if (this.CurrentOptions.GetStringValueAsInt("VSync") != -1 && QualitySettings.vSyncCount != this.CurrentOptions.GetStringValueAsInt("VSync"))
        {
            QualitySettings.vSyncCount = this.CurrentOptions.GetStringValueAsInt("VSync");
        }

        // The stored index is mapped to a buffer size and compared with the number of DSPs the tab
        // menu holds. The buffer is rebuilt only when they do not match.
        int stringValueAsInt = this.CurrentOptions.GetStringValueAsInt("StarmapSectorBufferSize");
        if (stringValueAsInt != -1 && PLTabMenu.Instance != null && PLGlobal.GetDSPBufferSizeFromIndex(stringValueAsInt) != PLTabMenu.Instance.AllDSPs.Count)
        {
            PLTabMenu.Instance.ResetDSPBufferSize(PLGlobal.GetDSPBufferSizeFromIndex(stringValueAsInt));
        }

        // An empty value leaves anisotropic filtering untouched. Any value other than "True" or
        // "true" disables it.
        if (this.CurrentOptions.GetStringValue("DoAnisotropicFiltering") != string.Empty)
        {
            AnisotropicFiltering anisotropicFiltering = AnisotropicFiltering.Disable;
            if (this.CurrentOptions.GetStringValue("DoAnisotropicFiltering") == bool.TrueString || this.CurrentOptions.GetStringValue("DoAnisotropicFiltering") == "true")
            {
                anisotropicFiltering = AnisotropicFiltering.ForceEnable;
            }
            if (QualitySettings.anisotropicFiltering != anisotropicFiltering)
            {
                QualitySettings.anisotropicFiltering = anisotropicFiltering;
            }
        }
        if (!XRSettings.enabled)
        {
            // Selector 0 sets -1, which leaves the rate to the platform default. Selectors 1–5 cap
            // it at 240, 144, 90, 60 and 30. A value of -1, or any other value, keeps the current
            // target.
            switch (this.CurrentOptions.GetStringValueAsInt("GameFrameRateLimitSelector"))
            {
                case -1:
                default:
                    break;
                case 0:
                    Application.targetFrameRate = -1;
                    break;
                case 1:
                    Application.targetFrameRate = 240;
                    break;
                case 2:
                    Application.targetFrameRate = 144;
                    break;
                case 3:
                    Application.targetFrameRate = 90;
                    break;
                case 4:
                    Application.targetFrameRate = 60;
                    break;
                case 5:
                    Application.targetFrameRate = 30;
                    break;
            }
        }
        else
        {
            // With XR enabled, the frame rate target is fixed at 90 whatever the selector says.
            Application.targetFrameRate = 90;
        }
        // The stored value is a step, not a count: the light count is 6 + 4 × value. Preset 1's
        // "4" gives 22 lights and preset 0's "2" gives 14.
        if (this.CurrentOptions.GetStringValueAsInt("PixelLightCount") != -1 && QualitySettings.pixelLightCount != 6 + this.CurrentOptions.GetStringValueAsInt("PixelLightCount") * 4)
        {
            QualitySettings.pixelLightCount = 6 + this.CurrentOptions.GetStringValueAsInt("PixelLightCount") * 4;
        }
        // TextureQuality goes straight to masterTextureLimit, where 0 is full resolution and each
        // step halves texture size. Preset 0 stores 2, which is quarter resolution.
        if (this.CurrentOptions.GetStringValueAsInt("TextureQuality") != -1 && QualitySettings.masterTextureLimit != this.CurrentOptions.GetStringValueAsInt("TextureQuality"))
        {
            QualitySettings.masterTextureLimit = this.CurrentOptions.GetStringValueAsInt("TextureQuality");
        }
        // None of this class's presets or defaults write ShadowCascades, so this applies only when
        // the key came from the file.
        if (this.CurrentOptions.GetStringValueAsInt("ShadowCascades") != -1 && QualitySettings.shadowCascades != this.CurrentOptions.GetStringValueAsInt("ShadowCascades"))
        {
            QualitySettings.shadowCascades = this.CurrentOptions.GetStringValueAsInt("ShadowCascades");
        }
        // The mode is reapplied when width, height or refresh rate differ from the stored values,
        // or when the fullscreen flag differs. The nearest supported mode is used, so a stored
        // size the monitor lacks is replaced by the closest entry.
        if (!this.IsResolutionCorrect() || (this.CurrentOptions.GetStringValue("Fullscreen") == bool.TrueString || this.CurrentOptions.GetStringValue("Fullscreen") == "true") != Screen.fullScreen)
        {
            Resolution closestResolutionToCurrentSetting = this.GetClosestResolutionToCurrentSetting();
            Screen.SetResolution(closestResolutionToCurrentSetting.width, closestResolutionToCurrentSetting.height, this.CurrentOptions.GetStringValue("Fullscreen") == bool.TrueString || this.CurrentOptions.GetStringValue("Fullscreen") == "true", closestResolutionToCurrentSetting.refreshRate);
        }
    }

    /// <summary>
    /// Falls back to the last entry of Screen.resolutions and keeps it when any stored resolution
    /// key reads -1.
    /// </summary>
    private Resolution GetClosestResolutionToCurrentSetting()
    {
        Resolution[] resolutions = Screen.resolutions;
        uint num = 2147483647u;
        Resolution result = resolutions[resolutions.Length - 1];
        if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ResX") != -1 && PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ResY") != -1 && PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("RefreshRate") != -1)
        {
            // The best score starts at the fallback's own difference, so the fallback stays unless
            // an entry scores strictly lower. On a tie, the earlier pick is kept.
            num = this.CalcResDiff(result);
            Resolution[] array = resolutions;
            for (int i = 0; i < array.Length; i++)
            {
                Resolution inRes = array[i];
                uint num2 = this.CalcResDiff(inRes);
                if (num2 < num)
                {
                    result = inRes;
                    num = num2;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Packs the width difference into bits 0–9, height into bits 10–19 and refresh rate from bit
    /// 20 up. Refresh difference therefore decides first, then height, then width, as long as each
    /// difference stays under 1024. For a stored 1920x1080 at 60, 1920x1080 at 144 scores 84
    /// &lt;&lt; 20 = 88080384, while 1280x720 at 60 scores 640 | (360 &lt;&lt; 10) = 369280, so
    /// 1280x720 is chosen.
    /// </summary>
    private uint CalcResDiff(Resolution inRes)
    {
        uint num = (uint)Mathf.Abs(inRes.width - PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ResX"));
        uint num2 = (uint)Mathf.Abs(inRes.height - PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ResY"));
        uint num3 = (uint)Mathf.Abs(inRes.refreshRate - PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("RefreshRate"));
        return num | (num2 << 10) | (num3 << 20);
    }

    /// <summary>
    /// Compares the window size with ResX and ResY, but compares the monitor's current refresh rate
    /// with RefreshRate.
    /// </summary>
    private bool IsResolutionCorrect()
    {
        return Screen.width == this.CurrentOptions.GetStringValueAsInt("ResX") && Screen.height == this.CurrentOptions.GetStringValueAsInt("ResY") && Screen.currentResolution.refreshRate == this.CurrentOptions.GetStringValueAsInt("RefreshRate");
    }

    /// <summary>
    /// Builds a new document with a playerInfo root and lets PLOptionsData fill it.
    /// ReadCurrentOptions reads only the StringOptions and FloatOptions children of the root, so
    /// values must land there to load back.
    /// </summary>
    private void WriteCurrentOptions()
    {
        this.xmlDoc = new XmlDocument();
        XmlNode xmlNode = this.xmlDoc.CreateElement("playerInfo");
        this.xmlDoc.AppendChild(xmlNode);
        this.m_CurrentOptions.WriteToXmlDocument(this.xmlDoc, xmlNode);

        // Save replaces the whole file each time. Update calls this method only when
        // CurrentOptions differs from WrittenOptions.
        this.xmlDoc.Save(this.xmlFileName);
    }
}
