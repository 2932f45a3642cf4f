// Stand-in for Unity's UnityEngine.MeshFilter: holds the shared mesh and this object's own copy; renders nothing.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        private Mesh m_Mesh;
        // Whether m_Mesh is this filter's own copy. Not carried over by Instantiate: a clone shares
        // the mesh until it reads .mesh.
        [System.NonSerialized]
        private bool m_Instanced;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set
            {
                m_Mesh = value;
                m_Instanced = false;
            }
        }

        // As in Unity: the first read gives this filter its own copy of the shared mesh (or a new
        // empty mesh when none is assigned); later reads return that copy.
        public Mesh mesh
        {
            get
            {
                if (!m_Instanced || m_Mesh == null)
                {
                    m_Mesh = m_Mesh == null ? new Mesh() : new Mesh(m_Mesh);
                    m_Instanced = true;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                m_Instanced = true;
            }
        }
    }
}
