// Stand-in for the A* Pathfinding Project's Pathfinding.GraphHitInfo: what a graph linecast hit (nothing is ever hit here).
namespace Pathfinding
{
    public struct GraphHitInfo
    {
    }
}
