// Stand-in for Unity's Cinematic Image Effects UnityStandardAssets.CinematicEffects.AntiAliasing: the anti-aliasing post effect; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.CinematicEffects
{
    public class AntiAliasing : MonoBehaviour
    {
        public SMAA m_SMAA = new SMAA();
    }
}
