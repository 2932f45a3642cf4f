using UnityEngine;
using UnityEngine.UI;

// Trading and dialogue in the scenes: the tab menu's dialogue panel (the history, the actor's name and the player's
// choices) and shop window (the ware list and the compare view), and the station of the sector scenes the crews start
// at (the colonial hub; the fluffy biscuit factory): its teleporter, the clerk on foot (a dialogue actor who sells
// pawn items) and the trading post that answers hails (ship components and supplies).
public static partial class Scenes
{
    // Scene view IDs of the station's networked parts.
    const int ClerkViewID = 951, TradingPostViewID = 952, TradingPostCommsViewID = 953;

    static void BuildDialogueAndShopPanels(PLTabMenu tab)
    {
        PLDialogueMenu dialogue = tab.DialogueMenu;
        GameObject d = dialogue.RootWidget.gameObject;
        dialogue.ChoicePrefabActor = Prefabs.DialogueChoice;
        dialogue.ChoiceGrid = Child<RectTransform>(d, "ChoiceGrid");
        dialogue.ActorNameLabel = Child<Text>(d, "ActorName");
        dialogue.DialogueScrollView = Child<ScrollRect>(d, "ScrollView");
        dialogue.ContentRoot = Child<RectTransform>(dialogue.DialogueScrollView.gameObject, "Content");
        dialogue.DialogueTextLabel = Child<Text>(dialogue.ContentRoot.gameObject, "TextLeft");
        dialogue.DialogueTextRightLabel = Child<Text>(dialogue.ContentRoot.gameObject, "TextRight");

        PLItemShopMenu shop = tab.ItemShopMenu;
        shop.ShopTitle = Child<Text>(shop.RootWidget.gameObject, "Title");
        shop.ShopDescLabel = Child<Text>(shop.RootWidget.gameObject, "Desc");
        GameObject trade = shop.TradeMenu;
        shop.TradeCompType = Child<Text>(trade, "CompType");
        shop.TradeChangesLeft = Child<Text>(trade, "ChangesLeft");
        shop.TradeChangesRightA = Child<Text>(trade, "ChangesRightA");
        shop.TradeChangesRightB = Child<Text>(trade, "ChangesRightB");
        shop.TradeChangesRightChanges = Child<Text>(trade, "ChangesRightChanges");
        shop.Trade_LeftRoot = Child<RectTransform>(trade, "LeftRoot").gameObject;
        shop.Trade_RightRoot = Child<RectTransform>(trade, "RightRoot").gameObject;
    }

    // The crew's labels in the world (PLUIInsideWorldUI): a name label over each crew member, creature and dialogue
    // actor near the pawn (the inactive template TargetUI: Label, DamageLabel and the HP, HPBG, HPSlow bars), the
    // scanner's readout over the nearest (health, armour), and the biscuit sell panel over a buyer that a biscuit crew
    // member faces with the sell tool in hand: its two option buttons (Hard Sell or Sell Crate, Soft Sell; a click
    // calls the panel's option handler), the tooltip, the sale's result and amount labels and the five attempt icons.
    static void BuildInsideWorldUI()
    {
        PLUIInsideWorldUI ui = UIMenu<PLUIInsideWorldUI>();
        ui.TargetUIPrefab = Inactive(Child(ui.gameObject, "TargetUI"));
        Child<Text>(ui.TargetUIPrefab, "Label");
        Child<Text>(ui.TargetUIPrefab, "DamageLabel");
        Child<Image>(ui.TargetUIPrefab, "HP");
        Child<Image>(ui.TargetUIPrefab, "HPBG");
        Child<Image>(ui.TargetUIPrefab, "HPSlow");
        ui.DetailedTargetUIGameObject = Child(ui.Visuals, "DetailedTargetUI");
        ui.DetailedTargetUI_HealthValue = Child<Text>(ui.DetailedTargetUIGameObject, "HealthValue");
        ui.DetailedTargetUI_ArmorValue = Child<Text>(ui.DetailedTargetUIGameObject, "ArmorValue");

        // Beside Visuals, not in it: Start looks up the buttons' labels among active objects, after hiding Visuals.
        GameObject sell = ui.FBSellUIGameObject = Child(ui.gameObject, "FBSellUI");
        ui.FBSellUI_Option1Btn = Child<Button>(sell, "Option1");
        Child<Text>(ui.FBSellUI_Option1Btn.gameObject, "Text");
        ui.FBSellUI_Option1Btn.onClick.AddListener(ui.FBSellUI_Option1Clicked);
        ui.FBSellUI_Option2Btn = Child<Button>(sell, "Option2");
        Child<Text>(ui.FBSellUI_Option2Btn.gameObject, "Text");
        ui.FBSellUI_Option2Btn.onClick.AddListener(ui.FBSellUI_Option2Clicked);
        ui.FBSellUI_Tooltip = Child<Text>(sell, "Tooltip");
        ui.FBSellUI_TopInfo_CratePercent = Child<Text>(sell, "CratePercent");
        ui.FBSellUI_AmtSold = Child<Text>(sell, "AmtSold");
        ui.FBSellUI_NotAllowedSale = Child<Text>(sell, "NotAllowedSale");
        ui.FBSellUI_NoSale = Child<Text>(sell, "NoSale");
        ui.FBSellUI_LatestSellCountElement = Child<Text>(sell, "LatestSellCount");
        ui.AttemptIcons = Children<Image>(sell, "AttemptIcon", 5);
        ui.FBAttempt_Fill = Blank.Sprite("FBAttempt_Fill", 32, 32);
        ui.FBAttempt_Outline = Blank.Sprite("FBAttempt_Outline", 32, 32);
        // The supply label over an ammo refill near the pawn (inactive template; its bar "Fill" and label "Text").
        ui.AmmoRefillUIPrefab = Inactive(Child(ui.gameObject, "AmmoRefillUI"));
        Child<Text>(ui.AmmoRefillUIPrefab, "Text");
        Child<Image>(ui.AmmoRefillUIPrefab, "Fill");
    }

