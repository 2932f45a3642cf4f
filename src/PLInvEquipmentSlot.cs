/*
 * Tracks one equipment slot in the tab-menu inventory and shares its hover and drag state through
 * the PLTabMenu singleton. Hover and drag handlers write Inv_HoverOverEquipmentIndex,
 * Inv_HoverOverSection and Inv_CurrentDraggedItem, and Update reads the dragged item to light the
 * outline. Slots with Index 0 or below never register hover or start a drag.
 */
using UnityEngine;

public class PLInvEquipmentSlot : MonoBehaviour
{
	public UILabel NameLabel;

	public UILabel IndexLabel;

	public UITexture Icon;

	public UISprite Outline;

	public int Index;

	public PLPawnItem Item;

	private bool IsMouseOver;

	private void Start()
	{
		OnHoverOut();
	}

	private void Update()
	{
		// The outline is white only while some item is being dragged and the pointer is over this
		// slot.
		if (PLTabMenu.Instance.Inv_CurrentDraggedItem != null && IsMouseOver)
		{
			Outline.color = Color.white;
		}
		else
		{
			Outline.color = Color.grey * 0.3f;
		}
	}

	public void OnHoverOver()
	{
		if (PLTabMenu.Instance != null && Index > 0)
		{
			PLTabMenu.Instance.Inv_HoverOverEquipmentIndex = Index;
			PLTabMenu.Instance.Inv_HoverOverSection = EInvHoverAreas.EQUIPMENT;
		}
		if (Index > 0)
		{
			IsMouseOver = true;
		}
	}

	public void OnHoverOut()
	{
		// The index is cleared only if it still names this slot, so it does not wipe another
		// slot's newer hover.
		if (PLTabMenu.Instance != null && PLTabMenu.Instance.Inv_HoverOverEquipmentIndex == Index)
		{
			PLTabMenu.Instance.Inv_HoverOverEquipmentIndex = -1;
		}
		IsMouseOver = false;
	}

	public void OnDragOut()
	{
		OnHoverOut();
		// A drag starts only while the click button is held and no other item is already being
		// dragged.
		if (PLTabMenu.Instance != null && Item != null && PLTabMenu.Instance.Inv_CurrentDraggedItem == null && Index > 0 && PLInput.Instance.GetButton(PLInput.EInputActionName.click))
		{
			PLTabMenu.Instance.Inv_HoverOverSection = EInvHoverAreas.EQUIPMENT;
			PLTabMenu.Instance.Inv_CurrentDraggedItem = Item;
		}
	}

	public void OnDragOver()
	{
		OnHoverOver();
		// Dragging back over the slot that owns the dragged item cancels the drag.
		if (PLTabMenu.Instance != null && Item == PLTabMenu.Instance.Inv_CurrentDraggedItem)
		{
			PLTabMenu.Instance.Inv_CurrentDraggedItem = null;
		}
	}
}
