// Stand-in for the SteamVR plug-in's SteamVR_Controller: per-device controller state, with no device connected (no headset).
// Every axis reads zero and every button is up.
using UnityEngine;
using Valve.VR;

public class SteamVR_Controller
{
    // Complete with the plug-in's members: the game lists and parses these names from bindings data.
    public enum DeviceRelation
    {
        First,
        Leftmost,
        Rightmost,
        FarthestLeft,
        FarthestRight
    }

    public class Device
    {
        public Vector2 GetAxis(EVRButtonId buttonId = EVRButtonId.k_EButton_Axis0)
        {
            return Vector2.zero;
        }

        public bool GetPress(EVRButtonId buttonId)
        {
            return false;
        }

        public bool GetPressDown(EVRButtonId buttonId)
        {
            return false;
        }

        public bool GetPressUp(EVRButtonId buttonId)
        {
            return false;
        }
    }

    private static readonly Device[] devices = new Device[OpenVR.k_unMaxTrackedDeviceCount];

    public static Device Input(int deviceIndex)
    {
        return devices[deviceIndex] ?? (devices[deviceIndex] = new Device());
    }

    // Refreshes every device's state from the runtime; there is none to read.
    public static void Update()
    {
    }

    // The index of the connected device of that class in that relation, or -1 when none is connected.
    public static int GetDeviceIndex(DeviceRelation relation, ETrackedDeviceClass deviceClass = ETrackedDeviceClass.Controller, int relativeTo = (int)OpenVR.k_unTrackedDeviceIndex_Hmd)
    {
        return -1;
    }
}
