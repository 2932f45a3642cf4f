// Stand-in for Unity's UnityEngine.Collider: enabled/trigger state and shape bounds; no collisions are simulated.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // World-space box around the collider's shape.
        public Bounds bounds => WorldBounds(transform, LocalBounds());

        // Nothing is simulated, so a ray never hits a collider.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        // The shape's box in the collider's own space.
        internal virtual Bounds LocalBounds()
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }

        // Axis-aligned world box around the eight transformed corners of a local box.
        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            Vector3 lo = local.min, hi = local.max;
            Bounds world = new Bounds(t.TransformPoint(lo), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z);
                world.Encapsulate(new Bounds(t.TransformPoint(corner), Vector3.zero));
            }
            return world;
        }
    }
}
