// Stand-in for Unity's UnityEngine.UI.ScrollRect: a scroll view's position (0 = bottom, 1 = top) kept as state; nothing scrolls.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }
}
