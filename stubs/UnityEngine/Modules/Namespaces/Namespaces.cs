// Stand-in for Unity's UnityEngine.AI, UnityEngine.Assertions and UnityEngine.VR namespaces, which src imports without using any of their types.
// A `using` needs the namespace to exist in a referenced assembly; an internal marker is enough for that.
namespace UnityEngine.AI
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Assertions
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.VR
{
    internal static class NamespaceMarker
    {
    }
}
