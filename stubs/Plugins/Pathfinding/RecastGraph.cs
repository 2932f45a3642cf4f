// Stand-in for the A* Pathfinding Project's Pathfinding.RecastGraph: a navmesh graph, here a walkable floor as no navmesh
// is baked: a level plane at the height its data gives (see AstarData), in one connected area; nothing blocks a line.
using UnityEngine;

namespace Pathfinding
{
    public class RecastGraph : NavGraph
    {
        // The one area of the floor.
        internal const uint OpenArea = 0;

        public Vector3 forcedBoundsCenter;

        // A point of the floor, in world space once the graph is relocated.
        internal Vector3 floorPoint;

        // The bounds' size comes from baked data, which is absent: the bounds are the centre alone.
        public Bounds forcedBounds => new Bounds(forcedBoundsCenter, Vector3.zero);

        // No baked nodes to visit.
        public override void GetNodes(GraphNodeDelegateCancelable del)
        {
        }

        // The nearest point is the floor's point straight above or below the query point, on a node of its own.
        public override NNInfo GetNearest(Vector3 position, NNConstraint constraint = null)
        {
            GraphNode node = PointOnNavmesh(position, constraint);
            return node == null ? default(NNInfo) : new NNInfo(node, OnFloor(position));
        }

        public GraphNode PointOnNavmesh(Vector3 position, NNConstraint constraint)
        {
            var node = new GraphNode(OnFloor(position), graphIndex, OpenArea);
            return constraint == null || constraint.Suitable(node) ? node : null;
        }

        private Vector3 OnFloor(Vector3 position)
        {
            return new Vector3(position.x, floorPoint.y, position.z);
        }

        // True when the line is blocked: nothing blocks it on the floor.
        public bool Linecast(Vector3 origin, Vector3 end)
        {
            return false;
        }

        public bool Linecast(Vector3 origin, Vector3 end, GraphNode hint, out GraphHitInfo hit)
        {
            hit = new GraphHitInfo();
            return false;
        }

        // Moves the graph from one placement to another: the floor goes with it (forcedBoundsCenter is moved by
        // the callers themselves).
        public void RelocateNodes(Matrix4x4 oldMatrix, Matrix4x4 newMatrix)
        {
            floorPoint = newMatrix.MultiplyPoint3x4(oldMatrix.inverse.MultiplyPoint3x4(floorPoint));
        }
    }
}
