// Stand-in for Unity's UnityEngine.AudioListener: a listener component handle; hears and plays nothing.
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
    }
}
