// Stand-in for NGUI's UIPanel: groups widgets; keeps its depth, alpha and clip region as state.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;

    public int depth;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    // Centre (x, y) and size (z, w) of the clip area.
    public Vector4 baseClipRegion;
    public Vector2 clipOffset;

    public override float alpha
    {
        get => mAlpha;
        set => mAlpha = Mathf.Clamp01(value);
    }

    // A clipping panel is as large as its clip region; one that does not clip covers the screen.
    public float width => clipping != UIDrawCall.Clipping.None ? baseClipRegion.z : Screen.width;
    public float height => clipping != UIDrawCall.Clipping.None ? baseClipRegion.w : Screen.height;

    // Both rebuild the panel's draw calls in NGUI; nothing is drawn here.
    public void Refresh()
    {
    }

    public void RebuildAllDrawCalls()
    {
    }
}
