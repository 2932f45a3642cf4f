// Stand-in for Unity's UnityEngine.UI.Outline: an outline effect on a Graphic; nothing is drawn.
namespace UnityEngine.UI
{
    public class Outline : Shadow
    {
    }
}
