/*
 * Before culling, either pins this object at the world origin or has MyCameraSystem update the
 * camera orientation.
 */
using UnityEngine;

public class PLVRPositionOverride : MonoBehaviour
{
	public PLCameraSystem MyCameraSystem;
	public bool TEMP_LockPosition = false;

	void OnPreCull()
	{
		if (TEMP_LockPosition)
		{
			transform.position = Vector3.zero;
		}
		else
		{
			MyCameraSystem.UpdateCameraOrientation();
		}
	}
}
