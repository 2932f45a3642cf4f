// Stand-in for the A* Pathfinding Project's Pathfinding.RecastGraph: a navmesh graph, here an open plane as no navmesh is baked.
// Every point is on it, in one connected area, and nothing blocks a line.
using UnityEngine;

namespace Pathfinding
{
    public class RecastGraph : NavGraph
    {
        // The one area of the open plane.
        internal const uint OpenArea = 0;

        public Vector3 forcedBoundsCenter;

        // The bounds' size comes from baked data, which is absent: the bounds are the centre alone.
        public Bounds forcedBounds => new Bounds(forcedBoundsCenter, Vector3.zero);

        // No baked nodes to visit.
        public override void GetNodes(GraphNodeDelegateCancelable del)
        {
        }

        // The query point itself is the nearest point, on a node of its own.
        public override NNInfo GetNearest(Vector3 position, NNConstraint constraint = null)
        {
            GraphNode node = PointOnNavmesh(position, constraint);
            return node == null ? default(NNInfo) : new NNInfo(node, position);
        }

        public GraphNode PointOnNavmesh(Vector3 position, NNConstraint constraint)
        {
            var node = new GraphNode(position, graphIndex, OpenArea);
            return constraint == null || constraint.Suitable(node) ? node : null;
        }

        // True when the line is blocked: nothing blocks it on the open plane.
        public bool Linecast(Vector3 origin, Vector3 end)
        {
            return false;
        }

        public bool Linecast(Vector3 origin, Vector3 end, GraphNode hint, out GraphHitInfo hit)
        {
            hit = new GraphHitInfo();
            return false;
        }

        // Moves the baked nodes from one placement to another; there are none, so only
        // forcedBoundsCenter (which the callers move themselves) places the graph.
        public void RelocateNodes(Matrix4x4 oldMatrix, Matrix4x4 newMatrix)
        {
        }
    }
}
