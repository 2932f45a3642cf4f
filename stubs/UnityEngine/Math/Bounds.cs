// Stand-in for Unity's UnityEngine.Bounds: axis-aligned box kept as center and extents.
using System.Globalization;

namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center
        {
            get => m_Center;
            set => m_Center = value;
        }

        public Vector3 size
        {
            get => m_Extents * 2f;
            set => m_Extents = value * 0.5f;
        }

        public Vector3 min => m_Center - m_Extents;
        public Vector3 max => m_Center + m_Extents;

        /// <summary>
        /// Unity makes SetMinMax and Encapsulate(Vector3) public and also offers extents, Expand
        /// and Intersects. In this stub the first two are private and the rest are left out.
        /// </summary>
        private void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extents = (max - min) * 0.5f;
            m_Center = min + m_Extents;
        }

        private void Encapsulate(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            SetMinMax(
                new Vector3(Mathf.Min(lo.x, point.x), Mathf.Min(lo.y, point.y), Mathf.Min(lo.z, point.z)),
                new Vector3(Mathf.Max(hi.x, point.x), Mathf.Max(hi.y, point.y), Mathf.Max(hi.z, point.z)));
        }

        // Grows to include the other box (a default Bounds is a point at the origin and stays included).
        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.center - bounds.m_Extents);
            Encapsulate(bounds.center + bounds.m_Extents);
        }

        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", m_Center, m_Extents);
    }
}
