/*
 * Draws a label between left and right arrows that cycles through a list of text options, wrapping
 * at both ends. The owning menu supplies the mouse position and a one-frame mouse-up flag, which
 * an arrow consumes when clicked. The OnIndexUpdated delegate is called after every arrow click,
 * even when the index ends up unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLLeftRightSelector : PLHUDItem
{
    private List<KeyValuePair<int, string>> m_Options;
    private int m_CurrentIndex;
    protected float DrawHeight;
    private OnIndexUpdatedDel m_OnIndexUpdated;
    protected GUIStyle LabelStyle;

    /// <summary>
    /// Starts with no options at index 0; arrows are 30 pixels square, matching the right arrow's
    /// 30-pixel inset.
    /// </summary>
    public PLLeftRightSelector(PLMenu inMenu) : base(inMenu)
    {
        m_Options = new List<KeyValuePair<int, string>>();
        DrawHeight = 30f;
        LabelStyle = PLGlobal.Instance.guiStyleSelectorLabel;
    }

    public void ClearOptions()
    {
        m_Options.Clear();
    }

    public int OptionCount()
    {
        return m_Options.Count;
    }

    public override void Draw(Rect inRect, bool inputEnabled)
    {
        base.Draw(inRect, inputEnabled);

        // The label is drawn only for an index inside the list, so an empty list or an index of -1
        // shows no text.
        if (m_Options.Count > 0 && m_CurrentIndex != -1 && m_Options.Count > CurrentIndex)
        {
            GUI.Label(inRect, m_Options[CurrentIndex].Value, LabelStyle);
        }

        if (DrawArrow(new Rect(inRect.x, inRect.y, DrawHeight, DrawHeight), false) &&
            inputEnabled)
        {
            // Wraps to the last option: with three options, index 0 becomes -1 and then 2. With no
            // options it stays at -1.
            CurrentIndex--;
            if (CurrentIndex < 0)
            {
                CurrentIndex = m_Options.Count - 1;
            }

            OnIndexUpdated();
        }
        if (DrawArrow(new Rect(inRect.xMax - 30,
                inRect.y,
                DrawHeight, DrawHeight), true)
            && inputEnabled)
        {
            // Wraps to the first option: with three options, index 2 becomes 3 and then 0.
            CurrentIndex++;
            if (CurrentIndex >= m_Options.Count)
            {
                CurrentIndex = 0;
            }

            OnIndexUpdated();
        }

    }

    bool DrawArrow(Rect inRect, bool isRight)
    {
        bool bResult = false;
        Texture2D texOverride = PLGlobal.Instance.RightArrow;
        Color overrideColor = new Color();
        Color previousColor = GUI.color;

        if (!isRight)
        {
            texOverride = PLGlobal.Instance.LeftArrow;
        }

        if (inRect.Contains(m_Menu.MousePosition))
        {
            overrideColor = Color.white;

            // Clearing the flag consumes this release, so an arrow or control checked later in the
            // frame cannot also react to it.
            if (m_Menu.mouseUpThisFrame)
            {
                m_Menu.mouseUpThisFrame = false;
                bResult = true;
            }
        }
        else
        {
            overrideColor = Color.gray;
        }

        GUI.color = overrideColor;
        GUI.DrawTexture(inRect, texOverride);
        GUI.color = previousColor;

        return bResult;
    }

    public void AddOption(string inText)
    {
        // The key is the option's position when it was added, so keys match list indexes.
        m_Options.Add(new KeyValuePair<int, string>(m_Options.Count, inText));
    }


    public int CurrentIndex { get { return m_CurrentIndex; } set { m_CurrentIndex = value; } }

    public OnIndexUpdatedDel OnIndexUpdated { get { return m_OnIndexUpdated; } set { m_OnIndexUpdated = value; } }

}
