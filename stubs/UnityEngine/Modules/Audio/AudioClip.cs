// Stand-in for Unity's UnityEngine.AudioClip: a sound asset handle; plays no sound.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }
}
