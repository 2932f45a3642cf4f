// Stand-in for Unity's UnityEngine.RenderSettings: scene lighting settings kept as state; lights nothing.
namespace UnityEngine
{
    public sealed class RenderSettings : Object
    {
        public static Color ambientSkyColor { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);

        // In Unity ambientLight is another name for the sky colour of the ambient gradient.
        public static Color ambientLight
        {
            get { return ambientSkyColor; }
            set { ambientSkyColor = value; }
        }

        public static float ambientIntensity { get; set; } = 1f;
    }
}
