// Stand-in for the Oculus utilities' OVRRayPointerEventData: pointer event data for a VR ray pointer.
using UnityEngine.EventSystems;

public class OVRRayPointerEventData : PointerEventData
{
    public OVRRayPointerEventData(EventSystem eventSystem) : base(eventSystem)
    {
    }
}
