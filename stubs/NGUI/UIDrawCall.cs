// Stand-in for NGUI's UIDrawCall: only its Clipping enum is used (by UIPanel.clipping).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    // Order as in NGUI.
    public enum Clipping
    {
        None,
        TextureMask,
        SoftClip,
        ConstrainButDontClip,
    }
}
