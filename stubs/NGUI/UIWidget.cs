// Stand-in for NGUI's UIWidget: a rectangle of given size, depth, colour and pivot; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    // Same order as NGUI, so serialized values keep their meaning.
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    // NGUI keeps widgets at least 2 units wide and high.
    const int MinSize = 2;

    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;

    public Color color = Color.white;
    public int depth;
    public Pivot pivot = Pivot.Center;
    public Texture mainTexture;

    // The widget's alpha is its colour's alpha: setting color sets alpha too.
    public override float alpha
    {
        get => color.a;
        set => color.a = value;
    }

    public int width
    {
        get => mWidth;
        set => mWidth = Mathf.Max(value, MinSize);
    }

    public int height
    {
        get => CurrentHeight();
        set => mHeight = Mathf.Max(value, MinSize);
    }

    protected virtual int CurrentHeight() => mHeight;

    // Visible while enabled, active in the hierarchy and not faded out (panel clipping is not modelled).
    public bool isVisible => enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f;

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    // Asks NGUI to rebuild the geometry; nothing is drawn here, so there is nothing to rebuild.
    public void MarkAsChanged()
    {
    }
}
