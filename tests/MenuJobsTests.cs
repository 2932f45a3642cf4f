using System;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// The title screen's jobs from the program's start, driven as a player does: the first-start dialogs (voice chat,
// region), the main menu's buttons, the settings pages' widgets and Apply buttons, Quit.
public class MenuJobsTests
{
    const string VoiceChatOff = "DISABLE\nIn-Game Voice Chat";
    const string VoiceChatOn = "ENABLE\nIn-Game Voice Chat";

    // The region picker's button saves the region and connects to Photon (the default lobby).
    [Fact]
    public void PickingARegionConnectsAndIsSaved()
    {
        using (var run = new GameRun())
        {
            run.Frames(2);
            ClickDbm(run, VoiceChatOff);
            ClickDbm(run, "Europe");
            Assert.True(run.RunUntil(() => PhotonNetwork.insideLobby, 60));
            Assert.Empty(Menus());
            Assert.True(run.RunUntil(() => Saved(run, "PhotonRegion") == "eu", 3000));
            NoErrors(run);
        }
    }

    // Region rules: a saved region connects at start without the picker; a region change from the game settings while
    // connected reconnects.
    [Fact]
    public void SavedRegionAndRegionChange()
    {
        using (var run = new GameRun())
        {
            ToMainMenu(run);
            Assert.True(run.RunUntil(() => Saved(run, "PhotonRegion") == "eu", 3000));
            run.Restart();
            run.Frames(2);
            Assert.DoesNotContain(typeof(PLRegionSelect), Menus());
            Assert.True(run.RunUntil(() => PhotonNetwork.insideLobby, 60));

            PLUIMainMenu.Instance.ClickOptions();
            PLUISettingsTopBar.Instance.ClickNav(2);
            PLUIGameSettingsMenu.Instance.ChangeRegion();
            ClickDbm(run, "Japan");
            Assert.True(run.RunUntil(() => PhotonNetwork.insideLobby && Menus().SequenceEqual(new[] { typeof(PLGameSettingsMenu) }), 300));
            Assert.True(run.RunUntil(() => Saved(run, "PhotonRegion") == "jp", 3000));
            NoErrors(run);
        }
    }

    // Play asks for the player name; Continue saves it and opens the game browser.
    [Fact]
    public void PlayAsksForTheNameAndSavesIt()
    {
        using (var run = new GameRun())
        {
            ToMainMenu(run);
            PLUIMainMenu.Instance.ClickPlay();
            InputField field = null;
            Assert.True(run.RunUntil(() => (field = DbmInputField()) != null, 10));
            field.text = "Ada";
            run.Frames(1);
            ClickDbm(run, "Continue");
            Assert.Equal(typeof(PLJoinGameMenu), Menus().Single());
            Assert.True(run.RunUntil(() => Saved(run, "PlayerName") == "Ada", 3000));
            NoErrors(run);
        }
    }

    // Name dialog rules: Continue with no name keeps the dialog; Play with a saved name goes straight to the game
    // browser; Play does nothing while a dialog that cannot be closed is up.
    [Fact]
    public void NameDialogBranches()
    {
        using (var run = new GameRun())
        {
            run.Frames(2);
            PLUIMainMenu.Instance.ClickPlay();
            Assert.Equal(new[] { typeof(PLVoiceChatActivationMenu), typeof(PLRegionSelect) }, Menus());
            ToMainMenu(run);

            PLUIMainMenu.Instance.ClickPlay();
            Assert.True(run.RunUntil(() => DbmInputField() != null, 10));
            ClickDbm(run, "Continue");
            Assert.Equal(typeof(PLInputPlayerNameMenu), Menus().Single());
            DbmInputField().text = "Ada";
            run.Frames(1);
            ClickDbm(run, "Continue");
            PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
            Assert.Empty(Menus());

            PLUIMainMenu.Instance.ClickPlay();
            Assert.Equal(typeof(PLJoinGameMenu), Menus().Single());
            NoErrors(run);
        }
    }

