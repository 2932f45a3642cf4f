// Stand-in for Unity's UnityEngine.LensFlare: brightness kept as state; draws nothing.
namespace UnityEngine
{
    public sealed class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1f;
    }
}
