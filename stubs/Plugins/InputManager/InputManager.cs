// Stand-in for TeamUtility's TeamUtility.IO.InputManager: named input configurations of axes read from Unity's input, and key scans.
// The configurations are static state; a key scan advances in the Update of the InputManager component,
// which (as with the real library) has to be in the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TeamUtility.IO
{
    // Return true to accept the key and end the scan; KeyCode.None means the scan timed out or was cancelled.
    public delegate bool KeyScanHandler(KeyCode key, object[] userData);

    public class InputManager : MonoBehaviour
    {
        private static readonly Dictionary<string, Dictionary<string, AxisConfiguration>> configurations = new Dictionary<string, Dictionary<string, AxisConfiguration>>();
        private static Dictionary<string, AxisConfiguration> current;
        private static readonly Dictionary<string, KeyCode> keyCodes = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase);

        private static KeyScanHandler scanHandler;
        private static object[] scanUserData;
        private static float scanStartTime;
        private static float scanTimeout;
        private static string cancelScanButton;

        public static bool CreateInputConfiguration(string name)
        {
            if (configurations.ContainsKey(name)) return false;
            configurations.Add(name, new Dictionary<string, AxisConfiguration>());
            return true;
        }

        // Deleting the current configuration leaves none current.
        public static bool DeleteInputConfiguration(string name)
        {
            if (!configurations.TryGetValue(name, out Dictionary<string, AxisConfiguration> config)) return false;
            configurations.Remove(name);
            if (current == config) current = null;
            return true;
        }

        public static void SetConfiguration(string name)
        {
            current = configurations[name];
        }

        // The axis of that name in the current configuration, or null.
        public static AxisConfiguration GetAxisConfiguration(string axisName)
        {
            if (current == null) return null;
            current.TryGetValue(axisName, out AxisConfiguration axis);
            return axis;
        }

        public static AxisConfiguration CreateAnalogAxis(string inputConfigName, string axisName, int joystick, int axis, float sensitivity, float deadZone)
        {
            return Add(inputConfigName, new AxisConfiguration(axisName) { rawAxisName = "joy_" + joystick + "_axis_" + axis });
        }

        public static AxisConfiguration CreateDigitalAxis(string inputConfigName, string axisName, KeyCode positive, KeyCode negative, float gravity, float sensitivity)
        {
            return Add(inputConfigName, new AxisConfiguration(axisName) { positive = positive, negative = negative });
        }

        public static AxisConfiguration CreateMouseAxis(string inputConfigName, string axisName, int axis, float sensitivity)
        {
            return Add(inputConfigName, new AxisConfiguration(axisName) { rawAxisName = "mouse_axis_" + axis });
        }

        private static AxisConfiguration Add(string inputConfigName, AxisConfiguration axis)
        {
            configurations[inputConfigName].Add(axis.name, axis);
            return axis;
        }

        // Raw value of an axis of the current configuration (sensitivity, dead zone and gravity only
        // shape the smoothed value, which nobody reads); 0 for an unknown name.
        public static float GetAxisRaw(string name)
        {
            AxisConfiguration axis = GetAxisConfiguration(name);
            return axis == null ? 0f : axis.GetAxisRaw();
        }

        // Keys are named as KeyCode names, in any case ("leftshift", "joystick1button0"); another name is never pressed.
        public static bool GetKey(string name)
        {
            return TryKeyCode(name, out KeyCode key) && Input.GetKey(key);
        }

        public static bool GetKeyDown(string name)
        {
            return TryKeyCode(name, out KeyCode key) && Input.GetKeyDown(key);
        }

        public static bool GetKeyUp(string name)
        {
            return TryKeyCode(name, out KeyCode key) && Input.GetKeyUp(key);
        }

        private static bool TryKeyCode(string name, out KeyCode key)
        {
            if (keyCodes.TryGetValue(name, out key)) return true;
            if (!Enum.TryParse(name, true, out key)) return false;
            keyCodes.Add(name, key);
            return true;
        }

        public static string[] GetJoystickNames()
        {
            return Input.GetJoystickNames();
        }

        // Calls the handler with each key pressed until it accepts one; after timeout seconds, or when
        // the cancel key (a KeyCode name, or empty for none) is pressed, it is called once with
        // KeyCode.None. A new scan ends the previous one the same way.
        public static void StartKeyScan(KeyScanHandler handler, float timeout, string cancelScanButton, params object[] userData)
        {
            if (scanHandler != null) StopKeyScan();
            scanHandler = handler;
            scanUserData = userData;
            scanStartTime = Time.time;
            scanTimeout = timeout;
            InputManager.cancelScanButton = cancelScanButton;
        }

        private static void StopKeyScan()
        {
            KeyScanHandler handler = scanHandler;
            object[] userData = scanUserData;
            scanHandler = null;
            scanUserData = null;
            handler(KeyCode.None, userData);
        }

        private void Update()
        {
            if (scanHandler == null) return;
            if (Time.time - scanStartTime >= scanTimeout || (!string.IsNullOrEmpty(cancelScanButton) && GetKeyDown(cancelScanButton)))
            {
                StopKeyScan();
                return;
            }
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            {
                if (key == KeyCode.None || !Input.GetKeyDown(key)) continue;
                if (scanHandler(key, scanUserData))
                {
                    scanHandler = null;
                    scanUserData = null;
                    return;
                }
            }
        }
    }
}
