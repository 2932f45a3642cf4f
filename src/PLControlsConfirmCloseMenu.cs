/*
 * Asks whether to keep unsaved control bindings when the controls menu is closed with changes
 * pending. No reloads the bindings from file, and Yes saves them to the file named by the
 * InputBindingsFilename option. Both clear the controls menu's change flag and close two menus:
 * this dialog and the controls menu it was opened from.
 */
using UnityEngine;

public class PLControlsConfirmCloseMenu : PLMenu
{
    PLControlsMenu ControlsMenu;

    public PLControlsConfirmCloseMenu(PLControlsMenu inControlsMenu)
    {
        ControlsMenu = inControlsMenu;
    }

    public override void Start(PLMainMenu inMainMenu)
    {
        base.Start(inMainMenu);

        MenuTitle = "Save Changes?";
        borderMinHeight = 400;
        borderMinWidth = 650;
        borderWidth = 0.5f;
        borderHeight = 0.5f;
    }

    public override void Draw(bool inputEnabled = true)
    {
        base.Draw(inputEnabled);

        if (GUI.Button(new Rect(BorderRect.x + borderMargin,
             BorderRect.yMax - 32f - borderMargin,
             80,
             32),
             "No",
             PLGlobal.Instance.guiStyleMenuButton) && inputEnabled)
        {
            this.ControlsMenu.ControlsChanged = false;

            // Discards the edited bindings by reloading them from the saved file.
            PLInput.Instance.ReloadFromFile();

            base.MainMenu.CloseActiveMenu();
            // The second close removes the controls menu underneath, so the user goes back past
            // it.
            base.MainMenu.CloseActiveMenu();
        }

        if (GUI.Button(new Rect(BorderRect.xMax - borderMargin - 80,
            BorderRect.yMax - 32f - borderMargin,
            80,
            32),
            "Yes",
            PLGlobal.Instance.guiStyleMenuButton) && inputEnabled)
        {
            this.ControlsMenu.ControlsChanged = false;

            PLInput.Instance.SaveToXmlFile(PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InputBindingsFilename"));
            base.MainMenu.CloseActiveMenu();
            base.MainMenu.CloseActiveMenu();
        }
    }
}
