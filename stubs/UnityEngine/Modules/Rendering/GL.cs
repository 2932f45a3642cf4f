// Stand-in for Unity's UnityEngine.GL: immediate-mode calls accepted and ignored; draws nothing.
namespace UnityEngine
{
    public sealed class GL
    {
        public const int QUADS = 7;

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
    }
}
