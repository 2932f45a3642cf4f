// Stand-in for Unity's UnityEngine.Sprite: its rect kept as state; renders nothing.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }

        // Nothing is drawn, so only the rectangle within the texture is kept.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect };
        }
    }
}
