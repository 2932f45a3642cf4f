using System.Linq;
using PhotonStandIn;
using Xunit;

// The lobby jobs from the program's start, the way a player does them: host a new game (Play, Start Crew, the
// create-game menu's Engage, then the hub sector with the player ship) and choose a class and start (the
// class-selection menu, then the pawn on the ship); then the rules they rest on.
public class LobbyJobsTests
{
    [Fact]
    public void HostsANewGame()
    {
        using (var run = new GameRun())
        {
            // The fourth ship button is the Roland, network ship type 4 (the buttons skip type 3).
            InGame.HostGame(run, EShipType.E_ROLAND);

            Room room = PhotonNetwork.room;
            Assert.Equal(InGame.PlayerName + "'s Game", room.name);
            Assert.Equal(5, room.maxPlayers);
            Assert.Equal(InGame.ShipName, room.customProperties["Ship_Name"]);
            // The browsers parse the ship type as an EShipType (the creator writes the number, the server later the name).
            Assert.Equal(EShipType.E_ROLAND, System.Enum.Parse<EShipType>((string)room.customProperties["Ship_Type"]));
            Assert.Equal(1, room.customProperties["CurrentPlayersPlusBots"]);
            Assert.Equal(false, room.customProperties["Private"]);
            Assert.True(PhotonNetwork.isMasterClient);

            PLServer server = PLServer.Instance;
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, server.ClassInfos.Select(info => info.ClassID));
            Assert.True(PLGlobal.Instance.Galaxy.AllSectorInfos.Count > 1);
            Assert.True(PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(server.GetCurrentHubID()));
            Assert.Equal(server.GetCurrentHubID(), InGame.LocalPlayer().LoadedHubID);
            Assert.Equal(InGame.PlayerName, InGame.LocalPlayer().GetPlayerName());

            // The player ship of the chosen type, named by the player, fitted with its default components.
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            Assert.IsType<PLRolandInfo>(ship);
            Assert.Equal(InGame.ShipName, ship.ShipName);
            Assert.True(ship.GetIsPlayerShip());
            Assert.NotNull(ship.MyStats.GetShipComponent<PLReactor>(ESlotType.E_COMP_REACTOR, false));
            Assert.NotNull(ship.MyStats.GetMainTurret());
            Assert.Same(ship, InGame.LocalPlayer().StartingShip);
            Assert.Equal(InGame.ShipName, PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("LastCreatedShipName"));
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void ChoosesAClassAndStarts()
    {
        using (var run = new GameRun())
        {
            InGame.HostGame(run);
            PLUIClassSelectionMenu menu = PLUIClassSelectionMenu.Instance;
            InGame.Step(run, "the class-selection menu shows", () => menu.Visuals.activeSelf, 120);
            PLPlayer player = InGame.LocalPlayer();

            menu.SelectClassID(0);
            run.Frames(1);
            Assert.Equal(0, player.GetClassID());
            Assert.True(menu.ReadyButton.interactable);
            menu.ClickReady();
            InGame.Step(run, "the pawn spawns", () => player.GetPawn() != null, 600);
            run.Frames(60);

            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLPawn pawn = player.GetPawn();
            Assert.True(PLServer.Instance.GameHasStarted);
            Assert.True(player.GetHasStarted());
            Assert.IsType<PLPawn>(pawn);
            Assert.Same(pawn, PLNetworkManager.Instance.MyLocalPawn);
            Assert.Same(ship, pawn.CurrentShip);
            Assert.Same(ship.MyTLI, player.MyCurrentTLI);
            Assert.Equal("LocalPawn", PLCameraSystem.Instance.GetModeString());
            Assert.False(menu.Visuals.activeSelf);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "NetworkTeleportToSubHub");
            Assert.Empty(run.Errors);
        }
    }

