// Stand-in for Unity's text layout enums (FontStyle, TextAnchor, wrap modes); nothing is laid out or drawn.
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Italic = 2,
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerRight = 8,
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1,
    }

    public enum VerticalWrapMode
    {
        Truncate = 0,
        Overflow = 1,
    }
}
