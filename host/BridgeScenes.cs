using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

// The bridge's parts of the scene: the asteroids of a sector the ship jumps to, the warp network's station, the
// captain's orders and alert buttons in the order menu and the custom orders on the crew page, and what the
// outside-world HUD shows while the ship is piloted (the sector markers and the next-waypoint marker, the roots of
// the ship and keen-eyes labels with their templates' named parts).
public static partial class Scenes
{
    // The asteroids a space sector scatters on arrival (PLPersistantEncounterInstance.CreateAsteroids): the large one
    // at the centre and the small ones' models, which get a mass by their size.
    static void BuildBridgeGlobals(PLGlobal global)
    {
        global.AsteroidPrefab = Prefabs.Empty("LargeAsteroid");
        global.AsteroidPrefabs = new GameObject[1];
        global.AsteroidPrefabs[0] = Prefabs.Empty("Asteroid");
        global.AsteroidPrefabs[0].AddComponent<Rigidbody>();
        BuildMineGlobals(global);
    }

    // The mines of a mine field, a graveyard and an infected sector and the graveyard's wrecks. A proximity mine
    // (PLProximityMine: its renderer's third material glows, its collider is off once it has gone off) bursts into
    // an empty explosion; an infected sector's big mines are blank models, its small ones PLInfectedMine. The
    // graveyard (PLRandomChildItem) holds one wreck with four points tagged "Mines" and four tagged "Scraps", 300-400
    // units out once the encounter scales it to 0.2.
    static void BuildMineGlobals(PLGlobal global)
    {
        bool building = Engine.BuildingAssets;
        Engine.BuildingAssets = true;
        global.ProximityMineExplosionPrefab = Prefabs.Empty("ProximityMineExplosion");
        global.ProximityMinePrefab = Prefabs.Model("ProximityMine");
        global.ProximityMinePrefab.GetComponent<Renderer>().sharedMaterials = Blank.Materials("ProximityMine", 3);
        global.ProximityMinePrefab.AddComponent<SphereCollider>();
        global.ProximityMinePrefab.AddComponent<PLProximityMine>();
        global.InfectedMinePrefab = Prefabs.Model("InfectedMine");
        global.InfectedMineSmallPrefab = Prefabs.Model("InfectedMineSmall");
        global.InfectedMineSmallPrefab.AddComponent<PLInfectedMine>();
        global.GraveyardPrefab = Prefabs.Empty("Graveyard");
        PLRandomChildItem graveyard = global.GraveyardPrefab.AddComponent<PLRandomChildItem>();
        GameObject wreck = Child(global.GraveyardPrefab, "Wreck");
        graveyard.Children.Add(new PLRandomChild(wreck, 1f, true));
        for (int i = 0; i < 8; i++)
        {
            GameObject point = Child(wreck, i < 4 ? "Mine" + i : "Scrap" + i);
            point.tag = i < 4 ? "Mines" : "Scraps";
            point.transform.localPosition = Quaternion.Euler(0f, i * 45f, 0f) * new Vector3(0f, 0f, 1500f + i * 60f);
        }
        Engine.BuildingAssets = building;
    }

