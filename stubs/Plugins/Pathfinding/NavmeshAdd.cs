// Stand-in for the A* Pathfinding Project's Pathfinding.NavmeshAdd: a shape added to navmesh tiles (no tiles are baked here).
using UnityEngine;

namespace Pathfinding
{
    public class NavmeshAdd : MonoBehaviour
    {
    }
}
