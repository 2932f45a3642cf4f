// Stand-in for the Wwise Unity integration's AkCallbackManager: the callback type that PostEvent takes.
public static class AkCallbackManager
{
    public delegate void EventCallback(object in_cookie, AkCallbackType in_type, object in_info);
}
