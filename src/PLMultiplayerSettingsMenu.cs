/*
 * Lets the player edit the online player name and open region selection. Draw shows nothing while
 * input is disabled. Otherwise it writes the text field's value to the PlayerName option on every
 * draw, and either Back or Accept with a non-empty name closes the menu.
 */
using UnityEngine;

public class PLMultiplayerSettingsMenu : PLMenu
{
    public override void Start(PLMainMenu inMainMenu)
    {
        base.Start(inMainMenu);

        MenuTitle = "Multiplayer Settings";
    }

    public override void Draw(bool inputEnabled = true)
    {
        if (!inputEnabled)
        {
            return;
        }

        base.Draw(inputEnabled);

        if (GUI.Button(new Rect(BorderRect.x + borderMargin,
          BorderRect.yMax - 32f - borderMargin,
          80,
          32),
          "Back",
          PLGlobal.Instance.guiStyleMenuButton))
        {
            this.MainMenu.CloseActiveMenu();
        }

        string playerNamePref = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("PlayerName");
        // Start Player Name:
        if (Event.current.keyCode == KeyCode.Return || 
            GUI.Button(new Rect(BorderRect.x + BorderRect.width * 0.5f + 150f - 80, 
        BorderRect.y + 100 + 50, 
        80, 
        20), 
        "Accept", 
        PLGlobal.Instance.guiStyleMenuButton))
        {
            if (playerNamePref != string.Empty)
            {
                this.MainMenu.CloseActiveMenu();
                return;
            }
        }

        GUI.Label(new Rect(BorderRect.x + borderMargin,
        BorderRect.y + borderMargin + 50,
        300,
        20),
        "Online player name: ",
        PLGlobal.Instance.guiStyleMenuSmallLabel);

        // Input is limited to 20 characters.
        playerNamePref = GUI.TextField(new Rect(BorderRect.x + BorderRect.width * 0.5f - 150, 
        BorderRect.y + 50 + 50, 
        300, 
        32), 
        playerNamePref, 
        20,
        PLGlobal.Instance.guiStyleMenuTextField);

        PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("PlayerName", playerNamePref);

        if (GUI.Button(new Rect(BorderRect.x + 40,
        BorderRect.y + borderMargin + 200,
        220,
        32), "Change Region",
        PLGlobal.Instance.guiStylePauseMenuBtn) && inputEnabled)
        {
            // Region selection is added on top of this menu rather than replacing it.
            PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLRegionSelect());
        }
    }
}
