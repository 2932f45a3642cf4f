// Stand-in for the Wwise Unity integration's AkSoundEngine: the sound engine's calls, which succeed and play or change nothing.
// No sound engine runs.
using UnityEngine;

public static class AkSoundEngine
{
    // Playing ids start at 1; 0 is the engine's invalid id.
    private static uint lastPlayingID;

    // (major << 16) | minor of the sound engine; none is loaded, so 0.0.
    public static uint GetMajorMinorVersion()
    {
        return 0;
    }

    // Starts an event on a game object and returns its playing id. Nothing plays, so no callback follows.
    public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID)
    {
        return ++lastPlayingID;
    }

    public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID, uint in_uFlags, AkCallbackManager.EventCallback in_pfnCallback, object in_pCookie)
    {
        return ++lastPlayingID;
    }

    public static void StopAll()
    {
    }

    public static AKRESULT SetRTPCValue(string in_pszRtpcName, float in_value)
    {
        return AKRESULT.AK_Success;
    }

    public static AKRESULT SetRTPCValue(string in_pszRtpcName, float in_value, GameObject in_gameObjectID)
    {
        return AKRESULT.AK_Success;
    }

    public static AKRESULT SetSwitch(string in_pszSwitchGroup, string in_pszSwitchState, GameObject in_gameObjectID)
    {
        return AKRESULT.AK_Success;
    }

    public static AKRESULT SetState(string in_pszStateGroup, string in_pszState)
    {
        return AKRESULT.AK_Success;
    }

    // Places listener in_ulListenerIndex: orientation (front, top) then position.
    public static AKRESULT SetListenerPosition(float FrontX, float FrontY, float FrontZ, float TopX, float TopY, float TopZ, float PosX, float PosY, float PosZ, uint in_ulListenerIndex)
    {
        return AKRESULT.AK_Success;
    }

    // Bit i of the mask makes listener i hear the game object.
    public static AKRESULT SetActiveListeners(GameObject in_gameObjectID, uint in_uListenerMask)
    {
        return AKRESULT.AK_Success;
    }
}
