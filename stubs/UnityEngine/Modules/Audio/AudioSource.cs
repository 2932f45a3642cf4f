// Stand-in for Unity's UnityEngine.AudioSource: its volume kept as state; plays no sound.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
    }
}
