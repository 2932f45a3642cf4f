// Stand-in for Unity's UnityEngine.GUIContent: the text of a GUI element; draws nothing.
namespace UnityEngine
{
    public class GUIContent
    {
        public GUIContent(string text)
        {
            this.text = text;
        }

        public string text { get; set; }
    }
}