    // The captain's part of the order menu (held open with the order key): a button per fixed order (0-7) and per
    // alert level (green, yellow, red), with their labels. Each button's click calls the order or alert script on it,
    // which colours its own label and background; the crew page's custom orders are four input fields.
    static void BuildBridgeOrders(PLTabMenu tab)
    {
        GameObject menu = tab.OrderDisplayRoot.gameObject;
        tab.CaptainOrderGridButtons = new Button[8];
        tab.CaptainOrderGridLabels = new Text[8];
        for (int i = 0; i < 8; i++)
        {
            Button button = Child<Button>(menu, "CaptainOrder" + i);
            tab.CaptainOrderGridButtons[i] = button;
            tab.CaptainOrderGridLabels[i] = Child<Text>(button.gameObject, "Label");
            PLOverview_CaptainsOrderButton order = button.gameObject.AddComponent<PLOverview_CaptainsOrderButton>();
            order.CaptainsOrderIDTarget = i;
            order.MyLabel = Child<UILabel>(button.gameObject, "OrderLabel");
            order.MyTexture = Child<UITexture>(button.gameObject, "OrderBG");
            button.onClick.AddListener(order.OnRelease);
        }
        Color[] alertColors = { Color.green, Color.yellow, Color.red };
        tab.CaptainAlertGridButtons = new Button[3];
        tab.CaptainAlertGridLabels = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            Button button = Child<Button>(menu, "CaptainAlert" + i);
            tab.CaptainAlertGridButtons[i] = button;
            tab.CaptainAlertGridLabels[i] = Child<Text>(button.gameObject, "Label");
            PLTabMenu_OverviewAlertLevelBtn alert = button.gameObject.AddComponent<PLTabMenu_OverviewAlertLevelBtn>();
            alert.AlertIndex = i;
            alert.AlertColor = alertColors[i];
            alert.AlertLabel = Child<UILabel>(button.gameObject, "AlertLabel");
            alert.AlertBG = Child<UISprite>(button.gameObject, "AlertBG");
            button.onClick.AddListener(alert.OnPress);
        }
        tab.CustomCaptainOrderInputFields = new InputField[4];
        for (int i = 0; i < 4; i++)
        {
            tab.CustomCaptainOrderInputFields[i] = Child<InputField>(tab.CrewPages[4], "CustomOrder" + i);
        }
    }

    // Scene view IDs of the warp station and its comms channel.
    const int WarpStationViewID = 961, WarpStationCommsViewID = 962;

    // The long-range warp network's station in the sectors on the network that have one: the colonial hub and the
    // warp station sectors. It answers hails (align to a network sector, at a price, or cancel for a refund), turns
    // to the sector it is aligned to and sends a ship that comes close through the network.
    static void BuildWarpStation()
    {
        PLPersistantEncounterInstance encounter = PLEncounterManager.Instance.GetCPEI();
        if (!(encounter is PLColonialHubEncounter) && !(encounter is PLWarpStationEncounter))
        {
            return;
        }
        GameObject go = Root("WarpStation");
        go.transform.position = new Vector3(0f, 0f, -300f);
        PhotonView view = go.AddComponent<PhotonView>();
        go.AddComponent<Rigidbody>();
        PLWarpStation station = go.AddComponent<PLWarpStation>();
        station.MySensorObject = go.AddComponent<PLSensorObject>();
        station.MySensorObject.ManualName = "Warp Station";
        station.RotatorBase1 = Child(go, "Rotator1").transform;
        station.RotatorBase2 = Child(go, "Rotator2").transform;
        station.RotatorBase3 = Child(go, "Rotator3").transform;
        view.ObservedComponents.Add(station);
        view.viewID = WarpStationViewID;
        GameObject comms = Child(go, "Comms");
        PhotonView commsView = comms.AddComponent<PhotonView>();
        PLHailTarget_WarpStation hail = comms.AddComponent<PLHailTarget_WarpStation>();
        hail.MyStation = station;
        hail.SensorObject = station.MySensorObject;
        commsView.ObservedComponents.Add(hail);
        commsView.viewID = WarpStationCommsViewID;

        // The jump screen at the hub, where the crew can reach it: on a screen hub of its own tied to the hub station's
        // interior (BuildStation's teleport location, at (0, 500, 0)), beside its teleporter. The warp station sectors
        // have no interior.
        if (encounter is PLColonialHubEncounter)
        {
            PLScreenHubBase hub = Root("WarpStationScreens").AddComponent<PLScreenHubBase>();
            hub.OptionalTLI = s_StationTLI;
            hub.transform.position = new Vector3(0f, 500f, 0f);
            HubScreen<PLWarpStationScreen>(hub, -2f).MyWarpStation = station;
        }
    }

    static void BuildBridgeHUD(PLUIOutsideWorldUI outside)
    {
        outside.SectorsRoot = Child(outside.Visuals, "Sectors");
        Child<Text>(outside.SectorUIElement_Prefab, "Label");
        Child<Image>(outside.SectorUIElement_Prefab, "Image");
        outside.NextWaypointSector = Child<Image>(outside.Visuals, "NextWaypointSector");
        outside.ShipsRoot = Child(outside.Visuals, "Ships");
        foreach (string part in new[] { "Corners", "AttackCorners", "HullValue", "ShldValue", "Shld", "Hull" })
        {
            Child<Image>(outside.ShipUIElement_Prefab, part);
        }
        Child<Text>(outside.ShipUIElement_Prefab, "ShipName");
        Child<RawImage>(outside.ShipUIElement_Prefab, "LockIcon");
        outside.KeenEyesRoot = Child(outside.Visuals, "KeenEyes");
        Child<Image>(outside.KeenUIElement_Prefab, "Corners");
        Child<Text>(outside.KeenUIElement_Prefab, "Label");
    }
}
