using UnityEngine;
using UnityEngine.StandIn;

// The weapons and science parts: on the player ship prefabs the turret seats set apart from the other stations, the
// hull's mesh collider, the ship's sensor object (what other ships' sensors detect and scan), the nuclear launch console
// (two switches), the nuke's launch point, the research panel's anchor and the tractor beam's reach; the shots' explosion
// effect, the tracker missiles by type and the nuke (the sensor dish's probe is AIGalaxyPrefabs' "Probe"); the scrap
// that destroyed ships leave.
public static partial class Prefabs
{
    // The tracker missile models by ETrackerMissileType (PLTrackerMissile.PrefabID); unnamed types fly the standard one.
    static readonly string[] TrackerMissileNames =
    {
        "TrackerMissile", "ShieldPiercingMissile", "StraightshotMissile", "WDSpecialMissile", "TrackerMissile",
        "TrackerMissile", "TrackerMissile", "BioMissile"
    };

    static void BuildWeaponsSciencePrefabs()
    {
        // The turrets' shot lives 10 s and bursts into an effect where it explodes.
        PLTurretInstance anyTurret = Resources.Load<GameObject>("NetworkPrefabs/Component_Prefabs/Turret").GetComponent<PLTurretInstance>();
        PLProjectile shot = anyTurret.Proj.GetComponent<PLProjectile>();
        shot.ExplosionPrefab = Empty("ProjectileExplosion");
        shot.MaxLifetime = 10f;
        shot.SFXName = string.Empty;

        foreach (string name in new[] { "TrackerMissile", "ShieldPiercingMissile", "StraightshotMissile", "WDSpecialMissile", "BioMissile" })
        {
            Missile<PLMissle>("SpecialObjects/Missiles/" + name);
        }
        // The defender turret's shot is a swarm of small tracking missiles (PLDefenderTurret reads PLMissle on it), which
        // each client launches by itself (no network view), as fast as the standard tracker missile.
        PLMissle small = Missile<PLMissle>("DefenderMissile", false);
        small.Speed = 240f;
        Resources.Load<GameObject>("NetworkPrefabs/Component_Prefabs/DefenderTurret").GetComponent<PLTurretInstance>().Proj = small.gameObject;
        PLNuke nuke = Missile<PLNuke>("Nuke");
        nuke.SmokeSys = Child<ParticleSystem>(nuke.gameObject, "Smoke");
        nuke.MaxLifetime = 120f;
        // The blast fades to nothing 120 units out (DamageFunction scales distances by 5): it spares the firing ship.
        nuke.DmgRadius = 600f;
        nuke.nukeExplosionSFX = "play_ship_generic_weapon_nuke_explode";

        foreach (string name in PlayerShipNames)
        {
            PLShipInfo ship = Resources.Load<GameObject>("NetworkPrefabs/" + name).GetComponent<PLShipInfo>();
            // The turret seats in a row behind the class spawners: main, then the regular ones 3 units apart.
            PLWeaponsSystem weapons = ship.WeaponsSystem;
            weapons.MainTurretStationTransform.localPosition = new Vector3(-4f, 0f, 8f);
            for (int i = 0; i < weapons.RegularTurretStationTransforms.Length; i++)
            {
                weapons.RegularTurretStationTransforms[i].localPosition = new Vector3(-1f + 3f * i, 0f, 8f);
            }
            // The hull's collider: turrets keep their shots and beams off their own ship, and the ship counts its
            // frames out of warp with it (other ships become hostile only after five).
            ship.Exterior.AddComponent<MeshCollider>();
            PLSensorObjectShip sensor = ship.Exterior.AddComponent<PLSensorObjectShip>();
            sensor.MyShipInfo = ship;
            sensor.ManualSensorStrings = new PLSensorObjectString[0];
            ship.MySensorObjectShip = sensor;
            NukeActivator(ship);
            // The research station's panel anchor (the ship builds its talent list and Research button there), by
            // the scientist's spawner, and the panel's six material counters.
            GameObject research = Child(ship.InteriorStatic, "ResearchWorldRoot");
            research.transform.localPosition = new Vector3(4f, 1.5f, -3f);
            ship.ResearchWorldRoot = research.transform;
            ship.CachedResearchMaterials = new int[6];
            ship.CachedResearchMaterials_LastEditTime = new float[6];
            // The sensor dish's tractor beam: it takes scrap out to the 400 units that scrap is labelled at, after
            // the right button is held 2 s; the ship type leaves scrap and credits (1500, as the other NPC ships) when
            // it is destroyed as an NPC ship.
            ship.SensorDishCollectingScrapRange = 400f;
            ship.CollectingScrapTimerMax = 2f;
            ship.DropScrap = true;
            ship.CreditsLeftBehind = 1500;
        }
    }

