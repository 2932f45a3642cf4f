// Stand-in for Unity's UnityEngine.EventSystems.StandaloneInputModule: the mouse/keyboard input module (no input is read headless).
namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : PointerInputModule
    {
    }
}
