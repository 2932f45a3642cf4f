using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using PhotonStandIn;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// The network jobs from the program's start, the way a player does them: browse and join a public game, join
// a private game, edit the room settings in game (captain), reconnect after losing Photon, kick a crew
// member (captain); then the rules they rest on. The other players run no game code in this process: a room another
// player opened (LocalCloud.OpenRemoteRoom) has a master that never answers, and what another player's client sends
// is delivered here as the network delivers it (LocalCloud.RemoteInstantiate, LocalCloud.RemoteRpc).
public class NetworkJobsTests
{
    // The game browser lists the room; a click on its row joins it as a client, and once the host's server
    // object has arrived the client asks the host for the current sector and to be verified (no password).
    [Fact]
    public void JoinsAPublicGame()
    {
        using (var run = new GameRun())
        {
            InGame.ToMainMenu(run);
            PhotonPlayer host = LocalCloud.OpenRemoteRoom("Remote Crew", ListedRoom(1, false));
            OpenGameBrowser(run);
            Button row = Row("Remote Crew");
            Assert.Equal("Roland", RowText(row, "ShipType"));
            Assert.Equal("1 / 5", RowText(row, "Players"));
            Assert.False(row.transform.Find("LockedIcon").GetComponent<Image>().enabled);

            row.onClick.Invoke();
            InGame.Step(run, "the room is joined", () => PhotonNetwork.inRoom, 10);
            Assert.Equal("Remote Crew", PhotonNetwork.room.name);
            Assert.False(PhotonNetwork.isMasterClient);
            Assert.Empty(PLNetworkManager.Instance.MainMenu.ActiveMenus);
            Assert.False(PLEncounterManager.Instance.IsInPreGame);
            Assert.True(PLLoader.Instance.IsWaitingOnNetwork);

            HostServerArrives(host);
            InGame.Step(run, "the client asks for the sector", () => SentTo(host, "ServerSendClientCurrentSectorID").Any(), 60);
            Assert.Equal(string.Empty, SentTo(host, "AttemptGetVerified").Single().parameters[0]);
            Assert.Empty(run.Errors);
        }
    }

    // The browser's filters hide full and private games and are saved; Clear Filters shows all again; the sort
    // modes order by name and by player count; a full game's row joins nothing; a room that filled up after it was
    // listed refuses the join with an error, and the player stays in the browser.
    [Fact]
    public void GameBrowserRules()
    {
        using (var run = new GameRun())
        {
            InGame.ToMainMenu(run);
            LocalCloud.OpenRemoteRoom("Bravo", ListedRoom(1, false));
            LocalCloud.OpenRemoteRoom("Alpha", ListedRoom(2, true));
            LocalCloud.OpenRemoteRoom("Charlie", ListedRoom(5, false));
            OpenGameBrowser(run);
            PLUIPlayMenu browser = PLUIPlayMenu.Instance;
            Assert.Equal(new[] { "Alpha", "Bravo" }, ListedNames()); // full games are hidden at first
            Assert.True(Row("Alpha").transform.Find("LockedIcon").GetComponent<Image>().enabled);

            browser.ShowFullGamesToggle.isOn = true;
            browser.ShowPrivateGamesToggle.isOn = false;
            run.Frames(1);
            Assert.Equal(new[] { "Bravo", "Charlie" }, ListedNames());
            Assert.Equal("true", PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("ShowFullGames"));
            Assert.Equal("false", PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("ShowPrivateGames"));

            browser.ClearFilters();
            browser.SetSortMode(2);
            run.Frames(1);
            Assert.Equal(new[] { "Bravo", "Alpha", "Charlie" }, ListedNames());

            Row("Charlie").onClick.Invoke();
            run.Frames(5);
            Assert.False(PhotonNetwork.inRoom);
            Assert.Equal(ClientState.JoinedLobby, PhotonNetwork.connectionStateDetailed);

            // The listing is older than the room: it still shows a free place that the room no longer has.
            LocalCloud.OpenRemoteRoom("Delta", new RoomOptions
            {
                maxPlayers = 1, customRoomProperties = new Hashtable { { "CurrentPlayersPlusBots", 0 } },
                customRoomPropertiesForLobby = new[] { "CurrentPlayersPlusBots" }
            });
            run.Frames(1);
            Row("Delta").onClick.Invoke();
            run.Frames(5);
            Assert.False(PhotonNetwork.inRoom);
            Assert.IsType<PLErrorMessageMenu>(TopMenu());
            Shows(run, "Failed to join crew! It cannot be found or is currently full!");
            Assert.True(PLEncounterManager.Instance.IsInPreGame);
            InGame.ClickDBM(run, "Confirm");
            Assert.IsType<PLJoinGameMenu>(TopMenu());
            Assert.Empty(run.Errors);
        }
    }

