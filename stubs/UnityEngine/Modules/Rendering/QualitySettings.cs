// Stand-in for Unity's UnityEngine.QualitySettings: the quality level and its settings kept as state; renders nothing.
namespace UnityEngine
{
    public enum AnisotropicFiltering
    {
        Disable = 0,
        Enable = 1,
        ForceEnable = 2,
    }

    public sealed class QualitySettings : Object
    {
        private static int s_Level;

        public static float shadowDistance { get; set; } = 150f;
        public static int vSyncCount { get; set; } = 1;
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
        public static int pixelLightCount { get; set; } = 4;
        public static int masterTextureLimit { get; set; }
        public static int shadowCascades { get; set; } = 4;

        public static int GetQualityLevel()
        {
            return s_Level;
        }

        // No per-level presets exist here, so only the level index changes.
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            s_Level = index;
        }
    }
}
