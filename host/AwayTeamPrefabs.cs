using UnityEngine;
using UnityEngine.StandIn;

// The away team's parts: the phase pistol's bolt and its hit effect, each player ship's atrium (where the crew
// respawns and heals) and exosuits, the pawns' death animation and team-effect rings, a planet creature, and the
// grenades with their launcher.
public static partial class Prefabs
{
    // A ship's atrium in its interior, beside the spawners (the player ships' and the NPC ships' built with an interior:
    // a hurt crew bot heads for it).
    static void Atrium(PLShipInfo ship)
    {
        PLAtrium atrium = Child<PLAtrium>(ship.InteriorStatic, "Atrium");
        atrium.transform.localPosition = new Vector3(4f, 0f, -4f);
        atrium.MyShipInfo = ship;
    }

    // A player ship's ammo refill (the ship finds it in its interior and hands it its teleport location; its supply is
    // the ship's), aft on the port side, clear of the spawners, the ship log and the research locker.
    static void AmmoRefill(PLShipInfo ship)
    {
        Child<PLAmmoRefill>(ship.InteriorStatic, "AmmoRefill").transform.localPosition = new Vector3(-4f, 0f, -12f);
    }

    // Each player ship's atrium in its interior, beside the spawners: it respawns the crew whose starting ship it is;
    // and the crew's exosuits, one a class (SuitID), in a row at x = -8 (a suit's model hides while its class wears it).
    static void BuildAwayTeamPrefabs()
    {
        foreach (string name in PlayerShipNames)
        {
            PLShipInfo ship = Resources.Load<GameObject>("NetworkPrefabs/" + name).GetComponent<PLShipInfo>();
            Atrium(ship);
            AmmoRefill(ship);
            for (int i = 0; i < 5; i++)
            {
                PLExosuitVisualAsset suit = Child<PLExosuitVisualAsset>(ship.InteriorStatic, "Exosuit" + i);
                suit.gameObject.AddComponent<MeshRenderer>();
                suit.transform.localPosition = new Vector3(-8f, 0f, i * 2f);
                suit.MyShipInfo = ship;
                suit.SuitID = i;
            }
        }
        // The crew pawns' death animation: a dead pawn lies where it fell (a crewmate by it can revive it) until it is
        // taken away 16 s on, instead of at once; meanwhile the view is its appearance camera's, 2 ahead, facing it.
        foreach (string name in new[] { "PLPawnHuman", "PLPawnSylvassi", "PLPawnAndroid" })
        {
            PLPawn pawn = Resources.Load<GameObject>("NetworkPrefabs/" + name).GetComponent<PLPawn>();
            pawn.DeathAnimatorController = new RuntimeAnimatorController();
            pawn.PawnCustomAppearanceCamera = Child(pawn.gameObject, "PawnCustomAppearanceCamera").transform;
            pawn.PawnCustomAppearanceCamera.localPosition = new Vector3(0f, 0.5f, 2f);
            pawn.PawnCustomAppearanceCamera.localRotation = Quaternion.Euler(0f, 180f, 0f);
            // The sphere a creature's, a turret's or a bandit's bolt hits.
            Child<PLPawnCollisionSphere>(pawn.gameObject, "BodySphere").Radius = 1f;
        }
        // The rings a crumble biscuit's team effect shows under its pawn (PawnStatusEffect.PawnEffectPrefabName).
        Engine.RegisterResource("HealBerryAOE", new GameObject("HealBerryAOE"));
        Engine.RegisterResource("SpicyAOE", new GameObject("SpicyAOE"));

        // A planet creature (an encounter's "SpiderSpawn" marker, an arena wave's "Spider"); the others the encounters'
        // markers spawn.
        Creature<PLSpider>("Spider");
        BuildPlanetCreatures();
        BanditPawns();
        PerimeterWorm();

        // The thrown grenades (NetworkPrefabs/SpecialObjects/...): each its body, collider, pulsing light and the
        // explosion it leaves; the heal grenade heals out to 10 units.
        PLPulseGrenadeInstance pulse = Grenade<PLPulseGrenadeInstance>("PulseGrenade");
        pulse.MainLight = Child<Light>(pulse.gameObject, "Light");
        PLMiniGrenadeInstance mini = Grenade<PLMiniGrenadeInstance>("MiniGrenade");
        mini.MainLight = Child<Light>(mini.gameObject, "Light");
        PLHealGrenadeInstance heal = Grenade<PLHealGrenadeInstance>("HealGrenade");
        heal.MainLight = Child<Light>(heal.gameObject, "Light");
        heal.HealRadius = 10f;
        heal.HealRate = 25f;
        PLRepairGrenadeInstance repair = Grenade<PLRepairGrenadeInstance>("RepairGrenade");
        repair.MainLight = Child<Light>(repair.gameObject, "Light");
        PLAntiFireGrenadeInstance antiFire = Grenade<PLAntiFireGrenadeInstance>("AntiFireGrenade");
        antiFire.MainLight = Child<Light>(antiFire.gameObject, "Light");
    }

