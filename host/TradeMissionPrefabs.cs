using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

// The prefabs of hailing, dialogue and missions: the network objects the server spawns for missions and long-range
// contacts, the mission markers over dialogue actors, and the player ships' comms panel anchors (where the ship builds
// its hail dialogue and choice panels).
public static partial class Prefabs
{
    // A reply the player can choose in the dialogue panel (PLDialogueMenu makes one per available line).
    public static GameObject DialogueChoice;

    static void BuildTradeMissionPrefabs()
    {
        DialogueChoice = new GameObject("DialogueChoice");
        DialogueChoice.AddComponent<RectTransform>();
        PLDialogueChoiceActor choice = DialogueChoice.AddComponent<PLDialogueChoiceActor>();
        choice.ChoiceLeft = Child<Text>(DialogueChoice, "ChoiceLeft");
        choice.ChoiceRight = Child<Text>(DialogueChoice, "ChoiceRight");

        Network<PLMissionBase>("Missions/BasicMission");
        Network<PLPickupMissionBase>("Missions/PickupMission");
        Network<PLHailTarget_StartPickupMission>("Missions/PickupMission_StartDialogue");
        Network<PLHailTarget_BasicLongRangeActor>("BasicLongRangeDialogueActor");
        Network<PLHailTarget_Ship>("HailTargetShip");

        // The markers a dialogue actor shows while it offers a mission start or a mission end.
        Engine.RegisterResource("MissionStartPrefab", new GameObject("MissionStartPrefab"));
        Engine.RegisterResource("MissionEndPrefab", new GameObject("MissionEndPrefab"));

        // A crew member's biscuit sales until the next warp (PLPlayer.OnWarp gives the same 5 again).
        Resources.Load<GameObject>("NetworkPrefabs/PLPlayer").GetComponent<PLPlayer>().FBSellAttemptsLeft = 5;

        // Off the ship (on a station or planet) the camera turns the pawn's view about this point.
        foreach (string name in new[] { "PLPawnHuman", "PLPawnSylvassi", "PLPawnAndroid" })
        {
            PLPawn pawn = Resources.Load<GameObject>("NetworkPrefabs/" + name).GetComponent<PLPawn>();
            pawn.CameraRotationPoint = Child(pawn.gameObject, "CameraRotationPoint").transform;
        }

        // The comms panels by the captain's station (class 0 at x = 0): the hail dialogue text and its choices.
        foreach (string name in PlayerShipNames)
        {
            PLShipInfo ship = Resources.Load<GameObject>("NetworkPrefabs/" + name).GetComponent<PLShipInfo>();
            ship.DialogueWorldRoot_Text = Child(ship.InteriorStatic, "DialogueText").transform;
            ship.DialogueWorldRoot_Text.localPosition = new Vector3(-1f, 2f, 2f);
            ship.DialogueWorldRoot_Choices = Child(ship.InteriorStatic, "DialogueChoices").transform;
            ship.DialogueWorldRoot_Choices.localPosition = new Vector3(1f, 2f, 2f);
        }
        BiscuitOven(Resources.Load<GameObject>("NetworkPrefabs/FluffyShip_01").GetComponent<PLFluffyShipInfo>());
        ContestBoard(Resources.Load<GameObject>("NetworkPrefabs/FluffyShip_01").GetComponent<PLFluffyShipInfo>());
        BiscuitShipVentsAndDisplays(Resources.Load<GameObject>("NetworkPrefabs/FluffyShip_01").GetComponent<PLFluffyShipInfo>());
    }

