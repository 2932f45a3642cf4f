// Stand-in for Unity's UnityEngine.UI.Graphic: base of the UI components that would draw (colour, material, raycast target); nothing is drawn.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        // Serialized fields (Unity's names) are what Instantiate copies.
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        public virtual bool raycastTarget
        {
            get => m_RaycastTarget;
            set => m_RaycastTarget = value;
        }

        // Unity falls back to a default UI material (absent here).
        public virtual Material material
        {
            get => m_Material;
            set => m_Material = value;
        }

        public RectTransform rectTransform => transform as RectTransform;
    }
}
