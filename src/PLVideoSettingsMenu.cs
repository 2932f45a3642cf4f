/*
 * Shows the video settings screen through PLUIVideoSettingsMenu and provides static helpers that
 * list usable screen resolutions and find the one matching the saved options.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLVideoSettingsMenu : PLMenu
{
    public override void Start(PLMainMenu inMainMenu)
    {
        base.Start(inMainMenu);

        PLUIVideoSettingsMenu.Instance.Enter();
    }

    public static Resolution[] GetResolutions()
    {
        List<Resolution> validResolutions = new List<Resolution>();
        Resolution[] resolutions = Screen.resolutions;

        foreach (Resolution res in resolutions)
        {
            // Resolutions below 800 by 600 in either dimension are dropped.
            if (res.width >= 800 && res.height >= 600)
            {
                validResolutions.Add(res);
            }
        }

        return validResolutions.ToArray();
    }

    /// <summary>
    /// Returns the index, into the filtered list rather than Screen.resolutions, of the entry
    /// matching ResX, ResY and RefreshRate, or -1 if none matches. If the screen lists 640x480,
    /// 800x600 and 1920x1080, a saved 1920x1080 gives 1.
    /// </summary>
    public static int GetActiveResolutionIndex()
    {
        int ValidResIndex = 0;
        Resolution[] resolutions = GetResolutions();

        foreach (Resolution res in resolutions)
        {
            if (res.height == PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ResY") && res.width == PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ResX") && res.refreshRate == PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("RefreshRate"))
            {
                return ValidResIndex;
            }
            else
            {
                ValidResIndex++;
            }
        }
        return -1;
    }

    public override void Draw(bool inputEnabled = true)
    {
        PLUIVideoSettingsMenu.Instance.Activate();
        PLUISettingsTopBar.Instance.Activate();
    }
}
