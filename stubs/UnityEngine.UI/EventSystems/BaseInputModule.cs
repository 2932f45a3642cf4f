// Stand-in for Unity's UnityEngine.EventSystems.BaseInputModule: base of the components that feed input to an EventSystem.
namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(EventSystem))]
    public abstract class BaseInputModule : MonoBehaviour
    {
        protected EventSystem eventSystem => GetComponent<EventSystem>();
    }
}
