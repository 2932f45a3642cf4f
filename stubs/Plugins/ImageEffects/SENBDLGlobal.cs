// Stand-in for SE Natural Bloom & Dirty Lens' demo script SENBDLGlobal: the demo scene's shared state.
using UnityEngine;

public class SENBDLGlobal : MonoBehaviour
{
    // The demo scene's main cube, which registers itself.
    public static SENBDLMainCube mainCube;
}
