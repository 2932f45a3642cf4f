using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// Test helper: takes a GameRun from the program's start to "in game", the way a player gets there: the first-start
// dialogs (voice chat off, a region), the main menu's Play, the player name, Start Crew, the create-game menu (ship
// choice, Engage), then the class-selection menu (class, Ready). Each step fails at once with a message naming it
// (and the first error the game logged) if it doesn't complete.
//     InGame.Start(run, classID, EShipType.E_INTREPID)   // returns with the local pawn spawned on the player ship
public static class InGame
{
    public const string PlayerName = "Tester";
    public const string GameName = "Tester's Game";
    public const string ShipName = "Test Ship";

    // The create-game menu's ship buttons, in order (PLUICreateGameMenu.ChooseShip index).
    public static readonly EShipType[] ShipButtons =
    {
        EShipType.E_INTREPID, EShipType.E_WDCRUISER, EShipType.E_STARGAZER, EShipType.E_ROLAND, EShipType.E_DESTROYER,
        EShipType.E_CARRIER, EShipType.E_OUTRIDER, EShipType.E_FLUFFY_DELIVERY
    };

    // From the start to the local player's pawn spawned on the player ship of the given type, as the given class
    // (0 captain, 1 pilot, 2 scientist, 3 weapons specialist, 4 engineer).
    public static void Start(GameRun run, int classID = 0, EShipType ship = EShipType.E_INTREPID)
    {
        HostGame(run, ship);
        ChooseClassAndStart(run, classID);
    }

    // From the start to the hosted game's hub sector, the player ship spawned and the local player on the crew.
    public static void HostGame(GameRun run, EShipType ship = EShipType.E_INTREPID)
    {
        ToMainMenu(run);
        OpenCreateGameMenu(run);
        PLUICreateGameMenu menu = PLUICreateGameMenu.Instance;
        int button = Array.IndexOf(ShipButtons, ship);
        Assert.True(button >= 0, "In game: the create-game menu offers no " + ship + ".");
        menu.ChooseShip(button);
        menu.ShipNameField.text = ShipName;
        run.Frames(1);
        menu.ClickEngage();
        Step(run, "the room is created and the hub sector loaded", () => InHub(), 60 * 60);
    }

    // The main menu's Play, the player-name dialog (first start), the play menu's Start Crew.
    public static void OpenCreateGameMenu(GameRun run)
    {
        PLUIMainMenu.Instance.ClickPlay();
        Step(run, "the player-name dialog opens", () => DBMInputField() != null, 10);
        DBMInputField().text = PlayerName;
        run.Frames(1);
        ClickDBM(run, "Continue");
        Step(run, "the play menu opens", () => TopMenu() is PLJoinGameMenu, 10);
        PLUIPlayMenu.Instance.StartCrew();
        Step(run, "the create-game menu opens",
            () => TopMenu() is PLCreateGameMenu && PLUICreateGameMenu.Instance.Visuals.activeSelf, 10);
    }

    // On the class-selection menu, picks the class and clicks Ready; returns once the pawn has spawned. Only the
    // captain's Ready starts the game, so a lone host of another class starts as captain and, while the menu still
    // shows (the same frame), picks that class.
    public static void ChooseClassAndStart(GameRun run, int classID)
    {
        PLUIClassSelectionMenu menu = PLUIClassSelectionMenu.Instance;
        Step(run, "the class-selection menu shows", () => menu.Visuals.activeSelf, 120);
        menu.SelectClassID(0);
        Step(run, "the captain's class is set", () => LocalPlayer().GetClassID() == 0, 60);
        Step(run, "the Ready button is enabled", () => menu.ReadyButton.interactable, 10);
        menu.ClickReady();
        if (classID != 0)
        {
            menu.SelectClassID(classID);
        }
        Step(run, "the pawn spawns as class " + classID,
            () => LocalPlayer().GetClassID() == classID && LocalPlayer().GetPawn() != null, 600);
        // The crew's AI data is made some seconds into the game (8 s for a captain, 2 s for another host); until then a
        // bot finds none, so tests add bots and meet crewed ships only after it.
        Step(run, "the crew's AI data is ready",
            () => PLGlobal.Instance.LoadedAIData != null && PLGlobal.Instance.DefaultAIData != null, 60 * 12);
    }

    // The first-start dialogs answered (voice chat off, a region), then the main-menu scene, connected.
    public static void ToMainMenu(GameRun run)
    {
        run.Frames(2);
        ClickDBM(run, "DISABLE\nIn-Game Voice Chat");
        ClickDBM(run, "United States");
        Step(run, "the main menu shows", () => Application.loadedLevel == PLGlobal.MainMenuLevelID
            && PLUIMainMenu.Instance.MainMenuVisuals.activeSelf && TopMenu() == null && PhotonNetwork.connectedAndReady,
            60 * 15);
    }

