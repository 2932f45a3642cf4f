using System.IO;
using System.Linq;
using PhotonStandIn;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// The AI and galaxy jobs from the program's start, in game as the captain of the Intrepid: crew bots (added by the
// RPC the crew page's "Add ...Bot" buttons send), the tab menu's AI page (priorities, save and load of AI
// data, the autosave), enemy ships spawned by the encounter of the sector the ship jumps to, the galaxy
// simulation (neighbours, chaos, faction strength, rivals); then the rules they rest on. Nothing collides headless,
// so a hit on a ship is the game's own damage handler called with the shooting ship.
public class AIGalaxyJobsTests
{
    const int Pilot = (int)EClass.Pilot, Weapons = (int)EClass.Weapons, Engineer = (int)EClass.Engineer;

    [Fact]
    public void CrewBotsManTheirStations()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLPlayer pilot = AddBot(run, Pilot);
            PLPlayer engineer = AddBot(run, Engineer);

            // The pilot bot takes the helm at the piloting screen; the engineer bot charges the warp drive at its screen.
            InGame.Step(run, "the pilot bot takes the helm", () => ship.GetCurrentShipControllerPlayerID() == pilot.GetPlayerID(), 60 * 30);
            InGame.Step(run, "the engineer bot charges the warp drive", () => ship.WarpChargeStage != EWarpChargeStage.E_WCS_COLD_START, 60 * 30);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "NewShipController" && (int)rpc.parameters[0] == pilot.GetPlayerID());
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "Anim_PushButton");
            // With a bot at the helm the ship's autopilot picks what to fly.
            InGame.Step(run, "the autopilot picks a priority", () => ship.MyFlightAI.CurrentPriorityType != BLPilotAI.PriorityType.TYPE_30, 60 * 5);
            // A damaged system: a bot takes its repair tool in hand and mends it.
            PLMainSystem engineering = ship.EngineeringSystem;
            engineering.TakeDamage(45f);
            InGame.Step(run, "a bot takes its repair tool", () => PLServer.Instance.AllPlayers.Any(p => p.IsBot && p.MyInventory.ActiveItem is PLPawnItem_RepairGun), 60 * 30);
            InGame.Step(run, "the engineering system is mended", () => engineering.Health == engineering.MaxHealth, 60 * 60);
            Assert.Empty(run.Errors);
        }
    }

    // A hot reactor (75% of its max) with coolant to spare: the engineer bot at its station turns the coolant pump on.
    [Fact]
    public void EngineerBotCoolsAHotReactor()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            AddBot(run, Engineer);
            Assert.Equal(0, ship.ReactorCoolingPumpState);
            InGame.Step(run, "the engineer bot turns the coolant pump on", () =>
            {
                ship.MyStats.ReactorTempCurrent = ship.MyStats.ReactorTempMax * 0.75f;
                return ship.ReactorCoolingPumpState != 0;
            }, 60 * 60);
            Assert.Empty(run.Errors);
        }
    }

    // A class already in the crew gets no second bot; a duty set to level 0 on the AI page is no longer chosen.
    [Fact]
    public void CrewBotRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLPlayer engineer = AddBot(run, Engineer);
            PLServer.Instance.photonView.RPC("ServerAddCrewBotPlayer", PhotonTargets.MasterClient, Engineer);
            run.Frames(2);
            Assert.Single(PLServer.Instance.AllPlayers, p => p.IsBot);

            InGame.Step(run, "the engineer bot mans its station", () => engineer.ActiveMainPriority != null
                && engineer.ActiveMainPriority.TypeData == (int)EAIPriorityListDisplayed.MAN_STATION, 60 * 15);
            PLTabMenu tab = OpenAIPage(run);
            ClickRow(run, tab, EAIPriorityListDisplayed.MAN_STATION);
            // The base pips toggle: the first pip on a level-1 priority sets it to 0.
            ClickBasePip(run, tab, 1);
            ClickBasePip(run, tab, 1);
            Assert.Equal(0, engineer.GetAIData().GetMainPriority(EAIPriorityListDisplayed.MAN_STATION).BasePriority);
            for (int i = 0; i < 20; i++)
            {
                run.Frames(60);
                Assert.NotEqual(BLCrewAILibrary.PriorityType.OPTIMIZE_STATION, engineer.MyBot.GetCurrentPriority());
                Assert.NotEqual(EAIPriorityListDisplayed.MAN_STATION, (EAIPriorityListDisplayed)engineer.ActiveMainPriority.TypeData);
            }
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void EditsBotPrioritiesAndSavesAndLoadsAIData()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLPlayer engineer = AddBot(run, Engineer);
            InGame.Step(run, "the bot's AI data loads", () => engineer.GetAIData() != null, 60 * 15);
            PLTabMenu tab = OpenAIPage(run);
            Assert.Equal("EngBot", tab.OrderAIPlayerName.text);
            // The crew's current AI state keeps the bot's name, gender and race.
            AIDataIndividual current = PLAIIO.CreateAIDataFromCurrentState().ClassData[Engineer - 1];
            Assert.Equal("EngBot", current.PlayerName);
            Assert.True(current.Gender_IsMale);
            Assert.Equal(2, current.RaceID);
            // The first page lists the bot's main and class priorities.
            Assert.Contains(RowNames(tab), name => name == RowName(EAIPriorityListDisplayed.MAN_TURRET));
            ClickRow(run, tab, EAIPriorityListDisplayed.MAN_STATION);
            ClickBasePip(run, tab, 5);
            Assert.Equal(5, ManStation(PLGlobal.Instance.LoadedAIData).BasePriority);

            // Save: the save page's button opens the dialog; the name is typed and saved under Saves/AI.
            tab.SetAIPage(3);
            run.Frames(40);
            tab.SaveAIFile();
            run.Frames(3);
            PLUIDynamicBasicMenu.Instance.Visuals.GetComponentInChildren<InputField>().text = "My Bots";
            run.Frames(1);
            InGame.ClickDBM(run, "SAVE");
            string file = run.PathOf("Saves/AI/My_Bots.aidata");
            Assert.True(File.Exists(file));
            Assert.Equal(5, ManStation(PLAIIO.ReadFromAIFile(file)).BasePriority);

            // Reset to the defaults, then load the file back from its row in the list.
            run.Frames(40);
            tab.ResetAIPriorities();
            ClickDialog(run, "Confirm");
            Assert.Equal(3, ManStation(PLGlobal.Instance.LoadedAIData).BasePriority);
            run.Frames(40);
            Transform row = tab.AIDataSaveLoadRoot.Cast<Transform>().Single();
            Assert.Equal("Saves/AI/My_Bots.aidata", row.Find("FileName").GetComponent<Text>().text);
            row.GetComponent<Button>().onClick.Invoke();
            ClickDialog(run, "Confirm");
            Assert.Equal(5, ManStation(PLGlobal.Instance.LoadedAIData).BasePriority);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "ClearAllAIData");

            // The captain's AI data is kept in stored.aidata (at most 30 s apart).
            Assert.True(run.RunUntil(() => File.Exists(run.PathOf("stored.aidata")), 60 * 35), "stored.aidata not written");
            Assert.Equal(5, ManStation(PLAIIO.ReadFromAIFile(run.PathOf("stored.aidata"))).BasePriority);
            Assert.Empty(run.Errors);
        }
    }

    // A save needs a name; a priority holds at most 10 overrides.
    [Fact]
    public void AIPageRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLPlayer engineer = AddBot(run, Engineer);
            InGame.Step(run, "the bot's AI data loads", () => engineer.GetAIData() != null, 60 * 15);
            PLTabMenu tab = OpenAIPage(run);

            tab.SetAIPage(3);
            run.Frames(40);
            tab.SaveAIFile();
            run.Frames(3);
            // The name field starts as "AI"; cleared, the dialog saves nothing and stays open.
            InputField name = PLUIDynamicBasicMenu.Instance.Visuals.GetComponentInChildren<InputField>();
            Assert.Equal("AI", name.text);
            name.text = "";
            ClickDialog(run, "SAVE");
            Assert.IsType<PLSaveAIDataMenu>(PLNetworkManager.Instance.MainMenu.ActiveMenus.First());
            Assert.Empty(Directory.GetFiles(run.PathOf("Saves/AI")));
            ClickDialog(run, "Cancel");

            tab.SetAIPage(0);
            run.Frames(3);
            ClickRow(run, tab, EAIPriorityListDisplayed.MAN_STATION);
            AIPriority priority = engineer.GetAIData().GetMainPriority(EAIPriorityListDisplayed.MAN_STATION);
            while (priority.Overrides.Count < 10)
            {
                tab.ClickNewPriorityOverride();
                Assert.True(tab.NewOverrideMenu.activeSelf);
                tab.CreateNewAlertLevelPriorityOverrideFromMenu(0);
                Assert.False(tab.NewOverrideMenu.activeSelf);
            }
            tab.ClickNewPriorityOverride();
            Assert.False(tab.NewOverrideMenu.activeSelf);
            Assert.Equal("Priority has the maximum number of overrides!", tab.TimedErrorMsg);
            Assert.Equal(10, priority.Overrides.Count);
            Assert.Empty(run.Errors);
        }
    }

    // The AI page is the captain's: the pilot's tab menu stays on the crew overview.
    [Fact]
    public void OnlyTheCaptainOpensTheAIPage()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, Pilot);
            AddBot(run, Engineer);
            PLTabMenu tab = OpenAIPage(run);
            Assert.True(tab.CrewPages[0].activeSelf);
            Assert.False(tab.CrewPages[2].activeSelf);
            Assert.Empty(run.Errors);
        }
    }

    // An enemy matrix drone's projectile flies at the player ship at its speed; bursting on it, it hurts it. An
    // enemy phase drone, hit by the player ship, phases to a new place.
    [Fact]
    public void MatrixDroneFiresAndPhaseDronePhases()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            BridgeJobsTests.SpawnShip(run, ship, type: EShipType.E_MATRIX_DRONE);
            PLMissle projectile = null;
            InGame.Step(run, "the drone fires", () => (projectile = Object.FindObjectOfType<PLMissle>()) != null, 60 * 60);
            run.Frames(60 * 5);
            Vector3 velocity = projectile.GetComponent<Rigidbody>().velocity;
            Assert.True(velocity.magnitude > 200f);
            Assert.True(Vector3.Dot(velocity.normalized, (ship.Exterior.transform.position - projectile.transform.position).normalized) > 0.99f);
            float health = ship.MyStats.HullCurrent + ship.MyStats.ShieldsCurrent;
            projectile.Explode(ship, ship.Exterior.transform.position, Vector3.up);
            run.Frames(2);
            Assert.True(ship.MyStats.HullCurrent + ship.MyStats.ShieldsCurrent < health);

            // (Where and when it phases is chance: the run's random source is seeded again for a drone that phases after it is placed.)
            Engine.SeedRandom(2);
            PLShipInfoBase phaseDrone = BridgeJobsTests.SpawnShip(run, ship, type: EShipType.E_PHASE_DRONE);
            phaseDrone.TakeDamage(10f, false, EDamageType.E_ENERGY, 0.5f, -1, ship, -1);
            Vector3 start = phaseDrone.Exterior.transform.position;
            InGame.Step(run, "the phase drone phases", () => LocalCloud.Rpcs.Any(rpc => rpc.methodName == "Phase"), 60 * 30);
            Assert.True(Vector3.Distance(start, phaseDrone.Exterior.transform.position) >= 80f);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void EnemyShipsSpawnInTheSectorJumpedTo()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLSectorInfo target = JumpToNeighbourWithShips(run);

            PLPersistantShipInfo[] psis = PLServer.Instance.AllPSIs.Where(p => p.MyCurrentSector == target).ToArray();
            Assert.NotEmpty(psis);
            foreach (PLPersistantShipInfo psi in psis)
            {
                PLShipInfoBase enemy = psi.ShipInstance;
                Assert.NotNull(enemy);
                Assert.Same(enemy, PLEncounterManager.Instance.GetShipFromID(enemy.ShipID));
                Assert.Equal(psi.Type, enemy.ShipTypeID);
                Assert.Equal(psi.FactionID, enemy.FactionID);
                Assert.Equal(1, enemy.TeamID);
            }
            // Each flies with its autopilot: a drone by itself, a crewed ship once its pilot bot has taken the helm.
            InGame.Step(run, "the enemy ships' autopilots pick a priority", () => psis.All(p =>
                p.ShipInstance.MyFlightAI.CurrentPriorityType != BLPilotAI.PriorityType.TYPE_30), 60 * 15);

            // Hit by the player ship, the enemy turns hostile to it; destroyed, it explodes and counts for the crew.
            PLShipInfoBase victim = psis[0].ShipInstance;
            victim.TakeDamage(100f, false, EDamageType.E_ENERGY, 0.5f, -1, ship, -1);
            Assert.True(victim.HostileShips.Contains(ship.ShipID));
            Assert.Equal(2, victim.AlertLevel);
            // Jump skips the rest of the warp (8 s after it began); out of it, the enemy's powered sensors find the
            // player ship: it targets it, and its turrets, charged, turn to it.
            run.Frames(60 * 8 + 10);
            InGame.ClickScreen(run, ship.MyScreenBase.AllScreens.OfType<PLWarpDriveScreen>().First(), "Jump");
            InGame.Step(run, "the ship arrives", () => !ship.InWarp, 60);
            run.Frames(60 * 5);
            Assert.Same(ship, victim.TargetShip);
            Assert.All(victim.MyStats.GetComponentsOfType(ESlotType.E_COMP_TURRET).OfType<PLTurret>(), t =>
            {
                Assert.Equal(1f, t.ChargeAmount);
                Assert.True(Vector3.Dot(t.TurretInstance.FiringLoc.forward, (ship.Exterior.transform.position
                    - t.TurretInstance.FiringLoc.position).normalized) > 0.98f);
            });
            int level = PLServer.Instance.CurrentCrewLevel;
            int xp = PLServer.Instance.CurrentCrewXP;
            victim.TakeDamage(100000f, false, EDamageType.E_ENERGY, 0.5f, -1, ship, -1);
            run.Frames(2);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "ClientCreateShipExplosion");
            Assert.Equal(1, PLNetworkManager.Instance.NumEnemiesDestroyed);
            Assert.True(run.RunUntil(() => PLServer.Instance.ShipLogRight.Contains(" destroyed "), 60 * 5), "no ship log line");
            // A level-up spends the old level's number plus one.
            Assert.True(PLServer.Instance.CurrentCrewXP + (PLServer.Instance.CurrentCrewLevel - level) * (level + 1) > xp);

            // The ancient sentry waits in its own sector (warped to as the developer command does). Hit, it launches its
            // missiles at the player ship; its next EMP (every 40 s) hurts the ship within its reach and cuts its power.
            PLSectorInfo sentrySector = PLGlobal.Instance.Galaxy.AllSectorInfos.Values
                .First(s => s.VisualIndication == ESectorVisualIndication.ANCIENT_SENTRY);
            BridgeJobsTests.WarpTo(run, ship, sentrySector);
            var sentry = (PLCorruptedDroneShipInfo)PLServer.Instance.AllPSIs.First(p => p.MyCurrentSector == sentrySector).ShipInstance;
            sentry.TakeDamage(100f, false, EDamageType.E_ENERGY, 0.5f, -1, ship, -1);
            run.Frames(2);
            PLAncientMissle[] missiles = Object.FindObjectsOfType<PLAncientMissle>();
            Assert.NotEmpty(missiles);
            Assert.All(missiles, m => Assert.Equal(ship.ShipID, m.TargetShipID));
            ship.Exterior.transform.position = sentry.Exterior.transform.position + Vector3.right * 250f;
            float health = ship.MyStats.HullCurrent + ship.MyStats.ShieldsCurrent;
            InGame.Step(run, "the EMP", () => LocalCloud.Rpcs.Count(rpc => rpc.methodName == "EMPBlast") == 2, 60 * 41);
            Assert.True(ship.MyStats.HullCurrent + ship.MyStats.ShieldsCurrent < health - 300f);
            Assert.False(ship.StartupSwitchBoard.GetStatus(0));
            // Meanwhile each of its 20 laser turrets has fired, from its mount on the sentry's hull.
            Assert.Equal(20, LocalCloud.Rpcs.Where(rpc => rpc.methodName == "TurretFire" && (int)rpc.parameters[0] == sentry.ShipID)
                .Select(rpc => (int)rpc.parameters[1]).Distinct().Count());
            Assert.All(sentry.MyStats.GetComponentsOfType(ESlotType.E_COMP_TURRET).OfType<PLTurret>(), t =>
                Assert.True(Vector3.Distance(t.TurretInstance.FiringLoc.position, sentry.Exterior.transform.position) < 1f));
            Assert.Empty(run.Errors);
        }
    }

    // A hurt crew bot of an enemy ship built with an interior (the Alchemist) makes for its own ship's atrium.
    [Fact]
    public void HurtEnemyCrewBotMakesForItsAtrium()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            var alchemist = (PLShipInfo)BridgeJobsTests.SpawnShip(run, PLEncounterManager.Instance.PlayerShip, type: EShipType.E_ALCHEMIST);
            PLPlayer crew = null;
            InGame.Step(run, "the Alchemist's crew is aboard", () => (crew = PLServer.Instance.AllPlayers.FirstOrDefault(p => p != null
                && p.IsBot && p.StartingShip == alchemist && p.GetPawn() != null)) != null, 60 * 10);
            crew.GetPawn().Health = 10f;
            run.Frames(60 * 2);
            Assert.Equal(alchemist.MyAtrium.transform.position, crew.MyBot.AI_TargetPos);
            Assert.Empty(run.Errors);
        }
    }

    // Repel Invaders set first on the AI page, the weapons bot teleported down beside the captain on a planet stays
    // there; a ground turret (spawned as an encounter's marker with AllPlayers targeting spawns it) aims at the captain,
    // and the bot aims at the turret itself, as it has no collision sphere.
    [Fact]
    public void CrewBotAimsAtAGroundTurret()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLPlayer player = InGame.LocalPlayer();
            PLPlayer bot = AddBot(run, Weapons);
            AwayTeamJobsTests.WarpToPlanet(run);
            SetFirst(run, EAIPriorityListDisplayed.REPEL_INVADERS);
            AwayTeamJobsTests.SelectTeleportTarget(run, "Landing Site");
            InGame.Step(run, "the captain is on the planet", () => player.OnPlanet, 120);
            Transform marker = ((PLGamePlanet)PLNetworkManager.Instance.CurrentGame).PlanetRoot.transform.Find("SpiderSpawn");
            PhotonNetwork.Destroy(Object.FindObjectOfType<PLSpider>().gameObject);
            InGame.MovePawn(player.GetPawn(), marker.position + Vector3.forward * 4f);
            TeleportBot(run, bot, player.SubHubID, marker.position + new Vector3(3f, 0f, 4f));
            GameObject spawned = PhotonNetwork.Instantiate("NetworkPrefabs/GroundTurret", marker.position, marker.rotation, 0, null);
            spawned.transform.parent = marker.parent;
            PLPersistantEncounterInstance.SetupTarget(spawned, marker);
            PLGroundTurret turret = spawned.GetComponent<PLGroundTurret>();
            turret.MyTargetingComponent = spawned.AddComponent<PLGroundTurretTargeting_AllPlayers>();
            var controller = (PLBotController)bot.GetPawn().MyController;
            InGame.Step(run, "the bot aims at the turret", () => controller.AI_Item_Target == turret.transform, 60 * 10);
            Assert.Empty(run.Errors);
        }
    }

    // Repel Invaders set first on the AI page, the weapons bot teleported aboard a crewless enemy hull finds no one to
    // fight there, and aims at the nearest of the hull's systems instead.
    [Fact]
    public void CrewBotAboardAnEmptyEnemyShipAimsAtItsSystems()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            var hull = (PLShipInfo)BridgeJobsTests.SpawnShip(run, PLEncounterManager.Instance.PlayerShip, true);
            PLPlayer bot = AddBot(run, Weapons);
            SetFirst(run, EAIPriorityListDisplayed.REPEL_INVADERS);
            TeleportBot(run, bot, hull.MyTLI.SubHubID, hull.MyTLI.AllTTIs[0].transform.position);
            var controller = (PLBotController)bot.GetPawn().MyController;
            InGame.Step(run, "the bot aims at a system", () => hull.RepairableSystemInstances.Any(s => s != null && controller.AI_Item_Target == s.transform), 60 * 5);
            Assert.Empty(run.Errors);
        }
    }

    // By a planet (its ground has a navigation graph of its own) a crewless enemy hull has none for a bot to walk. Told
    // on the AI page to board enemy ships and capture their screens, the weapons bot teleported aboard (off the pad, at
    // the screen farthest from it) goes about it without a fault.
    [Fact]
    public void CrewBotCapturesScreensAboardAShipWithoutGraph()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLPlayer bot = AddBot(run, Weapons);
            AwayTeamJobsTests.WarpToPlanet(run);
            var hull = (PLShipInfo)BridgeJobsTests.SpawnShip(run, PLEncounterManager.Instance.PlayerShip, true);
            SetFirst(run, EAIPriorityListDisplayed.BOARD_ENEMY_SHIP);
            SetFirst(run, EAIPriorityListDisplayed.CAPTURE_SCREENS);
            bot.photonView.RPC("NetworkTeleportToSubHub", PhotonTargets.All, hull.MyTLI.SubHubID, 0);
            run.Frames(1);
            Vector3 pad = hull.MyTLI.AllTTIs[0].transform.position;
            InGame.MovePawn(bot.GetPawn(), hull.MyScreenBase.AllScreens.OrderByDescending(s => Vector3.Distance(s.transform.position, pad))
                .First().transform.position);
            run.Frames(60 * 5);
            Assert.Empty(run.Errors);
        }
    }

    // An abandoned ship lies crewless; hit by the player ship, it stays at alert 0 and fights not.
    [Fact]
    public void AbandonedShipStaysAtAlertZero()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLShipInfoBase wreck = BridgeJobsTests.SpawnShip(run, ship, type: EShipType.E_ABANDONED_SHIP_DESTROYER);
            wreck.TakeDamage(100f, false, EDamageType.E_ENERGY, 0.5f, -1, ship, -1);
            run.Frames(60 * 10);
            Assert.Equal(0, wreck.AlertLevel);
            Assert.DoesNotContain(PLServer.Instance.AllPlayers, p => p != null && p.StartingShip == wreck);
            Assert.Empty(run.Errors);
        }
    }

    // An enemy infected carrier's spore turns to the player ship, its shields down (the startup board's shields
    // lever), and its contact handler explodes it there: it sticks to the hull and eats at it. The stand-in's rays find
    // no ceiling for the spore to hatch from, so the crawler hatches as the spore hatches it once its ray finds one,
    // over the captain: it drops and bites.
    [Fact]
    public void InfectedCarrierSporeSticksAndHatchesCrawlers()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLServer.Instance.photonView.RPC("SetStartupSwitchStatus", PhotonTargets.All, ship.ShipID, 2, false);
            BridgeJobsTests.SpawnShip(run, ship, type: EShipType.E_INFECTED_CARRIER);
            PLInfectedSporeProj spore = null;
            InGame.Step(run, "the carrier fires a spore", () => (spore = Object.FindObjectOfType<PLInfectedSporeProj>()) != null, 60 * 60);
            run.Frames(60);
            Assert.True(Vector3.Dot(spore.transform.forward, (ship.Exterior.transform.position - spore.transform.position).normalized) > 0.9f);
            Assert.False(ship.ShieldIsActive);
            float hull = ship.MyStats.HullCurrent;
            spore.Explode(ship, ship.Exterior.transform.position, Vector3.up);
            run.Frames(2);
            Assert.Same(ship.Exterior.transform, spore.transform.parent);
            Assert.True(ship.MyStats.HullCurrent < hull);

            PLPawn captain = PLNetworkManager.Instance.MyLocalPawn;
            PLInfectedSpider crawler = PhotonNetwork.Instantiate("NetworkPrefabs/Infected_Spider_01", captain.transform.position
                + Vector3.up * 4f, Quaternion.identity, 0, null).GetComponent<PLInfectedSpider>();
            crawler.MyCurrentTLI = ship.MyTLI;
            float health = captain.Health;
            run.Frames(60 * 7);
            Assert.True(crawler.MyCharacterController.isGrounded);
            Assert.True(captain.Health < health);
            Assert.Empty(run.Errors);
        }
    }

    // The sectors of an internal build's galaxy (plain sectors made them, as its warp commands find them). At a
    // contraband station its investigator comes aboard at the teleporter, searches and leaves; in the infected
    // flagship's sector fighters launch at its spawners and fly to its target, and one hit by the player ship targets
    // it; on the desert hub the worm comes up under the surface, hidden while it hunts no one.
    [Fact]
    public void EncounterSectorsSendTheirInvestigatorFightersAndWorm()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLSectorInfo station = BridgeJobsTests.QuietNeighbour(PLServer.GetCurrentSector());
            station.VisualIndication = ESectorVisualIndication.CONTRABAND_STATION;
            BridgeJobsTests.WarpTo(run, ship, station);
            PLCUInvestigatorDrone investigator = null;
            InGame.Step(run, "the investigator comes aboard", () => (investigator = Object.FindObjectOfType<PLCUInvestigatorDrone>()) != null, 60 * 10);
            Assert.Same(ship.MyTLI, investigator.MyCurrentTLI);
            InGame.Step(run, "its search ends", () => Object.FindObjectOfType<PLCUInvestigatorDrone>() == null, 60 * 130);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "AddCrewWarning" && (string)rpc.parameters[0] == "Search Complete!");

            PLSectorInfo flagship = BridgeJobsTests.QuietNeighbour(station);
            flagship.VisualIndication = ESectorVisualIndication.WD_INFECTEDFLAGSHIP;
            BridgeJobsTests.WarpTo(run, ship, flagship);
            PLInfectedFighterInfo fighter = null;
            InGame.Step(run, "a fighter launches", () => (fighter = Object.FindObjectOfType<PLInfectedFighterInfo>()) != null, 60 * 120);
            run.Frames(60);
            Assert.Equal("InfectedFighterTarget", fighter.MyFlightAI.TargetObjectToFlyTo.name);
            Assert.Equal(BLPilotAI.PriorityType.GoToTargetObject, fighter.MyFlightAI.CurrentPriorityType);
            ship.Exterior.transform.position = fighter.Exterior.transform.position + Vector3.forward * 100f;
            fighter.TakeDamage(10f, false, EDamageType.E_ENERGY, 0.5f, -1, ship, -1);
            InGame.Step(run, "the fighter targets the player ship", () => fighter.TargetShip == ship, 60 * 5);

            PLSectorInfo hub = PLGlobal.Instance.Galaxy.AllSectorInfos.Values.First(s => s.VisualIndication == ESectorVisualIndication.DESERT_HUB);
            BridgeJobsTests.WarpTo(run, ship, hub);
            PLPerimieterWorm worm = null;
            InGame.Step(run, "the worm comes up", () => (worm = Object.FindObjectOfType<PLPerimieterWorm>()) != null, 60 * 5);
            Assert.Same(((PLGamePlanet)PLNetworkManager.Instance.CurrentGame).PlanetRoot.transform, worm.transform.parent);
            Assert.NotNull(worm.MySpawner);
            Assert.False(worm.MyRenderer.enabled);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void GalaxySimulationRuns()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLGalaxy galaxy = PLGlobal.Instance.Galaxy;
            PLSectorInfo hub = PLServer.GetCurrentSector();
            // The sectors within the ship's warp range are the hub's neighbours.
            float range = ship.MyStats.WarpRange;
            Assert.Equal(galaxy.AllSectorInfos.Values.Where(s => s != hub && (s.Position - hub.Position).sqrMagnitude < range * range).OrderBy(s => s.ID),
                hub.Neighbors.OrderBy(s => s.ID));
            // The factions' strengths are the server's: the clerk's parcel job, taken and done (the requests his lines
            // send), adds its faction modifier to the Colonial Union's.
            PLServer.Instance.photonView.RPC("AttemptStartMissionOfTypeID", PhotonTargets.MasterClient, 1, true);
            run.Frames(2);
            PLServer.Instance.photonView.RPC("AttemptCompleteObjective", PhotonTargets.MasterClient, "check_in");
            run.Frames(2);
            PLServer.Instance.photonView.RPC("AttemptEndMissionOfTypeID", PhotonTargets.MasterClient, 1);
            run.Frames(60 * 6);
            Assert.Equal(100f, PLServer.Instance.FactionStrengthLevels[0]);
            Assert.All(galaxy.AllFactions, f => Assert.Equal(PLServer.Instance.FactionStrengthLevels[f.FactionID], f.FactionStrength));

            // Each jump raises the chaos and the biscuit rivals sell on.
            int sold = Rivals().Sum(r => r.BiscuitsSold);
            Assert.Equal(0f, PLServer.Instance.ChaosLevel);
            JumpToNeighbourWithShips(run);
            Assert.Equal(0.05f, PLServer.Instance.ChaosLevel, 3);
            Assert.True(Rivals().Sum(r => r.BiscuitsSold) > sold);
            Assert.Empty(run.Errors);
        }
    }

    static PLPersistantShipInfo_FBRival[] Rivals()
    {
        return PLServer.Instance.AllPSIs.OfType<PLPersistantShipInfo_FBRival>().ToArray();
    }

    // The crew page's "Add ...Bot" button sends this to the host; the bot joins with its pawn on the ship.
    static PLPlayer AddBot(GameRun run, int classID)
    {
        PLServer.Instance.photonView.RPC("ServerAddCrewBotPlayer", PhotonTargets.MasterClient, classID);
        run.Frames(2);
        PLPlayer bot = PLServer.Instance.AllPlayers.Single(p => p.IsBot && p.GetClassID() == classID);
        Assert.NotNull(bot.MyBot);
        Assert.Same(PLEncounterManager.Instance.PlayerShip, bot.GetPawn().CurrentShip);
        return bot;
    }

    // A dialog's button, once the dialog shows its own buttons (the dialog panel rebuilds them on its second frame).
    static void ClickDialog(GameRun run, string label)
    {
        run.Frames(3);
        InGame.ClickDBM(run, label);
    }

    // The tab menu (Tab), its crew tab's AI page.
    static PLTabMenu OpenAIPage(GameRun run)
    {
        PLTabMenu tab = PLTabMenu.Instance;
        Engine.SetKey(KeyCode.Tab, true);
        run.Frames(1);
        Engine.SetKey(KeyCode.Tab, false);
        run.Frames(1);
        tab.SetCrewPage(2);
        run.Frames(3);
        return tab;
    }

    // The AI page's priority row, its base importance set to the top pip; the tab menu closed again.
    static void SetFirst(GameRun run, EAIPriorityListDisplayed type)
    {
        PLTabMenu tab = OpenAIPage(run);
        ClickRow(run, tab, type);
        ClickBasePip(run, tab, 5);
        Engine.SetKey(KeyCode.Tab, true);
        run.Frames(1);
        Engine.SetKey(KeyCode.Tab, false);
        run.Frames(1);
    }

    // The bot is teleported (as the teleport screen sends it) once it heads for no other place (else it walks back
    // through the teleporter it lands on), then moved to the point.
    static void TeleportBot(GameRun run, PLPlayer bot, int subHubID, Vector3 point)
    {
        InGame.Step(run, "the bot heads for no other place", () => bot.MyBot.AI_TargetTLI == null, 60 * 5);
        bot.photonView.RPC("NetworkTeleportToSubHub", PhotonTargets.All, subHubID, 0);
        run.Frames(1);
        InGame.MovePawn(bot.GetPawn(), point);
    }

    static string[] RowNames(PLTabMenu tab)
    {
        return tab.OrderGrid.GetComponentsInChildren<Button>().Select(b => b.GetComponentInChildren<Text>().text).ToArray();
    }

    static string RowName(EAIPriorityListDisplayed type)
    {
        return (string)typeof(PLTabMenu).GetMethod("GetTextFromOrderType", System.Reflection.BindingFlags.Instance
            | System.Reflection.BindingFlags.NonPublic).Invoke(PLTabMenu.Instance, new object[] { type });
    }

    static void ClickRow(GameRun run, PLTabMenu tab, EAIPriorityListDisplayed type)
    {
        tab.OrderGrid.GetComponentsInChildren<Button>().First(b => b.GetComponentInChildren<Text>().text == RowName(type)).onClick.Invoke();
        run.Frames(3);
    }

    // One of the five base-importance pips beside the selected priority.
    static void ClickBasePip(GameRun run, PLTabMenu tab, int level)
    {
        tab.PriorityOverrideGrid.Find("BaseOverrideRoot").GetComponentsInChildren<Button>()[level - 1].onClick.Invoke();
        run.Frames(3);
    }

    static AIPriority ManStation(AIData data)
    {
        return data.ClassData[Engineer - 1].GetMainPriority(EAIPriorityListDisplayed.MAN_STATION);
    }

    // The captain turns the ship towards a neighbour where ships wait (drones first), charges the warp drive and
    // jumps (the warp screen's Jump); returns once the sector has loaded.
    static PLSectorInfo JumpToNeighbourWithShips(GameRun run)
    {
        PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
        PLSectorInfo hub = PLServer.GetCurrentSector();
        PLSectorInfo target = hub.Neighbors.Where(n => PLServer.Instance.AllPSIs.Any(p => p.MyCurrentSector == n))
            .OrderByDescending(n => PLServer.Instance.AllPSIs.Count(p => p.MyCurrentSector == n && p.Type == EShipType.E_WDDRONE1)).First();
        Vector3 offset = target.Position - hub.Position;
        ship.Exterior.transform.rotation = Quaternion.LookRotation(new Vector3(offset.x, -offset.z, offset.y));
        run.Frames(30);
        Assert.Equal(target.ID, ship.WarpTargetID);
        PLWarpDriveScreen screen = ship.MyScreenBase.AllScreens.OfType<PLWarpDriveScreen>().First();
        InGame.ClickScreen(run, screen, "Jump");
        InGame.Step(run, "the warp drive charges", () => ship.WarpChargeStage == EWarpChargeStage.E_WCS_READY, 60 * 60);
        InGame.ClickScreen(run, screen, "Jump");
        InGame.Step(run, "the new sector loads", () => InGame.LocalPlayer().LoadedHubID == target.ID, 60 * 10);
        return target;
    }
}
