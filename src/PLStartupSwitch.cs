using UnityEngine;
using UnityEngine.XR;

/// <summary>
/// One startup lever inside the ship. The local player pulls it by clicking it from within 5 units,
/// which flips lever SwitchID of Board for everyone (RPC "SetStartupSwitchStatus").
/// </summary>
public class PLStartupSwitch : MonoBehaviour
{
	public PLStartupSwitchBoard Board;

	/// <summary>
	/// 0 ship power, 1 warp core, 2 shields.
	/// </summary>
	public int SwitchID;

	public BoxCollider BoxCollider;

	private float LastSwitchPulledTime;

	private void Update()
	{
		if (PLNetworkManager.Instance.MyLocalPawn != null && Vector3.SqrMagnitude(PLNetworkManager.Instance.MyLocalPawn.transform.position - base.transform.position) < 25f && !PLTabMenu.Instance.TabMenuActive && !PLStarmap.Instance.IsActive)
		{
			RaycastHit raycastHit = new RaycastHit();
			Ray ray;
			if (XRSettings.enabled)
			{
				ray = new Ray(PLTabMenu.Instance.vrInputModule.rayTransform.position, PLTabMenu.Instance.vrInputModule.rayTransform.forward);
			}
			else
			{
				ray = PLCameraSystem.GetACamera().ScreenPointToRay(Input.mousePosition);
			}
			// The 0.25 second gap stops one click from pulling the lever twice.
			if (this.BoxCollider.Raycast(ray, out raycastHit, 8f) && PLInput.Instance.GetButtonUp(PLInput.EInputActionName.click) && Time.time - this.LastSwitchPulledTime > 0.25f)
			{
				this.LastSwitchPulledTime = Time.time;
				PLServer.Instance.photonView.RPC("SetStartupSwitchStatus", PhotonTargets.All, new object[]
				{
					this.Board.MyShipInfo.ShipID,
					this.SwitchID,
					!this.Board.GetStatus(this.SwitchID)
				});
				PLNetworkManager.Instance.MyLocalPawn.photonView.RPC("Anim_PullLever", PhotonTargets.Others, new object[0]);
			}
		}
	}
}
