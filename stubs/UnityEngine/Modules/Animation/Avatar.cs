// Stand-in for Unity's UnityEngine.Avatar: a rig asset handle; animates nothing.
namespace UnityEngine
{
    public class Avatar : Object
    {
    }
}
