/// <summary>
/// Holds a voice chat server's region, IP address and restart tracking.
/// </summary>
public class VoiceChatServer
{
    public string regionName;

    public string IP;

    public int RestartCount;

    public bool NeedsRestart;
}
