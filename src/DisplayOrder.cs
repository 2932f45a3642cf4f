/*
 * Bundles a text label, five preallocated image slots, a root object and transform, a display
 * type, a delete flag and a player.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayOrder
{
	public Text LeftLabel;

	public Image[] RightTextures = new Image[5];

	public GameObject Root;

	public RectTransform RootWidget;

	public EAIPriorityListDisplayed MyType;

	public bool ShouldDelete;

	public PLPlayer MyPlayer;
}
