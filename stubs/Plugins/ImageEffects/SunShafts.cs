// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.SunShafts: a post effect's settings, kept as set; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class SunShafts : MonoBehaviour
    {
        public Color sunColor = Color.white;
        public float sunShaftIntensity = 1.15f;
    }
}
