// Stand-in for TeamUtility's TeamUtility.IO.AxisConfiguration: one named axis of an input configuration, read from Unity's input.
using UnityEngine;

namespace TeamUtility.IO
{
    public class AxisConfiguration
    {
        internal readonly string name;

        // Digital axis: +1 while positive is held, else -1 while negative is held.
        internal KeyCode positive = KeyCode.None;
        internal KeyCode negative = KeyCode.None;

        // Analog (joystick) and mouse axes read this Unity input axis: "joy_<joystick>_axis_<axis>" or "mouse_axis_<axis>".
        internal string rawAxisName;

        internal AxisConfiguration(string name)
        {
            this.name = name;
        }

        internal float GetAxisRaw()
        {
            if (rawAxisName != null) return Input.GetAxisRaw(rawAxisName);
            if (Input.GetKey(positive)) return 1f;
            if (Input.GetKey(negative)) return -1f;
            return 0f;
        }
    }
}
