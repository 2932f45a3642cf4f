// Stand-in for OpenVR's Valve.VR.OpenVR constants used by the SteamVR stand-ins.
namespace Valve.VR
{
    public class OpenVR
    {
        public const uint k_unMaxTrackedDeviceCount = 64;
        public const uint k_unTrackedDeviceIndex_Hmd = 0;
        public const uint k_unTrackedDeviceIndexInvalid = 0xFFFFFFFF;
    }
}
