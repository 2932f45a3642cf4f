using UnityEngine;

/// <summary>
/// Horizontal slider with a value from 0 to 1 that snaps to steps of 0.05.
/// </summary>
public class PLSlider : PLHUDItem
{
    private float m_CurrentValue;
    private string m_ValueString;

    public PLSlider(PLMenu inMenu, float inValue) : base(inMenu)
    {
        m_CurrentValue = inValue;
        m_ValueString = string.Empty;
    }

    public override void Draw(Rect inRect, bool inputEnabled)
    {
        base.Draw(inRect, inputEnabled);

        if (Event.current.type == EventType.Repaint) // This is just for drawing layout, so only render this stuff when needed
        {

            GUI.DrawTexture(inRect, PLGlobal.Instance.SliderBG);

            // No reason to handle this input if we're not active:
            if (m_Menu.mouseDownHoldThisFrame && inRect.Contains(m_Menu.MousePosition) && inputEnabled)
            {
                float MouseX = m_Menu.MousePosition.x - inRect.x;
                float MouseXPercent = MouseX / inRect.width;

                // Snaps to twentieths, for example 0.437 becomes 9 / 20 = 0.45.
                MouseXPercent = Mathf.RoundToInt(MouseXPercent * 20) / 20.0f;
                if (MouseXPercent >= 0.0f || MouseXPercent <= 1.0f)
                {
                    m_CurrentValue = MouseXPercent;
                }
                // Clears the hold flag so that no other widget handles the same press in this
                // frame.
                m_Menu.mouseDownHoldThisFrame = false;
            }



            float HandleWidth = inRect.height * 0.5f; // We're using height here because this thing is horizontal.


            // A value of 0.5 on a 200-wide rect places the handle centre 100 in from the left
            // edge.
            float HandlePosX = inRect.x + (inRect.width * m_CurrentValue); // We take the current value and find it's position with the slider.
            Rect HandleRect = new Rect(HandlePosX - HandleWidth * 0.5f, inRect.y + inRect.height * 0.5f - HandleWidth * 0.5f, HandleWidth, HandleWidth);

            GUI.DrawTexture(HandleRect, PLGlobal.Instance.SliderHandle);

            GUI.Label(new Rect(HandleRect.x + 15, HandleRect.y, 100, inRect.height), m_ValueString, PLGlobal.Instance.guiStyleMenuSmallLabel);
        }

    }


    public float CurrentValue { get { return m_CurrentValue; } set { m_CurrentValue = value; } }

    public string ValueString { get { return m_ValueString; } set { m_ValueString = value; } }
}
