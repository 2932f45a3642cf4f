/*
 * Shows and toggles the reactor cooling state. Each frame the panel mirrors the ship's
 * ReactorCoolingEnabled flag and sets the light green or red. When the local pawn is within 5
 * units, no tab menu or starmap is open, and the collider is clicked, an RPC to all clients flips
 * the flag. Open and Close play the panel animation forwards or backwards, only on a change of
 * state.
 */
using UnityEngine;
using UnityEngine.XR;

public class PLReactorSafetyPanel : MonoBehaviour
{
	public PLShipInfo MyShipInfo;

	public Animation MyAnimation;

	public Renderer SkinnedMeshRenderer;

	public Light MyLight;

	public BoxCollider BoxCollider;

	private bool ShouldBeActive;

	private bool IsOpen;

	public string AnimationName;

	private void Update()
	{
		if (MyLight != null)
		{
			// The light reads ShouldBeActive before it is refreshed from the ship, so it trails a
			// change by one frame.
			if (GetShouldBeActive())
			{
				MyLight.color = Color.green;
				MyLight.range = 0.7f;
			}
			else
			{
				MyLight.color = Color.red;
				MyLight.range = 2f;
			}
		}
		if (MyShipInfo != null)
		{
			SetShouldBeActive(MyShipInfo.ReactorCoolingEnabled);
		}
		if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.PawnCamera != null && MyShipInfo != null)
		{
			if (Vector3.SqrMagnitude(PLNetworkManager.Instance.MyLocalPawn.transform.position - base.transform.position) < 25f && !PLTabMenu.Instance.TabMenuActive && !PLStarmap.Instance.IsActive)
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
					// The one second cooldown lives on the ship, so every panel of the same ship
					// shares it.
					if (Time.time - MyShipInfo.LastReactorCoolingToggleTime > 1f && PLInput.Instance.GetButtonUp(PLInput.EInputActionName.click))
					{
						// The panel does not flip itself. It follows only once
						// MyShipInfo.ReactorCoolingEnabled changes.
						PLServer.Instance.photonView.RPC("SetReactorCoolingStatus", PhotonTargets.All, MyShipInfo.ShipID, !MyShipInfo.ReactorCoolingEnabled);
						MyShipInfo.LastReactorCoolingToggleTime = Time.time;
						PLNetworkManager.Instance.MyLocalPawn.photonView.RPC("Anim_PullLever", PhotonTargets.Others);
					}
				}
			}
		}
		// Open and Close check IsOpen, so calling them every frame starts each animation only
		// once.
		if (ShouldBeActive)
		{
			Open();
		}
		else
		{
			Close();
		}
	}

	private void Open()
	{
		if (!IsOpen)
		{
			GetComponent<Animation>()[AnimationName].speed = 1f;
			GetComponent<Animation>()[AnimationName].time = 0f;
			GetComponent<Animation>().Play(AnimationName);
			IsOpen = true;
		}
	}

	private void Close()
	{
		if (IsOpen)
		{
			GetComponent<Animation>()[AnimationName].speed = -1f;
			GetComponent<Animation>()[AnimationName].time = GetComponent<Animation>()[AnimationName].length;
			GetComponent<Animation>().Play(AnimationName);
			IsOpen = false;
		}
	}

	public void SetShouldBeActive(bool inShouldBeActive)
	{
		ShouldBeActive = inShouldBeActive;
	}

	public bool GetShouldBeActive()
	{
		return ShouldBeActive;
	}
}
