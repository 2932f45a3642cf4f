/*
 * On each GUI pass while the in-game UI is visible, switches on the outside-world UI and its
 * piloting HUD whenever the local player is piloting and no other full-screen menu is in the way.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLPilotingHUD : PLOutsideHUD
{
	protected override void OnGUI()
	{
		base.OnGUI();
		if (PLInGameUI.Instance.UIIsHidden)
		{
			return;
		}
		GUI.color = Color.white;
		// Piloting means sitting in the captain's chair or having the camera in "Pilot" mode. The
		// HUD stays off while the tab menu or starmap is open, or while the item shop has trader
		// info.
		if ((PLNetworkManager.Instance.LocalPlayer.IsSittingInCaptainsChair() || PLCameraSystem.Instance.GetModeString() == "Pilot") && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive && !PLStarmap.Instance.IsActive && PLTabMenu.Instance.ItemShopMenu != null && PLTabMenu.Instance.ItemShopMenu.GetTraderInfo() == null)
		{
			PLUIOutsideWorldUI.Instance.Activate();
			PLUIOutsideWorldUI.Instance.ActivatePilotingHUD();
			return;
		}
	}

	protected override void Update()
	{
		base.Update();
	}

	protected Dictionary<int, float> TimeSinceProjRenderBegin = new Dictionary<int, float>();

	private float LastSpaceScrapListTime;

	private List<PLSpaceScrap> cachedSpaceScrapList = new List<PLSpaceScrap>();
}