    // The worm a planet's worm spawner brings (NetworkPrefabs/SpecialObjects/PerimeterWorm, PLPerimieterWorm): its
    // animation (its "Attack_01" clip as it eats), its skinned body and its sand particles, shown while it hunts.
    static void PerimeterWorm()
    {
        PLPerimieterWorm worm = Network<PLPerimieterWorm>("SpecialObjects/PerimeterWorm");
        worm.MyAnim = worm.gameObject.AddComponent<Animation>();
        worm.MyRenderer = Child<SkinnedMeshRenderer>(worm.gameObject, "Body");
        worm.MyRenderer.sharedMaterial = Blank.Material("PerimeterWorm");
        worm.MyPSs = new[] { Child<ParticleSystem>(worm.gameObject, "Sand") };
    }

    // A planet creature: its character controller (its bottom on the floor, as a pawn's), its animator (its "Attack"
    // clip bites at its event), its body, the sphere bolts hit, and the point it bites from.
    static T Creature<T>(string name) where T : PLCreature
    {
        T creature = Network<T>(name);
        creature.MyCharacterController = creature.gameObject.AddComponent<CharacterController>();
        creature.MyCharacterController.height = 1.8f;
        creature.MyCharacterController.center = new Vector3(0f, 0.9f - PawnOverFloor, 0f);
        creature.MyAnim = creature.gameObject.AddComponent<Animator>();
        AnimationEvent bite = new AnimationEvent { functionName = "OnMeleeAttackFrame" };
        creature.MyAnim.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "Attack", events = new[] { bite } } } };
        creature.MeleeDamageLoc = Child(creature.gameObject, "MeleeDamageLoc").transform;
        Child<PLPawnCollisionSphere>(creature.gameObject, "Body").Radius = 1f;
        return creature;
    }

    // The creatures and ground turrets a planet encounter's markers spawn (PLPersistantEncounterInstance), by prefab
    // name: each a creature as the spider, with the parts its script reads. The twisters have no script of their own:
    // a plain creature (an air elemental) that stands and takes hits.
    static void BuildPlanetCreatures()
    {
        Creature<PLSpider>("Spider_Blue");
        Creature<PLRat>("LargeRat");
        Creature<PLRat>("LargeRat_Rad");
        Creature<PLWasteWasp>("WasteWasp_01");
        Creature<PLWasteWasp>("FrozenMonster").PawnType = EPawnType.E_FROZEN_MONSTER;
        Creature<PLAnt>("Ant_Drone");
        Creature<PLAnt>("Ant_Drone_Glowing");
        Creature<PLAnt>("Ant_Drone_Toxic");
        // The ravager spits acid bolts from its mouth.
        PLAntRavager ravager = Creature<PLAntRavager>("Ant_Ravager");
        ravager.FireLoc = Child(ravager.gameObject, "FireLoc").transform;
        ravager.ProjPrefab = Bolt("AntAcidBolt");
        // A slime's bite is its attack RPC itself: its clip has no event.
        foreach (string name in new[] { "LargeSlime", "LargeSlime_Lava" })
        {
            Creature<PLSlime>(name).MyAnim.runtimeAnimatorController = new RuntimeAnimatorController();
        }
        // The raptor finds its paths with a seeker.
        Creature<PLRaptor>("Raptor").gameObject.AddComponent<Pathfinding.Seeker>();
        // The brain creature glows: its mesh's rim colour and light.
        PLBrainCreature brain = Creature<PLBrainCreature>("BrainCreature_01");
        brain.MySkinnedMeshRenderer = Child<SkinnedMeshRenderer>(brain.gameObject, "Mesh");
        brain.MySkinnedMeshRenderer.sharedMaterial = Blank.Material("BrainCreature");
        brain.MySkinnedMeshRenderer.sharedMaterial.SetColor("_RimColor", Color.cyan);
        brain.MySkinnedMeshRenderer.sharedMaterial.SetFloat("_RimPower", 2f);
        Child<Light>(brain.gameObject, "Light");
        foreach (string name in new[] { "Twister", "SnowTwister", "FireTwister", "SandTwister", "SandTwisterSmall" })
        {
            Creature<PLCreature>(name).PawnType = EPawnType.E_AIR_ELEMENTAL;
        }
        // The walkers carry ground turrets (two, the large four) and fire a beam from their cannon.
        RobotWalker("RobotWalker", 2);
        RobotWalker("RobotWalkerLarge", 4);
        // The land drone carries two turrets (the first reversed), walks its heading and lobs missiles.
        PLBanditLandDrone drone = Creature<PLBanditLandDrone>("BanditLandDrone");
        drone.TurretLocs = new[] { Child(drone.gameObject, "TurretLoc0").transform, Child(drone.gameObject, "TurretLoc1").transform };
        drone.MoveDir = Child(drone.gameObject, "MoveDir").transform;
        drone.FireLoc = Child(drone.gameObject, "FireLoc").transform;
        drone.ProjPrefab = Bolt<PLBolt_MissileCurve>("BanditLandDroneMissile");
        foreach (string name in new[] { "GroundTurret", "GroundTurretFloor", "GroundTurret_BanditLandDrone", "GroundTurret_BanditLandDrone_Reversed" })
        {
            GroundTurret(name);
        }
    }

    // The bandits' robot pawns (SpawnSimpleCombatBotAtTransformForPlayer: an encounter's bandit and robot guard markers,
    // an arena's bots), each a crew pawn with the parts a bot reads (flashlight, arm poses) and the sphere bolts hit;
    // no death animation (a killed bandit is taken away at once).
    static void BanditPawns()
    {
        foreach (string name in new[] { "PLRoboticPawn", "PLRoboticPawn_MetalBandit", "PLRoboticPawn_HeavyMetalBandit", "PLRoboticPawn_EliteMetalBandit" })
        {
            PLPawn pawn = Pawn(name);
            pawn.PawnType = name.Contains("Heavy") ? EPawnType.E_HEAVY_METAL_BANDIT : EPawnType.E_METAL_BANDIT;
            pawn.Flashlight = Child<Light>(pawn.PawnCamera.gameObject, "Flashlight");
            pawn.MyIK = pawn.gameObject.AddComponent<PLPawnIK>();
            pawn.MyIK.MyPawn = pawn;
            pawn.MyIK.MyAnimator = pawn.MyAnim;
            Child<PLPawnCollisionSphere>(pawn.gameObject, "BodySphere").Radius = 1f;
        }
    }

    static void RobotWalker(string name, int turrets)
    {
        PLRobotWalker walker = Creature<PLRobotWalker>(name);
        walker.FireLoc = Child(walker.gameObject, "FireLoc").transform;
        walker.BeamPS = Child<ParticleSystem>(walker.FireLoc.gameObject, "BeamPS");
        walker.Fire_Flare = Child<ProFlare>(walker.FireLoc.gameObject, "Flare");
        walker.Fire_LightPoint = Child<Light>(walker.FireLoc.gameObject, "Light");
        walker.HitPSPrefab = Empty(name + "Hit");
        walker.MyAimIK = walker.gameObject.AddComponent<RootMotion.FinalIK.AimIK>();
        walker.TurretLocs = new Transform[turrets];
        for (int i = 0; i < turrets; i++)
        {
            walker.TurretLocs[i] = Child(walker.gameObject, "TurretLoc" + i).transform;
        }
    }

    // A ground turret: its base, its barrel with the muzzle, the spotlight and flare it shows on a target, its bolt.
    static void GroundTurret(string name)
    {
        PLGroundTurret turret = Network<PLGroundTurret>(name);
        turret.Base = Child(turret.gameObject, "Base").transform;
        turret.Barrel = Child(turret.gameObject, "Barrel").transform;
        turret.FireLoc = Child(turret.Barrel.gameObject, "FireLoc").transform;
        turret.Spotlight = Child<Light>(turret.Barrel.gameObject, "Spotlight");
        turret.MyProFlare = Child<ProFlare>(turret.FireLoc.gameObject, "Flare");
        turret.FlarePSs = new ParticleSystem[0];
        turret.BoltPrefab = Bolt(name + "Bolt");
        turret.MaxHealth = turret.Health = 150f;
        turret.TargetLockOnRange = 40f;
        turret.FireRatePerSecond = 2f;
    }

    static T Grenade<T>(string name) where T : PLGrenadeInstance
    {
        T grenade = Network<T>("SpecialObjects/" + name);
        grenade.gameObject.AddComponent<Rigidbody>();
        grenade.gameObject.AddComponent<SphereCollider>();
        grenade.ExplosionPrefab = Empty(name + "Explosion");
        return grenade;
    }

    // PLGlobal's hand-weapon references: the bolts of the pistol, the heavy and beam pistols and the hand cannon (each a beam quad
    // with its renderer, its light, no particle systems), the spark a hit leaves, an overheated gun's smoke and the
    // grenade launcher; and the model a ship component lying on the ground shows (by its one-based CargoVisualPrefabID).
    public static void AwayTeamGlobals(PLGlobal plGlobal)
    {
        plGlobal.LaserPistolBoltPrefab = Bolt("LaserPistolBolt");
        plGlobal.PiercingLaserPistolBoltPrefab = BeamBolt<PLPierceBeamBolt>("PiercingLaserPistolBolt");
        plGlobal.HeavyBeamPistolBoltPrefab = BeamBolt<PLHeavyBeamBolt>("HeavyBeamPistolBolt");
        plGlobal.ShotgunPistolBoltPrefab = Bolt("ShotgunPistolBolt");
        plGlobal.HeavyPistolBoltPrefab = Bolt("HeavyPistolBolt");
        plGlobal.LaserPistolBoltHit = Empty("LaserPistolBoltHit");
        plGlobal.PiercingLaserPistolBoltHit = Empty("PiercingLaserPistolBoltHit");
        plGlobal.HeavyBeamPistolBoltHit = Empty("HeavyBeamPistolBoltHit");
        plGlobal.CargoVisualPrefabs = new[] { Empty("CargoVisual") };
        bool building = Engine.BuildingAssets;
        Engine.BuildingAssets = true;
        // The smoke an overheated gun gives off at its muzzle.
        plGlobal.OverheatPSPrefab = Empty("OverheatPS");
        plGlobal.OverheatPSPrefab.AddComponent<ParticleSystem>();
        Engine.BuildingAssets = building;
        // The launcher every grenade is thrown from (a hand-held item's model).
        plGlobal.GrenadeLauncherPrefab = ItemModel("GrenadeLauncher");
    }

    static GameObject Bolt(string name)
    {
        return Bolt<PLBolt>(name);
    }

    // A beam pistol's bolt (strikes every hostile on its line): a second, wider beam quad beside the first.
    static GameObject BeamBolt<T>(string name) where T : PLPierceBeamBolt
    {
        GameObject prefab = Bolt<T>(name);
        bool building = Engine.BuildingAssets;
        Engine.BuildingAssets = true;
        GameObject quad = Child(prefab, "AltQuad");
        quad.AddComponent<MeshRenderer>().sharedMaterial = Blank.Material(name);
        prefab.GetComponent<T>().AltQuadGOs = new[] { quad };
        Engine.BuildingAssets = building;
        return prefab;
    }

    static GameObject Bolt<T>(string name) where T : PLBolt
    {
        GameObject prefab = Empty(name);
        bool building = Engine.BuildingAssets;
        Engine.BuildingAssets = true;
        T bolt = prefab.AddComponent<T>();
        GameObject quad = Child(prefab, "Quad");
        quad.AddComponent<MeshRenderer>().sharedMaterial = Blank.Material(name);
        bolt.QuadGOs = new[] { quad };
        bolt.LightGO = Child<Light>(prefab, "Light").gameObject;
        bolt.OnFirePSs = new ParticleSystem[0];
        Engine.BuildingAssets = building;
        return prefab;
    }
}
