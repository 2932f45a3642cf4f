// Stand-in for Unity's UnityEngine.SystemInfo: the one capability src asks about; the stand-in renderer takes image effects.
namespace UnityEngine
{
    public sealed class SystemInfo
    {
        public static bool supportsImageEffects => true;
    }
}
