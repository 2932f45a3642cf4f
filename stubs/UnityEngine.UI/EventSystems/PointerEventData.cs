// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData: the state of one pointer (mouse or touch).
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public int pointerId { get; set; }

        // The object the pointer is over.
        public GameObject pointerEnter { get; set; }
    }
}
