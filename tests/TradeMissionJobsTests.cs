using System;
using System.Linq;
using PhotonStandIn;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// Hailing, dialogue, trade and missions from the program's start, the way a player does them: hail the hub's
// trading post from the comms screen, then a hostile and a neutral ship, teleport to the station and talk to its
// clerk, buy and sell ship components and fuel at the trading post, buy and sell pawn items at the clerk and
// sell him biscuits, take, finish (its objective) and get paid for the clerk's parcel job, sign up for
// the supply run (a pickup mission); then the rules they rest on. The clerk's and the ships' lines and the missions
// come from host/Resources/default_campaign.xml.
//
// The station has no floor here (no navigation graph), so a pawn off the ship falls as soon as a teleport's hold ends;
// while talking to the clerk the tests keep the pawn standing a step from him, where the station's floor would hold it.
public class TradeMissionJobsTests
{
    const string ClerkGreeting = "Welcome to the station. What can I do for you?";

    [Fact]
    public void HailsTheTradingPost()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShop_General post = UnityEngine.Object.FindObjectOfType<PLShop_General>();
            PLHailTarget_CustomGeneralShop comms = post.GetComponentInChildren<PLHailTarget_CustomGeneralShop>();
            Assert.Null(Ship.CurrentHailTargetSelection);

            Hail(run, post.Name);

            Assert.Contains(LocalCloud.Rpcs, r => r.methodName == "OnHailTargetSelected" && (int)r.parameters[0] == comms.GetHailTargetID());
            Assert.Same(comms, Ship.CurrentHailTargetSelection);
            Assert.Equal("GOODS FOR SALE. PURCHASE YES", ShipText("DialogueText").text);
            Assert.Equal(post.Name, ShipText("DialogueTitle").text);
            Assert.Equal(new[] { "Browse Goods", "Install Ship Components" }, HailChoices().Select(b => Label(b)));

            ClickHailChoice(run, "Browse Goods");
            Assert.Contains(LocalCloud.Rpcs, r => r.methodName == "OnHailChoiceSelected");
            Assert.Same(post, Shop.GetTraderInfo());
            InGame.Step(run, "the trading post's wares are listed", () => Shop.AllSIDs.OfType<PLShopItemDisplay_Ware>().Count() == post.MyPDE.Wares.Count, 600);
            Assert.True(Shop.RootWidget.gameObject.activeSelf);
            Assert.Equal(post.Name, Shop.ShopTitle.text);

            // A W.D. destroyer arrives, hostile to the crew, and hails the ship with its demand. The captain surrenders:
            // the shields drop, it stands down and ends the transmission, and stays peaceful.
            PLShipInfoBase raider = BridgeJobsTests.SpawnShip(run, Ship, type: EShipType.E_DESTROYER);
            InGame.Step(run, "the destroyer hails the ship", () => Ship.CurrentHailTargetSelection is PLHailTarget_Ship
                && HailChoices().Any(b => b.gameObject.activeInHierarchy), 240);
            PLHailTarget_Ship raiderComms = (PLHailTarget_Ship)Ship.CurrentHailTargetSelection;
            Assert.Equal(raider.ShipID, raiderComms.ShipID);
            Assert.True(raiderComms.Hostile());
            Assert.Equal(Color.red, ShipText("DialogueText").color);
            Assert.StartsWith("This is " + raider.ShipName + ". Lower your shields", ShipText("DialogueText").text);
            Assert.Equal(new[] { "We surrender.", "Back off, or we open fire.", "Never." }, HailChoices().Select(b => Label(b)));
            ClickHailChoice(run, "We surrender.");
            InGame.Step(run, "the shields drop", () => Ship.MyStats.ShieldsCurrent == 0f, 60);
            InGame.Step(run, "the destroyer ends the transmission", () => Ship.CurrentHailTargetSelection == null, 60);
            Assert.EndsWith("A wise choice. Be on your way.", raiderComms.GetCurrentDialogueText().Trim());
            Assert.False(raiderComms.Hostile());
            Assert.Empty(raider.HostileShips);

            // A neutral freighter waits to be hailed from the list. Investigating the diplomacy choice shows its chance
            // (50% and the Intrepid's 15% diplomacy bonus); goodbye ends the transmission.
            PLShipInfoBase freighter = BridgeJobsTests.SpawnShip(run, Ship, type: EShipType.E_STARGAZER);
            Hail(run, freighter.ShipName);
            Assert.Equal(freighter.ShipName + " here. Safe travels.", ShipText("DialogueText").text.Trim());
            Assert.Equal(Color.white, ShipText("DialogueText").color);
            Button ask = HailChoices().First(b => Label(b) == "Can you spare some fuel?");
            ask.GetComponentsInChildren<Button>().First(b => b.name == "InvestigateBtnGO").onClick.Invoke();
            run.Frames(2);
            Assert.Equal("65%", ask.GetComponentsInChildren<Text>().First(t => t.name == "DHTCTextRight").text);
            ClickHailChoice(run, "Goodbye.");
            InGame.Step(run, "the freighter ends the transmission", () => Ship.CurrentHailTargetSelection == null, 60);
            Assert.Empty(freighter.HostileShips);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void TalksToTheClerkOnFoot()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLDialogueActorInstance clerk = ToStation(run);
            Assert.Null(InGame.LocalPlayer().GetPawn().CurrentShip);
            // He has a job to offer: the mission marker shows over him.
            Assert.NotNull(clerk.transform.Find("MissionStartPrefab(Clone)"));

            Talk(run);

            Assert.Same(clerk, Menu.CurrentActorInstance);
            Assert.True(Menu.RootWidget.gameObject.activeSelf);
            Assert.Equal("Hub Clerk", Menu.ActorNameLabel.text);
            Assert.Equal(ClerkGreeting, Menu.DialogueTextLabel.text.Trim());
            Assert.Equal(new[] { "Any work for us?", "Anything else?", "Care for some Fluffy Biscuits?", "Show me your goods.", "Goodbye." }, Choices());
            Assert.Contains(LocalCloud.Rpcs, r => r.methodName == "TalkToNPCOfActorType" && (string)r.parameters[0] == "HubClerk");
            Assert.NotNull(clerk.GetPDA());

