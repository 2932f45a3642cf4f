// Stand-in for Unity's UnityEngine.Flare: a flare asset handle; draws nothing.
namespace UnityEngine
{
    public sealed class Flare : Object
    {
    }
}
