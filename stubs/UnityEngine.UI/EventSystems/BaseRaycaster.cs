// Stand-in for Unity's UnityEngine.EventSystems.BaseRaycaster: base of the components that find what a pointer is over.
namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : MonoBehaviour
    {
    }
}
