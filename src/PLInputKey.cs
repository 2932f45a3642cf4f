/*
 * Describes one input binding: its ID and type, SteamVR and Oculus button and device fields, axis
 * tuning values and per-frame state flags. IsAxisBasedKey checks whether the ID contains both
 * "axis" and "joy" (case-sensitive) and caches that answer. The check reruns only when more than
 * 10 seconds of game time have passed since the cached time.
 */
using System;
using Valve.VR;

public class PLInputKey
{
	// Values of Type, as the bindings file stores them in the "type" attribute (a key without
	// one is standard).
	public const string cType_Standard = "standard";

	public const string cType_SteamVR = "steamvr";

	public const string cType_OculusVR = "oculusvr";

	public string ID;

	public string ID_Upper;

	public bool AllJoysticks;

	public bool ID_StartsWithJoystick;

	public string Type;

	public EVRButtonId ID_SteamVR;

	public SteamVR_Controller.DeviceRelation DEVICE_SteamVR;

	public OVRInput.Button ID_OculusVR;

	public OVRInput.Controller DEVICE_OculusVR;

	public bool IsScanning;

	public float Sensitivity;

	public float Deadzone;

	public bool ClampResult;

	public bool Invert;

	public float Offset;

	public bool State;

	public bool StateUpFrame;

	public bool StateDownFrame;

	private float cachedAxisBasedKeyTime;

	private bool cachedAxisBasedKeyState;

	public bool IsAxisBasedKey()
	{
		// The cached time starts at 0, so at Time.time 5 the test 5 - 0 > 10 fails and the default
		// false is returned. A change to ID is seen only after the next refresh.
		if (UnityEngine.Time.time - this.cachedAxisBasedKeyTime > 10f)
		{
			this.cachedAxisBasedKeyTime = UnityEngine.Time.time;
			this.cachedAxisBasedKeyState = (this.ID.Contains("axis") && this.ID.Contains("joy"));
		}
		return this.cachedAxisBasedKeyState;
	}

	public void ResetAxisBasedKeyState()
	{
		// Zeroing the timestamp makes the next call recompute, provided Time.time is past 10
		// seconds.
		this.cachedAxisBasedKeyTime = 0f;
	}
}