    // A first start writes settings.xml with the defaults (the display's last resolution, quality 1), and applies them.
    [Fact]
    public void FirstStartWritesTheDefaults()
    {
        using (var run = new GameRun())
        {
            Assert.True(run.RunUntil(() => File.Exists(run.PathOf("settings.xml")), 3000));
            Assert.Equal("1920", Saved(run, "ResX"));
            Assert.Equal("1", Saved(run, "QualityLevel"));
            Assert.Equal("0.500", Saved(run, "VolumeMusic"));
            Assert.Equal(1, QualitySettings.GetQualityLevel());
            Assert.Equal(6 + 4 * 4, QualitySettings.pixelLightCount);
            Assert.Equal(1920, Screen.width);
            NoErrors(run);
        }
    }

    // Settings file rules: a saved file's values are kept at the next start (a "false" autosave among them), a saved
    // resolution the display doesn't offer becomes the nearest one.
    [Fact]
    public void SavedAndOddSettingsValues()
    {
        using (var run = new GameRun())
        {
            Assert.True(run.RunUntil(() => File.Exists(run.PathOf("settings.xml")), 3000));
            string text = File.ReadAllText(run.PathOf("settings.xml"));
            text = text.Replace("<QualityLevel>1</QualityLevel>", "<QualityLevel>3</QualityLevel>")
                .Replace("<ResX>1920</ResX>", "<ResX>1300</ResX>").Replace("<ResY>1080</ResY>", "<ResY>700</ResY>")
                .Replace("<Autosave>true</Autosave>", "<Autosave>false</Autosave>");
            File.WriteAllText(run.PathOf("settings.xml"), text);
            run.Restart();
            run.Frames(2);
            PLOptionsData options = PLXMLOptionsIO.Instance.CurrentOptions;
            Assert.Equal("3", options.GetStringValue("QualityLevel"));
            Assert.Equal("false", options.GetStringValue("Autosave"));
            Assert.Equal(3, QualitySettings.GetQualityLevel());
            Assert.Equal(1280, Screen.width);
            NoErrors(run);
        }
    }

    // Options opens the video page; a quality preset, a resolution and windowed mode, then Apply.
    [Fact]
    public void VideoSettingsApply()
    {
        using (var run = new GameRun())
        {
            ToMainMenu(run);
            PLUIMainMenu.Instance.ClickOptions();
            PLUIVideoSettingsMenu page = PLUIVideoSettingsMenu.Instance;
            Assert.True(run.RunUntil(() => page.Visuals.activeSelf && PLUISettingsTopBar.Instance.Visuals.activeSelf, 10));
            run.Frames(40); // the page ignores preset changes in its first 0.5 s (its own loading)
            page.GraphicsDropdown.value = 3;
            page.ResolutionDropdown.value = 0;
            page.FullscreenToggle.isOn = false;
            page.FOVSlider.value = 95f;
            run.Frames(1);
            page.Apply();
            Assert.Equal(3, QualitySettings.GetQualityLevel());
            Assert.Equal(6 + 6 * 4, QualitySettings.pixelLightCount);
            Assert.Equal(1280, Screen.width);
            Assert.False(Screen.fullScreen);
            Assert.True(run.RunUntil(() => Saved(run, "ResX") == "1280", 3000));
            Assert.Equal("3", Saved(run, "QualityLevel"));
            Assert.Equal("95", Saved(run, "FieldOfView"));
            Assert.Equal("False", Saved(run, "Fullscreen"));
            NoErrors(run);
        }
    }

    // Video page rule: a detail the player changed is kept when the page opens after a restart (the page's quality
    // preset is only applied when the player picks one, not when the page loads the saved one).
    [Fact]
    public void ChangedDetailsSurviveTheNextOpening()
    {
        using (var run = new GameRun())
        {
            ToMainMenu(run);
            PLUIMainMenu.Instance.ClickOptions();
            Assert.True(run.RunUntil(() => PLUIVideoSettingsMenu.Instance.Visuals.activeSelf, 10));
            PLUIVideoSettingsMenu.Instance.BloomToggle.isOn = true;
            run.Frames(1);
            PLUIVideoSettingsMenu.Instance.Apply();
            Assert.True(run.RunUntil(() => Saved(run, "PostProcessBloom") == "1", 3000));
            run.Restart();
            ToMainMenu(run, firstStart: false);
            PLUIMainMenu.Instance.ClickOptions();
            run.Frames(60);
            Assert.Equal(1, PLUIVideoSettingsMenu.Instance.GraphicsDropdown.value);
            Assert.True(PLUIVideoSettingsMenu.Instance.BloomToggle.isOn);
            NoErrors(run);
        }
    }

