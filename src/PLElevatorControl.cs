/*
 * Lets the local player click this object's collider to set its elevator's target floor, either a
 * fixed floor or a switch between floors 0 and 1.
 */
using UnityEngine;

public class PLElevatorControl : MonoBehaviour
{
	public PLElevator MyElevator;

	public int MyFloor;

	public bool Toggle;

	private PLNetworkManager networkManager;

	private void Start()
	{
		networkManager = GameObject.Find("PLNetworkManager").GetComponent<PLNetworkManager>();
	}

	private void Update()
	{
		// Reads the camera before the click check, returning early while there is no local pawn.
		if (networkManager.MyLocalPawn == null)
		{
			return;
		}
		Vector3 forward = networkManager.MyLocalPawn.PawnCamera.transform.forward;
		Vector3 position = networkManager.MyLocalPawn.PawnCamera.transform.position;
		if (!PLInput.Instance.GetButtonUp(PLInput.EInputActionName.click))
		{
			return;
		}
		RaycastHit hitInfo = default(RaycastHit);
		Ray ray = new Ray(position, forward);
		// The 50-unit ray uses a layer mask and must hit this object's own collider first.
		if (Physics.Raycast(ray, out hitInfo, 50f, 131072) && hitInfo.collider == GetComponent<Collider>())
		{
			// Toggle mode sends floor 0 to 1 and any other floor to 0.
			if (Toggle)
			{
				if (MyElevator.TargetFloor == 0)
				{
					MyElevator.TargetFloor = 1;
				}
				else
				{
					MyElevator.TargetFloor = 0;
				}
			}
			else
			{
				MyElevator.TargetFloor = MyFloor;
			}
		}
	}
}
