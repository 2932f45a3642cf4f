// Stand-in for the A* Pathfinding Project's Pathfinding.NNConstraint: which graphs and nodes a nearest-node query may return.
namespace Pathfinding
{
    public class NNConstraint
    {
        // Bit i admits the graph with index i.
        public int graphMask = -1;
        public bool constrainArea;
        public int area = -1;
        public bool constrainWalkability = true;
        public bool walkable = true;
        public bool constrainDistance = true;

        // A fresh constraint with the defaults on every read.
        public static NNConstraint Default => new NNConstraint();

        // Every node here is walkable.
        internal bool Suitable(GraphNode node)
        {
            if (constrainWalkability && !walkable) return false;
            return !constrainArea || area < 0 || node.Area == area;
        }
    }
}