    // The audio page's sliders set the volumes as they move.
    [Fact]
    public void AudioSettings()
    {
        using (var run = new GameRun())
        {
            ToMainMenu(run);
            PLUIMainMenu.Instance.ClickOptions();
            PLUISettingsTopBar.Instance.ClickNav(1);
            PLUIAudioSettingsMenu page = PLUIAudioSettingsMenu.Instance;
            Assert.True(run.RunUntil(() => page.Visuals.activeSelf, 10));
            page.MusicSlider.value = 0.2f;
            page.SFXSlider.value = 0.8f;
            page.VCEnabledToggle.isOn = true;
            run.Frames(1);
            page.Apply();
            Assert.True(page.VCDrawer.gameObject.activeSelf);
            Assert.True(run.RunUntil(() => Saved(run, "VolumeMusic") == "0.200", 3000));
            Assert.Equal("0.800", Saved(run, "VolumeSoundEffects"));
            Assert.Equal("1", Saved(run, "VoiceChatEnabled"));
            NoErrors(run);
        }
    }

    // The game page's widgets, the name field and the temperature units (metric and kelvin exclude each other).
    [Fact]
    public void GameSettings()
    {
        using (var run = new GameRun())
        {
            ToMainMenu(run);
            PLUIMainMenu.Instance.ClickOptions();
            PLUISettingsTopBar.Instance.ClickNav(2);
            PLUIGameSettingsMenu page = PLUIGameSettingsMenu.Instance;
            Assert.True(run.RunUntil(() => page.Visuals.activeSelf, 10));
            page.AutoSave.isOn = false;
            page.ChatFontSize.value = 3f;
            page.PreferMetric.isOn = true;
            page.PreferKelvin.isOn = true;
            Assert.False(page.PreferMetric.isOn);
            page.GameNameInput.text = "Bea";
            page.OnEndEdit_PlayerName(page.GameNameInput.text);
            run.Frames(1);
            page.Apply();
            Assert.True(run.RunUntil(() => Saved(run, "TempUnits") == "2", 3000));
            Assert.Equal("false", Saved(run, "Autosave"));
            Assert.Equal("3", Saved(run, "ChatFontSize"));
            Assert.Equal("Bea", Saved(run, "PlayerName"));
            NoErrors(run);
        }
    }

    // The VR page: render scale and UI depth, then the controller offsets (apply, then reset).
    [Fact]
    public void VRSettings()
    {
        using (var run = new GameRun())
        {
            ToMainMenu(run);
            PLUIMainMenu.Instance.ClickOptions();
            PLUISettingsTopBar.Instance.ClickNav(4);
            PLUIVRSettings page = PLUIVRSettings.Instance;
            Assert.True(run.RunUntil(() => page.Visuals.activeSelf, 10));
            page.RenderScale.value = 1.5f;
            page.UIDepth.value = 0.25f;
            run.Frames(1);
            page.Apply();
            page.ModifyCustomOffsets();
            page.OculusTouch_Left_PosX.value = 0.05f;
            page.SteamVR_Right_RotY.value = 90f;
            page.ApplyOffsets();
            Assert.True(run.RunUntil(() => Saved(run, "OculusTouch_Left_PosX") == "0.050", 3000));
            Assert.Equal("45.000", Saved(run, "SteamVR_Right_RotY"));
            Assert.Equal("1.500", Saved(run, "VRRenderScale"));
            Assert.Equal("0.250", Saved(run, "VRUIDepth"));
            page.ResetOffsets();
            Assert.Equal(0f, page.OculusTouch_Left_PosX.value);
            Assert.True(run.RunUntil(() => Saved(run, "OculusTouch_Left_PosX") == "0.000", 3000));
            NoErrors(run);
        }
    }

