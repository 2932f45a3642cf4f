// Stand-in for Unity's UnityEngine.TextAsset: the text or bytes of a data file, as Resources.Load returns it.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("") { }

        public TextAsset(string text) => m_Bytes = Encoding.UTF8.GetBytes(text);

        internal TextAsset(byte[] bytes) => m_Bytes = bytes;

        public byte[] bytes => m_Bytes;

        // UTF-8 without its byte-order mark.
        public string text => Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');

        public override string ToString() => text;
    }
}
