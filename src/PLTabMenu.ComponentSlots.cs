/*
 * Sorts ship component slot types into the tab menu's UI grids and tracks which component display
 * the pointer is hovering. GetComponentParent puts each slot type into one of five grids and
 * returns that grid's transform and index. GetComponentAtSlotID finds a component by its sort
 * position. The pointer handlers set and clear the shared HoverSCD.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
public partial class PLTabMenu : MonoBehaviour
{
	private Transform GetComponentParent(ESlotType inSlotType, out int transformIndex)
	{
		switch (inSlotType)
		{
		case ESlotType.E_COMP_SHLD:
		case ESlotType.E_COMP_WARP:
		case ESlotType.E_COMP_REACTOR:
		case ESlotType.E_COMP_HULL:
		case ESlotType.E_COMP_O2:
		case ESlotType.E_COMP_HULLPLATING:
		case ESlotType.E_COMP_CAPTAINS_CHAIR:
		case ESlotType.E_COMP_SALVAGE_SYSTEM:
			transformIndex = 0;
			return ShipComponentsGrid_Basics;
		case ESlotType.E_COMP_SENS:
		case ESlotType.E_COMP_CPU:
		case ESlotType.E_COMP_PROGRAM:
		case ESlotType.E_COMP_SENSORDISH:
		case ESlotType.E_COMP_CLOAKING_SYS:
			transformIndex = 1;
			return ShipComponentsGrid_Computer;
		case ESlotType.E_COMP_TURRET:
		case ESlotType.E_COMP_MAINTURRET:
		case ESlotType.E_COMP_NUCLEARDEVICE:
		case ESlotType.E_COMP_TRACKERMISSILE:
		case ESlotType.E_COMP_AUTO_TURRET:
			transformIndex = 2;
			return ShipComponentsGrid_Weapons;
		case ESlotType.E_COMP_CARGO:
		case ESlotType.E_COMP_HIDDENCARGO:
		case ESlotType.E_COMP_FB_RECIPE:
		case ESlotType.E_COMP_BISCUIT_BOMB:
			transformIndex = 3;
			return ShipComponentsGrid_Cargo;
		case ESlotType.E_COMP_THRUSTER:
		case ESlotType.E_COMP_INERTIA_THRUSTER:
		case ESlotType.E_COMP_MANEUVER_THRUSTER:
			transformIndex = 4;
			return ShipComponentsGrid_Thrusters;
		// Unlisted slot types give index -1 and a null parent, so callers must check both.
		default:
			transformIndex = -1;
			return null;
		}
	}

	private PLShipComponent GetComponentAtSlotID(PLSlot slot, int slotIndex)
	{
		foreach (PLShipComponent component in slot)
		{
			// The first match wins, and an empty slot or an unmatched SortID yields null.
			if (component.SortID == slotIndex)
			{
				return component;
			}
		}
		return null;
	}

	private void PointerEnter_SCD(PLTabMenu.ShipComponentDisplay scd)
	{
		// The component being dragged never becomes the hover target.
		if (scd.Component != PLDraggedShipCompUI.Instance.DraggedComponent)
		{
			this.HoverSCD = scd;
			this.LastHoverSCDSetTime = Time.frameCount;
			scd.Image.color = Color.white;
		}
	}

	private void PointerExit_SCD(PLTabMenu.ShipComponentDisplay scd)
	{
		// Leaving an older display after entering a newer one keeps the newer hover.
		if (scd == this.HoverSCD)
		{
			this.HoverSCD = null;
		}
	}
}
