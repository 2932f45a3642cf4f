using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

// The prefabs the game instantiates, by field (kept here for the scene builder) or by Resources path (registered
// with Engine.RegisterResource). Built while Engine.BuildingAssets is true: templates outside the scene, no Awake.
public static class Prefabs
{
    public static GameObject FreeCamera;
    public static GameObject DBMButton;
    public static GameObject DBMInputField;

    // The player ships by EShipType (0 intrepid .. 8 fluffy delivery), named as the game names them for NPC ships.
    public static readonly string[] PlayerShipNames =
    {
        "Intrepid", "WD_Cruiser", "Stargazer", "Intrepid_SC", "Roland", "WD_Destroyer", "Carrier", "Outrider", "FluffyShip_01"
    };

    // An empty prefab: a placeholder for an effect or model the code instantiates and moves around.
    public static GameObject Empty(string name)
    {
        bool building = Engine.BuildingAssets;
        Engine.BuildingAssets = true;
        var go = new GameObject(name);
        Engine.BuildingAssets = building;
        return go;
    }

    public static void Register()
    {
        FreeCamera = new GameObject("FreeCamera");
        FreeCamera.AddComponent<Camera>();
        FreeCamera.AddComponent<PLFixedCamera>();

        DBMButton = new GameObject("DBM_Button");
        DBMButton.AddComponent<RectTransform>();
        DBMButton.AddComponent<Button>();
        Child<Text>(DBMButton, "Text");

        DBMInputField = new GameObject("DBM_InputField");
        DBMInputField.AddComponent<RectTransform>();
        DBMInputField.AddComponent<InputField>();

        Network<PLServer>("PLServer");
        PLServerClassInfo classInfo = Network<PLServerClassInfo>("ServerClassInfo");
        classInfo.ClassLockerInventory = classInfo.gameObject.AddComponent<PLPawnInventoryBase>();
        PLPlayer player = Network<PLPlayer>("PLPlayer");
        player.MyInventory = player.gameObject.AddComponent<PLPawnInventory>();

        // The crew pawns by race (PLPlayer.GetPawnPrefabName).
        Pawn("PLPawnHuman");
        Pawn("PLPawnSylvassi");
        Pawn("PLPawnAndroid");

        Ship<PLIntrepidInfo>("Intrepid");
        Ship<PLCruiserInfo>("WD_Cruiser");
        Ship<PLStarGazerInfo>("Stargazer");
        Ship<PLIntrepidCommanderInfo>("Intrepid_SC");
        Ship<PLRolandInfo>("Roland");
        Ship<PLWDDestroyerInfo>("WD_Destroyer");
        Ship<PLCarrierInfo>("Carrier");
        Ship<PLOutriderInfo>("Outrider");
        Ship<PLFluffyShipInfo>("FluffyShip_01");
    }

    // A prefab that PhotonNetwork.Instantiate makes from "NetworkPrefabs/<name>": its PhotonView observes the script.
    static T Network<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        PhotonView view = go.AddComponent<PhotonView>();
        T script = go.AddComponent<T>();
        view.synchronization = ViewSynchronization.Unreliable;
        view.ObservedComponents.Add(script);
        Engine.RegisterResource("NetworkPrefabs/" + name, go);
        return script;
    }

    // A ship: its info script (the type's subclass of PLShipInfo) on a network prefab.
    static T Ship<T>(string name) where T : PLShipInfo
    {
        T ship = Network<T>(name);
        ship.AuxSystemPowerAmounts = new float[8];
        ship.Exterior = Child(ship.gameObject, "Exterior");
        ship.ExteriorRigidbody = ship.Exterior.AddComponent<Rigidbody>();
        // The main systems by ID (PLShipInfoBase.GetSystemFromID): 0 engineering, 1 weapons, 2 life support, 3 computer.
        ship.EngineeringSystem = MainSystem<PLEngineeringSystem>(ship, 0);
        ship.WeaponsSystem = MainSystem<PLWeaponsSystem>(ship, 1);
        ship.LifeSupportSystem = MainSystem<PLLifeSupportSystem>(ship, 2);
        ship.ComputerSystem = MainSystem<PLComputerSystem>(ship, 3);
        // The ship's interior as a teleport location, and its screen hub.
        ship.MyTLI = Child<PLTeleportationLocationInstance>(ship.gameObject, "Interior");
        ship.MyTLI.MyShipInfo = ship;
        ship.MyTLI.AllTTIs = new[] { Child<PLTeleportationTargetInstance>(ship.MyTLI.gameObject, "Teleporter") };
        ship.MyScreenBase = Child<PLScreenHubBase>(ship.gameObject, "Screens");
        ship.MyScreenBase.OptionalShipInfo = ship;
        // Where each crew class's pawn appears (PLGameShip.GetSpawnTransformForClass).
        ship.Spawners = new Object[5];
        for (int i = 0; i < 5; i++)
        {
            ship.Spawners[i] = Child(ship.gameObject, "Spawner" + i);
        }
        return ship;
    }

    // A crew pawn: character controller, head camera, body renderer and pawn light.
    static PLPawn Pawn(string name)
    {
        PLPawn pawn = Network<PLPawn>(name);
        pawn.MyCharacterController = pawn.gameObject.AddComponent<CharacterController>();
        pawn.MyAnim = pawn.gameObject.AddComponent<Animator>();
        pawn.MaxHealth = 100f;
        pawn.Health = 100f;
        pawn.PawnCamera = Child(pawn.gameObject, "PawnCamera").transform;
        pawn.MySkinnedMeshRenderer = Child<SkinnedMeshRenderer>(pawn.gameObject, "Body");
        pawn.PawnLightLensFlare = Child<LensFlare>(pawn.gameObject, "PawnLight");
        pawn.PawnLightLensFlare.gameObject.AddComponent<Light>();
        pawn.ItemRootTransforms = new[] { Child(pawn.PawnCamera.gameObject, "ItemRoot").transform };
        pawn.HorizontalMouseLook = pawn.gameObject.AddComponent<PLMouseLook>();
        pawn.VerticalMouseLook = pawn.PawnCamera.gameObject.AddComponent<PLMouseLook>();
        pawn.VerticalMouseLook.IsVerticalMouseLook = true;
        return pawn;
    }

    static T MainSystem<T>(PLShipInfoBase ship, int id) where T : PLMainSystem
    {
        T system = Child<T>(ship.gameObject, typeof(T).Name);
        system.MyShipInfo = ship;
        system.SystemID = id;
        system.MaxHealth = 100f;
        return system;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }
}
