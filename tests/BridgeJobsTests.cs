using System.Linq;
using PhotonStandIn;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// The bridge jobs from the program's start, the way the crew does them on the player ship: the startup checklist
// (levers and the startup screen), the captain's chair, the helm and flight keys, aiming at a sector,
// charging the warp drive and jumping to it, the blind jump; then the rules they rest on.
// Station screens are clicked through their own DoInput: the test sets where the pawn looks on the screen (what the
// look-at ray sets) and presses the mouse button. A lever pull is the RPC the lever sends when its collider is
// clicked (the stand-ins cast no rays).
public class BridgeJobsTests
{
    // After a power-down the crew runs the checklist: ship power lever, boot the OS, warp-core lever, prime the
    // warp core, shields lever; the startup screen's step goes from 0 to 5.
    [Fact]
    public void RunsTheStartupChecklist()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 1);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLStartupScreen screen = Screen<PLStartupScreen>(ship);
            InGame.Step(run, "the new ship is running", () => ship.StartupStepIndex == 5, 60);

            PullLever(run, ship, 0);
            Assert.Equal(0, ship.StartupStepIndex);
            Assert.False(ship.ShipOSIsBooted);
            Assert.Equal(0f, ship.MyStats.ReactorTotalOutput);

            PullLever(run, ship, 0);
            Assert.Equal(1, ship.StartupStepIndex);
            InGame.ClickScreen(run, screen, "BootShipOS_Btn");
            InGame.Step(run, "the OS boots", () => ship.StartupStepIndex == 2, 60);
            Assert.True(ship.ShipOSIsBooted);
            PullLever(run, ship, 1);
            Assert.Equal(3, ship.StartupStepIndex);
            InGame.ClickScreen(run, screen, "PrimeWarpCore_Btn");
            InGame.Step(run, "the warp core is primed", () => ship.StartupStepIndex == 4, 60);
            Assert.True(ship.WarpDriveIsPrimed);
            PullLever(run, ship, 2);
            Assert.Equal(5, ship.StartupStepIndex);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "SetLastStartBootTime");
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "SetLastStartWarpPrimeTime");
            Assert.True(ship.MyStats.ReactorTotalOutput > 0f);
            Assert.Empty(run.Errors);
        }
    }

    // The OS boots only with ship power on, the warp core primes only with its lever down; the later levers spring back
    // until their step is done; cutting ship power rolls the whole checklist back.
    [Fact]
    public void StartupChecklistRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 1);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLStartupScreen screen = Screen<PLStartupScreen>(ship);
            InGame.Step(run, "the new ship is running", () => ship.StartupStepIndex == 5, 60);
            PullLever(run, ship, 0);
            InGame.Step(run, "the warp core lever springs back", () => !ship.WarpDriveIsPrimed, 60);
            Assert.False(ship.StartupSwitchBoard.GetStatus(1));
            Assert.False(ship.StartupSwitchBoard.GetStatus(2));

            LocalCloud.ClearRecord();
            InGame.ClickScreen(run, screen, "BootShipOS_Btn");
            Assert.DoesNotContain(LocalCloud.Rpcs, rpc => rpc.methodName == "SetLastStartBootTime");
            Assert.False(ship.IsShipOSBootingUp);

            PullLever(run, ship, 0);
            PullLever(run, ship, 1);
            Assert.False(ship.StartupSwitchBoard.GetStatus(1));
            InGame.ClickScreen(run, screen, "PrimeWarpCore_Btn");
            Assert.DoesNotContain(LocalCloud.Rpcs, rpc => rpc.methodName == "SetLastStartWarpPrimeTime");
            Assert.Equal(1, ship.StartupStepIndex);
            Assert.Empty(run.Errors);
        }
    }

    // The captain sets the alert level on the captain's screen (red, yellow, green, abandon ship) and from the
    // order menu's alert buttons; then boards a crewless W.D. cruiser through its teleporter, takes its 14 screens and
    // claims it on its captain's screen: it becomes the player ship, the old one a crewless ship of the sector.
    [Fact]
    public void SetsTheAlertLevel()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLCaptainScreen screen = Screen<PLCaptainScreen>(ship);
            InGame.ClickScreen(run, screen, "RedAlertBtn");
            Assert.Equal(2, ship.AlertLevel);
            InGame.ClickScreen(run, screen, "YellowAlertBtn");
            Assert.Equal(1, ship.AlertLevel);
            InGame.ClickScreen(run, screen, "GreenAlertBtn");
            Assert.Equal(0, ship.AlertLevel);
            InGame.ClickScreen(run, screen, "AbandonShipBtn");
            Assert.Equal(3, ship.AlertLevel);

            Engine.SetKey(KeyCode.O, true);
            run.Frames(2);
            Assert.True(PLTabMenu.Instance.OrderDisplayRoot.gameObject.activeSelf);
            PLTabMenu.Instance.CaptainAlertGridButtons[2].onClick.Invoke();
            run.Frames(2);
            Engine.SetKey(KeyCode.O, false);
            run.Frames(2);
            Assert.Equal(2, ship.AlertLevel);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "MasterClientShipSetAlertLevel");

            var hull = (PLShipInfo)SpawnShip(run, ship, true);
            BoardThroughTeleporter(run, ship, hull);
            PLPawn pawn = InGame.LocalPlayer().GetPawn();
            Assert.Same(hull.MyTLI, InGame.LocalPlayer().MyCurrentTLI);
            // The enemy's screens are not the crew's, but for the teleport screen (always taken).
            Assert.Equal(1, hull.MyScreenBase.AllScreens.Count(s => s.PlayerControlAlpha >= 0.9f));
            // Standing between the screens of classes 0-2, then 2-4 (each within 4 units).
            StandUntil(run, hull, 1, () => hull.MyScreenBase.AllScreens.Count(s => s.PlayerControlAlpha >= 0.9f) >= 8);
            StandUntil(run, hull, 3, () => hull.MyScreenBase.AllScreens.All(s => s.PlayerControlAlpha >= 0.9f));
            Assert.Equal(14, hull.MyScreenBase.AllScreens.Count);
            InGame.MovePawn(pawn, Screen<PLCaptainScreen>(hull).transform.position);
            InGame.ClickScreen(run, Screen<PLCaptainScreen>(hull), "ClaimShipBtn");
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "ClaimShip");
            Assert.Same(hull, PLEncounterManager.Instance.PlayerShip);
            Assert.Equal(0, hull.TeamID);
            Assert.Equal(-1, ship.TeamID);
            Assert.True(ship.PersistantShipInfo.EnsureNoCrew);
            Assert.Empty(run.Errors);
        }
    }

    // The captain gives an order from the order menu, writes a custom order on the crew page, and picks the
    // ship's target with the crew page's target arrows (a ship in the sector, then back to automatic targeting).
    [Fact]
    public void GivesOrdersAndPicksTargets()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLTabMenu tab = PLTabMenu.Instance;
            Engine.SetKey(KeyCode.O, true);
            run.Frames(2);
            tab.CaptainOrderGridButtons[3].onClick.Invoke();
            run.Frames(2);
            Engine.SetKey(KeyCode.O, false);
            run.Frames(2);
            Assert.Equal(3, PLServer.Instance.CaptainsOrdersID);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "CaptainSetOrderID");
            Assert.Equal("Man Stations", tab.CaptainOrderGridLabels[3].text);

            PressKey(run, KeyCode.Tab);
            tab.SetCrewPage(4);
            tab.CustomCaptainOrderInputFields[0].text = "Hold the airlock";
            run.Frames(2);
            PressKey(run, KeyCode.Tab);
            Assert.Equal("Hold the airlock", PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("CCU0"));
            Assert.Equal("Hold the airlock", PLServer.CustomCaptainsOrderText(0));
            Assert.Equal("Hold the airlock (C1)", PLAIPriorityOverride.GetName(EPriorityOverrideType.E_CAPTAINS_ORDER, 8));

            PLShipInfoBase enemy = SpawnShip(run, ship);
            InGame.Step(run, "the sensors tag the ship", () => enemy.TagID != -1, 120);
            tab.OnClickTargetShipRight();
            run.Frames(2);
            Assert.Equal(enemy.ShipID, ship.CaptainTargetedShipID);
            Assert.Same(enemy, ship.TargetShip);
            Assert.False(ship.AutoTarget);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "Captain_SetTargetShip");
            tab.OnClickTargetShipLeft();
            run.Frames(2);
            Assert.True(ship.AutoTarget);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "Captain_SetAutoMode");
            Assert.Empty(run.Errors);
        }
    }

    // Orders, alert buttons and target arrows are the captain's: another crew member's clicks change nothing and
    // send nothing. The claim button of the player ship's captain screen is hidden (a player ship is never claimed).
    [Fact]
    public void CaptainOnlyRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 1);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLTabMenu tab = PLTabMenu.Instance;
            SpawnShip(run, ship);
            run.Frames(60);
            LocalCloud.ClearRecord();
            Engine.SetKey(KeyCode.O, true);
            run.Frames(2);
            tab.CaptainOrderGridButtons[3].onClick.Invoke();
            tab.CaptainAlertGridButtons[2].onClick.Invoke();
            run.Frames(2);
            Engine.SetKey(KeyCode.O, false);
            tab.OnClickTargetShipRight();
            run.Frames(2);
            Assert.Equal(0, PLServer.Instance.CaptainsOrdersID);
            Assert.Equal(0, ship.AlertLevel);
            Assert.Equal(-1, ship.CaptainTargetedShipID);
            Assert.DoesNotContain(LocalCloud.Rpcs, rpc => rpc.methodName == "CaptainSetOrderID"
                || rpc.methodName == "MasterClientShipSetAlertLevel" || rpc.methodName == "Captain_SetTargetShip");

            InGame.MovePawn(InGame.LocalPlayer().GetPawn(), Screen<PLCaptainScreen>(ship).transform.position);
            run.Frames(2);
            InGame.ClickScreen(run, Screen<PLCaptainScreen>(ship), "ClaimShipBtn");
            Assert.DoesNotContain(LocalCloud.Rpcs, rpc => rpc.methodName == "ClaimShip");
            Assert.Empty(run.Errors);
        }
    }

    // The captain walks to the chair and sits (the pawn is held on the seat, the piloting HUD comes on), then
    // gets up.
    [Fact]
    public void SitsInTheCaptainsChair()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLPlayer player = InGame.LocalPlayer();
            PLCaptainsChairInstance chair = ship.MyStats.GetShipComponent<PLCaptainsChair>(ESlotType.E_COMP_CAPTAINS_CHAIR).MyInstance;
            InGame.MovePawn(player.GetPawn(), chair.transform.position + new Vector3(0f, 0f, -1f));
            run.Frames(2);

            PressKey(run, KeyCode.E);
            Assert.Equal(player.GetPlayerID(), ship.CaptainsChairPlayerID);
            Assert.True(player.IsSittingInCaptainsChair());
            Assert.True(ship.PilotingHUD.enabled);
            Assert.Equal(chair.MalePawnPivot.position, player.GetPawn().transform.position);

            PressKey(run, KeyCode.E);
            Assert.Equal(-1, ship.CaptainsChairPlayerID);
            Assert.False(ship.PilotingHUD.enabled);
            Assert.Empty(run.Errors);
        }
    }

    // The pilot takes the helm (the pilot camera, the ship's flight control on), gives full throttle (a force
    // along the ship's nose), turns (a torque about its up axis), and leaves the helm.
    [Fact]
    public void FliesTheShip()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 1);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLShipControl control = ship.MyShipControl;
            TakeHelm(run, ship);
            Assert.Equal(InGame.LocalPlayer().GetPlayerID(), ship.GetCurrentShipControllerPlayerID());
            Assert.Equal("Pilot", PLCameraSystem.Instance.GetModeString());
            Assert.True(control.ControlEnabled);

            Vector3 force = ship.ExteriorRigidbody.GetAccumulatedForce();
            Engine.SetKey(KeyCode.W, true);
            run.Frames(60);
            Engine.SetKey(KeyCode.W, false);
            Assert.Equal(1f, control.Throttle);
            Vector3 thrust = ship.ExteriorRigidbody.GetAccumulatedForce() - force;
            Assert.True(thrust.magnitude > 0f);
            Assert.True(Vector3.Dot(thrust.normalized, ship.Exterior.transform.forward) > 0.999f);

            Vector3 torque = ship.ExteriorRigidbody.GetAccumulatedTorque();
            Engine.SetKey(KeyCode.D, true);
            run.Frames(60);
            Engine.SetKey(KeyCode.D, false);
            Assert.True(Vector3.Dot(ship.ExteriorRigidbody.GetAccumulatedTorque() - torque, ship.Exterior.transform.up) > 0f);

            PressKey(run, KeyCode.E);
            Assert.Equal(-1, ship.GetCurrentShipControllerPlayerID());
            Assert.Equal("LocalPawn", PLCameraSystem.Instance.GetModeString());
            Assert.False(control.ControlEnabled);
            Assert.Empty(run.Errors);
        }
    }

    // The helm answers only within reach; the piloting screen's precise mode ramps the throttle instead of snapping
    // it, and the screens take no clicks while the pilot flies; without reverse thrust, backing off pushes the ship
    // back with the maneuver thrusters at zero throttle; cutting ship power throws the pilot off the helm.
    [Fact]
    public void FlightRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 1, EShipType.E_ROLAND);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLShipControl control = ship.MyShipControl;
            PLUIPilotingScreen screen = Screen<PLUIPilotingScreen>(ship);
            InGame.MovePawn(InGame.LocalPlayer().GetPawn(), ship.PilotingSystem.ActivationPoint.position + new Vector3(0f, 0f, -3f));
            run.Frames(2);
            PressKey(run, KeyCode.E);
            Assert.Equal(-1, ship.GetCurrentShipControllerPlayerID());

            InGame.ClickScreen(run, screen, "PreciseThrust");
            Assert.Equal(1, ship.FlightThrustMode);
            TakeHelm(run, ship);
            Engine.SetKey(KeyCode.W, true);
            run.Frames(30);
            Engine.SetKey(KeyCode.W, false);
            Assert.InRange(control.Throttle, 0.3f, 0.7f);
            InGame.ClickScreen(run, screen, "BinaryThrust");
            Assert.Equal(1, ship.FlightThrustMode);
            PressKey(run, KeyCode.Z);
            Assert.Equal(0, ship.FlightThrustMode);

            Assert.False(ship.ReverseThrustEnabled);
            Engine.SetKey(KeyCode.S, true);
            run.Frames(30);
            Assert.Equal(0f, control.Throttle);
            Assert.Equal(1f, control.ManeuverThrottle);
            Assert.True(Vector3.Dot(control.InputManueverTranslation, ship.Exterior.transform.forward) < 0f);
            Engine.SetKey(KeyCode.S, false);

            PullLever(run, ship, 0);
            Assert.Equal(-1, ship.GetCurrentShipControllerPlayerID());
            Assert.False(control.ControlEnabled);
            Assert.Empty(run.Errors);
        }
    }

    // The ship's nose picks the warp target: a neighbour sector straight ahead becomes the target, a few degrees
    // off it does not; the sectors in warp range are discovered.
    [Fact]
    public void AimsAtAWarpTarget()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLSectorInfo hub = PLServer.GetCurrentSector();
            PLSectorInfo target = hub.Neighbors[0];
            Aim(ship, hub, target);
            run.Frames(30);
            Assert.Equal(target.ID, ship.WarpTargetID);
            Assert.True(target.Discovered);

            ship.Exterior.transform.rotation *= Quaternion.Euler(0f, 6f, 0f);
            run.Frames(30);
            Assert.NotEqual(target.ID, ship.WarpTargetID);
            Assert.All(PLGlobal.Instance.Galaxy.AllSectorInfos.Values.Where(s =>
                (new Vector2(s.Position.x, s.Position.y) - new Vector2(hub.Position.x, hub.Position.y)).magnitude < ship.MyStats.WarpRange),
                s => Assert.True(s.Discovered));
            Assert.Empty(run.Errors);
        }
    }

    // Aimed at a neighbour, the warp drive charges (Jump), jumps (Jump once ready) and, once the jump has run
    // long enough, skips the rest of it (Jump): the ship arrives in the new sector, its scene loaded, one fuel capsule
    // spent, the jump counted; the new sector, unvisited, gives the crew one XP (the starting sector gave none).
    [Fact]
    public void ChargesTheWarpDriveAndJumps()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLWarpDriveScreen screen = Screen<PLWarpDriveScreen>(ship);
            PLSectorInfo hub = PLServer.GetCurrentSector();
            PLSectorInfo target = QuietNeighbour(hub);
            int fuel = ship.NumberOfFuelCapsules;
            int jumps = PLGameProgressManager.Instance.JumpsCompleted;
            Aim(ship, hub, target);
            run.Frames(30);
            Assert.True(hub.Visited);
            Assert.Equal(0, PLServer.Instance.CurrentCrewXP);

            InGame.ClickScreen(run, screen, "Jump");
            InGame.Step(run, "the charge starts", () => ship.WarpChargeStage == EWarpChargeStage.E_WCS_PREPPING, 30);
            InGame.Step(run, "the warp drive charges", () => ship.WarpChargeStage == EWarpChargeStage.E_WCS_READY, 60 * 60);
            InGame.ClickScreen(run, screen, "Jump");
            InGame.Step(run, "the jump begins", () => ship.InWarp, 60);
            InGame.Step(run, "the new sector loads", () => InGame.LocalPlayer().LoadedHubID == target.ID, 60 * 10);
            // The jump can be skipped 8 s (of server time) after it began.
            run.Frames(60 * 8 + 10);
            InGame.ClickScreen(run, screen, "Jump");
            InGame.Step(run, "the ship arrives", () => !ship.InWarp, 60);

            Assert.Equal(target.ID, PLServer.Instance.GetCurrentHubID());
            Assert.Equal(target.ID, PLEncounterManager.Instance.GetCPEI().GetSectorID());
            Assert.Equal(EWarpChargeStage.E_WCS_COLD_START, ship.WarpChargeStage);
            Assert.Equal(fuel - 1, ship.NumberOfFuelCapsules);
            Assert.Equal(2, PLNetworkManager.Instance.NumJumps);
            Assert.Equal(jumps + 1, PLGameProgressManager.Instance.JumpsCompleted);
            Assert.NotNull(PLNetworkManager.Instance.CurrentGame);
            run.Frames(90);
            Assert.True(target.Visited);
            Assert.Equal(1, PLServer.Instance.CurrentCrewXP);
            Assert.Contains("+1 XP (unvisited sector)", PLServer.Instance.ShipLogRight);
            Assert.Empty(run.Errors);
        }
    }

    // The parts one ship type's own code reads, on ship types the create-game menu offers: the carrier's hidden door
    // (the RPC a click on its poster sends; the stand-ins cast no rays) tilts the poster and ramp and throws the
    // switch, then closes; the biscuit ship shows one crate a crate of supply; the destroyer's hull hides while its
    // scientist works the sensor dish.
    [Fact]
    public void ShipTypePartsWork()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0, EShipType.E_CARRIER);
            var carrier = (PLCarrierInfo)PLEncounterManager.Instance.PlayerShip;
            carrier.photonView.RPC("SetSecretDoorIsOpen", PhotonTargets.MasterClient, true);
            run.Frames(60);
            Assert.True(Quaternion.Angle(Quaternion.identity, carrier.SecretPosterRotRoot.transform.localRotation) > 10f);
            Assert.True(Quaternion.Angle(Quaternion.identity, carrier.SecretRamp.transform.localRotation) > 1f);
            Assert.Equal(1f, carrier.SecretSwitch["SwitchON"].speed);
            carrier.photonView.RPC("SetSecretDoorIsOpen", PhotonTargets.MasterClient, false);
            run.Frames(60);
            Assert.True(Quaternion.Angle(Quaternion.identity, carrier.SecretPosterRotRoot.transform.localRotation) < 1f);
            Assert.Equal(-1f, carrier.SecretSwitch["SwitchON"].speed);
            Assert.Empty(run.Errors);
        }
        using (var run = new GameRun())
        {
            InGame.Start(run, 0, EShipType.E_FLUFFY_DELIVERY);
            PLShipInfo fluffy = PLEncounterManager.Instance.PlayerShip;
            var crates = ((PLFluffyShipInfo)fluffy).CrateRenderers;
            Assert.Equal(fluffy.FBCrateSupplyMax, crates.Count(c => c.enabled));
            fluffy.FBCrateSupply = 5;
            run.Frames(1);
            Assert.Equal(5, crates.Count(c => c.enabled));
            Assert.True(crates.Take(5).All(c => c.enabled));
            Assert.Empty(run.Errors);
        }
        using (var run = new GameRun())
        {
            InGame.Start(run, 2, EShipType.E_DESTROYER);
            PLShipInfo destroyer = PLEncounterManager.Instance.PlayerShip;
            run.Frames(120);
            InGame.MovePawn(InGame.LocalPlayer().GetPawn(), Screen<PLScientistSensorScreen>(destroyer).transform.position);
            run.Frames(2);
            PressKey(run, KeyCode.E);
            Assert.Equal("SensorDish", PLCameraSystem.Instance.GetModeString());
            Assert.False(destroyer.ExteriorMeshRenderer.enabled);
            // The dish changes hands again only 0.2 s after the last change.
            run.Frames(15);
            PressKey(run, KeyCode.E);
            Assert.True(destroyer.ExteriorMeshRenderer.enabled);
            Assert.Empty(run.Errors);
        }
    }

    // The captain unlocks the blind jump, then jumps blind: the jump is logged, the ship takes heavy damage and
    // warps to another sector. (The damage is drawn at random around the ship's whole hull and shields and may destroy
    // it: the run's random source is seeded again before the jump, as GameRun seeds it, for a jump the ship survives.)
    [Fact]
    public void JumpsBlind()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLWarpDriveScreen screen = Screen<PLWarpDriveScreen>(ship);
            int hub = PLServer.Instance.GetCurrentHubID();
            float hull = ship.MyStats.HullCurrent + ship.MyStats.ShieldsCurrent;

            InGame.ClickScreen(run, screen, "BlindJump");
            InGame.Step(run, "the blind jump is unlocked", () => ship.BlindJumpUnlocked, 30);
            Engine.SeedRandom(3);
            InGame.ClickScreen(run, screen, "BlindJump");
            InGame.Step(run, "the blind jump begins", () => ship.InWarp, 60);
            Assert.Contains(InGame.PlayerName + " has initiated a blind jump!", PLServer.Instance.ShipLogRight);
            Assert.False(ship.HasBeenDestroyed);
            Assert.True(ship.MyStats.HullCurrent + ship.MyStats.ShieldsCurrent < hull);
            Assert.NotEqual(hub, ship.WarpTargetID);
            Assert.NotEqual(int.MinValue, ship.LastBeginBlindWarpServerTime);
            Assert.False(ship.BlindJumpUnlocked);
            InGame.Step(run, "the sector loads", () => InGame.LocalPlayer().LoadedHubID == ship.WarpTargetID, 60 * 10);
            Assert.Empty(run.Errors);
        }
    }

    // The master warps the ship (NetworkBeginWarp, as its warp command sends it) to a mine field, then to a
    // graveyard: each arrives with its mines and scrap (the graveyard's at its wreck's four tagged points each); the
    // ship flown up to a mine sets it off and takes the blast. An infected sector of the mine kind arrives with its mines.
    [Fact]
    public void WarpsToAMineFieldAndAGraveyard()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            foreach (var kind in new[] { ESectorVisualIndication.MINE_FIELD, ESectorVisualIndication.GRAVEYARD })
            {
                PLSectorInfo target = PLGlobal.Instance.Galaxy.AllSectorInfos.Values.First(s => s.VisualIndication == kind);
                WarpTo(run, ship, target);
                Assert.Equal(target.ID, PLServer.Instance.GetCurrentHubID());
                Assert.Equal(target.ID, PLEncounterManager.Instance.GetCPEI().GetSectorID());
                Assert.NotEmpty(Object.FindObjectsOfType<PLProximityMine>());
                Assert.NotEmpty(Object.FindObjectsOfType<PLSpaceScrap>());
            }
            Assert.Equal(4, Object.FindObjectsOfType<PLProximityMine>().Length);
            Assert.Equal(4, Object.FindObjectsOfType<PLSpaceScrap>().Length);

            PLProximityMine mine = Object.FindObjectsOfType<PLProximityMine>().First();
            float hull = ship.MyStats.HullCurrent + ship.MyStats.ShieldsCurrent;
            ship.Exterior.transform.position = mine.transform.position + Vector3.up * 20f;
            InGame.Step(run, "the mine goes off", () => mine.Exploded, 30);
            Assert.True(ship.MyStats.HullCurrent + ship.MyStats.ShieldsCurrent < hull);

            PLSectorInfo infected = PLGlobal.Instance.Galaxy.AllSectorInfos.Values.First(s => s.MySPI.Faction == (int)EPlayerFaction.PK && s.ID % 15 < 5);
            WarpTo(run, ship, infected);
            Assert.IsType<PLInfectedEncounter>(PLEncounterManager.Instance.GetCPEI());
            Assert.NotEmpty(Object.FindObjectsOfType<PLInfectedMine>());
            Assert.Empty(run.Errors);
        }
    }

    // A blind jump that ends too close to a star (a new sector, as the seed draws it): once the ship is out of
    // warp, fires start on the floor of its interior below its path nodes (beside the fires of its damaged systems).
    [Fact]
    public void BlindJumpTooCloseToAStarStartsFires()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            BlindJump(run, ship, 4);
            Assert.Equal(ESectorVisualIndication.TOO_CLOSE_TO_STAR, PLGlobal.Instance.Galaxy.AllSectorInfos[ship.WarpTargetID].VisualIndication);
            AwayTeamJobsTests.Arrive(run, ship, PLGlobal.Instance.Galaxy.AllSectorInfos[ship.WarpTargetID]);
            InGame.Step(run, "fires start on the floor below its path nodes", () => ship.AllFires.Values.Count(fire =>
                fire.transform.parent == ship.InteriorDynamic.transform && ship.ShipPathNetwork.AllPathNodes.Any(node =>
                (node.transform.position - Vector3.up - fire.transform.position).sqrMagnitude < 0.01f)) >= 2, 60 * 12);
            Assert.Empty(run.Errors);
        }
    }

    // A blind jump that ends in the alien cave (a new sector, as the seed draws it): its creature's eye turns to
    // the player ship, charges (its charging particles show) and fires its beam, which hits.
    [Fact]
    public void TheAlienCaveEyeFiresAtTheShip()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            BlindJump(run, ship, 25);
            Assert.Equal(ESectorVisualIndication.ALIEN_SPACE_CAVE, PLGlobal.Instance.Galaxy.AllSectorInfos[ship.WarpTargetID].VisualIndication);
            AwayTeamJobsTests.Arrive(run, ship, PLGlobal.Instance.Galaxy.AllSectorInfos[ship.WarpTargetID]);
            PLAlienTentacleMonsterInCave eye = Object.FindObjectOfType<PLAlienTentacleMonsterInCave>();
            float hull = ship.MyStats.HullCurrent + ship.MyStats.ShieldsCurrent;
            InGame.Step(run, "the eye charges", () => eye.FiringProcessActive, 60 * 30);
            InGame.Step(run, "the charging particles show", () => eye.ChargingPS1.emission.rateOverTimeMultiplier > 0f, 60);
            InGame.Step(run, "the eye fires", () => !eye.FiringProcessActive, 60 * 4);
            Assert.True(ship.MyStats.HullCurrent + ship.MyStats.ShieldsCurrent < hull);
            Assert.Empty(run.Errors);
        }
    }

    // At the colonial hub (a sector on the long-range warp network) the captain hails the warp station and pays
    // for an alignment to a warp station sector; the station turns to it, the ship flies into the station and is
    // sent through the network to that sector, without spending fuel. First, at the hub station, the station's own jump
    // screen targets a network station.
    [Fact]
    public void JumpsThroughTheWarpNetwork()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLWarpStation station = Object.FindObjectOfType<PLWarpStation>();
            PLSectorInfo hub = PLServer.GetCurrentSector();
            // The crew has earned some credits (a new crew starts with none).
            PLServer.Instance.CurrentCrewCredits = 5000;
            int credits = PLServer.Instance.CurrentCrewCredits;
            int fuel = ship.NumberOfFuelCapsules;
            // At the hub station (the captain teleports there) the warp station's screen lists the network's stations;
            // a click on one targets it, unpaid (priority), the station turns to it (aligned, ready); Cancel clears it.
            PLPlayer player = InGame.LocalPlayer();
            PLTeleportationScreen teleport = Screen<PLTeleportationScreen>(ship);
            UIWidget select = null;
            InGame.Step(run, "the teleport screen lists the station", () => (select = teleport.MyRootPanel.GetComponentsInChildren<UISprite>(true)
                .FirstOrDefault(w => w.name == "Target_Select_Btn" && w.transform.parent.GetComponentsInChildren<UILabel>(true).Any(l => l.text == "Teleporter"))) != null, 600);
            InGame.ClickScreen(run, teleport, select);
            InGame.Step(run, "the pawn is on the station", () => player.GetPawn().CurrentShip == null, 120);
            PLWarpStationScreen screen = Object.FindObjectOfType<PLWarpStationScreen>();
            int[] stations = PLGlobal.Instance.Galaxy.AllSectorInfos.Values
                .Where(s => s.VisualIndication == ESectorVisualIndication.WARP_NETWORK_STATION).Select(s => s.ID).OrderBy(id => id).ToArray();
            PLSectorInfo other = PLGlobal.Instance.Galaxy.AllSectorInfos[stations.First(id => id != hub.ID)];
            InGame.ClickScreen(run, screen, "WTI_" + other.ID);
            Assert.Equal(stations, screen.MyRootPanel.GetComponentsInChildren<UISprite>(true).Where(w => w.name.StartsWith("WTI_"))
                .Select(w => int.Parse(w.name.Substring(4))).OrderBy(id => id));
            Assert.Equal(other.ID, station.TargetedWarpSectorID);
            Assert.Equal(new[] { "Плата: [00ff00]Приоритет[-]", "Наведено: [ff0000]Нет[-]", "Готовность: [ff0000]Нет[-]" },
                new[] { screen.PaidStatus.text, screen.AlignStatus.text, screen.ReadyStatus.text });
            Aim(station.transform, hub, other);
            InGame.Step(run, "the station is aligned", () => screen.ReadyStatus.text == "Готовность: [00ff00]Да[-]", 30);
            Assert.Equal("Наведено: [00ff00]Да[-]", screen.AlignStatus.text);
            InGame.ClickScreen(run, screen, "Cancel");
            Assert.Equal(-1, station.TargetedWarpSectorID);
            Assert.Equal(credits, PLServer.Instance.CurrentCrewCredits);
            Assert.Equal(new[] { "Плата: [ff0000]Нет[-]", "Готовность: [ff0000]Нет[-]" }, new[] { screen.PaidStatus.text, screen.ReadyStatus.text });
            // Back aboard through the station's teleport screen.
            TradeMissionJobsTests.ToShip(run);
            Hail(run, ship, "Warp Station");
            Button align = HailChoices(ship).First(b => HailChoiceText(b).StartsWith("Align to "));
            PLSectorInfo target = PLGlobal.Instance.Galaxy.AllSectorInfos.Values.First(s => s != hub && s.IsPartOfLongRangeWarpNetwork
                && HailChoiceText(align).StartsWith("Align to " + s.Name + " "));
            align.onClick.Invoke();
            InGame.Step(run, "the station takes the order", () => station.TargetedWarpSectorID == target.ID, 30);
            Assert.True(station.RefundAvailable);
            Assert.Equal(credits - station.GetPriceForSectorID(target.ID), PLServer.Instance.CurrentCrewCredits);

            // The station turns to the sector (the stand-ins do not turn it by its torque); the pilot flies in.
            Aim(station.transform, hub, target);
            InGame.Step(run, "the station is aligned", () => station.IsAligned, 30);
            ship.Exterior.transform.position = station.transform.position;
            InGame.Step(run, "the station sends the ship", () => ship.InWarp, 60);
            Assert.Equal(target.ID, ship.WarpTargetID);
            AwayTeamJobsTests.Arrive(run, ship, target);
            Assert.Equal(target.ID, PLServer.Instance.GetCurrentHubID());
            Assert.IsType<PLWarpStationEncounter>(PLEncounterManager.Instance.GetCPEI());
            Assert.Equal(fuel, ship.NumberOfFuelCapsules);
            Assert.Empty(run.Errors);
        }
    }

    // An alignment the crew can't pay for is refused; a paid one is cancelled for a refund; while one is set, the
    // station offers no other.
    [Fact]
    public void WarpNetworkRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLWarpStation station = Object.FindObjectOfType<PLWarpStation>();
            const int credits = 5000;
            Hail(run, ship, "Warp Station");
            Assert.Equal(0, PLServer.Instance.CurrentCrewCredits);
            HailChoices(ship).First(b => HailChoiceText(b).StartsWith("Align to ")).onClick.Invoke();
            // The choices hide for 2.5 s after each pick.
            run.Frames(160);
            Assert.Equal(-1, station.TargetedWarpSectorID);
            Assert.Equal(0, PLServer.Instance.CurrentCrewCredits);

            PLServer.Instance.CurrentCrewCredits = credits;
            HailChoices(ship).First(b => HailChoiceText(b).StartsWith("Align to ")).onClick.Invoke();
            InGame.Step(run, "the station takes the order", () => station.TargetedWarpSectorID != -1, 30);
            Assert.True(credits > PLServer.Instance.CurrentCrewCredits);
            run.Frames(160);
            Assert.DoesNotContain(HailChoices(ship), b => HailChoiceText(b).StartsWith("Align to "));
            HailChoices(ship).First(b => HailChoiceText(b).StartsWith("Cancel Alignment")).onClick.Invoke();
            InGame.Step(run, "the alignment is cancelled", () => station.TargetedWarpSectorID == -1, 30);
            Assert.Equal(credits, PLServer.Instance.CurrentCrewCredits);
            Assert.Empty(run.Errors);
        }
    }

    // Hails the target with this name from the captain's comms screen; returns once its choices show.
    static void Hail(GameRun run, PLShipInfo ship, string name)
    {
        PLCommsScreen screen = Screen<PLCommsScreen>(ship);
        UIWidget button = null;
        InGame.Step(run, "the comms screen lists " + name, () => (button = screen.MyRootPanel.GetComponentsInChildren<UISprite>(true)
            .FirstOrDefault(w => w.name == "Button" && w.gameObject.activeInHierarchy && w.GetComponentInChildren<UILabel>().text == name)) != null, 120);
        InGame.ClickScreen(run, screen, button);
        InGame.Step(run, "the hail's choices show", () => HailChoices(ship).Length > 0, 60);
    }

    // The hail's choice buttons on the ship's comms panel.
    static Button[] HailChoices(PLShipInfo ship)
    {
        return ship.InteriorStatic.GetComponentsInChildren<Button>().Where(b => b.name == "DHTC").ToArray();
    }

    static string HailChoiceText(Button button)
    {
        return button.GetComponentsInChildren<Text>().First(t => t.name == "DHTCText").text;
    }

    // A ship arrives in the sector (a persistent ship of the sector that the encounter instantiates, as encounters
    // place theirs), 100 units ahead of the player ship, within its sensors' range.
    internal static PLShipInfoBase SpawnShip(GameRun run, PLShipInfo ship, bool crewless = false, EShipType type = EShipType.E_WDCRUISER)
    {
        var psi = new PLPersistantShipInfo(type, 1, PLServer.GetCurrentSector(), ensureNoCrew: crewless);
        PLServer.Instance.AllPSIs.Add(psi);
        psi.CreateShipInstance(PLEncounterManager.Instance.GetCPEI());
        psi.ShipInstance.Exterior.transform.position = ship.Exterior.transform.position + ship.Exterior.transform.forward * 100f;
        run.Frames(10);
        return psi.ShipInstance;
    }

    // The master's warp to the sector, for everyone, until the ship arrives.
    internal static void WarpTo(GameRun run, PLShipInfo ship, PLSectorInfo target)
    {
        PLServer.Instance.photonView.RPC("NetworkBeginWarp", PhotonTargets.All, ship.ShipID, target.ID, PLServer.Instance.GetEstimatedServerMs());
        AwayTeamJobsTests.Arrive(run, ship, target);
    }

    // A neighbour of the sector where no ship waits, or else the one with the fewest, among the plain sectors.
    internal static PLSectorInfo QuietNeighbour(PLSectorInfo hub)
    {
        return hub.Neighbors.Where(n => n.VisualIndication == ESectorVisualIndication.NONE)
            .OrderBy(n => PLServer.Instance.AllPSIs.Count(p => p.MyCurrentSector == n)).First();
    }

    // A blind jump from the warp drive screen, to the sector the seed draws. The seed is set just before the master
    // gets the jump request the button sends (AttemptBlindJump), so other objects' draws don't move it.
    static void BlindJump(GameRun run, PLShipInfo ship, int seed)
    {
        InGame.ClickScreen(run, Screen<PLWarpDriveScreen>(ship), "BlindJump");
        InGame.Step(run, "the blind jump is unlocked", () => ship.BlindJumpUnlocked, 30);
        Engine.SeedRandom(seed);
        PLServer.Instance.photonView.RpcSecure("AttemptBlindJump", PhotonTargets.MasterClient, true, ship.ShipID);
        InGame.Step(run, "the blind jump begins", () => ship.InWarp, 60);
    }

    // The pilot turns the ship's nose towards the sector (the stand-ins do not turn it by its torque).
    static void Aim(PLShipInfo ship, PLSectorInfo from, PLSectorInfo to)
    {
        Aim(ship.Exterior.transform, from, to);
    }

    // Galaxy positions map to the sector's space as (x, -z, y).
    static void Aim(Transform transform, PLSectorInfo from, PLSectorInfo to)
    {
        Vector3 offset = to.Position - from.Position;
        transform.rotation = Quaternion.LookRotation(new Vector3(offset.x, -offset.z, offset.y));
    }

    // The pawn walks to the helm and presses the activate key.
    static void TakeHelm(GameRun run, PLShipInfo ship)
    {
        InGame.MovePawn(InGame.LocalPlayer().GetPawn(), ship.PilotingSystem.ActivationPoint.position);
        run.Frames(2);
        PressKey(run, KeyCode.E);
    }

    // The lever is clicked: it flips for everyone (as PLStartupSwitch sends it), then takes half a second to travel.
    static void PullLever(GameRun run, PLShipInfo ship, int lever)
    {
        PLServer.Instance.photonView.RPC("SetStartupSwitchStatus", PhotonTargets.All, ship.ShipID, lever, !ship.StartupSwitchBoard.GetStatus(lever));
        run.Frames(40);
    }

    // The captain picks the ship's teleporter on the player ship's teleport screen (the Select button of the target
    // row under the ship's name) and lands on its teleporter pad.
    static void BoardThroughTeleporter(GameRun run, PLShipInfo ship, PLShipInfo hull)
    {
        PLTeleportationScreen screen = Screen<PLTeleportationScreen>(ship);
        UIWidget select = null;
        InGame.Step(run, "the teleport screen lists the ship", () =>
        {
            UILabel name = screen.MyRootPanel.GetComponentsInChildren<UILabel>(true)
                .FirstOrDefault(l => l.text == hull.ShipName && hull.ShipName != string.Empty);
            Vector3 row = name == null ? Vector3.zero : name.transform.parent.localPosition - new Vector3(0f, 55f);
            select = screen.MyRootPanel.GetComponentsInChildren<UISprite>(true).FirstOrDefault(w => name != null
                && w.name == "Target_Select_Btn" && Vector3.Distance(w.transform.parent.localPosition, row) < 1f);
            return select != null;
        }, 600);
        InGame.ClickScreen(run, screen, select);
        InGame.Step(run, "the captain is aboard the ship", () => InGame.LocalPlayer().GetPawn().CurrentShip == hull, 120);
    }

    // The pawn stands at the screen of a class (held there, as a teleport holds it) until the condition holds.
    static void StandUntil(GameRun run, PLShipInfo ship, int classID, System.Func<bool> condition)
    {
        PLUIScreen screen = ship.MyScreenBase.AllScreens.First(s => s.transform.localPosition.x == classID * 2f);
        PLPawn pawn = InGame.LocalPlayer().GetPawn();
        InGame.Step(run, "the screens near class " + classID + "'s station are taken", () =>
        {
            InGame.MovePawn(pawn, screen.transform.position);
            return condition();
        }, 60 * 15);
    }

    static void PressKey(GameRun run, KeyCode key)
    {
        Engine.SetKey(key, true);
        run.Frames(1);
        Engine.SetKey(key, false);
        run.Frames(3);
    }

    static T Screen<T>(PLShipInfo ship) where T : PLUIScreen
    {
        return ship.MyScreenBase.AllScreens.OfType<T>().First();
    }
}
