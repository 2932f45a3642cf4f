/*
 * A UI button that records whether the pointer is over it. On pointer enter it plays a select
 * sound, after the base Button handling has run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HoverButton : Button, IPointerEnterHandler, IPointerExitHandler, IEventSystemHandler
{
    public bool MouseIsOver;

    protected HoverButton()
    {
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        this.MouseIsOver = true;
        PLMusic.PostEvent("play_sx_ui_biscuit_select", this.gameObject);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        this.MouseIsOver = false;
    }
}
