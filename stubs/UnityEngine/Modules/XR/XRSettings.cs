// Stand-in for Unity's UnityEngine.XR.XRSettings: headless there is no XR runtime, so no device ever loads and XR stays off; renders nothing.
namespace UnityEngine.XR
{
    public static class XRSettings
    {
        private static bool s_Enabled;

        // XR only counts as enabled with a device loaded, and none can load here.
        public static bool enabled
        {
            get { return s_Enabled && loadedDeviceName != ""; }
            set { s_Enabled = value; }
        }

        public static string loadedDeviceName { get; private set; } = "";

        public static float eyeTextureResolutionScale { get; set; } = 1f;

        // The request is accepted, but without an XR runtime no device loads.
        public static void LoadDeviceByName(string deviceName)
        {
        }
    }
}
