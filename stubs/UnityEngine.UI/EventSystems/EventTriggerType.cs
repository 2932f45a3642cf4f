// Stand-in for Unity's UnityEngine.EventSystems.EventTriggerType: which event an EventTrigger entry answers (Unity's values).
namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerClick = 4,
        BeginDrag = 13,
    }
}