    // The station's interior (its teleport location), which the screen hubs of the warp station and repair depot stand in.
    static PLTeleportationLocationInstance s_StationTLI;

    // The station of a sector whose encounter is the colonial hub or the first fluffy biscuit factory; a general store's
    // sector holds the trading post alone.
    static void BuildStation()
    {
        PLPersistantEncounterInstance encounter = PLEncounterManager.Instance.GetCPEI();
        if (encounter is PLGeneralStoreEncounter)
        {
            BuildTradingPost();
            return;
        }
        if (!(encounter is PLColonialHubEncounter) && !(encounter is PLFluffyFactoryEncounter_01))
        {
            return;
        }
        // Its interior, a teleport location of its own (the sub-hub ID of a planet or station surface).
        GameObject station = Root("Station");
        station.tag = "TLI";
        station.transform.position = new Vector3(0f, 500f, 0f);
        PLTeleportationLocationInstance tli = s_StationTLI = station.AddComponent<PLTeleportationLocationInstance>();
        tli.SubHubID = 9001;
        tli.TeleporterLocationName = encounter is PLColonialHubEncounter ? "Colonial Hub" : "Biscuit Factory";
        PLTeleportationTargetInstance teleporter = Child<PLTeleportationTargetInstance>(station, "Teleporter");
        teleporter.TeleporterTargetName = "Teleporter";
        tli.AllTTIs = new[] { teleporter };

        // The clerk, a step from the teleporter: his lines come from the campaign's "HubClerk" actor type; he sells
        // pawn items and buys the crew's.
        GameObject clerk = Child(station, "HubClerk");
        clerk.transform.localPosition = new Vector3(1f, 0f, 0f);
        PhotonView clerkView = clerk.AddComponent<PhotonView>();
        PLDialogueActorInstance actor = clerk.AddComponent<PLDialogueActorInstance>();
        actor.ActorName = "HubClerk";
        actor.DisplayName = "Hub Clerk";
        PLShopkeeper_Random keeper = clerk.AddComponent<PLShopkeeper_Random>();
        keeper.ItemsForSale.Add(new PLShopkeeperItem { PawnItemType = EPawnItemType.E_PHASEPISTOL, SubType = 0, Level = 1 });
        clerkView.ObservedComponents.Add(keeper);
        clerkView.viewID = ClerkViewID;
        // The hub's appearance station, 3 units the other side of the teleporter (the appearance menu keeps an edit
        // within 5 units of one).
        if (encounter is PLColonialHubEncounter)
        {
            Child<PLAppearanceStation>(station, "AppearanceStation").transform.localPosition = new Vector3(-3f, 0f, 0f);
        }
        BuildNeuralRewriter(station);
        BuildStationTeleportScreen(station, tli);
        BuildTradingPost();
        BuildFluffyFactory();
    }

    // The trading post beside the ship, and its comms channel.
    static void BuildTradingPost()
    {
        GameObject post = Root("TradingPost");
        post.transform.position = new Vector3(0f, 0f, 20f);
        PhotonView postView = post.AddComponent<PhotonView>();
        PLShop_General shop = post.AddComponent<PLShop_General>();
        shop.MySensorObject = post.AddComponent<PLSensorObject>();
        postView.ObservedComponents.Add(shop);
        postView.viewID = TradingPostViewID;
        GameObject comms = Child(post, "Comms");
        PhotonView commsView = comms.AddComponent<PhotonView>();
        PLHailTarget_CustomGeneralShop hail = comms.AddComponent<PLHailTarget_CustomGeneralShop>();
        hail.MyShop = shop;
        hail.SensorObject = shop.MySensorObject;
        commsView.ObservedComponents.Add(hail);
        commsView.viewID = TradingPostCommsViewID;
    }

    // Scene view IDs of the biscuit factory's networked parts.
    const int FactoryViewID = 954, FactoryRepairViewID = 955, FactoryCommsViewID = 956, FactoryShopViewID = 957;

