using System.Linq;
using PhotonStandIn;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// The tab-menu jobs from the program's start, in game as the captain of the Intrepid: open the tab menu and the
// starmap, team chat and the ship log, the developer chat commands; then the rules they rest on.
public class TabMenuJobsTests
{
    // A key pressed and released, with a frame for each (the tab menu toggles on the release).
    static void Press(GameRun run, KeyCode key)
    {
        Engine.SetKey(key, true);
        run.Frames(1);
        Engine.SetKey(key, false);
        run.Frames(1);
    }

    // Return opens the chat line, the text is typed, Return sends it (a line break within 0.3 s of opening is ignored).
    static void Chat(GameRun run, string text)
    {
        Press(run, KeyCode.Return);
        Assert.True(PLNetworkManager.Instance.IsTyping);
        Engine.InputString = text;
        run.Frames(30);
        Engine.InputString = "\r";
        run.Frames(2);
    }

    [Fact]
    public void OpensTheTabMenuAndTheStarmap()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLTabMenu tab = PLTabMenu.Instance;
            PLStarmap map = tab.Starmap;

            Press(run, KeyCode.Tab);
            Assert.True(tab.TabMenuActive);
            Assert.Equal(0, tab.CurrentTabIndex);
            Assert.True(tab.BGTexture.gameObject.activeSelf);
            Assert.True(tab.TabObjects[0].gameObject.activeSelf);
            Assert.True(tab.CrewPages[0].activeSelf);
            Assert.Equal("0 Cr <color=#777777>/ " + PLServer.Instance.CurrentCrewCredits + " Cr</color>", tab.Crew_AllowanceText.text);

            // The nav buttons switch the page shown.
            tab.SelectTab(2);
            run.Frames(1);
            Assert.True(tab.TabObjects[2].gameObject.activeSelf);
            Assert.False(tab.TabObjects[0].gameObject.activeSelf);

            // The menu key closes it; the starmap key opens the map, the back key (prev_menu) closes it.
            Press(run, KeyCode.Escape);
            Assert.False(tab.TabMenuActive);
            Assert.False(tab.BGTexture.gameObject.activeSelf);
            Press(run, KeyCode.M);
            Assert.True(map.IsActive);
            Assert.True(map.StarmapCanvas.enabled);
            Assert.True(map.StarmapRoot.gameObject.activeSelf);
            Press(run, KeyCode.End);
            Assert.False(map.IsActive);
            Assert.False(map.StarmapCanvas.enabled);
            Press(run, KeyCode.M);
            Assert.True(map.IsActive);
            Press(run, KeyCode.M);
            Assert.False(map.IsActive);
            Assert.False(map.StarmapCanvas.enabled);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void ChatsWithTheTeamAndReadsTheShipLog()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLPlayer player = InGame.LocalPlayer();
            Chat(run, "Hello crew");
            Assert.False(PLNetworkManager.Instance.IsTyping);
            Assert.Equal("[&%~[C0 " + InGame.PlayerName + " <" + player.GetClassName() + "> ]&%~]: Hello crew",
                PLNetworkManager.Instance.ConsoleText[0]);

