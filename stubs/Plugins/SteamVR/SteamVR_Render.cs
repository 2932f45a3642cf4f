// Stand-in for the SteamVR plug-in's SteamVR_Render: the component rendering to the headset; its tracking space is kept as set.
// There is none unless one is placed in the scene.
using UnityEngine;
using Valve.VR;

public class SteamVR_Render : MonoBehaviour
{
    public static SteamVR_Render instance { get; private set; }

    public ETrackingUniverseOrigin trackingSpace { get; set; } = ETrackingUniverseOrigin.TrackingUniverseStanding;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this) instance = null;
    }
}
