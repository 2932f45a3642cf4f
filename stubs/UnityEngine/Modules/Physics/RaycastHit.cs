// Stand-in for Unity's UnityEngine.RaycastHit: the result of a query; only a sphere cast that reports its hit fills it.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Vector2 textureCoord { get; set; }
        public Collider collider { get; set; }

        public Transform transform => collider != null ? collider.transform : null;
    }
}
