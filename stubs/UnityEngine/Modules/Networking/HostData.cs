// Stand-in for Unity's legacy UnityEngine.HostData: one entry of a master-server host list; none are ever received here.
namespace UnityEngine
{
    public sealed class HostData
    {
    }
}
