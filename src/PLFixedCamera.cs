/*
 * Free-fly camera that is enabled only while the local pawn has free camera mode on. In that mode
 * it moves relative to its own rotation from the movement and roll inputs, and the scroll wheel
 * adjusts its speed.
 */
using UnityEngine;

public class PLFixedCamera : MonoBehaviour
{
	private float FreeCameraSpeed = 1f;

	private void Update()
	{
		if (PLNetworkManager.Instance.MyLocalPawn != null)
		{
			if (PLNetworkManager.Instance.MyLocalPawn.FreeCameraEnabled)
			{
				GetComponent<Camera>().enabled = true;
				// Scroll adds to the speed, clamped to 5..150, so the initial 1 becomes at least 5
				// on the first frame.
				FreeCameraSpeed = Mathf.Clamp(FreeCameraSpeed + PLInput.Instance.GetAxis(PLInput.EInputActionName.mouse_scrollwheel), 5f, 150f);
				// Strafe keys drive x, the roll keys drive vertical y, and forward/back drive z.
				Vector3 vector = new Vector3(PLInput.GetVirtualAxis(PLInput.EInputActionName.move_right, PLInput.EInputActionName.move_left, PLInput.EInputActionName.blank), PLInput.GetVirtualAxis(PLInput.EInputActionName.flight_roll_right, PLInput.EInputActionName.flight_roll_left, PLInput.EInputActionName.blank), PLInput.GetVirtualAxis(PLInput.EInputActionName.move_forward, PLInput.EInputActionName.move_back, PLInput.EInputActionName.blank));
				// Rotating the input vector makes movement follow the camera's facing.
				base.transform.position += base.transform.rotation * vector * FreeCameraSpeed * Time.deltaTime;
			}
			else
			{
				GetComponent<Camera>().enabled = false;
			}
		}
		else
		{
			GetComponent<Camera>().enabled = false;
		}
	}
}
