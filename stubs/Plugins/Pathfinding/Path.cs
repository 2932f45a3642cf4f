// Stand-in for the A* Pathfinding Project's Pathfinding.Path and OnPathDelegate: a computed path, handed to the requester's callback.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        // World positions to walk through, in order.
        public List<Vector3> vectorPath = new List<Vector3>();

        // The nodes the path crosses, in order.
        public List<GraphNode> path = new List<GraphNode>();

        // True when no path could be found; the lists are then empty.
        public bool error { get; internal set; }
    }
}
