/*
 * Shows a ship component being dragged in the tab menu and carries out the drop. While a component
 * is held, the preview follows the mouse or the VR gaze pointer and shows its name, description
 * and level, in red if it is contraband. When the click is released, a compatible hovered slot
 * sends a rearrange request to the master client, but only if a sensor object on the player ship
 * allows component editing. The drag always ends on release.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.XR;

public class PLDraggedShipCompUI : MonoBehaviour
{
	public static PLDraggedShipCompUI Instance;

	public Image RightBGImage;

	public Text CompName;

	public Text CompDesc;

	public Text CompShortDesc;

	private RawImage m_RawImage;

	public PLShipComponent DraggedComponent;

	private void Awake()
	{
		Instance = this;
		m_RawImage = GetComponent<RawImage>();
	}

	private void Update()
	{
		if (DraggedComponent != null && !PLInput.Instance.GetButton(PLInput.EInputActionName.click))
		{
			// Set to true if any sensor object on the player ship allows component editing.
			bool flag = false;
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				List<PLSensorObject> allSensorObjects = PLEncounterManager.Instance.PlayerShip.GetAllSensorObjects();
				for (int i = 0; i < allSensorObjects.Count; i++)
				{
					PLSensorObject pLSensorObject = allSensorObjects[i];
					if (pLSensorObject != null && pLSensorObject.AllowsComponentEditing)
					{
						flag = true;
						break;
					}
				}
			}
			// A hovered slot qualifies if it matches the dragged component's slot type or is a
			// cargo or hidden cargo slot.
			if (PLTabMenu.Instance.HoverSCD != null && (DraggedComponent.ActualSlotType == PLTabMenu.Instance.HoverSCD.Slot.Type || PLTabMenu.Instance.HoverSCD.Slot.Type == ESlotType.E_COMP_CARGO || PLTabMenu.Instance.HoverSCD.Slot.Type == ESlotType.E_COMP_HIDDENCARGO))
			{
				PLShipComponent component = PLTabMenu.Instance.HoverSCD.Component;
				bool flag2 = flag;
				if (flag2)
				{
					// For an occupied slot, the swap needs the occupant to share the dragged
					// component's slot type, or both to sit in cargo. For an empty slot, the type
					// test is repeated.
					flag2 = ((component != null) ? ((component.ActualSlotType == DraggedComponent.ActualSlotType) || (component.InCargoSlot() && DraggedComponent.InCargoSlot())) : (PLTabMenu.Instance.HoverSCD.Slot.Type == DraggedComponent.ActualSlotType || PLTabMenu.Instance.HoverSCD.Slot.Type == ESlotType.E_COMP_CARGO || PLTabMenu.Instance.HoverSCD.Slot.Type == ESlotType.E_COMP_HIDDENCARGO));
				}
				if (flag2)
				{
					// Sends the ship ID, the dragged NetID, the target NetID or -1 for an empty
					// slot, the target slot type, the dragged visual slot type and the slot index.
					PLServer.Instance.photonView.RPC("CaptainRearrangeShipComponent", PhotonTargets.MasterClient, PLEncounterManager.Instance.PlayerShip.ShipID, DraggedComponent.NetID, (component != null) ? component.NetID : (-1), (int)PLTabMenu.Instance.HoverSCD.Slot.Type, (int)DraggedComponent.VisualSlotType, PLTabMenu.Instance.HoverSCD.SlotIndex);
				}
				else if (!flag)
				{
					// The error shows only when editing is not allowed; an incompatible target
					// with editing allowed is dropped silently.
					PLTabMenu.Instance.TimedErrorMsg = "Can't install/uninstall components without depot or shop";
				}
			}
			DraggedComponent = null;
			PLTabMenu.Instance.ClearSelectedSCD();
			EventSystem.current.SetSelectedGameObject(null);
		}
		if (DraggedComponent != null)
		{
			m_RawImage.enabled = true;
			RightBGImage.enabled = !PLTabMenu.Instance.ExpandedComponentView;
			if (XRSettings.enabled)
			{
				base.transform.position = OVRGazePointer.instance.transform.position;
			}
			else
			{
				// Offset from screen centre, divided by the menu scale, plus 60 to the right. With
				// 1920x1080, the mouse at (1060, 540) and scale 2, that gives (50, 0) + 60 = (110,
				// 0).
				base.transform.localPosition = new Vector3(60f, 0f, 0f) + (Input.mousePosition - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f)) / PLTabMenu.Instance.transform.localScale.x;
			}
			if (m_RawImage.texture != DraggedComponent.IconTexture())
			{
				m_RawImage.texture = DraggedComponent.IconTexture();
			}
			CompName.text = DraggedComponent.GetItemName();
			CompDesc.text = DraggedComponent.Desc;
			// Level is zero-based, so it is shown plus one.
			CompShortDesc.text = DraggedComponent.GetShortDesc() + "       LEVEL " + (DraggedComponent.Level + 1);
			if (DraggedComponent.Contraband)
			{
				CompName.color = Color.red;
				CompDesc.color = Color.red;
				CompShortDesc.color = Color.red;
			}
			else
			{
				CompName.color = Color.white;
				CompDesc.color = Color.white;
				CompShortDesc.color = Color.white;
			}
			if (!PLInput.Instance.GetButton(PLInput.EInputActionName.click))
			{
				DraggedComponent = null;
			}
		}
		else
		{
			m_RawImage.enabled = false;
			CompName.text = string.Empty;
			CompDesc.text = string.Empty;
			CompShortDesc.text = string.Empty;
			RightBGImage.enabled = false;
		}
	}
}
