// Stand-in for the A* Pathfinding Project's Pathfinding.NNInfo: the result of a nearest-node query.
using UnityEngine;

namespace Pathfinding
{
    public struct NNInfo
    {
        public GraphNode node;
        public Vector3 clampedPosition;

        public NNInfo(GraphNode node, Vector3 clampedPosition)
        {
            this.node = node;
            this.clampedPosition = clampedPosition;
        }
    }
}
