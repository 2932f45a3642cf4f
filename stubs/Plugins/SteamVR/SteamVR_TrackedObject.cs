// Stand-in for the SteamVR plug-in's SteamVR_TrackedObject: a component following one tracked device (none is tracked here).
using UnityEngine;

public class SteamVR_TrackedObject : MonoBehaviour
{
}
