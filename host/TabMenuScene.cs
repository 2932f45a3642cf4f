using UnityEngine;
using UnityEngine.UI;

// The tab menu's pages and the starmap, as the start scene holds them: the four tabs (crew, ship, inventory,
// missions) with their nav buttons, the crew pages (overview with a row per crew slot, talents, AI, ship log,
// captain's orders), the ship page's component panel and the dragged-component display, the inventory page's item
// panel and equip-slot menu, the container menu, the missions page, the order menu, and the starmap's roots, markers and cursor.
// Only what the menu reads while it shows is filled; arrays it indexes get their length.
public static partial class Scenes
{
    static readonly string[] s_TabNames = { "Crew", "Ship", "Inventory", "Missions" };
    static readonly string[] s_CrewPageNames = { "Overview", "Talents", "AIPriorities", "ShipLog", "CaptainsOrders" };

    static void BuildTabMenuPages(PLTabMenu tab)
    {
        GameObject root = tab.TabMenuRoot.gameObject;
        int tabs = s_TabNames.Length;
        tab.TabObjects = new RectTransform[tabs];
        tab.NavButtons = new Button[tabs];
        tab.NavButtonsText = new Text[tabs];
        tab.NavButtonsBG = new Image[tabs];
        for (int i = 0; i < tabs; i++)
        {
            tab.TabObjects[i] = Child<RectTransform>(root, "Tab_" + s_TabNames[i]);
            tab.NavButtons[i] = Child<Button>(root, "Nav_" + s_TabNames[i]);
            tab.NavButtonsBG[i] = tab.NavButtons[i].gameObject.AddComponent<Image>();
            tab.NavButtonsText[i] = Child<Text>(tab.NavButtons[i].gameObject, "Text");
        }
        tab.BGRight = Child<RectTransform>(tab.BGTexture.gameObject, "BGRight");

        // Crew tab: the overview (a row per crew slot with its four buttons), talents, AI, ship log, captain's orders.
        GameObject crew = tab.TabObjects[0].gameObject;
        tab.CrewPages = new GameObject[s_CrewPageNames.Length];
        for (int i = 0; i < s_CrewPageNames.Length; i++)
        {
            tab.CrewPages[i] = Inactive(Child(crew, "Page_" + s_CrewPageNames[i]));
        }
        GameObject overview = tab.CrewPages[0];
        tab.Crew_StarmapButton = Child<Button>(overview, "StarmapButton");
        tab.ShipRegistrationText = Child<Text>(overview, "ShipRegistration");
        tab.CrewFactionText = Child<Text>(overview, "CrewFaction");
        tab.CrewRepLeft = Child<Text>(overview, "CrewRepLeft");
        tab.CrewRepValue = Child<Text>(overview, "CrewRepValue");
        tab.CrewRepDesc = Child<Text>(overview, "CrewRepDesc");
        tab.LongRangeCommsDisabled = Child<Text>(overview, "LongRangeCommsDisabled");
        tab.PlayerInfoDisplays = new PLOverviewPlayerInfoDisplay[5];
        for (int i = 0; i < tab.PlayerInfoDisplays.Length; i++)
        {
            PLOverviewPlayerInfoDisplay row = Child<PLOverviewPlayerInfoDisplay>(overview, "PlayerInfo" + i);
            row.PlayerName = Child<Text>(row.gameObject, "PlayerName");
            row.ClassName = Child<Text>(row.gameObject, "ClassName");
            row.BG = row.gameObject.AddComponent<Image>();
            row.Buttons = new PLTabMenuPlayerInfoButton[4];
            for (int j = 0; j < row.Buttons.Length; j++)
            {
                // The button's label and background (the button finds them itself at Start).
                row.Buttons[j] = Child<PLTabMenuPlayerInfoButton>(row.gameObject, "Button" + j);
                row.Buttons[j].gameObject.AddComponent<Image>();
                Child<Text>(row.Buttons[j].gameObject, "Label");
            }
            tab.PlayerInfoDisplays[i] = row;
        }
        GameObject talents = tab.CrewPages[1];
        tab.TalentScrollContent = Child<RectTransform>(talents, "TalentScrollContent");
        tab.TalentGrid = Child<RectTransform>(tab.TalentScrollContent.gameObject, "TalentGrid");
        tab.TalentPlayerName = Child<Text>(talents, "TalentPlayerName");
        tab.TalentPointsAvailable = Child<Text>(talents, "TalentPointsAvailable");
        tab.ResetBotTalentsBtn = Child(talents, "ResetBotTalents");
        GameObject shipLog = tab.CrewPages[3];
        tab.ShipLog = Child<Text>(shipLog, "ShipLog");
        tab.ShipLogRight = Child<Text>(shipLog, "ShipLogRight");
        tab.ShipLogBG = Child<Image>(shipLog, "ScrollBG");
        tab.ShipLogKnob = Child<Image>(tab.ShipLogBG.gameObject, "Knob");

        // Ship tab: the selected component's panel with its equip and discard buttons; the dragged component.
        GameObject compInfo = tab.CompInfo.gameObject;
        tab.SHIP_CompName = Child<Text>(compInfo, "CompName");
        tab.SHIP_CompType = Child<Text>(compInfo, "CompType");
        tab.SHIP_CompDesc = Child<Text>(compInfo, "CompDesc");
        tab.SHIP_CompStatLeft = Child<Text>(compInfo, "CompStatLeft");
        tab.SHIP_CompStatRight = Child<Text>(compInfo, "CompStatRight");
        tab.SHIP_CompInfoLeft = Child<Text>(compInfo, "CompInfoLeft");
        tab.SHIP_CompInfoRight = Child<Text>(compInfo, "CompInfoRight");
        tab.SHIP_EquipButton = Child<Button>(compInfo, "EquipButton");
        tab.SHIP_EquipButtonLabel = Child<Text>(tab.SHIP_EquipButton.gameObject, "Label");
        tab.SHIP_DiscardButton = Child<Button>(compInfo, "DiscardButton");
        GameObject dragged = Child(tab.TabObjects[1].gameObject, "DraggedShipComp");
        dragged.AddComponent<RawImage>();
        PLDraggedShipCompUI draggedUI = dragged.AddComponent<PLDraggedShipCompUI>();
        draggedUI.RightBGImage = Child<Image>(dragged, "RightBG");
        draggedUI.CompName = Child<Text>(dragged, "CompName");
        draggedUI.CompDesc = Child<Text>(dragged, "CompDesc");
        draggedUI.CompShortDesc = Child<Text>(dragged, "CompShortDesc");

        // Inventory tab: the unequipped and equipped item lists, the selected item's panel, the equip-slot menu
        // (six slots) and the container menu.
        GameObject inventory = tab.TabObjects[2].gameObject;
        tab.InventoryGrid = Child(inventory, "InventoryGrid").transform;
        tab.EquipmentGrid = Child(inventory, "EquipmentGrid").transform;
        GameObject itemInfo = tab.ItemInfo.gameObject;
        tab.ItemName = Child<Text>(itemInfo, "ItemName");
        tab.ItemDesc = Child<Text>(itemInfo, "ItemDesc");
        tab.ItemDescLeft = Child<Text>(itemInfo, "ItemDescLeft");
        tab.ItemDescRight = Child<Text>(itemInfo, "ItemDescRight");
        tab.UseItemText = Child<Text>(itemInfo, "UseItem");
        tab.DiscardItemText = Child<Text>(itemInfo, "DiscardItem");
        tab.Equipment = Child<Text>(tab.EquipItemMenu, "Equipment");
        tab.Slots = Children<Text>(tab.EquipItemMenu, "Slot", 6);
        tab.EquipmentSelector = Child<Image>(tab.EquipItemMenu, "Selector");
        tab.MyInvLabel = Child<Text>(tab.ContainerMenu, "MyInvLabel");
        tab.ContainerLabel = Child<Text>(tab.ContainerMenu, "ContainerLabel");
        tab.MyInventoryGrid = Child<RectTransform>(tab.ContainerMenu, "MyInventoryGrid").gameObject;
        tab.ContainerGrid = Child<RectTransform>(tab.ContainerMenu, "ContainerGrid").gameObject;

        // Missions tab: the active / abandoned / completed buttons (each with its label), the list and the
        // selected mission's panel.
        GameObject missions = tab.TabObjects[3].gameObject;
        tab.MissionButtonTypes = Children<Button>(missions, "MissionType", 3);
        foreach (Button button in tab.MissionButtonTypes)
        {
            Child<Text>(button.gameObject, "Label");
        }
        tab.MissionGrid = Child<RectTransform>(tab.MissionScrollContent.gameObject, "MissionGrid");
        GameObject missionInfo = tab.MissionInfo.gameObject;
        tab.MissionName = Child<Text>(missionInfo, "MissionName");
        tab.MissionSectorIDButton = Child<Image>(missionInfo, "MissionSectorButton");
        tab.MissionSectorID = Child<Text>(tab.MissionSectorIDButton.gameObject, "MissionSectorID");
        tab.MissionDesc = Child<Text>(missionInfo, "MissionDesc");
        tab.MissionRewards = Child<Text>(missionInfo, "MissionRewards");
        tab.MissionEffects = Child<Text>(missionInfo, "MissionEffects");

        // The order menu (held open with the order key): a button per equip slot and for the three most healing
        // foods, each with its label (the food's heal amount beside it).
        GameObject orders = tab.OrderDisplayRoot.gameObject;
        tab.OrderDisplay_EquipmentButtons = Children<Button>(orders, "Equipment", 6);
        foreach (Button button in tab.OrderDisplay_EquipmentButtons)
        {
            Child<Text>(button.gameObject, "Label");
        }
        tab.OrderDisplay_FoodButtons = Children<Button>(orders, "Food", 3);
        tab.OrderDisplay_FoodButtons_HealAmtLabel = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            Child<Text>(tab.OrderDisplay_FoodButtons[i].gameObject, "Label");
            tab.OrderDisplay_FoodButtons_HealAmtLabel[i] = Child<Text>(tab.OrderDisplay_FoodButtons[i].gameObject, "HealAmt");
        }

