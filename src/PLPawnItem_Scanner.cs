/*
 * Defines the scanner, a held pawn item shown by a prefab model. Setup spawns the model under the
 * target parent and keeps it hidden. OnActive requests the scanner camera, moves ZoomLevel on each
 * click and wrapping at MaxZoomLevel, and makes sure the model is under the target parent and
 * visible. OnInActive hides the model, and UnSetup destroys it. OnUpdate gives every child of the
 * model the pawn's layer, and VRPositionUpdate moves the model to a tracked hand when XR is on.
 */
using UnityEngine;
using UnityEngine.XR;

public class PLPawnItem_Scanner : PLPawnItem
{
	public PLPawnItem_Scanner()
	{
		// Held in the hands: it takes an item slot (ServerEquip) and can be the active item.
		CanBeEquipped = true;
		AIEffectiveRange = 200f;
		m_MarketPrice = 1500;
		MyUtilityType = EItemUtilityType.E_SCANNING;
	}

	public override string GetTypeString()
	{
		return "Scanner";
	}

	public override string GetItemName()
	{
		return "Сканер" + GetItemEnd();
	}

	/// <summary>
	/// The result is a scanner with only its item type set; neither the rarity nor the seed changes
	/// it.
	/// </summary>
	public static PLWare CreateRandom(float inRarity, int inSeed)
	{
		PLRand plrand = new PLRand(inSeed);
		PLPawnItem plpawnItem = new PLPawnItem_Scanner { PawnItemType = EPawnItemType.E_SCANNER };
		return plpawnItem;
	}

	public override GameObject GetVisualPrefab()
	{
		return PLGlobal.Instance.ScannerPrefab;
	}

	public override void VRPositionUpdate()
	{
		PLCameraMode_Pilot plcameraMode_Pilot = PLCameraSystem.Instance.CurrentCameraMode as PLCameraMode_Pilot;
		if (UnityEngine.XR.XRSettings.enabled)
		{
			// The model follows a hand only in the LocalPawn camera mode or in pilot camera mode
			// 3.
			if (PLCameraSystem.Instance.CurrentCameraMode.GetModeString() == "LocalPawn" || 
				(plcameraMode_Pilot != null && plcameraMode_Pilot.CameraMode == 3))
			{
				if (this.MyItemInstance != null)
				{
					// A zero vector counts as no hand position. With left-hand equip off or no
					// left-hand data, the right hand is used; if both are zero, the model stays
					// where it is.
					if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("LeftHandEquip") == 1 && PLInput.Instance.GetLeftHandPositionVRMotion() != Vector3.zero)
					{
						this.MyItemInstance.transform.position = PLCameraSystem.Instance.LeftHandItemTransform.position;
						this.MyItemInstance.transform.rotation = PLCameraSystem.Instance.LeftHandItemTransform.rotation;
					} 
					else if (PLInput.Instance.GetRightHandPositionVRMotion() != Vector3.zero)
					{
						this.MyItemInstance.transform.position = PLCameraSystem.Instance.RightHandItemTransform.position;
						this.MyItemInstance.transform.rotation = PLCameraSystem.Instance.RightHandItemTransform.rotation;
					}
				}
			}
		}
	}
	public override void OnInActive()
	{
		base.OnInActive();
		if (this.MyItemInstance != null && this.MyItemInstance.gameObject.activeSelf)
		{
			this.MyItemInstance.gameObject.SetActive(false);
		}
	}

	public override void OnActive()
	{
		base.OnActive();
		PLGlobal.Instance.RequestScannerCamera();
		if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.click))
		{
			// The modulo below makes zoom wrap; with MaxZoomLevel 3, clicks cycle 0, 1, 2, 0.
			this.ZoomLevel++;
		}
		this.ZoomLevel %= this.MaxZoomLevel;
		if (this.MyItemInstance != null)
		{
			// The model is reparented only if it has moved to another parent, and its local offset
			// is then set to zero so it sits exactly at the target.
			if (this.MyItemInstance.transform.parent != base.GetTargetParentTransform())
			{
				this.MyItemInstance.transform.parent = base.GetTargetParentTransform();
				this.MyItemInstance.transform.localPosition = Vector3.zero;
				this.MyItemInstance.transform.localRotation = Quaternion.identity;
			}
			if (!this.MyItemInstance.gameObject.activeSelf)
			{
				this.MyItemInstance.gameObject.SetActive(true);
			}
		}
	}

	public override void UnSetup()
	{
		base.UnSetup();
		if (this.MyItemInstance != null)
		{
			UnityEngine.Object.Destroy(this.MyItemInstance.gameObject);
			this.MyItemInstance = null;
			// EquipID goes back to -1 only when a model existed to destroy.
			this.EquipID = -1;
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (this.MyItemInstance != null)
		{
			// Child transforms are found once and found again when the cache is empty or its first
			// entry has been destroyed.
			if (this.gunChildTransforms == null || this.gunChildTransforms.Length == 0 || this.gunChildTransforms[0] == null)
			{
				this.gunChildTransforms = this.MyItemInstance.gameObject.GetComponentsInChildren<Transform>();
			}
			foreach (Transform transform in this.gunChildTransforms)
			{
				if (transform != null)
				{
					transform.gameObject.layer = this.MySetupPawn.gameObject.layer;
				}
			}
		}
	}

	public override void Setup(PLPawn inPawn, PLPawnInventory inInventory)
	{
		// With a null pawn, neither the base setup nor the model spawn happens.
		if (inPawn != null)
		{
			base.Setup(inPawn, inInventory);
			if (this.MyItemInstance == null)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.GetVisualPrefab(), base.GetTargetParentTransform().position, base.GetTargetParentTransform().rotation);
				gameObject.transform.parent = base.GetTargetParentTransform();
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localRotation = Quaternion.identity;
				this.MyItemInstance = gameObject.GetComponent<PLPawnItemInstance>();
				// The model is hidden when it spawns, and OnActive shows it when the item becomes
				// active.
				this.MyItemInstance.gameObject.SetActive(false);
			}
		}
	}

	public PLPawnItemInstance MyItemInstance;

	public int ZoomLevel;

	public int MaxZoomLevel = 3;

	private Transform[] gunChildTransforms;
}
