// Stand-in for the A* Pathfinding Project's Pathfinding.AstarData: the list of loaded graphs, indexed by graph index.
using System;

namespace Pathfinding
{
    public class AstarData
    {
        // A removed graph leaves a null slot, so the other graphs keep their index (graph masks use it).
        public NavGraph[] graphs = new NavGraph[0];

        // The serialized graphs can't be read without the real library: each call adds one graph
        // standing for the data, with no baked nodes (see RecastGraph). It takes the first free slot.
        public void DeserializeGraphsAdditive(byte[] bytes)
        {
            int index = Array.IndexOf(graphs, null);
            if (index < 0)
            {
                index = graphs.Length;
                Array.Resize(ref graphs, index + 1);
            }
            graphs[index] = new RecastGraph { graphIndex = (uint)index };
        }

        public bool RemoveGraph(NavGraph graph)
        {
            int index = Array.IndexOf(graphs, graph);
            if (index < 0) return false;
            graphs[index] = null;
            return true;
        }
    }
}
