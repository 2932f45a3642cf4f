/*
 * Edits one joystick axis binding of an input action: its invert flag, its offset and which
 * joystick axis it reads. Draw lists ten axes for each connected joystick with live values and
 * brightens the ones that moved recently. Choosing one of them, or None, writes the axis and
 * closes the menu. Update copies the slider into the offset and decays the movement totals that
 * Draw accumulates.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLSetupJoystickAxisMenu : PLMenu
{
    PLInputAxis MyAxis;
    PLInputAction MyAction;
    PLSlider OffsetSlider;
    /// <summary>
    /// Both dictionaries are keyed by Unity input axis names such as "joy_0_axis_3". The first
    /// holds last frame's raw value, and the second holds the accumulated change used for
    /// highlighting.
    /// </summary>
    Dictionary<string, float> CachedAxisValue;
    Dictionary<string, float> CachedAxisValueDelta;

    public PLSetupJoystickAxisMenu(PLInputAction inAction, PLInputAxis inAxis)
    {
        MyAction = inAction;
        MyAxis = inAxis;
        CachedAxisValue = new Dictionary<string, float>();
        CachedAxisValueDelta = new Dictionary<string, float>();
    }

    public override void Start(PLMainMenu inMainMenu)
    {
        base.Start(inMainMenu);

        MenuTitle = "Setup Joystick Axis (" + this.MyAction.Name + ")";
        OffsetSlider = new PLSlider(this, OffsetToSliderValue(MyAxis.Offset));
    }

    /// <summary>
    /// Maps an offset in -1..1 to a slider value in 0..1. An offset of -0.5 gives 0.25, and
    /// SliderValueToOffset turns 0.25 back into -0.5.
    /// </summary>
    float OffsetToSliderValue(float inOffset)
    {
        return (inOffset + 1.0f) * 0.5f;
    }

    float SliderValueToOffset(float inSliderValue)
    {
        return (inSliderValue - 0.5f) * 2.0f;
    }

    public override void Draw(bool inputEnabled = true)
    {
        base.Draw(inputEnabled);

        if (GUI.Button(new Rect(BorderRect.x + borderMargin,
            BorderRect.yMax - 32f - borderMargin,
            80,
            32),
            "Back",
            PLGlobal.Instance.guiStyleMenuButton) && inputEnabled)
        {
            base.MainMenu.CloseActiveMenu();
        }

        float yOffset = 50;
        float xOffset = 50;

        this.MyAxis.Invert = GUI.Toggle(new Rect(BorderRect.x + xOffset, BorderRect.y + yOffset, 240, 30), this.MyAxis.Invert, "Invert Axis");

        if (MyAxis != null)
        {
            GUI.Label(new Rect(BorderRect.x + xOffset + 200, BorderRect.y + yOffset, 300, 30), "Axis Preview: " + PLInput.Instance.GetSubAxisValue(this.MyAxis).ToString("0.0"));
        }


        yOffset += 50f;
        if (GUI.Button(new Rect(BorderRect.x + xOffset, BorderRect.y + yOffset, 240, 30),
        "None",
        PLGlobal.Instance.guiStyleControlMenu_ControlDesc))
        {
            // An ID of "-1" means no axis, and the controls menu shows such an axis as "None".
            this.MyAxis.ID = "-1";
            PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
            return;
        }

        if (MyAxis != null)
        {
            GUI.Label(new Rect(BorderRect.x + xOffset + 300, BorderRect.y + yOffset, 100, 30), "Offset (" + MyAxis.Offset.ToString("0.0") + ")");
            OffsetSlider.Draw(new Rect(BorderRect.x + xOffset + 380, BorderRect.y + yOffset, 240, 30), inputEnabled);
        }

        yOffset += 50f;

        int joystick_count = 0;
        // joystick_count advances for every name, including empty ones, so each index stays
        // aligned with its joystick's position in the list even when empty entries are skipped.
        foreach (string joystick_name in TeamUtility.IO.InputManager.GetJoystickNames())
        {
            if (joystick_name != string.Empty)
            {
                // Each joystick's column starts at the same height and sits 250 pixels to the
                // right of the previous one, with rows 35 pixels apart.
                yOffset = 150f;
                GUI.Label(new Rect(BorderRect.x + xOffset, BorderRect.y + yOffset, 360, 30), joystick_name, PLGlobal.Instance.guiStyleControlMenu_ControlName);

                yOffset += 25f;

                int buttonCount = joystick_count * 10;
                for (int i = 0; i < 10; i++)
                {
                    string joystickInput = "joy_" + joystick_count + "_axis_" + i;

                    if (!this.CachedAxisValueDelta.ContainsKey(joystickInput))
                    {
                        this.CachedAxisValueDelta.Add(joystickInput, 0f);
                        this.CachedAxisValue.Add(joystickInput, 0f);
                    }

                    // The absolute change since last frame is added to the running total, which
                    // Update clamps to 0..1 and decays.
                    this.CachedAxisValueDelta[joystickInput] += Mathf.Abs(Input.GetAxisRaw(joystickInput) - this.CachedAxisValue[joystickInput]);
                    this.CachedAxisValue[joystickInput] = Input.GetAxisRaw(joystickInput);

                    Color overrideColor = Color.white;
                    if (this.MyAxis.ID == i.ToString() && this.MyAxis.JoystickID == joystick_count)
                    {
                        overrideColor = new Color(.5f, .5f, 1f);
                    }
                    // Brightness is 0.7 for an idle axis and rises with the squared total,
                    // reaching full at a total of 1; a total of 0.5 gives 0.775. The currently
                    // bound axis is tinted blue.
                    GUI.color = overrideColor * Mathf.Clamp01(.7f + Mathf.Pow(CachedAxisValueDelta[joystickInput], 2) * .3f);;

                    if (GUI.Button(new Rect(BorderRect.x + xOffset, BorderRect.y + yOffset, 240, 30),
                        "Joystick Axis " + i + "   =  " + Input.GetAxisRaw(joystickInput).ToString("0.0"),
                    PLGlobal.Instance.guiStyleControlMenu_ControlDesc))
                    {
                        this.MyAxis.ID = i.ToString();
                        this.MyAxis.JoystickID = joystick_count;
                        PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
                        return;
                    }
                    GUI.color = Color.white;

                    yOffset += 35;
                    buttonCount++;
                }
                xOffset += 250;
            }
            joystick_count++;
        }
    }
    public override void Update()
    {
        base.Update();
        if (MyAxis != null)
        {
            this.MyAxis.Offset = SliderValueToOffset(OffsetSlider.CurrentValue);
        }
        // The keys are copied first so the dictionary is not modified while its key collection is
        // being enumerated.
        List<string> Keys = new List<string>();
        foreach (string cachedKey in CachedAxisValueDelta.Keys)
        {
            Keys.Add(cachedKey);
        }
        foreach (string key in Keys)
        {
            CachedAxisValueDelta[key] = Mathf.Clamp01(CachedAxisValueDelta[key]);

            // Lerping toward 0 by Time.deltaTime removes that fraction of the total each frame,
            // about 1.7 percent at 60 frames per second.
            CachedAxisValueDelta[key] = Mathf.Lerp(CachedAxisValueDelta[key], 0.0f, Time.deltaTime);
        }
    }
}
