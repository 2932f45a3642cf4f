/*
 * Builds every level's scene contents in code: Build picks a builder by level index (0 for the
 * start scene, PLGlobal.MainMenuLevelID for the main menu, any other level for a sector) and then
 * activates the roots that builder made. Each root passes through Root, which deactivates it and
 * queues it in s_Pending. Build switches the queued roots on in the order they were queued, after
 * every reference has been filled. The start scene's builders share the same PLGlobal and
 * PLUnlockCosmeticManager instances, so BuildManagers has to run before BuildMenus. The small
 * helpers (Child, Children, UICanvas, UIMenu, Slider, Dropdown and the templates) give every
 * object its name and parent, and all the menus get their Visuals child through UIMenu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using AdvancedColorPicker;

// The scene contents of each level, built in code (Engine.SceneBuilder). Objects are built inactive, their
// serialized references are filled, then they are activated in order: Awake sees its fields as in Unity, and
// Start runs in the order the components were added (PLXMLOptionsIO before PLMainMenu).
public static partial class Scenes
{
    /// <summary>
    /// The roots queued since the last Build, in creation order. This static list is shared by
    /// every builder. Build activates its entries in list order, so the order of the Root and
    /// Persistent calls decides the order in which the roots wake.
    /// </summary>
    static readonly List<GameObject> s_Pending = new List<GameObject>();

    /// <summary>
    /// Runs exactly one builder, then activates everything that builder queued. For example,
    /// Build(0, ...) runs BuildStart, which queues EventSystem, PLGlobal, GalaxyRoot and so on. The
    /// loop below then switches them on in that same order.
    /// </summary>
    public static void Build(int level, string name)
    {
        // Level 0 is tested first. Every level that is neither 0 nor MainMenuLevelID, including
        // level 2, falls through to BuildSector.
        if (level == 0)
        {
            BuildStart();
        }
        else if (level == PLGlobal.MainMenuLevelID)
        {
            BuildMainMenu();
        }
        else
        {
            BuildSector(level);
        }
        // Activation waits until the whole builder has returned, so no component's Awake runs
        // while a field it reads is still unset. Children need no call here: they were created
        // active (unless made Inactive) and wake together with their root.
        foreach (GameObject go in s_Pending)
        {
            go.SetActive(true);
        }
        // Emptying the list means the next Build activates only its own roots. The persistent
        // roots from level 0 are not switched on a second time.
        s_Pending.Clear();
    }

    // A root object of the scene, inactive until the scene is complete.
    static GameObject Root(string name)
    {
        // A new GameObject starts out active. It is switched off before any component is added, so
        // Unity holds back Awake and OnEnable until Build activates it.
        var go = new GameObject(name);
        go.SetActive(false);
        s_Pending.Add(go);
        return go;
    }

    // A root that outlives level loads (the game's own PLDontDestroyOnLoad), for the managers of the start scene.
    static GameObject Persistent(string name)
    {
        // Persistent roots go through Root as well, so they are also deferred and queued. The only
        // difference is the PLDontDestroyOnLoad component.
        GameObject go = Root(name);
        go.AddComponent<PLDontDestroyOnLoad>();
        return go;
    }

    /// <summary>
    /// Passing false to SetParent keeps the child's local position, rotation and scale at their
    /// defaults under the parent. Children are not queued in s_Pending: they become active through
    /// their root or through the template that holds them.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Returns the added component, not the GameObject. Callers that need to nest further go
    /// through its gameObject.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    // The scanner's radar, what its camera shows while a scanner is held (PLScanner): the zoom text, the legend, the
    // radar face the blips sit on with its ping ring, the blip prefab (a texture and its glow) and blank mission icons.
    static void BuildScannerRadar(GameObject root)
    {
        // The scanner sits on the persistent ScannerRoot that BuildManagers passes in, next to the
        // ScannerCamera child created just before this call.
        PLScanner scanner = root.AddComponent<PLScanner>();
        scanner.ZoomText = Child<UILabel>(root, "ZoomText");
        scanner.TargetInfoLabel = Child<UILabel>(root, "TargetInfoLabel");
        scanner.RadarBG = Child<UITexture>(root, "RadarBG");
        scanner.PingCircle = Child<UITexture>(scanner.RadarBG.gameObject, "PingCircle");
        GameObject blip = Prefabs.Empty("Target_Scanner");
        // The blip prefab's components are added with Engine.BuildingAssets switched on. The
        // flag's earlier value is saved here and restored afterwards, so whatever the caller had
        // set stays in force after this method returns.
        bool building = Engine.BuildingAssets;
        Engine.BuildingAssets = true;
        blip.AddComponent<UITexture>();
        Child<UITexture>(blip, "Glow");
        Engine.BuildingAssets = building;
        scanner.Target_Scanner_Prefab = blip;
        // Two blank textures are requested: index 0 is used for the mission start and index 1 for
        // the mission end.
        Texture2D[] icons = Blank.Textures("ScannerMissionIcon", 2);
        scanner.DAI_MissionStartTexture = icons[0];
        scanner.DAI_MissionEndTexture = icons[1];
    }

    // Level 0: the managers, canvases and camera rig that live for the whole session, and the intro that loads the
    // main menu after 10 s.
    static void BuildStart()
    {
        // BuildManagers goes first because it returns the cosmetics manager that BuildMenus hands
        // to the appearance menu. It also queues its persistent managers before any canvas, so
        // they activate first. PLIntro is queued last and therefore wakes last.
        PLUnlockCosmeticManager cosmetics = BuildManagers();
        BuildMenus(cosmetics);
        BuildSettingsMenus();
        BuildPlayMenu();
        BuildEscapeMenu();
        BuildLoadMenu();
        BuildControlsMenu();
        BuildTabMenu();
        BuildInsideWorldUI();
        BuildCameraSystem();
        Root("PLIntro").AddComponent<PLIntro>();
    }

    /// <summary>
    /// The order of the Persistent calls below is the order in which these managers activate. For
    /// example, EventSystem wakes before PLGlobal, and PLXMLOptionsIO before PLMainMenu.
    /// </summary>
    static PLUnlockCosmeticManager BuildManagers()
    {
        GameObject events = Persistent("EventSystem");
        events.AddComponent<EventSystem>();
        events.AddComponent<PLStandaloneInputModule>();
        events.AddComponent<TeamUtility.IO.InputManager>();

        // All PLGlobal fields below are filled while its root is still inactive. The galaxy gets
        // its own persistent root, and PLGlobal keeps a reference to both that root and its
        // PLGalaxy.
        PLGlobal plGlobal = Persistent("PLGlobal").AddComponent<PLGlobal>();
        plGlobal.GalaxyRootObject = Persistent("GalaxyRoot");
        plGlobal.Galaxy = plGlobal.GalaxyRootObject.AddComponent<PLGalaxy>();
        // A colour per faction ID (0 colonial union, 1 outlaws, 2 W.D., 3 fluffy biscuit, 4 infected, 5 unaligned).
        plGlobal.Galaxy.FactionColors = new[] { Color.blue, Color.red, Color.yellow, Color.magenta, Color.green, Color.gray };
        plGlobal.ShipWarpEffectGO = Prefabs.Empty("ShipWarpEffect");
        plGlobal.ShipWarpBlockerEffectGO = Prefabs.Empty("ShipWarpBlockerEffect");
        plGlobal.SensorDishEffectExteriorPrefab = Prefabs.Empty("SensorDishEffectExterior");
        plGlobal.TeleportEffect = Prefabs.Empty("TeleportEffect");
        plGlobal.MoveOrderPreviewPrefab = Prefabs.Empty("MoveOrderPreview");
        plGlobal.UIRootPrefab = Prefabs.ScreenUIRoot;
        // Icons by main-system ID (0-3) and by class ID (0-4), as the ship screens show them.
        plGlobal.SystemIcon = Blank.Textures("SystemIcon", 4);
        plGlobal.ClassIcons = Blank.Textures("ClassIcon", 5);
        // The auxiliary systems the engineer switches, by aux ID (PLShipInfoBase.IsAuxSystemActive).
        plGlobal.AuxSystemNames = new[]
        {
            "Atrium Healing", "Oxygen Refill", "Hull Coating", "Exterior Lights", "Target Leading", "Cyber Defense",
            "Interior Lights", "Missile Lock"
        };
        // The research materials' models by material type (each of the 19 an item's SubType names).
        plGlobal.ResearchMaterialsVisualPrefabs = Prefabs.Models("ResearchMaterial", (int)EResearchMaterialType.MAX);
        plGlobal.DefaultStarFlare = Prefabs.Empty("DefaultStarFlare");
        plGlobal.DefaultStarFlare.AddComponent<ProFlare>();
        // The scanner's root and camera are created before BuildScannerRadar, which adds PLScanner
        // and the radar widgets to that same root.
        plGlobal.ScannerRootObject = Persistent("ScannerRoot");
        plGlobal.ScannerRootObjectCamera = Child<Camera>(plGlobal.ScannerRootObject, "ScannerCamera");
        BuildScannerRadar(plGlobal.ScannerRootObject);
        // The ship-name renderer is a separate persistent root. It holds a camera and a UIPanel
        // whose ShipNameLabel child holds the name text.
        GameObject shipNameRender = Persistent("ShipNameRender");
        plGlobal.ShipNameRenderCamera = Child<Camera>(shipNameRender, "ShipNameRenderCamera");
        plGlobal.ShipNameRenderCamera_UIPanel = Child<UIPanel>(shipNameRender, "ShipNamePanel");
        plGlobal.ShipNameLabel = Child<UILabel>(plGlobal.ShipNameRenderCamera_UIPanel.gameObject, "ShipNameLabel");
        plGlobal.FreeCameraPrefab = Prefabs.FreeCamera;
        // One colour per crew class (captain, pilot, scientist, weapons specialist, engineer).
        plGlobal.ClassColors = new[] { Color.white, Color.cyan, Color.green, Color.red, Color.yellow };
        plGlobal.ClassNames = new[] { "Captain", "Pilot", "Scientist", "Weapons Specialist", "Engineer" };
        plGlobal.ClassDesc = new[]
        {
            "Commands the crew and the ship.", "Flies the ship.", "Runs the sensors and research.",
            "Mans the turrets.", "Keeps the reactor and systems running."
        };
        // Skyboxes by index (sectors pick one at random; some encounters use 2, 10 and 13), with a fog colour each.
        plGlobal.SkyboxMats = Blank.Materials("Skybox", 14);
        // Sized to match the 14 skybox materials, so a single index selects both a material and
        // its fog colour. Every entry keeps the default Color value until something assigns it.
        plGlobal.SkyboxColors = new Color[14];
        // The player ships' network prefabs, by EShipType (the create-game menu's SelectedShipTypeID).
        plGlobal.PlayerShipNetworkPrefabNames = Prefabs.PlayerShipNames;
        // The manual's pages by chapter (PLManualMenu sorts each chapter by sprite name): one blank page to read.
        plGlobal.ManualPages_Images_Intro = new[] { Blank.Sprite("Manual_Intro_01", 892, 1200) };
        // Each of these helpers receives the same PLGlobal and fills further fields on it. All of
        // them run before the PLGlobal root is activated.
        BuildSessionEndData(plGlobal);
        Prefabs.AIGalaxyGlobals(plGlobal);
        BuildBridgeGlobals(plGlobal);
        Prefabs.WeaponsScienceGlobals(plGlobal);
        Prefabs.TradeMissionGlobals(plGlobal);
        Prefabs.EngineeringGlobals(plGlobal);
        Prefabs.AwayTeamGlobals(plGlobal);
        BuildItemVisualGlobals(plGlobal);

        // The version string is copied from Application.version before the network manager wakes.
        PLNetworkManager nm = Persistent("PLNetworkManager").AddComponent<PLNetworkManager>();
        nm.VersionString = Application.version;
        Persistent("PLXMLOptionsIO").AddComponent<PLXMLOptionsIO>();
        Persistent("PLInput").AddComponent<PLInput>();
        // The main menu and the encounter manager are handed to the network manager directly
        // rather than looked up later. MainMenuEnabled is set to true before PLMainMenu's Awake
        // runs.
        nm.MainMenu = Persistent("PLMainMenu").AddComponent<PLMainMenu>();
        nm.MainMenu.MainMenuEnabled = true;
        nm.MyEncounterManager = Persistent("PLEncounterManager").AddComponent<PLEncounterManager>();

        Persistent("PLLoader").AddComponent<PLLoader>();
        Persistent("PLMusic").AddComponent<PLMusic>();
        Persistent("PLSaveGameIO").AddComponent<PLSaveGameIO>();
        Persistent("PLCampaignIO").AddComponent<PLCampaignIO>();
        Persistent("PLGameProgressManager").AddComponent<PLGameProgressManager>();
        // This one instance is returned to BuildStart, which passes it on to BuildMenus. There the
        // appearance menu's UnlockCosmeticManager field is set to it.
        PLUnlockCosmeticManager cosmetics = Persistent("PLUnlockCosmeticManager").AddComponent<PLUnlockCosmeticManager>();
        // The unlock rules of the cosmetic items (the manager's serialized list; items without a rule are unlocked):
        // a human male hair style that 1,000 credits earned unlock.
        cosmetics.UnlockInfo.Add(new UnlockInfo_Internal
        {
            PawnType = 0, CosmeticType = (int)UnlockCosmeticType.E_HAIR, CosmeticID = 1,
            UnlockMethod = UnlockMethod.CREDITS_EARNED, UnlockMethodAmtRequired = 1000,
            Description = "Earn 1,000 credits.", Data = { CosmeticName = "Crew Cut" }
        });
        // The last three managers are queued after the cosmetics manager, so they also activate
        // after it.
        Persistent("PLReadableStringManager").AddComponent<PLReadableStringManager>();
        Persistent("PLGameStatic").AddComponent<PLGameStatic>();
        Persistent("PLVoiceChatManager").AddComponent<PLVoiceChatManager>();
        return cosmetics;
    }

    // The uGUI canvases: the main menu, the HUD roots and the menus that PLMenu dialogs activate.
    static void BuildMenus(PLUnlockCosmeticManager cosmetics)
    {
        // PLInGameUI sits on a persistent plain root, not a canvas. Its UIAttach transform is an
        // empty child of that root.
        GameObject inGame = Persistent("PLInGameUI");
        inGame.AddComponent<PLInGameUI>().UIAttach = Child(inGame, "UIAttach").transform;
        // The entry of the HUD's nearby-ships list, one made per detected ship.
        inGame.GetComponent<PLInGameUI>().DisplayShipRightInfoPrefab = Prefabs.Empty("DisplayShipRightInfo");

        // The main-menu canvas keeps its widgets under Visuals, including the sector-discovery
        // text and the cosmetic badge.
        GameObject mainMenuCanvas = UICanvas("PLUIMainMenu");
        PLUIMainMenu uiMainMenu = mainMenuCanvas.AddComponent<PLUIMainMenu>();
        uiMainMenu.MainMenuVisuals = Child(mainMenuCanvas, "Visuals");
        uiMainMenu.PercentSectorsDiscovered = Child<Text>(uiMainMenu.MainMenuVisuals, "PercentSectorsDiscovered");
        // The "new cosmetic item" badge on the Customize button.
        uiMainMenu.NewCosmeticItemVisual = Child(uiMainMenu.MainMenuVisuals, "NewCosmeticItem");

        // TopLevelUI gets its own canvas with a crosshair image.
        GameObject top = UICanvas("TopLevelUI");
        top.AddComponent<TopLevelUI>().Crosshair = Child<Image>(top, "Crosshair");
        // The hover card of wares and ship components (drawn in OnGUI, no widgets). Built before the menus that ask for
        // it, so its Update clears last frame's requests before theirs of this frame arrive.
        Persistent("PLTooltip").AddComponent<PLTooltip>();

        // The dynamic basic menu receives its button and input-field templates as prefabs taken
        // from Prefabs, not as children built here.
        PLUIDynamicBasicMenu basicMenu = UIMenu<PLUIDynamicBasicMenu>();
        basicMenu.DBM_Button_Prefab = Prefabs.DBMButton;
        basicMenu.DBM_InputField_Prefab = Prefabs.DBMInputField;

        // The appearance menu is tied to the cosmetics manager passed in, so it reads the same
        // unlock rules that BuildManagers added.
        PLUIPawnAppearanceMenu appearance = UIMenu<PLUIPawnAppearanceMenu>();
        appearance.UnlockCosmeticManager = cosmetics;
        appearance.PreviewAppearanceCamera = Child<Camera>(appearance.gameObject, "PreviewCamera");
        appearance.HairColorPicker = Child<ColorPicker>(appearance.Visuals, "HairColor");
        appearance.LipColorPicker = Child<ColorPicker>(appearance.Visuals, "LipColor");
        appearance.EyeColorPicker = Child<ColorPicker>(appearance.Visuals, "EyeColor");
        // Fixed-size arrays are created here: 4 new-item slots and 3 race-description slots.
        // AppearancePickers fills the tab arrays afterwards.
        appearance.NewItemVisuals = new GameObject[4];
        appearance.RaceDescriptions = new GameObject[3];
        appearance.NextPageBtn = Child<Button>(appearance.Visuals, "NextPage");
        appearance.PrevPageBtn = Child<Button>(appearance.Visuals, "PrevPage");
        AppearancePickers(appearance);

        // Five class buttons and five player-name labels (ClassButton0 to ClassButton4, and so
        // on), one for each of the five entries in PLGlobal.ClassNames.
        PLUIClassSelectionMenu classSelection = UIMenu<PLUIClassSelectionMenu>();
        classSelection.ClassButtons = Children<Button>(classSelection.Visuals, "ClassButton", 5);
        classSelection.Class_PlayerName = Children<Text>(classSelection.Visuals, "ClassPlayerName", 5);
        classSelection.ClassInfo = Child<Text>(classSelection.Visuals, "ClassInfo");
        classSelection.ReadyButton = Child<Button>(classSelection.Visuals, "ReadyButton");

        // The create-game form: room fields, toggles and six ship-stat labels, each a named child
        // of Visuals.
        PLUICreateGameMenu createGame = UIMenu<PLUICreateGameMenu>();
        createGame.GameNameField = Child<InputField>(createGame.Visuals, "GameName");
        createGame.ShipNameField = Child<InputField>(createGame.Visuals, "ShipName");
        createGame.PasswordField = Child<InputField>(createGame.Visuals, "Password");
        createGame.IsPrivateGame = Child<Toggle>(createGame.Visuals, "Private");
        createGame.IronManMode = Child<Toggle>(createGame.Visuals, "IronMan");
        createGame.ShipTypeName = Child<Text>(createGame.Visuals, "ShipTypeName");
        createGame.ShipDesc = Child<Text>(createGame.Visuals, "ShipDesc");
        createGame.ShipStats1 = Child<Text>(createGame.Visuals, "ShipStats1");
        createGame.ShipStats2 = Child<Text>(createGame.Visuals, "ShipStats2");
        createGame.ShipStats3 = Child<Text>(createGame.Visuals, "ShipStats3");
        createGame.ShipStats4 = Child<Text>(createGame.Visuals, "ShipStats4");
        createGame.ShipStats5 = Child<Text>(createGame.Visuals, "ShipStats5");
        createGame.ShipStats6 = Child<Text>(createGame.Visuals, "ShipStats6");

        // The outside-world UI's element templates are children of Visuals. The two crosshairs sit
        // directly on the canvas root, so they do not hide when Visuals is hidden.
        PLUIOutsideWorldUI outside = UIMenu<PLUIOutsideWorldUI>();
        outside.SectorUIElement_Prefab = Child(outside.Visuals, "SectorUIElement_Prefab");
        outside.ShipUIElement_Prefab = Child(outside.Visuals, "ShipUIElement_Prefab");
        outside.KeenUIElement_Prefab = Child(outside.Visuals, "KeenUIElement_Prefab");
        outside.Crosshair_Forward = Child<Image>(outside.gameObject, "Crosshair_Forward");
        outside.Crosshair_Back = Child<Image>(outside.gameObject, "Crosshair_Back");
        // GetComponent returns the PLInGameUI that was added to inGame a few steps earlier. The
        // weapons and science UI builder receives that instance together with the outside-world
        // menu.
        BuildWeaponsScienceUI(inGame.GetComponent<PLInGameUI>(), outside);
        BuildBridgeHUD(outside);

        // The virtual keyboard's special keys are named buttons under Visuals.
        PLVirtualKeyboard keyboard = UIMenu<PLVirtualKeyboard>();
        keyboard.SpaceButton = Child<Button>(keyboard.Visuals, "Space");
        keyboard.EnterButton = Child<Button>(keyboard.Visuals, "Enter");
        keyboard.ShiftButton = Child<Button>(keyboard.Visuals, "Shift");
        keyboard.BackspaceButton = Child<Button>(keyboard.Visuals, "Backspace");
    }

    // The appearance menu's tabs (0 race, 1 face, 2 hair, 3 facial hair, 4 accessory; a tab button opens its tab), the
    // picker button template (inactive: frame image, and under its mask the thumbnail "RawImage" and "LockedIcon"),
    // eight thumbnails a page, the effect of a first opening, and the thumbnail renderer with its camera.
    static void AppearancePickers(PLUIPawnAppearanceMenu appearance)
    {
        // Five tabs and five tab buttons are created, matched by index, so TabButton2 opens Tab2.
        appearance.Tabs = new GameObject[5];
        appearance.TabButtons = Children<Button>(appearance.Visuals, "TabButton", 5);
        for (int i = 0; i < 5; i++)
        {
            appearance.Tabs[i] = Child(appearance.Visuals, "Tab" + i);
            // The lambda needs its own copy of the index. Capturing i directly would share the
            // single loop variable, and every button would call OpenTab(5) once the loop had
            // finished.
            int tab = i;
            appearance.TabButtons[i].onClick.AddListener(() => appearance.OpenTab(tab));
        }
        // The face button is an inactive template. Its Image is its frame, and the two RawImages
        // sit under its Mask.
        appearance.FaceButton = Child<HoverButton>(appearance.Visuals, "FaceButton");
        appearance.FaceButton.gameObject.AddComponent<Image>();
        appearance.FaceButton.gameObject.SetActive(false);
        GameObject mask = Child<Mask>(appearance.FaceButton.gameObject, "Mask").gameObject;
        Child<RawImage>(mask, "RawImage");
        Child<RawImage>(mask, "LockedIcon");
        // Eight thumbnails per page; the Next and Prev page buttons step through them.
        appearance.ThumbnailPerPageCount = 8;
        appearance.OpeningPS = Prefabs.Empty("OpeningPS");
        // The thumbnail renderer is a child of the menu's canvas root, not of Visuals. Its camera
        // is added to the same object and stored in MyCamera.
        appearance.ThumbnailRenderer = Child<PLCustomPawn_ThumbnailRenderer>(appearance.gameObject, "ThumbnailRenderer");
        appearance.ThumbnailRenderer.MyCamera = appearance.ThumbnailRenderer.gameObject.AddComponent<Camera>();
    }

    // The game browser (PLJoinGameMenu): the room list, its filters and sort buttons, the private-game password window.
    static void BuildPlayMenu()
    {
        // The join grid is nested inside the scroll content, so the room entries scroll with it.
        // Each entry is created from the JoinGameElement prefab.
        PLUIPlayMenu play = UIMenu<PLUIPlayMenu>();
        play.JoinGameScrollContent = Child<RectTransform>(play.Visuals, "JoinGameScrollContent");
        play.JoinGameGrid = Child(play.JoinGameScrollContent.gameObject, "JoinGameGrid").transform;
        play.JoinGameElementPrefab = Prefabs.JoinGameElement;
        play.ShowFullGamesToggle = Child<Toggle>(play.Visuals, "ShowFullGames");
        play.ShowPrivateGamesToggle = Child<Toggle>(play.Visuals, "ShowPrivateGames");
        // Three sort buttons are created: SortMode0, SortMode1 and SortMode2.
        play.SortModeButtons = Children<Button>(play.Visuals, "SortMode", 3);
        // The password window is a child of Visuals, and the password field and game-name label
        // are inside it.
        play.PrivateGameWindow = Child(play.Visuals, "PrivateGameWindow");
        play.PrivateGamePassword = Child<InputField>(play.PrivateGameWindow, "Password");
        play.PrivateGameName = Child<Text>(play.PrivateGameWindow, "GameName");
    }

    // The in-game escape menu (PLPauseMenu): its buttons and the save and load labels it updates while it shows.
    static void BuildEscapeMenu()
    {
        PLUIEscapeMenu escape = UIMenu<PLUIEscapeMenu>();
        // The Resume object is stored as the menu's default selection.
        escape.DefaultSelectedGO = Child(escape.Visuals, "Resume");
        escape.ShipComponentsBtn = Child<Button>(escape.Visuals, "ShipComponents");
        escape.CustomizeAppearanceBtn = Child<Button>(escape.Visuals, "CustomizeAppearance");
        escape.EditGameSettingsBtn = Child<Button>(escape.Visuals, "EditGameSettings");
        // The Save and Load entries are plain GameObjects, each with a Text child. Only those Text
        // components are stored, so the menu can rewrite the labels.
        escape.SaveBtnText = Child<Text>(Child(escape.Visuals, "Save"), "Text");
        escape.LoadBtnText = Child<Text>(Child(escape.Visuals, "Load"), "Text");
    }

    // The settings pages (video, audio, game, VR) and their tab bar: the sliders, dropdowns (with the options their
    // prefabs list), toggles and labels each page reads and writes while it shows.
    static void BuildSettingsMenus()
    {
        // Each tab button is built by TabButton, so it gets an Image as its target graphic.
        PLUISettingsTopBar topBar = UIMenu<PLUISettingsTopBar>();
        topBar.VideoSettings = TabButton(topBar.Visuals, "Video");
        topBar.AudioSettings = TabButton(topBar.Visuals, "Audio");
        topBar.GameSettings = TabButton(topBar.Visuals, "Game");
        topBar.ControlsSettings = TabButton(topBar.Visuals, "Controls");
        topBar.VRSettings = TabButton(topBar.Visuals, "VR");

        PLUIVideoSettingsMenu video = UIMenu<PLUIVideoSettingsMenu>();
        GameObject v = video.Visuals;
        // The FOV slider runs from 60 to 110. Brightness, like most of the sliders here, uses the
        // 0 to 1 range.
        video.FOVSlider = Slider(v, "FOV", 60f, 110f);
        video.FOVSliderValue = Child<Text>(v, "FOVValue");
        video.BrightnessSlider = Slider(v, "Brightness", 0f, 1f);
        video.BrightnessSliderValue = Child<Text>(v, "BrightnessValue");
        // Dropdown options are indexed by their position in the argument list. For example, "Low"
        // is 0 and "Ultra" is 4 in Graphics, and "Unlimited" is 0 and "30" is 5 in Framerate.
        video.GraphicsDropdown = Dropdown(v, "Graphics", "Low", "Medium", "High", "Very High", "Ultra");
        // No options are passed here, so the Resolution dropdown starts with an empty list.
        video.ResolutionDropdown = Dropdown(v, "Resolution");
        video.SMAADropdown = Dropdown(v, "SMAA", "Off", "FXAA", "SMAA Low", "SMAA Medium", "SMAA High");
        video.LightingDropdown = Dropdown(v, "Lighting", "Off", "Low", "Medium", "High");
        video.TexturesDropdown = Dropdown(v, "Textures", "Full", "Half", "Quarter");
        video.FramerateDropdown = Dropdown(v, "Framerate", "Unlimited", "240", "144", "90", "60", "30");
        video.FullscreenToggle = Child<Toggle>(v, "Fullscreen");
        video.VSyncToggle = Child<Toggle>(v, "VSync");
        video.SSAOToggle = Child<Toggle>(v, "SSAO");
        video.BloomToggle = Child<Toggle>(v, "Bloom");
        video.SunshaftsToggle = Child<Toggle>(v, "Sunshafts");

        PLUIAudioSettingsMenu audio = UIMenu<PLUIAudioSettingsMenu>();
        GameObject a = audio.Visuals;
        audio.MusicSlider = Slider(a, "Music", 0f, 1f);
        audio.MusicSliderLabel = Child<Text>(a, "MusicValue");
        audio.SFXSlider = Slider(a, "SFX", 0f, 1f);
        audio.SFXSliderLabel = Child<Text>(a, "SFXValue");
        audio.VCEnabledToggle = Child<Toggle>(a, "VoiceChatEnabled");
        // The voice-chat drawer: shown while voice chat is on.
        GameObject drawer = Child(a, "VCDrawer");
        audio.VCDrawer = drawer.transform;
        audio.VCSlider = Slider(drawer, "VoiceVolume", 0f, 1f);
        audio.VCSliderLabel = Child<Text>(drawer, "VoiceVolumeValue");
        audio.VADSlider = Slider(drawer, "VAD", 0f, 1f);
        audio.VADSliderLabel = Child<Text>(drawer, "VADValue");
        audio.MicEnabledToggle = Child<Toggle>(drawer, "MicEnabled");
        audio.PTTEnabledToggle = Child<Toggle>(drawer, "PushToTalk");
        audio.CaptureDeviceDropdown = Dropdown(drawer, "CaptureDevice");

        PLUIGameSettingsMenu game = UIMenu<PLUIGameSettingsMenu>();
        GameObject g = game.Visuals;
        game.GameNameInput = Child<InputField>(g, "PlayerName");
        // These three chat sliders accept whole numbers only. The range 0 to 4 therefore gives
        // five steps: 0, 1, 2, 3 and 4.
        game.ChatFontSize = Slider(g, "ChatFontSize", 0f, 4f, true);
        game.ChatFontSizeLabel = Child<Text>(g, "ChatFontSizeValue");
        game.ChatScreenWidth = Slider(g, "ChatScreenWidth", 0f, 4f, true);
        game.ChatScreenWidthLabel = Child<Text>(g, "ChatScreenWidthValue");
        game.ChatNumLines = Slider(g, "ChatNumLines", 0f, 4f, true);
        game.ChatNumLinesLabel = Child<Text>(g, "ChatNumLinesValue");
        game.MouseSen_Foot = Slider(g, "MouseSensitivityFoot", 0f, 1f);
        game.MouseSen_FootLabel = Child<Text>(g, "MouseSensitivityFootValue");
        game.MouseSen_Pilot = Slider(g, "MouseSensitivityPilot", 0f, 1f);
        game.MouseSen_PilotLabel = Child<Text>(g, "MouseSensitivityPilotValue");
        game.MouseSen_Turret = Slider(g, "MouseSensitivityTurret", 0f, 1f);
        game.MouseSen_TurretLabel = Child<Text>(g, "MouseSensitivityTurretValue");
        game.UIScale = Slider(g, "UIScale", 0f, 1f);
        game.UIScaleLabel = Child<Text>(g, "UIScaleValue");
        // The UI margin slider runs from 0 to 20, while the VR page's own margin slider runs from
        // 0 to 50.
        game.UIMargin = Slider(g, "UIMargin", 0f, 20f);
        game.UIMarginLabel = Child<Text>(g, "UIMarginValue");
        game.ScreenTilt = Slider(g, "ScreenTilt", 0f, 1f);
        game.ScreenTiltLabel = Child<Text>(g, "ScreenTiltValue");
        game.InGameUI = Child<Toggle>(g, "InGameUI");
        game.InvertY_Foot = Child<Toggle>(g, "InvertYFoot");
        game.InvertY_Turret = Child<Toggle>(g, "InvertYTurret");
        game.InvertMouseY_Piloting = Child<Toggle>(g, "InvertYPiloting");
        game.ShowInGameControls = Child<Toggle>(g, "ShowInGameControls");
        game.ShowDamageNumbers = Child<Toggle>(g, "ShowDamageNumbers");
        game.PreferMetric = Child<Toggle>(g, "PreferMetric");
        game.PreferKelvin = Child<Toggle>(g, "PreferKelvin");
        game.TurretCameraSmoothing = Child<Toggle>(g, "TurretCameraSmoothing");
        game.RawMouseInput = Child<Toggle>(g, "RawMouseInput");
        game.AutoSave = Child<Toggle>(g, "AutoSave");
        game.ShowNotifications = Child<Toggle>(g, "ShowNotifications");
        game.ProfanityFilter = Child<Toggle>(g, "ProfanityFilter");
        game.Analytics = Child<Toggle>(g, "Analytics");
        game.AutoSaveTimer = Slider(g, "AutoSaveTimer", 0f, 1f);
        game.AutoSaveTimerLabel = Child<Text>(g, "AutoSaveTimerValue");
        game.ChangeRegionButton = Child<Button>(g, "ChangeRegion");

        PLUIVRSettings vr = UIMenu<PLUIVRSettings>();
        // The VR page has two panels. The main settings are under MainBG, and the controller
        // offset sliders are under OffsetsBG.
        vr.MainBG = Child(vr.Visuals, "MainBG");
        vr.OffsetsBG = Child(vr.Visuals, "OffsetsBG");
        GameObject m = vr.MainBG;
        // The render scale slider runs from 0.5 to 2.
        vr.RenderScale = Slider(m, "RenderScale", 0.5f, 2f);
        vr.RenderScaleLabel = Child<Text>(m, "RenderScaleValue");
        vr.UIMargin = Slider(m, "UIMargin", 0f, 50f);
        vr.UIMarginLabel = Child<Text>(m, "UIMarginValue");
        vr.UIDepth = Slider(m, "UIDepth", 0f, 1f);
        vr.UIDepthLabel = Child<Text>(m, "UIDepthValue");
        vr.AutoRenderScale = Child<Toggle>(m, "AutoRenderScale");
        vr.LeftHandEquip = Child<Toggle>(m, "LeftHandEquip");
        vr.MotionVignette = Child<Toggle>(m, "MotionVignette");
        // Control method index 0 is Gamepad and 1 is Motion Controllers. Setup type index 0 is
        // Seated and 1 is Standing.
        vr.VRControlMethod = Dropdown(m, "ControlMethod", "Gamepad", "Motion Controllers");
        vr.VRSetupType = Dropdown(m, "SetupType", "Seated", "Standing");
        // The offset sliders (their ranges are set by the page).
        GameObject o = vr.OffsetsBG;
        vr.OculusTouch_Left_PosX = Child<Slider>(o, "OculusTouch_Left_PosX");
        vr.OculusTouch_Left_PosY = Child<Slider>(o, "OculusTouch_Left_PosY");
        vr.OculusTouch_Left_PosZ = Child<Slider>(o, "OculusTouch_Left_PosZ");
        vr.OculusTouch_Right_PosX = Child<Slider>(o, "OculusTouch_Right_PosX");
        vr.OculusTouch_Right_PosY = Child<Slider>(o, "OculusTouch_Right_PosY");
        vr.OculusTouch_Right_PosZ = Child<Slider>(o, "OculusTouch_Right_PosZ");
        vr.OculusTouch_Left_RotX = Child<Slider>(o, "OculusTouch_Left_RotX");
        vr.OculusTouch_Left_RotY = Child<Slider>(o, "OculusTouch_Left_RotY");
        vr.OculusTouch_Left_RotZ = Child<Slider>(o, "OculusTouch_Left_RotZ");
        vr.OculusTouch_Right_RotX = Child<Slider>(o, "OculusTouch_Right_RotX");
        vr.OculusTouch_Right_RotY = Child<Slider>(o, "OculusTouch_Right_RotY");
        vr.OculusTouch_Right_RotZ = Child<Slider>(o, "OculusTouch_Right_RotZ");
        vr.SteamVR_Left_PosX = Child<Slider>(o, "SteamVR_Left_PosX");
        vr.SteamVR_Left_PosY = Child<Slider>(o, "SteamVR_Left_PosY");
        vr.SteamVR_Left_PosZ = Child<Slider>(o, "SteamVR_Left_PosZ");
        vr.SteamVR_Right_PosX = Child<Slider>(o, "SteamVR_Right_PosX");
        vr.SteamVR_Right_PosY = Child<Slider>(o, "SteamVR_Right_PosY");
        vr.SteamVR_Right_PosZ = Child<Slider>(o, "SteamVR_Right_PosZ");
        vr.SteamVR_Left_RotX = Child<Slider>(o, "SteamVR_Left_RotX");
        vr.SteamVR_Left_RotY = Child<Slider>(o, "SteamVR_Left_RotY");
        vr.SteamVR_Left_RotZ = Child<Slider>(o, "SteamVR_Left_RotZ");
        vr.SteamVR_Right_RotX = Child<Slider>(o, "SteamVR_Right_RotX");
        vr.SteamVR_Right_RotY = Child<Slider>(o, "SteamVR_Right_RotY");
        vr.SteamVR_Right_RotZ = Child<Slider>(o, "SteamVR_Right_RotZ");
    }

    // A tab button with its image (the bar tints the image of the page that shows).
    static Button TabButton(GameObject parent, string name)
    {
        // The Image becomes the button's target graphic, so the button's colour tint is applied to
        // it.
        Button button = Child<Button>(parent, name);
        button.targetGraphic = button.gameObject.AddComponent<Image>();
        return button;
    }

    /// <summary>
    /// Sets the range and the whole-number flag on a new uGUI Slider. wholeNumbers is false unless
    /// it is passed in, so most sliders here are continuous.
    /// </summary>
    static Slider Slider(GameObject parent, string name, float min, float max, bool wholeNumbers = false)
    {
        Slider slider = Child<Slider>(parent, name);
        slider.minValue = min;
        slider.maxValue = max;
        slider.wholeNumbers = wholeNumbers;
        return slider;
    }

    /// <summary>
    /// Each option is appended in argument order. Passing no options leaves the list as the
    /// component created it.
    /// </summary>
    static PLUI_Dropdown Dropdown(GameObject parent, string name, params string[] options)
    {
        PLUI_Dropdown dropdown = Child<PLUI_Dropdown>(parent, name);
        foreach (string option in options)
        {
            dropdown.options.Add(new PLUI_Dropdown.OptionData(option));
        }
        return dropdown;
    }

    // The controls page: the action list (a row per action, with a button for its first key and first axis), the
    // controller and category buttons, the action editor (a button per key) and the two axis editors. The row,
    // button, dropdown-pair and controller-button templates are inactive children: the page copies and activates them.
    static void BuildControlsMenu()
    {
        // The templates are children of the canvas root, not of Visuals. ButtonTemplate and
        // DropdownPairTemplate both create them inactive.
        PLUIControlsMenu controls = UIMenu<PLUIControlsMenu>();
        GameObject root = controls.gameObject;
        controls.ActionUIElementPrefab = Inactive(Child(root, "ActionRow"));
        Child<Text>(controls.ActionUIElementPrefab, "Label");
        controls.ActionUIButtonPrefab = ButtonTemplate(root, "ActionButton");
        controls.ActionUIDoubleDropdownPrefab_OculusVR = DropdownPairTemplate(root, "OculusVRPair");
        controls.ActionUIDoubleDropdownPrefab_SteamVR = DropdownPairTemplate(root, "SteamVRPair");
        controls.ControllerButtonPrefab = ButtonTemplate(root, "ControllerButton");
        // Controller buttons also get an "Enabled" toggle inside the template, so every copy made
        // from it carries one.
        Child<Toggle>(controls.ControllerButtonPrefab, "Enabled");
        controls.CategoryButtonPrefab = ButtonTemplate(root, "CategoryButton");

        GameObject c = controls.Visuals;
        // The controller grid, action background, navigation arrows and info texts are children of
        // Visuals.
        controls.ControllerGrid = Child(c, "ControllerGrid").transform;
        controls.ActionBG = Child(c, "ActionBG").transform;
        controls.LeftNav = Child(c, "LeftNav");
        controls.RightNav = Child(c, "RightNav");
        controls.PageInfo = Child<Text>(c, "PageInfo");
        controls.ConnectedInputDevices = Child<Text>(c, "ConnectedInputDevices");

        // The action editor's key buttons are made while the editor is still hidden, so their grid is outside it.
        controls.ActionVisuals = Child(c, "ActionEditor");
        controls.ActionName = Child<Text>(controls.ActionVisuals, "ActionName");
        controls.ActionGrid = Child(c, "ActionGrid").transform;

        // The chained assignment stores the axis editor in AxisVisuals and keeps a local reference
        // to it, which the following lines use to parent its widgets.
        GameObject axis = controls.AxisVisuals = Child(c, "AxisEditor");
        controls.AxisName = Child<Text>(axis, "AxisName");
        // Sensitivity runs from 0 to 2 and offset from -1 to 1, both continuous. The virtual-axis
        // editor uses the same ranges.
        controls.AxisSensitivity = Slider(axis, "Sensitivity", 0f, 2f);
        controls.SensitivityValue = Child<Text>(axis, "SensitivityValue");
        controls.AxisOffset = Slider(axis, "Offset", -1f, 1f);
        controls.OffsetValue = Child<Text>(axis, "OffsetValue");
        controls.AxisInvert = Child<Toggle>(axis, "Invert");
        controls.PreviewValue = Child<Text>(axis, "PreviewValue");
        // The joystick and axis dropdowns are created without options.
        controls.JoystickDropdown = Child<PLUI_Dropdown>(axis, "Joystick");
        controls.AxisDropdown = Child<PLUI_Dropdown>(axis, "Axis");

        // The virtual-axis editor repeats the axis editor's widgets, with an extra ActionName
        // label.
        GameObject virtualAxis = controls.Virtual_AxisVisuals = Child(c, "VirtualAxisEditor");
        controls.Virtual_ActionName = Child<Text>(virtualAxis, "ActionName");
        controls.Virtual_AxisName = Child<Text>(virtualAxis, "AxisName");
        controls.Virtual_AxisSensitivity = Slider(virtualAxis, "Sensitivity", 0f, 2f);
        controls.Virtual_SensitivityValue = Child<Text>(virtualAxis, "SensitivityValue");
        controls.Virtual_AxisOffset = Slider(virtualAxis, "Offset", -1f, 1f);
        controls.Virtual_OffsetValue = Child<Text>(virtualAxis, "OffsetValue");
        controls.Virtual_AxisInvert = Child<Toggle>(virtualAxis, "Invert");
        controls.Virtual_PreviewValue = Child<Text>(virtualAxis, "PreviewValue");
    }

    // An inactive button template with its label.
    static GameObject ButtonTemplate(GameObject parent, string name)
    {
        // The object is made inactive before anything is added, so the template and every part
        // under it stay inactive until a copy is activated. Adding RectTransform replaces the
        // plain Transform, turning the object into a UI element.
        GameObject go = Inactive(Child(parent, name));
        go.AddComponent<RectTransform>();
        go.AddComponent<Button>();
        Child<Text>(go, "Label");
        return go;
    }

    // An inactive template of a label and two dropdowns (a device and a key or axis).
    static GameObject DropdownPairTemplate(GameObject parent, string name)
    {
        // A label followed by two dropdowns, all as children of one inactive RectTransform object.
        GameObject go = Inactive(Child(parent, name));
        go.AddComponent<RectTransform>();
        Child<Text>(go, "Label");
        Child<PLUI_Dropdown>(go, "DeviceDropdown");
        Child<PLUI_Dropdown>(go, "KeyDropdown");
        return go;
    }

    // The tab menu (crew, ship, inventory, missions pages) with its starmap, dialogue and shop panels: the parts
    // its per-frame updates read while it is closed.
    static void BuildTabMenu()
    {
        // PLTabMenu gets its own canvas and keeps most of its widgets directly under the canvas
        // root, not under a Visuals child.
        GameObject tab = UICanvas("PLTabMenu");
        PLTabMenu tabMenu = tab.AddComponent<PLTabMenu>();
        tabMenu.ShipComponentsGrid_Basics = Child(tab, "Grid_Basics").transform;
        tabMenu.ShipComponentsGrid_Computer = Child(tab, "Grid_Computer").transform;
        tabMenu.ShipComponentsGrid_Weapons = Child(tab, "Grid_Weapons").transform;
        tabMenu.ShipComponentsGrid_Cargo = Child(tab, "Grid_Cargo").transform;
        tabMenu.ShipComponentsGrid_Thrusters = Child(tab, "Grid_Thrusters").transform;
        tabMenu.NewOverrideMenu = Child(tab, "NewOverrideMenu");
        tabMenu.NewProgramPriorityMenu = Child(tab, "NewProgramPriorityMenu");
        tabMenu.TimedMsgBG = Child<Image>(tab, "TimedMsgBG");
        tabMenu.TimedMsgText = Child<Text>(tab, "TimedMsgText");
        tabMenu.AIPrioritiesBtn = Child<Button>(tab, "AIPrioritiesBtn");
        tabMenu.CaptainCrewBtn = Child<Button>(tab, "CaptainCrewBtn");
        tabMenu.Crew_TargetedShipDropdown = Child<PLUI_Dropdown>(tab, "TargetedShipDropdown");
        tabMenu.Crew_AllowanceText = Child<Text>(tab, "AllowanceText");
        tabMenu.MyInvWeight = Child<Text>(tab, "MyInvWeight");
        tabMenu.MyInvName = Child<Text>(tab, "MyInvName");
        tabMenu.ContainerMenu = Child(tab, "ContainerMenu");
        // The starmap's warp lines, sector info and map root are all children of its own
        // StarmapCanvas.
        tabMenu.Starmap = Child<PLStarmap>(tab, "Starmap");
        tabMenu.Starmap.StarmapCanvas = Child<Canvas>(tabMenu.Starmap.gameObject, "StarmapCanvas");
        tabMenu.Starmap.WarpLineRoot = Child<RectTransform>(tabMenu.Starmap.StarmapCanvas.gameObject, "WarpLines");
        tabMenu.Starmap.SectorInfoRoot = Child<RectTransform>(tabMenu.Starmap.StarmapCanvas.gameObject, "SectorInfo");
        tabMenu.Starmap.StarmapSectorFactionMat = Blank.Material("StarmapSectorFaction");
        tabMenu.Starmap.StarmapRoot = Child<RectTransform>(tabMenu.Starmap.StarmapCanvas.gameObject, "StarmapRoot");
        tabMenu.OrderDisplayRoot = Child<RectTransform>(tab, "OrderDisplay");
        tabMenu.Crew_CreditsCount = Child<Text>(tab, "Crew_CreditsCount");
        tabMenu.Crew_CrewLevel = Child<Text>(tab, "Crew_CrewLevel");
        tabMenu.Crew_CrewXP = Child<Text>(tab, "Crew_CrewXP");
        tabMenu.Crew_Chaos = Child<Text>(tab, "Crew_Chaos");
        tabMenu.BGTexture = Child<Image>(tab, "BGTexture");
        tabMenu.BGOutline = Child<Image>(tab, "BGOutline");
        tabMenu.Crew_FPS = Child<Text>(tab, "Crew_FPS");
        tabMenu.Crew_GameInfo = Child<Text>(tab, "Crew_GameInfo");
        tabMenu.Crew_ConnectionInfo = Child<Text>(tab, "Crew_ConnectionInfo");
        tabMenu.TabMenuRoot = Child<RectTransform>(tab, "TabMenuRoot");
        tabMenu.ExpandedComponentsViewBG = Child<Image>(tab, "ExpandedComponentsViewBG");
        // Five category buttons and five labels share an index, as do the four bot inventory
        // buttons and their labels.
        tabMenu.ComponentCategoryButtons = Children<Button>(tab, "ComponentCategory", 5);
        tabMenu.ComponentCategoryLabels = Children<Text>(tab, "ComponentCategoryLabel", 5);
        tabMenu.Crew_Info = Child<Image>(tab, "Crew_Info");
        tabMenu.SHIP_Stats1 = Child<Text>(tab, "SHIP_Stats1");
        tabMenu.SHIP_Stats2 = Child<Text>(tab, "SHIP_Stats2");
        tabMenu.SHIP_Stats3 = Child<Text>(tab, "SHIP_Stats3");
        tabMenu.CompInfo = Child<Image>(tab, "CompInfo");
        tabMenu.EditPlayerInvBtn_Reset = Child<Button>(tab, "EditPlayerInvBtn_Reset");
        tabMenu.BotInvBtns = Children<Button>(tab, "BotInvBtn", 4);
        tabMenu.BotInvLabels = Children<Text>(tab, "BotInvLabel", 4);
        tabMenu.InvContent = Child<RectTransform>(tab, "InvContent");
        tabMenu.InvItemRenderer_ItemRoot = Child(tab, "InvItemRenderer_ItemRoot");
        tabMenu.ItemInfo = Child<Image>(tab, "ItemInfo");
        tabMenu.EquipItemMenu = Child(tab, "EquipItemMenu");
        tabMenu.MissionScrollContent = Child<RectTransform>(tab, "MissionScrollContent");
        tabMenu.MissionInfo = Child<Image>(tab, "MissionInfo");
        // The dialogue and shop menus each get a Root RectTransform. The shop's main grid sits
        // under that Root, while its trade menu is a sibling of the Root.
        tabMenu.DialogueMenu = Child<PLDialogueMenu>(tab, "DialogueMenu");
        tabMenu.DialogueMenu.RootWidget = Child<RectTransform>(tabMenu.DialogueMenu.gameObject, "Root");
        tabMenu.ItemShopMenu = Child<PLItemShopMenu>(tab, "ItemShopMenu");
        tabMenu.ItemShopMenu.RootWidget = Child<RectTransform>(tabMenu.ItemShopMenu.gameObject, "Root");
        tabMenu.ItemShopMenu.MainScrollViewGrid = Child<RectTransform>(tabMenu.ItemShopMenu.RootWidget.gameObject, "MainGrid");
        tabMenu.ItemShopMenu.TradeMenu = Child(tabMenu.ItemShopMenu.gameObject, "TradeMenu");
        // The page, order, AI and panel builders run after the fields above are set, and each of
        // them receives this same PLTabMenu.
        BuildTabMenuPages(tabMenu);
        BuildBridgeOrders(tabMenu);
        BuildAIPage(tabMenu);
        BuildDialogueAndShopPanels(tabMenu);
    }

    // The camera rig: the default camera subsystem (main and local-pawn cameras) and the VR hands (kept inactive).
    static void BuildCameraSystem()
    {
        // The camera rig is persistent, and every camera is a child of the default subsystem's
        // offset objects.
        GameObject rig = Persistent("PLCameraSystem");
        PLCameraSystem cameras = rig.AddComponent<PLCameraSystem>();
        PLCameraSubSystem subSystem = Child<PLCameraSubSystem>(rig, "DefaultSubSystem");
        subSystem.MainCameraOffset = Child(subSystem.gameObject, "MainCameraOffset").transform;
        subSystem.MainCameras = new[] { Child<Camera>(subSystem.MainCameraOffset.gameObject, "MainCamera") };
        subSystem.LocalPawnCameraOffset = Child(subSystem.gameObject, "LocalPawnCameraOffset").transform;
        subSystem.LocalPawnCameras = new[] { Child<Camera>(subSystem.LocalPawnCameraOffset.gameObject, "LocalPawnCamera") };
        // The warp camera sits under the main camera offset and carries the fog effect stored in
        // MyWarpCameraFogEffect.
        Camera warpCamera = Child<Camera>(subSystem.MainCameraOffset.gameObject, "WarpCamera");
        subSystem.WarpCameras = new[] { warpCamera };
        subSystem.MyWarpCameraFogEffect = warpCamera.gameObject.AddComponent<PLPostProcessFog>();
        cameras.DefaultSubSystem = subSystem;
        // The default subsystem is also set as the current one, so the rig starts out on it.
        cameras.CurrentSubSystem = subSystem;
        cameras.RiftSubSystem = Child<PLRiftCameraSubSystem>(rig, "RiftSubSystem");
        // The Rift subsystem is switched off while the rig is still being built, so it does not
        // wake when the rig is activated.
        cameras.RiftSubSystem.gameObject.SetActive(false);
        cameras.LocalCameraScaler = Child(rig, "LocalCameraScaler").transform;
        cameras.MainCameraScaler = Child(rig, "MainCameraScaler").transform;
        cameras.ProFlaresBatch = Child<ProFlareBatch>(rig, "ProFlares");
        // Each hand has an item anchor, a laser and a laser target as children.
        cameras.LeftHandBaseTransform = Child(rig, "LeftHand").transform;
        cameras.LeftHandItemTransform = Child(cameras.LeftHandBaseTransform.gameObject, "Item").transform;
        cameras.LeftHandLaserPS = Child<ParticleSystem>(cameras.LeftHandBaseTransform.gameObject, "Laser");
        cameras.LeftHandLaserTarget = Child<ParticleSystem>(cameras.LeftHandBaseTransform.gameObject, "LaserTarget");
        cameras.RightHandBaseTransform = Child(rig, "RightHand").transform;
        cameras.RightHandItemTransform = Child(cameras.RightHandBaseTransform.gameObject, "Item").transform;
        cameras.RightHandLaserPS = Child<ParticleSystem>(cameras.RightHandBaseTransform.gameObject, "Laser");
        cameras.RightHandLaserTarget = Child<ParticleSystem>(cameras.RightHandBaseTransform.gameObject, "LaserTarget");
        // All four controller models are created inactive under their hands.
        cameras.OculusLeftControllerModel = Inactive(Child(cameras.LeftHandBaseTransform.gameObject, "OculusModel"));
        cameras.SteamVRLeftControllerModel = Inactive(Child(cameras.LeftHandBaseTransform.gameObject, "SteamVRModel"));
        cameras.OculusRightControllerModel = Inactive(Child(cameras.RightHandBaseTransform.gameObject, "OculusModel"));
        cameras.SteamVRRightControllerModel = Inactive(Child(cameras.RightHandBaseTransform.gameObject, "SteamVRModel"));
        BuildBulletDecals(cameras);
    }

    /// <summary>
    /// Deactivates the object and returns it, so the call can wrap Child and stay in a single
    /// expression.
    /// </summary>
    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    // A screen-space uGUI canvas root (its rect is the screen).
    static GameObject UICanvas(string name)
    {
        // Canvases are persistent, so every menu built here outlives level loads. The rect is
        // sized from Screen.width and Screen.height at the moment of the call.
        GameObject go = Persistent(name);
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        go.AddComponent<Canvas>();
        go.AddComponent<CanvasScaler>();
        return go;
    }

    // A uGUI menu: a canvas root holding the component, with its Visuals child (shown while the menu is active).
    static T UIMenu<T>() where T : PLUIMenu
    {
        // One canvas per menu type, named after the type. Visuals is hidden here, and UIMenu's
        // callers hang all their page widgets under it.
        GameObject go = UICanvas(typeof(T).Name);
        T menu = go.AddComponent<T>();
        menu.Visuals = Child(go, "Visuals");
        menu.Visuals.SetActive(false);
        return menu;
    }

    /// <summary>
    /// Child names get the index appended. For example, ("SortMode", 3) creates SortMode0,
    /// SortMode1 and SortMode2 and returns their components in that order.
    /// </summary>
    static T[] Children<T>(GameObject parent, string name, int count) where T : Component
    {
        var list = new T[count];
        for (int i = 0; i < count; i++)
        {
            list[i] = Child<T>(parent, name + i);
        }
        return list;
    }

    // Level 1: the main menu.
    static void BuildMainMenu()
    {
        // Unlike the start scene's roots, this root is not persistent.
        Root("PLPreGame").AddComponent<PLPreGame>();
    }

    // Any other level: a sector scene, holding the game that the encounter's load waits for (NM.CurrentGame) and its
    // exterior and interior lights: the PLGamePlanet on a planet encounter's own level (not the space scene, level 2)
    // unless the host stands a station there, else a PLGameShip.
    static void BuildSector(int level)
    {
        // The PLGame root is queued first, so it activates before anything the later builders
        // queue.
        GameObject root = Root("PLGame");
        // The current encounter comes from the PLEncounterManager that was created at level 0.
        PLPersistantEncounterInstance encounter = PLEncounterManager.Instance.GetCPEI();
        // A null encounter fails both type tests, so it leads to a PLGameShip. For example, a
        // planet encounter on level 2 gets a PLGameShip, while the same encounter on another level
        // gets a BuildPlanet game unless it is a PLFluffyFactoryEncounter_01.
        bool planet = level != 2 && encounter is PLPersistantPlanetEncounterInstance
            && !(encounter is PLFluffyFactoryEncounter_01);
        // Either branch yields a PLGameShip reference, so the path network and light fields below
        // are set the same way for both kinds of game.
        PLGameShip game = planet ? BuildPlanet(root) : root.AddComponent<PLGameShip>();
        game.SectorSpacePathNetwork = new PathNetwork();
        game.DirectionalLight_Exterior = Child<Light>(root, "DirectionalLight_Exterior");
        game.DirectionalLight_Interior = Child<Light>(root, "DirectionalLight_Interior");
        // These builders are called on every sector level, whatever the encounter. They all run
        // before Build activates the queued roots.
        BuildStation();
        BuildExoticShop();
        BuildWarpStation();
        BuildRepairDepot();
        BuildAlienCaveMonster();
        BuildInfectedFlagship();
    }
}
