/*
 * Scene-persistent singleton that drives Wwise audio. Start probes the sound engine once, and the
 * static wrappers skip their calls when that probe failed or the network manager is shutting down.
 * Update pushes the volume options and player-state RTPCs every frame. PlayMusic and
 * StopCurrentMusic keep the current music event name and post the matching play_ and stop_ events.
 * An end-of-event callback clears the name when a track finishes.
 */
using UnityEngine;
public class PLMusic : MonoBehaviour
{
    public PLMusic()
    {
    }   

    public string CurrentPlayingMusicEventString
    {
        get
        {
            return this.m_CurrentPlayingMusicEventString;
        }
        set
        {
            this.m_CurrentPlayingMusicEventString = value;
        }
    }

    private void Awake()
    {
        // Survives scene loads. Update also reassigns Instance every frame.
        GameObject.DontDestroyOnLoad(this);
        PLMusic.Instance = this;
    }

    private void Start()
    {
        try
        {
            // Any exception from this call marks the library as unavailable for every wrapper.
            uint majorMinorVersion = AkSoundEngine.GetMajorMinorVersion();
            PLMusic.WwiseLibCallSuccessful = true;
        }
        catch
        {
            PLMusic.WwiseLibCallSuccessful = false;
        }
    }

    private void OnMusicCallback(object in_cookie, AkCallbackType in_type, object in_info)
    {
        // An end-of-event within 10 s of the last PlayMusic is ignored, such as the one from the
        // track stopped inside PlayMusic, so it cannot clear the new track's name.
        if (Time.time - this.LastPlayMusicTime <= 10f)
        {
            return;
        }
        if (in_type == AkCallbackType.AK_EndOfEvent)
        {
            this.m_CurrentPlayingMusicEventString = string.Empty;
        }
    }

    public static void PostEvent(string inEvent, GameObject gameObj)
    {
        if (PLMusic.WwiseLibCallSuccessful && !PLNetworkManager.Instance.IsShuttingDown)
        {
            AkSoundEngine.PostEvent(inEvent, gameObj);
        }
    }

    public static void PostEventArray(string inEvent, GameObject[] gameObj)
    {
        // A null array is skipped. Null elements are passed through to PostEvent as they are.
        if (!PLMusic.WwiseLibCallSuccessful || PLNetworkManager.Instance.IsShuttingDown || gameObj == null)
        {
            return;
        }
        for (int i = 0; i < gameObj.Length; i++)
        {
            AkSoundEngine.PostEvent(inEvent, gameObj[i]);
        }
    }

    public static void SetRTPCValue(string inName, float value)
    {
        if (PLMusic.WwiseLibCallSuccessful && !PLNetworkManager.Instance.IsShuttingDown)
        {
            AkSoundEngine.SetRTPCValue(inName, value);
        }
    }

    public static void SetObjectRTPCValue(string inName, float value, GameObject gameObj)
    {
        if (PLMusic.WwiseLibCallSuccessful && !PLNetworkManager.Instance.IsShuttingDown)
        {
            AkSoundEngine.SetRTPCValue(inName, value, gameObj);
        }
    }

    public static void SetSwitch(string inName, string inValue, GameObject gameObj)
    {
        if (PLMusic.WwiseLibCallSuccessful && !PLNetworkManager.Instance.IsShuttingDown)
        {
            AkSoundEngine.SetSwitch(inName, inValue, gameObj);
        }
    }

    public static void SetState(string inName, string inValue)
    {
        if (PLMusic.WwiseLibCallSuccessful && !PLNetworkManager.Instance.IsShuttingDown)
        {
            AkSoundEngine.SetState(inName, inValue);
        }
    }

    public static bool IsWWiseLibCallSuccessful()
    {
        return PLMusic.WwiseLibCallSuccessful;
    }

    private void Update()
    {
        PLMusic.Instance = this;
        if (PLMusic.WwiseLibCallSuccessful && !PLNetworkManager.Instance.IsShuttingDown)
        {
            // The options are clamped to 0..1 and scaled to 0..100, so a setting of 0.8 sends 80.
            PLMusic.SetRTPCValue("sx_volume", Mathf.Clamp01(PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VolumeSoundEffects")) * 100f);
            PLMusic.SetRTPCValue("mx_volume", Mathf.Clamp01(PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VolumeMusic")) * 100f);
            if (PLNetworkManager.Instance.ViewedPawn != null)
            {
                if (PLNetworkManager.Instance.ViewedPawn.IsSprinting)
                {
                    PLMusic.SetRTPCValue("movement_speed", 1f);
                }
                else
                {
                    PLMusic.SetRTPCValue("movement_speed", 0f);
                }
                if (PLNetworkManager.Instance.ViewedPawn.GetExosuitIsActive())
                {
                    PLMusic.SetRTPCValue("exosuit", 1f);
                }
                else
                {
                    PLMusic.SetRTPCValue("exosuit", 0f);
                }
            }
            else
            {
                PLMusic.SetRTPCValue("movement_speed", 0f);
                PLMusic.SetRTPCValue("exosuit", 0f);
            }
            if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip != null)
            {
                // Sent unclamped, straight from the current ship's stats. When there is no local
                // pawn or ship, the last value stays as it was.
                PLMusic.SetRTPCValue("reactor_state", PLNetworkManager.Instance.MyLocalPawn.CurrentShip.MyStats.ReactorTempCurrent);
            }
        }
    }

    public void PlayMusic(string inMusicString, bool isCombatTrack, bool isPlanetTrack)
    {
        // When the name is the same as the current one, nothing is posted and only the combat and
        // planet flags change.
        if (this.m_CurrentPlayingMusicEventString != inMusicString)
        {
            this.LastPlayMusicTime = Time.time;
            this.StopCurrentMusic();
            this.m_CurrentPlayingMusicEventString = inMusicString;
            if (PLMusic.WwiseLibCallSuccessful)
            {
                // This checks only the probe flag, not shutdown. The flag 1u matches
                // AK_EndOfEvent, so OnMusicCallback is notified when the event ends.
                AkSoundEngine.PostEvent("play_" + this.m_CurrentPlayingMusicEventString, base.gameObject, 1u, new AkCallbackManager.EventCallback(this.OnMusicCallback), null);
            }
        }
        this.m_CombatMusicPlaying = isCombatTrack;
        this.m_PlanetMusicPlaying = isPlanetTrack;
    }

    public void StopCurrentMusic()
    {
        // With no current track this does nothing. Otherwise it clears the combat flag but leaves
        // the planet flag set.
        if (this.m_CurrentPlayingMusicEventString != string.Empty)
        {
            if (PLMusic.WwiseLibCallSuccessful)
            {
                AkSoundEngine.PostEvent("stop_" + this.m_CurrentPlayingMusicEventString, base.gameObject);
            }
            this.m_CurrentPlayingMusicEventString = string.Empty;
            this.m_CombatMusicPlaying = false;
        }
    }

    public bool CombatMusicPlaying
    {
        get
        {
            return this.m_CombatMusicPlaying;
        }
        set
        {
            this.m_CombatMusicPlaying = value;
        }
    }

    public bool PlanetMusicPlaying
    {
        get
        {
            return this.m_PlanetMusicPlaying;
        }
        set
        {
            this.m_PlanetMusicPlaying = value;
        }
    }
    public static PLMusic Instance = null;
    private bool m_CombatMusicPlaying;
    private bool m_PlanetMusicPlaying;
    private string m_CurrentPlayingMusicEventString = string.Empty;
    private float LastPlayMusicTime;
    private static bool WwiseLibCallSuccessful;
}
