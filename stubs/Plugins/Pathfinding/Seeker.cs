// Stand-in for the A* Pathfinding Project's Pathfinding.Seeker: requests paths for its object and calls back with the result.
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour
    {
        private Path pending;
        private OnPathDelegate pendingCallback;

        // On the open plane (see RecastGraph) the path is the straight line from start to end, on
        // the first loaded graph the mask admits; with no such graph the path has an error. As with
        // the real searcher the callback comes later (in the next Update), never inside this call.
        // A new request replaces one still waiting.
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback, int graphMask = -1)
        {
            var p = new Path();
            NavGraph graph = FindGraph(graphMask);
            if (graph == null)
            {
                p.error = true;
            }
            else
            {
                p.vectorPath.Add(start);
                p.vectorPath.Add(end);
                p.path.Add(graph.GetNearest(start).node);
                p.path.Add(graph.GetNearest(end).node);
            }
            pending = p;
            pendingCallback = callback;
            return p;
        }

        private static NavGraph FindGraph(int graphMask)
        {
            if (AstarPath.active == null) return null;
            NavGraph[] graphs = AstarPath.active.graphs;
            for (int i = 0; i < graphs.Length; i++)
                if (graphs[i] != null && (graphMask & (1 << i)) != 0) return graphs[i];
            return null;
        }

        private void Update()
        {
            if (pending == null) return;
            Path p = pending;
            OnPathDelegate callback = pendingCallback;
            pending = null;
            pendingCallback = null;
            callback?.Invoke(p);
        }
    }
}
