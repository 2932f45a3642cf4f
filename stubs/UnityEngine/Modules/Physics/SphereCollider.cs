// Stand-in for Unity's UnityEngine.SphereCollider: sphere centre and radius kept as state; no collisions are simulated.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Bounds LocalBounds()
        {
            return new Bounds(center, Vector3.one * (radius * 2f));
        }
    }
}
