// Stand-in for Unity's UnityEngine.UI.CanvasScaler: a canvas's scaling settings kept as state.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : MonoBehaviour
    {
        [SerializeField] float m_DynamicPixelsPerUnit = 1f;

        public float dynamicPixelsPerUnit
        {
            get => m_DynamicPixelsPerUnit;
            set => m_DynamicPixelsPerUnit = value;
        }
    }
}
