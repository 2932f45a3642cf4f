// Stand-in for Unity's UnityEngine.Cubemap: a texture handle; renders nothing.
namespace UnityEngine
{
    public sealed class Cubemap : Texture
    {
    }
}
