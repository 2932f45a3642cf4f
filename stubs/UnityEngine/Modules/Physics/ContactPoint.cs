// Stand-in for Unity's UnityEngine.ContactPoint: one contact of a collision; nothing collides here.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Collider thisCollider { get; set; }
        public Collider otherCollider { get; set; }
    }
}
