// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.Bloom post effect; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour
    {
    }
}
