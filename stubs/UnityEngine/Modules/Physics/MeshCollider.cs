// Stand-in for Unity's UnityEngine.MeshCollider: the collision mesh kept as state; no collisions are simulated.
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override Bounds LocalBounds()
        {
            return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds();
        }
    }
}
