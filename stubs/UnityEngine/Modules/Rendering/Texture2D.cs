// Stand-in for Unity's UnityEngine.Texture2D: a sized image handle without pixel data; renders nothing.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        // No image data is loaded headless, so every pixel reads as opaque white.
        public Color GetPixel(int x, int y)
        {
            return new Color(1f, 1f, 1f, 1f);
        }
    }
}
