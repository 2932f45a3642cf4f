/// <summary>
/// Shows the VR settings screen by entering PLUIVRSettings once and activating it with the settings
/// top bar on each draw.
/// </summary>
public class PLVRSettings : PLMenu
{
    public override void Start(PLMainMenu inMainMenu)
    {
        base.Start(inMainMenu);

        PLUIVRSettings.Instance.Enter();
    }

    public override void Draw(bool inputEnabled = true)
    {
        PLUIVRSettings.Instance.Activate();
        PLUISettingsTopBar.Instance.Activate();
    }
}
