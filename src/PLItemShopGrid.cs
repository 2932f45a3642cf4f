/*
 * Orders shop item rows by the menu's SortMode. Mode 0 sorts by item name, mode 1 by short
 * description, and any other value by price.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLItemShopGrid : UIGrid
{
	public PLItemShopMenu ItemShopMenu;

	protected override void Sort(List<Transform> list)
	{
		base.Sort(list);
		// This sort runs after base.Sort and replaces its order.
		list.Sort((Transform p1, Transform p2) => 
		{
			PLShopItemDisplay wareFromTransform = GetWareFromTransform(p1);
			PLShopItemDisplay wareFromTransform2 = GetWareFromTransform(p2);
			if (wareFromTransform != null && wareFromTransform2 != null && ItemShopMenu != null)
			{
				if (ItemShopMenu.SortMode == 0)
				{
					return wareFromTransform.GetItemName().CompareTo(wareFromTransform2.GetItemName());
				}
				if (ItemShopMenu.SortMode == 1)
				{
					return wareFromTransform.GetShortDesc().CompareTo(wareFromTransform2.GetShortDesc());
				}
				// Each row's price is taken for its own IsSellView flag.
				return wareFromTransform.GetPrice(wareFromTransform.IsSellView).CompareTo(wareFromTransform2.GetPrice(wareFromTransform2.IsSellView));
			}
			else
			{
				// The rows fall back to x position when either has no PLShopItemDisplay or no menu
				// is set.
				Vector3 position = p1.position;
				return position.x.CompareTo(p2.position.x);
			}
		}
		);
	}

	private PLShopItemDisplay GetWareFromTransform(Transform inTransform)
	{
		return inTransform.GetComponent<PLShopItemDisplay>();
	}
}
