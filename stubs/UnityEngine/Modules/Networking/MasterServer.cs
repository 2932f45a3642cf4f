// Stand-in for Unity's legacy UnityEngine.MasterServer: host lists are never requested or received headless, so polling finds none; sends nothing.
namespace UnityEngine
{
    public sealed class MasterServer
    {
        public static HostData[] PollHostList()
        {
            return new HostData[0];
        }
    }
}