    // The biscuit ship's oven, 2 to port of the captain's spawn: its PhotonView (the oven syncs its cook), where it
    // builds its recipe panel, progress bar and supply bar on the ship's world canvas, where the cooking biscuit
    // turns, and its cooking particles and light.
    static void BiscuitOven(PLFluffyShipInfo ship)
    {
        GameObject go = Child(ship.InteriorStatic, "FluffyOven");
        go.transform.localPosition = new Vector3(-2f, 0f, 0f);
        PhotonView view = go.AddComponent<PhotonView>();
        PLFluffyOven oven = go.AddComponent<PLFluffyOven>();
        view.ObservedComponents.Add(oven);
        oven.UI_RootTransform = Child(go, "UIRoot");
        oven.UI_RootTransform.transform.localPosition = new Vector3(0f, 2f, 0f);
        oven.ProgressUI_RootTransform = Child(go, "ProgressUIRoot");
        oven.ProgressUI_RootTransform.transform.localPosition = new Vector3(0f, 1.5f, 0f);
        oven.SupplyUI_RootTransform = Child(go, "SupplyUIRoot");
        oven.SupplyUI_RootTransform.transform.localPosition = new Vector3(0f, 2.5f, 0f);
        oven.BiscuitVisuals_RootTransform = Child(go, "BiscuitVisuals");
        oven.BiscuitVisuals_RootTransform.transform.localPosition = new Vector3(0f, 1f, 0f);
        oven.CookingParticleSystems = new[] { Child<ParticleSystem>(go, "CookingParticles") };
        oven.CookingLights = new[] { Child<Light>(go, "CookingLight") };
    }

    // The biscuit ship's contest board, high on the wall behind the captain's spawn: the ship collects it from its
    // dynamic interior and its PhotonView observes it (the crew's count and the crew table); it builds its rankings
    // and goal bar on the ship's world canvas. The crown it cuts for the winner is a blank 128x128 placeholder.
    static void ContestBoard(PLFluffyShipInfo ship)
    {
        PLFluffyRankingUI board = Child<PLFluffyRankingUI>(ship.InteriorDynamic, "FluffyRankingUI");
        board.transform.localPosition = new Vector3(0f, 3f, -4f);
        ship.photonView.ObservedComponents.Add(board);
        Engine.RegisterResource("Icons/Crown", new Texture2D { name = "Crown", width = 128, height = 128 });
    }

    // The biscuit ship's two gas vents, high on the side walls (the ship builds one from the vent prefab at each point):
    // the vent with its health, its visual (the mesh it swaps by state) and its gas, win and spark particles. Beside the
    // contest board on the back wall, the navigation display (observed by the ship's PhotonView: the sectors with
    // customers) and the crate count; each builds its own UI on the ship's world canvas.
    static void BiscuitShipVentsAndDisplays(PLFluffyShipInfo ship)
    {
        GameObject vent = Empty("FBVent");
        PLFBVent script = vent.AddComponent<PLFBVent>();
        script.MaxHealth = 100f;
        script.Health = 100f;
        script.Visual = Child(vent, "Visual");
        script.Visual.AddComponent<MeshRenderer>();
        script.Visual.AddComponent<MeshFilter>();
        script.GasPSSys = Child<ParticleSystem>(vent, "Gas");
        script.WinPSSys = Child<ParticleSystem>(vent, "Win");
        script.SparksPSSys = Child<ParticleSystem>(vent, "Sparks");
        ship.FBVentPrefab = vent;
        ship.FBVentTransforms = Points(ship.InteriorDynamic, "FBVentPoint", 2);
        ship.FBVentTransforms[0].localPosition = new Vector3(-5f, 3f, 0f);
        ship.FBVentTransforms[1].localPosition = new Vector3(11f, 3f, 0f);
        PLFluffyNavigationUI nav = Child<PLFluffyNavigationUI>(ship.InteriorDynamic, "FluffyNavigationUI");
        nav.transform.localPosition = new Vector3(-4f, 3f, -4f);
        ship.photonView.ObservedComponents.Add(nav);
        Child<PLFluffyCrateSupplyUI>(ship.InteriorDynamic, "FluffyCrateSupplyUI").transform.localPosition = new Vector3(4f, 3f, -4f);
    }

    // The models of the hand-held items that shopkeepers sell (and the biscuit crews' sell tool), as PLGlobal holds
    // them: a bought item is set up in its owner's hand; the laser pistol's is the model of the items that have none of
    // their own (armour, hands), shown where one is dropped.
    public static void TradeMissionGlobals(PLGlobal global)
    {
        global.LaserPistolPrefab = ItemModel("LaserPistol");
        global.HeavyPistolPrefab = ItemModel("HeavyPistol");
        global.HeavyPiercingBeamPistolPrefab = ItemModel("HeavyPiercingBeamPistol");
        global.PiercingBeamPistolPrefab = ItemModel("PiercingBeamPistol");
        global.SmugglersPistolPrefab = ItemModel("SmugglersPistol");
        global.FBSellToolPrefab = ItemModel("FBSellTool");
    }
}
