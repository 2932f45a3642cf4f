// Stand-in for the Oculus utilities' OVRGazePointer: the world-space pointer shown where the VR ray hits; nothing is drawn.
// Its placement and whether it was asked to show are kept.
using UnityEngine;

public class OVRGazePointer : MonoBehaviour
{
    // Seconds the pointer stays shown after the last RequestShow.
    public float showTimeoutPeriod = 1f;

    private static OVRGazePointer _instance;
    private float lastShowRequestTime = float.NegativeInfinity;

    // The scene's pointer; one is made on first use if the scene has none.
    public static OVRGazePointer instance
    {
        get
        {
            if (_instance == null)
                _instance = new GameObject("GazePointer").AddComponent<OVRGazePointer>();
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null) _instance = this;
    }

    // Hidden unless a show was requested within the timeout.
    public bool hidden => Time.time - lastShowRequestTime > showTimeoutPeriod;

    // Places the pointer at a hit point, facing along the surface normal.
    public void SetPosition(Vector3 pos, Vector3 normal)
    {
        transform.position = pos;
        transform.rotation = Quaternion.LookRotation(normal);
    }

    public void RequestShow()
    {
        lastShowRequestTime = Time.time;
    }
}
