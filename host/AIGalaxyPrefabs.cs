using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

// The prefabs of the AI and galaxy jobs: the pathfinding core the crew bots path-find with, each player ship's
// navigation graph, and the NPC ships that encounters spawn (PLPersistantEncounterInstance.GetPrefabNameForShipType).
public static partial class Prefabs
{
    static void BuildAIGalaxyPrefabs()
    {
        // The pathfinding core (PLPathfinder.GetInstance instantiates Resources "Pathfinder").
        var pathfinder = new GameObject("Pathfinder");
        PLPathfinder core = pathfinder.AddComponent<PLPathfinder>();
        core.AStarPath = pathfinder.AddComponent<AstarPath>();
        Engine.RegisterResource("Pathfinder", pathfinder);

        // The inventory on the player prefab belongs to that player.
        PLPlayer player = Resources.Load<GameObject>("NetworkPrefabs/PLPlayer").GetComponent<PLPlayer>();
        player.MyInventory.MyPlayer = player;

        // The crew pawns' flashlights (bots switch theirs with the crew's around them) and arm poses.
        foreach (string name in new[] { "PLPawnHuman", "PLPawnSylvassi", "PLPawnAndroid" })
        {
            PLPawn pawn = Resources.Load<GameObject>("NetworkPrefabs/" + name).GetComponent<PLPawn>();
            if (pawn.Flashlight == null)
            {
                pawn.Flashlight = Child<Light>(pawn.PawnCamera.gameObject, "Flashlight");
            }
            // The arm poses (a bot's button pushes play through them).
            if (pawn.MyIK == null)
            {
                pawn.MyIK = pawn.gameObject.AddComponent<PLPawnIK>();
                pawn.MyIK.MyPawn = pawn;
                pawn.MyIK.MyAnimator = pawn.MyAnim;
            }
        }

        foreach (string name in PlayerShipNames)
        {
            PLShipInfo ship = Resources.Load<GameObject>("NetworkPrefabs/" + name).GetComponent<PLShipInfo>();
            NavGraph(ship, name);
            PathNetwork(ship);
            FlightAI(ship);
            TeleporterInside(ship);
        }
        NPCShips();
        Investigator();

        // The sensor probe a ship fires (Resources "Probe"): its trail and flare.
        var probe = new GameObject("Probe");
        PLProbeInstance probeInstance = probe.AddComponent<PLProbeInstance>();
        probeInstance.TrailPS = Child<ParticleSystem>(probe, "Trail");
        probeInstance.Flare = Child<ProFlare>(probe, "Flare");
        Engine.RegisterResource("Probe", probe);
    }

    // The NPC ships that encounters spawn, by the prefab names of PLPersistantEncounterInstance.GetPrefabNameForShipType
    // (the player ship types are the player ships' prefabs): crewed ship types as player ships, drones and creatures as
    // a hull with the four main systems and turret mounts.
    static void NPCShips()
    {
        PLBoardingDroneInfo boardingDrone = Ship<PLBoardingDroneInfo>("BoardingDrone");
        boardingDrone.AIControlled = true;
        NPCShipWithInterior(boardingDrone);
        NPCShipWithInterior(Abandoned(Ship<PLWDDestroyerInfo>("AbandonedShips/WD_Destroyer_Abandoned")));
        NPCShipWithInterior(Abandoned(Ship<PLCarrierInfo>("AbandonedShips/Carrier_Abandoned")));
        NPCShipWithInterior(Abandoned(Ship<PLIntrepidInfo>("AbandonedShips/Intrepid_Abandoned")));
        PLAlchemistShipInfo alchemist = Ship<PLAlchemistShipInfo>("Alchemist");
        alchemist.SurroundingGas = Child<ParticleSystem>(alchemist.Exterior, "SurroundingGas");
        NPCShipWithInterior(alchemist);
        NPCParts(Hull<PLWDDroneInfo>("WD_SecurtyDrone_01"));
        NPCParts(Hull<PLWDDroneInfo02>("WD_SecurtyDrone_02"));
        NPCParts(Hull<PLWDDroneInfo03>("WD_SecurityDrone_03"));
        NPCParts(Hull<PLCivilianFuelShipInfo>("CivilianShip_03"));
        NPCParts(CorruptedDrone(Hull<PLCorruptedDroneShipInfo>("CorruptedDrone")));
        NPCParts(SwarmCommander(Hull<PLSwarmCommanderInfo>("SwarmCommander")));
        NPCParts(SwarmKeeper(Hull<PLSwarmKeeperShipInfo>("SwarmKeeper")));
        NPCParts(MatrixDrone(Hull<PLMatrixDroneInfo>("MatrixDrone")));
        NPCParts(InfectedCarrier(Hull<PLInfectedCarrier>("InfectedCarrier_01")));
        // The fighter the infected flagship's sector launches (with the carrier) and sends at its target: of the enemy
        // team, as the sector sets no team.
        PLInfectedFighterInfo fighter = Hull<PLInfectedFighterInfo>("InfectedFighter");
        fighter.TeamID = 1;
        NPCParts(fighter);
        NPCParts(Hull<PLTriCorpShockDrone>("ShockDrone"));
        NPCParts(Hull<PLPhaseDroneInfo>("PhaseDrone"));
        NPCParts(Hull<PLDeathseekerDrone>("DeathseekerDrone"));
        NPCParts(Hull<PLAlienTentacleCreatureInfo>("AlienTentacleCreature_Ship"));
    }