    // A private game's row opens the password window instead of joining; the password joins, and the client
    // sends the host the hash of the lower-cased password to be verified.
    [Fact]
    public void JoinsAPrivateGame()
    {
        using (var run = new GameRun())
        {
            InGame.ToMainMenu(run);
            PhotonPlayer host = LocalCloud.OpenRemoteRoom("Hidden Crew", ListedRoom(1, true));
            OpenGameBrowser(run);
            PLUIPlayMenu browser = PLUIPlayMenu.Instance;
            Assert.False(browser.PrivateGameWindow.activeSelf);

            Row("Hidden Crew").onClick.Invoke();
            run.Frames(5);
            Assert.True(browser.PrivateGameWindow.activeSelf);
            Assert.Equal("Hidden Crew", browser.PrivateGameName.text);
            Assert.False(PhotonNetwork.inRoom);

            browser.PrivateGamePassword.text = "Secret";
            browser.AttemptJoinPrivateGame();
            InGame.Step(run, "the room is joined", () => PhotonNetwork.inRoom, 10);
            HostServerArrives(host);
            InGame.Step(run, "the client asks to be verified", () => SentTo(host, "AttemptGetVerified").Any(), 60);
            Assert.Equal(PLGlobal.GetMd5Hash("secret"), SentTo(host, "AttemptGetVerified").Single().parameters[0]);
            Assert.Empty(run.Errors);
        }
    }

    // The host of a private game verifies a client that sends the right hash (and tells the others), closes the
    // connection of one that sends a wrong hash, and after five seconds that of one that sends none.
    [Fact]
    public void PrivateGameVerification()
    {
        using (var run = new GameRun())
        {
            InGame.ToMainMenu(run);
            InGame.OpenCreateGameMenu(run);
            PLUICreateGameMenu menu = PLUICreateGameMenu.Instance;
            menu.ShipNameField.text = InGame.ShipName;
            menu.IsPrivateGame.isOn = true;
            menu.PasswordField.text = "Secret";
            run.Frames(1);
            menu.ClickEngage();
            InGame.Step(run, "the private game is hosted", InGame.InHub, 60 * 60);

            PhotonPlayer right = JoinAndLogIn(run, "Right");
            PhotonPlayer wrong = JoinAndLogIn(run, "Wrong");
            PhotonPlayer silent = JoinAndLogIn(run, "Silent");
            LocalCloud.ClearRecord();
            LocalCloud.RemoteRpc(right, PLServer.Instance.photonView, "AttemptGetVerified", PLGlobal.GetMd5Hash("secret"));
            LocalCloud.RemoteRpc(wrong, PLServer.Instance.photonView, "AttemptGetVerified", PLGlobal.GetMd5Hash("guess"));
            Assert.True(right.Verified);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "VerifyClient" && rpc.parameters[0] == right);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "SetGalaxySeed" && rpc.targetPlayer == right);