    // The first-start voice-chat question; the answer is saved and the question isn't asked again.
    [Fact]
    public void VoiceChatConsent()
    {
        using (var run = new GameRun())
        {
            run.Frames(2);
            Assert.Equal(typeof(PLVoiceChatActivationMenu), Menus().First());
            ClickDbm(run, VoiceChatOn);
            Assert.Equal(typeof(PLRegionSelect), Menus().Single());
            Assert.True(run.RunUntil(() => Saved(run, "VoiceChatEnabled") == "1", 3000));
            Assert.Equal("1", Saved(run, "VoiceChatFirstTimeSetupCompleted"));
            Assert.Equal("false", Saved(run, "StatsConsent"));
            run.Restart();
            run.Frames(2);
            Assert.Equal(typeof(PLRegionSelect), Menus().Single());
            NoErrors(run);
        }
    }

    // Quit ends the program: the frame loop stops and the Photon connection is closed.
    [Fact]
    public void QuitEndsTheProgram()
    {
        using (var run = new GameRun())
        {
            ToMainMenu(run);
            PLUIMainMenu.Instance.ClickQuit();
            int frame = Time.frameCount;
            run.Frames(100);
            Assert.True(Engine.QuitRequested);
            Assert.Equal(frame + 1, Time.frameCount);
            Assert.True(PLNetworkManager.Instance.IsShuttingDown);
            Assert.False(PhotonNetwork.connected);
            NoErrors(run);
        }
    }

    // Quit in a game: Escape opens the pause menu, whose Quit ends the program (the host, as master, keeps its room).
    [Fact]
    public void QuitFromThePauseMenu()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            Engine.SetKey(KeyCode.Escape, true);
            run.Frames(1);
            Engine.SetKey(KeyCode.Escape, false);
            Assert.True(run.RunUntil(() => PLUIEscapeMenu.Instance.Visuals.activeSelf, 10));
            PLUIEscapeMenu.Instance.OnClick_Quit();
            run.Frames(100);
            Assert.True(Engine.QuitRequested);
            Assert.True(PLNetworkManager.Instance.IsShuttingDown);
            Assert.False(PhotonNetwork.connected);
            NoErrors(run);
        }
    }

    // The first-start dialogs answered (voice chat off, Europe), then the main-menu scene, connected.
    static void ToMainMenu(GameRun run, bool firstStart = true)
    {
        if (firstStart)
        {
            run.Frames(2);
            ClickDbm(run, VoiceChatOff);
            ClickDbm(run, "Europe");
        }
        Assert.True(run.RunUntil(() => Application.loadedLevel == PLGlobal.MainMenuLevelID
            && PLUIMainMenu.Instance.MainMenuVisuals.activeSelf && PhotonNetwork.insideLobby, 60 * 15));
    }

    static void NoErrors(GameRun run)
    {
        Assert.True(run.Errors.Count == 0, run.Errors.Count + " errors logged; the first: " + run.Errors.FirstOrDefault());
    }

    static Type[] Menus()
    {
        return PLNetworkManager.Instance.MainMenu.ActiveMenus.Select(m => m.GetType()).ToArray();
    }

    // Clicks the dialog button with this label, once the dialog has built it.
    static void ClickDbm(GameRun run, string label)
    {
        Button button = null;
        Assert.True(run.RunUntil(() => (button = PLUIDynamicBasicMenu.Instance.Visuals.GetComponentsInChildren<Button>()
            .FirstOrDefault(b => b.GetComponentInChildren<Text>().text == label)) != null, 10), "no dialog button " + label);
        button.onClick.Invoke();
        run.Frames(1);
    }

    static InputField DbmInputField()
    {
        return PLUIDynamicBasicMenu.Instance.Visuals.GetComponentsInChildren<InputField>().FirstOrDefault();
    }

    // An option's value in settings.xml as the game last wrote it (null when absent).
    static string Saved(GameRun run, string key)
    {
        if (!File.Exists(run.PathOf("settings.xml")))
        {
            return null;
        }
        var xml = new XmlDocument();
        try
        {
            xml.Load(run.PathOf("settings.xml"));
        }
        catch (XmlException)
        {
            return null;
        }
        XmlNode node = xml.SelectSingleNode("/playerInfo/StringOptions/" + key) ?? xml.SelectSingleNode("/playerInfo/FloatOptions/" + key);
        return node?.InnerText;
    }
}
