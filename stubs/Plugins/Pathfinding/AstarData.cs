// Stand-in for the A* Pathfinding Project's Pathfinding.AstarData: the list of loaded graphs, indexed by graph index.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Pathfinding
{
    public class AstarData
    {
        // A removed graph leaves a null slot, so the other graphs keep their index (graph masks use it).
        public NavGraph[] graphs = new NavGraph[0];

        // The serialized graphs can't be read without the real library: each call adds one graph
        // standing for the data, with no baked nodes (see RecastGraph). It takes the first free slot.
        // The data here is plain text, the height of the graph's floor where it was baked.
        public void DeserializeGraphsAdditive(byte[] bytes)
        {
            float height = float.Parse(Encoding.UTF8.GetString(bytes), CultureInfo.InvariantCulture);
            int index = Array.IndexOf(graphs, null);
            if (index < 0)
            {
                index = graphs.Length;
                Array.Resize(ref graphs, index + 1);
            }
            graphs[index] = new RecastGraph { graphIndex = (uint)index, floorPoint = new Vector3(0f, height, 0f) };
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
