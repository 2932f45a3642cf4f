// Stand-in for Unity's UnityEngine.GUIStyleState: the text colour of one style state; draws nothing.
namespace UnityEngine
{
    [System.Serializable]
    public sealed class GUIStyleState
    {
        [SerializeField] private Color m_TextColor = new Color(0f, 0f, 0f, 1f);

        public Color textColor { get { return m_TextColor; } set { m_TextColor = value; } }
    }
}
