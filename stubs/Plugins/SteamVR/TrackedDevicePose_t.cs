// Stand-in for OpenVR's Valve.VR.TrackedDevicePose_t and HmdMatrix34_t: one device's pose as the runtime reports it.
namespace Valve.VR
{
    // Row-major 3x4 matrix in OpenVR's right-handed space (rows m0-m3, m4-m7, m8-m11).
    public struct HmdMatrix34_t
    {
        public float m0, m1, m2, m3;
        public float m4, m5, m6, m7;
        public float m8, m9, m10, m11;
    }

    public struct TrackedDevicePose_t
    {
        public HmdMatrix34_t mDeviceToAbsoluteTracking;
        public bool bPoseIsValid;
        public bool bDeviceIsConnected;
    }
}
