// Stand-in for ProFlare's ProFlare component: a lens flare's settings, kept as set; nothing is drawn.
using UnityEngine;

public class ProFlare : MonoBehaviour
{
    public float GlobalScale = 100f;
    public float GlobalBrightness = 1f;
    public Color GlobalTintColor = Color.white;

    // Occlusion test by physics raycast against the mask's layers.
    public bool RaycastPhysics;
    public LayerMask mask = 1;

    public bool useDistanceScale;
    public bool useDistanceFade;
}
