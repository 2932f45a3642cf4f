// Stand-in for Unity's UnityEngine.Canvas: render mode, camera and sorting order kept as state; draws nothing.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        WorldSpace = 2,
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
    }
}
