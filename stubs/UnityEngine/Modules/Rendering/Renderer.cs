// Stand-in for Unity's UnityEngine.Renderer: materials, visibility and shadow settings kept as state; draws nothing.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];
        // Materials that are this renderer's own copies (Unity copies a shared material on the first
        // .material(s) read), still its own after a sharedMaterials write takes them out and puts them
        // back. Not carried over by Instantiate: a clone shares them until it reads them.
        private readonly HashSet<Material> m_Own = new HashSet<Material>(ReferenceEqualityComparer.Instance);

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { SetSlots(value, false); }
        }

        // First slot, copied for this renderer on first read. A renderer with no material gets a
        // blank one, since headless objects come without their scene's materials.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                {
                    SetSlots(new Material[] { new Material((Shader)null) }, true);
                }
                return Instance(0);
            }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
                m_Own.Add(value);
            }
        }

        public Material[] materials
        {
            get
            {
                Material[] result = new Material[m_Materials.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = Instance(i);
                }
                return result;
            }
            set { SetSlots(value, true); }
        }

        // World-space box of the mesh this renderer draws (from a MeshFilter or a skinned mesh);
        // a point at the object's position when there is no mesh.
        public Bounds bounds
        {
            get
            {
                Mesh mesh = null;
                SkinnedMeshRenderer skinned = this as SkinnedMeshRenderer;
                if (skinned != null)
                {
                    mesh = skinned.sharedMesh;
                }
                else
                {
                    MeshFilter filter = GetComponent<MeshFilter>();
                    if (filter != null)
                    {
                        mesh = filter.sharedMesh;
                    }
                }
                if (mesh == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                return Collider.WorldBounds(transform, mesh.bounds);
            }
        }

        private void SetSlots(Material[] value, bool own)
        {
            m_Materials = (Material[])value.Clone();
            if (own)
            {
                foreach (Material m in m_Materials)
                {
                    if (m != null)
                    {
                        m_Own.Add(m);
                    }
                }
            }
        }

        private Material Instance(int i)
        {
            Material m = m_Materials[i];
            if (m != null && !m_Own.Contains(m))
            {
                Material copy = new Material(m);
                copy.name = m.name + " (Instance)";
                m_Materials[i] = copy;
                m_Own.Add(copy);
            }
            return m_Materials[i];
        }
    }
}
