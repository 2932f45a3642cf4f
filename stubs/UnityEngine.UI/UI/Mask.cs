// Stand-in for Unity's UnityEngine.UI.Mask: clips its children to its Graphic; nothing is drawn.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Mask : MonoBehaviour
    {
    }
}
