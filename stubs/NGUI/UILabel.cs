// Stand-in for NGUI's UILabel: a text widget whose text and font settings are kept as state; nothing is drawn.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
    // Order as in NGUI.
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    // NGUI's inline colour tags ([rrggbb] ... [-]) take no room on screen.
    static readonly Regex ColourTag = new Regex(@"\[([0-9a-fA-F]{6}|-)\]");

    public string text = "";
    public Font trueTypeFont;
    public int fontSize = 16;
    public int spacingX;
    public int spacingY;
    public Overflow overflowMethod = Overflow.ShrinkContent;
    // 0 means no limit.
    public int maxLineCount;

    public bool multiLine
    {
        get => maxLineCount != 1;
        set => maxLineCount = value ? 0 : 1;
    }

    // With ResizeHeight the label grows to fit its text. Without real glyphs the height is
    // estimated: every character is taken as half the font size wide, lines wrap at the width.
    protected override int CurrentHeight()
    {
        if (overflowMethod != Overflow.ResizeHeight) return base.CurrentHeight();
        float advance = fontSize * 0.5f + spacingX;
        int lines = 0;
        foreach (string paragraph in ColourTag.Replace(text, "").Split('\n'))
        {
            lines += Mathf.Max(1, Mathf.CeilToInt(paragraph.Length * advance / width));
        }
        if (maxLineCount > 0) lines = Mathf.Min(lines, maxLineCount);
        return Mathf.Max(2, lines * fontSize + (lines - 1) * spacingY);
    }
}
