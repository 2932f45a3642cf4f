// Stand-in for the Oculus utilities' OVRRaycaster: the graphic raycaster for VR ray pointers.
using UnityEngine.UI;

public class OVRRaycaster : GraphicRaycaster
{
    // Layers whose objects block the ray.
    public void SetBlockingLayerMask(int blockingMask)
    {
        m_BlockingMask = blockingMask;
    }
}
