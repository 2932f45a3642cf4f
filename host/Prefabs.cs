using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

// The prefabs the game instantiates, by field (kept here for the scene builder) or by Resources path (registered
// with Engine.RegisterResource). Built while Engine.BuildingAssets is true: templates outside the scene, no Awake.
public static partial class Prefabs
{
    public static GameObject FreeCamera;
    public static GameObject DBMButton;
    public static GameObject DBMInputField;
    public static GameObject JoinGameElement;
    public static GameObject ScreenUIRoot;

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

    // A blank item model: an empty prefab with a renderer (a dropped item's collider is sized from its bounds).
    public static GameObject Model(string name)
    {
        GameObject go = Empty(name);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    public static GameObject[] Models(string name, int count)
    {
        var list = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            list[i] = Model(name + i);
        }
        return list;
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

        // A row of the game browser (PLUIPlayMenu finds its parts by name).
        JoinGameElement = new GameObject("JoinGameElement");
        JoinGameElement.AddComponent<RectTransform>();
        JoinGameElement.AddComponent<Button>();
        Child<Text>(JoinGameElement, "GameName");
        Child<Text>(JoinGameElement, "ShipType");
        Child<Text>(JoinGameElement, "Players");
        Child<Image>(JoinGameElement, "LockedIcon");

        // The logos the credits show (PLCreditsMenu).
        foreach (string logo in new[] { "Powered_By_Teamspeak", "POWEREDBY_WWISE_LOGO_REV_Med_PNG", "Leafy_Logo" })
        {
            Engine.RegisterResource(logo, Blank.Sprite(logo, 512, 256));
        }

        Network<PLServer>("PLServer");
        PLServerClassInfo classInfo = Network<PLServerClassInfo>("ServerClassInfo");
        classInfo.ClassLockerInventory = classInfo.gameObject.AddComponent<PLPawnInventoryBase>();
        PLPlayer player = Network<PLPlayer>("PLPlayer");
        player.MyInventory = player.gameObject.AddComponent<PLPawnInventory>();

        // The crew pawns by race (PLPlayer.GetPawnPrefabName).
        Pawn("PLPawnHuman");
        Pawn("PLPawnSylvassi");
        Pawn("PLPawnAndroid");

        // The ship screens' NGUI root (PLGlobal.UIRootPrefab): its camera renders into a copy of "ScreenTexture"; the
        // screens' panels go under the root panel.
        ScreenUIRoot = new GameObject("ScreenUIRoot");
        ScreenUIRoot.AddComponent<UIRoot>();
        Child<Camera>(ScreenUIRoot, "ScreenCamera").gameObject.AddComponent<UICamera>();
        Child<UIPanel>(ScreenUIRoot, "ScreenRootPanel");
        Engine.RegisterResource("ScreenTexture", new RenderTexture(2048, 2048, 24));

        Turrets();
        CaptainsChairs();

        Ship<PLIntrepidInfo>("Intrepid");
        Ship<PLCruiserInfo>("WD_Cruiser");
        Ship<PLStarGazerInfo>("Stargazer");
        Ship<PLIntrepidCommanderInfo>("Intrepid_SC");
        Ship<PLRolandInfo>("Roland");
        Ship<PLWDDestroyerInfo>("WD_Destroyer");
        Carrier(Ship<PLCarrierInfo>("Carrier"));
        Outrider(Ship<PLOutriderInfo>("Outrider"));
        FluffyShip(Ship<PLFluffyShipInfo>("FluffyShip_01"));
        BuildAIGalaxyPrefabs();
        BuildBridgePrefabs();
        BuildWeaponsSciencePrefabs();
        BuildTradeMissionPrefabs();
        BuildTabMenuPrefabs();
        BuildEngineeringPrefabs();
        BuildAwayTeamPrefabs();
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
        T ship = ShipHull<T>(name);
        // The ship's interior as a teleport location, and its screen hub.
        ship.MyTLI = Child<PLTeleportationLocationInstance>(ship.gameObject, "Interior");
        ship.MyTLI.MyShipInfo = ship;
        ship.MyTLI.AllTTIs = new[] { Child<PLTeleportationTargetInstance>(ship.MyTLI.gameObject, "Teleporter") };
        ship.MyScreenBase = Child<PLScreenHubBase>(ship.gameObject, "Screens");
        ship.MyScreenBase.OptionalShipInfo = ship;
        // The whole ship outlives level loads and goes when it is destroyed; its components are fitted to it.
        ship.ShipRoot = ship.gameObject;
        // Where the turret models sit on the hull (regular turrets by TurretID - 1, auto turrets by AutoTurretID - 1).
        ship.MainTurretPoint = Child(ship.Exterior, "MainTurretPoint").transform;
        ship.RegularTurretPoints = Points(ship.Exterior, "TurretPoint", 3);
        ship.AutoTurretPoints = Points(ship.Exterior, "AutoTurretPoint", 3);
        // The hull's own mesh (shadows only while the interior shows; the destroyer hides it while its dish is used).
        ship.ExteriorMeshRenderer = Child<MeshRenderer>(ship.Exterior, "Hull");
        Interior(ship);
        EngineeringParts(ship);
        return ship;
    }