    // Only the captain starts the game; a class that another crew member holds is refused; a crew member who joins
    // has no class until one is granted.
    [Fact]
    public void ClassSelectionRules()
    {
        using (var run = new GameRun())
        {
            InGame.HostGame(run);
            PLUIClassSelectionMenu menu = PLUIClassSelectionMenu.Instance;
            InGame.Step(run, "the class-selection menu shows", () => menu.Visuals.activeSelf, 120);
            PLPlayer host = InGame.LocalPlayer();
            Assert.Equal(-1, host.GetClassID());

            // A scientist can't start the game: Ready is off, and a click sends nothing.
            menu.SelectClassID(2);
            run.Frames(1);
            Assert.Equal(2, host.GetClassID());
            Assert.False(menu.ReadyButton.interactable);
            LocalCloud.ClearRecord();
            menu.ClickReady();
            run.Frames(120);
            Assert.DoesNotContain(LocalCloud.Rpcs, rpc => rpc.methodName == "ServerCaptainStartGame" || rpc.methodName == "StartPlayer");
            Assert.False(PLServer.Instance.GameHasStarted);
            Assert.Null(host.GetPawn());

            // A second player joins and its client logs in (LoginMessage): it gets a crew member with no class.
            PhotonPlayer remote = LocalCloud.JoinRemotePlayer();
            run.Frames(2);
            LocalCloud.RemoteRpc(remote, PLServer.Instance.photonView, "LoginMessage", remote, "Remote");
            PLPlayer joiner = null;
            InGame.Step(run, "the second crew member appears",
                () => (joiner = PLServer.Instance.AllPlayers.FirstOrDefault(p => p != null && p != host)) != null, 60);
            Assert.Equal(-1, joiner.GetClassID());
            Assert.Same(host, PLServer.Instance.GetCachedFriendlyPlayerOfClass(2));

            // Its client's request for the host's class is refused; a free class is granted.
            LocalCloud.RemoteRpc(remote, PLServer.Instance.photonView, "SetPlayerAsClassID", joiner.GetPlayerID(), 2);
            run.Frames(2);
            Assert.Equal(-1, joiner.GetClassID());
            Assert.Equal(2, host.GetClassID());
            LocalCloud.RemoteRpc(remote, PLServer.Instance.photonView, "SetPlayerAsClassID", joiner.GetPlayerID(), 3);
            run.Frames(2);
            Assert.Equal(3, joiner.GetClassID());
            Assert.Empty(run.Errors);
        }
    }

    // Engage refuses a game name already in use (an error dialog, no room); a private game carries its flag and the
    // hash of the lower-cased password; permadeath reaches the server.
    [Fact]
    public void CreateGameRules()
    {
        using (var run = new GameRun())
        {
            InGame.ToMainMenu(run);
            LocalCloud.OpenRemoteRoom("Taken", new RoomOptions { maxPlayers = 5 });
            InGame.OpenCreateGameMenu(run);
            PLUICreateGameMenu menu = PLUICreateGameMenu.Instance;
            menu.GameNameField.text = "Taken";
            menu.ShipNameField.text = InGame.ShipName;
            run.Frames(1);
            menu.ClickEngage();
            run.Frames(2);
            Assert.IsType<PLErrorMessageMenu>(PLNetworkManager.Instance.MainMenu.ActiveMenus[0]);
            Assert.False(PhotonNetwork.inRoom);
            InGame.ClickDBM(run, "Confirm");
            Assert.IsType<PLCreateGameMenu>(PLNetworkManager.Instance.MainMenu.ActiveMenus[0]);

            menu.GameNameField.text = "Private Game";
            menu.IsPrivateGame.isOn = true;
            menu.PasswordField.text = "Secret";
            menu.IronManMode.isOn = true;
            run.Frames(60); // Engage ignores a click within a second of the last
            menu.ClickEngage();
            InGame.Step(run, "the room is created and the hub sector loaded", InGame.InHub, 60 * 60);
            Assert.Equal("Private Game", PhotonNetwork.room.name);
            Assert.Equal(true, PhotonNetwork.room.customProperties["Private"]);
            Assert.True(PLNetworkManager.Instance.IsPrivateGame);
            Assert.Equal(PLGlobal.GetMd5Hash("secret"), PLNetworkManager.Instance.PrivateGameHash);
            Assert.True(PLServer.Instance.IronmanModeIsActive);
            Assert.Empty(run.Errors);
        }
    }
}