            // A reply the player picks goes to the history, and the clerk answers. Biscuits sell only from a biscuit
            // crew's ship; the crew member's own tally counts the offer anyway.
            Choose(run, "Care for some Fluffy Biscuits?");
            Assert.Contains("I will take ten.", Menu.DialogueTextLabel.text);
            Assert.Contains("Any work for us?", Choices());
            Assert.Equal(0, PLServer.Instance.PlayerCrew_BiscuitsSold);
            Assert.Equal(10, PLGameProgressManager.Instance.BiscuitsSoldIndividualTotal);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void BuysAndSellsShipComponentsAndFuel()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShop_General post = OpenTradingPost(run);
            // The crew's savings (a new crew starts with none).
            PLServer.Instance.CurrentCrewCredits = 20000;

            // Buy the cheapest component that has a price (missiles have none): paid, into the cargo hold, gone from
            // the shop.
            PLShopItemDisplay_Ware row = Shop.AllSIDs.OfType<PLShopItemDisplay_Ware>().Where(s => !s.IsSellView && s.GetPrice(false) > 0).OrderBy(s => s.GetPrice(false)).First();
            PLShipComponent offered = (PLShipComponent)row.MyWare;
            int price = row.GetPrice(false);
            // Hovering its icon shows its card, drawn for this frame only; leaving it hides the card.
            var hover = row.IconTexture.GetComponent<UnityEngine.EventSystems.EventTrigger>();
            hover.OnPointerEnter(null);
            run.Frames(2);
            Assert.Same(offered, Assert.Single(PLTooltip.AllTooltipRequests).Ware);
            hover.OnPointerExit(null);
            run.Frames(1);
            Assert.Empty(PLTooltip.AllTooltipRequests);
            row.BuySellButton.onClick.Invoke();
            run.Frames(2);
            Assert.Equal(20000 - price, PLServer.Instance.CurrentCrewCredits);
            PLShipComponent bought = Assert.Single(Ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_CARGO, true));
            Assert.Equal(offered.GetItemName(), bought.GetItemName());
            Assert.Equal(offered.Level, bought.Level);
            Assert.DoesNotContain(offered, post.MyPDE.Wares.Values);

            // Sell it back: the shop pays less than it asked.
            Shop.OnClickSELL();
            PLShopItemDisplay_Ware sellRow = null;
            InGame.Step(run, "the cargo is offered for sale", () => (sellRow = Shop.AllSIDs.OfType<PLShopItemDisplay_Ware>().FirstOrDefault(s => s.IsSellView && s.MyWare == bought)) != null, 120);
            int paid = sellRow.GetPrice(true);
            Assert.InRange(paid, 1, price - 1);
            sellRow.BuySellButton.onClick.Invoke();
            run.Frames(2);
            Assert.Equal(20000 - price + paid, PLServer.Instance.CurrentCrewCredits);
            Assert.Empty(Ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_CARGO, true));
            Assert.Contains(post.MyPDE.Wares.Values, w => w.GetItemName() == bought.GetItemName());

            // A fuel capsule.
            Shop.OnClickBUY();
            PLShopItemDisplay_Custom fuel = Shop.AllSIDs.OfType<PLShopItemDisplay_Custom>().First(s => s.GetItemName().StartsWith("Fuel"));
            int capsules = Ship.NumberOfFuelCapsules;
            int credits = PLServer.Instance.CurrentCrewCredits;
            fuel.BuySellButton.onClick.Invoke();
            run.Frames(2);
            Assert.Equal(capsules + 1, Ship.NumberOfFuelCapsules);
            Assert.Equal(credits - fuel.GetPrice(false), PLServer.Instance.CurrentCrewCredits);

            // Compare a component with the ship's own of that kind and swap them: the old one is sold, the new one
            // fitted in its place.
            PLShopItemDisplay_Ware swapRow = Shop.AllSIDs.OfType<PLShopItemDisplay_Ware>().First(s => !s.IsSellView
                && Ship.MyStats.AllComponents.Any(c => c.ActualSlotType == ((PLShipComponent)s.MyWare).ActualSlotType && !c.InCargoSlot()));
            PLShipComponent newPart = (PLShipComponent)swapRow.MyWare;
            swapRow.TradeButton.onClick.Invoke();
            InGame.Step(run, "the compare view shows the ship's part", () => Shop.TradeMenu.activeSelf && Shop.SelectedRightDisplay != null, 60);
            PLShipComponent oldPart = (PLShipComponent)Shop.SelectedRightDisplay.Ware;
            credits = PLServer.Instance.CurrentCrewCredits;
            int cost = post.GetWarePrice(false, newPart) - post.GetWarePrice(true, oldPart);
            Shop.OnConfirmTrade();
            run.Frames(2);
            Assert.Null(Ship.MyStats.GetComponentFromNetID(oldPart.NetID));
            Assert.Contains(Ship.MyStats.GetComponentsOfType(newPart.ActualSlotType, false), c => c.GetItemName() == newPart.GetItemName() && c.Level == newPart.Level);
            Assert.Equal(credits - cost, PLServer.Instance.CurrentCrewCredits);
            Assert.Empty(run.Errors);
        }
    }

    // Buying at the exotic shops and a general store: in each such sector the hail browses the shop's goods, which are
    // listed and can be bought into the cargo hold.
    [Fact]
    public void BuysAtTheExoticShops()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLServer.Instance.CurrentCrewCredits = 100000;
            // (A hail may bring a random offer first: the run's random source is seeded again for shops that open at once.)
            Engine.SeedRandom(2);
            var kinds = new[] { (ESectorVisualIndication.EXOTIC1, typeof(PLShop_Exotic1)), (ESectorVisualIndication.EXOTIC2, typeof(PLShop_Exotic2)), (ESectorVisualIndication.EXOTIC3, typeof(PLShop_Exotic3)), (ESectorVisualIndication.GENERAL_STORE, typeof(PLShop_General)) };
            foreach (var (kind, type) in kinds)
            {
                string[] choices = type == typeof(PLShop_General) ? new[] { "Browse Goods", "Install Ship Components" } : new[] { "Browse Exotic Goods" };
                BridgeJobsTests.WarpTo(run, Ship, PLGlobal.Instance.Galaxy.AllSectorInfos.Values.First(s => s.VisualIndication == kind));
                PLShop shop = (PLShop)UnityEngine.Object.FindObjectOfType(type);
                Hail(run, shop.Name);
                Assert.Equal(choices, HailChoices().Select(b => Label(b)));
                ClickHailChoice(run, choices[0]);
                Assert.Same(shop, Shop.GetTraderInfo());
                InGame.Step(run, "the dealer's wares are listed", () => shop.MyPDE != null && shop.MyPDE.Wares.Count > 0
                    && Shop.AllSIDs.OfType<PLShopItemDisplay_Ware>().Count() == shop.MyPDE.Wares.Count, 600);
                PLShopItemDisplay_Ware row = Shop.AllSIDs.OfType<PLShopItemDisplay_Ware>().First(s => !s.IsSellView && s.GetPrice(false) > 0);
                int credits = PLServer.Instance.CurrentCrewCredits - row.GetPrice(false), cargo = Ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_CARGO, true).Count;
                row.BuySellButton.onClick.Invoke();
                run.Frames(2);
                Assert.Equal(credits, PLServer.Instance.CurrentCrewCredits);
                Assert.Equal(cargo + 1, Ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_CARGO, true).Count);
                Assert.DoesNotContain(row.MyWare, shop.MyPDE.Wares.Values);
            }
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void TradesPawnItemsAndSellsBiscuits()
    {
        using (var run = new GameRun())
        {
            // A biscuit crew starts at the biscuit factory, whose station has a clerk too; aboard, it bakes biscuits.
            InGame.Start(run, 0, EShipType.E_FLUFFY_DELIVERY);
            PLPawnInventory inventory = InGame.LocalPlayer().MyInventory;
            BakesBiscuits(run, inventory);
            VisitsTheFactory(run, (PLFluffyShipInfo)Ship);
            PLDialogueActorInstance clerk = ToStation(run);
            PLShopkeeper keeper = clerk.GetComponent<PLShopkeeper>();
            StandUntil(run, "the crew member has his gear", () => inventory.AllItems.Any(i => i.PawnItemType == EPawnItemType.E_FIREGUN), 600);
            Talk(run);
            Choose(run, "Show me your goods.");
            Assert.Same(keeper, Shop.GetTraderInfo());
            Assert.False(Menu.RootWidget.gameObject.activeSelf);

            // He stocks the pistol he always has and a random choice of food and hand-held items. Buy one of the
            // random hand-held items: one credit short it is refused; at its price it goes to the crew member's
            // inventory as that item and takes the credits.
            StandUntil(run, "his stock is listed", () => keeper.MyPDE.Wares.Values.All(w => Shop.AllSIDs.Any(s => s.GetWare() == w)), 600);
            Assert.Contains(keeper.MyPDE.Wares.Values, w => w is PLPawnItem_PhasePistol p && p.Level == 1);
            PLPawnItem offered = (PLPawnItem)keeper.MyPDE.Wares.Values.First(w => !(w is PLPawnItem_Food) && !(w is PLPawnItem_PhasePistol));
            PLShopItemDisplay_Ware row = Shop.AllSIDs.OfType<PLShopItemDisplay_Ware>().First(s => !s.IsSellView && s.MyWare == offered);
            int wareID = keeper.GetWareIDOfWare(offered);
            int price = keeper.GetWarePrice(false, offered);
            Assert.True(price > 0);
            int items = inventory.AllItems.Count;
            PLServer.Instance.CurrentCrewCredits = price - 1;
            row.BuySellButton.onClick.Invoke();
            Stand(run, 2);
            Assert.Equal("Not enough credits to complete transaction!", PLTabMenu.Instance.TimedErrorMsg);
            Assert.Equal(items, inventory.AllItems.Count);
            Assert.True(keeper.MyPDE.Wares.ContainsKey(wareID));
            Assert.Equal(price - 1, PLServer.Instance.CurrentCrewCredits);
            PLServer.Instance.CurrentCrewCredits = price;
            row.BuySellButton.onClick.Invoke();
            Stand(run, 2);
            PLPawnItem bought = inventory.AllItems.Last();
            Assert.Equal(offered.GetType(), bought.GetType());
            Assert.Equal(offered.GetItemName(), bought.GetItemName());
            Assert.False(keeper.MyPDE.Wares.ContainsKey(wareID));
            Assert.Equal(0, PLServer.Instance.CurrentCrewCredits);

            Shop.OnClickSELL();
            PLShopItemDisplay_Ware own = null;
            StandUntil(run, "the crew member's items are offered", () => (own = Shop.AllSIDs.OfType<PLShopItemDisplay_Ware>()
                .FirstOrDefault(s => s.IsSellView && s.MyWare is PLPawnItem i && i.PawnItemType == EPawnItemType.E_FIREGUN)) != null, 300);
            PLPawnItem sold = (PLPawnItem)own.MyWare;
            int pay = keeper.GetWarePrice(true, sold);
            Assert.True(pay > 0);
            own.BuySellButton.onClick.Invoke();
            Stand(run, 2);
            Assert.DoesNotContain(sold, inventory.AllItems);
            Assert.Equal(pay, PLServer.Instance.CurrentCrewCredits);
            Assert.Contains(keeper.MyPDE.Wares.Values, w => w.getHash() == sold.getHash());

            // Back in the conversation: he buys ten biscuits, once.
            Shop.OnClickCLOSE();
            Stand(run, 2);
            Choose(run, "Care for some Fluffy Biscuits?");
            Assert.Equal(10, PLServer.Instance.PlayerCrew_BiscuitsSold);
            Assert.Equal(10, PLGameProgressManager.Instance.BiscuitsSoldIndividualTotal);
            Choose(run, "Care for some Fluffy Biscuits?");
            Assert.Equal(10, PLServer.Instance.PlayerCrew_BiscuitsSold);

            // The sell tool in hand (the third item key), the crew member turns to face him: the sell panel over him
            // offers a hard or a soft sell. The factory's sector is full of biscuits (every other 5 s the panel says
            // so instead), so a buyer takes a tenth of what he wants: a soft sell to one who wants 90 sells him 2
            // (a fifth of 9), paid to the crew and counted as credits earned.
            Talk(run);      // closes the conversation
            Assert.Null(Menu.CurrentActorInstance);
            Engine.SetKey(KeyCode.Alpha3, true);
            Stand(run, 1);
            Engine.SetKey(KeyCode.Alpha3, false);
            Stand(run, 2);
            Assert.IsType<PLPawnItem_FBSellTool>(inventory.ActiveItem);
            PLUIInsideWorldUI panel = UnityEngine.Object.FindObjectOfType<PLUIInsideWorldUI>();
            clerk.BiscuitBuyerData.BiscuitDesireCount = 90;
            Engine.SetAxis("mouse_axis_0", 1f);
            StandUntil(run, "the sell panel shows over him", () => panel.FBSellUI_Option2Btn.gameObject.activeInHierarchy, 120);
            Engine.SetAxis("mouse_axis_0", 0f);
            Assert.Same(clerk, panel.FBSellUI_CurrentTarget);
            Text soft = panel.FBSellUI_Option2Btn.GetComponentInChildren<Text>();
            StandUntil(run, "the panel offers a soft sell", () => soft.text == "Soft Sell", 600);
            Assert.Equal("Hard Sell", panel.FBSellUI_Option1Btn.GetComponentInChildren<Text>().text);
            int crewCredits = PLServer.Instance.CurrentCrewCredits;
            int earned = PLGameProgressManager.Instance.CreditsEarned;
            panel.FBSellUI_Option2Btn.onClick.Invoke();
            Stand(run, 2);
            Assert.Equal(12, PLServer.Instance.PlayerCrew_BiscuitsSold);
            Assert.Equal(crewCredits + 2, PLServer.Instance.CurrentCrewCredits);
            Assert.Equal(earned + 2, PLGameProgressManager.Instance.CreditsEarned);
            Assert.Equal("+2", panel.FBSellUI_LatestSellCountElement.text);

            // Back aboard (the station's teleport screen), the ship's contest board ranks the crew's 12 among the rival
            // biscuit ships (most sold first, ties by name, last first) and lists the crew member's 2 sold by hand.
            PLFluffyShipInfo ship = (PLFluffyShipInfo)PLEncounterManager.Instance.PlayerShip;
            ToShip(run);
            run.Frames(2);
            GameObject board = Assert.Single(ship.RankingUIs).MyShipUIRootTransform;
            int ahead = PLServer.Instance.AllPSIs.OfType<PLPersistantShipInfo_FBRival>()
                .Count(p => p.BiscuitsSold > 12 || p.BiscuitsSold == 12 && p.ShipName.CompareTo(ship.ShipName) > 0);
            Assert.Equal(new[] { "#" + (ahead + 1), "12" }, BoardRow(board, "RankingUI", ship.ShipName));
            Assert.Equal(new[] { "#1", "2" }, BoardRow(board, "RankingUIElement_Crew", InGame.LocalPlayer().GetPlayerName(false)));
            // With four rival ships more (17 on the board), the rows past the first column's start a second one.
            PLSectorInfo sector = PLServer.Instance.AllPSIs.OfType<PLPersistantShipInfo_FBRival>().First().MyCurrentSector;
            for (int i = 0; i < 4; i++)
            {
                PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo_FBRival(EShipType.E_FLUFFY_RIVAL_GENERIC, 3, sector, "Late Rival " + i, 0));
            }
            run.Frames(2);
            Transform[] rows = board.GetComponentsInChildren<RectTransform>().Where(t => t.name == "RankingUI").ToArray<Transform>();
            Assert.Equal(17, rows.Length);
            Assert.Equal(17, rows.Select(t => t.localPosition).Distinct().Count());
            // Beside it the crate count (full from the start: sales by hand take no crates) and the navigation
            // display's interest level (none in the factory's sector, which starts at 32,767 biscuits sold).
            Assert.Equal("32 / 32", Label(ship, "SupplyLabel"));
            Assert.Equal("Interest Level: None", Label(ship, "CurrentSector_Stats"));

            // The board knocks out the ships ranked at or past its line (17 at chaos 0, one rank higher for each half
            // of chaos); a crew on the line is gassed instead: with chaos risen to the crew's rank the company takes
            // the ship, turns its air scrubber (aux system 2) off and opens the vents, and the acid in its air rises.
            Assert.All(ship.Vents, v => Assert.Equal(0, v.State));
            PLServer.Instance.ChaosLevel = (17 - ahead) / 2f;
            InGame.Step(run, "the rivals start their gas attack", () => ship.ToxicGasAttackActive, 60);
            run.Frames(120);
            Assert.Null(PLEncounterManager.Instance.PlayerShip);
            Assert.False(ship.IsAuxSystemActive(2));
            Assert.All(ship.Vents, v => Assert.Equal(1, v.State));
            Assert.True(ship.AcidicAtmoBoostAlpha > 0f);
            // The company's command calls once the crew has a ship again: the captain takes his own back, standing
            // among the screens of classes 0-2 until half of them are the crew's, and claims it.
            PLPawn pawn = InGame.LocalPlayer().GetPawn();
            PLUIScreen[] screens = ship.MyScreenBase.AllScreens.Where(s => !s.IsClonedScreen).ToArray();
            Vector3 amid = screens.First(s => s.transform.localPosition.x == 2f).transform.position;
            InGame.Step(run, "the crew takes back the ship's screens", () =>
            {
                InGame.MovePawn(pawn, amid);
                return screens.Count(s => s.PlayerControlAlpha >= 0.9f) >= screens.Length / 2;
            }, 60 * 40);
            PLCaptainScreen captain = screens.OfType<PLCaptainScreen>().Single();
            InGame.MovePawn(pawn, captain.transform.position);
            InGame.ClickScreen(run, captain, "ClaimShipBtn");
            Assert.Same(ship, PLEncounterManager.Instance.PlayerShip);
            // Command's warning shows (its choices settle after the selection restarts the dialogue); the crew's one
            // reply ends the transmission.
            InGame.Step(run, "the company's command hails the ship", () => Ship.CurrentHailTargetSelection is PLHailTarget_BasicLongRangeActor
                && HailChoices().Any(b => b.gameObject.activeInHierarchy), 300);
            run.Frames(60);
            Assert.Equal("FB Command (LONG RANGE)", ShipText("DialogueTitle").text);
            Assert.StartsWith("Command to your crew: you have fallen too far behind", ShipText("DialogueText").text.Trim());
            Assert.Equal(new[] { "Understood." }, HailChoices().Select(b => Label(b)));
            ClickHailChoice(run, "Understood.");
            InGame.Step(run, "command ends the transmission", () => Ship.CurrentHailTargetSelection == null, 60 * 20);
            Assert.Empty(run.Errors);
        }
    }

    // A label the ship's displays built on its world canvas, by name.
    static string Label(PLShipInfo ship, string name) => ship.worldUiCanvas.GetComponentsInChildren<Text>().Single(t => t.name == name).text;

    // The factory's channel, hailed from the comms screen: it refills the crates (down to 5 here; its choices follow a
    // frame later) to their 32, and opens its recipe shop, where a recipe module is bought into the cargo hold; then the
    // transmission is closed.
    static void VisitsTheFactory(GameRun run, PLFluffyShipInfo ship)
    {
        PLHailTarget_FBFactory comms = UnityEngine.Object.FindObjectOfType<PLHailTarget_FBFactory>();
        ship.FBCrateSupply = 5;
        run.Frames(2);
        Hail(run, comms.GetName());
        Assert.Equal(new[] { "Request Biscuit Crate refill", "Buy New Recipe Modules", "Install Ship Components" }, HailChoices().Select(b => Label(b)));
        ClickHailChoice(run, "Request Biscuit Crate refill");
        Assert.Equal(32, ship.FBCrateSupply);
        InGame.Step(run, "the hail's choices show again", () => HailChoices().Any(b => b.gameObject.activeInHierarchy), 180);
        ClickHailChoice(run, "Buy New Recipe Modules");
        Assert.Same(comms.MyShop, Shop.GetTraderInfo());
        PLShopItemDisplay_Ware row = null;
        InGame.Step(run, "the recipe modules are listed", () => (row = Shop.AllSIDs.OfType<PLShopItemDisplay_Ware>().FirstOrDefault(s => s.MyWare is PLFBRecipeModule)) != null, 600);
        PLServer.Instance.CurrentCrewCredits = row.GetPrice(false);
        row.BuySellButton.onClick.Invoke();
        run.Frames(2);
        Assert.Equal(0, PLServer.Instance.CurrentCrewCredits);
        Assert.Contains(ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_CARGO, true), c => c.GetItemName() == row.MyWare.GetItemName());
        Shop.OnClickCLOSE();
        PLCommsScreen screen = ship.InteriorStatic.GetComponentInChildren<PLCommsScreen>();
        screen.OnButtonClick(screen.MyRootPanel.GetComponentsInChildren<UIWidget>(true).First(w => w.name == "CloseTransmission"));
        run.Frames(2);
        Assert.Null(ship.CurrentHailTargetSelection);
    }

    // A shown row of the contest board by its name label: its rank and count labels.
    static string[] BoardRow(GameObject board, string row, string name)
    {
        Transform shown = board.GetComponentsInChildren<Text>().Single(t => t.name == "Name" && t.transform.parent.name == row && t.text == name).transform.parent;
        return new[] { shown.Find("Rank").GetComponent<Text>().text, shown.Find("Score").GetComponent<Text>().text };
    }

    // The oven, 2 from the captain's spawn: a recipe picked on its panel prepares, then cooks; the activate key takes
    // the biscuit into the inventory at the doneness of that moment. Its supply (10, full at the start) pays each
    // recipe's cost; the classic (1) and three accuracy biscuits (3) spend it, and then even a classic is refused.
    static void BakesBiscuits(GameRun run, PLPawnInventory inventory)
    {
        PLFluffyOven oven = Assert.Single(PLGameStatic.Instance.AllOvens);
        Assert.Equal(10, oven.GetFoodBaseMatterSupply());
        PLPawnItem_Food biscuit = Bake(run, oven, inventory, "Classic Biscuit", "Perfectly Cooked");
        Assert.Equal((int)EFoodType.CLASSIC_BISC, biscuit.SubType);
        Assert.Equal(2, biscuit.Level);
        Assert.Equal(9, oven.GetFoodBaseMatterSupply());
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal((int)EFoodType.ACCURACY_BISCUIT, Bake(run, oven, inventory, "Accuracy Biscuit", "Undercooked").SubType);
        }
        Assert.Equal(0, oven.GetFoodBaseMatterSupply());
        int items = inventory.AllItems.Count;
        RecipeButton(run, "Classic Biscuit").onClick.Invoke();
        run.Frames(300);
        Assert.False(oven.CookIsActive());
        Assert.Equal(items, inventory.AllItems.Count);
    }

    // Picks the recipe on the oven's panel, waits for the take prompt at this doneness and presses the activate key.
    static PLPawnItem_Food Bake(GameRun run, PLFluffyOven oven, PLPawnInventory inventory, string biscuit, string doneness)
    {
        int items = inventory.AllItems.Count;
        RecipeButton(run, biscuit).onClick.Invoke();
        InGame.Step(run, "the oven cooks the " + biscuit, () => oven.CookIsActive(), 60);
        InGame.Step(run, "the oven offers the " + doneness + " " + biscuit, () => oven.GetInternalItemInfo() != null && PLGlobal.Instance
            .BottomInfoLabelStringTop == "[E] Take " + oven.GetInternalItemInfo().GetItemName() + "   (" + doneness + ")", 900);
        Engine.SetKey(KeyCode.E, true);
        run.Frames(1);
        Engine.SetKey(KeyCode.E, false);
        InGame.Step(run, "the " + biscuit + " is in the inventory", () => inventory.AllItems.Count == items + 1, 60);
        // The oven is ready again a second after the biscuit's 3 s on show.
        run.Frames(300);
        return Assert.IsType<PLPawnItem_Food>(inventory.AllItems.Last());
    }

    static HoverButton RecipeButton(GameRun run, string biscuit)
    {
        HoverButton button = null;
        InGame.Step(run, "the oven's panel shows the " + biscuit + " recipe", () => (button = Ship.worldUiCanvas
            .GetComponentsInChildren<HoverButton>().FirstOrDefault(b => b.GetComponentsInChildren<Text>().Any(t => t.text == biscuit + " Recipe"))) != null, 300);
        return button;
    }

    [Fact]
    public void StartsAndCompletesAMission()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLDialogueActorInstance clerk = ToStation(run);
            Talk(run);

            Choose(run, "Any work for us?");
            PLMissionBase parcel = Assert.Single(PLServer.Instance.AllMissions);
            Assert.Equal(1, parcel.MissionTypeID);
            Assert.Equal("Parcel", parcel.MyMissionData.Name);
            Assert.False(parcel.IsPickupMission);
            Assert.Contains(LocalCloud.Rpcs, r => r.methodName == "AddCrewWarning" && (string)r.parameters[0] == "NEW MISSION ACCEPTED");
            // Its one objective, a custom one, is open; there is no pay yet.
            PLMissionObjective checkIn = Assert.Single(parcel.Objectives);
            Assert.IsType<PLMissionObjective_Custom>(checkIn);
            Assert.Equal("check_in", checkIn.ScriptName);
            Assert.Equal("Check in with the hub clerk", checkIn.CustomText);
            Assert.False(checkIn.IsCompleted);
            Assert.False(parcel.m_ObjectivesAreCompleted);
            Assert.DoesNotContain("We are here for our pay.", Choices());

            // Checking in completes it: the check-in line is gone, the pay line offered, and the clerk shows the
            // mission-end marker.
            Choose(run, "Checking in.");
            Assert.Contains(LocalCloud.Rpcs, r => r.methodName == "AttemptCompleteObjective" && (string)r.parameters[0] == "check_in");
            Assert.True(checkIn.IsCompleted);
            Assert.Equal(1, checkIn.GetAmt());
            Assert.True(parcel.m_ObjectivesAreCompleted);
            Assert.True(PLMissionObjective.IDIsCompleted("check_in"));
            Assert.Contains(LocalCloud.Rpcs, r => r.methodName == "AddCrewWarning" && (string)r.parameters[0] == "OBJECTIVE COMPLETED");
            Assert.DoesNotContain("Checking in.", Choices());
            Assert.Contains("We are here for our pay.", Choices());
            StandUntil(run, "the mission-end marker shows", () => clerk.transform.Find("MissionEndPrefab(Clone)") != null, 300);

            int level = PLServer.Instance.CurrentCrewLevel;
            int xp = PLServer.Instance.CurrentCrewXP;
            Choose(run, "We are here for our pay.");
            Assert.True(parcel.Ended);
            Assert.Equal(500, PLServer.Instance.CurrentCrewCredits);
            Assert.Equal(500, PLGameProgressManager.Instance.CreditsEarned);
            // The reward's XP point; a level-up it brings spends the old level's number plus one.
            Assert.Equal(xp + 1, PLServer.Instance.CurrentCrewXP + (PLServer.Instance.CurrentCrewLevel - level) * (level + 1));
            Assert.True(PLServer.Instance.HasCompletedMissionWithID(1));
            Assert.Contains(LocalCloud.Rpcs, r => r.methodName == "MissionCompletedClient");
            Assert.Contains(1, PLGameProgressManager.Instance.MissionIDsCompleted);
            Assert.Empty(run.Errors);
        }
    }

    [Fact]
    public void TakesAPickupMission()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            ToStation(run);
            Talk(run);

            // The supply run starts from the clerk's line; its one objective is to talk to him again.
            Choose(run, "Anything else?");
            PLPickupMissionBase supply = Assert.IsType<PLPickupMissionBase>(Assert.Single(PLServer.Instance.AllMissions));
            Assert.True(supply.IsPickupMission);
            Assert.IsType<PickupMissionData>(supply.MyMissionData);
            Assert.Equal("Talk to HubClerk", Assert.Single(supply.Objectives).ObjectiveText);
            Assert.False(supply.Ended);
            Assert.DoesNotContain("Anything else?", Choices());

            Talk(run);      // closes the conversation
            Talk(run);      // and opens it again
            StandUntil(run, "the supply run is done", () => supply.Ended, 120);
            Assert.True(supply.Objectives[0].IsCompleted);
            Assert.Equal(300, PLServer.Instance.CurrentCrewCredits);
            Assert.Contains(LocalCloud.Rpcs, r => r.methodName == "AddCrewWarning" && (string)r.parameters[0] == "MISSION COMPLETED");
            Assert.Empty(run.Errors);
        }
    }

    // A pickup mission whose data has two sectors (as a campaign's <sector> nodes give it) makes both and is listed
    // once.
    [Fact]
    public void PickupMissionSectorRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            ToStation(run);
            Talk(run);
            PickupMissionData supplyData = PLCampaignIO.Instance.GetAllPickupMissionData().Single();
            supplyData.Sectors.Add(new PickupSectorData { Name = "Depot", Distance = 0.1f });
            supplyData.Sectors.Add(new PickupSectorData { Name = "Cache", Distance = 0.1f });
            int sectors = PLGlobal.Instance.Galaxy.AllSectorInfos.Count;
            Choose(run, "Anything else?");
            Assert.Equal(sectors + 2, PLGlobal.Instance.Galaxy.AllSectorInfos.Count);
            Assert.IsType<PLPickupMissionBase>(Assert.Single(PLServer.Instance.AllMissions));
            Assert.Empty(run.Errors);
        }
    }

    // The second choice opens the ship page of the tab menu; closing the transmission clears the selection and its
    // choices.
    [Fact]
    public void HailRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLShop_General post = UnityEngine.Object.FindObjectOfType<PLShop_General>();
            Hail(run, post.Name);
            ClickHailChoice(run, "Install Ship Components");
            Assert.True(PLTabMenu.Instance.TabMenuActive);
            Assert.Equal(1, PLTabMenu.Instance.CurrentTabIndex);
            Assert.Null(Shop.GetTraderInfo());

            PLCommsScreen screen = Ship.InteriorStatic.GetComponentInChildren<PLCommsScreen>();
            UIWidget close = screen.MyRootPanel.GetComponentsInChildren<UIWidget>(true).First(w => w.name == "CloseTransmission");
            screen.OnButtonClick(close);
            run.Frames(2);
            Assert.Null(Ship.CurrentHailTargetSelection);
            Assert.Empty(HailChoices());
            Assert.Contains(LocalCloud.Rpcs, r => r.methodName == "OnHailTargetSelected" && (int)r.parameters[0] == -1);
            Assert.Empty(run.Errors);
        }
    }

    // Lines show only while their requirements hold; "Goodbye." ends the lines; the talk key closes the conversation and
    // opens it again from the start; walking away closes it.
    [Fact]
    public void DialogueRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            PLDialogueActorInstance clerk = ToStation(run);
            Talk(run);
            Assert.DoesNotContain("Checking in.", Choices());
            Choose(run, "Any work for us?");
            Assert.DoesNotContain("Any work for us?", Choices());
            Assert.Contains("Checking in.", Choices());

            Choose(run, "Goodbye.");
            Assert.Null(clerk.GetCurrentLine());
            Assert.Empty(Choices());
            Assert.Same(clerk, Menu.CurrentActorInstance);

            Talk(run);
            Assert.Null(Menu.CurrentActorInstance);
            Talk(run);
            Assert.Same(clerk, Menu.CurrentActorInstance);
            Assert.Equal(ClerkGreeting, clerk.GetTextHistory());
            Assert.Contains("Checking in.", Choices());

            // Three steps away, out of his reach.
            InGame.MovePawn(InGame.LocalPlayer().GetPawn(), clerk.transform.position + new Vector3(0f, 0f, 3f));
            run.Frames(1);
            Assert.Null(Menu.CurrentActorInstance);
            Assert.Empty(run.Errors);
        }
    }

    // A job can't be turned in before its objective is done, nor started twice; the pay line stays after the job is
    // done, but the crew is paid once.
    [Fact]
    public void MissionRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            ToStation(run);
            Talk(run);
            Choose(run, "Any work for us?");
            PLMissionBase parcel = PLServer.Instance.AllMissions[0];

            // The requests the clerk's lines send, out of turn.
            PLServer.Instance.photonView.RPC("AttemptEndMissionOfTypeID", PhotonTargets.MasterClient, 1);
            PLServer.Instance.photonView.RPC("AttemptStartMissionOfTypeID", PhotonTargets.MasterClient, 1, true);
            Stand(run, 2);
            Assert.False(parcel.Ended);
            Assert.Equal(0, PLServer.Instance.CurrentCrewCredits);
            Assert.Single(PLServer.Instance.AllMissions);

            Choose(run, "Checking in.");
            Choose(run, "We are here for our pay.");
            Assert.Contains("We are here for our pay.", Choices());
            Choose(run, "We are here for our pay.");
            Assert.Equal(500, PLServer.Instance.CurrentCrewCredits);
            Assert.Empty(run.Errors);
        }
    }

    // A dropped job is abandoned: its lines go, it isn't offered again, and its objective no longer completes it.
    [Fact]
    public void AbandonRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            ToStation(run);
            Talk(run);
            Choose(run, "Any work for us?");
            PLMissionBase parcel = PLServer.Instance.AllMissions[0];
            Choose(run, "We have to drop the parcel job.");
            Assert.Contains(LocalCloud.Rpcs, r => r.methodName == "AttemptAbandonMissionOfTypeID");
            Assert.True(parcel.Abandoned);
            Assert.False(PLServer.Instance.HasActiveMissionWithID(1));
            Assert.DoesNotContain("Checking in.", Choices());
            Assert.DoesNotContain("Any work for us?", Choices());

            PLServer.Instance.photonView.RPC("AttemptCompleteObjective", PhotonTargets.MasterClient, "check_in");
            Stand(run, 10);
            Assert.False(parcel.Objectives[0].IsCompleted);
            Assert.False(parcel.m_ObjectivesAreCompleted);
            Assert.DoesNotContain("We are here for our pay.", Choices());
            Assert.Empty(run.Errors);
        }
    }

    // A crew member who isn't the captain: a purchase beyond the crew's credits is refused at once; with credits, the
    // trader still refuses to sell him a component, and fuel is for the captain to buy.
    [Fact]
    public void ShopRules()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 1);
            PLShop_General post = OpenTradingPost(run);
            PLShopItemDisplay_Ware row = Shop.AllSIDs.OfType<PLShopItemDisplay_Ware>().First(s => !s.IsSellView);
            LocalCloud.ClearRecord();
            row.BuySellButton.onClick.Invoke();
            run.Frames(2);
            Assert.Equal("Not enough credits to complete transaction!", PLTabMenu.Instance.TimedErrorMsg);
            Assert.DoesNotContain(LocalCloud.Rpcs, r => r.methodName == "BuyComponent");

            PLServer.Instance.CurrentCrewCredits = 20000;
            PLServer.Instance.CurrentCrewCreditsAvailableToCrew = 20000;
            row.BuySellButton.onClick.Invoke();
            run.Frames(2);
            Assert.Contains(LocalCloud.Rpcs, r => r.methodName == "BuyComponent");
            Assert.Equal(20000, PLServer.Instance.CurrentCrewCredits);
            Assert.Contains(row.MyWare, post.MyPDE.Wares.Values);
            Assert.Empty(Ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_CARGO, true));

            int capsules = Ship.NumberOfFuelCapsules;
            Shop.AllSIDs.OfType<PLShopItemDisplay_Custom>().First(s => s.GetItemName().StartsWith("Fuel")).BuySellButton.onClick.Invoke();
            run.Frames(2);
            Assert.Equal("You are not the Captain! Can't buy fuel.", PLTabMenu.Instance.TimedErrorMsg);
            Assert.Equal(capsules, Ship.NumberOfFuelCapsules);
            Assert.Empty(run.Errors);
        }
    }

    // The captain closes the trading post's shop while its rows are still being listed (one a frame): the listing
    // goes on, without an error.
    [Fact]
    public void ShopClosedWhileListing()
    {
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            Hail(run, UnityEngine.Object.FindObjectOfType<PLShop_General>().Name);
            ClickHailChoice(run, "Browse Goods");
            InGame.Step(run, "a missile refill row is listed", () => Shop.AllSIDs.OfType<PLShopItemDisplay_Custom>().Any(s => s.GetItemName().EndsWith(" Refill")), 600);
            Shop.SetTraderInfo(null);
            run.Frames(5);
            Assert.Empty(run.Errors);
        }
    }

    // ---- helpers ----

    static PLShipInfo Ship => PLEncounterManager.Instance.PlayerShip;

    static PLDialogueMenu Menu => PLTabMenu.Instance.DialogueMenu;

    static PLItemShopMenu Shop => PLTabMenu.Instance.ItemShopMenu;

    // Clicks the comms screen's button of the hail target with this name.
    static void Hail(GameRun run, string name)
    {
        PLCommsScreen screen = Ship.InteriorStatic.GetComponentInChildren<PLCommsScreen>();
        UIWidget button = null;
        InGame.Step(run, "the comms screen lists " + name, () => (button = screen.MyRootPanel.GetComponentsInChildren<UISprite>(true)
            .FirstOrDefault(w => w.name == "Button" && w.GetComponentInChildren<UILabel>().text == name)) != null, 120);
        screen.OnButtonClick(button);
        // (They hide for 2.5 s after a pick.)
        InGame.Step(run, "the hail's choices show", () => HailChoices().Any(b => b.gameObject.activeInHierarchy), 180);
    }

    // The choice buttons on the ship's comms panel.
    static Button[] HailChoices()
    {
        return Ship.InteriorStatic.GetComponentsInChildren<Button>(true).Where(b => b.name == "DHTC").ToArray();
    }

    static string Label(Button button)
    {
        return button.GetComponentsInChildren<Text>().First(t => t.name == "DHTCText").text;
    }

    static void ClickHailChoice(GameRun run, string text)
    {
        HailChoices().First(b => Label(b) == text).onClick.Invoke();
        run.Frames(2);
    }

    static Text ShipText(string name)
    {
        return Ship.InteriorStatic.GetComponentsInChildren<Text>(true).First(t => t.name == name);
    }

    // Hails the trading post and browses its goods.
    internal static PLShop_General OpenTradingPost(GameRun run)
    {
        PLShop_General post = UnityEngine.Object.FindObjectOfType<PLShop_General>();
        Hail(run, post.Name);
        ClickHailChoice(run, "Browse Goods");
        InGame.Step(run, "the trading post's wares are listed", () => Shop.AllSIDs.OfType<PLShopItemDisplay_Ware>().Count() == post.MyPDE.Wares.Count
            && Shop.AllSIDs.OfType<PLShopItemDisplay_Custom>().Any(s => s.GetItemName().StartsWith("Fuel")), 600);
        return post;
    }

    // Selects the station's teleporter on the ship's teleport screen (the captain looks at its Select button and
    // clicks); returns the clerk, the pawn standing a step from him.
    internal static PLDialogueActorInstance ToStation(GameRun run)
    {
        PLTeleportationScreen screen = Ship.InteriorStatic.GetComponentInChildren<PLTeleportationScreen>();
        UIWidget select = null;
        InGame.Step(run, "the teleport screen lists the station", () => (select = screen.MyRootPanel.GetComponentsInChildren<UISprite>(true)
            .FirstOrDefault(w => w.name == "Target_Select_Btn" && w.transform.parent.GetComponentsInChildren<UILabel>(true).Any(l => l.text == "Teleporter"))) != null, 600);
        PLPawn pawn = InGame.LocalPlayer().GetPawn();
        InGame.ClickScreen(run, screen, select);
        InGame.Step(run, "the pawn is on the station", () => pawn.CurrentShip == null, 120);
        PLDialogueActorInstance clerk = UnityEngine.Object.FindObjectOfType<PLDialogueActorInstance>();
        StandUntil(run, "the clerk knows his lines", () => clerk.ActorTypeData != null && clerk.GetPDA() != null && clerk.HasMissionStartAvailable, 600);
        return clerk;
    }

    // Back aboard through the station's teleport screen (its hub tied to the station's location): the captain selects
    // the one target it lists, the ship's teleporter.
    internal static void ToShip(GameRun run)
    {
        PLTeleportationLocationInstance station = InGame.LocalPlayer().MyCurrentTLI;
        PLTeleportationScreen screen = UnityEngine.Object.FindObjectsOfType<PLTeleportationScreen>().First(s => s.MyScreenHubBase.OptionalTLI == station);
        UIWidget select = null;
        InGame.Step(run, "the station's teleport screen lists the ship", () => (select = screen.MyRootPanel.GetComponentsInChildren<UISprite>(true)
            .FirstOrDefault(w => w.name == "Target_Select_Btn")) != null, 600);
        InGame.ClickScreen(run, screen, select);
        InGame.Step(run, "the pawn is aboard", () => InGame.LocalPlayer().GetPawn().CurrentShip == Ship, 120);
    }

    // Presses and releases the talk key, standing by the clerk.
    static void Talk(GameRun run)
    {
        Engine.SetKey(KeyCode.E, true);
        Stand(run, 1);
        Engine.SetKey(KeyCode.E, false);
        Stand(run, 10);
    }

    static string[] Choices()
    {
        return Menu.AllDisplayedDialogueChoiceActors.Where(c => c != null).Select(c => c.LineData.TextOptions[0]).ToArray();
    }

    // Clicks the reply with this text and waits for its actions and the clerk's answer.
    static void Choose(GameRun run, string text)
    {
        PLDialogueChoiceActor choice = Menu.AllDisplayedDialogueChoiceActors.FirstOrDefault(c => c != null && c.LineData.TextOptions[0] == text);
        Assert.True(choice != null, "The clerk offers no reply \"" + text + "\"; he offers: " + string.Join(" | ", Choices()));
        choice.OnClick();
        Stand(run, 75);
    }

    static void Stand(GameRun run, int frames)
    {
        StandUntil(run, null, () => false, frames, false);
    }

    static void StandUntil(GameRun run, string step, Func<bool> condition, int maxFrames, bool mustHappen = true)
    {
        PLPawn pawn = InGame.LocalPlayer().GetPawn();
        PLDialogueActorInstance clerk = UnityEngine.Object.FindObjectOfType<PLDialogueActorInstance>();
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition())
            {
                return;
            }
            InGame.MovePawn(pawn, clerk.transform.position - Vector3.right);
            run.Frames(1);
        }
        if (mustHappen && !condition())
        {
            Assert.Fail("On the station: " + step + " did not happen within " + maxFrames + " frames."
                + (run.Errors.Count > 0 ? " First error logged: " + run.Errors[0] : ""));
        }
    }
}
