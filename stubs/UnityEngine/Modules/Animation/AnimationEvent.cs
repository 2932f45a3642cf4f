// Stand-in for Unity's UnityEngine.AnimationEvent: the method a clip calls on its animator's object.
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
    }
}
