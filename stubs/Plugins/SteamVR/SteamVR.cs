// Stand-in for the SteamVR plug-in's SteamVR class: access to the OpenVR runtime, which never has an instance (no headset is present).
// So SteamVR is never active.
using Valve.VR;

public class SteamVR
{
    // Whether the game allows SteamVR to start; kept as set.
    public static bool enabled { get; set; }

    // True while an instance exists.
    public static bool active => instance != null;

    // Created on first use when a runtime and headset answer; none does.
    public static SteamVR instance => null;

    public CVRSystem hmd { get; }

    public string hmd_ModelNumber { get; }

    public string hmd_TrackingSystemName { get; }

    private SteamVR()
    {
    }
}