            // At the ship log, the activate key opens the crew's ship-log page with the log's entries.
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            InGame.MovePawn(player.GetPawn(), ship.ShipLogStation.position);
            run.Frames(2);
            Press(run, KeyCode.E);
            PLTabMenu tab = PLTabMenu.Instance;
            Assert.True(tab.TabMenuActive);
            Assert.True(tab.CrewPages[3].activeSelf);
            // E is also the tab-right key, so the menu can open one tab on; the crew tab shows the page.
            tab.SelectTab(0);
            run.Frames(1);
            Assert.Contains("[CRW]", tab.ShipLog.text);
            Assert.Contains(InGame.PlayerName + " is now The " + player.GetClassName(), tab.ShipLogRight.text);
            Assert.Empty(run.Errors);
        }
    }

    // In an internal build (a version string with an "i", as the build sets it) the chat runs the developer commands.
    [Fact]
    public void RunsDeveloperCommandsInAnInternalBuild()
    {
        string version = Engine.Version;
        try
        {
            using (var run = new GameRun())
            {
                Engine.Version = version + "i";
                InGame.Start(run);
                PLServer server = PLServer.Instance;
                int credits = server.CurrentCrewCredits;
                int level = server.CurrentCrewLevel;
                Chat(run, "/creditsup");
                Chat(run, "/levelup");
                Chat(run, "/givemats");
                Assert.Equal(credits + 500000, server.CurrentCrewCredits);
                Assert.Equal(level + 1, server.CurrentCrewLevel);
                Assert.All(server.ResearchMaterials, amount => Assert.Equal(2, amount));
                Assert.Equal(19, InGame.LocalPlayer().MyInventory.AllItems.Count(item => item.PawnItemType == EPawnItemType.E_RESEARCH_MAT));
                Chat(run, "/warpto nowhere");
                Assert.Equal("Invalid Warp ID!", PLNetworkManager.Instance.ConsoleText[0]);
                Assert.Empty(run.Errors);
            }
        }
        finally
        {
            Engine.Version = version;
        }
    }

    // Outside an internal build a command is plain team chat: nothing changes.
    [Fact]
    public void RefusesDeveloperCommandsInAReleaseBuild()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            Assert.False(PLNetworkManager.Instance.IsInternalBuild);
            int credits = PLServer.Instance.CurrentCrewCredits;
            Chat(run, "/creditsup");
            Assert.Equal(credits, PLServer.Instance.CurrentCrewCredits);
            Assert.EndsWith("]&%~]: /creditsup", PLNetworkManager.Instance.ConsoleText[0]);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void AddsAndRemovesACrewBotAndSetsTheAllowance()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLServer server = PLServer.Instance;
            PLTabMenu tab = PLTabMenu.Instance;
            Press(run, KeyCode.Tab);
            run.Frames(10);

            // The first free crew row offers the captain a bot of each missing class.
            PLOverviewPlayerInfoDisplay freeRow = tab.PlayerInfoDisplays[1];
            Assert.Null(freeRow.MyPlayer);
            Assert.Equal(new[] { "Add PiBot", "Add SciBot", "Add WeapBot", "Add EngBot" }, freeRow.Buttons.Select(b => b.m_Label.text));
            freeRow.Buttons[0].OnRelease();
            PLPlayer bot = null;
            InGame.Step(run, "the pilot bot joins", () => (bot = server.AllPlayers.FirstOrDefault(p => p != null && p.IsBot)) != null, 60);
            run.Frames(30);
            Assert.Equal(1, bot.GetClassID());
            Assert.Equal("PiBot", bot.GetPlayerName());
            Assert.Equal(0, bot.TeamID);
            Assert.NotNull(bot.GetPawn());
            Assert.Contains("PiBot", PLNetworkManager.Instance.ConsoleText[0]);

            // Its row offers its removal.
            PLOverviewPlayerInfoDisplay botRow = tab.PlayerInfoDisplays.First(row => row.MyPlayer == bot);
            run.Frames(10);
            Assert.Equal("Remove Bot", botRow.Buttons[0].m_Label.text);
            botRow.Buttons[0].OnRelease();
            InGame.Step(run, "the bot leaves", () => !server.AllPlayers.Contains(bot), 60);

            // The allowance moves in steps of 100 within the crew's savings.
            Assert.Equal(0, server.CurrentCrewCredits);
            tab.OnClickAllowanceRight();
            run.Frames(2);
            Assert.Equal(0, server.CurrentCrewCreditsAvailableToCrew);
            server.CurrentCrewCredits = 250;
            for (int i = 0; i < 3; i++)
            {
                tab.OnClickAllowanceRight();
            }
            run.Frames(2);
            Assert.Equal(250, server.CurrentCrewCreditsAvailableToCrew);
            Assert.Equal("250 Cr <color=#777777>/ 250 Cr</color>", tab.Crew_AllowanceText.text);
            tab.OnClickAllowanceLeft();
            run.Frames(2);
            Assert.Equal(150, server.CurrentCrewCreditsAvailableToCrew);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void RanksUpAndResetsTalents()
    {
        using (var run = new GameRun())
        {
            // A new crew, whose first sector (the hub) gives no XP.
            InGame.Start(run, 0);
            PLPlayer captain = InGame.LocalPlayer();
            PLServer server = PLServer.Instance;
            PLTabMenu tab = PLTabMenu.Instance;
            Press(run, KeyCode.Tab);
            PLPlayer bot = AddBot(run, "Add PiBot");

            // The talents page lists the captain's researched talents; a new crew (level 1) has no points to spend.
            tab.SetCrewPage(1);
            run.Frames(2);
            Assert.Equal(1, server.CurrentCrewLevel);
            Assert.Equal("0 talent points available", tab.TalentPointsAvailable.text);
            ETalents talent = PLGlobal.TalentsForClass(0).First(t => server.IsTalentUnlocked(t));
            Assert.Equal(PLGlobal.GetTalentInfoForTalentType(talent).Name, TalentRows(tab)[0].GetComponentInChildren<Text>().text);
            LocalCloud.ClearRecord();
            TalentRows(tab)[0].onClick.Invoke();
            run.Frames(2);
            Assert.DoesNotContain(LocalCloud.Rpcs, rpc => rpc.methodName == "ServerRankTalent");
            Assert.Equal(0, captain.Talents[(int)talent]);

            // The crew earns its second level (two unvisited sectors' XP): two points for each crew member.
            server.CurrentCrewXP = 2;
            InGame.Step(run, "the crew levels up", () => server.CurrentCrewLevel == 2, 60);
            run.Frames(2);
            Assert.Equal("2 talent points available", tab.TalentPointsAvailable.text);
            TalentRows(tab)[0].onClick.Invoke();
            run.Frames(2);
            Assert.Equal(1, captain.Talents[(int)talent]);
            Assert.Equal(1, captain.TalentPointsAvailable);

            // The arrow moves on to the bot, whose points the captain spends, a rank a click while points last.
            tab.Talents_ClassSelectArrowRelease(true);
            run.Frames(2);
            Assert.Equal(bot.GetClassName().ToUpper(), tab.TalentPlayerName.text);
            ETalents botTalent = PLGlobal.TalentsForClass(1).First(t => server.IsTalentUnlocked(t));
            for (int i = 0; i < 3; i++)
            {
                TalentRows(tab)[0].onClick.Invoke();
                run.Frames(2);
            }
            Assert.Equal(2, bot.Talents[(int)botTalent]);
            Assert.Equal(0, bot.TalentPointsAvailable);
            Assert.Equal("0 talent points available", tab.TalentPointsAvailable.text);

            // The reset button gives the bot back its points and clears its ranks.
            run.Frames(60 * 4);
            Assert.True(tab.ResetBotTalentsBtn.activeSelf);
            tab.ClickResetBotTalents();
            run.Frames(2);
            Assert.Equal(0, bot.Talents[(int)botTalent]);
            Assert.Equal(2, bot.TalentPointsAvailable);
            Assert.False(tab.ResetBotTalentsBtn.activeSelf);

            // On foot at the hub's station, the captain holds the activate key 6 s beside the talent-reset station:
            // his ranks are cleared and his points given back.
            Press(run, KeyCode.Tab);
            TradeMissionJobsTests.ToStation(run);
            Vector3 rewriter = Object.FindObjectOfType<PLNeuralRewriter>().transform.position;
            Engine.SetKey(KeyCode.E, true);
            for (int i = 0; i < 60 * 7 && captain.Talents[(int)talent] != 0; i++)
            {
                InGame.MovePawn(captain.GetPawn(), rewriter);
                run.Frames(1);
            }
            Engine.SetKey(KeyCode.E, false);
            Assert.Equal(0, captain.Talents[(int)talent]);
            Assert.Equal(2, captain.TalentPointsAvailable);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void EquipsUsesAndDropsItems()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLPlayer player = InGame.LocalPlayer();
            PLPawnInventory inventory = player.MyInventory;
            PLTabMenu tab = PLTabMenu.Instance;
            InGame.Step(run, "the captain takes the locker's tools", () => inventory.AllItems.Count(i => i.EquipID > 0) == 3, 600);
            PLPawnItem gun = inventory.AllItems.First(i => i.PawnItemType == EPawnItemType.E_FIREGUN);
            Press(run, KeyCode.Tab);
            tab.SelectTab(2);
            run.Frames(2);

            // The selected item's panel; an equipped item's second button takes it off.
            SelectItem(run, tab, gun);
            Assert.True(tab.ItemInfo.gameObject.activeSelf);
            Assert.Equal(gun.GetItemName(), tab.ItemName.text);
            Assert.Same(tab.EquipmentGrid, ItemButton(tab, gun).transform.parent);
            tab.ClickDiscardItem();
            run.Frames(2);
            Assert.Equal(-1, gun.EquipID);
            Assert.Same(tab.InventoryGrid, ItemButton(tab, gun).transform.parent);

            // Use on an equippable item picks its slot.
            SelectItem(run, tab, gun);
            tab.ClickUseItem();
            run.Frames(2);
            Assert.True(tab.EquipItemMenu.activeSelf);
            Assert.Equal("[5]  (EMPTY)", tab.Slots[4].text);
            tab.ClickEquipmentSlot(5);
            run.Frames(2);
            Assert.Equal(4, gun.EquipID);
            Assert.False(tab.EquipItemMenu.activeSelf);

            // The order menu (held O) makes an equipped item the one in hand.
            Engine.SetKey(KeyCode.O, true);
            run.Frames(2);
            Assert.True(tab.OrderDisplayRoot.gameObject.activeSelf);
            Assert.Equal(gun.GetItemName(), tab.OrderDisplay_EquipmentButtons[4].GetComponentInChildren<Text>().text);
            tab.SelectEquipmentFromOrderMenu(4);
            Engine.SetKey(KeyCode.O, false);
            run.Frames(2);
            Assert.Same(gun, inventory.ActiveItem);

            // Use on food consumes it: a drink (bought at a bar: the server adds it to the inventory) is drunk.
            int netID = PLServer.Instance.PawnInvItemIDCounter++;
            inventory.UpdateItem(netID, (int)EPawnItemType.E_FOOD, (int)EFoodType.BAR_CUP_2, 0, -1);
            run.Frames(2);
            PLPawnItem drink = inventory.GetItemAtNetID(netID);
            SelectItem(run, tab, drink);
            Assert.Equal("Drink", tab.UseItemText.text);
            tab.ClickUseItem();
            run.Frames(2);
            Assert.DoesNotContain(drink, inventory.AllItems);
            Assert.Equal(0.1f, player.BAC, 3);

            // A research material of the last of the 19 kinds (as a planet's ground hands one over) shows its model.
            netID = PLServer.Instance.PawnInvItemIDCounter++;
            inventory.UpdateItem(netID, (int)EPawnItemType.E_RESEARCH_MAT, (int)EResearchMaterialType.STRANGE_ORE, 0, -1);
            run.Frames(2);
            SelectItem(run, tab, inventory.GetItemAtNetID(netID));
            Assert.Equal("ResearchMaterial18(Clone)", tab.InvItemRenderer_ItemRoot.transform.GetChild(0).name);

            // Discard on an item that isn't equipped drops it at the pawn's feet (the ship's floor is below it): it
            // leaves the inventory and lies on the ship, shown there.
            SelectItem(run, tab, gun);
            tab.ClickDiscardItem();
            run.Frames(2);
            SelectItem(run, tab, gun);
            LocalCloud.ClearRecord();
            tab.ClickDiscardItem();
            run.Frames(2);
            Assert.Contains(LocalCloud.Rpcs, rpc => rpc.methodName == "TellServerToDropItem" && (int)rpc.parameters[0] == gun.NetID);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLPlayerDroppedItem dropped = Assert.Single(ship.AllPlayerDroppedItems);
            Assert.Equal(gun.getHash(), dropped.ItemHash);
            Assert.DoesNotContain(gun, inventory.AllItems);
            Assert.Equal(dropped.Position, PLGameStatic.Instance.Displayed_DroppedItemVisuals.Single().Visual.transform.position);

            // Picked up again: the pawn steps back (S) with the item in view, and E takes it.
            Press(run, KeyCode.Tab);
            Transform pawn = player.GetPawn().transform;
            Engine.SetKey(KeyCode.S, true);
            InGame.Step(run, "the pawn steps back", () => Vector3.Distance(pawn.position, dropped.Position) > 1f, 120);
            Engine.SetKey(KeyCode.S, false);
            InGame.Step(run, "the pickup is offered", () => PLGlobal.Instance.BottomInfoLabelStringTop.EndsWith("Pickup " + gun.GetItemName()), 30);
            Press(run, KeyCode.E);
            run.Frames(2);
            Assert.Empty(ship.AllPlayerDroppedItems);
            Assert.Single(inventory.AllItems, i => i.getHash() == dropped.ItemHash);
            run.Frames(2);
            Assert.Empty(PLGameStatic.Instance.Displayed_DroppedItemVisuals);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void MovesAndFlushesShipComponents()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLTabMenu tab = PLTabMenu.Instance;
            Press(run, KeyCode.Tab);
            tab.SelectTab(1);
            tab.SetComponentCategory(0);
            run.Frames(2);

            // The selected component's panel; at the hub's repair depot the captain moves it to the cargo hold and
            // back to its slot.
            PLShipComponent o2 = ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_O2, false).First();
            SelectComponent(run, tab, o2);
            Assert.True(tab.CompInfo.gameObject.activeSelf);
            Assert.Equal(o2.Name, tab.SHIP_CompName.text);
            Assert.Equal("Move to Cargo", tab.SHIP_EquipButtonLabel.text);
            tab.EquipUnEquipComponent();
            run.Frames(2);
            Assert.True(o2.InCargoSlot());
            Assert.Contains(o2, ship.MyStats.GetSlot(ESlotType.E_COMP_CARGO));
            tab.SetComponentCategory(3);
            run.Frames(2);
            SelectComponent(run, tab, o2);
            Assert.Equal("Equip Component", tab.SHIP_EquipButtonLabel.text);
            tab.EquipUnEquipComponent();
            run.Frames(2);
            Assert.False(o2.InCargoSlot());
            Assert.Contains(o2, ship.MyStats.GetSlot(ESlotType.E_COMP_O2));

            // Dragged onto an empty cargo slot, it goes there.
            tab.SetComponentCategory(0);
            run.Frames(2);
            Engine.SetKey(KeyCode.Mouse0, true);
            Trigger(Display(tab, o2), UnityEngine.EventSystems.EventTriggerType.BeginDrag);
            run.Frames(1);
            PLTabMenu.ShipComponentDisplay emptyCargo = tab.allSCDs.First(d => d.Slot.Type == ESlotType.E_COMP_CARGO && d.Component == null);
            Trigger(emptyCargo, UnityEngine.EventSystems.EventTriggerType.PointerEnter);
            Engine.SetKey(KeyCode.Mouse0, false);
            run.Frames(2);
            Assert.True(o2.InCargoSlot());
            Assert.Equal(emptyCargo.SlotIndex, o2.SortID);

            // Discard flushes it out of the airlock.
            tab.SetComponentCategory(3);
            run.Frames(2);
            SelectComponent(run, tab, o2);
            tab.DiscardComponent();
            run.Frames(2);
            Assert.Null(ship.MyStats.GetComponentFromNetID(o2.NetID));
            Assert.Empty(run.Errors);
        }
    }

    // A component a shop's trade fits, used at once. The defender turret, fitted in place of
    // the first regular turret (the shop sells the old one and fits the new), fired from its seat at an enemy ahead:
    // it launches its swarm of four small tracking missiles.
    [Fact]
    public void FitsAndFiresADefenderTurret()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            PLShipInfoBase enemy = BridgeJobsTests.SpawnShip(run, ship);
            PLShop_General post = Object.FindObjectOfType<PLShop_General>();
            int me = InGame.LocalPlayer().GetPlayerID();
            PLServer.Instance.CurrentCrewCredits = 20000;
            PLTurret old = ship.MyStats.GetRegularTurretAtIndex(0);
            var defender = new PLDefenderTurret();
            int wareID = post.MyPDE.ServerAddWare(defender);
            post.photonView.RPC("SellComponent", PhotonTargets.MasterClient, ship.ShipID, old.NetID, 0, me);
            post.photonView.RPC("BuyAndEquipComponent", PhotonTargets.MasterClient, ship.ShipID, (int)defender.getHash(), post.GetWarePrice(false, defender), wareID, me);
            run.Frames(30);
            PLTurret fitted = Assert.IsType<PLDefenderTurret>(ship.MyStats.GetRegularTurretAtIndex(0));
            Assert.True(fitted.IsEquipped);

            InGame.MovePawn(InGame.LocalPlayer().GetPawn(), ship.WeaponsSystem.RegularTurretStationTransforms[fitted.TurretID - 1].position);
            run.Frames(2);
            Press(run, KeyCode.E);
            Engine.SetKey(KeyCode.Mouse0, true);
            Assert.True(run.RunUntil(() => PLServer.Instance.m_ActiveProjectiles.OfType<PLMissle>().Count(m => m != null && m.TurretID == fitted.TurretID) == 4, 60 * 15), "no swarm");
            Engine.SetKey(KeyCode.Mouse0, false);
            // A missile flies at the enemy, and bursts on it.
            PLMissle missile = PLServer.Instance.m_ActiveProjectiles.OfType<PLMissle>().First(m => m != null && m.TurretID == fitted.TurretID);
            run.Frames(60);
            Vector3 velocity = missile.GetComponent<Rigidbody>().velocity;
            Assert.True(velocity.magnitude > 50f);
            Assert.True(Vector3.Dot(velocity.normalized, (enemy.Exterior.transform.position - missile.transform.position).normalized) > 0.99f);
            missile.Explode(enemy, missile.transform.position, Vector3.up);
            run.Frames(2);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void PlotsACourseOnTheStarmap()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLStarmap map = PLTabMenu.Instance.Starmap;
            PLSectorInfo hub = PLServer.GetCurrentSector();
            // A sector two jumps away.
            PLSectorInfo goal = hub.Neighbors.SelectMany(n => n.Neighbors).First(s => s != hub && !hub.Neighbors.Contains(s));
            Press(run, KeyCode.M);

            // The captain points the map's cursor at the sector and right-clicks: it becomes the course's goal, and the
            // course to it is drawn from the ship's sector.
            PointAt(run, map, goal);
            Press(run, KeyCode.Mouse1);
            Assert.Equal(new[] { goal.ID }, PLServer.Instance.m_ShipCourseGoals);
            run.Frames(90);
            Assert.Same(goal, map.CurrentShipPath.Last());
            // The course runs from the ship's sector, jump by jump.
            Assert.Equal(3, map.CurrentShipPath.Count);
            Image waypoint = Assert.Single(map.WaypointInfoRoot.GetComponentsInChildren<Image>(), image => image.name == "Waypoint");
            Assert.Equal(new Vector3(goal.Position.x, goal.Position.y, 0f) * 2000f, waypoint.transform.localPosition);

            // Right-clicked again, the goal is taken off the course.
            Press(run, KeyCode.Mouse1);
            Assert.Empty(PLServer.Instance.m_ShipCourseGoals);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void ShowsTheMissions()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLTabMenu tab = PLTabMenu.Instance;
            PLDialogueActorInstance clerk = TalkToTheClerk(run);
            Choose(run, clerk, "Any work for us?");
            PLMissionBase parcel = Assert.Single(PLServer.Instance.AllMissions);

            // The missions page lists the active mission; a click on its row shows its objectives and rewards.
            Press(run, KeyCode.Tab);
            tab.SelectTab(3);
            StandBy(run, clerk, 2);
            Button row = Assert.Single(tab.MissionGrid.GetComponentsInChildren<Button>());
            Assert.Equal("Parcel", row.GetComponentInChildren<Text>().text);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(row.gameObject);
            StandBy(run, clerk, 2);
            Assert.True(tab.MissionInfo.gameObject.activeSelf);
            Assert.Equal("Parcel", tab.MissionName.text);
            Assert.Contains("( ) Check in with the hub clerk", tab.MissionDesc.text);
            Assert.Contains("Carry a parcel for the hub clerk.", tab.MissionDesc.text);
            Assert.Equal("+500 Cr\n+1 XP\n", tab.MissionRewards.text);
            Assert.Equal(string.Empty, tab.MissionSectorID.text);

            // The abandoned and completed lists don't hold it.
            tab.SetAbandonedMissionsAsView();
            StandBy(run, clerk, 2);
            Assert.Empty(tab.MissionGrid.GetComponentsInChildren<Button>());
            tab.SetCompletedMissionsAsView();
            StandBy(run, clerk, 2);
            Assert.Empty(tab.MissionGrid.GetComponentsInChildren<Button>());

            // Dropped at the clerk, it moves to the abandoned list.
            Press(run, KeyCode.Tab);
            Talk(run, clerk);
            Choose(run, clerk, "We have to drop the parcel job.");
            Assert.True(parcel.Abandoned);
            Press(run, KeyCode.Tab);
            tab.SelectTab(3);
            tab.SetAbandonedMissionsAsView();
            StandBy(run, clerk, 2);
            Assert.Equal("Parcel", Assert.Single(tab.MissionGrid.GetComponentsInChildren<Button>()).GetComponentInChildren<Text>().text);
            tab.SetActiveMissionsAsView();
            StandBy(run, clerk, 2);
            Assert.Empty(tab.MissionGrid.GetComponentsInChildren<Button>());
            Assert.Empty(run.Errors);
        }
    }

    // Teleports to the hub's station (the teleport screen's entry for its teleporter) and talks to its clerk.
    static PLDialogueActorInstance TalkToTheClerk(GameRun run)
    {
        PLTeleportationScreen screen = PLEncounterManager.Instance.PlayerShip.InteriorStatic.GetComponentInChildren<PLTeleportationScreen>();
        UIWidget select = null;
        InGame.Step(run, "the teleport screen lists the station", () => (select = screen.MyRootPanel.GetComponentsInChildren<UISprite>(true)
            .FirstOrDefault(w => w.name == "Target_Select_Btn" && w.transform.parent.GetComponentsInChildren<UILabel>(true).Any(l => l.text == "Teleporter"))) != null, 600);
        InGame.ClickScreen(run, screen, select);
        PLPawn pawn = InGame.LocalPlayer().GetPawn();
        InGame.Step(run, "the pawn is on the station", () => pawn.CurrentShip == null, 120);
        PLDialogueActorInstance clerk = UnityEngine.Object.FindObjectOfType<PLDialogueActorInstance>();
        for (int i = 0; i < 600 && !(clerk.ActorTypeData != null && clerk.GetPDA() != null && clerk.HasMissionStartAvailable); i++)
        {
            StandBy(run, clerk, 1);
        }
        Talk(run, clerk);
        return clerk;
    }

    static void Talk(GameRun run, PLDialogueActorInstance clerk)
    {
        Engine.SetKey(KeyCode.E, true);
        StandBy(run, clerk, 1);
        Engine.SetKey(KeyCode.E, false);
        StandBy(run, clerk, 10);
    }

    static void Choose(GameRun run, PLDialogueActorInstance clerk, string text)
    {
        PLTabMenu.Instance.DialogueMenu.AllDisplayedDialogueChoiceActors.First(c => c != null && c.LineData.TextOptions[0] == text).OnClick();
        StandBy(run, clerk, 75);
    }

    // Runs frames with the pawn a step from the clerk (the stand-ins have no station floor to stand on).
    static void StandBy(GameRun run, PLDialogueActorInstance clerk, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            InGame.MovePawn(InGame.LocalPlayer().GetPawn(), clerk.transform.position - Vector3.right);
            run.Frames(1);
        }
    }

    // Moves the starmap's cursor onto a sector: centred on the ship (C), then panned with the mouse (the view axes).
    static void PointAt(GameRun run, PLStarmap map, PLSectorInfo sector)
    {
        Press(run, KeyCode.C);
        Vector2 target = new Vector2(sector.Position.x, sector.Position.y) * 2000f;
        for (int i = 0; i < 600; i++)
        {
            Vector2 away = target - new Vector2(-map.StarmapCameraOffset.x, -map.StarmapCameraOffset.y);
            if (away.magnitude < 0.5f)
            {
                break;
            }
            Engine.SetAxis("mouse_axis_0", Mathf.Clamp(away.x * 0.02f, -1f, 1f));
            Engine.SetAxis("mouse_axis_1", Mathf.Clamp(away.y * 0.02f, -1f, 1f));
            run.Frames(1);
        }
        Engine.SetAxis("mouse_axis_0", 0f);
        Engine.SetAxis("mouse_axis_1", 0f);
        run.Frames(1);
    }

    static PLTabMenu.ShipComponentDisplay Display(PLTabMenu tab, PLShipComponent component)
    {
        return tab.allSCDs.First(d => d.Component == component);
    }

    // A click on a component's icon selects it.
    static void SelectComponent(GameRun run, PLTabMenu tab, PLShipComponent component)
    {
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(Display(tab, component).Button.gameObject);
        run.Frames(2);
    }

    // The pointer event the icon's event trigger passes on (drag start, pointer over).
    static void Trigger(PLTabMenu.ShipComponentDisplay display, UnityEngine.EventSystems.EventTriggerType type)
    {
        display.Button.GetComponent<UnityEngine.EventSystems.EventTrigger>().triggers.First(t => t.eventID == type).callback.Invoke(null);
    }

    // A click on an item's row selects it.
    static void SelectItem(GameRun run, PLTabMenu tab, PLPawnItem item)
    {
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(ItemButton(tab, item).gameObject);
        run.Frames(2);
    }

    static Button ItemButton(PLTabMenu tab, PLPawnItem item)
    {
        return tab.InventoryGrid.GetComponentsInChildren<Button>().Concat(tab.EquipmentGrid.GetComponentsInChildren<Button>())
            .First(b => b.GetComponentInChildren<Text>().text == item.GetItemName());
    }

    // The tab menu needs a pawn; it and the starmap close each other; while the chat line is open the starmap key
    // types; Escape drops the typed line; a long line is cut at 500 characters.
    [Fact]
    public void TabMenuStarmapAndChatRules()
    {
        using (var run = new GameRun())
        {
            InGame.HostGame(run);
            PLTabMenu tab = PLTabMenu.Instance;
            Press(run, KeyCode.Tab);
            Assert.False(tab.TabMenuActive);
            InGame.ChooseClassAndStart(run, 0);

            Press(run, KeyCode.M);
            Assert.True(tab.Starmap.IsActive);
            Press(run, KeyCode.Tab);
            Assert.True(tab.TabMenuActive);
            Assert.False(tab.Starmap.IsActive);
            Press(run, KeyCode.M);
            Assert.False(tab.TabMenuActive);
            Assert.True(tab.Starmap.IsActive);
            Press(run, KeyCode.M);

            int lines = PLNetworkManager.Instance.ConsoleText.Count;
            Press(run, KeyCode.Return);
            Engine.InputString = "m";
            Press(run, KeyCode.M);
            Assert.False(tab.Starmap.IsActive);
            Press(run, KeyCode.Escape);
            Assert.False(PLNetworkManager.Instance.IsTyping);
            Assert.Equal(string.Empty, PLNetworkManager.Instance.CurrentChatText);
            Assert.Empty(PLNetworkManager.Instance.MainMenu.ActiveMenus);
            run.Frames(30);
            Assert.Equal(lines, PLNetworkManager.Instance.ConsoleText.Count);

            Chat(run, new string('x', 501) + "\by");
            Assert.EndsWith("]&%~]: " + new string('x', 500) + " ...", PLNetworkManager.Instance.ConsoleText[0]);
            Assert.Empty(run.Errors);
        }
    }

    // A course holds at most five goals; a right-click on the ship's own sector clears it; a held right-click
    // changes nothing.
    [Fact]
    public void CourseRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run);
            PLStarmap map = PLTabMenu.Instance.Starmap;
            PLSectorInfo hub = PLServer.GetCurrentSector();
            PLSectorInfo[] goals = hub.Neighbors.Concat(hub.Neighbors.SelectMany(n => n.Neighbors)).Where(s => s != hub).Distinct().Take(6).ToArray();
            Press(run, KeyCode.M);
            foreach (PLSectorInfo goal in goals)
            {
                PointAt(run, map, goal);
                Press(run, KeyCode.Mouse1);
            }
            Assert.Equal(goals.Take(5).Select(g => g.ID), PLServer.Instance.m_ShipCourseGoals);

            PointAt(run, map, goals[0]);
            Engine.SetKey(KeyCode.Mouse1, true);
            run.Frames(40);
            Engine.SetKey(KeyCode.Mouse1, false);
            run.Frames(1);
            Assert.Equal(5, PLServer.Instance.m_ShipCourseGoals.Count);

            PointAt(run, map, hub);
            Press(run, KeyCode.Mouse1);
            Assert.Empty(PLServer.Instance.m_ShipCourseGoals);
            Assert.Empty(run.Errors);
        }
    }

    // Only the captain adds bots, sets the allowance, opens the AI page, plots the course and moves or flushes
    // components.
    [Fact]
    public void CaptainOnlyRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 1);
            PLTabMenu tab = PLTabMenu.Instance;
            PLShipInfo ship = PLEncounterManager.Instance.PlayerShip;
            Press(run, KeyCode.Tab);
            run.Frames(10);
            LocalCloud.ClearRecord();

            PLOverviewPlayerInfoDisplay freeRow = tab.PlayerInfoDisplays.First(row => row.MyPlayer == null);
            Assert.All(freeRow.Buttons, button => Assert.False(button.m_Label.gameObject.activeSelf));
            tab.OnClickAllowanceRight();
            tab.SetCrewPage(2);
            run.Frames(2);
            Assert.False(tab.CrewPages[2].activeSelf);
            Assert.True(tab.CrewPages[0].activeSelf);

            tab.SelectTab(1);
            run.Frames(2);
            PLShipComponent o2 = ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_O2, false).First();
            SelectComponent(run, tab, o2);
            tab.EquipUnEquipComponent();
            Assert.Equal("Вы должны быть капитаном для перемещения компонентов", tab.TimedErrorMsg);
            tab.DiscardComponent();
            Trigger(Display(tab, o2), UnityEngine.EventSystems.EventTriggerType.BeginDrag);
            Assert.Null(PLDraggedShipCompUI.Instance.DraggedComponent);

            Press(run, KeyCode.M);
            PointAt(run, tab.Starmap, PLServer.GetCurrentSector().Neighbors[0]);
            Press(run, KeyCode.Mouse1);
            run.Frames(2);
            Assert.Empty(PLServer.Instance.m_ShipCourseGoals);
            Assert.DoesNotContain(LocalCloud.Rpcs, rpc => rpc.methodName == "CrewCreditAddToAvailable" || rpc.methodName == "CaptainFlushAirlockComponent"
                || rpc.methodName == "CaptainChangeItemVisualSlot" || rpc.methodName == "AddCourseGoal");
            Assert.Same(o2, ship.MyStats.GetComponentFromNetID(o2.NetID));
            Assert.Empty(run.Errors);
        }
    }

    // The talent page's rows, in the order of the class's talents.
    static Button[] TalentRows(PLTabMenu tab)
    {
        return tab.TalentGrid.GetComponentsInChildren<Button>();
    }

    // On the open tab menu's crew overview, the first free crew row's add-bot button with this label; returns the bot.
    static PLPlayer AddBot(GameRun run, string label)
    {
        run.Frames(10);
        PLOverviewPlayerInfoDisplay freeRow = PLTabMenu.Instance.PlayerInfoDisplays.First(row => row.MyPlayer == null);
        freeRow.Buttons.First(button => button.m_Label.text == label).OnRelease();
        PLPlayer bot = null;
        InGame.Step(run, "the bot joins", () => (bot = PLServer.Instance.AllPlayers.FirstOrDefault(p => p != null && p.IsBot)) != null, 60);
        run.Frames(10);
        return bot;
    }
}
