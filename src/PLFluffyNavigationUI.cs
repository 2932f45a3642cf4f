/*
 * Draws a radar-style navigation display on the ship's world-space canvas, with the current sector
 * and nearby neighbouring sectors placed as icons around a player-ship icon and a rotating sweep
 * line. Each visible frame, Update builds any missing UI pieces and calls ShowNavUIForSector for
 * every sector close enough. That call creates the sector's element or stamps it as active.
 * Elements that stop being stamped fade out and are destroyed, and the others brighten when the
 * sweep passes their bearing. The master client flags sectors holding a boardable ship type, and
 * OnPhotonSerializeView sends those sector IDs to other clients, who use the received list
 * instead. UpdateDWLs keeps one white line from the centre to each flagged sector and deletes
 * lines whose sector no longer qualifies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PLFluffyNavigationUI : PLMonoBehaviour
{
	/// <summary>
	/// Finds the ship this display belongs to: first a PLShipInfo in the parents, otherwise the
	/// ship of a parent PLShipConnection. If neither is found, MyShipInfo stays null and Update
	/// exits at once every frame.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		this.boardableTypes = PLNetworkManager.GetBoardableShipTypesForFactionID(-1);
		this.MyShipInfo = base.GetComponentInParent<PLShipInfo>();
		if (this.MyShipInfo == null)
		{
			PLShipConnection componentInParent = base.GetComponentInParent<PLShipConnection>();
			if (componentInParent != null)
			{
				this.MyShipInfo = componentInParent.MyShip;
			}
		}
	}

	/// <summary>
	/// Linear search for the line with exactly this from/to sector pair, skipping null entries;
	/// returns null when none matches so the caller creates one.
	/// </summary>
	private PLStarmap.DisplayWarpLine GetDisplayWarpLine(int fromSectorID, int toSectorID)
	{
		int i = 0;
		while (i < this.AllDisplayLines.Count)
		{
			PLStarmap.DisplayWarpLine displayWarpLine = this.AllDisplayLines[i];
			if (displayWarpLine == null || displayWarpLine.ToSectorID != toSectorID || displayWarpLine.FromSectorID != fromSectorID)
			{
				i++;
			}
			else
			{
				return displayWarpLine;
			}
		}
		return null;
	}

	/// <summary>
	/// processedDWLs and DWLSToDelete are reused buffers cleared on each call. A line is kept only
	/// if a displayed element with a potential customer, other than the current sector, touched it
	/// this call. Every other line has its GameObject destroyed and is dropped from
	/// AllDisplayLines.
	/// </summary>
	private void UpdateDWLs()
	{
		this.processedDWLs.Clear();
		this.DWLSToDelete.Clear();
		foreach (PLFluffyNavigationUI.NavSectorUIElement navSectorUIElement in this.DisplayedNavUIElements)
		{
			if (navSectorUIElement != null && navSectorUIElement.HasPotentialCustomer)
			{
				PLSectorInfo sector = navSectorUIElement.Sector;
				if (sector != null && sector != PLServer.GetCurrentSector())
				{
					PLStarmap.DisplayWarpLine displayWarpLine = this.GetDisplayWarpLine(PLServer.GetCurrentSector().ID, sector.ID);
					if (displayWarpLine == null)
					{
						// New line image with its pivot at the top-left corner and 10 units thick;
						// its length and angle are set below on every call.
						displayWarpLine = new PLStarmap.DisplayWarpLine();
						displayWarpLine.FromSectorID = PLServer.GetCurrentSector().ID;
						displayWarpLine.ToSectorID = sector.ID;
						GameObject gameObject = new GameObject("dwl", new Type[]
						{
							typeof(Image)
						});
						gameObject.transform.SetParent(this.DWLRootTransform);
						gameObject.transform.localPosition = Vector3.zero;
						gameObject.transform.localScale = Vector3.one;
						displayWarpLine.Line = gameObject.GetComponent<Image>();
						displayWarpLine.Line.GetComponent<RectTransform>().pivot = new Vector2(0f, 1f);
						displayWarpLine.Line.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 10f);
						displayWarpLine.Line.color = Color.white;
						this.AllDisplayLines.Add(displayWarpLine);
					}
					// b points from the element back toward the centre. The width is set to the
					// element's distance from the centre so the line spans the gap, and the line's
					// alpha follows the element's fade.
					Vector3 b = -navSectorUIElement.Root.transform.localPosition.normalized;
					displayWarpLine.Line.transform.localRotation = Quaternion.LookRotation(b) * Quaternion.Euler(0f, 90f, 0f);
					displayWarpLine.Line.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, navSectorUIElement.Root.transform.localPosition.magnitude);
					displayWarpLine.Line.color = PLInGameUI.FromAlpha(Color.white, navSectorUIElement.Alpha);
					this.processedDWLs.Add(displayWarpLine);
				}
			}
		}
		for (int i = 0; i < this.AllDisplayLines.Count; i++)
		{
			PLStarmap.DisplayWarpLine displayWarpLine2 = this.AllDisplayLines[i];
			if (displayWarpLine2 != null && !this.processedDWLs.Contains(displayWarpLine2))
			{
				this.DWLSToDelete.Add(displayWarpLine2);
			}
		}
		foreach (PLStarmap.DisplayWarpLine displayWarpLine3 in this.DWLSToDelete)
		{
			UnityEngine.Object.Destroy(displayWarpLine3.Line.gameObject);
			this.AllDisplayLines.Remove(displayWarpLine3);
		}
	}

	/// <summary>
	/// Sectors count as near when their squared distance from the current sector is under 0.013, a
	/// distance of about 0.114. Update multiplies offsets by 4000, so a shown sector lands at most
	/// about 456 units from the centre, before jitter.
	/// </summary>
	private bool ShouldShowSector(PLSectorInfo sector)
	{
		float num = Vector3.SqrMagnitude(sector.Position - PLServer.GetCurrentSector().Position);
		return num < 0.013f;
	}

	protected override void Update()
	{
		base.Update();
		if (this.MyShipInfo == null || PLServer.Instance == null)
		{
			return;
		}
		// The display is shown only in the "LocalPawn" camera mode and once the ship's startup
		// switchboard reports late status 0; otherwise the whole root is hidden and nothing else
		// runs.
		if (PLCameraSystem.Instance.CurrentCameraMode == null || !(PLCameraSystem.Instance.CurrentCameraMode.GetModeString() == "LocalPawn") || this.MyShipInfo.StartupSwitchBoard == null || !this.MyShipInfo.StartupSwitchBoard.GetLateStatus(0))
		{
			PLGlobal.SafeGameObjectSetActive(this.MyShipUIRootTransform, false);
			return;
		}
		PLGlobal.SafeGameObjectSetActive(this.MyShipUIRootTransform, true);
		// The UI pieces are built lazily, each behind its own null check, so any piece that is
		// missing is rebuilt on the next visible frame.
		if (this.MyShipUIRootTransform == null)
		{
			this.MyShipUIRootTransform = new GameObject("FluffyNavUIRoot", new Type[]
			{
				typeof(RectTransform)
			});
			this.MyShipUIRootTransform.transform.SetParent(this.MyShipInfo.worldUiCanvas.transform);
			this.MyShipUIRootTransform.transform.position = base.transform.position;
			this.MyShipUIRootTransform.transform.localRotation = Quaternion.identity;
			// The root is scaled to 0.1, so every size and offset given to its children below is
			// shrunk tenfold in world space.
			this.MyShipUIRootTransform.transform.localScale = Vector3.one * 0.1f;
		}
		if (this.PlayerShipIcon == null)
		{
			this.PlayerShipIcon = new GameObject("PlayerShipIcon", new Type[]
			{
				typeof(Image)
			}).GetComponent<Image>();
			this.PlayerShipIcon.transform.SetParent(this.MyShipUIRootTransform.transform);
			this.PlayerShipIcon.transform.localPosition = Vector3.zero;
			this.PlayerShipIcon.transform.localRotation = Quaternion.identity;
			this.PlayerShipIcon.transform.localScale = Vector3.one;
			this.PlayerShipIcon.sprite = PLGlobal.Instance.PlayerShipViewSprite;
			this.PlayerShipIcon.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 50f);
			this.PlayerShipIcon.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 100f);
		}
		if (this.RadarLine == null)
		{
			this.RadarLine = new GameObject("RadarLine", new Type[]
			{
				typeof(Image)
			}).GetComponent<Image>();
			this.RadarLine.transform.SetParent(this.MyShipUIRootTransform.transform);
			this.RadarLine.transform.localPosition = Vector3.zero;
			this.RadarLine.transform.localRotation = Quaternion.identity;
			this.RadarLine.transform.localScale = new Vector3(1f, 1f, 1f);
			this.RadarLine.sprite = PLGlobal.Instance.RadarLineSprite;
			this.RadarLine.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1024f);
			this.RadarLine.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 1024f);
		}
		if (this.DWLRootTransform == null)
		{
			this.DWLRootTransform = new GameObject("DWLRootTransform", new Type[]
			{
				typeof(RectTransform)
			}).transform;
			this.DWLRootTransform.SetParent(this.MyShipUIRootTransform.transform);
			this.DWLRootTransform.position = base.transform.position;
			this.DWLRootTransform.localRotation = Quaternion.identity;
			this.DWLRootTransform.localScale = Vector3.one;
		}
		if (this.CurrentSector_Stats == null)
		{
			GameObject gameObject = new GameObject("CurrentSector_Stats", new Type[]
			{
				typeof(Text)
			});
			gameObject.transform.SetParent(this.MyShipUIRootTransform.transform);
			gameObject.transform.localPosition = new Vector3(0f, -400f, 0f);
			gameObject.transform.localRotation = Quaternion.identity;
			gameObject.transform.localScale = Vector3.one;
			this.CurrentSector_Stats = gameObject.GetComponent<Text>();
			this.CurrentSector_Stats.font = PLGlobal.Instance.MainFont;
			this.CurrentSector_Stats.fontSize = 20;
			this.CurrentSector_Stats.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 400f);
			this.CurrentSector_Stats.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
			this.CurrentSector_Stats.alignment = TextAnchor.MiddleCenter;
		}
		if (PLEncounterManager.Instance.PlayerShip != null)
		{
			// Turns the ship icon by the negative yaw of the player ship's exterior, so the icon
			// follows the ship's heading.
			this.PlayerShipIcon.transform.localRotation = Quaternion.Euler(0f, 0f, -PLEncounterManager.Instance.PlayerShip.Exterior.transform.rotation.eulerAngles.y);
		}
		PLSectorInfo currentSector = PLServer.GetCurrentSector();
		// Sector icons are only refreshed while out of warp; during warp no element is stamped, so
		// they all fade away.
		if (currentSector != null && !this.MyShipInfo.InWarp)
		{
			if (this.ShouldShowSector(currentSector))
			{
				this.ShowNavUIForSector(currentSector);
			}
			foreach (PLSectorInfo plsectorInfo in currentSector.Neighbors)
			{
				if (plsectorInfo != null && this.ShouldShowSector(plsectorInfo))
				{
					this.ShowNavUIForSector(plsectorInfo);
				}
			}
			// Thresholds on sectors' biscuit sales: under 150 is High, 150–299 Medium, 300–25000
			// Low, above 25000 None. For example, 200 gives Medium and 25001 gives None.
			int biscuitsSoldCounter = currentSector.BiscuitsSoldCounter;
			if (biscuitsSoldCounter >= 150)
			{
				if (biscuitsSoldCounter >= 300)
				{
					if (biscuitsSoldCounter > 25000)
					{
						this.CurrentSector_Stats.text = "Interest Level: None";
					}
					else
					{
						this.CurrentSector_Stats.text = "Interest Level: Low (perhaps return to this sector later)";
					}
				}
				else
				{
					this.CurrentSector_Stats.text = "Interest Level: Medium";
				}
			}
			else
			{
				this.CurrentSector_Stats.text = "Interest Level: High";
			}
		}
		this.CurrentSector_Stats.enabled = !this.MyShipInfo.InWarp;
		// Sweep angle from server time so all clients agree: seconds × 10 gives 10 degrees per
		// second, a full turn every 36 s, and subtracting from 360 turns it clockwise. For
		// example, 12,345 ms gives 12.345 s, then 123.45, so the angle is 236.55. Reducing seconds
		// mod 360 first does not change the result because 3600 is a multiple of 360.
		uint realTimeSinceStartUpInit = (uint)PLServer.Instance.GetEstimatedServerMs();
		double num = realTimeSinceStartUpInit;
		num *= 0.001;
		num %= 360.0;
		float num2 = (float)num;
		num2 *= 10f;
		num2 %= 360f;
		num2 = 360f - num2;
		this.RadarLine.transform.localRotation = Quaternion.Euler(0f, 0f, num2);
		this.RadarLine.enabled = !this.MyShipInfo.InWarp;
		this.PlayerShipIcon.enabled = !this.MyShipInfo.InWarp;
		foreach (PLFluffyNavigationUI.NavSectorUIElement navSectorUIElement in this.DisplayedNavUIElements)
		{
			if (navSectorUIElement != null)
			{
				int frameCount = Time.frameCount;
				int lastActivationFrame = navSectorUIElement.LastActivationFrame;
				// An element not stamped by ShowNavUIForSector within the last two frames is
				// stale. It loses alpha at 1 per second, so it fades from full in one second, and
				// it is destroyed at zero.
				if (frameCount - lastActivationFrame > 2)
				{
					navSectorUIElement.Alpha -= Time.deltaTime;
					if (navSectorUIElement.Alpha <= 0f)
					{
						UnityEngine.Object.Destroy(navSectorUIElement.Root);
						navSectorUIElement.Root = null;
					}
				}
				else if (navSectorUIElement.Sector == currentSector)
				{
					navSectorUIElement.Alpha = 1f;
				}
				else
				{
					// The element's bearing in degrees, moved into [0, 360) to compare with the
					// sweep angle.
					float num3 = Mathf.Atan2(navSectorUIElement.Root.transform.localPosition.y, navSectorUIElement.Root.transform.localPosition.x) * 57.29578f;
					num3 = (num3 + 360f) % 360f;
					// The sweep is within 5 degrees of the bearing for about one second per pass.
					// The 5-second guard keeps the match time at the start of the pass instead of
					// renewing it every frame.
					if (Mathf.Abs(num2 - num3) < 5f && Time.time - navSectorUIElement.LastRadarAngleMatchTime > 5f)
					{
						navSectorUIElement.LastRadarAngleMatchTime = Time.time;
					}
					// For 2 s after a sweep hit the element brightens at 1 per second; afterwards
					// it dims at 0.2 per second, taking 5 s to fade from full. A new element
					// starts at alpha 0 and stays dark until the sweep reaches it.
					if (Time.time - navSectorUIElement.LastRadarAngleMatchTime > 2f)
					{
						navSectorUIElement.Alpha -= Time.deltaTime * 0.2f;
					}
					else
					{
						navSectorUIElement.Alpha += Time.deltaTime;
					}
					navSectorUIElement.Alpha = Mathf.Clamp(navSectorUIElement.Alpha, 0f, 1f);
				}
			}
		}
		// Drops entries whose Root was destroyed above, since the loop below dereferences Root.
		this.DisplayedNavUIElements.RemoveAll((PLFluffyNavigationUI.NavSectorUIElement item) => item == null || item.Root == null);
		foreach (PLFluffyNavigationUI.NavSectorUIElement navSectorUIElement2 in this.DisplayedNavUIElements)
		{
			if (navSectorUIElement2 != null)
			{
				// The sector's offset from the current sector is flattened to the X/Y plane and
				// scaled by 4000. A drifting random offset of up to 20 units is added to keep
				// icons moving slightly.
				Vector3 vector = navSectorUIElement2.Sector.Position - PLServer.GetCurrentSector().Position;
				vector.Scale(new Vector3(1f, 1f, 0f));
				navSectorUIElement2.Root.transform.localPosition = vector * 4000f + navSectorUIElement2.SmoothRandomOffset * 20f;
				// The customer flag is refreshed at most once per second per element, and then
				// only on a 1-in-3 random chance per frame, which spreads the checks over time.
				if (Time.time - navSectorUIElement2.LastLargeUpdateTime > 1f && UnityEngine.Random.Range(0, 3) == 0)
				{
					navSectorUIElement2.LastLargeUpdateTime = Time.time;
					if (PhotonNetwork.isMasterClient)
					{
						bool hasPotentialCustomer = false;
						// The master client marks a sector if any known ship is currently there
						// and its Type is in boardableTypes; the scan stops at the first match.
						using (List<PLPersistantShipInfo>.Enumerator enumerator = PLServer.Instance.AllPSIs.GetEnumerator())
						{
							while (enumerator.MoveNext())
							{
								PLPersistantShipInfo plpersistantShipInfo = enumerator.Current;
								if (plpersistantShipInfo != null && plpersistantShipInfo.MyCurrentSector == navSectorUIElement2.Sector && this.boardableTypes.Contains(plpersistantShipInfo.Type))
								{
									hasPotentialCustomer = true;
									break;
								}
							}
						}
						navSectorUIElement2.HasPotentialCustomer = hasPotentialCustomer;
					}
					else
					{
						// Other clients take the flag from the sector IDs last received in
						// OnPhotonSerializeView.
						navSectorUIElement2.HasPotentialCustomer = this.ClientListPotentialCustomerSectorIDs.Contains(navSectorUIElement2.Sector.ID);
					}
				}
				// The current sector always shows its name without a signal ring; customer sectors
				// show name and ring; all others are drawn at half size without a name.
				if (navSectorUIElement2.Sector == currentSector)
				{
					navSectorUIElement2.Icon.color = PLInGameUI.FromAlpha(navSectorUIElement2.Icon.color, navSectorUIElement2.Alpha);
					navSectorUIElement2.Root.transform.localScale = Vector3.one;
					navSectorUIElement2.Name.enabled = true;
					navSectorUIElement2.Signal.enabled = false;
				}
				else if (navSectorUIElement2.HasPotentialCustomer)
				{
					navSectorUIElement2.Icon.color = PLInGameUI.FromAlpha(navSectorUIElement2.Icon.color, navSectorUIElement2.Alpha);
					navSectorUIElement2.Root.transform.localScale = Vector3.one;
					navSectorUIElement2.Name.enabled = true;
					navSectorUIElement2.Signal.enabled = true;
					// After each sweep hit the ring grows from 0.5 to 1.5 times its size over one
					// second while blending from white to fully transparent black, giving a
					// one-second ping.
					float t = Time.time - navSectorUIElement2.LastRadarAngleMatchTime;
					navSectorUIElement2.Signal.transform.localScale = Vector3.one * (0.5f + Mathf.Clamp01(t));
					navSectorUIElement2.Signal.color = Color.Lerp(Color.white, Color.black * 0f, Mathf.Clamp01(t));
				}
				else
				{
					navSectorUIElement2.Icon.color = PLInGameUI.FromAlpha(navSectorUIElement2.Icon.color, navSectorUIElement2.Alpha);
					navSectorUIElement2.Root.transform.localScale = Vector3.one * 0.5f;
					navSectorUIElement2.Name.enabled = false;
					navSectorUIElement2.Signal.enabled = false;
				}
				navSectorUIElement2.Name.color = PLInGameUI.FromAlpha(navSectorUIElement2.Name.color, navSectorUIElement2.Alpha);
				// Moves the jitter offset a small step each frame toward a new random unit vector,
				// so the drift stays smooth.
				navSectorUIElement2.SmoothRandomOffset = Vector3.Lerp(navSectorUIElement2.SmoothRandomOffset, UnityEngine.Random.onUnitSphere, Mathf.Clamp01(Time.deltaTime * 0.1f));
			}
		}
	}

	/// <summary>
	/// Linear search by sector reference; returns null when no displayed element matches.
	/// </summary>
	public PLFluffyNavigationUI.NavSectorUIElement GetNavUIElementForSector(PLSectorInfo sector)
	{
		foreach (PLFluffyNavigationUI.NavSectorUIElement navSectorUIElement in this.DisplayedNavUIElements)
		{
			if (navSectorUIElement != null && navSectorUIElement.Sector == sector)
			{
				return navSectorUIElement;
			}
		}
		return null;
	}

	/// <summary>
	/// Must be called every frame to keep a sector's element alive, since Update fades out elements
	/// that have not been stamped for more than two frames. It also refreshes the displayed sector
	/// name.
	/// </summary>
	public void ShowNavUIForSector(PLSectorInfo sector)
	{
		PLFluffyNavigationUI.NavSectorUIElement navUIElementForSector = this.GetNavUIElementForSector(sector);
		if (navUIElementForSector == null)
		{
			navUIElementForSector = this.CreateNavUIElementForSector(sector);
		}
		navUIElementForSector.LastActivationFrame = Time.frameCount;
		PLGlobal.SafeLabelSetText(navUIElementForSector.Name, sector.Name);
	}

	/// <summary>
	/// Builds the element's root under the display root with children in the order Signal, Icon,
	/// Desc, Name. Unity UI draws later siblings on top, so the name sits over the icon, which sits
	/// over the ring. The new element starts with Alpha 0 and zeroed timers and is added to
	/// DisplayedNavUIElements.
	/// </summary>
	public PLFluffyNavigationUI.NavSectorUIElement CreateNavUIElementForSector(PLSectorInfo sector)
	{
		GameObject gameObject = new GameObject("NavUI", new Type[]
		{
			typeof(RectTransform)
		});
		gameObject.transform.SetParent(this.MyShipUIRootTransform.transform);
		gameObject.transform.localPosition = new Vector3(0f, 0f);
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localScale = Vector3.one;
		GameObject gameObject2 = new GameObject("Signal", new Type[]
		{
			typeof(Image)
		});
		Image component = gameObject2.GetComponent<Image>();
		gameObject2.transform.SetParent(gameObject.transform);
		gameObject2.transform.localPosition = new Vector3(0f, 0f);
		gameObject2.transform.localRotation = Quaternion.identity;
		gameObject2.transform.localScale = Vector3.one;
		component.sprite = PLGlobal.Instance.CircleSprite;
		component.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150f);
		component.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150f);
		component.color = Color.yellow;
		GameObject gameObject3 = new GameObject("Icon", new Type[]
		{
			typeof(Image)
		});
		Image component2 = gameObject3.GetComponent<Image>();
		gameObject3.transform.SetParent(gameObject.transform);
		gameObject3.transform.localPosition = new Vector3(0f, 0f);
		gameObject3.transform.localRotation = Quaternion.identity;
		gameObject3.transform.localScale = Vector3.one;
		component2.sprite = PLGlobal.Instance.CircleSprite;
		component2.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 70f);
		component2.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 70f);
		// Faction -1 keeps the image's default colour; any other faction indexes the galaxy's
		// faction colour table.
		if (sector.MySPI.Faction != -1)
		{
			component2.color = PLGlobal.Instance.Galaxy.FactionColors[sector.MySPI.Faction];
		}
		GameObject gameObject4 = new GameObject("Desc", new Type[]
		{
			typeof(Text)
		});
		Text component3 = gameObject4.GetComponent<Text>();
		gameObject4.transform.SetParent(gameObject.transform);
		gameObject4.transform.localPosition = new Vector3(0f, -50f);
		gameObject4.transform.localRotation = Quaternion.identity;
		gameObject4.transform.localScale = Vector3.one;
		component3.font = PLGlobal.Instance.MainFont;
		component3.fontSize = 60;
		component3.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150f);
		component3.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 30f);
		component3.resizeTextForBestFit = true;
		component3.resizeTextMinSize = 6;
		component3.resizeTextMaxSize = 30;
		component3.lineSpacing = 20f;
		component3.alignment = TextAnchor.MiddleCenter;
		GameObject gameObject5 = new GameObject("Name", new Type[]
		{
			typeof(Text)
		});
		Text component4 = gameObject5.GetComponent<Text>();
		gameObject5.transform.SetParent(gameObject.transform);
		gameObject5.transform.localPosition = new Vector3(0f, 0f);
		gameObject5.transform.localRotation = Quaternion.identity;
		gameObject5.transform.localScale = Vector3.one;
		component4.font = PLGlobal.Instance.MainFont;
		component4.fontSize = 60;
		component4.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 48f);
		component4.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 48f);
		component4.resizeTextForBestFit = true;
		component4.resizeTextMinSize = 6;
		component4.resizeTextMaxSize = 30;
		component4.lineSpacing = 20f;
		component4.alignment = TextAnchor.MiddleCenter;
		PLFluffyNavigationUI.NavSectorUIElement navSectorUIElement = new PLFluffyNavigationUI.NavSectorUIElement();
		navSectorUIElement.Name = component4;
		navSectorUIElement.Desc = component3;
		navSectorUIElement.Root = gameObject;
		navSectorUIElement.Icon = component2;
		navSectorUIElement.Signal = component;
		navSectorUIElement.Sector = sector;
		navSectorUIElement.Name.color = Color.black;
		this.DisplayedNavUIElements.Add(navSectorUIElement);
		return navSectorUIElement;
	}

	/// <summary>
	/// Forces the next write in OnPhotonSerializeView to include the full sector list, so a newly
	/// joined player gets it without waiting for the random send.
	/// </summary>
	private void OnPhotonPlayerConnected(PhotonPlayer connected)
	{
		this.SendNewPCSListToClients = true;
	}

	/// <summary>
	/// Writer and reader must stay in step: first a bool, and only when it is true a count followed
	/// by that many sector IDs. Both writer loops use the same filter over the same list, so the
	/// count matches the IDs sent. Outside of a new connection the list is sent on a 1-in-5 random
	/// chance per write.
	/// </summary>
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			if (UnityEngine.Random.Range(0, 5) == 0 || this.SendNewPCSListToClients)
			{
				this.SendNewPCSListToClients = false;
				stream.SendNext(true);
				int num = 0;
				foreach (PLFluffyNavigationUI.NavSectorUIElement navSectorUIElement in this.DisplayedNavUIElements)
				{
					if (navSectorUIElement != null && navSectorUIElement.HasPotentialCustomer)
					{
						num++;
					}
				}
				stream.SendNext(num);
				foreach (PLFluffyNavigationUI.NavSectorUIElement navSectorUIElement2 in this.DisplayedNavUIElements)
				{
					if (navSectorUIElement2 != null && navSectorUIElement2.HasPotentialCustomer)
					{
						stream.SendNext(navSectorUIElement2.Sector.ID);
					}
				}
			}
			else
			{
				stream.SendNext(false);
			}
		}
		else
		{
			bool flag = (bool)stream.ReceiveNext();
			if (flag)
			{
				// A received list replaces the previous one entirely; a false flag leaves the last
				// list in place.
				this.ClientListPotentialCustomerSectorIDs.Clear();
				int num2 = (int)stream.ReceiveNext();
				for (int i = 0; i < num2; i++)
				{
					this.ClientListPotentialCustomerSectorIDs.Add((int)stream.ReceiveNext());
				}
			}
		}
	}

	private PLShipInfo MyShipInfo;

	/// <summary>
	/// Elements currently on the display. Entries whose Root was destroyed are removed each Update.
	/// </summary>
	private List<PLFluffyNavigationUI.NavSectorUIElement> DisplayedNavUIElements = new List<PLFluffyNavigationUI.NavSectorUIElement>();

	/// <summary>
	/// Lines from the centre to potential-customer sectors, built and pruned by UpdateDWLs.
	/// </summary>
	private List<PLStarmap.DisplayWarpLine> AllDisplayLines = new List<PLStarmap.DisplayWarpLine>();

	private List<PLStarmap.DisplayWarpLine> processedDWLs = new List<PLStarmap.DisplayWarpLine>();

	private List<PLStarmap.DisplayWarpLine> DWLSToDelete = new List<PLStarmap.DisplayWarpLine>();

	/// <summary>
	/// Sector IDs that non-master clients use for HasPotentialCustomer, filled from the network
	/// stream.
	/// </summary>
	private List<int> ClientListPotentialCustomerSectorIDs = new List<int>();

	/// <summary>
	/// Set when a player connects and cleared when the next full list is written.
	/// </summary>
	private bool SendNewPCSListToClients;

	public GameObject MyShipUIRootTransform;

	public Transform DWLRootTransform;

	private Image PlayerShipIcon;

	private Image RadarLine;

	/// <summary>
	/// Filled once in Start and used by the master client's customer scan.
	/// </summary>
	private List<EShipType> boardableTypes;

	private Text CurrentSector_Stats;

	/// <summary>
	/// State for one sector's icon group on the display, shared between Update, the creation
	/// methods and network serialization.
	/// </summary>
	public class NavSectorUIElement
	{
		public PLSectorInfo Sector;

		public GameObject Root;

		public Text Name;

		public Text Desc;

		public Image Icon;

		public Image Signal;

		/// <summary>
		/// Opacity in [0, 1] applied to the icon, name and lines; when a stale element reaches zero
		/// it is destroyed.
		/// </summary>
		public float Alpha;

		/// <summary>
		/// Frame number when ShowNavUIForSector last stamped this element, used for the two-frame
		/// staleness check.
		/// </summary>
		public int LastActivationFrame;

		public bool InitCompleted;

		/// <summary>
		/// Jitter direction, drifting toward random unit vectors and scaled by 20 when positioned.
		/// </summary>
		public Vector3 SmoothRandomOffset;

		/// <summary>
		/// Time of the last customer-flag refresh, used to limit refreshes to about one per second.
		/// </summary>
		public float LastLargeUpdateTime;

		public bool HasPotentialCustomer;

		/// <summary>
		/// Time of the sweep pass that last hit this element; drives the brighten window and the
		/// signal ping.
		/// </summary>
		public float LastRadarAngleMatchTime;
	}
}
