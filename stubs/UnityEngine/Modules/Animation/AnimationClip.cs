// Stand-in for Unity's UnityEngine.AnimationClip: a named clip with a length and its events; animates nothing.
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }
}
