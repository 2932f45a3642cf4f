/*
 * Opens the audio settings screen as a menu: Start enters the PLUIAudioSettingsMenu interface
 * once, and each Draw activates it together with the shared settings top bar. Update and
 * OnCaptureDeviceSelectorUpdated do nothing.
 */
using UnityEngine;

public class PLAudioSettingsMenu : PLMenu
{
    private PLSlider MusicVolumeSlider;
    private PLSlider SoundEffectsVolumeSlider;
    private PLSlider VoiceVolumeSlider;
    private PLSlider VADSlider;
    private PLLeftRightSelector CaptureDeviceSelector;
    private float LastCaptureDeviceSelectorUpdateTime;

    void OnCaptureDeviceSelectorUpdated()
    {
    }

    public override void Start(PLMainMenu inMainMenu)
    {
        base.Start(inMainMenu);
        PLUIAudioSettingsMenu.Instance.Enter();
    }

    public override void Update()
    {
    }

    /// <summary>
    /// Draws nothing itself and repeats the activation on every draw.
    /// </summary>
    public override void Draw(bool inputEnabled = true)
    {
        PLUIAudioSettingsMenu.Instance.Activate();
        PLUISettingsTopBar.Instance.Activate();
    }

    private static Texture2D TS_Logo;

    bool PushToTalkEnabled;
    bool MicrophoneEnabled;
    bool VoiceChatEnabled;

}
