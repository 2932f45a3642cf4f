// Stand-in for the Edelweiss decal system's DecalProjector and SkinnedDecalProjector: one decal's placement.
// Nothing is projected, so nothing of it is kept.
using UnityEngine;

namespace Edelweiss.DecalSystem
{
    public class DecalProjector
    {
        public DecalProjector(Vector3 position, Quaternion rotation, Vector3 scale, float cullingAngle, float meshOffset, int uv1RectangleIndex, int uv2RectangleIndex)
        {
        }
    }

    public class SkinnedDecalProjector : DecalProjector
    {
        public SkinnedDecalProjector(Vector3 position, Quaternion rotation, Vector3 scale, float cullingAngle, float meshOffset, int uv1RectangleIndex, int uv2RectangleIndex)
            : base(position, rotation, scale, cullingAngle, meshOffset, uv1RectangleIndex, uv2RectangleIndex)
        {
        }
    }
}
