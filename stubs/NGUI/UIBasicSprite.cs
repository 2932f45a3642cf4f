// Stand-in for NGUI's UIBasicSprite: sprite drawing options (type, flip, fill amount) kept as state.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    // Enum orders as in NGUI.
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
    }

    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both,
    }

    [SerializeField] float mFillAmount = 1f;

    public Type type = Type.Simple;
    public Flip flip = Flip.Nothing;

    public float fillAmount
    {
        get => mFillAmount;
        set => mFillAmount = Mathf.Clamp01(value);
    }
}
