using UnityEngine;

// The repair depot of the colonial hub: beside the spot where the player ship starts, in range of its repair lasers,
// with the comms channel that answers hails (auto repair, fixed repair, install components).
public static partial class Scenes
{
    // Scene view IDs of the depot's networked parts.
    const int RepairDepotViewID = 971, RepairDepotCommsViewID = 972;

    static void BuildRepairDepot()
    {
        if (!(PLEncounterManager.Instance.GetCPEI() is PLColonialHubEncounter))
        {
            return;
        }
        GameObject depotObject = Root("RepairDepot");
        depotObject.transform.position = new Vector3(0f, 0f, -30f);
        PhotonView view = depotObject.AddComponent<PhotonView>();
        PLRepairDepot depot = depotObject.AddComponent<PLRepairDepot>();
        depot.MySensorObject = depotObject.AddComponent<PLSensorObject>();
        // Its hail offers to install components: ships at the depot may refit (the tab menu's ship page).
        depot.MySensorObject.AllowsComponentEditing = true;
        depot.AllRepairLasersTransforms = new Transform[0];
        depot.AllRepairLasers = new System.Collections.Generic.List<PLRepairLaser>();
        depot.RepairDepot_Entrances = new Transform[0];
        view.ObservedComponents.Add(depot);
        view.viewID = RepairDepotViewID;
        GameObject comms = Child(depotObject, "Comms");
        PhotonView commsView = comms.AddComponent<PhotonView>();
        PLHailTarget_CustomRepairDepot hail = comms.AddComponent<PLHailTarget_CustomRepairDepot>();
        hail.MyRepairDepot = depot;
        hail.SensorObject = depot.MySensorObject;
        commsView.ObservedComponents.Add(hail);
        commsView.viewID = RepairDepotCommsViewID;

        // The depot's screen where the crew can reach it: on a screen hub of its own tied to the hub station's interior
        // (BuildStation's teleport location, at (0, 500, 0)), the other side of its teleporter from the warp station's screen.
        PLScreenHubBase hub = Root("RepairDepotScreens").AddComponent<PLScreenHubBase>();
        hub.OptionalTLI = s_StationTLI;
        hub.transform.position = new Vector3(0f, 500f, 0f);
        HubScreen<PLRepairDepotScreen>(hub, 2f).MyDepot = depot;
    }
}
