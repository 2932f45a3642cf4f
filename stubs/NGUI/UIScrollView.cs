// Stand-in for NGUI's UIScrollView: scrolls its panel; ResetPosition scrolls back to where the view started.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    UIPanel mPanel;
    Vector3 mStartPosition;
    Vector2 mStartClipOffset;

    // Scrolling moves the panel's transform and shifts its clip offset by the opposite amount.
    void Start()
    {
        mPanel = GetComponent<UIPanel>();
        mStartPosition = transform.localPosition;
        mStartClipOffset = mPanel.clipOffset;
    }

    public void ResetPosition()
    {
        transform.localPosition = mStartPosition;
        mPanel.clipOffset = mStartClipOffset;
    }
}
