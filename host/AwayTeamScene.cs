using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

// The away team's parts of the scenes: the bullet holes a hand weapon's shot leaves (on walls and on bodies), on the
// camera rig; the burrow arena in the colonial hub's sector.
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

    // The burrow arena (a planet's in the game; here in the colonial hub's sector, as no planet scene is built yet): its
    // own teleport location with the arena gate, its navmesh, the sign-up screen, and one arena of one wave (a creature).
    static void BuildBurrowArena()
    {
        if (!(PLEncounterManager.Instance.GetCPEI() is PLColonialHubEncounter))
        {
            return;
        }
        GameObject root = Root("BurrowArena");
        root.transform.position = new Vector3(0f, 1000f, 0f);
        root.tag = "TLI";
        PLTeleportationLocationInstance tli = root.AddComponent<PLTeleportationLocationInstance>();
        tli.SubHubID = 9002;
        tli.TeleporterLocationName = "The Burrow";
        PLTeleportationTargetInstance gate = Child<PLTeleportationTargetInstance>(root, "ArenaGate");
        gate.TeleporterTargetName = "Arena Gate";
        tli.AllTTIs = new[] { gate };
        // The arena's walkable area (where players and creatures are placed).
        PLCustomAStarConnection navmesh = root.AddComponent<PLCustomAStarConnection>();
        navmesh.TLI = tli;
        navmesh.DataPath = "Assets/Resources/NavGraphs/BurrowArena.bytes";
        navmesh.SavedLoc = root.transform.position;
        navmesh.SavedScale = Vector3.one;
        Engine.RegisterResource("NavGraphs/BurrowArena", Prefabs.NavGraphData(root.transform.position.y - Prefabs.PawnOverFloor));

        GameObject arenaObject = Child(root, "Arena");
        arenaObject.transform.localPosition = new Vector3(0f, 0f, 30f);
        PhotonView view = arenaObject.AddComponent<PhotonView>();
        PLBurrowArena arena = arenaObject.AddComponent<PLBurrowArena>();
        view.ObservedComponents.Add(arena);
        view.viewID = BurrowArenaViewID;
        // The sector's encounter keeps the arena's record, as a planet's encounter registers its arenas.
        arena.MyPEI = PLEncounterManager.Instance.GetCPEI();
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

        // The sign-up screen at the gate, on a screen hub of its own.
        PLScreenHubBase hub = Child<PLScreenHubBase>(root, "Screens");
        PLBurrowArenaSignupScreen signup = Child<PLBurrowArenaSignupScreen>(hub.gameObject, "BurrowArenaSignupScreen");
        signup.gameObject.AddComponent<MeshRenderer>();
        signup.gameObject.AddComponent<BoxCollider>();
        signup.transform.localPosition = new Vector3(2f, 1.5f, 1f);
        signup.MyScreenHubBase = hub;
        signup.MyArena = arena;
    }
}
