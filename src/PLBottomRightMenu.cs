/*
 * Keeps a static list of bottom-right menu items that this component updates once per frame;
 * AddMenuItem runs an item's Start before listing it and ignores null or duplicate items.
 * MenuWidth is the panel width that item and sub-item layouts use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLBottomRightMenu : MonoBehaviour
{
	private void Start()
	{
	}

	public static void AddMenuItem(PLBottomRightMenuItem inItem)
	{
		if (inItem != null && !PLBottomRightMenu.MyMenuItems.Contains(inItem))
		{
			inItem.Start();
			PLBottomRightMenu.MyMenuItems.Add(inItem);
		}
	}

	public static void RemoveMenuItem(PLBottomRightMenuItem inItem)
	{
		if (PLBottomRightMenu.MyMenuItems.Contains(inItem))
		{
			PLBottomRightMenu.MyMenuItems.Remove(inItem);
		}
	}

	public static void ClearMenuItems()
	{
		PLBottomRightMenu.MyMenuItems.Clear();
	}

	private void Update()
	{
		foreach (PLBottomRightMenuItem plbottomRightMenuItem in PLBottomRightMenu.MyMenuItems)
		{
			if (plbottomRightMenuItem != null)
			{
				plbottomRightMenuItem.Update();
			}
		}
	}

	public static float MenuWidth = 330f;

	/// <summary>
	/// Static, so all instances share the items and the items outlive any single component;
	/// ClearMenuItems empties it.
	/// </summary>
	private static List<PLBottomRightMenuItem> MyMenuItems = new List<PLBottomRightMenuItem>();
}
