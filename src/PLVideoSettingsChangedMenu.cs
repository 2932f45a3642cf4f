/*
 * Asks the player to confirm new video settings and reverts to the previous options if neither
 * button is pressed within 15 seconds. The menu cannot be closed directly. Keep closes only this
 * dialog, while Discard or the timeout restores the saved options, reapplies them and reopens the
 * video settings menu.
 */
using UnityEngine;

public class PLVideoSettingsChangedMenu : PLMenu
{
    float TimeLeft;
    PLOptionsData m_PrevOptionsData;

    public PLVideoSettingsChangedMenu(PLOptionsData inPrevOptionsData)
    {
        m_PrevOptionsData = inPrevOptionsData;
    }

    public override void Start(PLMainMenu inMainMenu)
    {
        base.Start(inMainMenu);

        borderWidth = 0.6f;
        borderHeight = 0.4f;
        TimeLeft = 15f;
        userCanClose = false;
    }

    public override void Update()
    {
        base.Update();

        TimeLeft -= Time.deltaTime;

        // Checked on every Update, so the countdown runs on frame time. The label shows it
        // rounded, so 14.6 appears as "15".
        if (TimeLeft <= 0)
        {
            DiscardChanges();
        }
    }

    public override void Draw(bool inputEnabled = true)
    {
        base.Draw(inputEnabled);

        GUI.Label(new Rect(BorderRect.x + BorderRect.width * 0.5f, BorderRect.y + 25, 200, 30), "Keep Current Video Settings?", PLGlobal.Instance.guiStyleSelectorLabel);
        GUI.Label(new Rect(BorderRect.x + BorderRect.width * 0.5f, BorderRect.y + 50, 200, 30), "Reverting back in " + TimeLeft.ToString("0") + " seconds", PLGlobal.Instance.guiStyleSelectorLabel);


        if (GUI.Button(new Rect(BorderRect.xMax - 100 - borderMargin, 
        BorderRect.yMax - 40 - borderMargin, 
        100, 
        40), 
        "Keep"))
        {
            MainMenu.CloseActiveMenu();
        }

        if (GUI.Button(new Rect(BorderRect.x + borderMargin, 
        BorderRect.yMax - 40 - borderMargin, 
        100, 
        40), 
        "Discard"))
        {
            DiscardChanges();
        }
    }

    void DiscardChanges()
    {
        PLXMLOptionsIO.Instance.CurrentOptions.CopyFrom(m_PrevOptionsData);
        PLXMLOptionsIO.Instance.ApplyCurrentVideoSettings();
        MainMenu.CloseActiveMenu();
        // Two closes remove this dialog and the video settings menu beneath it before a fresh one
        // is added.
        MainMenu.CloseActiveMenu();
        MainMenu.AddActiveMenu(new PLVideoSettingsMenu());
    }
}
