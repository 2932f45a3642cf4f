// Stand-in for the A* Pathfinding Project's namespaces that src imports without using any of their names.
// A namespace exists for other assemblies only if it holds a type, hence one internal marker each.
namespace Pathfinding.Serialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace Pathfinding.Voxels
{
    internal static class NamespaceMarker
    {
    }
}

namespace Pathfinding.RVO
{
    internal static class NamespaceMarker
    {
    }
}

namespace Pathfinding.Ionic.Zip
{
    internal static class NamespaceMarker
    {
    }
}
