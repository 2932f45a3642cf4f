using System.Collections.Generic;
using System.Linq;
using PhotonStandIn;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// The away team's jobs from the program's start, in game as the captain: teleport (the ship's teleport screen),
// moving on foot (keys), pickups (the research ship's; from a planet's ground), the hand weapons and
// grenades, health, death and respawn, a planet's creature and hazard, the burrow arena (on the planet);
// then the rules they rest on.
public class AwayTeamJobsTests
{
    // The captain picks the hub station's teleporter on the ship's teleport screen: the player is in the station's
    // sub-hub, off the ship, standing on the teleporter; the station's teleport screen takes him back aboard.
    [Fact]
    public void TeleportsToTheStation()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLPlayer player = InGame.LocalPlayer();
            PLPawn pawn = player.GetPawn();
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            Assert.Same(ship.MyTLI, player.MyCurrentTLI);

            LocalCloud.ClearRecord();
            PLTeleportationTargetInstance teleporter = SelectTeleportTarget(run, "Teleporter");
            InGame.Step(run, "the pawn is on the station", () => pawn.CurrentShip == null, 120);

            Assert.Equal(9001, player.SubHubID);
            Assert.Same(teleporter.GetComponentInParent<PLTeleportationLocationInstance>(), player.MyCurrentTLI);
            Assert.True(Vector3.Distance(teleporter.transform.position, pawn.transform.position) < 1f);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "NetworkTeleportToSubHub" && (int)rpc.parameters[0] == 9001);
            // Off the ship in a sector with a strange radiating object, the pawn takes in radiation.
            PLSectorInfo sector = PLServer.GetCurrentSector();
            ESectorVisualIndication visual = sector.VisualIndication;
            sector.VisualIndication = ESectorVisualIndication.STRANGE_OBJECT_RAD;
            run.Frames(10);
            Assert.True(pawn.Radiation > 0f);
            sector.VisualIndication = visual;

            TradeMissionJobsTests.ToShip(run);
            Assert.Same(ship.MyTLI, player.MyCurrentTLI);
            Assert.Empty(run.Errors);
        }
    }

    // Teleporting with more ships about than the teleport screen has page dots (three): each two locations fill a
    // page, and the screen keeps drawing its pages.
    [Fact]
    public void TeleportScreenListsMorePagesThanItsDots()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            for (int i = 0; i < 6; i++)
            {
                BridgeJobsTests.SpawnShip(run, ship, crewless: true);
            }
            run.Frames(60);
            Assert.True(ship.GetAllTeleporterLocationInstances().Count > 6);
            Assert.Empty(run.Errors);
        }
    }

    // W walks the pawn the way its camera faces, sprinting (shift) goes faster and spends stamina, F switches the
    // flashlight and tells the others, Space lifts the pawn on its jetpack (spending fuel) and it lands back on the
    // floor, X beside the ship's suit puts the exosuit on.
    [Fact]
    public void MovesOnFoot()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLPawn pawn = InGame.LocalPlayer().GetPawn();
            PLController controller = pawn.MyController;
            // Stamina fills up after the spawn.
            run.Frames(300);
            Assert.Equal(1f, controller.Stamina);

            Vector3 start = pawn.transform.position;
            Engine.SetKey(KeyCode.W, true);
            run.Frames(60);
            Engine.SetKey(KeyCode.W, false);
            Vector3 walk = Flat(pawn.transform.position - start);
            Assert.True(walk.magnitude > 2f, "walked " + walk.magnitude);
            Assert.True(Vector3.Angle(walk, Flat(pawn.PawnCamera.forward)) < 5f);

            start = pawn.transform.position;
            Engine.SetKey(KeyCode.LeftShift, true);
            Engine.SetKey(KeyCode.W, true);
            run.Frames(60);
            Engine.SetKey(KeyCode.W, false);
            Engine.SetKey(KeyCode.LeftShift, false);
            Assert.True(Flat(pawn.transform.position - start).magnitude > walk.magnitude * 1.3f);
            Assert.True(controller.Stamina < 0.9f);

            bool light = pawn.Flashlight.enabled;
            LocalCloud.ClearRecord();
            Press(run, KeyCode.F);
            Assert.Equal(!light, pawn.Flashlight.enabled);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "SetFlashlightStatus" && (bool)rpc.parameters[0] == !light);

            float floor = pawn.transform.position.y;
            Engine.SetKey(KeyCode.Space, true);
            run.Frames(60);
            Engine.SetKey(KeyCode.Space, false);
            Assert.True(pawn.transform.position.y > floor + 5f);
            Assert.True(controller.JetpackFuel < 0.5f);
            run.Frames(180);
            Assert.Equal(floor, pawn.transform.position.y, 3);

            InGame.MovePawn(pawn, pawn.CurrentShip.ExosuitVisualAssets[0].transform.position);
            run.Frames(2);
            Press(run, KeyCode.X);
            InGame.Step(run, "the exosuit is put on", () => pawn.GetExosuitIsActive(), 120);

            Assert.Empty(run.Errors);
        }
    }

    // On the research ship warps leave research materials on its pickup spots (the master's roll, listed with the
    // pickups a moment later); the captain stands before each, looks at it and presses E: each is in the captain's
    // inventory, neither the chair nor the helm taken.
    [Fact]
    public void TakesTheResearchPickups()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0, EShipType.E_OUTRIDER);
            PLOutriderInfo ship = (PLOutriderInfo)PLEncounterManager.Instance.PlayerShip;
            PLPawn pawn = InGame.LocalPlayer().GetPawn();
            PLPawnInventory inventory = InGame.LocalPlayer().MyInventory;
            int materials = inventory.AllItems.Count(item => item.PawnItemType == EPawnItemType.E_RESEARCH_MAT);
            PLPickupObject[] shown = null;
            InGame.Step(run, "warps leave two research materials", () =>
            {
                ship.OnWarp();
                shown = ship.ResearchItemPickups.Where(p => !p.PickedUp && PLGameStatic.Instance.m_AllPickupObjects.Contains(p)).ToArray();
                return shown.Length >= 2;
            }, 1200);

            foreach (PLPickupObject pickup in shown)
            {
                InGame.MovePawn(pawn, pickup.transform.position + new Vector3(0f, -1f, 1.5f));
                run.Frames(1);
                Vector3 look = (pickup.transform.position - PLCameraSystem.GetCenterEyeAnchor().position).normalized;
                pawn.HorizontalMouseLook.RotationX = Mathf.Atan2(look.x, look.z) * Mathf.Rad2Deg;
                pawn.VerticalMouseLook.RotationY = 90f - Vector3.Angle(Vector3.up, look);
                run.Frames(1);
                Press(run, KeyCode.E);
                Assert.True(pickup.PickedUp, pickup.name);
            }
            Assert.Equal(materials + shown.Length, inventory.AllItems.Count(item => item.PawnItemType == EPawnItemType.E_RESEARCH_MAT));
            Assert.Equal(-1, ship.CaptainsChairPlayerID);
            Assert.Equal(-1, ship.GetCurrentShipControllerPlayerID());
            Assert.Empty(run.Errors);
        }
    }

    // The phase pistol (item key 2) fires a bolt on a click: the shot goes to the others and the gun heats up.
    [Fact]
    public void FiresThePhasePistol()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLPawnInventory inventory = InGame.LocalPlayer().MyInventory;
            InGame.Step(run, "the phase pistol is taken from the locker", () => inventory.AllItems.Any(item => item is PLPawnItem_PhasePistol), 300);
            Press(run, KeyCode.Alpha2);
            PLPawnItem_PhasePistol pistol = Assert.IsType<PLPawnItem_PhasePistol>(inventory.ActiveItem);

            LocalCloud.ClearRecord();
            Press(run, KeyCode.Mouse0);

            Assert.Single(LocalCloud.Rpcs, rpc => rpc.methodName == "PhasePistol_FireShot" && (int)rpc.parameters[1] == pistol.NetID);
            Assert.True(pistol.Heat > 0f);
            Assert.NotNull(Object.FindObjectOfType<PLBolt>());
            run.Frames(60);

            // The beam pistol and the hand cannon (as a shop hands them over, in item slots 5 and 6) spend ammo: a
            // click fires one beam, and one round of the hand cannon fires four pellets.
            int beamID = PLServer.Instance.PawnInvItemIDCounter++;
            inventory.UpdateItem(beamID, (int)EPawnItemType.E_PIERCING_BEAM_PISTOL, 0, 0, 4);
            int cannonID = PLServer.Instance.PawnInvItemIDCounter++;
            inventory.UpdateItem(cannonID, (int)EPawnItemType.E_HAND_SHOTGUN, 0, 0, 5);
            Press(run, KeyCode.Alpha5);
            PLPawnItem beam = Assert.IsType<PLPawnItem_PierceLaserPistol>(inventory.ActiveItem);
            LocalCloud.ClearRecord();
            Press(run, KeyCode.Mouse0);
            Assert.Single(LocalCloud.Rpcs, rpc => rpc.methodName == "PhasePistol_FireShot" && (int)rpc.parameters[1] == beamID);
            Assert.Equal(beam.AmmoMax - 1, beam.AmmoCurrent);
            Assert.True(beam.Heat > 0f);
            Press(run, KeyCode.Alpha6);
            PLPawnItem cannon = Assert.IsType<PLPawnItem_HandShotgun>(inventory.ActiveItem);
            LocalCloud.ClearRecord();
            Press(run, KeyCode.Mouse0);
            Assert.Equal(4, LocalCloud.Rpcs.Count(rpc => rpc.methodName == "PhasePistol_FireShot" && (int)rpc.parameters[1] == cannonID));
            Assert.Equal(cannon.AmmoMax - 1, cannon.AmmoCurrent);
            Assert.True(cannon.Heat > 0.5f, "four pellets heat the hand cannon by 0.56: " + cannon.Heat);
            // The last round in the magazine fires too.
            cannon.AmmoCurrent = 1;
            float heat = cannon.Heat;
            Press(run, KeyCode.Mouse0);
            Assert.Equal(0, cannon.AmmoCurrent);
            Assert.True(cannon.Heat > heat + 0.5f, "the last round fires four pellets: " + cannon.Heat);
            Press(run, KeyCode.Alpha5);
            beam.AmmoCurrent = 1;
            heat = beam.Heat;
            Press(run, KeyCode.Mouse0);
            Assert.Equal(0, beam.AmmoCurrent);
            Assert.True(beam.Heat > heat, "the last round fires a beam: " + beam.Heat);
            run.Frames(60);
            Assert.Empty(run.Errors);
        }
    }

    // A pulse grenade (as a shop hands one over, in item slot 6) is thrown on a click: the throw goes to the
    // others and one grenade is spent; it lies live until a right-click sets it off: the ship's system console beside
    // the pawn takes damage; emptied, the launcher fills again at the ship's ammo refill. A mini grenade (slot 5) left
    // alone goes off by itself when its fuse runs out; an anti-fire grenade puts a fire out.
    [Fact]
    public void ThrowsAPulseGrenade()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLPawn pawn = InGame.LocalPlayer().GetPawn();
            PLPawnInventory inventory = InGame.LocalPlayer().MyInventory;
            int netID = PLServer.Instance.PawnInvItemIDCounter++;
            inventory.UpdateItem(netID, (int)EPawnItemType.E_PULSE_GRENADE, 0, 0, 5);
            PLMainSystem system = PLEncounterManager.Instance.PlayerShip.RepairableSystemInstances[1].MySystem;
            InGame.MovePawn(pawn, system.MyInstance.transform.position);
            Press(run, KeyCode.Alpha6);
            PLPawnItem_PulseGrenade launcher = Assert.IsType<PLPawnItem_PulseGrenade>(inventory.ActiveItem);
            float health = system.Health;

            LocalCloud.ClearRecord();
            Press(run, KeyCode.Mouse0);
            Assert.Single(LocalCloud.Rpcs, rpc => rpc.methodName == "PulseGrenade_FireShot" && (int)rpc.parameters[1] == netID);
            Assert.Equal(launcher.AmmoMax - 1, launcher.AmmoCurrent);
            run.Frames(60);
            Assert.NotNull(Object.FindObjectOfType<PLPulseGrenadeInstance>());
            Assert.Equal(health, system.Health);
            Press(run, KeyCode.Mouse1);
            Assert.Null(Object.FindObjectOfType<PLPulseGrenadeInstance>());
            Assert.True(system.Health < health);

            // Emptied, the launcher fills again beside the ship's ammo refill, a fifth of its ammo every 2 s, the
            // supply told to the master; the ship's supply spent, it stops.
            PLAmmoRefill refill = PLEncounterManager.Instance.PlayerShip.MyAmmoRefills.Single();
            launcher.AmmoCurrent = 0;
            InGame.MovePawn(pawn, refill.transform.position + Vector3.right);
            InGame.Step(run, "the launcher is refilled", () => launcher.AmmoCurrent == 3, 60 * 3);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "RemoveAmmoSupply");
            Assert.Equal(0.975f, refill.SupplyAmount, 3);
            refill.SupplyAmount = 0f;
            run.Frames(60 * 3);
            Assert.Equal(3, launcher.AmmoCurrent);
            InGame.MovePawn(pawn, system.MyInstance.transform.position);

            int miniID = PLServer.Instance.PawnInvItemIDCounter++;
            inventory.UpdateItem(miniID, (int)EPawnItemType.E_MINI_GRENADE, 0, 0, 4);
            Press(run, KeyCode.Alpha5);
            Assert.IsType<PLPawnItem_MiniGrenade>(inventory.ActiveItem);
            health = system.Health;
            Press(run, KeyCode.Mouse0);
            run.Frames(60);
            Assert.NotNull(Object.FindObjectOfType<PLMiniGrenadeInstance>());
            InGame.Step(run, "the mini grenade's fuse runs out", () => Object.FindObjectOfType<PLMiniGrenadeInstance>() == null, 60 * 15);
            Assert.True(system.Health < health);

            // An anti-fire grenade (in the pulse launcher's slot, unequipped) damps a fire while it lies in it, and sets
            // the fire back when it goes off. (The stand-ins don't fly the throw: the fire is made where the grenade
            // lies, as the host sends a joining client each fire.)
            inventory.UpdateItem(netID, (int)EPawnItemType.E_PULSE_GRENADE, 0, 0, -1);
            inventory.UpdateItem(PLServer.Instance.PawnInvItemIDCounter++, (int)EPawnItemType.E_ANTIFIRE_GRENADE, 0, 0, 5);
            Press(run, KeyCode.Alpha6);
            Assert.IsType<PLPawnItem_AntiFireGrenade>(inventory.ActiveItem);
            Press(run, KeyCode.Mouse0);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            int fireID = PLServer.Instance.ServerFireIDCounter++;
            Vector3 lies = Object.FindObjectOfType<PLAntiFireGrenadeInstance>().transform.position;
            PLServer.Instance.photonView.RPC("ClientCreateFireAtLoc_WithIntensity", PhotonTargets.All, ship.ShipID, lies, fireID, 3f);
            PLFire fire = ship.AllFires[fireID];
            float intensity = fire.Intensity;
            run.Frames(60);
            Assert.True(fire.Intensity < intensity, "the fire grew to " + fire.Intensity);
            intensity = fire.Intensity;
            Press(run, KeyCode.Mouse1);
            Assert.Null(Object.FindObjectOfType<PLAntiFireGrenadeInstance>());
            Assert.True(fire.Intensity < intensity - 1.5f, "the fire went from " + intensity + " to " + fire.Intensity);
            Assert.Empty(run.Errors);
        }
    }

    // The scientist takes the scanner from the locker (item key 5); held on the planet, its radar shows the
    // creature's blip in red and the crew's (the pawn's own) in green, and a click steps the zoom.
    [Fact]
    public void ScansWithTheScanner()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 2);
            PLPlayer player = InGame.LocalPlayer();
            PLPawn pawn = player.GetPawn();
            InGame.Step(run, "the scanner is taken from the locker", () => player.MyInventory.AllItems.Any(item => item is PLPawnItem_Scanner), 300);
            WarpToPlanet(run);
            InGame.Step(run, "a creature spawns", () => Object.FindObjectOfType<PLSpider>() != null, 60 * 5);
            SelectTeleportTarget(run, "Landing Site");
            InGame.Step(run, "the pawn is on the planet", () => player.OnPlanet && pawn.CurrentShip == null, 120);
            Press(run, KeyCode.Alpha5);
            Assert.IsType<PLPawnItem_Scanner>(player.MyInventory.ActiveItem);
            PLScanner radar = PLGlobal.Instance.ScannerRootObject.GetComponent<PLScanner>();
            run.Frames(60);
            UITexture[] blips = radar.RadarBG.GetComponentsInChildren<UITexture>().Where(t => t.name.StartsWith("Target_Scanner")).ToArray();
            Assert.Contains(blips, blip => blip.color == new Color(1f, 0f, 0f, blip.alpha) && blip.alpha > 0f);
            Assert.Contains(blips, blip => blip.color == new Color(0f, 1f, 0f, blip.alpha) && blip.alpha > 0f);
            Assert.Equal("ZOOM LEVEL: 1 / 3", radar.ZoomText.text);
            Press(run, KeyCode.Mouse0);
            Assert.Equal("ZOOM LEVEL: 2 / 3", radar.ZoomText.text);
            Assert.Empty(run.Errors);
        }
    }

    // Damage lowers the pawn's health; killed beside the scientist bot, the pawn lies dead and the died screen shows
    // until the bot revives it (once a warp: the crew has warped once); then a fire by a damaged system burns it to death,
    // the died screen tells the cause, and the ship's atrium respawns the player with a new pawn and the screen closes; a
    // team-heal biscuit eaten shows its ring under the pawn.
    [Fact]
    public void DiesAndRespawns()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLPlayer player = InGame.LocalPlayer();
            PLPawn pawn = player.GetPawn();
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLSectorInfo hub = PLServer.GetCurrentSector();
            Jump(run, ship, hub, hub.Neighbors.First(n => n.VisualIndication == ESectorVisualIndication.NONE
                && (n.Position - hub.Position).magnitude < ship.MyStats.WarpRange));
            PLServer.Instance.photonView.RPC("ServerAddCrewBotPlayer", PhotonTargets.MasterClient, 2);
            run.Frames(2);
            PLPawn bot = PLServer.Instance.AllPlayers.Single(p => p.IsBot).GetPawn();
            InGame.MovePawn(pawn, bot.transform.position + Vector3.forward);

            pawn.photonView.RPC("TakeDamage", PhotonTargets.All, 30f, true, -1);
            run.Frames(2);
            Assert.True(pawn.Health < pawn.MaxHealth && pawn.Health > 0f);
            pawn.photonView.RPC("TakeDamage", PhotonTargets.All, 500f, true, -1);
            run.Frames(2);
            Assert.True(pawn.IsDead);
            InGame.Step(run, "the died screen shows", () => TopMenu() is PLPlayerDiedMenu, 10);
            InGame.Step(run, "the bot revives the player", () => !pawn.IsDead, 60 * 5);
            Assert.Same(pawn, PLNetworkManager.Instance.MyLocalPawn);
            Assert.Equal(pawn.MaxHealth * 0.25f, pawn.Health);
            Assert.Null(TopMenu());

            // Engineering catches fire on the floor by its console, as a damaged system does.
            PLServer.Instance.CreateFireAtSystem(ship.EngineeringSystem);
            run.Frames(2);
            Vector3 fire = ship.EngineeringSystem.MyFire.transform.position;
            InGame.MovePawn(pawn, new Vector3(fire.x, pawn.transform.position.y, fire.z));
            InGame.Step(run, "the fire kills the pawn", () => pawn.IsDead, 60 * 5);
            InGame.Step(run, "the died screen shows", () => TopMenu() is PLPlayerDiedMenu, 10);
            run.Frames(2);
            Assert.Contains("Fire", PLUIDynamicBasicMenu.Instance.Visuals.GetComponentsInChildren<Text>().Select(t => t.text));

            InGame.Step(run, "the player respawns", () => player.GetPawn() != null && player.GetPawn() != pawn && !player.GetPawn().IsDead,
                60 * (int)(PLAtrium.PlayerProcessingTimeLimit + 5f));
            run.Frames(2);
            Assert.Same(ship, player.GetPawn().CurrentShip);
            Assert.Same(player.GetPawn(), PLNetworkManager.Instance.MyLocalPawn);
            Assert.Equal(player.GetPawn().MaxHealth, player.GetPawn().Health);
            Assert.Null(TopMenu());

            // A healberry crumble biscuit eaten (Use on the tab menu's inventory page) heals the crew around the pawn,
            // its ring shown under it.
            int netID = PLServer.Instance.PawnInvItemIDCounter++;
            player.MyInventory.UpdateItem(netID, (int)EPawnItemType.E_FOOD, (int)EFoodType.HEALBERRY_CRUMBLE_BISCUIT, 0, -1);
            Press(run, KeyCode.Tab);
            PLTabMenu.Instance.SelectTab(2);
            run.Frames(2);
            string biscuit = player.MyInventory.GetItemAtNetID(netID).GetItemName();
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(PLTabMenu.Instance.InventoryGrid
                .GetComponentsInChildren<Button>().First(b => b.GetComponentInChildren<Text>().text == biscuit).gameObject);
            run.Frames(2);
            PLTabMenu.Instance.ClickUseItem();
            run.Frames(2);
            Assert.Equal(EPawnStatusEffectType.HEAL_TEAM, player.GetPawn().MyStatusEffects.Single().Type);
            Assert.NotNull(player.GetPawn().transform.Find("HealBerryAOE(Clone)"));
            Assert.Empty(run.Errors);
        }
    }

    // The crew warps to a planet and the captain teleports down; the surface's ground pickups register, and E by
    // each takes it: the ship component and the random one go into the ship's cargo, the pawn item into the player's
    // inventory; each is marked taken in the sector's record, and the component's model hides. The surface's teleport
    // screen takes the captain back aboard.
    [Fact]
    public void PicksUpFromTheGround()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLPlayer player = InGame.LocalPlayer();
            PLPawn pawn = player.GetPawn();
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            WarpToPlanet(run);
            SelectTeleportTarget(run, "Landing Site");
            InGame.Step(run, "the pawn is on the planet", () => player.OnPlanet && pawn.CurrentShip == null, 120);
            PLGameStatic statics = PLGameStatic.Instance;
            InGame.Step(run, "the ground pickups register", () => statics.m_AllPickupRandomComponents.Any(), 120);
            // A random pickup's roll gives a part 2 times in 5 (else it lies empty): if it lies empty, the master's roll
            // again, from a seed with which it does.
            if (!statics.m_AllPickupRandomComponents.Single().RandCompSetup)
            {
                Engine.SeedRandom(4);
                statics.m_AllPickupRandomComponents.Single().SetupRandComp();
            }
            PLPersistantEncounterData record = PLEncounterManager.Instance.GetCPEI().MyPersistantData;
            List<PLShipComponent> cargo = ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_CARGO, true);
            int stowed = cargo.Count;
            LocalCloud.ClearRecord();

            PLPickupComponent component = statics.m_AllPickupComponents.Single();
            PickUp(run, pawn, component.transform.position);
            Assert.True(component.PickedUp);
            Assert.False(component.VisibleObject.activeSelf);
            Assert.True(record.PickupComponentPersistantData[component.PickupID]);
            cargo = ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_CARGO, true);
            Assert.Equal(stowed + 1, cargo.Count);
            Assert.Contains(cargo, c => c.ActualSlotType == component.ItemType);

            PLPickupObject item = statics.m_AllPickupObjects.Single();
            PickUp(run, pawn, item.transform.position);
            Assert.True(item.PickedUp);
            Assert.True(record.PickupObjectPersistantData[item.PickupID]);
            Assert.Contains(player.MyInventory.AllItems, i => i.PawnItemType == item.ItemType);

            PLPickupRandomComponent random = statics.m_AllPickupRandomComponents.Single();
            PickUp(run, pawn, random.transform.position);
            Assert.True(random.PickedUp);
            Assert.True(record.PickupRandomComponentPersistantData[random.PickupID]);
            cargo = ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_CARGO, true);
            Assert.Equal(stowed + 2, cargo.Count);
            Assert.Contains(cargo, c => c.GetItemName() == random.GetCompName());
            Assert.Equal(new[] { "AttemptToPickupComponentAtID", "AttemptToPickupObjectAtID", "AttemptToPickupRandomComponentAtID" },
                LocalCloud.Rpcs.Select(rpc => rpc.methodName).Where(name => name.StartsWith("AttemptToPickup")));
            TradeMissionJobsTests.ToShip(run);
            Assert.Empty(run.Errors);
        }
    }

    // In a planet's sector the encounter spawns a creature at the surface's "SpiderSpawn"
    // marker and it stands on the planet's ground; the captain teleports down and the phase pistol's bolt hits it: it
    // loses health, and bites the pawn beside it. The surface's radiation zone hurts the pawn standing in it.
    [Fact]
    public void FightsAPlanetCreature()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLPlayer player = InGame.LocalPlayer();
            PLPawn pawn = player.GetPawn();
            PLPawnInventory inventory = player.MyInventory;
            InGame.Step(run, "the phase pistol is taken from the locker", () => inventory.AllItems.Any(item => item is PLPawnItem_PhasePistol), 300);
            WarpToPlanet(run);
            Transform marker = ((PLGamePlanet)PLNetworkManager.Instance.CurrentGame).PlanetRoot.transform.Find("SpiderSpawn");
            PLSpider spider = null;
            InGame.Step(run, "a creature spawns", () => (spider = Object.FindObjectOfType<PLSpider>()) != null, 60 * 5);
            // It came out at the marker.
            Assert.True(Vector3.Distance(marker.position, spider.transform.position) < 0.1f);
            Assert.Contains(spider, PLGameStatic.Instance.AllCreatures);

            SelectTeleportTarget(run, "Landing Site");
            InGame.Step(run, "the pawn is on the planet", () => player.OnPlanet && pawn.CurrentShip == null, 120);
            Press(run, KeyCode.Alpha2);
            // It stands on the ground, at the marker's height (the floor is a pawn's height below it).
            Assert.True(spider.MyCharacterController.isGrounded);
            Assert.Equal(marker.position.y, spider.transform.position.y, 2);
            LocalCloud.ClearRecord();
            Face(run, pawn, spider.transform.position, 2f);
            float health = spider.Health;
            Press(run, KeyCode.Mouse0);
            InGame.Step(run, "the bolt hits the creature", () => spider.Health < health, 60);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "TakeBoltDamage");
            // Beside the pawn, it turns to it and bites.
            health = pawn.Health;
            InGame.Step(run, "the creature bites the pawn", () => pawn.Health < health, 60 * 3);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "MeleeAttack");

            // The beam pistol (as a shop hands one over, in item slot 5) hurts every hostile on its line: a second
            // creature (as the encounter spawns one) behind the first loses health to the same shot.
            inventory.UpdateItem(PLServer.Instance.PawnInvItemIDCounter++, (int)EPawnItemType.E_PIERCING_BEAM_PISTOL, 0, 0, 4);
            Press(run, KeyCode.Alpha5);
            PLSpider behind = PhotonNetwork.Instantiate("NetworkPrefabs/Spider", spider.transform.position, Quaternion.identity, 0, null).GetComponent<PLSpider>();
            Face(run, pawn, spider.transform.position, 2f);
            behind.transform.position = spider.transform.position + PLCameraSystem.GetCenterEyeAnchor().forward * 3f;
            health = spider.Health;
            float behindHealth = behind.Health;
            Press(run, KeyCode.Mouse0);
            Assert.True(spider.Health < health && behind.Health < behindHealth, spider.Health + " and " + behind.Health);

            // The pawn stands near the edge of the radiation zone (it is strongest there) for a second.
            PLRadiationRadius zone = Object.FindObjectOfType<PLRadiationRadius>();
            health = pawn.Health;
            for (int i = 0; i < 60; i++)
            {
                pawn.transform.position = zone.transform.position + Vector3.right * zone.RaditationMaxRange * 0.9f;
                run.Frames(1);
            }
            Assert.True(pawn.Health < health, "health " + pawn.Health + " from " + health);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "TakeRadiationDamage");
            Assert.Empty(run.Errors);
        }
    }

    // Each creature and ground turret a planet encounter's markers spawn, by its prefab name, as the encounter
    // spawns it (at the marker, under its parent), the captain 4 ahead: it is counted, stands at the marker's height,
    // loses health to a bolt and attacks (a bite, an acid spit or missiles that hit the pawn, a walker's start-up; not
    // the twisters or a lone turret); the land drone carries its two turrets. Then each bandit robot: it stands at the
    // marker's height, shoots the captain and loses health to a bolt. The captain is healed between them.
    [Fact]
    public void MeetsEachPlanetCreature()
    {
        var attacks = new Dictionary<string, string>
        {
            { "Spider_Blue", "MeleeAttack" }, { "LargeRat", "MeleeAttack" }, { "LargeRat_Rad", "MeleeAttack" },
            { "LargeSlime", "MeleeAttack" }, { "LargeSlime_Lava", "MeleeAttack" }, { "Ant_Drone", "MeleeAttack" },
            { "Ant_Drone_Glowing", "MeleeAttack" }, { "Ant_Drone_Toxic", "MeleeAttack" }, { "Ant_Ravager", "FireProj" },
            { "Raptor", "MeleeAttack" }, { "WasteWasp_01", "MeleeAttack" }, { "FrozenMonster", "MeleeAttack" },
            { "BrainCreature_01", "MeleeAttack" }, { "RobotWalker", "Startup" }, { "RobotWalkerLarge", "Startup" },
            { "BanditLandDrone", "FireProj" }, { "Twister", null }, { "SnowTwister", null }, { "FireTwister", null },
            { "SandTwister", null }, { "SandTwisterSmall", null }, { "GroundTurret", null }, { "GroundTurretFloor", null },
        };
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLPlayer player = InGame.LocalPlayer();
            PLPawn pawn = player.GetPawn();
            WarpToPlanet(run);
            SelectTeleportTarget(run, "Landing Site");
            InGame.Step(run, "the pawn is on the planet", () => player.OnPlanet && pawn.CurrentShip == null, 120);
            Transform marker = ((PLGamePlanet)PLNetworkManager.Instance.CurrentGame).PlanetRoot.transform.Find("SpiderSpawn");
            PhotonNetwork.Destroy(Object.FindObjectOfType<PLSpider>().gameObject);
            foreach (KeyValuePair<string, string> entry in attacks)
            {
                pawn.Health = pawn.MaxHealth;
                InGame.MovePawn(pawn, marker.position + Vector3.forward * 4f);
                LocalCloud.ClearRecord();
                GameObject spawned = PhotonNetwork.Instantiate("NetworkPrefabs/" + entry.Key, marker.position, marker.rotation, 0, null);
                spawned.transform.parent = marker.parent;
                PLPersistantEncounterInstance.SetupTarget(spawned, marker);
                PLCombatTarget target = spawned.GetComponent<PLCombatTarget>();
                int view = target.photonView.viewID;
                if (entry.Value == null)
                {
                    run.Frames(60 * 2);
                }
                else
                {
                    InGame.Step(run, entry.Key + " attacks", () => LocalCloud.Rpcs.Any(rpc => rpc.viewID == view && rpc.methodName == entry.Value), 60 * 8);
                }
                if (entry.Value == "MeleeAttack")
                {
                    InGame.Step(run, entry.Key + " hurts the pawn", () => pawn.Health < pawn.MaxHealth, 60);
                }
                if (entry.Value == "FireProj")
                {
                    InGame.Step(run, entry.Key + "'s shot hits the pawn", () => LocalCloud.Rpcs.Any(rpc => rpc.viewID == pawn.photonView.viewID
                        && rpc.methodName == "TakeBoltDamage" && (int)rpc.parameters[2] == target.CombatTargetID), 60 * 4);
                }
                Assert.True(target is PLGroundTurret turret ? PLGameStatic.Instance.AllGroundTurrets.Contains(turret)
                    : PLGameStatic.Instance.AllCreatures.Contains((PLCreature)target), entry.Key);
                Assert.Equal(marker.position.y, spawned.transform.position.y, 1);
                float health = target.Health;
                target.photonView.RPC("TakeBoltDamage", PhotonTargets.All, 10f, 0, pawn.CombatTargetID, false);
                Assert.True(target.Health < health, entry.Key);
                PLGroundTurret[] carried = Object.FindObjectsOfType<PLGroundTurret>().Where(t => t.Owner == target).ToArray();
                Assert.Equal(entry.Key == "BanditLandDrone" ? 2 : entry.Key == "RobotWalker" ? 2 : entry.Key == "RobotWalkerLarge" ? 4 : 0, carried.Length);
                foreach (PLGroundTurret carriedTurret in carried)
                {
                    PhotonNetwork.Destroy(carriedTurret.gameObject);
                }
                PhotonNetwork.Destroy(spawned);
                run.Frames(1);
            }

            // The bandits, each a bot player of team 1 in the surface's sub-hub with a phase pistol and its robot pawn by
            // prefab name, as an encounter's bandit and robot guard markers spawn them.
            foreach (string name in new[] { "PLRoboticPawn_MetalBandit", "PLRoboticPawn_HeavyMetalBandit", "PLRoboticPawn_EliteMetalBandit", "PLRoboticPawn" })
            {
                pawn.Health = pawn.MaxHealth;
                InGame.MovePawn(pawn, marker.position + Vector3.forward * 4f);
                GameObject botObject = PhotonNetwork.Instantiate("NetworkPrefabs/PLPlayer", Vector3.zero, Quaternion.identity, 0, null);
                PLPlayer bot = botObject.GetComponent<PLPlayer>();
                bot.SetPlayerID(PLServer.Instance.GetLowestAvailableBotPlayerID());
                bot.IsBot = true;
                bot.SetSubHubAndTTIID(player.SubHubID, 0);
                bot.TeamID = 1;
                bot.MyBot = botObject.AddComponent<PLBanditBot>();
                bot.MyBot.PlayerOwner = bot;
                bot.MyBot.AttackRange = 20f;
                PLNetworkManager.Instance.CurrentGame.SpawnSimpleCombatBotAtTransformForPlayer(marker.position, bot, name);
                bot.MyInventory.UpdateItem(PLServer.Instance.PawnInvItemIDCounter++, 2, 0, 1, 1);
                PLPawn bandit = bot.GetPawn();
                InGame.Step(run, name + " shoots the captain", () => LocalCloud.Rpcs.Any(rpc => rpc.viewID == pawn.photonView.viewID
                    && rpc.methodName == "TakeBoltDamage" && (int)rpc.parameters[2] == bandit.CombatTargetID), 60 * 8);
                Assert.Equal(marker.position.y, bandit.transform.position.y, 1);
                float health = bandit.Health;
                bandit.photonView.RPC("TakeBoltDamage", PhotonTargets.All, 10f, 0, pawn.CombatTargetID, false);
                Assert.True(bandit.Health < health, name);
                PhotonNetwork.Destroy(bandit.gameObject);
                PhotonNetwork.Destroy(botObject);
                run.Frames(1);
            }
            Assert.Empty(run.Errors);
        }
    }

    // On the snow train planet: the crew warps there (the master's NetworkBeginWarp, as its /warpto sends it) and the
    // captain teleports down: the pawn stays on the train, the far view rides from "TrainStart" along the track, 5 units a
    // second; killed there, the pawn's view turns to its appearance camera.
    [Fact]
    public void RidesTheSnowTrain()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLPlayer player = InGame.LocalPlayer();
            PLPawn pawn = player.GetPawn();
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLSectorInfo train = PLGlobal.Instance.Galaxy.AllSectorInfos.Values.First(s => s.VisualIndication == ESectorVisualIndication.SNOW_TRAIN);
            BridgeJobsTests.WarpTo(run, ship, train);
            SelectTeleportTarget(run, "Landing Site");
            InGame.Step(run, "the pawn is on the planet", () => player.OnPlanet && pawn.CurrentShip == null, 120);

            PLCameraSystem cameras = PLCameraSystem.Instance;
            Assert.Equal("TrainStart", cameras.CurrentTransformFar.name);
            float x = cameras.CurrentTransformPositionOffsetFar.x;
            run.Frames(60 * 2);
            // 10 units on in 2 s (the track repeats every 610 s, 3,050 units).
            Assert.InRange(Mathf.Repeat(cameras.CurrentTransformPositionOffsetFar.x - x, 3050f), 9.9f, 10.1f);
            Assert.True(player.OnPlanet);
            // Hurt to 1 health, the pawn stands in the surface's radiation zone until the dose kills it in its own update,
            // so the camera sees it dead that frame.
            pawn.Health = 1f;
            PLRadiationRadius zone = Object.FindObjectOfType<PLRadiationRadius>();
            for (int i = 0; i < 60 * 5 && !pawn.IsDead; i++)
            {
                pawn.transform.position = zone.transform.position + Vector3.right * zone.RaditationMaxRange * 0.9f;
                run.Frames(1);
            }
            Assert.True(pawn.IsDead);
            Assert.Equal(pawn.PawnCustomAppearanceCamera.position, cameras.CurrentTransformPositionOffsetNear);
            Assert.Empty(run.Errors);
        }
    }

    // At the burrow's gate on the planet the captain signs up on the arena's screen (enter, then confirm the 100
    // credits): the crew pays, the pawn is taken to the arena's start; the wave's creature comes out; once it is dead
    // the arena is won: 50,000 credits, the pawn is taken out to the exit, and the sector's record keeps it cleared.
    // The arena's screens follow it: the status setting up the wave (1 of the arena's 1), then the enemy spawned, the
    // player IN, and FIGHT!. The burrow's teleport screen takes the captain back aboard.
    [Fact]
    public void WinsTheBurrowArena()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLPlayer player = InGame.LocalPlayer();
            PLPawn pawn = player.GetPawn();
            PLServer.Instance.CurrentCrewCredits = 1000;
            WarpToPlanet(run);
            SelectTeleportTarget(run, "Arena Gate");
            InGame.Step(run, "the pawn is at the burrow", () => player.SubHubID == 9002, 120);
            PLBurrowArenaSignupScreen signup = Object.FindObjectOfType<PLBurrowArenaSignupScreen>();
            PLBurrowArena arena = signup.MyArena;

            LocalCloud.ClearRecord();
            InGame.ClickScreen(run, signup, "Enter_Tournament");
            InGame.ClickScreen(run, signup, "Enter_Tournament_Actual");
            run.Frames(2);
            Assert.True(arena.ArenaIsActive);
            Assert.Equal(900, PLServer.Instance.CurrentCrewCredits);
            Assert.True(pawn.SpawnedInArena);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "AddCrewWarning" && (string)rpc.parameters[0] == "WELCOME TO THE ARENA!");
            InGame.Step(run, "the pawn is at the arena's start", () => Vector3.Distance(pawn.transform.position, arena.PlayerSpawnLoc.position) < 3f, 60);
            // An emptied grenade launcher fills again at the arena's ammo refill, from the ship's supply.
            player.MyInventory.UpdateItem(PLServer.Instance.PawnInvItemIDCounter++, (int)EPawnItemType.E_PULSE_GRENADE, 0, 0, 6);
            PLPawnItem launcher = player.MyInventory.AllItems.OfType<PLPawnItem_PulseGrenade>().Single();
            launcher.AmmoCurrent = 0;

            PLCreature creature = null;
            var status = Object.FindObjectOfType<PLBurrowArenaStatusScreen>();
            string[] Labels(PLUIScreen screen) => screen.MyRootPanel.GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToArray();
            InGame.Step(run, "the status screen sets up the wave", () => status.MainLabel.text == "Setting up the arena . . .", 60 * 8);
            string[] stats = Labels(Object.FindObjectOfType<PLBurrowArenaStatsScreen>());
            Assert.Equal(new[] { "1", arena.Arenas[0].Waves.Count.ToString() }, stats.Skip(1).Take(2));
            InGame.Step(run, "the wave's creature comes out", () => (creature = arena.SpawnedPawns.OfType<PLCreature>().FirstOrDefault()) != null, 60 * 20);
            InGame.Step(run, "the status screen reads FIGHT!", () => status.MainLabel.text == "FIGHT!", 120);
            Assert.Equal("1", Object.FindObjectOfType<PLBurrowArenaScoreScreen>().EnemyCountValue.text);
            string[] players = Labels(Object.FindObjectOfType<PLBurrowArenaPlayersScreen>());
            Assert.Equal(new[] { player.GetPlayerName(false), "IN", "-" }, players.Take(3));
            Assert.True(launcher.AmmoCurrent >= 3);
            Assert.True(PLEncounterManager.Instance.PlayerShip.MyAmmoRefills.Single().SupplyAmount < 1f);
            // The stats screen's wave timer reads minutes and seconds (the pawn is kept alive while the wave lasts).
            InGame.Step(run, "the wave timer passes 45 s", () =>
            {
                pawn.Health = pawn.MaxHealth;
                return arena.GetWaveTimer() >= 45f;
            }, 60 * 45);
            run.Frames(1);
            Assert.Matches("^00:4[5-9]$", Labels(Object.FindObjectOfType<PLBurrowArenaStatsScreen>()).Last());
            // A bolt's hit, as the shooter's bolt reports it.
            creature.photonView.RPC("TakeBoltDamage", PhotonTargets.All, 1000f, 1, pawn.CombatTargetID, false);
            InGame.Step(run, "the arena is won", () => arena.GetArenaIDCleared() == 0, 60 * 10);
            InGame.Step(run, "the pawn is taken to the exit", () => Vector3.Distance(pawn.transform.position, arena.PlayerExitLoc.position) < 3f, 60);

            Assert.False(arena.ArenaIsActive);
            Assert.Equal(50900, PLServer.Instance.CurrentCrewCredits);
            Assert.Equal("0", PLEncounterManager.Instance.GetCPEI().MyPersistantData.MiscPersistantData["BurrowArena_ArenaIDCleared"]);
            Assert.False(pawn.SpawnedInArena);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "AddCrewWarning" && (string)rpc.parameters[0] == "YOU SURVIVED THE ARENA!");
            TradeMissionJobsTests.ToShip(run);
            Assert.Empty(run.Errors);
        }
    }

    // Held fire keeps the phase pistol shooting, paced rather than every frame, until it overheats; overheated it doesn't
    // fire however long the click is held.
    [Fact]
    public void PhasePistolOverheats()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLPawnInventory inventory = InGame.LocalPlayer().MyInventory;
            InGame.Step(run, "the phase pistol is taken from the locker", () => inventory.AllItems.Any(item => item is PLPawnItem_PhasePistol), 300);
            Press(run, KeyCode.Alpha2);
            PLPawnItem pistol = inventory.ActiveItem;

            LocalCloud.ClearRecord();
            int from = Time.frameCount;
            Engine.SetKey(KeyCode.Mouse0, true);
            InGame.Step(run, "the pistol overheats", () => pistol.IsOverheated, 600);
            int shots = LocalCloud.Rpcs.Count(rpc => rpc.methodName == "PhasePistol_FireShot");
            Assert.True(shots > 1);
            Assert.True(shots * 4 < Time.frameCount - from, shots + " shots in " + (Time.frameCount - from) + " frames");
            run.Frames(30);
            Engine.SetKey(KeyCode.Mouse0, false);
            run.Frames(1);
            Assert.Equal(shots, LocalCloud.Rpcs.Count(rpc => rpc.methodName == "PhasePistol_FireShot"));
            Assert.True(pistol.IsOverheated);
            Assert.Empty(run.Errors);
        }
    }

    // A hurt pawn standing in the atrium heals (the atrium-healing aux system is on by default).
    [Fact]
    public void TheAtriumHeals()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLPawn pawn = InGame.LocalPlayer().GetPawn();
            PLAtrium atrium = PLEncounterManager.Instance.PlayerShip.MyAtrium;
            pawn.photonView.RPC("TakeDamage", PhotonTargets.All, 50f, true, -1);
            run.Frames(2);
            float hurt = pawn.Health;
            Assert.True(hurt < pawn.MaxHealth);
            for (int i = 0; i < 130; i++)
            {
                pawn.transform.position = atrium.transform.position;
                run.Frames(1);
            }
            Assert.True(pawn.Health >= hurt + 16f, "health " + pawn.Health + " from " + hurt);
            Assert.Empty(run.Errors);
        }
    }

    // The arena's sign-up: with fewer than 100 credits the confirmation sends nothing and the crew keeps its credits;
    // cancel goes back to the first page.
    [Fact]
    public void ArenaSignupRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            WarpToPlanet(run);
            PLServer.Instance.CurrentCrewCredits = 99;
            SelectTeleportTarget(run, "Arena Gate");
            InGame.Step(run, "the pawn is at the burrow", () => InGame.LocalPlayer().SubHubID == 9002, 120);
            PLBurrowArenaSignupScreen signup = Object.FindObjectOfType<PLBurrowArenaSignupScreen>();

            LocalCloud.ClearRecord();
            InGame.ClickScreen(run, signup, "Enter_Tournament");
            Assert.Equal(1, signup.StepID);
            InGame.ClickScreen(run, signup, "Enter_Tournament_Actual");
            run.Frames(2);
            Assert.Equal(1, signup.StepID);
            Assert.False(signup.MyArena.ArenaIsActive);
            Assert.Equal(99, PLServer.Instance.CurrentCrewCredits);
            Assert.DoesNotContain(LocalCloud.Rpcs, rpc => rpc.methodName == "StartArena");
            InGame.ClickScreen(run, signup, "Cancel_To_0");
            Assert.Equal(0, signup.StepID);
            Assert.Empty(run.Errors);
        }
    }

    static Vector3 Flat(Vector3 v)
    {
        return new Vector3(v.x, 0f, v.z);
    }

    static void Press(GameRun run, KeyCode key)
    {
        Engine.SetKey(key, true);
        run.Frames(1);
        Engine.SetKey(key, false);
        run.Frames(2);
    }

    static PLMenu TopMenu()
    {
        return PLNetworkManager.Instance.MainMenu.ActiveMenus.FirstOrDefault();
    }

    // The crew warps to the planet nearest the hub in the seeded galaxy (the AOG hideout, just beyond the ship's warp
    // range) by way of a plain sector in range of both; returns once the ship has arrived.
    internal static void WarpToPlanet(GameRun run)
    {
        PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
        PLSectorInfo hub = PLServer.GetCurrentSector();
        PLSectorInfo planet = PLGlobal.Instance.Galaxy.AllSectorInfos.Values.First(s => s.VisualIndication == ESectorVisualIndication.AOG_HIDEOUT_PLANET);
        PLSectorInfo between = hub.Neighbors.First(n => n.VisualIndication == ESectorVisualIndication.NONE
            && (n.Position - planet.Position).magnitude < ship.MyStats.WarpRange);
        Jump(run, ship, hub, between);
        Jump(run, ship, between, planet);
    }

    // The ship's nose is turned to the sector (galaxy positions map to the sector's space as (x, -z, y)); Jump on the
    // warp drive's screen charges the drive, Jump again jumps, and once the jump has run 8 s Jump skips the rest.
    static void Jump(GameRun run, PLShipInfo ship, PLSectorInfo from, PLSectorInfo to)
    {
        PLWarpDriveScreen screen = ship.MyScreenBase.AllScreens.OfType<PLWarpDriveScreen>().First();
        Vector3 offset = to.Position - from.Position;
        ship.Exterior.transform.rotation = Quaternion.LookRotation(new Vector3(offset.x, -offset.z, offset.y));
        InGame.Step(run, "the ship aims at sector " + to.ID, () => ship.WarpTargetID == to.ID, 30);
        InGame.ClickScreen(run, screen, "Jump");
        InGame.Step(run, "the warp drive charges", () => ship.WarpChargeStage == EWarpChargeStage.E_WCS_READY, 60 * 60);
        InGame.ClickScreen(run, screen, "Jump");
        Arrive(run, ship, to);
    }

    // Once the sector has loaded and the jump has run 8 s, Jump on the warp drive's screen skips the rest.
    internal static void Arrive(GameRun run, PLShipInfo ship, PLSectorInfo to)
    {
        InGame.Step(run, "sector " + to.ID + " loads", () => InGame.LocalPlayer().LoadedHubID == to.ID, 60 * 12);
        run.Frames(60 * 8 + 10);
        InGame.ClickScreen(run, ship.MyScreenBase.AllScreens.OfType<PLWarpDriveScreen>().First(), "Jump");
        InGame.Step(run, "the ship arrives", () => !ship.InWarp, 60);
    }

    // The pawn is moved (as a teleport moves it) to where the point lies the distance straight ahead of its eyes.
    static void Face(GameRun run, PLPawn pawn, Vector3 point, float distance)
    {
        Transform eyes = PLCameraSystem.GetCenterEyeAnchor();
        InGame.MovePawn(pawn, pawn.transform.position + point - (eyes.position + eyes.forward * distance));
        run.Frames(1);
    }

    // The pawn, by the pickup and looking at it, presses the pickup key (E).
    static void PickUp(GameRun run, PLPawn pawn, Vector3 at)
    {
        Face(run, pawn, at, 1f);
        Press(run, KeyCode.E);
    }

    // The captain looks at the Select button of the named target on the ship's teleport screen and clicks; returns the
    // target.
    internal static PLTeleportationTargetInstance SelectTeleportTarget(GameRun run, string name)
    {
        PLTeleportationScreen screen = PLEncounterManager.Instance.PlayerShip.InteriorStatic.GetComponentInChildren<PLTeleportationScreen>();
        UIWidget select = null;
        InGame.Step(run, "the teleport screen lists " + name, () => (select = screen.MyRootPanel.GetComponentsInChildren<UISprite>(true)
            .FirstOrDefault(w => w.name == "Target_Select_Btn" && w.transform.parent.GetComponentsInChildren<UILabel>(true).Any(l => l.text == name))) != null, 600);
        InGame.ClickScreen(run, screen, select);
        return Object.FindObjectsOfType<PLTeleportationTargetInstance>().First(tti => tti.TeleporterTargetName == name);
    }
}
