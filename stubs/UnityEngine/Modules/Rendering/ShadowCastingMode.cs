// Stand-in for Unity's UnityEngine.Rendering.ShadowCastingMode: the enum only; nothing renders or casts shadows.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        ShadowsOnly = 3,
    }
}
