// Stand-in for ProFlare's ProFlareBatch component: draws the flares as seen from one game camera (nothing is drawn).
using UnityEngine;

public class ProFlareBatch : MonoBehaviour
{
    public Camera GameCamera;

    public void SwitchCamera(Camera newCamera)
    {
        GameCamera = newCamera;
    }
}
