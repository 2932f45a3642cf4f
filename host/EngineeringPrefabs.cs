using UnityEngine;
using UnityEngine.StandIn;

// The engineer's parts of the ships and what they make: the reactor and aux settings each ship prefab starts with, the
// reactor safety and core eject levers, the cloaking panel, and the ejected reactor core (the energy sphere).
public static partial class Prefabs
{
    static void BuildEngineeringPrefabs()
    {
        // The ejected reactor core (PLServer.ServerEjectReactorCore): a kinematic sphere whose mesh, flares, rings and
        // light show once it is clear of the ship.
        PLEnergySphere sphere = Network<PLEnergySphere>("EnergySphere");
        sphere.gameObject.AddComponent<Rigidbody>();
        sphere.gameObject.AddComponent<SphereCollider>().enabled = false;
        sphere.Mesh = Child(sphere.gameObject, "Mesh");
        sphere.VisibleMesh = Child(sphere.Mesh, "VisibleMesh");
        sphere.VisibleMesh.AddComponent<MeshRenderer>();
        sphere.VisibleMesh.SetActive(false);
        sphere.MyLensFlare = Child<LensFlare>(sphere.gameObject, "LensFlare");
        sphere.CoreLensFlarePS = Child<ParticleSystem>(sphere.gameObject, "CoreLensFlare");
        sphere.CoreLensFlareAltPS = Child<ParticleSystem>(sphere.gameObject, "CoreLensFlareAlt");
        sphere.RingPS = Child<ParticleSystem>(sphere.gameObject, "Ring");
        sphere.RingAltPS = Child<ParticleSystem>(sphere.gameObject, "RingAlt");
        sphere.EnergySphereLight = Child<Light>(sphere.gameObject, "Light");
    }

    // PLGlobal's engineering references: the blast of a detonating reactor core, the sparks of a system under repair.
    public static void EngineeringGlobals(PLGlobal plGlobal)
    {
        plGlobal.EnergySphereExplosionPrefab = Empty("EnergySphereExplosion");
        plGlobal.SystemInstanceRepairPS = Empty("SystemInstanceRepairPS");
        bool building = Engine.BuildingAssets;
        Engine.BuildingAssets = true;
        plGlobal.SystemInstanceRepairPS.AddComponent<ParticleSystem>();
        Engine.BuildingAssets = building;
    }