        BuildStarmap(tab.Starmap);
    }

    // The item models the inventory page shows for the selected item, and a dropped item shows, by the indexes the
    // items use: one blank model per food, artifact, quest item and keycard type.
    static void BuildItemVisualGlobals(PLGlobal global)
    {
        if (global.FoodPrefabs.Length == 0)
        {
            global.FoodPrefabs = Prefabs.Models("Food", 41);
            global.ArtifactPrefabs = Prefabs.Models("Artifact", 14);
            global.QuestItemVisualPrefabs = Prefabs.Models("QuestItem", 19);
            global.KeycardVisualPrefabs = Prefabs.Models("Keycard", 1);
        }
    }

    // The starmap: the roots its markers, course and lines go under, the ship marker, warp line and range, the
    // cursor, the hover panel's labels, the nebula and infection particles, the glow and faction materials and the distress-signal ring.
    static void BuildStarmap(PLStarmap map)
    {
        GameObject root = map.StarmapRoot.gameObject;
        map.SectorDisplayRoot = Child<RectTransform>(root, "SectorDisplays");
        map.FactionDisplayRoot = Child<RectTransform>(root, "FactionDisplays");
        map.WaypointInfoRoot = Child(root, "Waypoints").transform;
        map.PlayerShipImage = Child<Image>(root, "PlayerShip");
        map.Starmap_WarpLine = Child<Image>(root, "WarpLine");
        map.Starmap_WarpRangeCircle = Child<Image>(map.PlayerShipImage.gameObject, "WarpRange");
        map.StarmapCursor = Child<Image>(root, "Cursor");
        map.StarmapCursorLineVertical = Child<Image>(map.StarmapCursor.gameObject, "Vertical");
        map.StarmapCursorLineHorizontal = Child<Image>(map.StarmapCursor.gameObject, "Horizontal");
        map.SectorInfoName = Child<Text>(map.SectorInfoRoot.gameObject, "Name");
        map.SectorInfoDesc = Child<Text>(map.SectorInfoRoot.gameObject, "Desc");
        map.NebulaPS = Child<ParticleSystem>(root, "NebulaPS");
        map.InfectedPS = Child<ParticleSystem>(root, "InfectedPS");
        map.GalaxyGlowMat = Blank.Material("GalaxyGlow");
        map.StarmapFactionMat = Blank.Material("StarmapFaction");
        map.StarmapDistressPrefab = Prefabs.StarmapDistress;
    }
}
