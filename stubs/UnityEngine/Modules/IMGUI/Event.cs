// Stand-in for Unity's UnityEngine.Event: the GUI event being processed; the host sets Event.current before each OnGUI pass.
namespace UnityEngine
{
    public enum EventType
    {
        Repaint = 7,
        Layout = 8,
    }

    public sealed class Event
    {
        public static Event current { get; set; }

        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }
    }
}
