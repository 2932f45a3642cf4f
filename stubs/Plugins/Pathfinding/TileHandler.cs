// Stand-in for the A* Pathfinding Project's Pathfinding.Util.TileHandler: applies navmesh cuts to a recast graph's tiles.
namespace Pathfinding.Util
{
    public class TileHandler
    {
        private readonly RecastGraph graph;

        public TileHandler(RecastGraph graph)
        {
            this.graph = graph;
        }

        // Reads the tile types from the graph's baked tiles; there are none.
        public void CreateTileTypesFromGraph()
        {
        }
    }
}