    // At the biscuit factory, across from the trading post: the factory (its sensor entry, lets ships refit) with its
    // hull repair (a depot without laser mounts, in 50 units of the ship's start), its comms channel and its recipe shop.
    static void BuildFluffyFactory()
    {
        if (!(PLEncounterManager.Instance.GetCPEI() is PLFluffyFactoryEncounter_01))
        {
            return;
        }
        GameObject factoryObject = Root("FluffyFactory");
        factoryObject.transform.position = new Vector3(0f, 0f, -20f);
        PhotonView view = factoryObject.AddComponent<PhotonView>();
        PLFluffyFactory factory = factoryObject.AddComponent<PLFluffyFactory>();
        factory.MySensorObject = factoryObject.AddComponent<PLSensorObject>();
        factory.MySensorObject.AllowsComponentEditing = true;
        view.ObservedComponents.Add(factory);
        view.viewID = FactoryViewID;
        GameObject repair = Child(factoryObject, "RepairDepot");
        PhotonView repairView = repair.AddComponent<PhotonView>();
        factory.MyRepairDepot = repair.AddComponent<PLRepairDepot>();
        factory.MyRepairDepot.AllRepairLasersTransforms = new Transform[0];
        factory.MyRepairDepot.AllRepairLasers = new System.Collections.Generic.List<PLRepairLaser>();
        factory.MyRepairDepot.RepairDepot_Entrances = new Transform[0];
        repairView.ObservedComponents.Add(factory.MyRepairDepot);
        repairView.viewID = FactoryRepairViewID;
        GameObject shopObject = Child(factoryObject, "RecipeShop");
        PhotonView shopView = shopObject.AddComponent<PhotonView>();
        PLShop_FBFactory shop = shopObject.AddComponent<PLShop_FBFactory>();
        shopView.ObservedComponents.Add(shop);
        shopView.viewID = FactoryShopViewID;
        GameObject comms = Child(factoryObject, "Comms");
        PhotonView commsView = comms.AddComponent<PhotonView>();
        PLHailTarget_FBFactory hail = comms.AddComponent<PLHailTarget_FBFactory>();
        hail.MyFactory = factory;
        hail.MyShop = shop;
        hail.SensorObject = factory.MySensorObject;
        commsView.ObservedComponents.Add(hail);
        commsView.viewID = FactoryCommsViewID;
    }

    // Scene view IDs of an exotic shop and its comms channel (one such sector is loaded at a time).
    const int ExoticShopViewID = 958, ExoticShopCommsViewID = 959;

    // In an exotic shop's sector (EXOTIC1-3 on the galaxy map, their own encounters): the contraband dealer's shop
    // beside the ship (its sensor entry) and its comms channel, whose hail browses its exotic goods.
    static void BuildExoticShop()
    {
        PLPersistantEncounterInstance encounter = PLEncounterManager.Instance.GetCPEI();
        if (!(encounter is PLExoticShop1Encounter) && !(encounter is PLExoticShop2Encounter) && !(encounter is PLExoticShop3Encounter))
        {
            return;
        }
        GameObject post = Root("ExoticShop");
        post.transform.position = new Vector3(0f, 0f, 20f);
        PhotonView view = post.AddComponent<PhotonView>();
        PLShop shop = encounter is PLExoticShop1Encounter ? post.AddComponent<PLShop_Exotic1>()
            : encounter is PLExoticShop2Encounter ? post.AddComponent<PLShop_Exotic2>() : post.AddComponent<PLShop_Exotic3>();
        shop.MySensorObject = post.AddComponent<PLSensorObject>();
        view.ObservedComponents.Add(shop);
        view.viewID = ExoticShopViewID;
        GameObject comms = Child(post, "Comms");
        PhotonView commsView = comms.AddComponent<PhotonView>();
        PLHailTarget_ExoticShop hail = comms.AddComponent<PLHailTarget_ExoticShop>();
        hail.OpeningLine = "Rare goods, no questions asked. Have a look.";
        hail.MyShop = shop;
        hail.SensorObject = shop.MySensorObject;
        commsView.ObservedComponents.Add(hail);
        commsView.viewID = ExoticShopCommsViewID;
    }

    // The talent-reset station (a bare PLNeuralRewriter; the game finds it as the sector sets up), behind the clerk, out
    // of his talking range: a pawn within 2 units of it holds activate_station 6 s to get its talent points back.
    static void BuildNeuralRewriter(GameObject station)
    {
        Child<PLNeuralRewriter>(station, "NeuralRewriter").transform.localPosition = new Vector3(1f, 0f, -3f);
    }

    // The station's teleport screen, so a pawn that came over can go back: on a screen hub tied to the station's teleport
    // location (the screen then lists the player ship), beside the teleporter and clear of the clerk, the appearance and
    // talent-reset stations and the warp station's and repair depot's screens.
    static void BuildStationTeleportScreen(GameObject station, PLTeleportationLocationInstance tli)
    {
        PLScreenHubBase hub = Child<PLScreenHubBase>(station, "Screens");
        hub.OptionalTLI = tli;
        HubScreen<PLTeleportationScreen>(hub, -1f).transform.localPosition = new Vector3(-1f, 1.5f, -2f);
    }
}
