// Stand-in for the A* Pathfinding Project's Pathfinding.Int3: an integer position in thousandths of a world unit.
using UnityEngine;

namespace Pathfinding
{
    public struct Int3
    {
        public const int Precision = 1000;
        private const float PrecisionFactor = 0.001f;

        public int x;
        public int y;
        public int z;

        internal Int3(Vector3 position)
        {
            x = Mathf.RoundToInt(position.x * Precision);
            y = Mathf.RoundToInt(position.y * Precision);
            z = Mathf.RoundToInt(position.z * Precision);
        }

        public static explicit operator Vector3(Int3 ob)
        {
            return new Vector3(ob.x * PrecisionFactor, ob.y * PrecisionFactor, ob.z * PrecisionFactor);
        }
    }
}
