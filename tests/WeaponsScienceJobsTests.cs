using System.Linq;
using PhotonStandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The weapons and science jobs from the program's start, the way a crew member does them: man a turret and fire,
// the main turret, missiles, the nuclear device, active and weakness scans, the science computer,
// warp-drive programs, viruses, research and the atomizer, the sensor dish; then the rules they rest
// on. Nothing collides headless, so a hit is the game's own contact handler call (the projectile's Explode with the
// ship it touched), and the target is an enemy ship spawned the way the game's encounters spawn theirs.
public class WeaponsScienceJobsTests
{
    const int ScientistClass = (int)EClass.Scientist;
    const int WeaponsClass = (int)EClass.Weapons;

    [Fact]
    public void MansATurretAndFires()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, WeaponsClass);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLShipInfoBase enemy = SpawnEnemy(run);
            // The Intrepid's second regular turret fires projectiles (its first is a beam).
            PLTurret turret = ship.MyStats.GetRegularTurretAtIndex(1);
            WalkTo(run, Weapons(ship).RegularTurretStationTransforms[1]);
            Press(run, KeyCode.E);
            Assert.Equal(InGame.LocalPlayer().GetPlayerID(), ship.GetCurrentTurretControllerPlayerID(turret.TurretID));
            Assert.Equal("Turret", PLCameraSystem.Instance.GetModeString());

            Engine.SetKey(KeyCode.Mouse0, true);
            Assert.True(run.RunUntil(() => PLServer.Instance.m_ActiveProjectiles.Any(p => p != null), 600), "no shot");
            Engine.SetKey(KeyCode.Mouse0, false);
            PLProjectile shot = PLServer.Instance.m_ActiveProjectiles.First(p => p != null);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "TurretFire");
            Assert.Equal(ship.ShipID, shot.OwnerShipID);
            Assert.Equal(turret.TurretID, shot.TurretID);
            Assert.True(turret.ChargeAmount < 0.99f);

            // The shot reaches the enemy: its contact handler explodes it on that ship, whose shield is up: the
            // shield takes the hit, the hull none of it.
            Assert.True(enemy.ShieldIsActive);
            float shields = enemy.MyStats.ShieldsCurrent;
            float hull = enemy.MyStats.HullCurrent;
            shot.Explode(enemy, enemy.Exterior.transform.position, Vector3.up);
            run.Frames(2);
            Assert.True(enemy.MyStats.ShieldsCurrent < shields);
            Assert.Equal(hull, enemy.MyStats.HullCurrent);
            // The enemy's laser turret burns back: its beam's check on the player ship (the handler its spherecast
            // calls) bursts on the shield, which takes the hit.
            PLTurret laser = enemy.MyStats.GetComponentsOfType(ESlotType.E_COMP_TURRET).OfType<PLLaserTurret>().First();
            shields = ship.MyStats.ShieldsCurrent;
            PLServer.Instance.LaserTurretDamage(ship.ShipID, enemy.ShipID, 6f, 0.5f, Vector3.forward, laser.TurretID, 0, 1,
                laser.TurretID);
            Assert.True(ship.MyStats.ShieldsCurrent < shields);

            Press(run, KeyCode.E);
            Assert.Equal(-1, ship.GetCurrentTurretControllerPlayerID(turret.TurretID));
            Assert.Equal("LocalPawn", PLCameraSystem.Instance.GetModeString());
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void FiresTheMainTurret()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, WeaponsClass);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLShipInfoBase enemy = SpawnEnemy(run);
            var main = (PLMegaTurret)ship.MyStats.GetMainTurret();
            // The weapons specialist has the Advanced Operator talent the main turret's seat asks for.
            WalkTo(run, Weapons(ship).MainTurretStationTransform);
            Press(run, KeyCode.E);
            Assert.Equal(InGame.LocalPlayer().GetPlayerID(), ship.GetCurrentTurretControllerPlayerID(main.TurretID));

            // Fire held until the charge is full starts the shot's charge, synced to the crew; letting go fixes it.
            Engine.SetKey(KeyCode.Mouse0, true);
            Assert.True(run.RunUntil(() => main.IsCharging, 60 * 20), "the main turret did not start charging");
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "ClientMainTurretChargeBegin");
            run.Frames(30);
            Engine.SetKey(KeyCode.Mouse0, false);
            run.Frames(1);
            Assert.False(main.IsVisiblyCharging);
            float released = main.VisibleChargeLevel;
            Assert.True(released > 0.4f && released < 0.6f);
            // Three seconds after the charge began (by the server clock, which runs with the game's) the beam fires.
            Assert.True(run.RunUntil(() => !main.IsCharging, 60 * 3), "the main turret never fired");
            Assert.True(main.TurretInstance.BeamObjectRenderer.enabled);
            Assert.Equal(1, PLGameProgressManager.Instance.TurretShotsFired);

            // The beam's hit: damage dealt once per shot (the shot's projectile ID).
            int projID = (int)LocalCloud.Rpcs.Last(rpc => rpc.methodName == "TurretFire").parameters[2];
            float before = Integrity(enemy);
            PLServer.Instance.MegaTurretDamage(enemy.ShipID, 1000f, 0.5f, Vector3.zero, ship.ShipID, main.TurretID, projID);
            float after = Integrity(enemy);
            Assert.True(after < before);
            PLServer.Instance.MegaTurretDamage(enemy.ShipID, 1000f, 0.5f, Vector3.zero, ship.ShipID, main.TurretID, projID);
            Assert.Equal(after, Integrity(enemy));
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void LocksOnAndLaunchesAMissile()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, WeaponsClass);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLShipInfoBase enemy = SpawnEnemy(run);
            var launchers = ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_TRACKERMISSILE).Cast<PLTrackerMissile>().ToList();
            Assert.Same(launchers[0], ship.SelectedMissileLauncher);
            // Two rounds bought for the second launcher with the crew's credits, as the shop's refill does.
            PLServer.Instance.CurrentCrewCredits = 1000;
            for (int i = 0; i < 2; i++)
            {
                PLServer.Instance.photonView.RPC("CaptainBuy_MissileRefill", PhotonTargets.MasterClient, ship.ShipID,
                    launchers[1].NetID, 1, launchers[1].MissileRefillPrice);
            }
            run.Frames(1);
            Assert.Equal(2, launchers[1].SubTypeData);

            // On the launcher screen: the right arrow picks the next launcher, the third system icon its target.
            PLMissileLauncherScreen screen = Screen<PLMissileLauncherScreen>(ship);
            // (The arrows take clicks within 20 of their corner.)
            InGame.ClickScreen(run, screen, Widget<UITexture>(screen, "Arrows", 1), 0f, 0f);
            Assert.Same(launchers[1], ship.SelectedMissileLauncher);
            InGame.ClickScreen(run, screen, Widget<UITexture>(screen, "MissileTargets", 2));
            Assert.Equal(2, launchers[1].TargetedSystemID);

            // At the main turret, aimed at the enemy (dead ahead), the right button held locks on, then launches.
            var main = ship.MyStats.GetMainTurret();
            WalkTo(run, Weapons(ship).MainTurretStationTransform);
            Press(run, KeyCode.E);
            Engine.SetKey(KeyCode.Mouse1, true);
            PLMissle missile = null;
            Assert.True(run.RunUntil(() => (missile = Object.FindObjectOfType<PLMissle>()) != null, 60 * 30), "no missile launched");
            Engine.SetKey(KeyCode.Mouse1, false);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "MegaTurret_MissileLaunch");
            Assert.Equal(1, launchers[1].SubTypeData);
            Assert.Equal(enemy.ShipID, missile.TargetShipID);
            Assert.Equal(2, missile.TargetShipSystemID);
            Assert.Equal(launchers[1].Damage, missile.MaxDamage);

            // The missile reaches the enemy: its contact handler explodes it there.
            float before = Integrity(enemy);
            missile.Explode(enemy, enemy.Exterior.transform.position, Vector3.up);
            run.Frames(2);
            Assert.True(Integrity(enemy) < before);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void LaunchesAndDetonatesTheNuclearDevice()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLShipInfoBase enemy = SpawnEnemy(run);
            // A nuclear device in the ship's device slot, as a shop fits it (or /givenuke gives it).
            var device = new PLNuclearDevice(ENuclearDeviceType.CU_ENFORCER, 0);
            ship.MyStats.AddShipComponent(device, -1, ESlotType.E_COMP_NONE);
            run.Frames(60);

            // On the nuke screen the device's row loads it (stage 1); the launch console's two switches ready it.
            PLWeaponsNukeScreen screen = Screen<PLWeaponsNukeScreen>(ship);
            var rows = (System.Collections.IList)screen.GetType().GetField("AllNuclearDeviceDrawObjects",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(screen);
            InGame.ClickScreen(run, screen, ((PLWeaponsNukeScreen.PLNuclearDeviceDrawObject)rows[0]).BGSprite);
            Assert.Same(device, ship.LoadedNuclearDevice);
            run.Frames(2);
            Assert.Equal(1, ship.NuclearLaunchStage);
            for (int i = 0; i < 2; i++)
            {
                // (A switch is pulled by clicking it, a physics ray the stand-ins don't cast: its own RPC opens it.)
                PLServer.Instance.photonView.RPC("NuclearStage_SwitchOpen", PhotonTargets.All, ship.ShipID, i);
            }
            Assert.True(run.RunUntil(() => ship.NuclearLaunchStage == 2, 60), "the device was not readied");

            InGame.ClickScreen(run, screen, Button(screen, "BeginLaunchSequence"));
            PLNuke nuke = null;
            Assert.True(run.RunUntil(() => (nuke = Object.FindObjectOfType<PLNuke>()) != null, 10), "no nuke launched");
            run.Frames(2);
            Assert.Same(nuke, ship.ActiveNuke);
            Assert.Equal(3, ship.NuclearLaunchStage);

            // Detonated 50 units from the enemy (once the detonator is live, 3 s after launch), the blast destroys
            // it (its credits paid to the crew); the firing ship, 112 units away, is spared. The device is used up.
            run.Frames(200);
            int credits = PLServer.Instance.CurrentCrewCredits;
            nuke.transform.position = enemy.Exterior.transform.position + ship.Exterior.transform.right * 50f;
            InGame.ClickScreen(run, screen, Button(screen, "DetonateDevice"));
            run.Frames(2);
            Assert.True(enemy.HasBeenDestroyed);
            Assert.Equal(credits + 1500, PLServer.Instance.CurrentCrewCredits);
            Assert.False(ship.HasBeenDestroyed);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "Nuclear_Explosion");
            Assert.Null(ship.ActiveNuke);
            Assert.Null(ship.LoadedNuclearDevice);
            Assert.Equal(0, ship.NuclearLaunchStage);
            Assert.DoesNotContain(device, ship.MyStats.AllComponents);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void RunsAnActiveScanAndMarksAWeakness()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, ScientistClass);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLShipInfoBase enemy = SpawnEnemy(run);
            PLScientistSensorScreen screen = Screen<PLScientistSensorScreen>(ship);

            // The active-scan drawer opens on a click; its EM sweep runs to the end and pings the sector.
            InGame.ClickScreen(run, screen, Widget<UISprite>(screen, "MainScreen_ActiveScanBG"));
            run.Frames(60);
            InGame.ClickScreen(run, screen, Button(screen, "MS_ActiveScanButton0"));
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "StartActiveScan");
            Assert.True(ship.IsActiveScanInProgress());
            Assert.True(run.RunUntil(() => !ship.IsActiveScanInProgress(), 60 * 30), "the scan never ended");
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "NetworkedStartEnhancedEMScan");
            Assert.True(Time.time - ship.LastEMSweepStartTime < 1f);

            // A click outside the drawer (the bottom-right corner of the list) closes it; the enemy's row among the
            // detected objects then opens its page; there the shield weak point is marked on it.
            InGame.ClickScreenAt(run, screen, InGame.MouseLocOf(screen, new Vector2(497f, -487f)));
            run.Frames(60);
            InGame.ClickScreen(run, screen, DetectedRows(screen).First(row => row.SensorObject == enemy.MySensorObjectShip).BGSprite);
            Assert.Same(enemy, Field(screen, "TargetShip"));
            run.Frames(30);
            InGame.ClickScreen(run, screen, Button(screen, "weaknessScanShieldWeakPoint"));
            Assert.True(enemy.IsSensorWeaknessActive(ESensorWeakness.SHLD_WEAKPOINT));

            // In a planet sector the planet is listed (no distance); its row opens its page, whose readout warns of
            // its surface's atmosphere (as a level sets it: acidic, no oxygen).
            AwayTeamJobsTests.WarpToPlanet(run);
            AtmoSettings air = PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>().AtmoSettings;
            air.Acidic = true;
            air.Oxygen = false;
            PLDetectedDrawObject planet = null;
            InGame.Step(run, "the planet is listed", () => (planet = DetectedRows(screen).FirstOrDefault(row => row.NameLabel.text == "Planet")) != null, 60 * 10);
            Assert.Equal("--", planet.DistLabel.text);
            InGame.ClickScreen(run, screen, planet.BGSprite);
            run.Frames(2);
            Assert.Equal("Planet", Widget<UILabel>(screen, "ShipInfoScreen_ShipName").text);
            string readout = Widget<UILabel>(screen, "ShipInfoScreen_TacticalReadout").text;
            Assert.Contains("WARNING: ACIDIC", readout);
            Assert.Contains("WARNING: NO OXYGEN", readout);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void SetsTheShieldFrequencyAndFindsASector()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, ScientistClass);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLScientistComputerScreen screen = Screen<PLScientistComputerScreen>(ship);
            run.Frames(30);

            // The status page's static shield frequency, sent to the server.
            InGame.ClickScreen(run, screen, Button(screen, "StaticBtn"));
            Assert.Equal(1, ship.ShieldFreqMode);
            Assert.True(run.RunUntil(() => LocalCloud.Rpcs.Any(rpc => rpc.methodName == "ServerSetShieldFreq"), 60), "not sent");

            // The search tab: a sector's number on the keypad, search, then Find opens the starmap on it.
            PLSectorInfo sector = PLGlobal.Instance.Galaxy.AllSectorInfos.Values
                .First(s => s.ID >= 10 && s.ID != PLServer.Instance.GetCurrentHubID());
            Tab(run, screen, 1);
            foreach (char digit in sector.ID.ToString())
            {
                InGame.ClickScreen(run, screen, Button(screen, "NumberPad" + digit));
            }
            InGame.ClickScreen(run, screen, Button(screen, "NumberPadSearch"));
            run.Frames(90);
            // The result's stats, each value on its name's line (faction, status, planet, distance).
            var result = (System.Collections.Generic.Dictionary<string, UIWidget>)Field(screen, "UIElements");
            Assert.Equal(((UILabel)result["SearchResult_StatsLeft"]).text.Split('\n').Length,
                ((UILabel)result["SearchResult_StatsRight"]).text.Split('\n').Length);
            InGame.ClickScreen(run, screen, Button(screen, "FindSector"));
            run.Frames(2);
            Assert.True(PLStarmap.Instance.IsActive);
            Assert.Equal(new Vector3(sector.Position.x * -2000f, sector.Position.y * -2000f, -700f), PLStarmap.Instance.StarmapCameraOffset);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void TheComputerTakesOnlyTheManualOverrideWithoutCrewControl()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, ScientistClass);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLScientistComputerScreen screen = Screen<PLScientistComputerScreen>(ship);
            // The startup board's second lever down and up again (the lever's own RPC: it is pulled by a physics ray)
            // cuts crew control, which stays off.
            foreach (bool up in new[] { false, true })
            {
                PLServer.Instance.photonView.RPC("SetStartupSwitchStatus", PhotonTargets.All, ship.ShipID, 1, up);
                run.Frames(60);
            }
            Assert.False(ship.CrewControlEnabled);

            // The status page's buttons do nothing then; the manual override turns crew control back on.
            int freq = ship.ShieldFreqMode;
            InGame.ClickScreen(run, screen, Button(screen, freq == 0 ? "StaticBtn" : "ModulateBtn"));
            Assert.Equal(freq, ship.ShieldFreqMode);
            InGame.ClickScreen(run, screen, Button(screen, "EnableCrewControl_Btn"));
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "SetCrewControlStatus");
            Assert.True(ship.CrewControlEnabled);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void RunsAWarpDriveProgram()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, ScientistClass);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLScientistComputerScreen screen = Screen<PLScientistComputerScreen>(ship);
            run.Frames(30);
            var booster = ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_PROGRAM).Cast<PLWarpDriveProgram>()
                .First(p => p.SubType == (int)EWarpDriveProgramType.SHIELD_BOOSTER);
            float rateBefore = ship.MyStats.ShieldsChargeRateMax;

            // The programs tab: the booster's icon clicked selects it; its Execute button runs it on the crew's ship,
            // but only once it is charged (as a jump charges the programs).
            RunProgram(run, screen, booster);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "ExecuteProgram");
            run.Frames(10);
            Assert.Equal(rateBefore, ship.MyStats.ShieldsChargeRateMax);
            ship.MyWarpDrive.ChargePrograms(true);
            Assert.Equal(booster.MaxLevelCharges, booster.Level);
            InGame.ClickScreen(run, screen, Button(screen, "Programs_SelectedProgramExecuteButton"));
            Assert.Equal(0, booster.Level);
            run.Frames(10);
            Assert.True(ship.MyStats.ShieldsChargeRateMax > rateBefore);

            // The engineer's fuel boost lever shows the capsule the coolant screen loads; pulled (its own RPC: it is
            // pulled by a physics ray), it spends the capsule on a charge of the first program, the booster.
            PLWarpFuelBoostLever lever = ship.InteriorStatic.GetComponentInChildren<PLWarpFuelBoostLever>();
            PLServer.Instance.photonView.RPC("ServerSetWarpCapsuleIsLoadedState", PhotonTargets.All, ship.ShipID, true);
            run.Frames(2);
            Assert.True(lever.CapsuleMeshRenderer.enabled);
            int capsules = ship.NumberOfFuelCapsules;
            PLServer.Instance.photonView.RPC("ServerManualProgramCharge", PhotonTargets.MasterClient, ship.ShipID);
            run.Frames(2);
            Assert.Equal(capsules - 1, ship.NumberOfFuelCapsules);
            Assert.False(lever.CapsuleMeshRenderer.enabled);
            Assert.Equal(1, booster.Level);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void AtomizesMaterialsAndResearchesATalent()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, ScientistClass);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            // A research material of the first kind left in the research locker (the server's item update puts it there).
            PLPawnInventoryBase locker = PLServer.Instance.ResearchLockerInventory;
            locker.UpdateItem(9001, (int)EPawnItemType.E_RESEARCH_MAT, 0, 0, -1);
            int before = PLServer.Instance.ResearchMaterials[0];

            // The atomizer's button on the locker's world panel turns it into material.
            ((UnityEngine.UI.Button)Field(ship, "ProcessLockerButton", typeof(PLShipInfo))).onClick.Invoke();
            run.Frames(2);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "ServerClickAtomize");
            Assert.Equal(before + 1, PLServer.Instance.ResearchMaterials[0]);
            Assert.Empty(locker.AllItems);

            // The research panel now offers the jetpack talent (one material of that kind); picked and researched, it
            // takes the material and two jumps.
            run.Frames(10);
            var choices = (System.Collections.Generic.List<DisplayResearchTalentChoice>)Field(ship, "AllDisplayedResearchTalentChoices", typeof(PLShipInfo));
            choices.First(c => c.Talent == ETalents.INC_JETPACK).Button.onClick.Invoke();
            ((UnityEngine.UI.Button)Field(ship, "ResearchButton", typeof(PLShipInfo))).onClick.Invoke();
            run.Frames(2);
            Assert.Equal(ETalents.INC_JETPACK, PLServer.Instance.TalentToResearch);
            Assert.Equal(2, PLServer.Instance.JumpsNeededToResearchTalent);
            Assert.Equal(before, PLServer.Instance.ResearchMaterials[0]);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void OperatesTheSensorDishAndFiresAProbe()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, ScientistClass);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            // At the sensor screen the scientist (certified for the dish) takes the dish, two seconds in (once the
            // crew's bots have settled at their stations).
            run.Frames(120);
            WalkTo(run, Screen<PLScientistSensorScreen>(ship).transform);
            Press(run, KeyCode.E);
            Assert.Equal(InGame.LocalPlayer().GetPlayerID(), ship.SensorDishControllerPlayerID);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "RequestSensorDishController");
            Assert.Equal("SensorDish", PLCameraSystem.Instance.GetModeString());

            // Once the dish's capacitor holds a probe's energy (a quarter), a click fires one.
            Assert.True(run.RunUntil(() => ship.SensorDishCapacitorCharge > 0.3f, 60 * 120), "the dish never charged");
            Press(run, KeyCode.Mouse0);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "FireProbe");
            Assert.Single(ship.GetLaunchedProbes());
            // The next one only after the 3 s cooldown.
            Press(run, KeyCode.Mouse0);
            Assert.Single(ship.GetLaunchedProbes());

            // A drone destroyed where the dish looks, 200 units out (beyond the 80 at which the ship takes scrap by
            // itself), pays the crew its credits, earned, and leaves scrap (2 + credits / 2000 pieces); the tractor
            // beam aims at a piece and, the right button held, collects it into the cargo hold.
            PLShipInfoBase drone = SpawnEnemy(run, EShipType.E_WDDRONE1, ship.Exterior.transform.position + ship.TractorBeamRotation * Vector3.forward * 200f);
            int credits = PLServer.Instance.CurrentCrewCredits;
            int earned = PLGameProgressManager.Instance.CreditsEarned;
            drone.TakeDamage(100000f, false, EDamageType.E_PHYSICAL, 0f, -1, ship, -1);
            run.Frames(2);
            Assert.True(drone.HasBeenDestroyed);
            Assert.Equal(credits + 1500, PLServer.Instance.CurrentCrewCredits);
            Assert.Equal(earned + 1500, PLGameProgressManager.Instance.CreditsEarned);
            Assert.Equal(2, LocalCloud.Rpcs.Count(rpc => rpc.methodName == "CreateSpecificShipScrapAtLocation"));
            PLSlot cargo = ship.MyStats.GetSlot(ESlotType.E_COMP_CARGO);
            int cargoBefore = cargo.Count;
            InGame.Step(run, "the tractor beam aims at scrap", () => ship.SensorDishCurrentSecondaryTarget_Scrap != null, 60 * 6);
            PLSpaceScrap scrap = ship.SensorDishCurrentSecondaryTarget_Scrap;
            Engine.SetKey(KeyCode.Mouse1, true);
            InGame.Step(run, "the scrap is collected", () => scrap.Collected, 60 * 3);
            Engine.SetKey(KeyCode.Mouse1, false);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "RequestScrapCollectFromSensorDish" && (int)rpc.parameters[0] == scrap.EncounterNetID);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "ScrapCollectedEffect");
            Assert.Equal(cargoBefore + 1, cargo.Count);

            // The drone's end left the scientist at the dish: E lets it go.
            Press(run, KeyCode.E);
            Assert.Equal(-1, ship.SensorDishControllerPlayerID);
            Assert.Equal("LocalPawn", PLCameraSystem.Instance.GetModeString());
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void SendsAVirusAtAnEnemyShip()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, ScientistClass);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLShipInfoBase enemy = SpawnEnemy(run);
            // A virus program fitted (as a shop fits one), the programs charged as a jump charges them.
            var virus = new PLWarpDriveProgram(EWarpDriveProgramType.SITTING_DUCK_VIRUS_PROGRAM, 0, 0);
            ship.MyStats.AddShipComponent(virus, -1, ESlotType.E_COMP_NONE);
            run.Frames(30);
            ship.MyWarpDrive.ChargePrograms(true);

            // Run, it joins the ship's send queue; the enemy in sensor range gets an infection attempt at once and every
            // 3 s while it is queued (30 s), which its cyber defence (a random roll) stops (broadcast as an attempt) or
            // lets through ("VirusSuccess").
            // (The roll is chance: the run's random source is seeded again for one that gets through.)
            Engine.SeedRandom(2);
            RunProgram(run, Screen<PLScientistComputerScreen>(ship), virus);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "AddToSendQueue");
            Assert.True(run.RunUntil(() => LocalCloud.Rpcs.Any(rpc => rpc.methodName == "VirusSuccess" && (int)rpc.parameters[1] == enemy.ShipID), 60 * 30),
                "the virus did not get through");
            // It leaves the virus on the enemy.
            Assert.True(run.RunUntil(() => enemy.MyStats.GetComponentsOfType(ESlotType.E_COMP_VIRUS).Count > 0, 60), "not infected");
            Assert.Empty(run.Errors);
        }
    }

    // On the programs tab, the program's icon clicked (a short press selects it), then its Execute button.
    static void RunProgram(GameRun run, PLScientistComputerScreen screen, PLWarpDriveProgram program)
    {
        Tab(run, screen, 2);
        Rect icon = screen.CreateProgramRect(program);
        InGame.ClickScreenAt(run, screen, new Vector2(icon.x + icon.width * 0.5f, -icon.y + 50f + icon.height * 0.5f) / 512f);
        Assert.Same(program, Field(screen, "CurrentSelectedProgram"));
        run.Frames(30);
        InGame.ClickScreen(run, screen, Button(screen, "Programs_SelectedProgramExecuteButton"));
    }

    // The computer screen's tab (0 status, 1 search, 2 programs): its label in the top bar clicked.
    static void Tab(GameRun run, PLScientistComputerScreen screen, int index)
    {
        float margin = (float)Field(screen, "TopBarMargin");
        InGame.ClickScreenAt(run, screen, new Vector2(margin * (index + 1), 64f) / 512f);
        Assert.Equal(index, screen.ActiveTabIndex);
        run.Frames(10);
    }

    static object Field(object owner, string name, System.Type declaring = null)
    {
        return (declaring ?? owner.GetType()).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic
            | System.Reflection.BindingFlags.Public).GetValue(owner);
    }

    // The rows of the sensor screen's detected-object list.
    static System.Collections.Generic.List<PLDetectedDrawObject> DetectedRows(PLScientistSensorScreen screen)
    {
        return (System.Collections.Generic.List<PLDetectedDrawObject>)Field(screen, "AllDetectedObjectDrawObjects");
    }

    static float Integrity(PLShipInfoBase ship)
    {
        return ship.MyStats.HullCurrent + ship.MyStats.ShieldsCurrent;
    }

    static T Screen<T>(PLShipInfo ship) where T : PLUIScreen
    {
        return ship.InteriorStatic.GetComponentInChildren<T>();
    }

    // A widget the screen keeps in one of its fields (an array's element by index).
    static T Widget<T>(PLUIScreen screen, string field, int index = -1) where T : UIWidget
    {
        object value = screen.GetType().GetField(field, System.Reflection.BindingFlags.Instance
            | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(screen);
        return (T)(index < 0 ? value : ((System.Array)value).GetValue(index));
    }

    // The screen's named button, among the widgets under its root panel.
    static UIWidget Button(PLUIScreen screen, string name)
    {
        return screen.MyRootPanel.GetComponentsInChildren<UIWidget>(true).First(w => w.name == name);
    }

    static PLWeaponsSystem Weapons(PLShipInfo ship)
    {
        return ship.WeaponsSystem;
    }

    // An enemy W.D. cruiser in the sector, spawned as the encounters spawn theirs (a persistent ship info of the
    // sector, instantiated by the current encounter), 100 units ahead of the player ship: within sensor range.
    static PLShipInfoBase SpawnEnemy(GameRun run)
    {
        PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
        return SpawnEnemy(run, EShipType.E_WDCRUISER, ship.Exterior.transform.position + ship.Exterior.transform.forward * 100f);
    }

    // An enemy ship of this type at this point, spawned the same way.
    static PLShipInfoBase SpawnEnemy(GameRun run, EShipType type, Vector3 at)
    {
        var psi = new PLPersistantShipInfo(type, 1, PLServer.GetCurrentSector());
        PLServer.Instance.AllPSIs.Add(psi);
        psi.CreateShipInstance(PLEncounterManager.Instance.GetCPEI());
        PLShipInfoBase enemy = psi.ShipInstance;
        enemy.Exterior.transform.position = at;
        run.Frames(10);
        return enemy;
    }

    // The pawn walks up to a station (stands where it is).
    static void WalkTo(GameRun run, Transform station)
    {
        InGame.MovePawn(InGame.LocalPlayer().GetPawn(), station.position);
        run.Frames(2);
    }

    static void Press(GameRun run, KeyCode key)
    {
        Engine.SetKey(key, true);
        run.Frames(1);
        Engine.SetKey(key, false);
        run.Frames(2);
    }
}
