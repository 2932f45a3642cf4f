using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using AdvancedColorPicker;

// The scene contents of each level, built in code (Engine.SceneBuilder). Objects are built inactive, their
// serialized references are filled, then they are activated in order: Awake sees its fields as in Unity, and
// Start runs in the order the components were added (PLXMLOptionsIO before PLMainMenu).
public static class Scenes
{
    static readonly List<GameObject> s_Pending = new List<GameObject>();

    public static void Build(int level, string name)
    {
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
        foreach (GameObject go in s_Pending)
        {
            go.SetActive(true);
        }
        s_Pending.Clear();
    }

    // A root object of the scene, inactive until the scene is complete.
    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        s_Pending.Add(go);
        return go;
    }

    // A root that outlives level loads (the game's own PLDontDestroyOnLoad), for the managers of the start scene.
    static GameObject Persistent(string name)
    {
        GameObject go = Root(name);
        go.AddComponent<PLDontDestroyOnLoad>();
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    // Level 0: the managers, canvases and camera rig that live for the whole session, and the intro that loads the
    // main menu after 10 s.
    static void BuildStart()
    {
        PLUnlockCosmeticManager cosmetics = BuildManagers();
        BuildMenus(cosmetics);
        BuildTabMenu();
        BuildCameraSystem();
        Root("PLIntro").AddComponent<PLIntro>();
    }

    static PLUnlockCosmeticManager BuildManagers()
    {
        GameObject events = Persistent("EventSystem");
        events.AddComponent<EventSystem>();
        events.AddComponent<PLStandaloneInputModule>();
        events.AddComponent<TeamUtility.IO.InputManager>();

        GameObject global = Persistent("PLGlobal");
        PLGlobal plGlobal = global.AddComponent<PLGlobal>();
        plGlobal.GalaxyRootObject = Persistent("GalaxyRoot");
        plGlobal.Galaxy = plGlobal.GalaxyRootObject.AddComponent<PLGalaxy>();
        // A colour per faction ID (0 colonial union, 1 outlaws, 2 W.D., 3 fluffy biscuit, 4 infected, 5 unaligned).
        plGlobal.Galaxy.FactionColors = new[] { Color.blue, Color.red, Color.yellow, Color.magenta, Color.green, Color.gray };
        plGlobal.ShipWarpEffectGO = Prefabs.Empty("ShipWarpEffect");
        plGlobal.ShipWarpBlockerEffectGO = Prefabs.Empty("ShipWarpBlockerEffect");
        plGlobal.SensorDishEffectExteriorPrefab = Prefabs.Empty("SensorDishEffectExterior");
        plGlobal.TeleportEffect = Prefabs.Empty("TeleportEffect");
        plGlobal.DefaultStarFlare = Prefabs.Empty("DefaultStarFlare");
        plGlobal.DefaultStarFlare.AddComponent<ProFlare>();
        plGlobal.ScannerRootObject = Persistent("ScannerRoot");
        plGlobal.ScannerRootObjectCamera = Child<Camera>(plGlobal.ScannerRootObject, "ScannerCamera");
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
        plGlobal.SkyboxColors = new Color[14];
        // The player ships' network prefabs, by EShipType (the create-game menu's SelectedShipTypeID).
        plGlobal.PlayerShipNetworkPrefabNames = Prefabs.PlayerShipNames;

        PLNetworkManager nm = Persistent("PLNetworkManager").AddComponent<PLNetworkManager>();
        nm.VersionString = Application.version;
        Persistent("PLXMLOptionsIO").AddComponent<PLXMLOptionsIO>();
        Persistent("PLInput").AddComponent<PLInput>();
        nm.MainMenu = Persistent("PLMainMenu").AddComponent<PLMainMenu>();
        nm.MainMenu.MainMenuEnabled = true;
        nm.MyEncounterManager = Persistent("PLEncounterManager").AddComponent<PLEncounterManager>();

        Persistent("PLLoader").AddComponent<PLLoader>();
        Persistent("PLMusic").AddComponent<PLMusic>();
        Persistent("PLSaveGameIO").AddComponent<PLSaveGameIO>();
        Persistent("PLCampaignIO").AddComponent<PLCampaignIO>();
        Persistent("PLGameProgressManager").AddComponent<PLGameProgressManager>();
        PLUnlockCosmeticManager cosmetics = Persistent("PLUnlockCosmeticManager").AddComponent<PLUnlockCosmeticManager>();
        Persistent("PLReadableStringManager").AddComponent<PLReadableStringManager>();
        Persistent("PLGameStatic").AddComponent<PLGameStatic>();
        Persistent("PLVoiceChatManager").AddComponent<PLVoiceChatManager>();
        return cosmetics;
    }

    // The uGUI canvases: the main menu, the HUD roots and the menus that PLMenu dialogs activate.
    static void BuildMenus(PLUnlockCosmeticManager cosmetics)
    {
        GameObject inGame = Persistent("PLInGameUI");
        inGame.AddComponent<PLInGameUI>().UIAttach = Child(inGame, "UIAttach").transform;

        GameObject mainMenuCanvas = UICanvas("PLUIMainMenu");
        PLUIMainMenu uiMainMenu = mainMenuCanvas.AddComponent<PLUIMainMenu>();
        uiMainMenu.MainMenuVisuals = Child(mainMenuCanvas, "Visuals");
        uiMainMenu.PercentSectorsDiscovered = Child<Text>(uiMainMenu.MainMenuVisuals, "PercentSectorsDiscovered");

        GameObject top = UICanvas("TopLevelUI");
        top.AddComponent<TopLevelUI>().Crosshair = Child<Image>(top, "Crosshair");

        PLUIDynamicBasicMenu basicMenu = UIMenu<PLUIDynamicBasicMenu>();
        basicMenu.DBM_Button_Prefab = Prefabs.DBMButton;
        basicMenu.DBM_InputField_Prefab = Prefabs.DBMInputField;

        PLUIPawnAppearanceMenu appearance = UIMenu<PLUIPawnAppearanceMenu>();
        appearance.UnlockCosmeticManager = cosmetics;
        appearance.PreviewAppearanceCamera = Child<Camera>(appearance.gameObject, "PreviewCamera");
        appearance.HairColorPicker = Child<ColorPicker>(appearance.Visuals, "HairColor");
        appearance.LipColorPicker = Child<ColorPicker>(appearance.Visuals, "LipColor");
        appearance.EyeColorPicker = Child<ColorPicker>(appearance.Visuals, "EyeColor");
        appearance.NewItemVisuals = new GameObject[4];
        appearance.RaceDescriptions = new GameObject[3];
        appearance.NextPageBtn = Child<Button>(appearance.Visuals, "NextPage");
        appearance.PrevPageBtn = Child<Button>(appearance.Visuals, "PrevPage");

        PLUIClassSelectionMenu classSelection = UIMenu<PLUIClassSelectionMenu>();
        classSelection.ClassButtons = Children<Button>(classSelection.Visuals, "ClassButton", 5);
        classSelection.Class_PlayerName = Children<Text>(classSelection.Visuals, "ClassPlayerName", 5);
        classSelection.ClassInfo = Child<Text>(classSelection.Visuals, "ClassInfo");
        classSelection.ReadyButton = Child<Button>(classSelection.Visuals, "ReadyButton");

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

        PLUIOutsideWorldUI outside = UIMenu<PLUIOutsideWorldUI>();
        outside.SectorUIElement_Prefab = Child(outside.Visuals, "SectorUIElement_Prefab");
        outside.ShipUIElement_Prefab = Child(outside.Visuals, "ShipUIElement_Prefab");
        outside.KeenUIElement_Prefab = Child(outside.Visuals, "KeenUIElement_Prefab");
        outside.Crosshair_Forward = Child<Image>(outside.gameObject, "Crosshair_Forward");
        outside.Crosshair_Back = Child<Image>(outside.gameObject, "Crosshair_Back");

        PLVirtualKeyboard keyboard = UIMenu<PLVirtualKeyboard>();
        keyboard.SpaceButton = Child<Button>(keyboard.Visuals, "Space");
        keyboard.EnterButton = Child<Button>(keyboard.Visuals, "Enter");
        keyboard.ShiftButton = Child<Button>(keyboard.Visuals, "Shift");
        keyboard.BackspaceButton = Child<Button>(keyboard.Visuals, "Backspace");
    }

    // The tab menu (crew, ship, inventory, missions pages) with its starmap, dialogue and shop panels: the parts
    // its per-frame updates read while it is closed.
    static void BuildTabMenu()
    {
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
        tabMenu.DialogueMenu = Child<PLDialogueMenu>(tab, "DialogueMenu");
        tabMenu.DialogueMenu.RootWidget = Child<RectTransform>(tabMenu.DialogueMenu.gameObject, "Root");
        tabMenu.ItemShopMenu = Child<PLItemShopMenu>(tab, "ItemShopMenu");
        tabMenu.ItemShopMenu.RootWidget = Child<RectTransform>(tabMenu.ItemShopMenu.gameObject, "Root");
        tabMenu.ItemShopMenu.MainScrollViewGrid = Child<RectTransform>(tabMenu.ItemShopMenu.RootWidget.gameObject, "MainGrid");
        tabMenu.ItemShopMenu.TradeMenu = Child(tabMenu.ItemShopMenu.gameObject, "TradeMenu");
    }

    // The camera rig: the default camera subsystem (main and local-pawn cameras) and the VR hands (kept inactive).
    static void BuildCameraSystem()
    {
        GameObject rig = Persistent("PLCameraSystem");
        PLCameraSystem cameras = rig.AddComponent<PLCameraSystem>();
        PLCameraSubSystem subSystem = Child<PLCameraSubSystem>(rig, "DefaultSubSystem");
        subSystem.MainCameraOffset = Child(subSystem.gameObject, "MainCameraOffset").transform;
        subSystem.MainCameras = new[] { Child<Camera>(subSystem.MainCameraOffset.gameObject, "MainCamera") };
        subSystem.LocalPawnCameraOffset = Child(subSystem.gameObject, "LocalPawnCameraOffset").transform;
        subSystem.LocalPawnCameras = new[] { Child<Camera>(subSystem.LocalPawnCameraOffset.gameObject, "LocalPawnCamera") };
        Camera warpCamera = Child<Camera>(subSystem.MainCameraOffset.gameObject, "WarpCamera");
        subSystem.WarpCameras = new[] { warpCamera };
        subSystem.MyWarpCameraFogEffect = warpCamera.gameObject.AddComponent<PLPostProcessFog>();
        cameras.DefaultSubSystem = subSystem;
        cameras.CurrentSubSystem = subSystem;
        cameras.RiftSubSystem = Child<PLRiftCameraSubSystem>(rig, "RiftSubSystem");
        cameras.RiftSubSystem.gameObject.SetActive(false);
        cameras.LocalCameraScaler = Child(rig, "LocalCameraScaler").transform;
        cameras.MainCameraScaler = Child(rig, "MainCameraScaler").transform;
        cameras.ProFlaresBatch = Child<ProFlareBatch>(rig, "ProFlares");
        cameras.LeftHandBaseTransform = Child(rig, "LeftHand").transform;
        cameras.LeftHandItemTransform = Child(cameras.LeftHandBaseTransform.gameObject, "Item").transform;
        cameras.LeftHandLaserPS = Child<ParticleSystem>(cameras.LeftHandBaseTransform.gameObject, "Laser");
        cameras.LeftHandLaserTarget = Child<ParticleSystem>(cameras.LeftHandBaseTransform.gameObject, "LaserTarget");
        cameras.RightHandBaseTransform = Child(rig, "RightHand").transform;
        cameras.RightHandItemTransform = Child(cameras.RightHandBaseTransform.gameObject, "Item").transform;
        cameras.RightHandLaserPS = Child<ParticleSystem>(cameras.RightHandBaseTransform.gameObject, "Laser");
        cameras.RightHandLaserTarget = Child<ParticleSystem>(cameras.RightHandBaseTransform.gameObject, "LaserTarget");
        cameras.OculusLeftControllerModel = Inactive(Child(cameras.LeftHandBaseTransform.gameObject, "OculusModel"));
        cameras.SteamVRLeftControllerModel = Inactive(Child(cameras.LeftHandBaseTransform.gameObject, "SteamVRModel"));
        cameras.OculusRightControllerModel = Inactive(Child(cameras.RightHandBaseTransform.gameObject, "OculusModel"));
        cameras.SteamVRRightControllerModel = Inactive(Child(cameras.RightHandBaseTransform.gameObject, "SteamVRModel"));
    }

    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    // A screen-space uGUI canvas root (its rect is the screen).
    static GameObject UICanvas(string name)
    {
        GameObject go = Persistent(name);
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        go.AddComponent<Canvas>();
        go.AddComponent<CanvasScaler>();
        return go;
    }

    // A uGUI menu: a canvas root holding the component, with its Visuals child (shown while the menu is active).
    static T UIMenu<T>() where T : PLUIMenu
    {
        GameObject go = UICanvas(typeof(T).Name);
        T menu = go.AddComponent<T>();
        menu.Visuals = Child(go, "Visuals");
        menu.Visuals.SetActive(false);
        return menu;
    }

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
        Root("PLPreGame").AddComponent<PLPreGame>();
    }

    // Any other level: a sector scene; the space scene (level 2) and the planet and station scenes alike hold the
    // PLGameShip that the encounter's load waits for (NM.CurrentGame) and its exterior and interior lights.
    static void BuildSector(int level)
    {
        GameObject root = Root("PLGame");
        PLGameShip game = root.AddComponent<PLGameShip>();
        game.SectorSpacePathNetwork = new PathNetwork();
        game.DirectionalLight_Exterior = Child<Light>(root, "DirectionalLight_Exterior");
        game.DirectionalLight_Interior = Child<Light>(root, "DirectionalLight_Interior");
    }
}
