// Stand-in for the A* Pathfinding Project's Pathfinding.NavmeshCut: a shape cut out of navmesh tiles; the enabled ones are listed.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class NavmeshCut : MonoBehaviour
    {
        private static readonly List<NavmeshCut> all = new List<NavmeshCut>();

        private void OnEnable()
        {
            all.Add(this);
        }

        private void OnDisable()
        {
            all.Remove(this);
        }

        public static List<NavmeshCut> GetAll()
        {
            return all;
        }

        // Marks the cut for a tile update; there are no baked tiles to cut.
        public void ForceUpdate()
        {
        }
    }
}