    // A crewless ship, flown by its autopilot: the hull (exterior with its rigidbody), the four main systems by ID, the
    // turret mounts and the whole reactor output allowed (at 0 no component gets power). The whole ship is its root (it
    // outlives level loads; the encounter destroys it when the sector is left).
    static T Hull<T>(string name) where T : PLShipInfoBase
    {
        T ship = ShipHull<T>(name);
        ship.ShipRoot = ship.gameObject;
        ship.AIControlled = true;
        ship.ReactorTotalPowerLimitPercent = 1f;
        ship.MainTurretPoint = Child(ship.Exterior, "MainTurretPoint").transform;
        ship.RegularTurretPoints = Points(ship.Exterior, "TurretPoint", 3);
        ship.AutoTurretPoints = Points(ship.Exterior, "AutoTurretPoint", 3);
        return ship;
    }

    // The corrupted drone glows through one of its hull's materials, mounts its 20 laser turrets on as many points and,
    // alerted, launches a missile from each of its two missile points ("AncientMissle").
    static PLShipInfoBase CorruptedDrone(PLCorruptedDroneShipInfo drone)
    {
        drone.RegularTurretPoints = Points(drone.Exterior, "SentryTurretPoint", 20);
        drone.Exterior.AddComponent<MeshRenderer>().sharedMaterials = Blank.Materials("CorruptedDrone", drone.CorruptedGreenMaterialIndex + 1);
        drone.MissleFireLocs = Points(drone.Exterior, "MissleFireLoc", 2);
        Missile<PLAncientMissle>("AncientMissle");
        return drone;
    }

