// Stand-in for the A* Pathfinding Project's Pathfinding.GraphNode: one walkable node with its position, area and penalty.
using UnityEngine;

namespace Pathfinding
{
    public class GraphNode
    {
        public Int3 position;

        internal GraphNode(Vector3 position, uint graphIndex, uint area)
        {
            this.position = new Int3(position);
            GraphIndex = graphIndex;
            Area = area;
        }

        // Index of the connected region the node belongs to.
        public uint Area { get; }

        public uint GraphIndex { get; }

        public uint Penalty { get; set; }
    }
}
