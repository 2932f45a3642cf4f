// Stand-in for the A* Pathfinding Project's Pathfinding.TileHandlerHelper: the component that feeds navmesh cuts to one tile handler.
using Pathfinding.Util;
using UnityEngine;

namespace Pathfinding
{
    public class TileHandlerHelper : MonoBehaviour
    {
        private TileHandler handler;

        public void UseSpecifiedHandler(TileHandler newHandler)
        {
            handler = newHandler;
        }
    }
}
