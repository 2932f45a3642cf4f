// Stand-in for the Edelweiss decal system's ProjectorRotationUtility: the rotation of a projector shooting along a direction.
using UnityEngine;

namespace Edelweiss.DecalSystem
{
    public static class ProjectorRotationUtility
    {
        // A projector projects along its local -y axis (callers spin it about local y); the
        // result turns -y onto forward, with local z leaning towards upward.
        public static Quaternion ProjectorRotation(Vector3 forward, Vector3 upward)
        {
            return Quaternion.LookRotation(forward, upward) * Quaternion.Euler(-90f, 0f, 0f);
        }
    }
}
