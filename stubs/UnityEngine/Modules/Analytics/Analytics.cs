// Stand-in for Unity's UnityEngine.Analytics (Analytics, PerformanceReporting): the enabled switches kept as state; nothing is collected or sent.
namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static bool enabled { get; set; }
    }

    public static class PerformanceReporting
    {
        public static bool enabled { get; set; }
    }
}
