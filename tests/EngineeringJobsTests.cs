using System.Linq;
using PhotonStandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The engineer's jobs from the program's start, the way a player does them: reactor power (the reactor screen's
// bars), coolant pump, fuel capsule, distress signal (the coolant screen), reactor safety and core eject (their
// levers), aux systems (the aux reactor screen), cloaking (the cloaking panel's switches), salvage (the
// salvage panel's buttons) and hull repair; then the rules they rest on. The engineer works a screen by looking
// at it (what the pawn's look-at ray does: the screen captures the mouse at a point) and clicking.
public class EngineeringJobsTests
{
    // Dragging the weapons bar and the total bar sets the weapons' share and the reactor's limit, and the
    // reactor's output follows.
    [Fact]
    public void SetsReactorPower()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 4);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLEngineerReactorScreen screen = Screen<PLEngineerReactorScreen>(ship);
            run.Frames(120);
            float fullOutput = ship.MyStats.ReactorTotalOutput;
            Assert.True(fullOutput > 0f);

            // The bars from the top: engineering, science, shields, weapons, total.
            UIWidget[] bars = Widgets(screen, "Bar_Editable_Horizontal");
            LocalCloud.ClearRecord();
            InGame.ClickScreen(run, screen, bars[3], 0.19f, 0.5f, 3);
            InGame.ClickScreen(run, screen, bars[4], 0.39f, 0.5f, 3);
            run.Frames(120);

            Assert.Equal(0.2f, ship.SystemPowerLevels[3], 3);
            Assert.Equal(0.4f, ship.ReactorTotalPowerLimitPercent, 3);
            Assert.Equal(new[] { 0.5f, 0.5f, 0.5f }, ship.SystemPowerLevels.Take(3));
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "SetShipPowerLevel" && (int)rpc.parameters[1] == 3);
            Assert.True(ship.MyStats.ReactorTotalOutput <= 0.4f * ship.MyStats.ReactorBoostedOutputMax);
            Assert.True(ship.MyStats.ReactorTotalOutput < fullOutput);
            Assert.Empty(run.Errors);
        }
    }

    // The coolant screen's pump, fuel capsule and distress signal.
    [Fact]
    public void WorksTheCoolantScreen()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 4);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLEngineerCoolantScreen screen = Screen<PLEngineerCoolantScreen>(ship);
            run.Frames(60);
            float coolant = ship.ReactorCoolantLevelPercent;

            InGame.ClickScreen(run, screen, Widgets(screen, "CoolantPumpBtn_High")[0]);
            InGame.ClickScreen(run, screen, Widgets(screen, "LoadFuel")[0]);
            // The up arrow selects the first distress signal (by NetID), then the signal goes on.
            InGame.ClickScreen(run, screen, DistressArrows(screen)[0]);
            InGame.ClickScreen(run, screen, Widgets(screen, "DistressSignal_On")[0]);
            run.Frames(60);

            Assert.Equal(2, ship.ReactorCoolingPumpState);
            Assert.True(ship.ReactorCoolantLevelPercent < coolant);
            Assert.True(ship.WarpCapsuleIsLoaded);
            int firstSignal = ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_DISTRESS_SIGNAL, false).Min(c => c.NetID);
            Assert.Equal(firstSignal, ship.SelectedDistressSignalNetID);
            Assert.True(ship.DistressSignalActive);
            Assert.Empty(run.Errors);
        }
    }

    // Switching an aux system off frees its power for the reactor.
    [Fact]
    public void SwitchesAnAuxSystemOff()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 4);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLEngineerAuxReactorScreen screen = Screen<PLEngineerAuxReactorScreen>(ship);
            run.Frames(60);
            float output = ship.MyStats.ReactorBoostedOutputMax;
            Assert.True(ship.IsAuxSystemActive(1));

            // Row 1 (oxygen refill): its "off" toggle (a toggle's hit box is centred on its label's anchor).
            UILabel off = screen.MyRootPanel.GetComponentsInChildren<UILabel>(true).Where(l => l.text == "Выкл").ElementAt(1);
            InGame.ClickScreen(run, screen, off, 0f, 0f);
            run.Frames(10);

            Assert.False(ship.IsAuxSystemActive(1));
            Assert.Equal(byte.MaxValue & ~2, ship.AuxConfig);
            Assert.Equal(ship.AuxSystemPowerAmounts[1] * ship.GetAuxPowerFactor(), ship.AuxOutputPowerAmount);
            Assert.Equal(output + ship.AuxOutputPowerAmount, ship.MyStats.ReactorBoostedOutputMax, 1);
            Assert.Empty(run.Errors);
        }
    }

    // The reactor safety lever and the core eject lever. Their clicks come from a look-at ray against the lever's
    // collider, which never hits headless, so the test sends what each lever sends on a click. The eject lever sends
    // only in a meltdown: with the safety off, a reactor loaded past the heat it sheds (the Stargazer cloaked, at full
    // throttle) runs critical until its core turns unstable. The ejected core leaves the ship at once and blows up when
    // the meltdown ends.
    [Fact]
    public void PullsTheReactorSafetyAndCoreEjectLevers()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 4, EShipType.E_STARGAZER);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLReactorSafetyPanel safety = ship.InteriorStatic.GetComponentInChildren<PLReactorSafetyPanel>();
            int me = InGame.LocalPlayer().GetPlayerID();
            run.Frames(60);
            Assert.True(ship.ReactorCoolingEnabled);
            Assert.True(safety.GetShouldBeActive());

            PLServer.Instance.photonView.RPC("SetReactorCoolingStatus", PhotonTargets.All, ship.ShipID, !ship.ReactorCoolingEnabled);
            run.Frames(2);
            Assert.False(ship.ReactorCoolingEnabled);
            Assert.False(safety.GetShouldBeActive());

            ship.CloakingPanel.PullSwitchOne(me);
            InGame.Step(run, "the cloak is primed", () => ship.CloakingSystemPrimeAmt >= 0.98f, 60 * 30);
            ship.CloakingPanel.PullSwitchTwo(me);
            InGame.MovePawn(InGame.LocalPlayer().GetPawn(), ship.PilotingSystem.ActivationPoint.position);
            run.Frames(2);
            Engine.SetKey(KeyCode.E, true);
            run.Frames(1);
            Engine.SetKey(KeyCode.E, false);
            Engine.SetKey(KeyCode.W, true);
            InGame.Step(run, "the reactor melts down", ship.IsReactorInMeltdown, 60 * 150);
            // Run past its heat limit, the reactor irradiates the engineer who stands by it.
            InGame.MovePawn(InGame.LocalPlayer().GetPawn(), ship.ReactorInstance.transform.position + Vector3.right);
            run.Frames(20);
            Assert.True(InGame.LocalPlayer().GetPawn().Radiation > 0f);

            float hull = ship.MyStats.HullCurrent;
            PLServer.Instance.photonView.RPC("ServerEjectReactorCore", PhotonTargets.MasterClient, ship.ShipID, PLServer.Instance.GetEstimatedServerMs());
            run.Frames(2);
            Assert.Null(ship.MyStats.GetShipComponent<PLReactor>(ESlotType.E_COMP_REACTOR, false));
            PLEnergySphere core = Object.FindObjectOfType<PLEnergySphere>();
            Assert.Equal(ship.ShipID, core.ShipOwnerID);
            run.Frames(60 * 10);
            Assert.False(ship.IsReactorTempCritical());
            Assert.True(ship.IsReactorInMeltdown());
            Assert.Equal(hull, ship.MyStats.HullCurrent);
            InGame.Step(run, "the core blows up", () => !ship.IsReactorInMeltdown(), 60 * 25);
            Assert.True(ship.MyStats.HullCurrent < hull);
            Assert.Empty(run.Errors);
        }
    }

    // On the Stargazer, switch one primes the cloak (it charges on reactor power), switch two engages it. A switch
    // is clicked through a look-at ray against its collider, which never hits headless; the test pulls it with the
    // panel's own pull method, which the click (and a bot) calls.
    [Fact]
    public void CloaksTheShip()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 4, EShipType.E_STARGAZER);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            int me = InGame.LocalPlayer().GetPlayerID();
            run.Frames(60);

            ship.CloakingPanel.PullSwitchOne(me);
            run.Frames(1);
            Assert.True(ship.GetIsCloakingSystemBeingPrimed());
            InGame.Step(run, "the cloak is primed", () => ship.CloakingSystemPrimeAmt >= 0.99f, 60 * 30);
            run.Frames(1);
            // The cloak's status screen, above the panel.
            Assert.Equal("Cloak\nREADY", WorldText(ship, "CloakingScreenStatusLabel").text);
            ship.CloakingPanel.PullSwitchTwo(me);
            run.Frames(1);

            Assert.Equal("Cloak\nACTIVE", WorldText(ship, "CloakingScreenStatusLabel").text);
            Assert.True(ship.GetIsCloakingSystemActive());
            Assert.False(ship.GetIsCloakingSystemBeingPrimed());
            Assert.True(ship.MySensorObjectShip.GetIsCloaked());
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "CloakingSystemPanel_PullSwitchTwo");
            run.Frames(60);
            Assert.True(ship.GetIsCloakingSystemActive());
            Assert.Empty(run.Errors);
        }
    }

    // A derelict in the sector (an uncrewed ship of the sector's encounter, spawned the way the encounter spawns
    // its ships) is tagged by the sensors; the salvage panel offers its components; EXTRACT brings the one on offer
    // into the cargo hold. (The attempt succeeds by a random roll against the component's rate, and a failed one
    // breaks the derelict apart: the run's random source is seeded again before it, as GameRun seeds it, for a roll
    // that succeeds.)
    [Fact]
    public void SalvagesADerelict()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 4);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            run.Frames(60);
            Assert.False(WorldButton(ship, "EXTRACT_BTN").gameObject.activeInHierarchy);

            PLShipInfoBase wreck = SpawnDerelict();
            InGame.Step(run, "the derelict is tagged", () => wreck.TagID != -1, 300);
            run.Frames(60);
            Assert.True(WorldButton(ship, "EXTRACT_BTN").gameObject.activeInHierarchy);
            int cargo = ship.MyStats.GetSlot(ESlotType.E_COMP_CARGO).Count;
            int wreckComponents = wreck.MyStats.AllComponents.Count;

            // The panel offers the reactor first, then the shield generator, then the warp drive: the engineer steps
            // (the next arrow) to the warp drive, the best odds on offer.
            UnityEngine.UI.Text odds = ship.InteriorStatic.GetComponentsInChildren<UnityEngine.UI.Text>(true)
                .Single(t => t.name == "Label" && t.text.EndsWith("%"));
            Assert.Equal("17%", odds.text);
            WorldButton(ship, "next_BTN").onClick.Invoke();
            WorldButton(ship, "next_BTN").onClick.Invoke();
            run.Frames(2);
            Assert.Equal("42%", odds.text);
            LocalCloud.ClearRecord();
            Engine.SeedRandom(1);
            WorldButton(ship, "EXTRACT_BTN").onClick.Invoke();
            run.Frames(30);

            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "AttemptExtraction");
            Assert.Equal(cargo + 1, ship.MyStats.GetSlot(ESlotType.E_COMP_CARGO).Count);
            Assert.Equal(wreckComponents - 1, wreck.MyStats.AllComponents.Count);
            Assert.Empty(run.Errors);
        }
    }

    // The captain hails the hub's repair depot and buys the automatic repair: the hull is whole again and the
    // crew pays 2 credits a hull point. Then the depot's own screen, at the hub station: its fixed repair.
    [Fact]
    public void RepairsTheHullAtTheDepot()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            // A crew with credits (a new one starts with none) whose hull took a hit, its shields lowered.
            PLServer.Instance.CurrentCrewCredits = 1000;
            LowerShields(run, ship);
            Hit(ship, 300f, -1);
            run.Frames(2);
            int missing = Mathf.CeilToInt(ship.MyStats.HullMax - ship.MyStats.HullCurrent);
            Assert.True(missing > 0);

            HailRepairDepot(run, ship);
            LocalCloud.ClearRecord();
            Choose(run, ship, "Fully Repair Hull for " + missing * 2 + " Cr");
            run.Frames(20);

            Assert.Equal(ship.MyStats.HullMax, ship.MyStats.HullCurrent);
            Assert.Equal(1000 - missing * 2, PLServer.Instance.CurrentCrewCredits);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "OnRepairTargetShip" && (int)rpc.parameters[0] == missing);

            // Hit again, the captain teleports to the hub station, where the depot's screen shows the ship in its bay;
            // its fixed repair mends 50 hull for 100 credits, and nothing with fewer credits than that.
            Hit(ship, 300f, -1);
            PLTeleportationScreen teleport = Screen<PLTeleportationScreen>(ship);
            UIWidget select = null;
            InGame.Step(run, "the teleport screen lists the station", () => (select = Widgets(teleport, "Target_Select_Btn").FirstOrDefault(w =>
                w.transform.parent.GetComponentsInChildren<UILabel>(true).Any(l => l.text == "Teleporter"))) != null, 600);
            InGame.ClickScreen(run, teleport, select);
            InGame.Step(run, "the pawn is on the station", () => InGame.LocalPlayer().GetPawn().CurrentShip == null, 120);
            PLRepairDepotScreen screen = Object.FindObjectOfType<PLRepairDepotScreen>();
            float hull = ship.MyStats.HullCurrent;
            PLServer.Instance.CurrentCrewCredits = 99;
            InGame.ClickScreen(run, screen, "Repair_Fixed");
            Assert.Equal(new[] { hull, 99f }, new[] { ship.MyStats.HullCurrent, PLServer.Instance.CurrentCrewCredits });
            PLServer.Instance.CurrentCrewCredits = 1000;
            InGame.ClickScreen(run, screen, "Repair_Fixed");
            run.Frames(13); // the ship's stats (its hull among them) are summed from its components every 0.2 s
            Assert.Equal(new[] { Mathf.Ceil(hull) + 50f, 900f }, new[] { ship.MyStats.HullCurrent, PLServer.Instance.CurrentCrewCredits });
            string[] labels = { "Цель: " + ship.ShipName, "[00ff00]ЩИТ: НЕ АКТИВЕН[-]", "КОРПУС: " + ship.MyStats.HullCurrent + " / " + ship.MyStats.HullMax };
            InGame.Step(run, "the screen shows the mended hull", () => Widgets(screen, "Label").Skip(1).Take(3).Select(l => ((UILabel)l).text).SequenceEqual(labels), 60);
            Assert.Empty(run.Errors);
        }
    }

    // A hit damages the engineering system; the engineer takes the repair tool (the third item slot), stands by
    // the system's console facing it and holds the click: the tool goes to work, the crew is told, and the system's
    // health rises; a heavier hit then sets the system on fire. (The pawn is held by the console, as a teleport holds it.)
    [Fact]
    public void UsesTheRepairTool()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 4);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLPawn pawn = InGame.LocalPlayer().GetPawn();
            PLPawnInventory inventory = InGame.LocalPlayer().MyInventory;
            InGame.Step(run, "the repair tool is taken from the locker",
                () => inventory.AllItems.Any(item => item is PLPawnItem_RepairGun), 300);
            LowerShields(run, ship);
            PLSystemInstance console = ship.RepairableSystemInstances[0];
            Hit(ship, 300f, 0);
            run.Frames(2);
            float damaged = console.MySystem.Health;
            Assert.True(damaged < console.MySystem.MaxHealth);

            Engine.SetKey(KeyCode.Alpha3, true);
            run.Frames(1);
            Engine.SetKey(KeyCode.Alpha3, false);
            run.Frames(2);
            PLPawnItem_RepairGun tool = Assert.IsType<PLPawnItem_RepairGun>(inventory.ActiveItem);
            LocalCloud.ClearRecord();
            Engine.SetKey(KeyCode.Mouse0, true);
            for (int i = 0; i < 60; i++)
            {
                InGame.MovePawn(pawn, console.transform.position - pawn.HorizontalMouseLook.transform.forward * 2f);
                run.Frames(1);
            }
            Assert.True(tool.IsRepairingSystem);
            Assert.Same(console, tool.TargetedSysInst);
            Engine.SetKey(KeyCode.Mouse0, false);
            run.Frames(2);

            Assert.False(tool.IsRepairingSystem);
            Assert.True(console.MySystem.Health > damaged, "health " + console.MySystem.Health + " from " + damaged);
            Assert.Equal(new[] { true, false }, LocalCloud.Rpcs.Where(rpc => rpc.methodName == "RepairGun_ChangeStatus")
                .Select(rpc => (bool)rpc.parameters[2]));

            // A phase hit (four times a physical one's system damage) leaves the system under half its health: it
            // catches fire on the floor by its console.
            Engine.SeedRandom(1);
            Hit(ship, 300f, 0, EDamageType.E_PHASE);
            run.Frames(2);
            Assert.True(console.MySystem.GetHealthRatio() < 0.5f);
            Assert.Contains(console.MySystem.MyFire, ship.AllFires.Values);
            Assert.Equal(console.FireSpawnLoc.position.x, console.MySystem.MyFire.transform.position.x);
            Assert.Empty(run.Errors);
        }
    }

    // The distress signal switches itself off with no signal chosen; the arrows step through the signals by NetID
    // (down from none wraps to the last) and are locked while it broadcasts; a second click unloads the capsule; the
    // coolant drains only while the pump runs.
    [Fact]
    public void CoolantScreenRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 4);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLEngineerCoolantScreen screen = Screen<PLEngineerCoolantScreen>(ship);
            UITexture[] arrows = DistressArrows(screen);
            run.Frames(60);

            InGame.ClickScreen(run, screen, Widgets(screen, "DistressSignal_On")[0]);
            run.Frames(2);
            Assert.Equal(-1, ship.SelectedDistressSignalNetID);
            Assert.False(ship.DistressSignalActive);

            int lastSignal = ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_DISTRESS_SIGNAL, false).Max(c => c.NetID);
            InGame.ClickScreen(run, screen, arrows[1]);
            Assert.Equal(lastSignal, ship.SelectedDistressSignalNetID);
            InGame.ClickScreen(run, screen, Widgets(screen, "DistressSignal_On")[0]);
            InGame.ClickScreen(run, screen, arrows[0]);
            Assert.True(ship.DistressSignalActive);
            Assert.Equal(lastSignal, ship.SelectedDistressSignalNetID);
            InGame.ClickScreen(run, screen, Widgets(screen, "DistressSignal_Off")[0]);
            Assert.False(ship.DistressSignalActive);

            InGame.ClickScreen(run, screen, Widgets(screen, "LoadFuel")[0]);
            InGame.ClickScreen(run, screen, Widgets(screen, "LoadFuel")[0]);
            Assert.False(ship.WarpCapsuleIsLoaded);

            InGame.ClickScreen(run, screen, Widgets(screen, "CoolantPumpBtn_Low")[0]);
            run.Frames(60);
            float coolant = ship.ReactorCoolantLevelPercent;
            Assert.True(coolant < 1f);
            InGame.ClickScreen(run, screen, Widgets(screen, "CoolantPumpBtwn_Off")[0]);
            coolant = ship.ReactorCoolantLevelPercent;
            run.Frames(60);
            Assert.Equal(0, ship.ReactorCoolingPumpState);
            Assert.Equal(coolant, ship.ReactorCoolantLevelPercent);
            Assert.Empty(run.Errors);
        }
    }

    // With the oxygen refill switched off the crew's breathing draws the air down; switched on again ("on" sends its
    // own RPC) the refill makes it up and the reactor loses the freed power.
    [Fact]
    public void AuxSystemRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 4);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLEngineerAuxReactorScreen screen = Screen<PLEngineerAuxReactorScreen>(ship);
            UILabel[] labels = screen.MyRootPanel.GetComponentsInChildren<UILabel>(true).ToArray();
            run.Frames(60);
            float output = ship.MyStats.ReactorBoostedOutputMax;

            // (A toggle's hit box is centred on its label's anchor.)
            InGame.ClickScreen(run, screen, labels.Where(l => l.text == "Выкл").ElementAt(1), 0f, 0f);
            float air = ship.MyStats.OxygenLevel;
            run.Frames(120);
            Assert.True(ship.MyStats.OxygenLevel < air);

            air = ship.MyStats.OxygenLevel;
            LocalCloud.ClearRecord();
            InGame.ClickScreen(run, screen, labels.Where(l => l.text == "Вкл").ElementAt(1), 0f, 0f);
            run.Frames(120);
            Assert.True(ship.IsAuxSystemActive(1));
            Assert.Single(LocalCloud.Rpcs, rpc => rpc.methodName == "SetAuxReactorConfigOn");
            Assert.True(ship.MyStats.OxygenLevel > air);
            Assert.Equal(0f, ship.AuxOutputPowerAmount);
            Assert.Equal(output, ship.MyStats.ReactorBoostedOutputMax, 1);
            Assert.Empty(run.Errors);
        }
    }

    // Switch two before the cloak is 80% primed cancels the priming; the cloak lever's request engages the cloak at
    // once; starved of power (the science bar at its lowest) the cloak shuts itself down after 16 s.
    [Fact]
    public void CloakRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 4, EShipType.E_STARGAZER);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            int me = InGame.LocalPlayer().GetPlayerID();
            run.Frames(60);

            ship.CloakingPanel.PullSwitchOne(me);
            run.Frames(60);
            Assert.True(ship.CloakingSystemPrimeAmt > 0f);
            ship.CloakingPanel.PullSwitchTwo(me);
            run.Frames(1);
            Assert.False(ship.GetIsCloakingSystemBeingPrimed());
            Assert.False(ship.GetIsCloakingSystemActive());
            Assert.Equal(0f, ship.CloakingSystemPrimeAmt);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "CloakingSystemPanel_PullSwitchTwo_CancelPriming");

            PLEngineerReactorScreen reactor = Screen<PLEngineerReactorScreen>(ship);
            InGame.ClickScreen(run, reactor, Widgets(reactor, "Bar_Editable_Horizontal")[1], 0.01f, 0.5f, 3);
            // What the lever sends on a click (its look-at ray never hits headless).
            ship.photonView.RPC("ActivateCloakingSystem", PhotonTargets.MasterClient);
            run.Frames(1);
            Assert.True(ship.GetIsCloakingSystemActive());
            float cloakedAt = Time.time;
            run.Frames(60);
            Assert.Equal("Cloak\nNEEDS POWER", WorldText(ship, "CloakingScreenStatusLabel").text);
            InGame.Step(run, "the starved cloak shuts down", () => !ship.GetIsCloakingSystemActive(), 60 * 30);
            Assert.True(Time.time - cloakedAt >= PLCloakingSystem.LowPowerTime_Max);
            Assert.Empty(run.Errors);
        }
    }

    // EXTRACT sends one request per 2 s however often it is clicked; prev from the first component wraps to the last
    // on offer, next from there back to the first.
    [Fact]
    public void SalvageRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 4);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLShipInfoBase wreck = SpawnDerelict();
            InGame.Step(run, "the derelict is tagged", () => wreck.TagID != -1, 300);
            run.Frames(60);

            string first = WorldText(ship, "SHIPCOMP_NAME").text;
            WorldButton(ship, "prev_BTN").onClick.Invoke();
            run.Frames(2);
            string last = WorldText(ship, "SHIPCOMP_NAME").text;
            Assert.NotEqual(first, last);
            Assert.Contains(wreck.MyStats.AllComponents, c => c.Name == last);
            WorldButton(ship, "next_BTN").onClick.Invoke();
            run.Frames(2);
            Assert.Equal(first, WorldText(ship, "SHIPCOMP_NAME").text);

            LocalCloud.ClearRecord();
            WorldButton(ship, "EXTRACT_BTN").onClick.Invoke();
            run.Frames(30);
            WorldButton(ship, "EXTRACT_BTN").onClick.Invoke();
            run.Frames(2);
            Assert.Single(LocalCloud.Rpcs, rpc => rpc.methodName == "AttemptExtraction");
            Assert.Empty(run.Errors);
        }
    }

    // The depot offers no repair to a whole hull; the fixed deal (50 hull for 100) is refused with fewer than 100
    // credits; the automatic repair buys only what the crew's credits pay for at 2 a point, for all of them; with the
    // shields up again it offers no repair.
    [Fact]
    public void RepairDepotRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            LowerShields(run, ship);
            HailRepairDepot(run, ship);
            run.Frames(2);
            Assert.Equal(new[] { "Install Ship Components" }, ship.InteriorStatic.GetComponentsInChildren<UnityEngine.UI.Button>()
                .Where(b => b.name == "DHTC").Select(b => b.GetComponentInChildren<UnityEngine.UI.Text>().text));

            PLServer.Instance.CurrentCrewCredits = 15;
            // A light hit: a hull loss over 60 may spark the screens, and a spark's fire burns the captain at his station.
            Hit(ship, 50f, -1);
            run.Frames(20);
            float hull = ship.MyStats.HullCurrent;
            LocalCloud.ClearRecord();
            Choose(run, ship, "Repair 50 HULL for 100 Cr");
            run.Frames(20);
            Assert.DoesNotContain(LocalCloud.Rpcs, rpc => rpc.methodName == "ServerRepairHull");
            Assert.Equal(hull, ship.MyStats.HullCurrent);

            Choose(run, ship, "Repair 7 HULL for 15 Cr");
            run.Frames(20);
            Assert.Equal(Mathf.Ceil(hull + 7f), ship.MyStats.HullCurrent);
            Assert.Equal(0, PLServer.Instance.CurrentCrewCredits);

            PLServer.Instance.photonView.RPC("SetStartupSwitchStatus", PhotonTargets.All, ship.ShipID, 2, true);
            InGame.Step(run, "the shields are up", () => ship.ShieldIsActive, 60);
            run.Frames(160);
            Assert.Equal("We can’t repair your ship while your shields are up.", ship.CurrentHailTargetSelection.GetCurrentDialogueText());
            Assert.Equal(new[] { "Install Ship Components" }, ship.InteriorStatic.GetComponentsInChildren<UnityEngine.UI.Button>()
                .Where(b => b.name == "DHTC").Select(b => b.GetComponentInChildren<UnityEngine.UI.Text>().text));
            Assert.Empty(run.Errors);
        }
    }

    // A shot's hit on the ship, reported to the master as a projectile does (physical damage unless told, optionally
    // aimed at a main system).
    static void Hit(PLShipInfo ship, float damage, int systemID, EDamageType type = EDamageType.E_PHYSICAL)
    {
        PLServer.Instance.photonView.RPC("ServerTakeDamageProjectile", PhotonTargets.MasterClient, ship.ShipID, damage, false,
            Random.Range(1000, 100000), (int)type, systemID, -1, -1);
    }

    // An uncrewed ship of the current sector, spawned by the sector's encounter.
    static PLShipInfoBase SpawnDerelict()
    {
        var psi = new PLPersistantShipInfo(EShipType.E_INTREPID, 0, PLServer.GetCurrentSector(), 0, false, false, true);
        PLServer.Instance.AllPSIs.Add(psi);
        psi.CreateShipInstance(PLEncounterManager.Instance.GetCPEI());
        return psi.ShipInstance;
    }

    // The shields lever (the startup board's third) pulled down, as PLStartupSwitch sends it: the shield bubble drops
    // (the depot repairs no shielded ship).
    static void LowerShields(GameRun run, PLShipInfo ship)
    {
        PLServer.Instance.photonView.RPC("SetStartupSwitchStatus", PhotonTargets.All, ship.ShipID, 2, false);
        InGame.Step(run, "the shields are down", () => !ship.ShieldIsActive, 60);
    }

    // The captain, at the comms screen, hails the repair depot; its choices appear on the comms panel.
    static void HailRepairDepot(GameRun run, PLShipInfo ship)
    {
        PLCommsScreen comms = Screen<PLCommsScreen>(ship);
        UIWidget depot = null;
        InGame.Step(run, "the comms screen lists the repair depot", () => (depot = Widgets(comms, "Button")
            .FirstOrDefault(b => b.GetComponentInChildren<UILabel>().text == "Repair Depot")) != null, 60);
        InGame.ClickScreen(run, comms, depot);
        InGame.Step(run, "the depot answers", () => ship.CurrentHailTargetSelection is PLHailTarget_CustomRepairDepot
            && ship.InteriorStatic.GetComponentsInChildren<UnityEngine.UI.Button>().Any(b => b.name == "DHTC"), 60);
    }

    // The captain picks a choice of the hail on the comms panel (once it shows: the choices hide for 2.5 s after one is
    // picked).
    static void Choose(GameRun run, PLShipInfo ship, string label)
    {
        UnityEngine.UI.Button choice = null;
        InGame.Step(run, "the hail offers '" + label + "'", () => (choice = ship.InteriorStatic.GetComponentsInChildren<UnityEngine.UI.Button>()
            .FirstOrDefault(b => b.name == "DHTC" && b.GetComponentInChildren<UnityEngine.UI.Text>().text == label)) != null, 60 * 4);
        choice.onClick.Invoke();
    }

    // The ship's world-space panels (salvage, comms): a button or a text by name.
    static UnityEngine.UI.Button WorldButton(PLShipInfo ship, string name)
    {
        return ship.InteriorStatic.GetComponentsInChildren<UnityEngine.UI.Button>(true).Single(b => b.name == name);
    }

    static UnityEngine.UI.Text WorldText(PLShipInfo ship, string name)
    {
        return ship.InteriorStatic.GetComponentsInChildren<UnityEngine.UI.Text>(true).Single(t => t.name == name);
    }

    static T Screen<T>(PLShipInfo ship) where T : PLUIScreen
    {
        return ship.InteriorStatic.GetComponentInChildren<T>();
    }

    // A screen's widgets of that name, in the order the screen made them.
    static UIWidget[] Widgets(PLUIScreen screen, string name)
    {
        return screen.MyRootPanel.GetComponentsInChildren<UIWidget>(true).Where(w => w.name == name).ToArray();
    }

    // The distress signal's arrows: up, then down.
    static UITexture[] DistressArrows(PLEngineerCoolantScreen screen)
    {
        return screen.MyRootPanel.GetComponentsInChildren<UITexture>(true)
            .Where(t => t.mainTexture == PLGlobal.Instance.VerticalArrow_256).ToArray();
    }
}