            run.Frames(2);
            Assert.Equal(3, PhotonNetwork.room.playerCount);
            Assert.DoesNotContain(PLServer.Instance.AllPlayers, p => p != null && p.GetPhotonPlayer() == wrong);
            run.Frames(60 * 6);
            Assert.Equal(2, PhotonNetwork.room.playerCount);
            Assert.DoesNotContain(PLServer.Instance.AllPlayers, p => p != null && p.GetPhotonPlayer() == silent);
            Assert.Contains(PLServer.Instance.AllPlayers, p => p != null && p.GetPhotonPlayer() == right);
            Assert.Empty(run.Errors);
        }
    }

    // The captain's pause menu opens the game settings; the game turns private with a password and the ship is
    // renamed: the room's listing, the password hash and the ship's name change.
    [Fact]
    public void EditsRoomSettings()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            OpenGameSettings(run);
            InGame.ClickDBM(run, "On");
            run.Frames(1);
            InputField[] fields = DbmInputFields();
            Assert.Equal(InGame.ShipName, fields[0].text);
            fields[0].text = "Renamed Ship";
            fields[1].text = "Secret";
            run.Frames(1);
            InGame.ClickDBM(run, "Apply");
            run.Frames(2);

            Assert.Equal(true, PhotonNetwork.room.customProperties["Private"]);
            Assert.True(PLNetworkManager.Instance.IsPrivateGame);
            // The same hash as a joiner who types the password sends (the browser lower-cases it).
            Assert.Equal(PLGlobal.GetMd5Hash("secret"), PLNetworkManager.Instance.PrivateGameHash);
            Assert.Equal("Renamed Ship", PLEncounterManager.Instance.PlayerShip.ShipName);
            Assert.IsType<PLPauseMenu>(TopMenu());
            Assert.Empty(run.Errors);
        }
    }

    // Only the captain may edit the settings; turning the game public again sends no password; an unchanged ship
    // name is not sent; crew already aboard stays when the game turns private.
    [Fact]
    public void EditGameSettingsRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 2);
            OpenPauseMenu(run);
            Assert.False(PLUIEscapeMenu.Instance.EditGameSettingsBtn.gameObject.activeSelf);
            PLUIEscapeMenu.Instance.OnClick_EditGameSettings();
            run.Frames(2);
            Assert.IsType<PLPauseMenu>(TopMenu());
            Assert.Empty(run.Errors);
        }
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PhotonPlayer crew = JoinAndLogIn(run, "Crew");
            run.Frames(60 * 6); // a public game verifies its crew after five seconds
            Assert.True(crew.Verified);

            OpenGameSettings(run);
            InGame.ClickDBM(run, "On");
            InGame.ClickDBM(run, "Apply");
            run.Frames(60 * 3);
            Assert.True(PLNetworkManager.Instance.IsPrivateGame);
            Assert.Equal(2, PhotonNetwork.room.playerCount);

            LocalCloud.ClearRecord();
            OpenGameSettings(run);
            InGame.ClickDBM(run, "Off");
            InGame.ClickDBM(run, "Apply");
            Assert.Equal(false, PhotonNetwork.room.customProperties["Private"]);
            Assert.False(PLNetworkManager.Instance.IsPrivateGame);
            Assert.Equal(string.Empty, PLNetworkManager.Instance.PrivateGameHash);
            Assert.DoesNotContain(LocalCloud.Rpcs, rpc => rpc.methodName == "Captain_NameShip");
            Assert.Empty(run.Errors);
        }
    }

    // The connection drops at the main menu; the reconnect dialog shows; Try To Reconnect connects again and
    // the dialog closes itself.
    [Fact]
    public void ReconnectsAfterLosingPhoton()
    {
        using (var run = new GameRun())
        {
            InGame.ToMainMenu(run);
            PhotonNetwork.Disconnect();
            Shows(run, "Connection failure to Photon Cloud!");
            Assert.IsType<PLPhotonReconnectMenu>(TopMenu());
            Assert.Contains("Current Connection State: Disconnected", DbmTexts());

            InGame.ClickDBM(run, "Try To Reconnect");
            InGame.Step(run, "the dialog closes", () => TopMenu() == null, 120);
            Assert.True(PhotonNetwork.connectedAndReady);
            Assert.True(PhotonNetwork.insideLobby);
            Assert.Empty(run.Errors);
        }
    }

    // Without a connection for five seconds (eight after the start) the dialog opens by itself; Go Offline closes it
    // and plays offline.
    [Fact]
    public void ReconnectRules()
    {
        using (var run = new GameRun())
        {
            // The first start waits for a region: not connected.
            InGame.Step(run, "the reconnect dialog shows", () => TopMenu() is PLPhotonReconnectMenu, 60 * 9);
            Assert.True(Time.time > 8f);
            InGame.ClickDBM(run, "Go Offline");
            Assert.True(PhotonNetwork.offlineMode);
            Assert.False(TopMenu() is PLPhotonReconnectMenu);
            Assert.Empty(run.Errors);
        }
    }

    // A client whose host never answers leaves the game after 75 s and is back at the main menu; a client whose host
    // drops out leaves at once, with an error.
    [Fact]
    public void ClientLeavesAFailedHost()
    {
        using (var run = new GameRun())
        {
            JoinRemoteGame(run);
            run.Frames(60 * 70);
            Assert.True(PhotonNetwork.inRoom);
            InGame.Step(run, "the game is left", () => !PhotonNetwork.inRoom, 60 * 30);
            run.Frames(60 * 2);
            Assert.Equal(PLGlobal.MainMenuLevelID, Application.loadedLevel);
            Assert.True(PLUIMainMenu.Instance.MainMenuVisuals.activeSelf);
            Assert.False(PLLoader.Instance.IsWaitingOnNetwork);
            Assert.Null(TopMenu());
            Assert.Empty(run.Errors);
        }
        using (var run = new GameRun())
        {
            PhotonPlayer host = JoinRemoteGame(run);
            run.Frames(10);
            LocalCloud.LeaveRemotePlayer(host);
            InGame.Step(run, "an error shows", () => TopMenu() is PLErrorMessageMenu, 120);
            Shows(run, "Connection Failure. Host might have dropped game!");
            InGame.Step(run, "the room is left", () => !PhotonNetwork.inRoom, 60);
            Assert.Equal(PLGlobal.MainMenuLevelID, Application.loadedLevel);
            Assert.Empty(run.Errors);
        }
    }

    // The captain's tab menu shows the crew; the Kick button of a crew member asks to confirm; Yes tells that
    // player's client to leave (KickSelf), and the host closes its connection when it hasn't left four seconds later.
    [Fact]
    public void KicksACrewMember()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PhotonPlayer remote = JoinAndLogIn(run, "Crew");
            PLPlayer crew = CrewMemberOf(remote);
            PLOverviewPlayerInfoDisplay row = OpenCrewRow(run, crew);
            ButtonLabelled(row, "Kick").OnRelease();
            Shows(run, "Are you sure you want to kick: Crew?");
            Assert.IsType<PLKickPlayerMenu>(TopMenu());

            LocalCloud.ClearRecord();
            InGame.ClickDBM(run, "Yes");
            Assert.Empty(PLNetworkManager.Instance.MainMenu.ActiveMenus);
            Assert.Single(SentTo(remote, "KickSelf"));
            Assert.False(remote.Verified);
            run.Frames(60 * 3);
            Assert.Equal(2, PhotonNetwork.room.playerCount);
            InGame.Step(run, "the crew member is gone", () => PhotonNetwork.room.playerCount == 1 && crew == null, 60 * 2);
            Assert.Empty(run.Errors);
        }
    }

    // Kick is offered only to the captain, and not for the captain's own row or a bot; No keeps the crew member.
    [Fact]
    public void KickRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PhotonPlayer remote = JoinAndLogIn(run, "Crew");
            PLPlayer crew = CrewMemberOf(remote);
            OpenCrewRow(run, crew);
            PLTabMenu.Instance.PlayerInfoDisplays.First(r => r.MyPlayer == null).Buttons[0].OnRelease(); // Add PiBot
            PLPlayer bot = null;
            InGame.Step(run, "the bot joins", () => (bot = PLServer.Instance.AllPlayers.FirstOrDefault(p => p != null && p.IsBot)) != null, 60);
            run.Frames(60 * 2);
            Assert.Null(ButtonLabelled(RowOf(InGame.LocalPlayer()), "Kick"));
            Assert.Null(ButtonLabelled(RowOf(bot), "Kick"));

            ButtonLabelled(RowOf(crew), "Kick").OnRelease();
            InGame.ClickDBM(run, "No");
            run.Frames(60 * 5);
            Assert.Empty(PLNetworkManager.Instance.MainMenu.ActiveMenus);
            Assert.Empty(SentTo(remote, "KickSelf"));
            Assert.Equal(2, PhotonNetwork.room.playerCount);

            // The host changes to engineer (as the class-selection menu sends it): the crew page offers no Kick.
            PLServer.Instance.photonView.RPC("SetPlayerAsClassID", PhotonTargets.All, InGame.LocalPlayer().GetPlayerID(), 4);
            run.Frames(60 * 3);
            Assert.Equal(4, InGame.LocalPlayer().GetClassID());
            Assert.Null(ButtonLabelled(RowOf(crew), "Kick"));
            Assert.Empty(run.Errors);
        }
    }

    // A crew member's client raises its share of a screen's capture as a custom event (code 11, a change); the host
    // hears it and adds it to that screen of the ship.
    [Fact]
    public void HearsACrewMembersScreenCapture()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PhotonPlayer remote = JoinAndLogIn(run, "Crew");
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLUIScreen screen = ship.MyScreenBase.AllScreens.First(s => !s.IsClonedScreen);
            float alpha = screen.PlayerControlAlpha;
            LocalCloud.RemoteRaiseEvent(remote, 11, new Hashtable { [(byte)0] = ship.ShipID, [(byte)1] = screen.ScreenID, [(byte)2] = 0.25f, [(byte)3] = 0 });
            Assert.Equal(alpha + 0.25f, screen.PlayerControlAlpha);
            Assert.Empty(run.Errors);
        }
    }

    // The host's mission reaches this client before its type ID does: the client waits for the ID, then builds the
    // mission's objectives.
    [Fact]
    public void ClientMissionWaitsForItsTypeID()
    {
        using (var run = new GameRun())
        {
            PhotonPlayer host = JoinRemoteGame(run);
            PLMissionBase mission = LocalCloud.RemoteInstantiate(host, "NetworkPrefabs/Missions/BasicMission", Vector3.zero, Quaternion.identity, null).GetComponent<PLMissionBase>();
            run.Frames(10);
            Assert.Null(mission.MyMissionData);
            // The host's serialization of the mission brings its type ID: the clerk's parcel job.
            mission.MissionTypeID = 1;
            run.Frames(2);
            Assert.Equal("Parcel", mission.MyMissionData.Name);
            Assert.Single(mission.Objectives);
            Assert.Empty(run.Errors);
        }
    }

    // ---- helpers ----

    static PLPlayer CrewMemberOf(PhotonPlayer player)
    {
        return PLServer.Instance.AllPlayers.Single(p => p != null && p.GetPhotonPlayer() == player);
    }

    // Tab opens the tab menu on the crew overview; the row of that crew member, once its buttons are labelled.
    static PLOverviewPlayerInfoDisplay OpenCrewRow(GameRun run, PLPlayer player)
    {
        Engine.SetKey(KeyCode.Tab, true);
        run.Frames(1);
        Engine.SetKey(KeyCode.Tab, false);
        InGame.Step(run, "the tab menu opens", () => PLTabMenu.Instance.TabMenuActive, 10);
        InGame.Step(run, "the crew member's row shows", () => RowOf(player) != null, 60);
        run.Frames(60 * 2);
        return RowOf(player);
    }

    static PLOverviewPlayerInfoDisplay RowOf(PLPlayer player)
    {
        return PLTabMenu.Instance.PlayerInfoDisplays.FirstOrDefault(r => r.MyPlayer == player);
    }

    // The row's shown button with that label, or null.
    static PLTabMenuPlayerInfoButton ButtonLabelled(PLOverviewPlayerInfoDisplay row, string label)
    {
        return row.Buttons.FirstOrDefault(b => b.m_Label.gameObject.activeSelf && b.m_Label.text == label);
    }

    // A room as the create-game menu opens it: the lobby lists ship (a Roland), privacy and the player count.
    static RoomOptions ListedRoom(int players, bool isPrivate)
    {
        return new RoomOptions
        {
            maxPlayers = 5,
            customRoomProperties = new Hashtable
            {
                { "Ship_Name", "Remote Ship" }, { "Ship_Type", "4" }, { "CurrentPlayersPlusBots", players }, { "Private", isPrivate }
            },
            customRoomPropertiesForLobby = new[] { "Ship_Name", "Private", "Ship_Type", "CurrentPlayersPlusBots" }
        };
    }

    // The main menu's Play, the player-name dialog, then the game browser with its rows.
    static void OpenGameBrowser(GameRun run)
    {
        PLUIMainMenu.Instance.ClickPlay();
        InGame.Step(run, "the player-name dialog opens", () => DbmInputFields().Length > 0, 10);
        DbmInputFields()[0].text = InGame.PlayerName;
        run.Frames(1);
        InGame.ClickDBM(run, "Continue");
        InGame.Step(run, "the game browser shows", () => PLUIPlayMenu.Instance.Visuals.activeSelf, 10);
        run.Frames(1);
    }

    static Button Row(string gameName)
    {
        return PLUIPlayMenu.Instance.JoinGameGrid.GetComponentsInChildren<Button>().Single(b => RowText(b, "GameName") == gameName);
    }

    static string RowText(Button row, string part)
    {
        return row.transform.Find(part).GetComponent<Text>().text;
    }

    // The rows top to bottom.
    static string[] ListedNames()
    {
        return PLUIPlayMenu.Instance.JoinGameGrid.GetComponentsInChildren<Button>()
            .OrderByDescending(b => b.transform.localPosition.y).Select(b => RowText(b, "GameName")).ToArray();
    }

    // From the start, a public game another player hosts joined through the browser, the host's server arrived.
    static PhotonPlayer JoinRemoteGame(GameRun run)
    {
        InGame.ToMainMenu(run);
        PhotonPlayer host = LocalCloud.OpenRemoteRoom("Remote Crew", ListedRoom(1, false));
        OpenGameBrowser(run);
        Row("Remote Crew").onClick.Invoke();
        InGame.Step(run, "the room is joined", () => PhotonNetwork.inRoom, 10);
        HostServerArrives(host);
        return host;
    }

    // The host's server object reaches this client: the host's PhotonNetwork.Instantiate of it, as the game's network
    // manager makes it.
    static void HostServerArrives(PhotonPlayer host)
    {
        LocalCloud.RemoteInstantiate(host, "NetworkPrefabs/PLServer", Vector3.zero, Quaternion.identity, null);
    }

    static IEnumerable<SentRpc> SentTo(PhotonPlayer player, string method)
    {
        return LocalCloud.Rpcs.Where(rpc => rpc.methodName == method && rpc.receivers.Length == 1 && rpc.receivers[0] == player);
    }

    // Another player joins the local player's game and its client logs in: the host spawns its crew member.
    static PhotonPlayer JoinAndLogIn(GameRun run, string name)
    {
        PhotonPlayer remote = LocalCloud.JoinRemotePlayer();
        run.Frames(2);
        LocalCloud.RemoteRpc(remote, PLServer.Instance.photonView, "LoginMessage", remote, name);
        InGame.Step(run, name + "'s crew member appears",
            () => PLServer.Instance.AllPlayers.Any(p => p != null && p.GetPhotonPlayer() == remote), 60);
        return remote;
    }

    static void OpenPauseMenu(GameRun run)
    {
        Engine.SetKey(KeyCode.Escape, true);
        run.Frames(1);
        Engine.SetKey(KeyCode.Escape, false);
        InGame.Step(run, "the pause menu shows", () => PLUIEscapeMenu.Instance.Visuals.activeSelf, 10);
        run.Frames(1);
    }

    // The pause menu's Edit Game Settings, then its dialog.
    static void OpenGameSettings(GameRun run)
    {
        if (!(TopMenu() is PLPauseMenu))
        {
            OpenPauseMenu(run);
        }
        Assert.True(PLUIEscapeMenu.Instance.EditGameSettingsBtn.gameObject.activeSelf);
        PLUIEscapeMenu.Instance.OnClick_EditGameSettings();
        InGame.Step(run, "the game settings show", () => TopMenu() is PLEditGameSettingsMenu && DbmInputFields().Length > 0, 10);
        run.Frames(1);
    }

    static PLMenu TopMenu()
    {
        return PLNetworkManager.Instance.MainMenu.ActiveMenus.FirstOrDefault();
    }

    static InputField[] DbmInputFields()
    {
        return PLUIDynamicBasicMenu.Instance.Visuals.GetComponentsInChildren<InputField>();
    }

    // Waits for the dynamic dialog to show that text (its elements are made in the frame after the menu fills it).
    static void Shows(GameRun run, string text)
    {
        InGame.Step(run, "the dialog shows '" + text + "'", () => DbmTexts().Contains(text), 10);
    }

    static List<string> DbmTexts()
    {
        return PLUIDynamicBasicMenu.Instance.Visuals.GetComponentsInChildren<Text>().Select(t => t.text).ToList();
    }
}
