// Stand-in for Unity's UnityEngine.GUIStyle: style settings kept as state and text measured with approximate font metrics; draws nothing.
namespace UnityEngine
{
    // Serializable as in Unity, so that a script's GUIStyle field is never null (the runtime fills it in).
    [System.Serializable]
    public sealed class GUIStyle
    {
        // No font files are loaded: a glyph is taken as half the font size wide and a line as 1.2
        // times the font size high (13 is Unity's default size).
        private const int DefaultFontSize = 13;
        private const float AdvancePerSize = 0.5f;
        private const float LineHeightPerSize = 1.2f;

        [SerializeField] private GUIStyleState m_Normal = new GUIStyleState();
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize;
        [SerializeField] private FontStyle m_FontStyle;
        [SerializeField] private TextAnchor m_Alignment;
        [SerializeField] private bool m_WordWrap;

        public GUIStyleState normal { get { return m_Normal; } set { m_Normal = value; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
        public bool wordWrap { get { return m_WordWrap; } set { m_WordWrap = value; } }

        // Size of the text on one line per line break (no wrapping).
        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = SplitLines(content.text);
            float width = 0f;
            foreach (string line in lines)
            {
                width = Mathf.Max(width, line.Length * Advance());
            }
            return new Vector2(width, lines.Length * LineHeight());
        }

        // Height of the text laid out in the given width, wrapping at spaces when wordWrap is set.
        public float CalcHeight(GUIContent content, float width)
        {
            int lineCount = 0;
            foreach (string line in SplitLines(content.text))
            {
                lineCount += wordWrap ? WrappedLineCount(line, width) : 1;
            }
            return lineCount * LineHeight();
        }

        // Greedy wrapping at spaces; a word longer than a line is broken across lines.
        private int WrappedLineCount(string line, float width)
        {
            int maxChars = Mathf.Max(1, (int)(width / Advance()));
            int lines = 1;
            int used = 0;
            foreach (string word in line.Split(' '))
            {
                int length = word.Length;
                int needed = used == 0 ? length : used + 1 + length;
                if (needed <= maxChars)
                {
                    used = needed;
                    continue;
                }
                if (used > 0)
                {
                    lines++;
                }
                while (length > maxChars)
                {
                    lines++;
                    length -= maxChars;
                }
                used = length;
            }
            return lines;
        }

        private static string[] SplitLines(string text)
        {
            return (text ?? "").Split('\n');
        }

        private float Size()
        {
            return fontSize > 0 ? fontSize : DefaultFontSize;
        }

        private float Advance()
        {
            return Size() * AdvancePerSize;
        }

        private float LineHeight()
        {
            return Mathf.Ceil(Size() * LineHeightPerSize);
        }
    }
}
