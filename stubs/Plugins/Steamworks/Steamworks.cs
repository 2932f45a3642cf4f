// Stand-in for Steamworks.NET's Steamworks namespace, which src imports without using any of its names.
// A namespace exists for other assemblies only if it holds a type, hence the internal marker.
namespace Steamworks
{
    internal static class NamespaceMarker
    {
    }
}
