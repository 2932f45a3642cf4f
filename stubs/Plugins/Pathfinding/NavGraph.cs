// Stand-in for the A* Pathfinding Project's Pathfinding.NavGraph: base of all graphs, with node enumeration.
using UnityEngine;

namespace Pathfinding
{
    // Return false to stop the enumeration.
    public delegate bool GraphNodeDelegateCancelable(GraphNode node);

    public abstract class NavGraph
    {
        public uint graphIndex;

        public abstract void GetNodes(GraphNodeDelegateCancelable del);

        public abstract NNInfo GetNearest(Vector3 position, NNConstraint constraint = null);

        public int CountNodes()
        {
            int count = 0;
            GetNodes(node =>
            {
                count++;
                return true;
            });
            return count;
        }
    }
}
