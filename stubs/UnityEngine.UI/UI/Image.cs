// Stand-in for Unity's UnityEngine.UI.Image: a Graphic showing a sprite, with its draw type and fill; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        // Unity's values.
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            /// <summary>
            /// Unity's Tiled (2) is missing from this stub.
            /// </summary>
            Filled = 3,
        }

        public enum FillMethod
        {
            /// <summary>
            /// Unity's Horizontal, Vertical, Radial90 and Radial180 (0 to 3) are missing here.
            /// </summary>
            Radial360 = 4,
        }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type = Type.Simple;
        [SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] float m_FillAmount = 1f;
        [SerializeField] int m_FillOrigin;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public Type type
        {
            get => m_Type;
            set => m_Type = value;
        }

        public FillMethod fillMethod
        {
            get => m_FillMethod;
            set => m_FillMethod = value;
        }

        public int fillOrigin
        {
            get => m_FillOrigin;
            set => m_FillOrigin = value;
        }

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }
}
