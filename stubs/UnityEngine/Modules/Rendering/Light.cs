// Stand-in for Unity's UnityEngine.Light: intensity, colour, range and shadow settings kept as state; lights nothing.
namespace UnityEngine
{
    public enum LightType
    {
        Spot = 0,
        Point = 2,
    }

    public enum LightShadows
    {
        None = 0,
        Soft = 2,
    }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public float range { get; set; } = 10f;
        public int cullingMask { get; set; } = -1;
        public LightShadows shadows { get; set; } = LightShadows.None;
        public float shadowBias { get; set; } = 0.05f;
        public Flare flare { get; set; }
    }
}