    // The swarm commander: its two beams (sound, hit effect with light and flare), the inner and outer cloud
    // templates (inactive; each a hit sphere around a mesh) and the effects it spawns.
    static PLShipInfoBase SwarmCommander(PLSwarmCommanderInfo swarm)
    {
        swarm.Beams = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            swarm.Beams[i] = Child(swarm.Exterior, "Beam" + i).transform;
            Child<PLBeamSFX>(swarm.Beams[i].gameObject, "BeamSFX");
            HitEffect(swarm.Beams[i].gameObject);
        }
        swarm.CloudTemplateMain = Cloud(swarm.gameObject, "CloudMain");
        swarm.CloudTemplateOuter = Cloud(swarm.gameObject, "CloudOuter");
        swarm.DoomedExplosionPrefab = Empty("SwarmDoomedExplosion");
        swarm.DoomedExplosionSmallPrefab = Empty("SwarmDoomedExplosionSmall");
        swarm.SwarmColliderHitPrefab = Empty("SwarmHit");
        swarm.SwarmColliderShieldHitPrefab = Empty("SwarmShieldHit");
        swarm.SwarmColliderHullHitPrefab = Empty("SwarmHullHit");
        return swarm;
    }

    static GameObject Cloud(GameObject parent, string name)
    {
        GameObject cloud = Child(parent, name);
        cloud.AddComponent<PLSwarmCollider>();
        Child<MeshRenderer>(cloud, "Mesh");
        cloud.SetActive(false);
        return cloud;
    }

    // A beam's hit: particles, light and flare.
    static ParticleSystem HitEffect(GameObject beam)
    {
        ParticleSystem hit = Child<ParticleSystem>(beam, "HitPS");
        hit.gameObject.AddComponent<Light>();
        Child<ProFlare>(hit.gameObject, "Flare");
        return hit;
    }

    // The swarm keeper's beam: where it fires from and its hit effect.
    static PLShipInfoBase SwarmKeeper(PLSwarmKeeperShipInfo keeper)
    {
        keeper.BeamFireLoc = Child(keeper.Exterior, "BeamFireLoc").transform;
        keeper.HitPS = HitEffect(keeper.BeamFireLoc.gameObject);
        keeper.HitLight = keeper.HitPS.GetComponent<Light>();
        keeper.HitFlare = keeper.HitPS.GetComponentInChildren<ProFlare>();
        return keeper;
    }

    // The matrix drone: the point it surrounds itself with (a hit sphere with its explosion), and the projectile it fires
    // (a missile, which the drone sets nothing else of: it flies as fast as the standard tracker missile and bursts as a
    // 100-damage one, hurting ships 60 units around).
    static PLShipInfoBase MatrixDrone(PLMatrixDroneInfo drone)
    {
        drone.MatrixPointPrefab = Child(drone.Exterior, "MatrixPoint");
        drone.MatrixPointPrefab.AddComponent<SphereCollider>();
        drone.MatrixPointPrefab.AddComponent<PLMatrixPoint>().ExplosionPS = Child<ParticleSystem>(drone.MatrixPointPrefab, "ExplosionPS");
        PLMissle projectile = Missile<PLMissle>("SpecialObjects/MatrixAttackProj_Prefab");
        projectile.Speed = 240f;
        projectile.Damage = projectile.MaxDamage = 100f;
        projectile.DmgRadius = 60f;
        return drone;
    }

    // The infected carrier's spore turret fires spores (PLInfectedSporeProj: body, collider, the burst on a shield;
    // it lives 60 s, to reach its target and hatch on it), which hatch crawlers inside the ship they stick to
    // ("Infected_Spider_01", PLInfectedSpider: built as the planet's spider, with the dust it emerges in).
    static PLShipInfoBase InfectedCarrier(PLInfectedCarrier carrier)
    {
        var spore = new GameObject("SporeProjectile");
        spore.AddComponent<Rigidbody>();
        spore.AddComponent<SphereCollider>();
        PLInfectedSporeProj proj = spore.AddComponent<PLInfectedSporeProj>();
        proj.ExplosionPrefab = Empty("SporeExplosion");
        proj.MaxLifetime = 60f;
        proj.SFXName = string.Empty;
        Resources.Load<GameObject>("NetworkPrefabs/Component_Prefabs/SporeTurret").GetComponent<PLTurretInstance>().Proj = spore;
        PLInfectedSpider crawler = Creature<PLInfectedSpider>("Infected_Spider_01");
        // A crawler hurts by being close (its Update): as a slime's, its attack clip has no event.
        crawler.MyAnim.runtimeAnimatorController = new RuntimeAnimatorController();
        crawler.EmergePS = Child<ParticleSystem>(crawler.gameObject, "EmergePS");
        // The enemy team's (as the infected flagship's sector launches it, its team unset).
        carrier.TeamID = 1;
        return carrier;
    }

    // What an NPC ship flies and is seen with: the flight control and autopilot on the exterior, its collider and its
    // sensor object; destroyed, it leaves scrap and credits (1500, as the drones set theirs).
    static void NPCParts(PLShipInfoBase ship)
    {
        ship.DropScrap = true;
        ship.CreditsLeftBehind = 1500;
        PLShipControl control = ship.Exterior.AddComponent<PLShipControl>();
        control.ShipInfo = ship;
        ship.MyShipControl = control;
        FlightAI(ship);
        ship.Exterior.AddComponent<BoxCollider>();
        PLSensorObjectShip sensor = ship.Exterior.AddComponent<PLSensorObjectShip>();
        sensor.MyShipInfo = ship;
        ship.MySensorObjectShip = sensor;
    }

    // An NPC ship built like the player ships: its flight parts, and the teleporter pad and atrium in its interior.
    static void NPCShipWithInterior(PLShipInfo ship)
    {
        NPCParts(ship);
        TeleporterInside(ship);
        Atrium(ship);
    }

    // An abandoned ship: no crew comes aboard, it stays at alert 0 and out of fights, and waits to be restarted.
    static PLShipInfo Abandoned(PLShipInfo ship)
    {
        ship.SetAbandoned(true);
        return ship;
    }

    // The ship's teleporter pad stands in its interior (a crew member put aboard lands there), behind the captain's
    // spawn point.
    static void TeleporterInside(PLShipInfo ship)
    {
        ship.MyTLI.AllTTIs[0].transform.SetParent(ship.InteriorStatic.transform, false);
        ship.MyTLI.AllTTIs[0].transform.localPosition = new Vector3(0f, 0f, -2f);
    }

    // The autopilot on the ship's root (a class-1 bot flies the player ship with it; NPC ships fly with it; the infected
    // flagship's sector finds a launched fighter's there).
    static void FlightAI(PLShipInfoBase ship)
    {
        PLFlightAI ai = ship.gameObject.AddComponent<PLFlightAI>();
        ai.MyShipInfo = ship;
        ship.MyFlightAI = ai;
    }

    // The contraband station's investigator drone (NetworkPrefabs/Investigator, PLCUInvestigatorDrone), put aboard the
    // player ship at its teleporter: its seeker (it paths across the interior's graph), its light (red once it finds
    // contraband), the scan beam and its outline, and the scan grid root with its three sweeping lines.
    static void Investigator()
    {
        PLCUInvestigatorDrone drone = Network<PLCUInvestigatorDrone>("Investigator");
        drone.gameObject.AddComponent<Pathfinding.Seeker>();
        Child<Light>(drone.gameObject, "Light");
        drone.Scan = Child<ParticleSystem>(drone.gameObject, "Scan");
        drone.ScanOutline = Child<ParticleSystem>(drone.gameObject, "ScanOutline");
        drone.ScanGridRoot = Child(drone.gameObject, "ScanGridRoot");
        drone.GridScanX = Child<ParticleSystem>(drone.ScanGridRoot, "GridScanX");
        drone.GridScanY = Child<ParticleSystem>(drone.ScanGridRoot, "GridScanY");
        drone.GridScanZ = Child<ParticleSystem>(drone.ScanGridRoot, "GridScanZ");
    }

    // A ship's baked navigation graph: the interior's loader (on the master, 3 s after the ship starts) reads the
    // Resources text asset that its asset path names ("Assets/Resources/" + path + ".bytes"). The interior's floor lies
    // below its spawn points, by a pawn's height over the floor.
    static void NavGraph(PLShipInfo ship, string name)
    {
        PLShipAStarConnection connection = ship.InteriorStatic.AddComponent<PLShipAStarConnection>();
        connection.ShipInfo = ship;
        connection.DataPath = "Assets/Resources/NavGraphs/" + name + ".bytes";
        Engine.RegisterResource("NavGraphs/" + name, NavGraphData(-PawnOverFloor));
    }

    // The interior's path network (PLShipInfo.ShipPathNetwork), built as the prefab holds it (StaticBuild, its nodes
    // listed): fires that a star too close or a fire hit starts aboard, and the spiders of a spore, start at a random
    // node. The nodes stand across the interior, clear of the spawn points and stations, 1 over the floor (a fire starts
    // 1 below its node, on the floor).
    static void PathNetwork(PLShipInfo ship)
    {
        PLPathNetwork network = ship.InteriorStatic.AddComponent<PLPathNetwork>();
        network.StaticBuild = true;
        network.AllPathNodes = new System.Collections.Generic.List<PLPathNode>();
        Vector3[] spots = { new Vector3(-1f, 0f, -5f), new Vector3(3f, 0f, -7f), new Vector3(6f, 0f, -9f), new Vector3(-4f, 0f, -9f) };
        for (int i = 0; i < spots.Length; i++)
        {
            PLPathNode node = Child<PLPathNode>(ship.InteriorStatic, "PathNode" + i);
            node.transform.localPosition = spots[i] + Vector3.up * (1f - PawnOverFloor);
            node.MyPathNetwork = network;
            network.AllPathNodes.Add(node);
        }
        ship.ShipPathNetwork = network;
    }

    // A graph's data for the pathfinding stand-in: its floor's height where it was baked (its loader's SavedLoc).
    public static TextAsset NavGraphData(float floorHeight)
    {
        return new TextAsset(floorHeight.ToString(CultureInfo.InvariantCulture));
    }

    // The floor under a pawn, as the scene's colliders hold it up in the game: that of the navigation graph of its
    // teleport location (none before the graph is loaded, nor under anything but a pawn); under a creature, and under
    // a client's pawn (only the master loads graphs), that of the level it stands in: the highest floor of the level's
    // graph connections (each a pawn's height over the floor below its object, as built) at or under its bottom,
    // within a step.
    public static float Floor(CharacterController controller)
    {
        PLPawnBase pawn = controller.GetComponent<PLPawnBase>();
        if (pawn is PLCreature || pawn != null && !PhotonNetwork.isMasterClient)
        {
            float bottom = controller.transform.position.y + controller.center.y - controller.height * 0.5f + controller.stepOffset;
            return Object.FindObjectsOfType<PLCustomAStarConnection>().Select(c => c.transform).Concat(Object.FindObjectsOfType<PLShipAStarConnection>().Select(c => c.transform))
                .Select(t => t.position.y - PawnOverFloor).Where(y => y <= bottom).DefaultIfEmpty(float.NegativeInfinity).Max();
        }
        if (pawn == null || AstarPath.active == null)
        {
            return float.NegativeInfinity;
        }
        PLPathfinderGraphEntity pge = PLPathfinder.GetInstance().GetPGEforTLIAndPosition(pawn.MyCurrentTLI, pawn.transform.position);
        if (pge == null || pge.TLI != pawn.MyCurrentTLI)
        {
            return float.NegativeInfinity;
        }
        return pge.Graph.GetNearest(pawn.transform.position).clampedPosition.y;
    }

    // The models of the items every crew member takes from the class locker (PLPawn: pistol, repair tool, fire
    // extinguisher, scanner), as PLGlobal holds them; the items are set up on a bot's pawn as soon as it spawns. And the
    // phase drone's effects.
    public static void AIGalaxyGlobals(PLGlobal global)
    {
        if (global.PhasePistolPrefab == null)
        {
            global.PhasePistolPrefab = ItemModel("PhasePistol");
            global.RepairGunPrefab = ItemModel("RepairGun");
            global.FireGunPrefab = ItemModel("FireGun");
            global.ScannerPrefab = ItemModel("Scanner");
            // The phase drone's burst where it leaves and arrives, and its trail between the two.
            global.PhasePS = Empty("PhasePS");
            global.PhaseTrailPS = Empty("PhaseTrailPS");
            bool building = Engine.BuildingAssets;
            Engine.BuildingAssets = true;
            global.PhasePS.AddComponent<ParticleSystem>();
            global.PhaseTrailPS.AddComponent<ParticleSystem>();
            global.PhaseTrailPS.AddComponent<PLPhaseTrail>();
            Engine.BuildingAssets = building;
        }
    }

    // A hand-held item's model: where its shots leave, its muzzle flash, its spray (the extinguisher's) and its sound.
    static GameObject ItemModel(string name)
    {
        GameObject go = Model(name);
        bool building = Engine.BuildingAssets;
        Engine.BuildingAssets = true;
        PLPawnItemInstance item = go.AddComponent<PLPawnItemInstance>();
        item.ProjSpawn = Child(go, "ProjSpawn").transform;
        item.MuzzleFlash = Child<ParticleSystem>(go, "MuzzleFlash");
        item.AltPS = Child<ParticleSystem>(go, "AltPS");
        item.MyAudioSource = go.AddComponent<AudioSource>();
        Engine.BuildingAssets = building;
        return go;
    }

    // A row of the AI page's save/load list: clicking it loads the file; its name label and Delete button.
    public static GameObject AIFileRow()
    {
        GameObject row = Empty("AIFileDisplay");
        bool building = Engine.BuildingAssets;
        Engine.BuildingAssets = true;
        row.AddComponent<RectTransform>();
        row.AddComponent<Image>();
        row.AddComponent<Button>();
        Child<Text>(row, "FileName");
        Child<Button>(row, "Delete").gameObject.AddComponent<Image>();
        Engine.BuildingAssets = building;
        return row;
    }

    // A program of the program-priority window: its name and five level buttons ("Btn" + level index).
    public static GameObject ProgramPriorityRow()
    {
        GameObject row = Empty("ProgramPriDisplay");
        bool building = Engine.BuildingAssets;
        Engine.BuildingAssets = true;
        row.AddComponent<RectTransform>();
        Child<Text>(row, "Name");
        for (int i = 0; i < 5; i++)
        {
            Child<Button>(row, "Btn" + i).gameObject.AddComponent<Image>();
        }
        Engine.BuildingAssets = building;
        return row;
    }
}
