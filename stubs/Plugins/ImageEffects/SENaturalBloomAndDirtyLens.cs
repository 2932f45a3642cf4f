// Stand-in for SE Natural Bloom & Dirty Lens' SENaturalBloomAndDirtyLens component: bloom settings kept as set; nothing is drawn.
using UnityEngine;

public class SENaturalBloomAndDirtyLens : MonoBehaviour
{
    public float bloomIntensity = 0.05f;
}
