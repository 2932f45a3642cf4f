// Stand-in for Unity's UnityEngine.Mesh: vertex data kept as state, bounds computed from the vertices; renders nothing.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Vector2[] m_UV = new Vector2[0];
        private Color[] m_Colors = new Color[0];
        private int[] m_Triangles = new int[0];

        public Mesh()
        {
        }

        // Copy made when a MeshFilter hands out its own instance of a shared mesh.
        internal Mesh(Mesh source)
        {
            name = source.name + " Instance";
            m_Vertices = (Vector3[])source.m_Vertices.Clone();
            m_UV = (Vector2[])source.m_UV.Clone();
            m_Colors = (Color[])source.m_Colors.Clone();
            m_Triangles = (int[])source.m_Triangles.Clone();
            bounds = source.bounds;
            subMeshCount = source.subMeshCount;
        }

        // As in Unity the getters hand out copies, and assigning vertices recalculates the bounds.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set
            {
                m_Vertices = (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        /// <summary>
        /// Any length of uv or colors array is kept here, while Unity rejects one whose length
        /// differs from the vertex count and logs an error.
        /// </summary>
        public Vector2[] uv
        {
            get { return (Vector2[])m_UV.Clone(); }
            set { m_UV = (Vector2[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])m_Colors.Clone(); }
            set { m_Colors = (Color[])value.Clone(); }
        }

        /// <summary>
        /// Indices are not checked against the vertex count here, while Unity refuses triangles
        /// that point past the last vertex and logs an error.
        /// </summary>
        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { m_Triangles = (int[])value.Clone(); }
        }

        public Bounds bounds { get; set; }

        public int subMeshCount { get; set; } = 1;

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_UV = new Vector2[0];
            m_Colors = new Color[0];
            m_Triangles = new int[0];
            bounds = default(Bounds);
        }

        private void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                bounds = default(Bounds);
                return;
            }
            Vector3 lo = m_Vertices[0], hi = m_Vertices[0];
            foreach (Vector3 v in m_Vertices)
            {
                lo = new Vector3(Mathf.Min(lo.x, v.x), Mathf.Min(lo.y, v.y), Mathf.Min(lo.z, v.z));
                hi = new Vector3(Mathf.Max(hi.x, v.x), Mathf.Max(hi.y, v.y), Mathf.Max(hi.z, v.z));
            }
            bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }
}
