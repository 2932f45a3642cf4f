// Stand-in for Unity's UnityEngine.RaycastHit: the result of a query; no queries hit here, so only default values occur.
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
