// Stand-in for the Wwise Unity integration's AkCallbackType: the kinds of event callback (the one the game names).
public enum AkCallbackType
{
    AK_EndOfEvent = 0x0001
}
