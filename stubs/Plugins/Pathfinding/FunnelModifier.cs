// Stand-in for the A* Pathfinding Project's Pathfinding.FunnelModifier: a path smoother; the straight paths here need none.
using UnityEngine;

namespace Pathfinding
{
    public class FunnelModifier : MonoBehaviour
    {
    }
}
