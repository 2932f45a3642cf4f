// Stand-in for OpenVR's Valve.VR enums that the game names (only the members it uses, with the runtime's values).
namespace Valve.VR
{
    public enum ETrackedControllerRole
    {
        LeftHand = 1,
        RightHand = 2
    }

    public enum ETrackedDeviceClass
    {
        Controller = 2
    }

    public enum ETrackingUniverseOrigin
    {
        TrackingUniverseSeated = 0,
        TrackingUniverseStanding = 1
    }
}
