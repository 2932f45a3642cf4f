// Stand-in for Unity's UnityEngine.RectTransform: a Transform laid out by anchors, pivot and size inside its parent's rectangle.
namespace UnityEngine
{
    /// <summary>
    /// Only anchors, pivot, size and anchored position are kept; Unity's offsetMin, offsetMax,
    /// GetLocalCorners and GetWorldCorners are absent here.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        Vector2 m_AnchoredPosition;

        internal RectTransform() { }

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }

        public Vector3 anchoredPosition3D
        {
            get => new Vector3(m_AnchoredPosition.x, m_AnchoredPosition.y, m_LocalPosition.z);
            set
            {
                m_AnchoredPosition = new Vector2(value.x, value.y);
                m_LocalPosition.z = value.z;
            }
        }

        Vector2 ParentSize => m_Parent is RectTransform p ? new Vector2(p.rect.width, p.rect.height) : Vector2.zero;

        Vector2 ParentMin => m_Parent is RectTransform p ? new Vector2(p.rect.xMin, p.rect.yMin) : Vector2.zero;

        // The rectangle in local space: its size follows the parent's size through the anchors, its origin is set by the pivot.
        public Rect rect
        {
            get
            {
                Vector2 ps = ParentSize;
                float w = ps.x * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x;
                float h = ps.y * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y;
                return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
            }
        }

        // The anchored position is the pivot's offset from the anchor reference point in the parent's rectangle.
        Vector2 AnchorReference
        {
            get
            {
                Vector2 ps = ParentSize, pm = ParentMin;
                float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
                float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
                return new Vector2(pm.x + ps.x * ax, pm.y + ps.y * ay);
            }
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 r = AnchorReference;
            return new Vector3(r.x + m_AnchoredPosition.x, r.y + m_AnchoredPosition.y, m_LocalPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            Vector2 r = AnchorReference;
            m_AnchoredPosition = new Vector2(value.x - r.x, value.y - r.y);
            m_LocalPosition.z = value.z;
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            m_SizeDelta = With(m_SizeDelta, i, size - Get(ParentSize, i) * (Get(m_AnchorMax, i) - Get(m_AnchorMin, i)));
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int i = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            m_AnchorMin = With(m_AnchorMin, i, anchor);
            m_AnchorMax = With(m_AnchorMax, i, anchor);
            m_SizeDelta = With(m_SizeDelta, i, size);
            float p = Get(m_Pivot, i);
            m_AnchoredPosition = With(m_AnchoredPosition, i, end ? -inset - size * (1f - p) : inset + size * p);
        }

        static float Get(Vector2 v, int i) => i == 0 ? v.x : v.y;
        static Vector2 With(Vector2 v, int i, float value) => i == 0 ? new Vector2(value, v.y) : new Vector2(v.x, value);

        internal void CopyLayoutFrom(RectTransform other)
        {
            m_AnchorMin = other.m_AnchorMin;
            m_AnchorMax = other.m_AnchorMax;
            m_Pivot = other.m_Pivot;
            m_SizeDelta = other.m_SizeDelta;
            m_AnchoredPosition = other.m_AnchoredPosition;
        }
    }
}
