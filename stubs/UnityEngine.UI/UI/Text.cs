// Stand-in for Unity's UnityEngine.UI.Text: a Graphic's string and font settings kept as state, with an estimated text layout; nothing is drawn.
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        // Unity's defaults (its FontData, flattened here).
        [SerializeField] string m_Text = "";
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] bool m_RichText = true;
        [SerializeField] bool m_BestFit;
        [SerializeField] int m_MinSize = 10;
        [SerializeField] int m_MaxSize = 40;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;

        readonly TextGenerator m_TextCache = new TextGenerator();

        public string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public Font font { get => m_Font; set => m_Font = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public float lineSpacing { get => m_LineSpacing; set => m_LineSpacing = value; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
        public bool supportRichText { get => m_RichText; set => m_RichText = value; }
        public bool resizeTextForBestFit { get => m_BestFit; set => m_BestFit = value; }
        public int resizeTextMinSize { get => m_MinSize; set => m_MinSize = value; }
        public int resizeTextMaxSize { get => m_MaxSize; set => m_MaxSize = value; }
        public HorizontalWrapMode horizontalOverflow { get => m_HorizontalOverflow; set => m_HorizontalOverflow = value; }
        public VerticalWrapMode verticalOverflow { get => m_VerticalOverflow; set => m_VerticalOverflow = value; }

        // Without font data the text is measured with fixed proportions: a character is half the font size
        // wide and a line is 1.15 times the font size (times lineSpacing) high. Rich-text tags take no room.
        const float CharWidth = 0.5f;
        const float LineHeight = 1.15f;

        // The text laid out in the current rectangle: rectExtents is the part the lines take, from the top left.
        public TextGenerator cachedTextGenerator
        {
            get
            {
                Rect r = rectTransform != null ? rectTransform.rect : new Rect();
                int size = m_FontSize;
                if (m_BestFit)
                {
                    // Unity's best fit: the largest size in [min, max] whose text fits the rectangle.
                    size = m_MinSize;
                    for (int s = m_MaxSize; s > m_MinSize; s--)
                        if (Measure(s, r.width, out _) * s * LineHeight * m_LineSpacing <= r.height)
                        {
                            size = s;
                            break;
                        }
                }
                int lines = Measure(size, r.width, out float width);
                float lineHeight = size * LineHeight * m_LineSpacing;
                if (m_VerticalOverflow == VerticalWrapMode.Truncate && lineHeight > 0f)
                    lines = Mathf.Min(lines, Mathf.FloorToInt(r.height / lineHeight));
                float height = lines * lineHeight;
                m_TextCache.rectExtents = new Rect(r.xMin, r.yMax - height, width, height);
                return m_TextCache;
            }
        }

        // The height the text needs at the rectangle's width (wrapping if horizontalOverflow is Wrap).
        public virtual float preferredHeight
        {
            get
            {
                float width = rectTransform != null ? rectTransform.rect.width : 0f;
                return Measure(m_FontSize, width, out _) * m_FontSize * LineHeight * m_LineSpacing;
            }
        }

        // Number of lines at this font size and width, and the width of the widest line.
        int Measure(int size, float rectWidth, out float widest)
        {
            widest = 0f;
            string shown = m_RichText ? Regex.Replace(m_Text, "<[^<>]*>", "") : m_Text;
            if (shown.Length == 0 || size <= 0)
                return 0;
            float charWidth = size * CharWidth;
            bool wrap = m_HorizontalOverflow == HorizontalWrapMode.Wrap && rectWidth > 0f;
            int charsPerLine = wrap ? Mathf.Max(1, Mathf.FloorToInt(rectWidth / charWidth)) : int.MaxValue;
            int lines = 0;
            foreach (string paragraph in shown.Split('\n'))
            {
                lines += paragraph.Length == 0 ? 1 : (int)((paragraph.Length + (long)charsPerLine - 1) / charsPerLine);
                widest = Mathf.Max(widest, Mathf.Min(paragraph.Length, charsPerLine) * charWidth);
            }
            return lines;
        }
    }
}
