// Stand-in for Unity's UnityEngine.RuntimeAnimatorController: a controller asset handle; evaluates nothing.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
