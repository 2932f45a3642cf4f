// Stand-in for Unity's UnityEngine.AnimationClip: a named clip with a length; animates nothing.
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }
}
