// Stand-in for the Oculus utilities' OVRInputModule: the UI input module driven by a VR ray; no ray input is read.
// No pointer data is made unless asked for.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class OVRInputModule : PointerInputModule
{
    // The transform whose forward axis is the pointing ray.
    public Transform rayTransform;

    private readonly Dictionary<int, OVRRayPointerEventData> m_RayPointerData = new Dictionary<int, OVRRayPointerEventData>();

    // As in the library: true only when the data was created by this call.
    public bool GetPointerData(int id, out OVRRayPointerEventData data, bool create)
    {
        if (!m_RayPointerData.TryGetValue(id, out data) && create)
        {
            data = new OVRRayPointerEventData(eventSystem) { pointerId = id };
            m_RayPointerData.Add(id, data);
            return true;
        }
        return false;
    }
}
