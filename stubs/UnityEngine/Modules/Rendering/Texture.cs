// Stand-in for Unity's UnityEngine.Texture: a sized image handle with no pixels on a GPU; renders nothing.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}
