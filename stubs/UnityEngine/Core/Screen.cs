// Stand-in for Unity's UnityEngine.Screen and Resolution: the display size as state (SetResolution changes it).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        static Resolution s_Current = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        static Resolution[] s_Resolutions =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 }
        };

        public static int width => s_Current.width;
        public static int height => s_Current.height;
        public static bool fullScreen { get; set; } = true;
        public static Resolution currentResolution => s_Current;

        // The modes the display offers; the host may replace them.
        public static Resolution[] resolutions
        {
            get => (Resolution[])s_Resolutions.Clone();
            internal set => s_Resolutions = value;
        }

        public static void SetResolution(int width, int height, bool fullscreen) => SetResolution(width, height, fullscreen, 0);

        // A refresh rate of 0 keeps the current one.
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            int rate = preferredRefreshRate > 0 ? preferredRefreshRate : s_Current.refreshRate;
            s_Current = new Resolution { width = width, height = height, refreshRate = rate };
            fullScreen = fullscreen;
        }
    }
}
