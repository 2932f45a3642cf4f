// Stand-in for the server-essentials namespace that src imports without using any of its names.
// A namespace exists for other assemblies only if it holds a type, hence the internal marker.
namespace PulsarServerEssentials
{
    internal static class NamespaceMarker
    {
    }
}
