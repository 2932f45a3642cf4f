// Stand-in for OpenVR's Valve.VR.CVRSystem: the runtime's system interface, reached through SteamVR.instance.hmd (never, as no headset is present).
namespace Valve.VR
{
    public class CVRSystem
    {
        private CVRSystem()
        {
        }

        // The device index holding the role, or k_unTrackedDeviceIndexInvalid when none does.
        public uint GetTrackedDeviceIndexForControllerRole(ETrackedControllerRole unDeviceType)
        {
            return OpenVR.k_unTrackedDeviceIndexInvalid;
        }
    }
}
