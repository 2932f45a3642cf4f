using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

// The away team's parts of the scenes: the bullet holes a hand weapon's shot leaves (on walls and on bodies), on the
// camera rig; a planet encounter's planet, with the burrow arena on its surface (and the snow train's train).
public static partial class Scenes
{
    static void BuildBulletDecals(PLCameraSystem cameras)
    {
        cameras.BulletDecals = Child<PLBulletDecals>(cameras.gameObject, "BulletDecals");
        Serialized(cameras.BulletDecals, "m_DecalsPrefab", DecalsPrefab<DS_Decals>("Decals"));
        cameras.SkinnedBulletDecals = Child<PLSkinnedBulletDecals>(cameras.gameObject, "SkinnedBulletDecals");
        Serialized(cameras.SkinnedBulletDecals, "m_DecalsPrefab", DecalsPrefab<DS_SkinnedDecals>("SkinnedDecals"));
    }

    static T DecalsPrefab<T>(string name) where T : Component
    {
        GameObject go = Prefabs.Empty(name);
        bool building = Engine.BuildingAssets;
        Engine.BuildingAssets = true;
        T decals = go.AddComponent<T>();
        Engine.BuildingAssets = building;
        return decals;
    }

    // A private serialized field, set as the serializer sets it.
    static void Serialized(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    // Scene view ID of the burrow arena.
    const int BurrowArenaViewID = 981;

    // A planet encounter's level: the planet game with its teleport location (the surface, its sub-hub set by the game)
    // and its space view; the surface (PlanetRoot, activated and searched once the game is set up at the sector) holds
    // the landing site, its navmesh, one pickup of each kind (a ship component, a pawn item, a random component), a
    // creature's spawn marker, a radiation zone, the burrow arena and (as a station's) the teleport screen back aboard.
    static PLGamePlanet BuildPlanet(GameObject root)
    {
        PLGamePlanet planet = root.AddComponent<PLGamePlanet>();
        root.tag = "TLI";
        PLTeleportationLocationInstance tli = root.AddComponent<PLTeleportationLocationInstance>();
        tli.TeleporterLocationName = "Planet Surface";
        planet.SpaceRoot = Child(root, "SpaceRoot");
        // The planet as a sensor contact (its warnings from this location's atmosphere), which the encounter adds.
        PLSensorObjectPlanet contact = planet.SpaceRoot.AddComponent<PLSensorObjectPlanet>();
        contact.MyTLI = tli;
        planet.ManualSensorObjects = new PLSensorObject[] { contact };
        GameObject surface = planet.PlanetRoot = Inactive(Child(root, "PlanetRoot"));
        surface.transform.localPosition = new Vector3(0f, 500f, 0f);
        if (PLEncounterManager.Instance.GetCPEI() is PLSnowTrainEncounter)
        {
            BuildSnowTrain(planet);
        }
        PLTeleportationTargetInstance site = Child<PLTeleportationTargetInstance>(surface, "LandingSite");
        site.TeleporterTargetName = "Landing Site";
        tli.AllTTIs = new[] { site };
        Navmesh(surface, tli, "Planet");
        BuildStationTeleportScreen(surface, tli);

        PLPickupComponent component = Child<PLPickupComponent>(surface, "PickupComponent");
        component.transform.localPosition = new Vector3(5f, 0f, 0f);
        component.ItemType = ESlotType.E_COMP_SHLD;
        component.VisibleObject = Child(component.gameObject, "Model");
        PLPickupObject item = Child<PLPickupObject>(surface, "PickupObject");
        item.transform.localPosition = new Vector3(-5f, 0f, 0f);
        item.ItemType = EPawnItemType.E_HEAVY_PISTOL;
        Child<PLPickupRandomComponent>(surface, "PickupRandomComponent").transform.localPosition = Vector3.forward * 5f;
        // The encounter spawns a creature at a marker by its tag: 50 units from the landing site, beyond the 39 units at
        // which a spider sees a pawn in view.
        GameObject spawn = Child(surface, "SpiderSpawn");
        spawn.tag = "SpiderSpawn";
        spawn.transform.localPosition = new Vector3(0f, 0f, 50f);
        PLRadiationRadius radiation = Child<PLRadiationRadius>(surface, "Radiation");
        radiation.transform.localPosition = new Vector3(0f, 0f, -40f);
        radiation.RaditationMinRange = 0f;
        radiation.RaditationMaxRange = 10f;
        BuildBurrowArena(surface);
        if (PLEncounterManager.Instance.GetCPEI() is PLDesertHubEncounter)
        {
            BuildWormSpawner(surface);
        }
        return planet;
    }

    // The snow train's level: the train ("TrainRoot", at the surface) and the far view's start of its track ("TrainStart",
    // in the space view), both active when the encounter finds them, before the surface is.
    static void BuildSnowTrain(PLGamePlanet planet)
    {
        Child(planet.gameObject, "TrainRoot").transform.localPosition = planet.PlanetRoot.transform.localPosition;
        Child(planet.SpaceRoot, "TrainStart");
    }

    // The desert hub's worm spawner at the landing site: a pawn more than 60 units from it on the surface is hunted by the
    // worm (the encounter spawns it once it finds the spawner).
    static void BuildWormSpawner(GameObject surface)
    {
        Child<PLWormSpawner>(surface, "WormSpawner").Range = 60f;
    }

    // A teleport location's navmesh (where players and creatures are placed), from the text asset NavGraphs/<name>: a
    // floor below the object, by a pawn's height over the floor.
    static void Navmesh(GameObject at, PLTeleportationLocationInstance tli, string name)
    {
        PLCustomAStarConnection navmesh = at.AddComponent<PLCustomAStarConnection>();
        navmesh.TLI = tli;
        navmesh.DataPath = "Assets/Resources/NavGraphs/" + name + ".bytes";
        navmesh.SavedLoc = at.transform.position;
        navmesh.SavedScale = Vector3.one;
        Engine.RegisterResource("NavGraphs/" + name, Prefabs.NavGraphData(at.transform.position.y - Prefabs.PawnOverFloor));
    }

    // The burrow arena on the planet's surface: its own teleport location with the arena gate, its navmesh, the teleport
    // screen back aboard (as a station's), the sign-up screen, and one arena of one wave (a creature) with its ammo refill.
    static void BuildBurrowArena(GameObject surface)
    {
        GameObject root = Child(surface, "BurrowArena");
        root.transform.localPosition = new Vector3(0f, 500f, 0f);
        root.tag = "TLI";
        PLTeleportationLocationInstance tli = root.AddComponent<PLTeleportationLocationInstance>();
        tli.SubHubID = 9002;
        tli.TeleporterLocationName = "The Burrow";
        PLTeleportationTargetInstance gate = Child<PLTeleportationTargetInstance>(root, "ArenaGate");
        gate.TeleporterTargetName = "Arena Gate";
        tli.AllTTIs = new[] { gate };
        Navmesh(root, tli, "BurrowArena");
        BuildStationTeleportScreen(root, tli);

        GameObject arenaObject = Child(root, "Arena");
        arenaObject.transform.localPosition = new Vector3(0f, 0f, 30f);
        PhotonView view = arenaObject.AddComponent<PhotonView>();
        PLBurrowArena arena = arenaObject.AddComponent<PLBurrowArena>();
        view.ObservedComponents.Add(arena);
        view.viewID = BurrowArenaViewID;
        arena.SpawnLocs = new[] { Child(arenaObject, "SpawnLoc").transform };
        arena.SpawnLocs[0].localPosition = new Vector3(0f, 0f, 10f);
        arena.PlayerSpawnLoc = Child(arenaObject, "PlayerSpawnLoc").transform;
        arena.PlayerExitLoc = Child(root, "PlayerExitLoc").transform;
        arena.PlayerExitLoc.localPosition = new Vector3(0f, 0f, 5f);
        arena.PlayerStartPlatform = Child<MeshRenderer>(arenaObject, "StartPlatform");
        arena.PlayerStartPlatform.sharedMaterial = Blank.Material("ArenaPlatform");
        arena.PlayerLockedPS = Child<ParticleSystem>(arenaObject, "PlayerLocked");
        arena.WinPSs = new ParticleSystem[0];
        arena.ObstacleLayouts = new System.Collections.Generic.List<PLBurrowArena.ObstacleLayout>();
        arena.SpawnedPawns = new System.Collections.Generic.List<PLPawnBase>();
        arena.SpawnedPlayers = new System.Collections.Generic.List<PLPlayer>();
        arena.ParticipantsSortedByScore = new System.Collections.Generic.List<PLPlayer>();
        var wave = new PLBurrowArena.Wave();
        wave.Spawns.Add(new PLBurrowArena.Spawn { Behavior = PLBurrowArena.BehaviorType.E_CREATURE, PrefabName = "Spider" });
        var first = new PLBurrowArena.Arena();
        first.Waves.Add(wave);
        arena.Arenas = new System.Collections.Generic.List<PLBurrowArena.Arena> { first };
        // The arena's ammo refill beside the players' start: in the arena's teleport location, drawing on the ship's.
        PLAmmoRefill_Arena refill = Child<PLAmmoRefill_Arena>(arenaObject, "AmmoRefill");
        refill.transform.localPosition = new Vector3(2f, 0f, 0f);
        refill.MyTLI = tli;

        // The sign-up screen at the gate, on a screen hub of its own tied to the burrow's teleport location.
        PLScreenHubBase hub = Child<PLScreenHubBase>(root, "Screens");
        hub.OptionalTLI = tli;
        HubScreen<PLBurrowArenaSignupScreen>(hub, 2f).MyArena = arena;

        // The arena's own screens on the same hub: enemies in the arena, wave and timer, participants, status.
        HubScreen<PLBurrowArenaScoreScreen>(hub, 4f).MyArena = arena;
        HubScreen<PLBurrowArenaStatsScreen>(hub, 6f).MyArena = arena;
        HubScreen<PLBurrowArenaPlayersScreen>(hub, 8f).MyArena = arena;
        HubScreen<PLBurrowArenaStatusScreen>(hub, 10f).MyArena = arena;
    }

    // A station screen on a screen hub of its own, x along it (the arena's sign-up screen at 2): its renderer and
    // collider, on the hub.
    static T HubScreen<T>(PLScreenHubBase hub, float x) where T : PLUIScreen
    {
        T screen = Child<T>(hub.gameObject, typeof(T).Name.Substring(2));
        screen.gameObject.AddComponent<MeshRenderer>();
        screen.gameObject.AddComponent<BoxCollider>();
        screen.transform.localPosition = new Vector3(x, 1.5f, 1f);
        screen.MyScreenHubBase = hub;
        return screen;
    }
}
