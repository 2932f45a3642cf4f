// Stand-in for Unity's UnityEngine.RenderTexture: size, depth and created-state kept as state; nothing is rendered into it.
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
    }

    public class RenderTexture : Texture
    {
        private bool created;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        // The format only matters to a GPU.
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
            : this(width, height, depth)
        {
        }

        public int depth { get; set; }
        public bool useMipMap { get; set; }

        public bool Create()
        {
            created = true;
            return true;
        }

        public bool IsCreated() { return created; }

        public void Release() { created = false; }
    }
}
