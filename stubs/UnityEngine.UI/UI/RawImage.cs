// Stand-in for Unity's UnityEngine.UI.RawImage: a Graphic showing a texture; nothing is drawn.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture
        {
            get => m_Texture;
            set => m_Texture = value;
        }

        // Unity falls back to the material's texture and then to a white texture (absent here).
        public Texture mainTexture
        {
            get
            {
                if (m_Texture != null)
                    return m_Texture;
                return material != null ? material.mainTexture : null;
            }
        }
    }
}
