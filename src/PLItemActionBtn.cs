/*
 * Shows one action for an item and sends it over the network when clicked. Update recomputes
 * itemIsInLocalInventory every frame, and OnHoverOver uses that flag to decide whether to
 * brighten. OnClick sends the label text as the action name, along with the item's NetID, through
 * an ItemOnAction RPC to all clients.
 */
using System.Collections.Generic;
using Photon;
using UnityEngine;

public class PLItemActionBtn : UnityEngine.MonoBehaviour
{
	public string Action;

	public UILabel Label;

	public UISprite Sprite;

	public PLPawnItem Item;

	private bool itemIsInLocalInventory;

	private void Start()
	{
		OnHoverOut();
	}

	private void Update()
	{
		itemIsInLocalInventory = false;
		if (PLNetworkManager.Instance.LocalPlayer != null)
		{
			// The inventory comes back as a list of lists, and the scan stops at the first list
			// that holds the item.
			List<List<PLPawnItem>> allItems = PLNetworkManager.Instance.LocalPlayer.MyInventory.GetAllItems(true);
			foreach (List<PLPawnItem> item in allItems)
			{
				if (item.Contains(Item))
				{
					itemIsInLocalInventory = true;
					break;
				}
			}
		}
		if (Label != null)
		{
			if (itemIsInLocalInventory)
			{
				// The factor 9 times deltaTime closes about 15% of the gap per frame at 60 fps.
				Label.alpha = Mathf.Lerp(Label.alpha, 1f, Time.deltaTime * 9f);
			}
			else
			{
				Label.alpha = Mathf.Lerp(Label.alpha, 0.3f, Time.deltaTime * 9f);
			}
		}
	}

	public void OnHoverOver()
	{
		if (itemIsInLocalInventory)
		{
			if (Label != null)
			{
				// Alpha is saved and restored because assigning a colour would overwrite the
				// current fade.
				float alpha = Label.alpha;
				Label.color = Color.white;
				Label.alpha = alpha;
			}
			if (Sprite != null)
			{
				Sprite.color = Color.white;
			}
		}
	}

	public void OnHoverOut()
	{
		if (Label != null)
		{
			float alpha = Label.alpha;
			Label.color = Color.white * 0.85f;
			Label.alpha = alpha;
		}
		if (Sprite != null)
		{
			Sprite.color = Color.grey;
		}
	}

	public void OnClick()
	{
		if (Item != null && Label != null && PLNetworkManager.Instance.LocalPlayer != null)
		{
			PLNetworkManager.Instance.LocalPlayer.MyInventory.photonView.RPC("ItemOnAction", PhotonTargets.All, Item.NetID, Label.text);
		}
	}
}