    // A missile (a network object unless said otherwise): its body, collider and the explosion it leaves; nothing else
    // shows.
    static T Missile<T>(string name, bool networked = true) where T : PLMissle
    {
        T missile = networked ? Network<T>(name) : new GameObject(name).AddComponent<T>();
        missile.gameObject.AddComponent<Rigidbody>();
        missile.gameObject.AddComponent<SphereCollider>();
        missile.ExplosionPrefab = Empty(name + "Explosion");
        missile.VisibleObjects = new GameObject[0];
        missile.SFXName = string.Empty;
        missile.MaxLifetime = 30f;
        missile.TurnFactor = 2f;
        return missile;
    }

    // The nuclear launch console by the weapons station (class 3 spawns at x = 6): two switches (animation and
    // collider each), its lit mesh (the light is its fourth material), and on the hull the point the nuke leaves from.
    static void NukeActivator(PLShipInfo ship)
    {
        PLNukeActivator console = Child<PLNukeActivator>(ship.InteriorStatic, "NukeActivator");
        console.transform.localPosition = new Vector3(6f, 1f, -3f);
        console.MyShipInfo = ship;
        console.AnimationName = "NukeSwitch";
        console.SwitchAnimations = new Animation[2];
        console.SwitchColliders = new Collider[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject lever = Child(console.gameObject, "Switch" + i);
            console.SwitchAnimations[i] = lever.AddComponent<Animation>();
            console.SwitchAnimations[i].clip = new AnimationClip { name = console.AnimationName };
            console.SwitchColliders[i] = lever.AddComponent<BoxCollider>();
        }
        console.MainMesh = console.gameObject.AddComponent<MeshRenderer>();
        console.MainMesh.sharedMaterials = Blank.Materials("NukeActivator", 4);
        ship.NukeActivator = console;
        ship.NukeProjPoint = Child(ship.Exterior, "NukeProjPoint").transform;
    }

    // The scene data of these jobs on PLGlobal: the tracker missile names, the nuke's, the laser beams' and the ancient
    // sentry's EMP explosions, the effects each ship's shield bubble carries (supershield charge, space brake), the light
    // a hit on it flashes and the cloaked shield's materials, the research icons.
    public static void WeaponsScienceGlobals(PLGlobal global)
    {
        global.TrackerMissilePrefabNames = TrackerMissileNames;
        global.NukeExplosion = Empty("NukeExplosion");
        global.TurretExplosionPrefab = Empty("TurretExplosion");
        global.LightningExplosionPrefab = Empty("LightningExplosion");
        global.EMPExplosionPrefab = Empty("EMPExplosion");
        global.Supershield_ChargePS = Empty("Supershield_ChargePS");
        global.SpacebrakePS = Empty("SpacebrakePS");
        global.ShieldEffectLightPrefab = Empty("ShieldEffectLight");
        bool building = Engine.BuildingAssets;
        Engine.BuildingAssets = true;
        global.Supershield_ChargePS.AddComponent<ParticleSystem>();
        global.SpacebrakePS.AddComponent<ParticleSystem>();
        global.ShieldEffectLightPrefab.AddComponent<Light>();
        global.ShieldEffectLightPrefab.AddComponent<PLShieldEffectLight>();
        Engine.BuildingAssets = building;
        global.CloakedShieldMaterial = Blank.Material("CloakedShield");
        global.CloakedShieldMaterialFast = Blank.Material("CloakedShieldFast");
        // The six research material icons (the research panel's counters).
        global.ResearchMaterialTypeSprites = new Sprite[6];
        for (int i = 0; i < 6; i++)
        {
            global.ResearchMaterialTypeSprites[i] = Blank.Sprite("ResearchMaterial" + i, 32, 32);
        }
        // The scrap a destroyed ship leaves (its rigidbody takes the push away from the wreck) and the effect of its
        // collection.
        global.ScrapPrefab = Empty("Scrap");
        Engine.BuildingAssets = true;
        global.ScrapPrefab.AddComponent<PLSpaceScrap>();
        global.ScrapPrefab.AddComponent<Rigidbody>();
        Engine.BuildingAssets = building;
        global.ScrapPickupEffect = Empty("ScrapPickupEffect");
    }
}