    // The research ship's three pickup spots for research materials (a shelf along the port side, 2 apart, out of the
    // helm's and the captain's chair's reach) and its six material gauges (by material type).
    static void Outrider(PLOutriderInfo ship)
    {
        ship.ResearchItemPickups = new PLPickupObject[3];
        for (int i = 0; i < 3; i++)
        {
            ship.ResearchItemPickups[i] = Child<PLPickupObject>(ship.InteriorStatic, "ResearchPickup" + i);
            ship.ResearchItemPickups[i].transform.localPosition = new Vector3(-3f, 1f, -2f - 2f * i);
        }
        ship.ResearchMaterialTransforms = Points(ship.InteriorStatic, "ResearchMaterialGauge", 6);
    }

    // The carrier's hidden door: a poster (its collider is what a look opens) on a hinge, the ramp behind it and the
    // switch by it (collider; its "SwitchON" clip played forwards to open, backwards to close), aft to starboard.
    static void Carrier(PLCarrierInfo ship)
    {
        ship.SecretPosterRotRoot = Child(ship.InteriorStatic, "SecretPosterHinge");
        ship.SecretPosterRotRoot.transform.localPosition = new Vector3(10f, 1.5f, -10f);
        ship.SecretPoster = Child<BoxCollider>(ship.SecretPosterRotRoot, "SecretPoster");
        ship.SecretRamp = Child(ship.InteriorStatic, "SecretRamp");
        ship.SecretRamp.transform.localPosition = new Vector3(10f, 0f, -11f);
        ship.SecretSwitch = Lever(Child(ship.InteriorStatic, "SecretSwitch"), "SwitchON");
        ship.SecretSwitch.transform.localPosition = new Vector3(9f, 1.5f, -10f);
        ship.SecretSwitchCollider = ship.SecretSwitch.gameObject.AddComponent<BoxCollider>();
    }

    // The delivery ship carries its biscuit bomb on the hull; the bomb is a network object of its own. Its cargo bay
    // shows one crate model a crate of supply (FBCrateSupplyMax 32), in rows of 8.
    static void FluffyShip(PLFluffyShipInfo ship)
    {
        ship.BiscuitAttachPoint = Child(ship.Exterior, "BiscuitAttachPoint").transform;
        ship.CrateRenderers = new MeshRenderer[32];
        for (int i = 0; i < 32; i++)
        {
            ship.CrateRenderers[i] = Child<MeshRenderer>(ship.InteriorStatic, "Crate" + i);
            ship.CrateRenderers[i].transform.localPosition = new Vector3(-10f + i % 8, 0.5f, 10f + i / 8);
        }
        PLBiscuitBomb bomb = Network<PLBiscuitBomb>("BiscuitBomb_01");
        bomb.gameObject.AddComponent<Rigidbody>();
        bomb.gameObject.AddComponent<SphereCollider>();
        bomb.gameObject.AddComponent<Animator>();
        bomb.SmokeSys = Child<ParticleSystem>(bomb.gameObject, "Smoke");
        bomb.SmokeSys2 = Child<ParticleSystem>(bomb.gameObject, "Smoke2");
        bomb.CoverRigidbody = Child<Rigidbody>(bomb.gameObject, "Cover");
        bomb.CoverCollider = bomb.CoverRigidbody.gameObject.AddComponent<BoxCollider>();
        bomb.CoverCollider.enabled = false;
        bomb.CoverRigidbody.isKinematic = true;
    }

