// Stand-in for Unity's UnityEngine.Font: a font asset handle; rasterises nothing.
namespace UnityEngine
{
    public sealed class Font : Object
    {
    }
}
