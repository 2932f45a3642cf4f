/*
 * Row for one pawn item in the tab-menu inventory, reporting hover and drag state to
 * PLTabMenu.Instance. Hovering highlights the row and records the item as Inv_HoveringOverItem,
 * tagged as local inventory or target inventory. Dragging out with click held makes it
 * Inv_CurrentDraggedItem, and dragging back over the same row clears that. Each frame the label
 * fades toward half alpha while its item is dragged, and back to full otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLTabMenu_InvItem : MonoBehaviour
{
	private UILabel m_Label;

	private UITexture m_BG;

	private PLPawnItem m_Item;

	public PLPawnItem Item
	{
		get
		{
			return this.m_Item;
		}
		set
		{
			this.m_Item = value;
		}
	}

	private void Start()
	{
		this.m_Label = base.GetComponent<UILabel>();
		this.m_BG = base.GetComponentInChildren<UITexture>();
		this.OnHoverOut();
	}

	private void Update()
	{
		if (this.Item != null)
		{
			float targetAlpha = 1f;
			if (PLTabMenu.Instance != null && this.Item == PLTabMenu.Instance.Inv_CurrentDraggedItem)
			{
				targetAlpha = 0.5f;
			}
			// Lerp by deltaTime × 9 eases the alpha. At 60 fps each frame closes about 15% of the
			// gap.
			this.m_Label.alpha = Mathf.Lerp(this.m_Label.alpha, targetAlpha, Time.deltaTime * 9f);
		}
	}

	public void OnHoverOver()
	{
		if (this.m_Label != null)
		{
			// Setting color also sets alpha, so the current alpha is saved and restored to keep
			// the drag fade.
			float alpha = this.m_Label.alpha;
			this.m_Label.color = Color.black;
			this.m_Label.alpha = alpha;
		}
		if (this.m_BG != null)
		{
			this.m_BG.color = Color.white;
		}
		if (PLTabMenu.Instance != null && this.Item != null)
		{
			// The item counts as LOCAL if any list from the local player's GetAllItems(false)
			// holds it. Otherwise it is TARGET_INV, which includes the case where there is no
			// local player.
			bool isLocalItem = false;
			if (PLNetworkManager.Instance.LocalPlayer != null)
			{
				foreach (List<PLPawnItem> itemList in PLNetworkManager.Instance.LocalPlayer.MyInventory.GetAllItems(false))
				{
					if (itemList.Contains(this.Item))
					{
						isLocalItem = true;
						break;
					}
				}
			}
			if (isLocalItem)
			{
				PLTabMenu.Instance.Inv_HoverOverSection = EInvHoverAreas.LOCAL;
			}
			else
			{
				PLTabMenu.Instance.Inv_HoverOverSection = EInvHoverAreas.TARGET_INV;
			}
			PLTabMenu.Instance.Inv_HoveringOverItem = this.Item;
		}
	}

	public void OnDragOut()
	{
		this.OnHoverOut();
		// A drag starts only when nothing else is being dragged and the click button is still
		// held.
		if (PLTabMenu.Instance != null && this.Item != null && PLTabMenu.Instance.Inv_CurrentDraggedItem == null && PLInput.Instance.GetButton(PLInput.EInputActionName.click))
		{
			bool isLocalItem = false;
			if (PLNetworkManager.Instance.LocalPlayer != null)
			{
				foreach (List<PLPawnItem> itemList in PLNetworkManager.Instance.LocalPlayer.MyInventory.GetAllItems(false))
				{
					if (itemList.Contains(this.Item))
					{
						isLocalItem = true;
						break;
					}
				}
			}
			if (isLocalItem)
			{
				PLTabMenu.Instance.Inv_HoverOverSection = EInvHoverAreas.LOCAL;
			}
			else
			{
				PLTabMenu.Instance.Inv_HoverOverSection = EInvHoverAreas.TARGET_INV;
			}
			PLTabMenu.Instance.Inv_CurrentDraggedItem = this.Item;
		}
	}

	public void OnDragOver()
	{
		this.OnHoverOver();
		// Dragging back over the row whose item is being dragged clears Inv_CurrentDraggedItem.
		if (PLTabMenu.Instance != null && this.Item == PLTabMenu.Instance.Inv_CurrentDraggedItem)
		{
			PLTabMenu.Instance.Inv_CurrentDraggedItem = null;
		}
	}

	public void OnHoverOut()
	{
		if (this.m_Label != null)
		{
			float alpha = this.m_Label.alpha;
			this.m_Label.color = Color.white;
			this.m_Label.alpha = alpha;
		}
		if (this.m_BG != null)
		{
			this.m_BG.color = Color.black;
		}
		// The hover item is cleared only if it is still this row's, so another row's hover is left
		// in place.
		if (PLTabMenu.Instance != null && this.Item == PLTabMenu.Instance.Inv_HoveringOverItem)
		{
			PLTabMenu.Instance.Inv_HoveringOverItem = null;
		}
	}
}
