// Stand-in for Unity's UnityEngine.Input: keys, mouse and axes as state that the host sets through UnityEngine.StandIn.Engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static Vector3 s_MousePosition;
        internal static Vector2 s_MouseScrollDelta;
        internal static string s_InputString = "";

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);

        // Mouse buttons are the keys Mouse0 to Mouse6.
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        // No joysticks are connected to the stand-in.
        public static string[] GetJoystickNames() => new string[0];

        public static Vector3 mousePosition => s_MousePosition;
        public static Vector2 mouseScrollDelta => s_MouseScrollDelta;
        public static string inputString => s_InputString;

        // Only the axes the host has set up exist; any other name throws, as in Unity.
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName)
        {
            if (!s_Axes.TryGetValue(axisName, out float value))
                throw new UnityException("Input Axis " + axisName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
            return value;
        }

        // Called by the loop at the end of each frame.
        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_MouseScrollDelta = Vector2.zero;
            s_InputString = "";
        }

        internal static void Reset()
        {
            EndFrame();
            s_Held.Clear();
            s_Axes.Clear();
            s_MousePosition = Vector3.zero;
        }
    }
}
