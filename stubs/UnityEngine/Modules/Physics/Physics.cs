// Stand-in for Unity's UnityEngine.Physics: the queries src makes; no colliders are simulated. A sphere cast that reports
// its hit sweeps the sphere past the enabled colliders' world boxes (those it starts in are skipped, as in Unity); every
// other query finds nothing.
namespace UnityEngine
{
    public sealed class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static bool SphereCast(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return false;
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            float nearest = maxDistance;
            foreach (Object o in StandIn.Runtime.FindObjects(typeof(Collider)))
            {
                Collider collider = (Collider)o;
                Bounds box = collider.bounds;
                // Growing the box by the diameter on every axis treats the swept sphere as a box,
                // so near edges and corners this can report hits that Unity's rounded sweep would
                // meet later or miss.
                box.size += Vector3.one * (radius * 2f);
                float enter;
                if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0 && !box.Contains(ray.origin)
                    && Enters(box, ray, out enter) && enter <= nearest)
                {
                    nearest = enter;
                    // Unlike Unity, whose hit point lies on the collider's surface and whose
                    // normal is the surface normal, the point here is the sphere's centre where it
                    // meets the grown box, and the normal just faces back along the ray.
                    hitInfo = new RaycastHit { collider = collider, point = ray.origin + ray.direction * enter, normal = -ray.direction };
                }
            }
            return hitInfo.collider != null;
        }

        // Where the ray enters the box (slab test), if it does ahead of its origin.
        static bool Enters(Bounds box, Ray ray, out float enter)
        {
            enter = 0f;
            float exit = float.PositiveInfinity;
            Vector3 lo = box.min, hi = box.max;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ray.direction[i]) < 1e-6f)
                {
                    if (ray.origin[i] < lo[i] || ray.origin[i] > hi[i]) return false;
                    continue;
                }
                float a = (lo[i] - ray.origin[i]) / ray.direction[i], b = (hi[i] - ray.origin[i]) / ray.direction[i];
                enter = Mathf.Max(enter, Mathf.Min(a, b));
                exit = Mathf.Min(exit, Mathf.Max(a, b));
            }
            return enter <= exit;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            return false;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            return new Collider[0];
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            return false;
        }

        // Nothing collides, so there is nothing to ignore.
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
        }
    }
}
