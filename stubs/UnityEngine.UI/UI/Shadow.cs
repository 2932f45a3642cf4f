// Stand-in for Unity's UnityEngine.UI.Shadow: a drop-shadow effect on a Graphic; nothing is drawn.
namespace UnityEngine.UI
{
    public class Shadow : MonoBehaviour
    {
    }
}
