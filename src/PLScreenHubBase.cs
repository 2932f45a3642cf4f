/*
 * Manages a group of in-world UI screens. Each frame it shows the screen root only when the local
 * player is at the location this hub belongs to. It also spreads the roots of all hubs along the Y
 * axis so they do not overlap. A static list holds every hub, and a hub's place in that list sets
 * its root's height. Screens are shown only when a renderer is drawing them, or drawing a cloned
 * copy of them. Destroying the hub frees its render texture and its screen root.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLScreenHubBase : MonoBehaviour
{
	private void Start()
	{
		if (this.ScreenThemeAtlas == null)
		{
			this.ScreenThemeAtlas = PLGlobal.Instance.SquareThemeAtlas;
		}
		// Destroyed Unity objects compare equal to null, so this sweep removes hubs that were
		// destroyed without being taken off the list. Decrementing i after RemoveAt makes the loop
		// check the element that moved into the freed slot.
		PLScreenHubBase.AllScreenHubs.Add(this);
		for (int i = 0; i < PLScreenHubBase.AllScreenHubs.Count; i++)
		{
			if (PLScreenHubBase.AllScreenHubs[i] == null)
			{
				PLScreenHubBase.AllScreenHubs.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Returns the live static list itself, so callers see later adds and removals and can change
	/// it.
	/// </summary>
	public static List<PLScreenHubBase> GetAllScreenHubs()
	{
		return PLScreenHubBase.AllScreenHubs;
	}

	private void OnDestroy()
	{
		if (this.LoadedScreenRenderTexture != null)
		{
			this.LoadedScreenRenderTexture.Release();
			this.LoadedScreenRenderTexture = null;
		}
		if (this.ScreenRoot != null)
		{
			UnityEngine.Object.Destroy(this.ScreenRoot.gameObject);
			this.ScreenRoot = null;
		}
	}

	private void OnDisable()
	{
		// The lines are toggled only when both are assigned. Checking activeSelf first avoids
		// calling SetActive when nothing would change.
		if (this.HorizontalMouseLine != null && this.VerticalMouseLine != null)
		{
			if (this.HorizontalMouseLine.gameObject.activeSelf)
			{
				this.HorizontalMouseLine.gameObject.SetActive(false);
			}
			if (this.VerticalMouseLine.gameObject.activeSelf)
			{
				this.VerticalMouseLine.gameObject.SetActive(false);
			}
		}
	}

	private void OnEnable()
	{
		if (this.HorizontalMouseLine != null && this.VerticalMouseLine != null)
		{
			if (!this.HorizontalMouseLine.gameObject.activeSelf)
			{
				this.HorizontalMouseLine.gameObject.SetActive(true);
			}
			if (!this.VerticalMouseLine.gameObject.activeSelf)
			{
				this.VerticalMouseLine.gameObject.SetActive(true);
			}
		}
	}

	private void LateUpdate()
	{
		bool flag = false;
		// The root is visible if any of the optional ship, TLI or BSO matches the local player's
		// current location. OptionalTLI has no null check, but MyCurrentTLI is non-null in this
		// branch, so a null OptionalTLI never matches.
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI != null)
		{
			if (this.OptionalShipInfo != null && this.OptionalShipInfo == PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo)
			{
				flag = true;
			}
			if (this.OptionalTLI == PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI)
			{
				flag = true;
			}
			if (this.OptionalBSO != null && this.OptionalBSO == PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyBSO)
			{
				flag = true;
			}
		}
		// An open starmap hides the root, whatever the match above found.
		if (PLStarmap.Instance.IsActive)
		{
			flag = false;
		}
		if (this.ScreenRoot != null)
		{
			PLGlobal.SafeGameObjectSetActive(this.ScreenRoot.gameObject, flag);
			int index = PLScreenHubBase.AllScreenHubs.IndexOf(this);
			// Each hub gets its own 1024-unit slot on Y. For example, the hub at index 2 sits at y
			// = 2048. A hub missing from the list gets index -1 and sits at y = -1024.
			Vector3 vector = new Vector3(0f, index * 1024f, 0f);
			if (this.ScreenRoot.transform.position != vector)
			{
				this.ScreenRoot.transform.position = vector;
			}
		}
		foreach (PLUIScreen pluiscreen in this.AllScreens)
		{
			// On average each original screen is checked about once every eight frames. This
			// spreads the cost of the inner loop over clone screens.
			if (!(pluiscreen == null) && !pluiscreen.IsClonedScreen && UnityEngine.Random.Range(0, 8) == 0)
			{
				bool flag2 = pluiscreen.MyRenderer != null && pluiscreen.MyRenderer.enabled;
				// A clone counts only if it belongs to this hub, is flagged as a clone and targets
				// the same screen ID. The panel stays active if any one of these clones is being
				// rendered.
				foreach (PLClonedScreen plclonedScreen in PLClonedScreen.AllClonedScreens)
				{
					if (!(plclonedScreen == null) && !(plclonedScreen == pluiscreen) && !(plclonedScreen.MyScreenHubBase != this) && plclonedScreen.IsClonedScreen && plclonedScreen.GetTargetScreenID() == pluiscreen.GetTargetScreenID())
					{
						flag2 |= (plclonedScreen.MyRenderer != null && plclonedScreen.MyRenderer.enabled);
					}
				}
				if (pluiscreen.MyRootPanel != null)
				{
					if (pluiscreen.MyRootPanel.gameObject.activeSelf != flag2)
					{
						pluiscreen.MyRootPanel.gameObject.SetActive(flag2);
					}
				}
				else
				{
					Debug.Log("screen.MyRootPanel is NULL!");
				}
			}
		}
	}

	private static List<PLScreenHubBase> AllScreenHubs = new List<PLScreenHubBase>();

	public RenderTexture LoadedScreenRenderTexture;

	public UIRoot ScreenRoot;

	public UICamera ScreenCamera;

	public UIPanel ScreenRootPanel;

	public UITexture HorizontalMouseLine;

	public UITexture VerticalMouseLine;

	public UIPanel MousePanel;

	public int ScreenNumber = 16;

	public List<PLUIScreen> AllScreens = new List<PLUIScreen>();

	public PLShipInfo OptionalShipInfo;

	public PLBoardableSpaceObject OptionalBSO;

	public PLTeleportationLocationInstance OptionalTLI;

	public UIAtlas ScreenThemeAtlas;

	public Camera MyCamera;
}
