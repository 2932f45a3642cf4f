/*
 * Shows a notice that cannot be closed directly, saying the stored AI priority data is out of
 * date, and offers to reset it or skip. Start sizes the frame and turns off user closing. OnEnter
 * fills the shared dynamic menu with a backdrop, a message and two buttons, and Draw activates
 * that menu on every draw. Either button closes the menu, but only reset changes data.
 */
using UnityEngine;
using UnityEngine.XR;

public class PLAIDataVersionMenu : PLMenu
{
    override public void Start(PLMainMenu inMainMenu)
    {
        base.Start(inMainMenu);

        borderWidth = 0.6f;
        borderHeight = 0.4f;
        borderMinWidth = 580;
        borderMinHeight = 340;
        // Closing is turned off so the menu ends only through one of the two buttons or the XR
        // path in Draw.
        userCanClose = false;

        MenuTitle = "AI Priority Data: Outdated Version!";
    }

    public override void OnEnter()
    {
        base.OnEnter();

        PLUIDynamicBasicMenu.Instance.Enter();

        PLUIDynamicBasicMenu.Instance.ClearCommands();

        PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0e0f, 0e0f), new Vector2(900e0f, 780e0f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, UnityEngine.UI.Image.Type.Sliced));

        PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(0e0f, 200e0f), new Vector2(800e0f, 420e0f)), Color.white, "We have updated the default AI priorities. We have detected that your AI data is from an old version and recommend resetting your AI priorities to get the changes. \n\nINFO: Resetting your AI data will erase any modifications you may have made to your bot priorities!", 25, TextAnchor.MiddleCenter, false));


        PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(-200e0f, -50e0f, 280e0f, 80e0f), Color.white, "Reset AI Priorities (Latest Version)", ClickRecreateBindings, PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));

        PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(200e0f, -50e0f, 280e0f, 80e0f), Color.white, "Skip (Not Recommended)", ClickSkip, PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
    }

    /// <summary>
    /// Resets the in-memory AI data to defaults before deleting the saved AI file, then closes this
    /// menu.
    /// </summary>
    void ClickRecreateBindings()
    {
        PLGlobal.Instance.ResetLoadedAIDataToDefaults();
        PLGlobal.Instance.DeleteAIFile();

        MainMenu.CloseActiveMenu();
    }

    void ClickSkip()
    {
        MainMenu.CloseActiveMenu();
    }

    public override void Draw(bool inputEnabled = true)
    {
        // With XR enabled the buttons are bypassed and the reset runs directly, as if the reset
        // button had been clicked.
        if (XRSettings.enabled)
        {
            ClickRecreateBindings();
        }

        PLUIDynamicBasicMenu.Instance.Activate();
    }
}
