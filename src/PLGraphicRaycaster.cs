/*
 * Exposes the base UI raycaster's protected blocking mask so other code can read and set it.
 */
using UnityEngine;

public class PLGraphicRaycaster : UnityEngine.UI.GraphicRaycaster
{

    public LayerMask BlockingMask
    {
        get
        {
            return this.m_BlockingMask;
        }
        set
        {
            this.m_BlockingMask = value;
        }
    }
 
}
