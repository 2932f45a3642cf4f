// Stand-in for Unity's UnityEngine.RuntimeAnimatorController: a controller asset handle with its clips (the host sets them); evaluates nothing.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }
}
