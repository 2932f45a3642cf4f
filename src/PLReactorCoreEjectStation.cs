/*
 * Drives a two-state lever that ejects the reactor core. When the local pawn is within 5 units and
 * aims at the collider, through the VR ray or the mouse, a click toggles the requested state.
 * Pulling it down during a meltdown stamps the eject time on the ship and asks the master client
 * to eject. The lever springs back up one second after a pull, and the up or down animation plays
 * once per change of state.
 */
using UnityEngine;
using UnityEngine.XR;

public class PLReactorCoreEjectStation : MonoBehaviour
{
	public PLShipInfo MyShipInfo;

	public Animation MyAnimation;

	public BoxCollider BoxCollider;

	private float LastSwitchPulledTime;

	public string AnimationName;

	private bool ShouldBeUp = true;

	private bool IsUp = true;

	private void Update()
	{
		if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.PawnCamera != null && MyShipInfo != null && Vector3.SqrMagnitude(PLNetworkManager.Instance.MyLocalPawn.transform.position - base.transform.position) < 25f)
		{
			RaycastHit hitInfo = default(RaycastHit);
			Ray ray;
			if (XRSettings.enabled)
			{
				ray = new Ray(PLTabMenu.Instance.vrInputModule.rayTransform.position, PLTabMenu.Instance.vrInputModule.rayTransform.forward);
			}
			else
			{
				Camera aCamera = PLCameraSystem.GetACamera();
				ray = aCamera.ScreenPointToRay(Input.mousePosition);
			}
			if (BoxCollider.Raycast(ray, out hitInfo, 8f))
			{
				OVRGazePointer.instance.SetPosition(hitInfo.point, hitInfo.normal);
				OVRGazePointer.instance.RequestShow();
				// The 0.25 second gap stops one press from toggling the lever twice.
				if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.click) && Time.time - LastSwitchPulledTime > 0.25f)
				{
					LastSwitchPulledTime = Time.time;
					ShouldBeUp = !ShouldBeUp;
					if (!ShouldBeUp && MyShipInfo.IsReactorInMeltdown())
					{
						// Both the estimated server time and the local time are recorded locally
						// before the RPC, so local effects can start without waiting for the
						// master client.
						MyShipInfo.ReactorLastCoreEjectServerTime = PLServer.Instance.GetEstimatedServerMs();
						MyShipInfo.ReactorLastCoreEjectServerTimeEditTime = Time.time;
						PLServer.Instance.photonView.RPC("ServerEjectReactorCore", PhotonTargets.MasterClient, MyShipInfo.ShipID, MyShipInfo.ReactorLastCoreEjectServerTime);
					}
				}
			}
		}
		// Auto-return: once the lever is down and a second has passed since the pull, it is
		// requested up again.
		if (Time.time - LastSwitchPulledTime > 1f && !IsUp)
		{
			ShouldBeUp = true;
		}
		if (!ShouldBeUp)
		{
			if (IsUp)
			{
				IsUp = false;
				GetComponent<Animation>()[AnimationName].speed = 1f;
				GetComponent<Animation>()[AnimationName].time = 0f;
				MyAnimation.Play(AnimationName);
			}
		}
		else if (!IsUp)
		{
			IsUp = true;
			// Raising plays the same clip backwards from its end, so no separate up animation is
			// needed.
			GetComponent<Animation>()[AnimationName].speed = -1f;
			GetComponent<Animation>()[AnimationName].time = GetComponent<Animation>()[AnimationName].length;
			GetComponent<Animation>().Play(AnimationName);
		}
	}
}
