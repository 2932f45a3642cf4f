using System.IO;
using System.Linq;
using PhotonStandIn;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// The save-game jobs from the program's start, the way a player does them: save through the pause menu, load
// that file from the main menu after a restart, autosave, load while in game, leave the game, game
// over and retry; then the rules they rest on.
public class SaveJobsTests
{
    [Fact]
    public void SavesTheGameToAFile()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            SaveThroughPauseMenu(run, "My Run.1");

            string file = run.PathOf("Saves/My_Run_1.plsave");
            Assert.True(File.Exists(file));
            Assert.False(File.Exists(file + "_temp"));
            Assert.Equal("Game has been saved to file: My_Run_1.plsave", PLNetworkManager.Instance.ConsoleText[0]);
            Assert.Empty(PLNetworkManager.Instance.MainMenu.ActiveMenus);
            Assert.Empty(run.Errors);
        }
    }

    // The program started again in the same folder; the main menu's Load Game lists the save; its row shows the
    // game's details; Engage hosts it again and the game resumes where it was saved.
    [Fact]
    public void LoadsASavedGameFromTheMainMenu()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0, EShipType.E_ROLAND);
            PLServer server = PLServer.Instance;
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            server.CurrentCrewCredits = 4321;
            int seed = server.GalaxySeed, hub = server.GetCurrentHubID(), sectors = PLGlobal.Instance.Galaxy.AllSectorInfos.Count;
            uint[] components = ComponentHashes(ship);
            SaveThroughPauseMenu(run, "Resume Me");

            RestartToMainMenu(run);
            PLUIMainMenu.Instance.ClickLoadGame();
            PLUILoadMenu menu = PLUILoadMenu.Instance;
            ClickLoadRow(run, "Resume_Me.plsave");
            Assert.True(menu.GameInfo.activeSelf);
            Assert.Equal(InGame.PlayerName + "'s Game", menu.GameNameField.text);
            Assert.Equal(InGame.ShipName, menu.ShipNameField.text);
            Assert.Contains("Ship: Roland", menu.GameInfoLabel.text);
            Assert.Contains("Crew Credits: 4321", menu.GameInfoLabel.text);
            Assert.Contains("Galaxy Seed: " + seed, menu.GameInfoLabel.text);
            menu.ClickEngage();
            InGame.Step(run, "the saved game resumes", () => InGame.InHub(), 60 * 60);

            server = PLServer.Instance;
            ship = PLEncounterManager.Instance.PlayerShip;
            Assert.Equal(InGame.PlayerName + "'s Game", PhotonNetwork.room.name);
            Assert.Equal(seed, server.GalaxySeed);
            Assert.Equal(4321, server.CurrentCrewCredits);
            Assert.Equal(hub, server.GetCurrentHubID());
            Assert.Equal(sectors, PLGlobal.Instance.Galaxy.AllSectorInfos.Count);
            Assert.IsType<PLRolandInfo>(ship);
            Assert.Equal(InGame.ShipName, ship.ShipName);
            Assert.Equal(components, ComponentHashes(ship));
            Assert.Empty(run.Errors);
        }
    }

    // The host's pause menu Load lists the saves; one chosen and loaded resets the galaxy in the same room and
    // rebuilds it from the file.
    [Fact]
    public void LoadsASaveWhileInGame()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLServer.Instance.CurrentCrewCredits = 500;
            int seed = PLServer.Instance.GalaxySeed;
            SaveThroughPauseMenu(run, "Before");
            PLServer.Instance.CurrentCrewCredits = 9999;

            OpenPauseMenu(run);
            PLUIEscapeMenu.Instance.OnClick_Load();
            InGame.Step(run, "the load dialog opens", () => TopMenu() is PLInGameLoadMenu, 10);
            InGame.ClickDBM(run, "Before");
            InGame.ClickDBM(run, "LOAD");
            InGame.Step(run, "the galaxy is rebuilt from the file", () => PLNetworkManager.Instance.ConsoleText.Contains("--- GALAXY RESET ---")
                && InGame.InHub(), 60 * 60);

            Assert.Equal(InGame.PlayerName + "'s Game", PhotonNetwork.room.name);
            Assert.Equal(seed, PLServer.Instance.GalaxySeed);
            Assert.Equal(500, PLServer.Instance.CurrentCrewCredits);
            Assert.Equal(InGame.ShipName, PLEncounterManager.Instance.PlayerShip.ShipName);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "ClientRetryGame" && rpc.target == PhotonTargets.Others);
            Assert.Empty(run.Errors);
        }
    }

    // The pause menu's Disconnect leaves the room and the game: back at the main menu, the ships gone.
    [Fact]
    public void LeavesTheGame()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            OpenPauseMenu(run);
            PLUIEscapeMenu.Instance.OnClick_Disconnect();
            InGame.Step(run, "the main menu shows", () => Application.loadedLevel == PLGlobal.MainMenuLevelID
                && PLUIMainMenu.Instance.MainMenuVisuals.activeSelf && !PhotonNetwork.inRoom, 60 * 10);

            Assert.True(PLNetworkManager.Instance.MainMenu.MainMenuEnabled);
            Assert.True(PLEncounterManager.Instance.IsInPreGame);
            Assert.True(ship == null);
            Assert.Null(PLEncounterManager.Instance.PlayerShip);
            Assert.Empty(PLEncounterManager.Instance.AllShips);
            Assert.Empty(PLNetworkManager.Instance.MainMenu.ActiveMenus);
            // The host tells the crew first (they go back to their main menus too).
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "SendGameOver" && rpc.target == PhotonTargets.Others
                && (bool)rpc.parameters[0]);
            Assert.Empty(run.Errors);
        }
    }

    // The player ship destroyed through the game's damage path; the game-over screen; the host's Retry starts a
    // new galaxy in the same room.
    [Fact]
    public void GameOverAndRetry()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            int seed = PLServer.Instance.GalaxySeed;
            DestroyPlayerShip(run);
            Assert.True(PLServer.Instance.PlayerShipIsDestroyed);
            InGame.ClickDBM(run, "Retry");
            InGame.Step(run, "a new galaxy starts", () => PLNetworkManager.Instance.ConsoleText.Contains("--- GALAXY RESET ---")
                && InGame.InHub(), 60 * 60);

            Assert.NotEqual(seed, PLServer.Instance.GalaxySeed);
            Assert.False(PLServer.Instance.PlayerShipIsDestroyed);
            Assert.NotNull(PLEncounterManager.Instance.PlayerShip);
            Assert.Equal(InGame.PlayerName + "'s Game", PhotonNetwork.room.name);
            Assert.DoesNotContain(PLNetworkManager.Instance.MainMenu.ActiveMenus, m => m is PLGameOverScreen);
            Assert.Empty(run.Errors);
        }
    }

    // With autosave off nothing is written; switched on (every 2 minutes) in the game settings, the overdue
    // autosave is written at once, the next one 2 minutes later; the ten slots rotate, so the next autosave after the
    // last free slot replaces the oldest one, not the one just written.
    [Fact]
    public void Autosaves()
    {
        using (var run = new GameRun())
        {
            // Autosaves 0 to 8 left from an earlier session.
            string dir = run.PathOf("Saves/Autosaves");
            Directory.CreateDirectory(dir);
            for (int i = 0; i < 9; i++)
            {
                File.WriteAllBytes(Path.Combine(dir, "autosave" + i + ".plsave"), SaveHeader(36, 11));
            }
            string slot9 = Path.Combine(dir, "autosave9.plsave"), slot0 = Path.Combine(dir, "autosave0.plsave");
            InGame.Start(run);
            SetAutosave(run, false);
            run.Frames(60 * 125);
            Assert.False(File.Exists(slot9));

            SetAutosave(run, true);
            Assert.True(File.Exists(slot9));
            Assert.Contains("Game has been saved to file: autosave9.plsave", PLNetworkManager.Instance.ConsoleText);
            byte[] latest = File.ReadAllBytes(slot9);
            run.Frames(60 * 110);
            Assert.Equal(SaveHeader(36, 11), File.ReadAllBytes(slot0));
            InGame.Step(run, "the next autosave is written", () => !File.ReadAllBytes(slot0).SequenceEqual(SaveHeader(36, 11)), 60 * 15);
            Assert.Equal(latest, File.ReadAllBytes(slot9));
            Assert.Empty(run.Errors);
        }
    }

    // The save dialog: SAVE with no name writes nothing and stays open; a save chosen from the list is overwritten
    // with the game as it is now.
    [Fact]
    public void SaveDialogRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLServer.Instance.CurrentCrewCredits = 100;
            SaveThroughPauseMenu(run, "Run");
            PLServer.Instance.CurrentCrewCredits = 250;

            OpenPauseMenu(run);
            Assert.Equal("Save Game", PLUIEscapeMenu.Instance.SaveBtnText.text);
            PLUIEscapeMenu.Instance.OnClick_Save();
            InGame.Step(run, "the save dialog lists the save", () => TopMenu() is PLSaveGameMenu && DBMButton("Run") != null, 10);
            InGame.ClickDBM(run, "SAVE");
            Assert.IsType<PLSaveGameMenu>(TopMenu());
            Assert.Single(Directory.GetFiles(run.PathOf("Saves")));

            InGame.ClickDBM(run, "Run");
            Assert.Equal("Run", DBMInputField().text);
            InGame.ClickDBM(run, "SAVE");
            Assert.Empty(PLNetworkManager.Instance.MainMenu.ActiveMenus);
            Assert.Equal(new[] { run.PathOf("Saves/Run.plsave") }, Directory.GetFiles(run.PathOf("Saves")));
            var data = new SaveGameData();
            Assert.True(PLSaveGameIO.Instance.LoadFromFile(run.PathOf("Saves/Run.plsave"), ref data));
            Assert.Equal(250, data.CrewCredits);
            Assert.Empty(run.Errors);
        }
    }

    // The main menu's load page: a save of a format too old is marked and refused; the game name of a room in use is
    // refused; a save without galaxy data (an older galaxy format) says so and resumes with its crew and a galaxy made
    // again from its seed.
    [Fact]
    public void LoadMenuRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            int seed = PLServer.Instance.GalaxySeed;
            PLServer.Instance.CurrentCrewCredits = 500;
            SaveThroughPauseMenu(run, "Galaxy");
            // The same save as written by a version with galaxy format 10, and a file of format 27.
            byte[] save = File.ReadAllBytes(run.PathOf("Saves/Galaxy.plsave"));
            System.BitConverter.GetBytes(10).CopyTo(save, 4);
            File.WriteAllBytes(run.PathOf("Saves/Galaxy.plsave"), save);
            File.WriteAllBytes(run.PathOf("Saves/Old.plsave"), SaveHeader(27, 10));

            RestartToMainMenu(run);
            PLUIMainMenu.Instance.ClickLoadGame();
            PLUILoadMenu menu = PLUILoadMenu.Instance;
            InGame.Step(run, "the old save is marked", () => LoadRow("Old.plsave     (OUTDATED VERSION)") != null, 10);
            LoadRow("Old.plsave     (OUTDATED VERSION)").onClick.Invoke();
            run.Frames(1);
            Assert.IsType<PLErrorMessageMenu>(TopMenu());
            Assert.False(menu.GameInfo.activeSelf);
            InGame.ClickDBM(run, "Confirm");

            ClickLoadRow(run, "Galaxy.plsave");
            Assert.Contains("NOTE: Galaxy data will need to be recreated", menu.GameInfoLabel.text);
            LocalCloud.OpenRemoteRoom(menu.GameNameField.text, new RoomOptions { maxPlayers = 5 });
            run.Frames(60);
            menu.ClickEngage();
            run.Frames(2);
            Assert.IsType<PLErrorMessageMenu>(TopMenu());
            Assert.False(PhotonNetwork.inRoom);
            InGame.ClickDBM(run, "Confirm");

            menu.GameNameField.text = "Second Try";
            run.Frames(60);
            menu.ClickEngage();
            InGame.Step(run, "the saved game resumes", () => InGame.InHub(), 60 * 60);
            Assert.Equal("Second Try", PhotonNetwork.room.name);
            Assert.Equal(seed, PLServer.Instance.GalaxySeed);
            Assert.Equal(500, PLServer.Instance.CurrentCrewCredits);
            Assert.True(PLGlobal.Instance.Galaxy.AllSectorInfos.Count > 1000);
            Assert.Contains(PLServer.Instance.GetCurrentHubID(), PLGlobal.Instance.Galaxy.AllSectorInfos.Keys);
            Assert.Empty(run.Errors);
        }
    }

    // Permadeath: after the crew's end the host may still load the save (from the game-over screen), but the save is
    // used up: the file is deleted as the game restarts from it.
    [Fact]
    public void IronmanSaveIsDeletedAtGameOver()
    {
        using (var run = new GameRun())
        {
            InGame.ToMainMenu(run);
            InGame.OpenCreateGameMenu(run);
            PLUICreateGameMenu create = PLUICreateGameMenu.Instance;
            create.ShipNameField.text = InGame.ShipName;
            create.IronManMode.isOn = true;
            run.Frames(1);
            create.ClickEngage();
            InGame.Step(run, "the ironman game starts", () => InGame.InHub(), 60 * 60);
            InGame.ChooseClassAndStart(run, 0);
            Assert.True(PLServer.Instance.IronmanModeIsActive);
            PLServer.Instance.CurrentCrewCredits = 700;
            SaveThroughPauseMenu(run, "Iron");
            string file = run.PathOf("Saves/Iron.plsave");

            DestroyPlayerShip(run);
            InGame.ClickDBM(run, "Load");
            InGame.Step(run, "the load dialog opens", () => TopMenu() is PLInGameLoadMenu, 10);
            InGame.ClickDBM(run, "Iron");
            InGame.ClickDBM(run, "LOAD");
            InGame.Step(run, "the game restarts from the save", () => PLNetworkManager.Instance.ConsoleText.Contains("--- GALAXY RESET ---")
                && InGame.InHub() && !PLServer.Instance.PlayerShipIsDestroyed, 60 * 60);
            Assert.Equal(700, PLServer.Instance.CurrentCrewCredits);
            Assert.True(PLServer.Instance.IronmanModeIsActive);
            Assert.False(File.Exists(file));
            Assert.Empty(run.Errors);
        }
    }

    // The player ship's hull taken to nothing through the game's damage path; returns once the game-over screen shows
    // its buttons. The crew's end is judged on the server's clock, 4 s after the last sign of life.
    static void DestroyPlayerShip(GameRun run)
    {
        PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
        ship.TakeDamage(ship.MyStats.HullMax * 10f, false, EDamageType.E_PHYSICAL, 0f, -1, null, -1);
        InGame.Step(run, "the game-over screen opens", () => TopMenu() is PLGameOverScreen, 60 * 600);
        InGame.Step(run, "the game-over screen shows its buttons", () => DBMButton("Leave") != null, 60 * 11);
    }

    // The game settings page from the pause menu: autosave on or off, every 2 minutes; then back to the game.
    static void SetAutosave(GameRun run, bool on)
    {
        OpenPauseMenu(run);
        PLUIEscapeMenu.Instance.OnClick_GameSettings();
        PLUIGameSettingsMenu page = PLUIGameSettingsMenu.Instance;
        InGame.Step(run, "the game settings show", () => page.Visuals.activeSelf, 10);
        page.AutoSave.isOn = on;
        page.AutoSaveTimer.value = 0f;
        run.Frames(2);
        page.Apply();
        PressEscape(run);
        PressEscape(run);
        InGame.Step(run, "the game shows again", () => TopMenu() == null, 10);
    }

    // The start of a save file: its format, its galaxy format and the date saved.
    static byte[] SaveHeader(int version, int galaxyVersion)
    {
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        writer.Write(version);
        writer.Write(galaxyVersion);
        writer.Write(new System.DateTime(2020, 1, 1).ToBinary());
        return stream.ToArray();
    }

    // The program quits and starts again in the same folder (once it has written its settings: no first-start
    // dialogs); returns at the main menu.
    static void RestartToMainMenu(GameRun run)
    {
        InGame.Step(run, "settings.xml is written", () => File.Exists(run.PathOf("settings.xml"))
            && File.ReadAllText(run.PathOf("settings.xml")).Contains(InGame.PlayerName), 60 * 60);
        run.Restart();
        InGame.Step(run, "the main menu shows", () => Application.loadedLevel == PLGlobal.MainMenuLevelID
            && PLUIMainMenu.Instance.MainMenuVisuals.activeSelf && TopMenu() == null && PhotonNetwork.connectedAndReady, 60 * 15);
    }

    static void ClickLoadRow(GameRun run, string label)
    {
        Button row = null;
        InGame.Step(run, "the load page lists " + label, () => (row = LoadRow(label)) != null, 10);
        row.onClick.Invoke();
        InGame.Step(run, "the load page shows the game of " + label, () => PLUILoadMenu.Instance.GameInfo.activeSelf, 10);
    }

    static uint[] ComponentHashes(PLShipInfo ship)
    {
        return ship.MyStats.AllComponents.Where(c => c != null).Select(c => c.getHash()).OrderBy(h => h).ToArray();
    }

    static Button LoadRow(string file)
    {
        return PLUILoadMenu.Instance.LoadUIGrid.GetComponentsInChildren<Button>()
            .FirstOrDefault(b => b.transform.Find("Text").GetComponent<Text>().text == file);
    }

    // Escape opens the pause menu; its Save opens the save dialog; the name typed, SAVE.
    static void SaveThroughPauseMenu(GameRun run, string name)
    {
        OpenPauseMenu(run);
        PLUIEscapeMenu.Instance.OnClick_Save();
        InGame.Step(run, "the save dialog opens", () => TopMenu() is PLSaveGameMenu && DBMInputField() != null, 10);
        // Its first draw fills the name field with the last loaded save's name; the player types after that.
        run.Frames(2);
        DBMInputField().text = name;
        run.Frames(1);
        InGame.ClickDBM(run, "SAVE");
    }

    static void OpenPauseMenu(GameRun run)
    {
        PressEscape(run);
        InGame.Step(run, "the pause menu shows", () => PLUIEscapeMenu.Instance.Visuals.activeSelf, 10);
    }

    static void PressEscape(GameRun run)
    {
        Engine.SetKey(KeyCode.Escape, true);
        run.Frames(1);
        Engine.SetKey(KeyCode.Escape, false);
        run.Frames(1);
    }

    static PLMenu TopMenu()
    {
        return PLNetworkManager.Instance.MainMenu.ActiveMenus.FirstOrDefault();
    }

    static Button DBMButton(string label)
    {
        return PLUIDynamicBasicMenu.Instance.Visuals.activeSelf ? PLUIDynamicBasicMenu.Instance.Visuals.GetComponentsInChildren<Button>()
            .FirstOrDefault(b => b.GetComponentInChildren<Text>().text == label) : null;
    }

    static InputField DBMInputField()
    {
        return PLUIDynamicBasicMenu.Instance.Visuals.GetComponentsInChildren<InputField>().FirstOrDefault();
    }
}
