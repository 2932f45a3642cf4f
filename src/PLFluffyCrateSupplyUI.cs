/*
 * Shows a ship's crate supply as world-space text near this object. Start finds the ship from a
 * parent ship info, falling back to a parent ship connection. Each frame Update hides the label
 * unless the local pawn is in first person, the starmap is closed and startup switch 0 is on. On
 * the first visible frame it builds the root and label under the ship's world canvas, then writes
 * current over maximum supply.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLFluffyCrateSupplyUI : MonoBehaviour
{
	private PLShipInfo MyShipInfo;

	public GameObject MyShipUIRootTransform;

	private Text SupplyLabel;

	private void Start()
	{
		MyShipInfo = GetComponentInParent<PLShipInfo>();
		if (MyShipInfo == null)
		{
			PLShipConnection componentInParent = GetComponentInParent<PLShipConnection>();
			if (componentInParent != null)
			{
				MyShipInfo = componentInParent.MyShip;
			}
		}
	}

	private void Update()
	{
		if (MyShipInfo == null)
		{
			return;
		}
		// Any one of these conditions hides the UI, and the camera mode string must be exactly
		// "LocalPawn".
		if (PLStarmap.Instance.IsActive || PLCameraSystem.Instance.CurrentCameraMode.GetModeString() != "LocalPawn" || MyShipInfo.StartupSwitchBoard == null || !MyShipInfo.StartupSwitchBoard.GetLateStatus(0) || PLNetworkManager.Instance.MyLocalPawn == null || PLNetworkManager.Instance.MyLocalPawn.ExteriorViewActive())
		{
			PLGlobal.SafeGameObjectSetActive(MyShipUIRootTransform, false);
			return;
		}
		PLGlobal.SafeGameObjectSetActive(MyShipUIRootTransform, true);
		if (MyShipUIRootTransform == null)
		{
			// The root is created lazily at this object's world position and scaled to 0.1, so the
			// 80-point text stays small in world space.
			MyShipUIRootTransform = new GameObject("PLFluffyCrateSupplyUIRoot", typeof(RectTransform));
			MyShipUIRootTransform.transform.SetParent(MyShipInfo.worldUiCanvas.transform);
			MyShipUIRootTransform.transform.position = base.transform.position;
			MyShipUIRootTransform.transform.localRotation = Quaternion.identity;
			MyShipUIRootTransform.transform.localScale = Vector3.one * 0.1f;
		}
		if (SupplyLabel == null)
		{
			SupplyLabel = new GameObject("SupplyLabel", typeof(Text)).GetComponent<Text>();
			SupplyLabel.transform.SetParent(MyShipUIRootTransform.transform);
			SupplyLabel.transform.localPosition = Vector3.zero;
			SupplyLabel.transform.localRotation = Quaternion.identity;
			SupplyLabel.transform.localScale = Vector3.one;
			SupplyLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 600f);
			SupplyLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 120f);
			SupplyLabel.font = PLGlobal.Instance.MainFontBold;
			SupplyLabel.fontSize = 80;
			SupplyLabel.alignment = TextAnchor.MiddleCenter;
		}
		// A supply of 3 with a maximum of 10 shows "3 / 10".
		SupplyLabel.text = MyShipInfo.FBCrateSupply + " / " + MyShipInfo.FBCrateSupplyMax;
	}
}
