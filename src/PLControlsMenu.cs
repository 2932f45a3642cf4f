/*
 * Lets the player view and rebind input keys and joystick axes. Start enters the PLUIControlsMenu
 * interface, and Draw keeps it and the settings top bar active, while the helper draw methods
 * render one row per input action. Clicking a key starts a key scan whose result comes back
 * through KeyCodeHandler, and clicking a joystick axis opens PLSetupJoystickAxisMenu. Any change
 * sets ControlsChanged, which AttemptCloseMenu uses to open PLControlsConfirmCloseMenu instead of
 * closing.
 */
using UnityEngine;

public class PLControlsMenu : PLMenu
{
    private Vector2 m_ScrollPosition;
    private Rect m_ControlsContentRect;
    private PLInputController CurrentDisplayedController;
    private PLInputCategory CurrentDisplayedCategory;
    private PLInputKey KeyToReassign;
    /// <summary>
    /// Public so the confirm dialog can clear it after saving or reloading the bindings.
    /// </summary>
    public bool ControlsChanged;

    public static GUIStyle ToggleStyle = new GUIStyle();

    public override void Start(PLMainMenu inMainMenu)
    {
        base.Start(inMainMenu);

        PLUIControlsMenu.Instance.Enter();
    }

    /// <summary>
    /// Selects the first input controller and the first category that belongs to it. With no
    /// controllers the previously displayed controller is kept, and if that is null the category is
    /// left unchanged.
    /// </summary>
    void ResetActiveCategory()
    {
        if (PLInput.Instance.AllInputControllers.Count > 0)
        {
            CurrentDisplayedController = PLInput.Instance.AllInputControllers[0];
        }

        if (CurrentDisplayedController != null)
        {
            foreach (PLInputCategory loopCategory in PLInput.Instance.AllInputCategories)
            {
                if (loopCategory.m_Controller == CurrentDisplayedController)
                {
                    CurrentDisplayedCategory = loopCategory;
                    break;
                }
            }
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// Returns false to keep this menu open while the confirm dialog, added on top of it, decides
    /// whether to save.
    /// </summary>
    public override bool AttemptCloseMenu()
    {
        if (this.ControlsChanged)
        {
            MainMenu.AddActiveMenu(new PLControlsConfirmCloseMenu(this));
            return false;
        }
        return base.AttemptCloseMenu();
    }

    public override void Draw(bool inputEnabled = true)
    {
        PLUIControlsMenu.Instance.Activate();
        PLUISettingsTopBar.Instance.Activate();
    }

    /// <summary>
    /// Callback for the key scan, where args[0] is the PLInputKey passed to StartKeyScan. Returns
    /// true when it applied the key and false when no key was supplied.
    /// </summary>
    public bool KeyCodeHandler(KeyCode key, params object[] args)
    {
        PLInputKey CurrentlyScanningKey = args[0] as PLInputKey;
        if (CurrentlyScanningKey != null)
        {
            // The stored ID is compared with the key name exactly as ToString returns it, before
            // the lowercase form is written below.
            if (CurrentlyScanningKey.ID != key.ToString())
            {
                this.ControlsChanged = true;
            }

            // The lowercase form becomes the stored ID and the uppercase form the button label, so
            // KeyCode.Space gives "space" and "SPACE".
            CurrentlyScanningKey.ID = key.ToString().ToLower();
            CurrentlyScanningKey.ID_Upper = key.ToString().ToUpper();

            CurrentlyScanningKey.ID_StartsWithJoystick = CurrentlyScanningKey.ID.StartsWith("joystick");
            CurrentlyScanningKey.IsScanning = false;
            CurrentlyScanningKey.ResetAxisBasedKeyState();

            PLInput.Instance.IsScanning = false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Draws the action name and one 140-pixel button per key, laid out right to left at 150-pixel
    /// steps starting from the last key. With two keys, the last sits at xMax - 140 - borderMargin
    /// and the first 150 pixels further left. Returns the row height, or 0 when the action has no
    /// keys, so callers can stack rows.
    /// </summary>
    float DrawInputActionKeys(Rect inRect, PLInputAction inAction)
    {
        float yOffset = 0;

        if (inAction.Keys != null)
        {
            int keyCount = inAction.Keys.Count;
            if (keyCount > 0)
            {
                GUI.Label(new Rect(inRect.x + 20, inRect.y, inRect.width, inRect.height), inAction.Name, PLGlobal.Instance.guiStyleControlMenu_ControlName);


                float xOffset = 0;
                for (int i = inAction.Keys.Count - 1; i >= 0; i--)
                {
                    PLInputKey CurrentKey = inAction.Keys[i];

                    if (!CurrentKey.IsScanning)
                    {
                        if (GUI.Button(new Rect(inRect.xMax - (140) - borderMargin - xOffset, inRect.y, 140, 25),
                        CurrentKey.ID_Upper,
                        PLGlobal.Instance.guiStyleControlMenu_ControlDesc))
                        {
                            // We are now scanning this key:
                            PLInput.Instance.IsScanning = true;
                            CurrentKey.IsScanning = true;
                            // Passes this key as the extra argument that KeyCodeHandler reads as
                            // args[0].
                            TeamUtility.IO.InputManager.StartKeyScan(KeyCodeHandler, 2.5f, string.Empty,CurrentKey);
                        }
                    }
                    else if (GUI.Button(new Rect(inRect.xMax - (140) - borderMargin - xOffset, inRect.y, 140, 25),
                    "<Press any key>",
                    PLGlobal.Instance.guiStyleControlMenu_ControlDesc))
                    {
                        // Clicking this button shouldn't do anything when its scanning
                    }

                    xOffset += 150;
                }

                yOffset = inRect.height;
            }
        }

        return yOffset;
    }

    /// <summary>
    /// Only axes of type "joystick" get a button, which reads "None" when the axis ID is "-1" and
    /// otherwise shows the joystick and axis numbers. Clicking marks the controls changed and opens
    /// PLSetupJoystickAxisMenu for that axis. Returns the row height when the action has any axes,
    /// else 0.
    /// </summary>
    float DrawInputActionAxis(Rect inRect, PLInputAction inAction)
    {
        if (inAction.Axis != null)
        {
            int axisCount = inAction.Axis.Count;
            if (axisCount > 0)
            {
                GUI.Label(new Rect(inRect.x + 20, inRect.y, inRect.width, inRect.height), inAction.Name, PLGlobal.Instance.guiStyleControlMenu_ControlName);

                PLInputAxis CurrentAxis;

                for (int i = 0; i < inAction.Axis.Count; i++)
                {
                    CurrentAxis = inAction.Axis[i];

                    switch (CurrentAxis.Type)
                    {
                        case "joystick":
                            string axisName = "Joystick" + " " + CurrentAxis.JoystickID + " Axis " + CurrentAxis.ID;
                            if (CurrentAxis.ID == "-1")
                            {
                                axisName = "None";
                            }
                            if (GUI.Button(new Rect(inRect.xMax - (140) - borderMargin, inRect.y, 140, 25),
                                axisName,
                                PLGlobal.Instance.guiStyleControlMenu_ControlDesc))
                            {
                                this.ControlsChanged = true;
                                PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLSetupJoystickAxisMenu(inAction, CurrentAxis));
                            }
                            break;
                        default:
                            break;
                    }
                }
                return inRect.height;
            }
        }

        return 0f;
    }
}
