// Stand-in for NGUI's UIRect: base of widgets and panels; alpha multiplies down the UIRect hierarchy.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public Transform cachedTransform => transform;

    public abstract float alpha { get; set; }

    // Own alpha times the final alpha of the nearest UIRect above this one.
    public float finalAlpha
    {
        get
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIRect parentRect = t.GetComponent<UIRect>();
                if (parentRect != null) return parentRect.finalAlpha * alpha;
            }
            return alpha;
        }
    }
}
