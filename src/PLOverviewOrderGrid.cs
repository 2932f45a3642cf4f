/*
 * A grid that orders its children by the MyType of the DisplayOrder whose Root matches each
 * transform, found in PLTabMenu.Instance.Overview_AllDisplayedOrders. Children with no matching
 * order go last.
 */
using System.Collections.Generic;
using UnityEngine;
public class PLOverviewOrderGrid : global::UIGrid
{
	protected override void Sort(List<Transform> list)
	{
		// The base ordering runs first and this sort then replaces it. List.Sort is not stable, so
		// entries with equal MyType may not keep the base order.
		base.Sort(list);
		list.Sort(delegate(Transform p1, Transform p2)
		{
			DisplayOrder orderFromTransform = GetOrderFromTransform(p1);
			DisplayOrder orderFromTransform2 = GetOrderFromTransform(p2);
			if (orderFromTransform != null && orderFromTransform2 != null)
			{
				int myType = (int)orderFromTransform.MyType;
				int num = (int)orderFromTransform2.MyType;
				return myType.CompareTo(num);
			}
			// Transforms without an order are placed after those that have one.
			if (orderFromTransform == null)
			{
				return (orderFromTransform2 == null) ? 0 : 1;
			}
			return -1;
		});
	}

	private DisplayOrder GetOrderFromTransform(Transform inTransform)
	{
		foreach (DisplayOrder allDisplayedOrder in global::PLTabMenu.Instance.Overview_AllDisplayedOrders)
		{
			if (allDisplayedOrder != null && allDisplayedOrder.Root != null && allDisplayedOrder.Root.transform == inTransform)
			{
				return allDisplayedOrder;
			}
		}
		return null;
	}
}
