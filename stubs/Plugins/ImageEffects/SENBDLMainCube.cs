// Stand-in for SE Natural Bloom & Dirty Lens' demo script SENBDLMainCube: the demo's central cube, registered as SENBDLGlobal.mainCube.
// The orbiting cubes follow its glow colour.
using UnityEngine;

public class SENBDLMainCube : MonoBehaviour
{
    public Color glowColor = Color.white;

    private void Awake()
    {
        SENBDLGlobal.mainCube = this;
    }
}
