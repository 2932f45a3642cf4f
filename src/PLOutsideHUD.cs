/*
 * Base for HUDs drawn over the outside view of a ship. Start loads the targeting-corner and
 * warp-destination textures from Resources. OnGUI activates the outside-world UI only on repaint
 * events, while an encounter exists, and while neither the tab menu, the starmap nor the hidden-UI
 * mode is in effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLOutsideHUD : MonoBehaviour
{
	private void Start()
	{
		this.TargetCorner = (Texture2D)Resources.Load("targetingCorner");
		this.WarpDestIcon = (Texture2D)Resources.Load("warp_dest");
	}

	protected virtual void Update()
	{
	}

	protected virtual void OnGUI()
	{
		if (Event.current.type != EventType.Repaint || PLEncounterManager.Instance.GetCPEI() == null || PLTabMenu.Instance == null || PLTabMenu.Instance.TabMenuActive || PLInGameUI.Instance.UIIsHidden || PLStarmap.Instance.IsActive)
		{
			return;
		}
		PLUIOutsideWorldUI.Instance.Activate();
	}

	public PLShipInfoBase MyShipInfo;

	protected Texture2D TargetCorner;

	protected Texture2D WarpDestIcon;

	protected Rect[] CornerOffsetRects;

	/// <summary>
	/// Maps an integer key to a time value; it is only read and written by subclasses.
	/// </summary>
	protected Dictionary<int, float> TimeSinceTargetRenderBegin = new Dictionary<int, float>();
}
