// Stand-in for the A* Pathfinding Project's Pathfinding.PathUtilities: reachability queries over graph nodes.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public static class PathUtilities
    {
        // Nodes connected to seed. With no baked nodes the seed is the only one known.
        public static List<GraphNode> GetReachableNodes(GraphNode seed, int tagMask = -1)
        {
            return new List<GraphNode> { seed };
        }

        // count points, each on a node picked at random; a node without a surface gives its position.
        public static List<Vector3> GetPointsOnNodes(List<GraphNode> nodes, int count, float clearanceRadius = 0f)
        {
            var points = new List<Vector3>(count);
            for (int i = 0; i < count; i++)
                points.Add((Vector3)nodes[Random.Range(0, nodes.Count)].position);
            return points;
        }
    }
}
