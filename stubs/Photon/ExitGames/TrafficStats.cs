// Stand-in for ExitGames.Client.Photon's TrafficStats and TrafficStatsGameLevel: counters that stay zero, since nothing is sent.
namespace ExitGames.Client.Photon
{
    public class TrafficStats
    {
        public int ReliableCommandCount { get; internal set; }
    }

    public class TrafficStatsGameLevel
    {
        public int LongestOpResponseCallback { get; internal set; }
        public byte LongestOpResponseCallbackOpCode { get; internal set; }
        public int LongestDeltaBetweenDispatching { get; internal set; }
        public int LongestDeltaBetweenSending { get; internal set; }
    }
}
