// Stand-in for Unity's UnityEngine.Collision: what OnCollision* receives; nothing collides here, so none is ever made.
namespace UnityEngine
{
    public class Collision
    {
        public Collider collider { get; set; }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
        public Vector3 relativeVelocity { get; set; }
    }
}