    // In the room, the hub sector loaded (the server's loop has bound the local player to it), the player ship there.
    public static bool InHub()
    {
        return PhotonNetwork.inRoom && PLServer.Instance != null && LocalPlayer() != null
            && PLServer.Instance.AllPlayers.Contains(LocalPlayer()) && PLEncounterManager.Instance.PlayerShip != null
            && LocalPlayer().LoadedHubID == PLServer.Instance.GetCurrentHubID() && !PLLoader.Instance.IsWaitingOnNetwork;
    }

    // Moves a pawn the way a teleport does: it holds its height for half a second, then gravity ramps in again (down to
    // the floor of its place, where the host gives one).
    public static void MovePawn(PLPawn pawn, Vector3 position)
    {
        pawn.transform.position = position;
        pawn.OnTeleport();
    }

    public static PLPlayer LocalPlayer()
    {
        return PLNetworkManager.Instance.LocalPlayer;
    }

    // Clicks the dynamic dialog's button with this label (waiting a few frames for it to appear).
    public static void ClickDBM(GameRun run, string label)
    {
        Button button = null;
        Step(run, "the dialog button '" + label + "' appears", () => (button = DBMButton(label)) != null, 10);
        button.onClick.Invoke();
        run.Frames(1);
    }

    // Clicks the station screen's button with this name (waiting a second for it to show), as ClickScreen below.
    public static void ClickScreen(GameRun run, PLUIScreen screen, string widget)
    {
        UIWidget shown = null;
        Step(run, "the screen shows " + widget, () => (shown = screen.MyRootPanel.GetComponentsInChildren<UIWidget>(true)
            .FirstOrDefault(w => w.name == widget && w.gameObject.activeInHierarchy)) != null, 60);
        ClickScreen(run, screen, shown);
    }

    // Clicks a station screen's widget the way the player does: the pawn looks at it (fx of the way across, fy down; the
    // middle unless told: some hit boxes lie around a corner, e.g. a centred label's anchor), presses the click, holds
    // it for holdFrames (a slider is dragged while held) and lets go there.
    public static void ClickScreen(GameRun run, PLUIScreen screen, UIWidget widget, float fx = 0.5f, float fy = 0.5f,
        int holdFrames = 1)
    {
        Rect r = screen.GetUIRectOfWidget(widget);
        ClickScreenAt(run, screen, MouseLocOf(screen, new Vector2(r.x + r.width * fx, r.y - r.height * fy)), holdFrames);
    }

    // The same at a point of the screen's mouse space (0-1 across and down): what the pawn's look-at ray sets, the
    // screen then taking the mouse there.
    public static void ClickScreenAt(GameRun run, PLUIScreen screen, Vector2 mouse, int holdFrames = 1)
    {
        for (int i = 0; i < holdFrames; i++)
        {
            LookAtScreen(screen, mouse);
            Engine.SetKey(KeyCode.Mouse0, true);
            run.Frames(1);
        }
        LookAtScreen(screen, mouse);
        Engine.SetKey(KeyCode.Mouse0, false);
        run.Frames(2);
    }

    // The mouse location of a point of the screen's UI (x right, y up, as GetUIRectOfWidget gives it): the inverse of
    // PLUIScreen.screenPointToUI of the mouse location times 512.
    public static Vector2 MouseLocOf(PLUIScreen screen, Vector2 ui)
    {
        Vector3 root = screen.MyRootPanel.cachedTransform.localPosition;
        return new Vector2((ui.x - root.x + screen.ScreenSize.x * 0.5f) / 512f, (screen.ScreenSize.y * 0.5f - ui.y + root.y) / 512f);
    }

    static void LookAtScreen(PLUIScreen screen, Vector2 mouse)
    {
        screen.MouseLoc = mouse;
        screen.LastMouseLockFixedUpdateTime = Time.time;
    }

    static Button DBMButton(string label)
    {
        return PLUIDynamicBasicMenu.Instance.Visuals.GetComponentsInChildren<Button>()
            .FirstOrDefault(b => b.GetComponentInChildren<Text>().text == label);
    }

    static InputField DBMInputField()
    {
        return PLUIDynamicBasicMenu.Instance.Visuals.GetComponentsInChildren<InputField>().FirstOrDefault();
    }

    static PLMenu TopMenu()
    {
        return PLNetworkManager.Instance.MainMenu.ActiveMenus.FirstOrDefault();
    }

    // Runs frames until the condition holds; fails naming the step (with the first error logged) if it doesn't.
    public static void Step(GameRun run, string step, Func<bool> condition, int maxFrames)
    {
        if (!run.RunUntil(condition, maxFrames))
        {
            Assert.Fail("In game: " + step + " did not happen within " + maxFrames + " frames."
                + (run.Errors.Count > 0 ? " First error logged: " + run.Errors[0] : ""));
        }
    }
}
