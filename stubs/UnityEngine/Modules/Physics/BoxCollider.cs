// Stand-in for Unity's UnityEngine.BoxCollider: box centre and size kept as state; no collisions are simulated.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds LocalBounds()
        {
            return new Bounds(center, size);
        }
    }
}
