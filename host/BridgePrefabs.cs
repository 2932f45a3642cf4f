using UnityEngine;

// The bridge parts of the player ship prefabs: the flight control on the exterior, the helm (the piloting system and
// its activation point by the pilot's station) and the piloting HUD the helm and the captain's chair switch on.
public static partial class Prefabs
{
    static void BuildBridgePrefabs()
    {
        foreach (string name in PlayerShipNames)
        {
            PLShipInfo ship = Resources.Load<GameObject>("NetworkPrefabs/" + name).GetComponent<PLShipInfo>();
            PLShipControl control = ship.Exterior.AddComponent<PLShipControl>();
            control.ShipInfo = ship;
            ship.MyShipControl = control;

            // The helm: not one of the four main systems (no system ID), activated within 2.2 units of its point,
            // which stands in front of the pilot's spawn point (class 1 at x = 2), out of reach of the stations
            // beside it.
            PLPilotingSystem helm = Child<PLPilotingSystem>(ship.gameObject, "PLPilotingSystem");
            helm.MyShipInfo = ship;
            helm.SystemID = -1;
            helm.MaxHealth = 100f;
            helm.ActivationPoint = Child(ship.InteriorStatic, "Helm").transform;
            helm.ActivationPoint.localPosition = new Vector3(2f, 0f, 2.5f);
            ship.PilotingSystem = helm;

            ship.PilotingHUD = Child<PLPilotingHUD>(ship.gameObject, "PilotingHUD");
            ship.PilotingHUD.MyShipInfo = ship;
            ship.PilotingHUD.enabled = false;
        }
    }
}