    static Transform[] Points(GameObject parent, string name, int count)
    {
        var points = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            points[i] = Child(parent, name + i).transform;
        }
        return points;
    }

    // The ship's interior (moved below the sector on start): a light, the crew lockers by class, the research locker,
    // and where each crew class's pawn appears (PLGameShip.GetSpawnTransformForClass).
    static void Interior(PLShipInfo ship)
    {
        ship.InteriorStatic = Child(ship.gameObject, "InteriorStatic");
        ship.InteriorDynamic = Child(ship.gameObject, "InteriorDynamic");
        Child<Light>(ship.InteriorStatic, "InteriorLight");
        for (int i = 0; i < 5; i++)
        {
            PLLocker locker = Child<PLLocker>(ship.InteriorStatic, "Locker" + i);
            locker.ClassID = i;
            locker.transform.localPosition = new Vector3(i * 2f, 0f, 4f);
        }
        GameObject researchLocker = Child(ship.InteriorStatic, "ResearchLocker");
        researchLocker.transform.localPosition = new Vector3(0f, 0f, -10f);
        researchLocker.AddComponent<MeshRenderer>();
        ship.ResearchLockerCollider = researchLocker.AddComponent<BoxCollider>();
        ship.ResearchLockerAnimator = researchLocker.AddComponent<Animation>();
        ship.ResearchLockerWorldRoot = researchLocker.transform;
        Stations(ship);
        Screens(ship);
        ship.Spawners = new Object[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject spawner = Child(ship.InteriorStatic, "Spawner" + i);
            spawner.transform.localPosition = new Vector3(i * 2f, 0f, 0f);
            ship.Spawners[i] = spawner;
        }
    }

    // The ship's station screens on its screen hub, each beside the spawn point of the class that works it (the
    // screens choose their own ScreenID, a cell of the hub's 4x4 render grid; the captain's is 0).
    static void Screens(PLShipInfo ship)
    {
        Screen<PLCaptainScreen>(ship, 0);
        Screen<PLCommsScreen>(ship, 0);
        Screen<PLUIPilotingScreen>(ship, 1);
        Screen<PLWarpDriveScreen>(ship, 4);
        Screen<PLStartupScreen>(ship, 1);
        Screen<PLScientistComputerScreen>(ship, 2);
        Screen<PLScientistSensorScreen>(ship, 2);
        Screen<PLScientistVirusScreen>(ship, 2);
        Screen<PLMissileLauncherScreen>(ship, 3);
        Screen<PLWeaponsNukeScreen>(ship, 3);
        Screen<PLEngineerReactorScreen>(ship, 4);
        Screen<PLEngineerCoolantScreen>(ship, 4);
        Screen<PLEngineerAuxReactorScreen>(ship, 4);
        Screen<PLTeleportationScreen>(ship, 0);
    }

    static T Screen<T>(PLShipInfo ship, int classID) where T : PLUIScreen
    {
        T screen = Child<T>(ship.InteriorStatic, typeof(T).Name);
        screen.gameObject.AddComponent<MeshRenderer>();
        screen.gameObject.AddComponent<BoxCollider>();
        screen.MyScreenHubBase = ship.MyScreenBase;
        screen.transform.localPosition = new Vector3(classID * 2f, 1.5f, 1f);
        return screen;
    }

    // The interior's stations: the bridge camera, the ship log, the startup levers, the captain's chair pivot and the
    // turret seats (main, then regular by index).
    static void Stations(PLShipInfo ship)
    {
        ship.BridgeCameraTransform = Child(ship.InteriorDynamic, "BridgeCamera").transform;
        ship.ShipLogStation = Child(ship.InteriorStatic, "ShipLog").transform;
        ship.ShipLogStation.localPosition = new Vector3(-6f, 0f, -6f);
        // The startup levers: 0 ship power, 1 warp core, 2 shields.
        ship.StartupSwitchBoard = Child<PLStartupSwitchBoard>(ship.InteriorStatic, "StartupSwitchBoard");
        for (int i = 0; i < 3; i++)
        {
            PLStartupSwitch lever = Child<PLStartupSwitch>(ship.StartupSwitchBoard.gameObject, "Switch" + i);
            lever.Board = ship.StartupSwitchBoard;
            lever.SwitchID = i;
            lever.BoxCollider = lever.gameObject.AddComponent<BoxCollider>();
        }
        ship.CaptainsChairPivot = Child(ship.InteriorStatic, "CaptainsChair").transform;
        // The chair is empty (player ID -1).
        ship.CaptainsChairPlayerID = -1;
        PLWeaponsSystem weapons = ship.WeaponsSystem;
        weapons.MainTurretStationTransform = Child(ship.InteriorStatic, "MainTurretStation").transform;
        weapons.RegularTurretStationTransforms = Points(ship.InteriorStatic, "TurretStation", 3);
    }

    // The turret models by Resources path (PLTurret.GetTurretPrefabPath): a joint that aims, the firing points and
    // camera on it, the targeting and beam visuals, and the optional parts some turrets use by index (particle
    // systems, renderers, a light); all fire the same projectile (the spore turret its own, AIGalaxyPrefabs).
    static void Turrets()
    {
        var projectile = new GameObject("Projectile");
        projectile.AddComponent<Rigidbody>();
        projectile.AddComponent<SphereCollider>();
        projectile.AddComponent<PLProjectile>();
        string[] names =
        {
            "Turret", "BioHazardTurret", "BurstTurret", "CorruptedLaserTurret", "DefenderTurret", "FlamelanceTurret",
            "FocusLaserTurret", "LaserTurret", "LightningTurret", "MegaTurret", "MegaTurret2", "MegaTurret3",
            "MissileTurret", "PhaseTurret", "RailgunTurret", "SporeTurret", "SpreadshotTurret"
        };
        foreach (string name in names)
        {
            var go = new GameObject(name);
            PLTurretInstance turret = go.AddComponent<PLTurretInstance>();
            turret.TurretAnimation = go.AddComponent<Animation>();
            turret.RefJoint = Child(go, "RefJoint").transform;
            turret.FiringLoc = Child(turret.RefJoint.gameObject, "FiringLoc").transform;
            turret.OptionalSecondaryFiringLoc = Child(turret.RefJoint.gameObject, "SecondaryFiringLoc").transform;
            turret.MyCameraTransform = Child(turret.RefJoint.gameObject, "TurretCamera").transform;
            turret.TurretHUD = turret.MyCameraTransform.gameObject.AddComponent<PLTurretHUD>();
            turret.TurretHUD.enabled = false;
            turret.Targeting = Child(turret.RefJoint.gameObject, "Targeting");
            turret.Targeting.SetActive(false);
            turret.BeamObjectRenderer = Child<MeshRenderer>(turret.RefJoint.gameObject, "Beam");
            turret.BeamObject = turret.BeamObjectRenderer.gameObject;
            turret.MyMainRenderers = new Renderer[] { go.AddComponent<MeshRenderer>() };
            turret.Proj = projectile;
            turret.OptionalGameObjects = new GameObject[7];
            for (int i = 0; i < 7; i++)
            {
                GameObject part = Child(turret.RefJoint.gameObject, "Optional" + i);
                part.AddComponent<ParticleSystem>();
                part.AddComponent<MeshRenderer>();
                turret.OptionalGameObjects[i] = part;
            }
            turret.OptionalGameObjects[6].AddComponent<Light>();
            Engine.RegisterResource("NetworkPrefabs/Component_Prefabs/" + name, go);
        }
    }

    // The captain's chair models by type (PLCaptainsChair.GetChairPrefabName): the seat's pivots.
    static void CaptainsChairs()
    {
        foreach (string name in new[] { "ColonialClassicChair", "ColonialModernChair", "WDClassicChair" })
        {
            var go = new GameObject(name);
            PLCaptainsChairInstance chair = go.AddComponent<PLCaptainsChairInstance>();
            chair.Rot = Child(go, "Rot").transform;
            chair.Visual = Child(chair.Rot.gameObject, "Visual").transform;
            chair.MalePawnPivot = Child(chair.Rot.gameObject, "PawnPivot").transform;
            Engine.RegisterResource("NetworkPrefabs/" + name, go);
        }
    }

    // How far above the floor a standing pawn's position is (the navmesh is that far below it:
    // PLPlayer.TellServerToDropItem).
    public const float PawnOverFloor = 0.8f;

    // A crew pawn: character controller (its bottom on the floor), head camera, body renderer and pawn light.
    static PLPawn Pawn(string name)
    {
        PLPawn pawn = Network<PLPawn>(name);
        pawn.MyCharacterController = pawn.gameObject.AddComponent<CharacterController>();
        pawn.MyCharacterController.height = 1.8f;
        pawn.MyCharacterController.center = new Vector3(0f, 0.9f - PawnOverFloor, 0f);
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
        pawn.MyMouseLooks = new[] { pawn.HorizontalMouseLook, pawn.VerticalMouseLook };
        pawn.CustomPawnMale = CustomPawn<PLCustomPawn_Male>(pawn, "CustomPawnMale");
        pawn.CustomPawnFemale = CustomPawn<PLCustomPawn_Female>(pawn, "CustomPawnFemale");
        return pawn;
    }

    // A pawn's appearance rig by gender (PLCustomPawn): body and head renderers (blank materials; the head takes the
    // chosen face mesh), the head bone the head is seated on and its accessory point, three blank face meshes, three
    // hair prefabs, two accessories per face and, for the male, two facial hairs per face (each a blank mesh model).
    static T CustomPawn<T>(PLPawn pawn, string name) where T : PLCustomPawn
    {
        T rig = Child<T>(pawn.gameObject, name);
        rig.MyPawn = pawn;
        rig.BodyRenderer = Child<SkinnedMeshRenderer>(rig.gameObject, "Body");
        rig.BodyRenderer.sharedMaterial = Blank.Material(name + "Body");
        rig.HeadTransform = Child(rig.gameObject, "HeadBone").transform;
        rig.HeadAccessoryTransform = Child(rig.HeadTransform.gameObject, "HeadAccessoryPoint").transform;
        rig.HeadRenderer = Child<SkinnedMeshRenderer>(Child(rig.gameObject, "HeadRoot"), "Head");
        rig.HeadRenderer.sharedMaterial = Blank.Material(name + "Head");
        rig.FaceMeshes = new Mesh[3];
        rig.TechAccessoryPrefabsPerFace = new GameObjectArray[3];
        PLCustomPawn_Male male = rig as PLCustomPawn_Male;
        if (male != null)
        {
            male.FacialHairPrefabsPerFace = new GameObjectArray[3];
        }
        for (int i = 0; i < 3; i++)
        {
            rig.FaceMeshes[i] = new Mesh { name = "Face" + i };
            rig.TechAccessoryPrefabsPerFace[i] = new GameObjectArray { Items = MeshModels(name + "Face" + i + "Accessory", 2) };
            if (male != null)
            {
                male.FacialHairPrefabsPerFace[i] = new GameObjectArray { Items = MeshModels(name + "Face" + i + "FacialHair", 2) };
            }
        }
        rig.HeadRenderer.sharedMesh = rig.FaceMeshes[0];
        rig.HairPrefabs = MeshModels(name + "Hair", 3);
        return rig;
    }

    // Blank models with a mesh filter (a blank mesh) and a material, as the appearance menu's thumbnails read them.
    static GameObject[] MeshModels(string name, int count)
    {
        GameObject[] list = Models(name, count);
        foreach (GameObject go in list)
        {
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = go.name };
            go.GetComponent<MeshRenderer>().sharedMaterial = Blank.Material(go.name);
        }
        return list;
    }

    // Any ship's hull: the exterior with its rigidbody, the shield bubble around it (up while the shield generator
    // holds it; hits go to the shields first) and the main systems by ID (PLShipInfoBase.GetSystemFromID):
    // 0 engineering, 1 weapons, 2 life support, 3 computer.
    static T ShipHull<T>(string name) where T : PLShipInfoBase
    {
        T ship = Network<T>(name);
        ship.Exterior = Child(ship.gameObject, "Exterior");
        ship.ExteriorRigidbody = ship.Exterior.AddComponent<Rigidbody>();
        ship.Shield = Child(ship.Exterior, "Shield");
        ship.Shield.AddComponent<MeshRenderer>().sharedMaterial = Blank.Material("Shield");
        ship.EngineeringSystem = MainSystem<PLEngineeringSystem>(ship, 0);
        ship.WeaponsSystem = MainSystem<PLWeaponsSystem>(ship, 1);
        ship.LifeSupportSystem = MainSystem<PLLifeSupportSystem>(ship, 2);
        ship.ComputerSystem = MainSystem<PLComputerSystem>(ship, 3);
        return ship;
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
