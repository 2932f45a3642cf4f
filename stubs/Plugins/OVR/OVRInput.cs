// Stand-in for the Oculus utilities' OVRInput: controller input, with no controller connected (no headset is present).
// Every axis reads zero and every button is up.
using UnityEngine;

public static class OVRInput
{
    // Complete with the library's members and values: the game lists and parses these names from bindings data.
    [System.Flags]
    public enum Button
    {
        None = 0,
        One = 0x00000001,
        Two = 0x00000002,
        Three = 0x00000004,
        Four = 0x00000008,
        Start = 0x00000100,
        Back = 0x00000200,
        PrimaryShoulder = 0x00001000,
        PrimaryIndexTrigger = 0x00002000,
        PrimaryHandTrigger = 0x00004000,
        PrimaryThumbstick = 0x00008000,
        PrimaryThumbstickUp = 0x00010000,
        PrimaryThumbstickDown = 0x00020000,
        PrimaryThumbstickLeft = 0x00040000,
        PrimaryThumbstickRight = 0x00080000,
        PrimaryTouchpad = 0x00000400,
        SecondaryShoulder = 0x00100000,
        SecondaryIndexTrigger = 0x00200000,
        SecondaryHandTrigger = 0x00400000,
        SecondaryThumbstick = 0x00800000,
        SecondaryThumbstickUp = 0x01000000,
        SecondaryThumbstickDown = 0x02000000,
        SecondaryThumbstickLeft = 0x04000000,
        SecondaryThumbstickRight = 0x08000000,
        SecondaryTouchpad = 0x00000800,
        DpadUp = 0x00000010,
        DpadDown = 0x00000020,
        DpadLeft = 0x00000040,
        DpadRight = 0x00000080,
        Up = 0x10000000,
        Down = 0x20000000,
        Left = 0x40000000,
        Right = unchecked((int)0x80000000),
        Any = ~None
    }

    // Complete with the library's members and values: the game lists and parses these names from bindings data.
    [System.Flags]
    public enum Controller
    {
        None = 0,
        LTouch = 0x00000001,
        RTouch = 0x00000002,
        Touch = LTouch | RTouch,
        Remote = 0x00000004,
        Gamepad = 0x00000010,
        Touchpad = 0x08000000,
        LTrackedRemote = 0x01000000,
        RTrackedRemote = 0x02000000,
        Active = unchecked((int)0x80000000),
        All = ~None
    }

    [System.Flags]
    public enum Axis1D
    {
        PrimaryIndexTrigger = 0x01,
        PrimaryHandTrigger = 0x04
    }

    [System.Flags]
    public enum Axis2D
    {
        PrimaryThumbstick = 0x01
    }

    // Polls the connected controllers; there are none.
    public static void Update()
    {
    }

    public static Controller GetConnectedControllers()
    {
        return Controller.None;
    }

    public static float Get(Axis1D virtualMask, Controller controllerMask = Controller.Active)
    {
        return 0f;
    }

    public static Vector2 Get(Axis2D virtualMask, Controller controllerMask = Controller.Active)
    {
        return Vector2.zero;
    }

    public static bool Get(Button virtualMask, Controller controllerMask = Controller.Active)
    {
        return false;
    }

    public static bool GetDown(Button virtualMask, Controller controllerMask = Controller.Active)
    {
        return false;
    }

    public static bool GetUp(Button virtualMask, Controller controllerMask = Controller.Active)
    {
        return false;
    }
}
