// Stand-in for Unity's UnityEngine.Graphics: the drawing calls src makes, accepted and ignored; draws nothing.
namespace UnityEngine
{
    public sealed class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture)
        {
        }

        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color)
        {
        }

        // Nothing is rendered, so the destination keeps whatever it held.
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }

        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer, Camera camera, int submeshIndex)
        {
        }
    }
}
