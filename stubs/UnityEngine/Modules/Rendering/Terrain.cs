// Stand-in for Unity's UnityEngine.Terrain: a terrain component handle; renders nothing.
namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
    }
}