    // The engineer's side of a ship: the reactor and aux settings the prefab starts with (the whole reactor output
    // allowed, a full coolant tank, reactor safety on, all eight aux systems on, each worth 1000 W to the reactor when
    // switched off), the main systems' consoles, the salvage panel, the reactor safety lever, core eject lever and warp
    // fuel boost lever (it spends the loaded fuel capsule on the programs' charge) in the interior, and on the ships that carry a
    // cloak (Stargazer, Carrier) the cloaking panel with its two switches.
    static void EngineeringParts(PLShipInfo ship)
    {
        ship.ReactorTotalPowerLimitPercent = 1f;
        ship.ReactorCoolantLevelPercent = 1f;
        ship.ReactorCoolingEnabled = true;
        ship.AuxConfig = byte.MaxValue;
        for (int i = 0; i < ship.AuxSystemPowerAmounts.Length; i++)
        {
            ship.AuxSystemPowerAmounts[i] = 1000f;
        }
        // The four main systems' consoles in the interior, which the repair tool mends (engineering in front of the
        // engineer's spawn point, the others along the wall): a model that darkens with damage, smoke and sparks, and
        // the point where a fire starts when the system burns.
        ship.RepairableSystemInstances = new PLSystemInstance[4];
        for (int i = 0; i < 4; i++)
        {
            PLSystemInstance instance = Child<PLSystemInstance>(ship.InteriorStatic, "SystemInstance" + i);
            instance.transform.localPosition = i == 0 ? new Vector3(8f, 1f, 2.5f) : new Vector3(-6f, 1f, 2f * i);
            instance.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Blank.Material("SystemConsole");
            instance.MySmokePS = Child<ParticleSystem>(instance.gameObject, "Smoke");
            instance.MySparksPS = Child<ParticleSystem>(instance.gameObject, "Sparks");
            instance.FireSpawnLoc = Child(instance.gameObject, "FireSpawnLoc").transform;
            instance.MySystem = ship.GetSystemFromID(i);
            instance.MySystem.MyInstance = instance;
            ship.RepairableSystemInstances[i] = instance;
        }
        // The salvage panel (extractor, the component to extract, next/prev, EXTRACT) by the engineer's station.
        ship.SalvageOpUIWorldRoot = Child(ship.InteriorStatic, "SalvagePanel").transform;
        ship.SalvageOpUIWorldRoot.localPosition = new Vector3(9f, 2f, 2f);
        // The reactor behind engineering (PLShipInfo.ReactorInstance): run past its heat limit it irradiates the crew near it.
        PLReactorInstance reactor = Child<PLReactorInstance>(ship.InteriorStatic, "Reactor");
        reactor.transform.localPosition = new Vector3(11f, 1f, 0f);
        reactor.MyShipInfo = ship;
        reactor.MyLight = Child<Light>(reactor.gameObject, "Light");
        PLReactorSafetyPanel safety = Child<PLReactorSafetyPanel>(ship.InteriorStatic, "ReactorSafetyPanel");
        safety.transform.localPosition = new Vector3(8f, 1f, -2f);
        safety.MyShipInfo = ship;
        safety.AnimationName = "ReactorSafetyLever";
        safety.MyAnimation = Lever(safety.gameObject, safety.AnimationName);
        safety.BoxCollider = safety.gameObject.AddComponent<BoxCollider>();
        safety.MyLight = Child<Light>(safety.gameObject, "Light");
        PLReactorCoreEjectStation eject = Child<PLReactorCoreEjectStation>(ship.InteriorStatic, "ReactorCoreEject");
        eject.transform.localPosition = new Vector3(8f, 1f, -4f);
        eject.MyShipInfo = ship;
        eject.AnimationName = "CoreEjectLever";
        eject.MyAnimation = Lever(eject.gameObject, eject.AnimationName);
        eject.BoxCollider = eject.gameObject.AddComponent<BoxCollider>();
        PLWarpFuelBoostLever boost = Child<PLWarpFuelBoostLever>(ship.InteriorStatic, "WarpFuelBoostLever");
        boost.transform.localPosition = new Vector3(8f, 1f, -6f);
        boost.MyShipInfo = ship;
        boost.AnimationName = "WarpFuelBoostLever";
        boost.MyAnimation = Lever(boost.gameObject, boost.AnimationName);
        boost.BoxCollider = boost.gameObject.AddComponent<BoxCollider>();
        boost.FuelIsLoadedLight = Child<Light>(boost.gameObject, "Light");
        boost.CapsuleMeshRenderer = Child<MeshRenderer>(boost.gameObject, "Capsule");
        if (ship is PLStarGazerInfo || ship is PLCarrierInfo)
        {
            PLCloakingSystemPanel cloak = Child<PLCloakingSystemPanel>(ship.InteriorStatic, "CloakingSystemPanel");
            cloak.transform.localPosition = new Vector3(8f, 1f, 2f);
            cloak.Switch1Animation = Lever(Child(cloak.gameObject, "Switch1"), "CloakSwitch1");
            cloak.Switch2Animation = Lever(Child(cloak.gameObject, "Switch2"), "CloakSwitch2");
            foreach (Animation lever in new[] { cloak.Switch1Animation, cloak.Switch2Animation })
            {
                // The switch's handle: what the look-at ray hits, glowing through its material's emission.
                GameObject handle = Child(lever.gameObject, "Handle");
                handle.AddComponent<BoxCollider>();
                handle.AddComponent<MeshRenderer>().sharedMaterial = Blank.Material("CloakSwitch");
            }
            cloak.GatePS = Child<ParticleSystem>(cloak.gameObject, "GatePS");
            cloak.CenterPS = Child<ParticleSystem>(cloak.gameObject, "CenterPS");
            // Above the panel, where the ship builds the cloak's status screen (priming, ready, active, needs power).
            ship.CloakingScreenUIWorldRoots = new[] { Child(cloak.gameObject, "CloakingScreen").transform };
            ship.CloakingScreenUIWorldRoots[0].localPosition = new Vector3(0f, 1.5f, 0f);
        }
    }

    // A lever's animation with its one clip.
    static Animation Lever(GameObject go, string clip)
    {
        Animation animation = go.AddComponent<Animation>();
        animation.clip = new AnimationClip { name = clip };
        return animation;
    }
}
