/*
 * Renders and drives an interactive galaxy starmap on a UI canvas: sector labels and icons,
 * faction territory meshes and glow tiles, course waypoints and path lines, swarm links, warp
 * lines to neighbours, distress rings and nebula particles. Galaxy positions are multiplied by
 * 2000 to get starmap-local units, and StarmapCameraOffset (x,y pan, z zoom) drives visibility,
 * label and colour fading. Update runs every frame and, once play time passes five seconds, starts
 * seven endless coroutines on the galaxy object that build and prune display objects in small
 * batches per frame. Update and these coroutines share the registries allSSDs, allSFADs, allSFSDs,
 * allDWLs, allSwarmDWLs and allDWSs, and ClearStarmap empties them and restarts the coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;

/// <summary>
/// Instance is assigned in Start and again on every Update, so whichever enabled PLStarmap updated
/// last is the one other code reaches through Instance.
/// </summary>
public class PLStarmap : MonoBehaviour
{
	/// <summary>
	/// Exposes the chained path list that UpdateWaypointLinesAndSectors clears and refills from
	/// course goals; assigning a new list replaces the one the coroutine works on, so a caller
	/// still holding the old reference stops seeing updates.
	/// </summary>
	public List<PLSectorInfo> CurrentShipPath
	{
		get
		{
			return this.m_CurrentShipPath;
		}
		set
		{
			this.m_CurrentShipPath = value;
		}
	}

	/// <summary>
	/// Looks up a sector's display by sector ID in allSSDs; a null result is what tells
	/// UpdateSectorDisplays to build a new one.
	/// </summary>
	private PLStarmap.StarmapSectorDisplay GetStarmapSectorDisplay(PLSectorInfo inSector)
	{
		bool hasDisplay = this.allSSDs.ContainsKey(inSector.ID);
		PLStarmap.StarmapSectorDisplay result;
		if (hasDisplay)
		{
			result = this.allSSDs[inSector.ID];
		}
		else
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Linear scan of AllDistressPrefabs comparing sector references, skipping null entries; Update
	/// uses it so each distressed sector receives a single set of rings.
	/// </summary>
	private bool DisplayingDistressSignal(PLSectorInfo inSector)
	{
		for (int i = 0; i < this.AllDistressPrefabs.Count; i++)
		{
			PLStarmap.DisplayDistressSignal displayDistressSignal = this.AllDistressPrefabs[i];
			bool matches = displayDistressSignal != null && displayDistressSignal.MySectorInfo == inSector;
			if (matches)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sums a glow intensity at starmap point inPos from every sector of the given faction. inPos
	/// is divided by 2000 first (division binds before subtraction) to return to galaxy units. Each
	/// sector adds clamp01((1 - d²·450)·0.05)·0.5, at most 0.025, and nothing once d² ≥ 1/450.
	/// Example: d = 0.02 gives d² = 0.0004, falloff 0.18, (0.82·0.05)·0.5 = 0.0205. The faction
	/// colour is multiplied by the total, alpha included.
	/// </summary>
	private Color GetBlurColorOfSector(Vector3 inPos, int faction)
	{
		float intensity = 0f;
		foreach (PLSectorInfo sectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			bool sameFaction = sectorInfo.MySPI.Faction == faction;
			if (sameFaction)
			{
				// Squared distance avoids a square root per sector; the 450 factor sets how tight
				// the falloff is around each sector.
				float falloff = (sectorInfo.Position - inPos / 2000f).sqrMagnitude * 450f;
				intensity += Mathf.Clamp01((1f - falloff) * 0.05f) * 0.5f;
			}
		}
		return PLGlobal.Instance.Galaxy.GetFactionColorForID(faction) * intensity;
	}

	/// <summary>
	/// Faction-free variant used by the galaxy glow mesh: every sector contributes with a wider
	/// falloff of d²·50, reaching zero at d² = 0.02, about 0.141 galaxy units or 283 starmap units,
	/// and the sum tints white.
	/// </summary>
	private Color GetBlurColorOfSector(Vector3 inPos)
	{
		float intensity = 0f;
		foreach (PLSectorInfo sectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			float falloff = (sectorInfo.Position - inPos / 2000f).sqrMagnitude * 50f;
			intensity += Mathf.Clamp01((1f - falloff) * 0.05f) * 0.5f;
		}
		return Color.white * intensity;
	}

	/// <summary>
	/// Finds a faction's territory-dots display by faction reference; null tells
	/// UpdateFactionSectorDisplays to create one.
	/// </summary>
	private PLStarmap.StarmapFactionSectorDisplay GetSFSDForFaction(PLFactionInfo inFaction)
	{
		for (int i = 0; i < this.allSFSDs.Count; i++)
		{
			PLStarmap.StarmapFactionSectorDisplay starmapFactionSectorDisplay = this.allSFSDs[i];
			bool matches = starmapFactionSectorDisplay.Faction == inFaction;
			if (matches)
			{
				return starmapFactionSectorDisplay;
			}
		}
		return null;
	}

	/// <summary>
	/// Finds one faction glow tile by faction reference and grid index (gridX + gridY·18); the scan
	/// is linear over every tile, so each lookup can cost the whole list.
	/// </summary>
	private PLStarmap.StarmapFactionAreaDisplay GetSFADForFaction(PLFactionInfo inFaction, int index)
	{
		for (int i = 0; i < this.allSFADs.Count; i++)
		{
			PLStarmap.StarmapFactionAreaDisplay starmapFactionAreaDisplay = this.allSFADs[i];
			bool matches = starmapFactionAreaDisplay.Faction == inFaction && starmapFactionAreaDisplay.Index == index;
			if (matches)
			{
				return starmapFactionAreaDisplay;
			}
		}
		return null;
	}

	private void Start()
	{
		PLStarmap.Instance = this;
	}

	/// <summary>
	/// Converts the sector's galaxy position into a camera offset by negating and scaling by 2000,
	/// with zoom fixed at -700, then closes the tab menu and opens the map. Example: position (0.1,
	/// -0.25) gives offset (-200, 500, -700).
	/// </summary>
	public void OpenStarmapToSector(PLSectorInfo sectorInfo)
	{
		Vector3 newOffset = sectorInfo.Position * -2000f;
		newOffset.z = -700f;
		// The offset is assigned at end of frame, after this frame's Update has already applied
		// input and the clamp to StarmapCameraOffset.
		base.StartCoroutine(this.DelayedMoveCamera(newOffset));
		// The tab menu must be off, because Update forces IsActive back to false whenever the tab
		// menu is active.
		PLTabMenu.Instance.TabMenuActive = false;
		PLStarmap.Instance.IsActive = true;
	}

	private IEnumerator DelayedMoveCamera(Vector3 newOffset)
	{
		yield return new WaitForEndOfFrame();
		PLStarmap.Instance.StarmapCameraOffset = newOffset;
		yield break;
	}

	/// <summary>
	/// Endless coroutine that refreshes each display's OnScreen flag while the tab menu's starmap
	/// is active. It iterates a snapshot copy of allSSDs, so other coroutines can add or remove
	/// entries across its yields without breaking enumeration. It yields after every 51 counted
	/// displays when camera z is below -180 and after every 16 otherwise, plus once at the end of
	/// each pass; the counter carries over between passes.
	/// </summary>
	private IEnumerator UpdateSSDsOnScreen()
	{
		int count = 0;
		for (;;)
		{
			bool isActive = PLTabMenu.Instance.Starmap.IsActive;
			if (isActive)
			{
				List<PLStarmap.StarmapSectorDisplay> ssds = new List<PLStarmap.StarmapSectorDisplay>();
				ssds.AddRange(this.allSSDs.Values);
				for (int vc = 0; vc < ssds.Count; vc++)
				{
					PLStarmap.StarmapSectorDisplay ssd = ssds[vc];
					// Closing this map ends the pass early; the outer loop keeps polling every
					// frame.
					bool stopped = !this.IsActive;
					if (stopped)
					{
						break;
					}
					// Displays whose root object is gone are skipped and do not count toward the
					// batch size.
					bool hasRoot = ssd.RootGO != null;
					if (hasRoot)
					{
						ssd.OnScreen = this.IsSSDOnScreen(ssd);
						count++;
						bool zoomedOut = this.StarmapCameraOffset.z < -180f;
						if (zoomedOut)
						{
							bool batchDone = count > 50;
							if (batchDone)
							{
								count = 0;
								yield return new WaitForEndOfFrame();
							}
						}
						else
						{
							bool batchDone = count > 15;
							if (batchDone)
							{
								count = 0;
								yield return new WaitForEndOfFrame();
							}
						}
					}
				}
			}
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Endless coroutine that sets sector label scale and visibility, yielding after every 41
	/// on-screen displays. A label is active only when z &lt; -180, a fresh IsSSDOnScreen check
	/// passes and ShowSectorNumbers is set; since Update sets ShowSectorNumbers only for z &lt;
	/// -240, that is the threshold in effect. It reads OnScreen as written by UpdateSSDsOnScreen,
	/// so a display must first be marked on screen there.
	/// </summary>
	private IEnumerator UpdateNearestSSD()
	{
		int count = 0;
		for (;;)
		{
			bool isActive = PLTabMenu.Instance.Starmap.IsActive;
			if (isActive)
			{
				List<PLStarmap.StarmapSectorDisplay> ssds = new List<PLStarmap.StarmapSectorDisplay>();
				ssds.AddRange(this.allSSDs.Values);
				// DisplayedLabels is reset per pass and counts labels that were already active
				// when visited, before this pass toggles them.
				this.DisplayedLabels = 0;
				for (int vc = 0; vc < ssds.Count; vc++)
				{
					PLStarmap.StarmapSectorDisplay ssd = ssds[vc];
					bool stopped = !this.IsActive;
					if (stopped)
					{
						break;
					}
					bool visible = ssd.OnScreen && ssd.RootGO != null;
					if (visible)
					{
						// Labels without an icon take the display's Scale (0.25 from
						// UpdateSectorDisplays), those with an icon stay at unit scale; this is
						// what first makes a label visible, since labels are created at zero
						// scale.
						bool noIcon = ssd.Icon == null;
						if (noIcon)
						{
							ssd.Label.transform.localScale = Vector3.one * ssd.Scale;
						}
						else
						{
							ssd.Label.transform.localScale = Vector3.one;
						}
						bool activeSelf = ssd.Label.gameObject.activeSelf;
						if (activeSelf)
						{
							this.DisplayedLabels++;
						}
						// The on-screen test is repeated because OnScreen may be up to a whole
						// pass stale.
						bool labelShouldBeActive = this.StarmapCameraOffset.z < -180f && this.IsSSDOnScreen(ssd) && this.ShowSectorNumbers;
						bool activeSelf2 = ssd.Label.gameObject.activeSelf;
						// SetActive is called only on an actual change, avoiding redundant toggles
						// on many labels per frame.
						if (activeSelf2 != labelShouldBeActive)
						{
							ssd.Label.gameObject.SetActive(labelShouldBeActive);
						}
						count++;
						bool batchDone = count > 40;
						if (batchDone)
						{
							count = 0;
							yield return new WaitForEndOfFrame();
						}
					}
				}
			}
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Endless coroutine that builds one glow mesh under StarmapRoot the first time the starmap is
	/// active, and again only if that object has been destroyed. The mesh is a 31×31 vertex grid of
	/// cell size 4000/31 ≈ 129.03, spanning about -2000 to 1871 on x and y, coloured per vertex by
	/// the faction-free GetBlurColorOfSector.
	/// </summary>
	private IEnumerator UpdateGalaxyGlow()
	{
		GameObject galaxyGlow = null;
		for (;;)
		{
			bool needsGlow = PLTabMenu.Instance.Starmap.IsActive && galaxyGlow == null;
			if (needsGlow)
			{
				int verts = 31;
				galaxyGlow = new GameObject("galaxyGlow", new Type[]
				{
					typeof(MeshFilter),
					typeof(MeshRenderer)
				});
				galaxyGlow.transform.parent = this.StarmapRoot;
				galaxyGlow.transform.localPosition = Vector3.zero;
				galaxyGlow.transform.localRotation = Quaternion.identity;
				galaxyGlow.transform.localScale = Vector3.one;
				galaxyGlow.layer = 18;
				MeshFilter meshFilter = galaxyGlow.GetComponent<MeshFilter>();
				MeshRenderer meshRenderer = galaxyGlow.GetComponent<MeshRenderer>();
				Mesh mesh = meshFilter.mesh;
				mesh.Clear();
				// The material is cloned from GalaxyGlowMat so setting _Color changes only this
				// instance, not the shared asset.
				meshRenderer.material = new Material(this.GalaxyGlowMat);
				meshRenderer.material.SetColor("_Color", Color.white);
				float cellSize = 4000f / verts;
				Vector3[] vertices = new Vector3[verts * verts];
				Vector2[] uvs = new Vector2[verts * verts];
				List<int> triangles = new List<int>();
				for (int i = 0; i < verts; i++)
				{
					for (int j = 0; j < verts; j++)
					{
						// Vertex index is j + i·31 with i along x and j along y; (i -
						// 15.5)·cellSize puts index 0 at -2000 on both axes.
						vertices[j + i * verts] = new Vector3((i + verts / -2f) * cellSize, (j + verts / -2f) * cellSize, 0f);
						uvs[j + i * verts] = new Vector2(0f, 0f);
					}
				}
				// Each of the 30×30 cells gets two triangles, 1800 in all; here k steps along y
				// and l along x, so k + 31·l is the cell's corner, k + 1 the next vertex in y and
				// k + 31 the next in x.
				for (int k = 0; k < verts - 1; k++)
				{
					for (int l = 0; l < verts - 1; l++)
					{
						triangles.Add(k + verts * l);
						triangles.Add(k + 1 + verts * l);
						triangles.Add(k + verts + verts * l);
						triangles.Add(k + 1 + verts * l);
						triangles.Add(k + verts + 1 + verts * l);
						triangles.Add(k + verts + verts * l);
					}
				}
				Color[] colors = new Color[verts * verts];
				for (int l = 0; l < verts * verts; l++)
				{
					Vector3 inPos = vertices[l];
					colors[l] = this.GetBlurColorOfSector(inPos);
				}
				mesh.vertices = vertices;
				mesh.uv = uvs;
				mesh.triangles = triangles.ToArray();
				mesh.colors = colors;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Decides whether a sector gets a label/icon display. It needs a name that differs from its
	/// numeric ID, one of the listed visual indications, membership in the server's course goals,
	/// or a mission-specific ID; a mission sector also needs that mission to be active. Example:
	/// sector 37 named "37", no special indication, no mission, not a goal is hidden; renamed
	/// "Outpost" it shows. A null sector returns false.
	/// </summary>
	public static bool ShouldShowSector(PLSectorInfo sectorInfo)
	{
		return sectorInfo != null && (sectorInfo.Name != sectorInfo.ID.ToString() || sectorInfo.VisualIndication == ESectorVisualIndication.ALCHEMIST || sectorInfo.VisualIndication == ESectorVisualIndication.DESERT_HUB || sectorInfo.VisualIndication == ESectorVisualIndication.SWARM_CMDR || sectorInfo.VisualIndication == ESectorVisualIndication.INTREPID_SECTOR_CMDR || sectorInfo.VisualIndication == ESectorVisualIndication.AOG_HUB || sectorInfo.VisualIndication == ESectorVisualIndication.ANCIENT_SENTRY || sectorInfo.VisualIndication == ESectorVisualIndication.GENERAL_STORE || sectorInfo.VisualIndication == ESectorVisualIndication.EXOTIC1 || sectorInfo.VisualIndication == ESectorVisualIndication.EXOTIC2 || sectorInfo.VisualIndication == ESectorVisualIndication.EXOTIC3 || sectorInfo.VisualIndication == ESectorVisualIndication.WARP_NETWORK_STATION || PLServer.Instance.m_ShipCourseGoals.Contains(sectorInfo.ID) || sectorInfo.MissionSpecificID != -1) && (sectorInfo.MissionSpecificID == -1 || PLServer.Instance.HasActiveMissionWithID(sectorInfo.MissionSpecificID));
	}

	/// <summary>
	/// Background visibility applies only the mission gate: any non-null sector without a mission
	/// ID, or with an active mission, passes. It feeds territory dots, nearest-sector picking and
	/// the nebula and infected particles.
	/// </summary>
	public static bool ShouldShowSectorBG(PLSectorInfo sectorInfo)
	{
		return sectorInfo != null && (sectorInfo.MissionSpecificID == -1 || PLServer.Instance.HasActiveMissionWithID(sectorInfo.MissionSpecificID));
	}

	/// <summary>
	/// Endless coroutine that creates, updates and removes per-sector displays, waiting one second
	/// between passes. It iterates a snapshot of all sector infos and aborts the pass if the server
	/// or the sector list disappears. A new display gets a root under SectorDisplayRoot at
	/// position·2000 with a child Text label at zero scale, later enlarged by UpdateNearestSSD.
	/// Existing displays are hidden when they stop qualifying, have their text synced and get an
	/// icon sprite chosen by visual indication, with the mission icon as fallback.
	/// </summary>
	private IEnumerator UpdateSectorDisplays()
	{
		int processSSDCount = 0;
		for (;;)
		{
			bool hasSectors = PLServer.Instance != null && PLGlobal.Instance.Galaxy.AllSectorInfos.Count > 0;
			if (hasSectors)
			{
				List<PLSectorInfo> allSectors = new List<PLSectorInfo>();
				allSectors.AddRange(PLGlobal.Instance.Galaxy.AllSectorInfos.Values);
				using (List<PLSectorInfo>.Enumerator iter = allSectors.GetEnumerator())
				{
					while (iter.MoveNext())
					{
						PLSectorInfo sectorInfo = iter.Current;
						// Rechecked per sector because yields inside the pass can outlast the
						// server or the loaded galaxy.
						bool lostSectors = !(PLServer.Instance != null) || PLGlobal.Instance.Galaxy.AllSectorInfos.Count <= 0;
						if (lostSectors)
						{
							break;
						}
						bool sectorExists = sectorInfo != null;
						if (sectorExists)
						{
							PLStarmap.StarmapSectorDisplay starmapSectorDisplay = this.GetStarmapSectorDisplay(sectorInfo);
							// A display is built only for sectors ShouldShowSector accepts;
							// sectors without one are otherwise ignored.
							bool needsDisplay = starmapSectorDisplay == null && PLStarmap.ShouldShowSector(sectorInfo);
							if (needsDisplay)
							{
								starmapSectorDisplay = new PLStarmap.StarmapSectorDisplay();
								starmapSectorDisplay.Sector = sectorInfo;
								GameObject rootGO = new GameObject("SectorDisplay");
								starmapSectorDisplay.RootGO = rootGO;
								rootGO.transform.SetParent(this.SectorDisplayRoot);
								// z is forced to 0 so every display lies in the map plane
								// regardless of the sector's galaxy z.
								rootGO.transform.localPosition = new Vector3(starmapSectorDisplay.Sector.Position.x, starmapSectorDisplay.Sector.Position.y, 0f) * 2000f;
								rootGO.transform.localRotation = Quaternion.identity;
								rootGO.transform.localScale = Vector3.one;
								GameObject labelGO = new GameObject("Text", new Type[]
								{
									typeof(Text)
								});
								labelGO.layer = 5;
								Text text = labelGO.GetComponent<Text>();
								starmapSectorDisplay.Label = text;
								starmapSectorDisplay.Label.raycastTarget = false;
								text.font = PLGlobal.Instance.MainFont;
								text.color = PLGlobal.Instance.Galaxy.GetFactionColorForID(sectorInfo.MySPI.Faction);
								text.alignment = TextAnchor.MiddleCenter;
								text.horizontalOverflow = HorizontalWrapMode.Overflow;
								text.rectTransform.anchoredPosition3D = text.transform.localPosition;
								text.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 110f);
								text.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 65f);
								labelGO.transform.SetParent(rootGO.transform);
								labelGO.transform.localPosition = new Vector3(0f, 0f, 0f);
								labelGO.transform.localRotation = Quaternion.identity;
								labelGO.transform.localScale = Vector3.zero;
								text.rectTransform.anchoredPosition3D = text.transform.localPosition;
								// Keyed by sector ID; Dictionary.Add throws on a duplicate key,
								// and the null lookup just above means this coroutine adds each ID
								// only once.
								this.allSSDs.Add(sectorInfo.ID, starmapSectorDisplay);
								// Yields after each creation so building many displays is spread
								// over frames.
								yield return new WaitForEndOfFrame();
							}
							// Catches displays whose sector stopped qualifying, including one
							// built just before the yield; removing the entry lets a later pass
							// recreate it if the sector qualifies again.
							bool shouldHide = starmapSectorDisplay != null && !PLStarmap.ShouldShowSector(sectorInfo);
							if (shouldHide)
							{
								UnityEngine.Object.Destroy(starmapSectorDisplay.RootGO);
								this.allSSDs.Remove(sectorInfo.ID);
								starmapSectorDisplay = null;
							}
							bool hasDisplay = starmapSectorDisplay != null;
							if (hasDisplay)
							{
								// Font size is reset only when the text changes, so it stays 30
								// between updates.
								bool nameChanged = starmapSectorDisplay.Label != null && starmapSectorDisplay.Label.text != sectorInfo.Name;
								if (nameChanged)
								{
									starmapSectorDisplay.Label.text = sectorInfo.Name;
									starmapSectorDisplay.Label.fontSize = 30;
								}
								Sprite sprite = null;
								// Indications not listed leave sprite null, which leads either to
								// the mission icon or to removing any existing icon.
								switch (starmapSectorDisplay.Sector.VisualIndication)
								{
								case ESectorVisualIndication.COLONIAL_HUB:
								case ESectorVisualIndication.GENTLEMEN_START:
								case ESectorVisualIndication.WD_START:
								case ESectorVisualIndication.DESERT_HUB:
								case ESectorVisualIndication.FLUFFY_FACTORY_01:
								case ESectorVisualIndication.FLUFFY_FACTORY_02:
								case ESectorVisualIndication.FLUFFY_FACTORY_03:
								case ESectorVisualIndication.CORNELIA_HUB:
								case ESectorVisualIndication.THE_HARBOR:
								case ESectorVisualIndication.AOG_HUB:
									sprite = this.GalaxyIcon_Hub;
									break;
								case ESectorVisualIndication.GENERAL_STORE:
									sprite = this.GalaxyIcon_Store;
									break;
								case ESectorVisualIndication.EXOTIC1:
								case ESectorVisualIndication.EXOTIC2:
								case ESectorVisualIndication.EXOTIC3:
									sprite = this.GalaxyIcon_ExoticStore;
									break;
								case ESectorVisualIndication.ANCIENT_SENTRY:
								case ESectorVisualIndication.INTREPID_SECTOR_CMDR:
								case ESectorVisualIndication.ALCHEMIST:
								case ESectorVisualIndication.SWARM_CMDR:
									sprite = this.GalaxyIcon_SectorCommander;
									break;
								case ESectorVisualIndication.WARP_NETWORK_STATION:
									sprite = this.GalaxyIcon_WarpNetwork;
									break;
								}
								// The mission icon is used only when no indication-based sprite
								// was chosen.
								bool useMissionIcon = sprite == null && starmapSectorDisplay.Sector.MissionSpecificID != -1;
								if (useMissionIcon)
								{
									sprite = this.GalaxyIcon_Mission;
								}
								bool hasIcon = sprite != null && starmapSectorDisplay.RootGO != null;
								if (hasIcon)
								{
									Image icon = starmapSectorDisplay.Icon;
									bool iconMissing = icon == null;
									if (iconMissing)
									{
										// The Image is added to the root GameObject itself, so
										// scaling Icon.transform in Update scales the root and
										// therefore the child label too.
										Image image = starmapSectorDisplay.RootGO.AddComponent<Image>();
										starmapSectorDisplay.Icon = image;
										icon = starmapSectorDisplay.Icon;
									}
									bool spriteChanged = icon.sprite != sprite;
									if (spriteChanged)
									{
										icon.sprite = sprite;
									}
								}
								else
								{
									bool hasOldIcon = starmapSectorDisplay.Icon != null;
									if (hasOldIcon)
									{
										// Only the Image component is destroyed, leaving root and
										// label; the reference is cleared after yielding a frame.
										UnityEngine.Object.Destroy(starmapSectorDisplay.Icon);
										yield return new WaitForEndOfFrame();
										starmapSectorDisplay.Icon = null;
									}
								}
								// Scale is set to 0.25 on every pass for each visible display;
								// UpdateNearestSSD and Update read it for label and icon size.
								starmapSectorDisplay.Scale = 0.25f;
							}
						}
						// When the map is open the pass yields after 51 processed sectors; when
						// closed after every 2 (the counter goes 0 → 1, then 1 ≥ 1 yields and
						// resets), keeping the work light while the map is hidden.
						int countPerSleep = this.IsActive ? 50 : 1;
						bool sleep = processSSDCount >= countPerSleep;
						if (sleep)
						{
							processSSDCount = 0;
							yield return new WaitForEndOfFrame();
						}
						else
						{
							processSSDCount++;
						}
					}
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Returns a size factor from the distance to the nearest other sector in the xy plane:
	/// distance·17 clamped to 0.07–0.7, or 0.05 when no other sector exists. Squared distances are
	/// compared in the loop and one square root is taken at the end. Example: nearest at 0.02 units
	/// gives 0.34; at 0.001 gives 0.017, raised to 0.07.
	/// </summary>
	private float GetScaleForSector(PLStarmap.StarmapSectorDisplay inSSD)
	{
		float nearestSqrDistance = float.MaxValue;
		PLSectorInfo nearestSector = null;
		foreach (PLSectorInfo other in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			bool isOther = other != inSSD.Sector;
			if (isOther)
			{
				float sqrMagnitude = (new Vector2(other.Position.x, other.Position.y) - new Vector2(inSSD.Sector.Position.x, inSSD.Sector.Position.y)).sqrMagnitude;
				bool isNearer = sqrMagnitude < nearestSqrDistance;
				if (isNearer)
				{
					nearestSqrDistance = sqrMagnitude;
					nearestSector = other;
				}
			}
		}
		bool foundNearest = nearestSector != null;
		float result;
		if (foundNearest)
		{
			result = Mathf.Clamp((new Vector2(nearestSector.Position.x, nearestSector.Position.y) - new Vector2(inSSD.Sector.Position.x, inSSD.Sector.Position.y)).magnitude * 17f, 0.07f, 0.7f);
		}
		else
		{
			result = 0.05f;
		}
		return result;
	}

	/// <summary>
	/// Endless coroutine keeping one territory-dots mesh per faction under StarmapRoot. For each
	/// faction it gathers IDs of background-visible sectors it owns, compares them in order with
	/// the cached MySectorIDs, and only on a difference rebuilds the mesh as one small diamond per
	/// sector. It yields one frame per faction and waits a second between passes.
	/// </summary>
	private IEnumerator UpdateFactionSectorDisplays()
	{
		for (;;)
		{
			bool hasSectors = PLServer.Instance != null && PLGlobal.Instance.Galaxy.AllSectorInfos.Count > 0;
			if (hasSectors)
			{
				// Faction order follows AllFactions; a faction added later gets its display on the
				// next pass.
				for (int vc = 0; vc < PLGlobal.Instance.Galaxy.AllFactions.Count; vc++)
				{
					PLFactionInfo factionInfo = PLGlobal.Instance.Galaxy.AllFactions[vc];
					bool lostSectors = !(PLServer.Instance != null) || PLGlobal.Instance.Galaxy.AllSectorInfos.Count <= 0;
					if (lostSectors)
					{
						break;
					}
					PLStarmap.StarmapFactionSectorDisplay sfsd = this.GetSFSDForFaction(factionInfo);
					List<int> sectorIDs = this.GetSectorIDSForFaction(factionInfo);
					bool isNew = sfsd == null;
					if (isNew)
					{
						sfsd = new PLStarmap.StarmapFactionSectorDisplay();
						sfsd.Faction = factionInfo;
						GameObject factionGO = new GameObject("FactionSectorDisplay", new Type[]
						{
							typeof(MeshFilter),
							typeof(MeshRenderer)
						});
						sfsd.FactionGO = factionGO;
						factionGO.transform.parent = this.StarmapRoot;
						factionGO.transform.localPosition = Vector3.zero;
						factionGO.transform.localRotation = Quaternion.identity;
						factionGO.transform.localScale = Vector3.one;
						factionGO.layer = 5;
						MeshFilter meshFilter = factionGO.GetComponent<MeshFilter>();
						MeshRenderer meshRenderer = factionGO.GetComponent<MeshRenderer>();
						Mesh mesh = meshFilter.mesh;
						// Each faction gets its own material instance tinted with its colour;
						// Update overrides _Color every active frame from the zoom.
						meshRenderer.material = new Material(this.StarmapSectorFactionMat);
						meshRenderer.material.SetColor("_Color", PLGlobal.Instance.Galaxy.GetFactionColorForID(factionInfo.FactionID));
						sfsd.Renderer = meshRenderer;
						sfsd.MeshData = mesh;
						this.allSFSDs.Add(sfsd);
					}
					// The comparison is order-sensitive: the same IDs in a different enumeration
					// order still trigger a rebuild.
					bool cachedSectorsAreEqual = sfsd.MySectorIDs.Count == sectorIDs.Count;
					if (cachedSectorsAreEqual)
					{
						for (int i = 0; i < sectorIDs.Count; i++)
						{
							bool differs = sfsd.MySectorIDs[i] != sectorIDs[i];
							if (differs)
							{
								cachedSectorsAreEqual = false;
								break;
							}
						}
					}
					bool needsRebuild = sfsd.MySectorIDs == null || !cachedSectorsAreEqual;
					if (needsRebuild)
					{
						// The freshly gathered list becomes the cache, so the next pass compares
						// against exactly what was meshed.
						sfsd.MySectorIDs = sectorIDs;
						List<Vector3> vertices = new List<Vector3>();
						List<int> triangles = new List<int>();
						// Each diamond has vertices at +3.5 x, -3.5 y, -3.5 x and +3.5 y around
						// the sector's starmap point, triangulated as (0,1,2) and (0,2,3).
						// Example: sector (0.1, 0.2) → centre (200, 400), vertices (203.5, 400),
						// (200, 396.5), (196.5, 400), (200, 403.5).
						float halfSize = 3.5f;
						foreach (int sectorID in sectorIDs)
						{
							// Indexing assumes each ID from GetSectorIDSForFaction is still in
							// AllSectorInfos; there is no yield between gathering and meshing.
							Vector3 sectorPos = PLGlobal.Instance.Galaxy.AllSectorInfos[sectorID].Position * 2000f;
							sectorPos.z = 0f;
							vertices.Add(sectorPos - new Vector3(-halfSize, 0f));
							vertices.Add(sectorPos - new Vector3(0f, halfSize));
							vertices.Add(sectorPos - new Vector3(halfSize, 0f));
							vertices.Add(sectorPos - new Vector3(0f, -halfSize));
							triangles.Add(vertices.Count - 4);
							triangles.Add(vertices.Count - 3);
							triangles.Add(vertices.Count - 2);
							triangles.Add(vertices.Count - 4);
							triangles.Add(vertices.Count - 2);
							triangles.Add(vertices.Count - 1);
						}
						// Clearing first means old triangle indices never point past a shorter new
						// vertex array.
						sfsd.MeshData.Clear();
						sfsd.MeshData.vertices = vertices.ToArray();
						sfsd.MeshData.triangles = triangles.ToArray();
					}
					yield return new WaitForEndOfFrame();
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Keeps sectors that are non-null, background-visible and owned by the given faction ID; order
	/// follows the sector dictionary's enumeration, which UpdateFactionSectorDisplays compares in
	/// order.
	/// </summary>
	private List<int> GetSectorIDSForFaction(PLFactionInfo factionInfo)
	{
		List<int> list = new List<int>();
		foreach (PLSectorInfo sectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			bool include = sectorInfo != null && PLStarmap.ShouldShowSectorBG(sectorInfo) && sectorInfo.MySPI.Faction == factionInfo.FactionID;
			if (include)
			{
				list.Add(sectorInfo.ID);
			}
		}
		return list;
	}

	/// <summary>
	/// Destroys every registry-tracked display object, empties the six registries, marks the map
	/// inactive, then stops all coroutines on the galaxy object and starts the same seven update
	/// coroutines fresh.
	/// </summary>
	public void ClearStarmap()
	{
		foreach (PLStarmap.StarmapFactionAreaDisplay starmapFactionAreaDisplay in this.allSFADs)
		{
			UnityEngine.Object.Destroy(starmapFactionAreaDisplay.FactionGO);
		}
		foreach (PLStarmap.StarmapFactionSectorDisplay starmapFactionSectorDisplay in this.allSFSDs)
		{
			UnityEngine.Object.Destroy(starmapFactionSectorDisplay.FactionGO);
		}
		foreach (PLStarmap.StarmapSectorDisplay starmapSectorDisplay in this.allSSDs.Values)
		{
			UnityEngine.Object.Destroy(starmapSectorDisplay.RootGO);
		}
		foreach (PLStarmap.DisplayWaypointLine displayWaypointLine in this.allDWLs)
		{
			UnityEngine.Object.Destroy(displayWaypointLine.BG.gameObject);
		}
		foreach (PLStarmap.DisplayWaypointLine swarmLine in this.allSwarmDWLs)
		{
			UnityEngine.Object.Destroy(swarmLine.BG.gameObject);
		}
		foreach (PLStarmap.DisplayWaypointSector displayWaypointSector in this.allDWSs)
		{
			UnityEngine.Object.Destroy(displayWaypointSector.BG.gameObject);
		}
		this.allSFADs.Clear();
		this.allSFSDs.Clear();
		this.allSSDs.Clear();
		this.allDWLs.Clear();
		this.allSwarmDWLs.Clear();
		this.allDWSs.Clear();
		this.IsActive = false;
		// StopAllCoroutines acts on the galaxy object, so it halts every coroutine started there,
		// not just these seven; restarting resets their local counters, while
		// initCoroutinesCompleted stays true so Update does not start a second set.
		PLGlobal.Instance.Galaxy.StopAllCoroutines();
		PLGlobal.Instance.Galaxy.StartCoroutine(this.UpdateNearestSSD());
		PLGlobal.Instance.Galaxy.StartCoroutine(this.UpdateSSDsOnScreen());
		PLGlobal.Instance.Galaxy.StartCoroutine(this.UpdateFactionAreaDisplays());
		PLGlobal.Instance.Galaxy.StartCoroutine(this.UpdateFactionSectorDisplays());
		PLGlobal.Instance.Galaxy.StartCoroutine(this.UpdateSectorDisplays());
		PLGlobal.Instance.Galaxy.StartCoroutine(this.UpdateWaypointLinesAndSectors());
		PLGlobal.Instance.Galaxy.StartCoroutine(this.UpdateSwarmLines());
	}

	/// <summary>
	/// Endless coroutine tiling the map with faction glow cells: for every faction except ID 1, an
	/// 18×18 grid of 250-unit cells, index gridX + gridY·18 (0 to 323). A missing cell is built as
	/// a 3×3-vertex mesh under FactionDisplayRoot; an existing one only has its vertex colours
	/// recomputed. It yields after each cell, so one faction takes 324 frames, and it stops early
	/// when the map closes.
	/// </summary>
	private IEnumerator UpdateFactionAreaDisplays()
	{
		for (;;)
		{
			bool hasSectors = PLServer.Instance != null && PLGlobal.Instance.Galaxy.AllSectorInfos.Count > 0;
			if (hasSectors)
			{
				for (int vc = 0; vc < PLGlobal.Instance.Galaxy.AllFactions.Count; vc++)
				{
					PLFactionInfo factionInfo = PLGlobal.Instance.Galaxy.AllFactions[vc];
					bool lostSectors = !(PLServer.Instance != null) || PLGlobal.Instance.Galaxy.AllSectorInfos.Count <= 0;
					if (lostSectors)
					{
						break;
					}
					bool hasArea = factionInfo.FactionID != 1;
					if (hasArea)
					{
						// 4500 / 18 = 250 starmap units per cell.
						int gridSize = 18;
						float gridWidth = 4500f / gridSize;
						for (int gridX = 0; gridX < gridSize; gridX++)
						{
							bool stopped = !this.IsActive;
							if (stopped)
							{
								break;
							}
							for (int gridY = 0; gridY < gridSize; gridY++)
							{
								bool stoppedInner = !this.IsActive;
								if (stoppedInner)
								{
									break;
								}
								// The lookup is linear over all tiles, so its cost grows with
								// factions times 324.
								PLStarmap.StarmapFactionAreaDisplay starmapFactionAreaDisplay = this.GetSFADForFaction(factionInfo, gridX + gridY * gridSize);
								int size = 3;
								bool isNew = starmapFactionAreaDisplay == null;
								if (isNew)
								{
									starmapFactionAreaDisplay = new PLStarmap.StarmapFactionAreaDisplay();
									starmapFactionAreaDisplay.Faction = factionInfo;
									starmapFactionAreaDisplay.Index = gridX + gridY * gridSize;
									GameObject factionGO = new GameObject("FactionDisplay", new Type[]
									{
										typeof(MeshFilter),
										typeof(MeshRenderer)
									});
									starmapFactionAreaDisplay.FactionGO = factionGO;
									factionGO.transform.parent = this.FactionDisplayRoot;
									// Cells sit at (gridX - 9)·250, so x and y run from -2250 to
									// 2000; z is -FactionID so cells of different factions at one
									// spot lie at distinct depths.
									factionGO.transform.localPosition = new Vector3((gridX + gridSize / -2f) * gridWidth, (gridY + gridSize / -2f) * gridWidth, factionInfo.FactionID * -1f);
									factionGO.transform.localRotation = Quaternion.identity;
									factionGO.transform.localScale = Vector3.one;
									factionGO.layer = 18;
									MeshFilter meshFilter = factionGO.GetComponent<MeshFilter>();
									MeshRenderer meshRenderer = factionGO.GetComponent<MeshRenderer>();
									Mesh mesh = meshFilter.mesh;
									mesh.Clear();
									starmapFactionAreaDisplay.Material = meshRenderer.material;
									starmapFactionAreaDisplay.MeshData = mesh;
									starmapFactionAreaDisplay.Renderer = meshRenderer;
									meshRenderer.material = new Material(this.StarmapFactionMat);
									meshRenderer.material.SetColor("_Color", PLGlobal.Instance.Galaxy.GetFactionColorForID(factionInfo.FactionID));
									// Vertex spacing is 250/3·1.5 = 125, with offsets (i -
									// 1.5)·125 = -187.5, -62.5, 62.5, so each mesh spans 250 units
									// shifted toward negative x and y of its cell origin.
									float vertSpacing = gridWidth / size * 1.5f;
									Vector3[] vertices = new Vector3[size * size];
									Vector2[] uvs = new Vector2[size * size];
									List<int> triangles = new List<int>();
									for (int i = 0; i < size; i++)
									{
										for (int j = 0; j < size; j++)
										{
											vertices[j + i * size] = new Vector3((i + size / -2f) * vertSpacing, (j + size / -2f) * vertSpacing, 0f);
											uvs[j + i * size] = new Vector2(0f, 0f);
										}
									}
									// Local vertex offsets are kept so later passes can recolour
									// without reading the mesh back.
									starmapFactionAreaDisplay.Verts = vertices;
									for (int k = 0; k < size - 1; k++)
									{
										for (int l = 0; l < size - 1; l++)
										{
											triangles.Add(k + size * l);
											triangles.Add(k + 1 + size * l);
											triangles.Add(k + size + size * l);
											triangles.Add(k + 1 + size * l);
											triangles.Add(k + size + 1 + size * l);
											triangles.Add(k + size + size * l);
										}
									}
									Color[] colors = new Color[size * size];
									for (int l = 0; l < size * size; l++)
									{
										// Colours are sampled at cell position plus vertex offset
										// in starmap units, which GetBlurColorOfSector divides by
										// 2000 to compare with galaxy positions.
										Vector3 inPos = factionGO.transform.localPosition + vertices[l];
										colors[l] = this.GetBlurColorOfSector(inPos, factionInfo.FactionID);
									}
									mesh.vertices = vertices;
									mesh.uv = uvs;
									mesh.triangles = triangles.ToArray();
									mesh.colors = colors;
									this.allSFADs.Add(starmapFactionAreaDisplay);
								}
								else
								{
									Color[] colors = new Color[size * size];
									for (int l = 0; l < size * size; l++)
									{
										Vector3 inPos = starmapFactionAreaDisplay.FactionGO.transform.localPosition + starmapFactionAreaDisplay.Verts[l];
										colors[l] = this.GetBlurColorOfSector(inPos, factionInfo.FactionID);
									}
									// Only colours are reassigned on existing cells; vertices and
									// triangles stay as built.
									starmapFactionAreaDisplay.MeshData.colors = colors;
								}
								yield return new WaitForEndOfFrame();
							}
						}
					}
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Faction 4 keeps its full colour; every other faction is multiplied by 0.33, which also
	/// scales alpha because Color·float scales all four channels. Example: (0.9, 0.3, 0.3, 1)
	/// becomes (0.297, 0.099, 0.099, 0.33). Update passes the result through FromAlpha with 1.
	/// </summary>
	private Color GetFactionColorForStarmap(int FactionID)
	{
		bool isInfected = FactionID == 4;
		Color result;
		if (isInfected)
		{
			result = PLGlobal.Instance.Galaxy.GetFactionColorForID(FactionID);
		}
		else
		{
			result = PLGlobal.Instance.Galaxy.GetFactionColorForID(FactionID) * 0.33f;
		}
		return result;
	}

	/// <summary>
	/// Tests whether a display's root lies in a rectangle centred on the pan point (-offset.x,
	/// -offset.y). Width and height grow linearly with z + 700 plus WidthOffset or HeightOffset,
	/// times the aspect ratio (inverted for height) and WidthScale or HeightScale. Example:
	/// 1920×1080, z = -200, offsets 0, scales 0.01 → width 1.778·500·0.01 ≈ 8.9, height
	/// 0.5625·500·0.01 ≈ 2.8. At z = -700 with zero offsets the rectangle has zero size.
	/// </summary>
	private bool IsSSDOnScreen(PLStarmap.StarmapSectorDisplay ssd)
	{
		Rect rect = default(Rect);
		float width = Screen.width / (float)Screen.height * (this.StarmapCameraOffset.z + 700f + this.WidthOffset) * this.WidthScale;
		float height = Screen.height / (float)Screen.width * (this.StarmapCameraOffset.z + 700f + this.HeightOffset) * this.HeightScale;
		rect.x = -this.StarmapCameraOffset.x - width * 0.5f;
		rect.y = -this.StarmapCameraOffset.y - height * 0.5f;
		rect.width = width;
		rect.height = height;
		bool result;
		if (rect.Contains(new Vector2(ssd.RootGO.transform.localPosition.x, ssd.RootGO.transform.localPosition.y)))
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Linear lookup of a course-goal waypoint marker by sector ID.
	/// </summary>
	private PLStarmap.DisplayWaypointSector GetDWSFromSectorID(int sectorID)
	{
		for (int i = 0; i < this.allDWSs.Count; i++)
		{
			PLStarmap.DisplayWaypointSector displayWaypointSector = this.allDWSs[i];
			bool matches = displayWaypointSector.sectorID == sectorID;
			if (matches)
			{
				return displayWaypointSector;
			}
		}
		return null;
	}

	/// <summary>
	/// Direction matters: a line stored from A to B does not match a query from B to A.
	/// </summary>
	private PLStarmap.DisplayWaypointLine GetDWLFromSectorIDs(int sectorIDA, int sectorIDB)
	{
		for (int i = 0; i < this.allDWLs.Count; i++)
		{
			PLStarmap.DisplayWaypointLine displayWaypointLine = this.allDWLs[i];
			bool matches = displayWaypointLine.sectorIDA == sectorIDA && displayWaypointLine.sectorIDB == sectorIDB;
			if (matches)
			{
				return displayWaypointLine;
			}
		}
		return null;
	}

	/// <summary>
	/// Same directed lookup as GetDWLFromSectorIDs, over the separate swarm line list.
	/// </summary>
	private PLStarmap.DisplayWaypointLine GetSwarmDWLFromSectorIDs(int sectorIDA, int sectorIDB)
	{
		for (int i = 0; i < this.allSwarmDWLs.Count; i++)
		{
			PLStarmap.DisplayWaypointLine displayWaypointLine = this.allSwarmDWLs[i];
			bool matches = displayWaypointLine.sectorIDA == sectorIDA && displayWaypointLine.sectorIDB == sectorIDB;
			if (matches)
			{
				return displayWaypointLine;
			}
		}
		return null;
	}

	/// <summary>
	/// Coroutine, looping while the application plays, that links each sector with a live swarm
	/// keeper to the first sector found with the SWARM_CMDR indication. The master client checks
	/// persistent ships for an undestroyed keeper in that sector; other clients rely on the
	/// server's Client_SectorsWithKeepers set. A line is created once per keeper–commander pair,
	/// and any line not confirmed in a pass is destroyed. It only works while the map is open, once
	/// a second.
	/// </summary>
	private IEnumerator UpdateSwarmLines()
	{
		while (Application.isPlaying)
		{
			bool isActive = this.IsActive;
			if (isActive)
			{
				List<PLStarmap.DisplayWaypointLine> processedDWLs = new List<PLStarmap.DisplayWaypointLine>();
				List<PLStarmap.DisplayWaypointLine> DWLsToDelete = new List<PLStarmap.DisplayWaypointLine>();
				PLSectorInfo swarmSector = null;
				foreach (PLSectorInfo sectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
				{
					bool isSwarmCommander = sectorInfo != null && sectorInfo.VisualIndication == ESectorVisualIndication.SWARM_CMDR;
					if (isSwarmCommander)
					{
						swarmSector = sectorInfo;
						break;
					}
				}
				bool noSwarm = swarmSector == null;
				if (noSwarm)
				{
					// With no commander sector the coroutine waits a second and retries, skipping
					// pruning, so existing swarm lines are kept until a commander sector appears
					// again.
					yield return new WaitForSeconds(1f);
					continue;
				}
				else
				{
					foreach (PLSectorInfo keeperSector in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
					{
						bool isKeeperSector = keeperSector != null && keeperSector.VisualIndication == ESectorVisualIndication.SWARM_KEEPER;
						if (isKeeperSector)
						{
							bool hasKeeper = false;
							bool isMasterClient = PhotonNetwork.isMasterClient;
							if (isMasterClient)
							{
								// Every persistent ship is scanned; a single match is enough, but
								// the loop does not stop early.
								foreach (PLPersistantShipInfo shipInfo in PLServer.Instance.AllPSIs)
								{
									bool isLiveKeeper = shipInfo.MyCurrentSector == keeperSector && shipInfo.Type == EShipType.E_SWARM_KEEPER && !shipInfo.IsShipDestroyed;
									if (isLiveKeeper)
									{
										hasKeeper = true;
									}
								}
							}
							else
							{
								hasKeeper = PLServer.Instance.Client_SectorsWithKeepers.Contains(keeperSector.ID);
							}
							if (hasKeeper)
							{
								PLStarmap.DisplayWaypointLine displayWaypointLine = this.GetSwarmDWLFromSectorIDs(keeperSector.ID, swarmSector.ID);
								bool isNewLine = displayWaypointLine == null;
								if (isNewLine)
								{
									displayWaypointLine = new PLStarmap.DisplayWaypointLine();
									displayWaypointLine.sectorIDA = keeperSector.ID;
									displayWaypointLine.sectorIDB = swarmSector.ID;
									GameObject lineGO = new GameObject("WaypointLine", new Type[]
									{
										typeof(Image)
									});
									Image lineImage = lineGO.GetComponent<Image>();
									lineGO.layer = 5;
									displayWaypointLine.BG = lineImage;
									lineImage.transform.parent = this.WaypointInfoRoot;
									Vector3 midPoint = Vector3.Lerp(keeperSector.Position * 2000f, swarmSector.Position * 2000f, 0.5f);
									lineImage.transform.localPosition = new Vector3(midPoint.x, midPoint.y, 0f);
									lineImage.GetComponent<RectTransform>().anchoredPosition3D = lineImage.transform.localPosition;
									// Width is 6 + 2·distance·2000 and the scale is 0.5, so the
									// visible length is the distance in starmap units plus 3.
									// Example: sectors 0.05 apart → width 206, shown as 103; the
									// image is centred at the midpoint.
									lineImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 6f + 2f * (new Vector2(keeperSector.Position.x, keeperSector.Position.y) - new Vector2(swarmSector.Position.x, swarmSector.Position.y)).magnitude * 2000f);
									lineImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 32f);
									lineImage.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
									lineImage.type = Image.Type.Sliced;
									lineImage.sprite = PLGlobal.Instance.SwarmKeeperLineSprite;
									lineImage.raycastTarget = false;
									lineImage.color = Color.white;
									// 57.29578 converts radians to degrees, so the line rotates to
									// point from keeper to commander.
									float angle = 57.29578f * Mathf.Atan2(swarmSector.Position.y - keeperSector.Position.y, swarmSector.Position.x - keeperSector.Position.x);
									lineImage.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
									this.allSwarmDWLs.Add(displayWaypointLine);
								}
								processedDWLs.Add(displayWaypointLine);
							}
						}
					}
					// Pruning collects first and removes afterwards so the list is not modified
					// while being walked.
					for (int i = 0; i < this.allSwarmDWLs.Count; i++)
					{
						PLStarmap.DisplayWaypointLine line = this.allSwarmDWLs[i];
						bool isStale = !processedDWLs.Contains(line);
						if (isStale)
						{
							DWLsToDelete.Add(line);
						}
					}
					foreach (PLStarmap.DisplayWaypointLine staleLine in DWLsToDelete)
					{
						this.allSwarmDWLs.Remove(staleLine);
						UnityEngine.Object.Destroy(staleLine.BG.gameObject);
					}
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Coroutine that turns the server's ordered course goals into waypoint markers, a chained
	/// sector path and line segments. Once a second it checks a fingerprint: goal count, current
	/// hub ID, start sector (warp target while warping, else current sector), each goal ID and each
	/// goal's neighbour count. Markers and m_CurrentShipPath are rebuilt only when that changes, or
	/// by a 3-in-5000 chance per tick; lines along the path are reconciled every tick.
	/// </summary>
	private IEnumerator UpdateWaypointLinesAndSectors()
	{
		int cachedCurrentSector = 0;
		int cachedPrevSector = 0;
		while (Application.isPlaying)
		{
			// Waiting at the top means the first check happens one second after start, and every
			// skipped tick still waits.
			yield return new WaitForSeconds(1f);
			if (PLServer.Instance == null)
			{
				continue;
			}
			PLSectorInfo prevSector = null;
			// Nothing happens until Update has set currentSectorInfo from a valid hub ID.
			bool hasCurrentSector = this.currentSectorInfo != null;
			if (hasCurrentSector)
			{
				// The start sector is the warp target only when the ship is warping toward an ID
				// present in the sector dictionary.
				bool warpingToTarget = PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp && PLEncounterManager.Instance.PlayerShip.WarpTargetID != -1 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLEncounterManager.Instance.PlayerShip.WarpTargetID);
				if (warpingToTarget)
				{
					prevSector = PLGlobal.Instance.Galaxy.AllSectorInfos[PLEncounterManager.Instance.PlayerShip.WarpTargetID];
				}
				else
				{
					prevSector = this.currentSectorInfo;
				}
				// Each later comparison runs only if no earlier mismatch was found.
				bool mismatchToCache = PLServer.Instance.m_ShipCourseGoals.Count != this.cachedShipCourseGoals.Count;
				if (!mismatchToCache)
				{
					mismatchToCache = (cachedCurrentSector != PLServer.Instance.GetCurrentHubID());
				}
				int prevSectorID = -1;
				bool hasPrevSector = prevSector != null;
				if (hasPrevSector)
				{
					prevSectorID = prevSector.ID;
				}
				if (!mismatchToCache)
				{
					mismatchToCache = (cachedPrevSector != prevSectorID);
				}
				if (!mismatchToCache)
				{
					for (int i = 0; i < this.cachedShipCourseGoals.Count; i++)
					{
						bool goalChanged = PLServer.Instance.m_ShipCourseGoals[i] != this.cachedShipCourseGoals[i];
						if (goalChanged)
						{
							mismatchToCache = true;
							break;
						}
					}
				}
				if (!mismatchToCache)
				{
					// Neighbour counts are read from cachedShipCourseGoalsNeighborCount at the
					// same index; the counts match because the goal-count check passed and the
					// cache holds one entry per cached goal. A goal that is unknown or null counts
					// as a mismatch, so it forces a rebuild on every tick.
					for (int i = 0; i < PLServer.Instance.m_ShipCourseGoals.Count; i++)
					{
						bool goalKnown = PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLServer.Instance.m_ShipCourseGoals[i]);
						if (goalKnown)
						{
							PLSectorInfo courseSector = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.m_ShipCourseGoals[i]];
							bool courseSectorExists = courseSector != null;
							if (courseSectorExists)
							{
								// A changed neighbour count means the sector's links changed, so
								// the path must be recomputed.
								bool neighborsChanged = courseSector.Neighbors.Count != this.cachedShipCourseGoalsNeighborCount[i];
								if (neighborsChanged)
								{
									mismatchToCache = true;
									break;
								}
							}
							else
							{
								mismatchToCache = true;
								break;
							}
						}
						else
						{
							mismatchToCache = true;
							break;
						}
					}
				}
				// The random term rebuilds about once per 1667 ticks on average even when nothing
				// changed.
				bool rebuild = mismatchToCache || UnityEngine.Random.Range(0, 5000) < 3;
				if (rebuild)
				{
					cachedCurrentSector = PLServer.Instance.GetCurrentHubID();
					cachedPrevSector = prevSectorID;
					this.cachedShipCourseGoals.Clear();
					this.cachedShipCourseGoals.AddRange(PLServer.Instance.m_ShipCourseGoals);
					this.cachedShipCourseGoalsNeighborCount.Clear();
					// One neighbour count per goal, 0 for unknown or null sectors, keeping the
					// list index-aligned with cachedShipCourseGoals.
					foreach (int goalID in this.cachedShipCourseGoals)
					{
						bool knownGoal = PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(goalID);
						if (knownGoal)
						{
							PLSectorInfo goalInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[goalID];
							bool goalInfoExists = goalInfo != null;
							if (goalInfoExists)
							{
								this.cachedShipCourseGoalsNeighborCount.Add(goalInfo.Neighbors.Count);
							}
							else
							{
								this.cachedShipCourseGoalsNeighborCount.Add(0);
							}
						}
						else
						{
							this.cachedShipCourseGoalsNeighborCount.Add(0);
						}
					}
					// The path is cleared and refilled across several frames, one yield per goal,
					// so readers of CurrentShipPath can see it partly built.
					this.m_CurrentShipPath.Clear();
					List<PLStarmap.DisplayWaypointSector> processedDWSs = new List<PLStarmap.DisplayWaypointSector>();
					List<PLStarmap.DisplayWaypointSector> DWSsToDelete = new List<PLStarmap.DisplayWaypointSector>();
					foreach (int goalSectorID in this.cachedShipCourseGoals)
					{
						bool serverGone = PLServer.Instance == null;
						if (serverGone)
						{
							break;
						}
						bool goalExists = PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(goalSectorID);
						if (goalExists)
						{
							PLSectorInfo goalSector = PLGlobal.Instance.Galaxy.AllSectorInfos[goalSectorID];
							PLStarmap.DisplayWaypointSector dws = this.GetDWSFromSectorID(goalSectorID);
							bool goalSectorExists = goalSector != null;
							if (goalSectorExists)
							{
								bool isNewWaypoint = dws == null;
								if (isNewWaypoint)
								{
									dws = new PLStarmap.DisplayWaypointSector();
									dws.sectorID = goalSectorID;
									GameObject waypointGO = new GameObject("Waypoint", new Type[]
									{
										typeof(Image)
									});
									waypointGO.layer = 5;
									Image waypointImage = waypointGO.GetComponent<Image>();
									waypointImage.sprite = PLGlobal.Instance.TabFillSprite;
									waypointImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 32f);
									waypointImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 32f);
									waypointImage.color = Color.white * 0.4f;
									waypointImage.transform.parent = this.WaypointInfoRoot;
									dws.BG = waypointImage;
									Vector3 goalPos = goalSector.Position * 2000f;
									waypointImage.transform.localPosition = new Vector3(goalPos.x, goalPos.y, 0f);
									waypointImage.transform.localScale = Vector3.one;
									waypointImage.transform.localRotation = Quaternion.identity;
									this.allDWSs.Add(dws);
								}
								// Each leg runs from the previous goal, or the start sector for
								// the first, to this goal, and legs are concatenated. Example:
								// start S, goals A then B → path = GetPathToSector(S, A) followed
								// by GetPathToSector(A, B).
								this.m_CurrentShipPath.AddRange(PLGlobal.Instance.Galaxy.GetPathToSector(prevSector, goalSector));
								yield return new WaitForEndOfFrame();
								processedDWSs.Add(dws);
								prevSector = goalSector;
							}
						}
					}
					// Markers for goals no longer in the list are collected and destroyed after
					// the walk.
					for (int i = 0; i < this.allDWSs.Count; i++)
					{
						PLStarmap.DisplayWaypointSector waypoint = this.allDWSs[i];
						bool isStaleWaypoint = !processedDWSs.Contains(waypoint);
						if (isStaleWaypoint)
						{
							DWSsToDelete.Add(waypoint);
						}
					}
					foreach (PLStarmap.DisplayWaypointSector staleWaypoint in DWSsToDelete)
					{
						this.allDWSs.Remove(staleWaypoint);
						UnityEngine.Object.Destroy(staleWaypoint.BG.gameObject);
					}
				}
				List<PLStarmap.DisplayWaypointLine> processedDWLs = new List<PLStarmap.DisplayWaypointLine>();
				List<PLStarmap.DisplayWaypointLine> DWLsToDelete = new List<PLStarmap.DisplayWaypointLine>();
				// Segments are drawn from currentSectorInfo through each path sector in order,
				// whereas the path itself starts at the warp target while warping.
				prevSector = this.currentSectorInfo;
				for (int i = 0; i < this.m_CurrentShipPath.Count; i++)
				{
					PLSectorInfo pathSector = this.m_CurrentShipPath[i];
					// With the map closed the loop exits before marking any line, so the pruning
					// below destroys every path line; they are rebuilt on the first tick with the
					// map open.
					bool stopped = !this.IsActive;
					if (stopped)
					{
						break;
					}
					// Lines are reused by directed sector pair, so an unchanged path keeps its
					// existing images.
					PLStarmap.DisplayWaypointLine displayWaypointLine = this.GetDWLFromSectorIDs(prevSector.ID, pathSector.ID);
					bool isNewLine = displayWaypointLine == null;
					if (isNewLine)
					{
						displayWaypointLine = new PLStarmap.DisplayWaypointLine();
						displayWaypointLine.sectorIDA = prevSector.ID;
						displayWaypointLine.sectorIDB = pathSector.ID;
						GameObject lineGO = new GameObject("WaypointLine", new Type[]
						{
							typeof(Image)
						});
						Image lineImage = lineGO.GetComponent<Image>();
						lineGO.layer = 5;
						displayWaypointLine.BG = lineImage;
						lineImage.transform.parent = this.WaypointInfoRoot;
						Vector3 midPoint = Vector3.Lerp(prevSector.Position * 2000f, pathSector.Position * 2000f, 0.5f);
						lineImage.transform.localPosition = new Vector3(midPoint.x, midPoint.y, 0f);
						lineImage.GetComponent<RectTransform>().anchoredPosition3D = lineImage.transform.localPosition;
						// Same sizing as swarm lines: width 6 + 2·distance·2000 at scale 0.5,
						// about distance·2000 + 3 visible units.
						lineImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 6f + 2f * (new Vector2(prevSector.Position.x, prevSector.Position.y) - new Vector2(pathSector.Position.x, pathSector.Position.y)).magnitude * 2000f);
						lineImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 32f);
						lineImage.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
						lineImage.type = Image.Type.Sliced;
						lineImage.sprite = PLGlobal.Instance.WaypointLineSprite;
						lineImage.raycastTarget = false;
						lineImage.color = Color.white * 0.4f;
						float angle = 57.29578f * Mathf.Atan2(pathSector.Position.y - prevSector.Position.y, pathSector.Position.x - prevSector.Position.x);
						lineImage.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
						this.allDWLs.Add(displayWaypointLine);
					}
					processedDWLs.Add(displayWaypointLine);
					prevSector = pathSector;
				}
				for (int i = 0; i < this.allDWLs.Count; i++)
				{
					PLStarmap.DisplayWaypointLine line = this.allDWLs[i];
					bool isStaleLine = !processedDWLs.Contains(line);
					if (isStaleLine)
					{
						DWLsToDelete.Add(line);
					}
				}
				foreach (PLStarmap.DisplayWaypointLine staleLine in DWLsToDelete)
				{
					this.allDWLs.Remove(staleLine);
					UnityEngine.Object.Destroy(staleLine.BG.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Finds a neighbour warp line by its exact from/to pair, skipping null entries.
	/// </summary>
	private PLStarmap.DisplayWarpLine GetDisplayWarpLine(int fromSectorID, int toSectorID)
	{
		for (int i = 0; i < this.AllDisplayLines.Count; i++)
		{
			PLStarmap.DisplayWarpLine displayWarpLine = this.AllDisplayLines[i];
			bool matches = displayWarpLine != null && displayWarpLine.ToSectorID == toSectorID && displayWarpLine.FromSectorID == fromSectorID;
			if (matches)
			{
				return displayWarpLine;
			}
		}
		return null;
	}

	/// <summary>
	/// Owner faction colour, replaced by magenta for NEBULA sectors; GREEN_NEBULA keeps the faction
	/// colour.
	/// </summary>
	private Color GetLabelColorForSector(PLSectorInfo inSector)
	{
		Color factionColorForID = PLGlobal.Instance.Galaxy.GetFactionColorForID(inSector.MySPI.Faction);
		bool isNebula = inSector.VisualIndication == ESectorVisualIndication.NEBULA;
		if (isNebula)
		{
			factionColorForID = Color.magenta;
		}
		return factionColorForID;
	}

	/// <summary>
	/// Per-frame driver. It gates IsActive, scales the canvas for XR or flat screens, starts the
	/// update coroutines once, refreshes warp lines and distress rings each second, animates rings
	/// and particles, removes a reached course goal, finds the sector nearest the cursor, handles
	/// right-click course editing, then applies colours, the ship marker, warp visuals, zoom and
	/// pan input and cursor fading.
	/// </summary>
	private void Update()
	{
		PLStarmap.Instance = this;
		// The cursor is the pan point in starmap units, taken before this frame's input moves the
		// camera.
		Vector2 cursorPos = new Vector2(-this.StarmapCameraOffset.x, -this.StarmapCameraOffset.y);
		bool tabMenuActive = PLTabMenu.Instance.TabMenuActive;
		if (tabMenuActive)
		{
			// Either condition forces the map closed; nothing in Update sets IsActive to true.
			this.IsActive = false;
		}
		bool noViewedPawn = PLNetworkManager.Instance.ViewedPawn == null;
		if (noViewedPawn)
		{
			this.IsActive = false;
		}
		this.StarmapCanvas.enabled = this.IsActive;
		bool enabled = XRSettings.enabled;
		if (enabled)
		{
			this.StarmapCanvas.transform.localScale = 0.006f * Vector3.one;
		}
		else
		{
			this.StarmapCanvas.transform.localScale = 0.0002f * Vector3.one;
		}
		// Coroutines run on the galaxy object rather than this component and start only after five
		// seconds of play time; the flag keeps them from starting twice.
		bool startCoroutines = Time.time > 5f && !this.initCoroutinesCompleted;
		if (startCoroutines)
		{
			this.initCoroutinesCompleted = true;
			PLGlobal.Instance.Galaxy.StartCoroutine(this.UpdateNearestSSD());
			PLGlobal.Instance.Galaxy.StartCoroutine(this.UpdateSSDsOnScreen());
			PLGlobal.Instance.Galaxy.StartCoroutine(this.UpdateFactionAreaDisplays());
			PLGlobal.Instance.Galaxy.StartCoroutine(this.UpdateFactionSectorDisplays());
			PLGlobal.Instance.Galaxy.StartCoroutine(this.UpdateSectorDisplays());
			PLGlobal.Instance.Galaxy.StartCoroutine(this.UpdateWaypointLinesAndSectors());
			PLGlobal.Instance.Galaxy.StartCoroutine(this.UpdateSwarmLines());
		}
		// The MinValue start time makes the first check pass; afterwards this block runs at most
		// once a second and only with the map open.
		bool updateDistressSignal = Time.time - this.Starmap_LastUpdateDistressSignal > 1f && this.IsActive;
		if (updateDistressSignal)
		{
			this.Starmap_LastUpdateDistressSignal = Time.time;
			// The origin is the warp target while warping toward a known sector, otherwise the
			// current sector.
			PLSectorInfo originSector = PLServer.GetCurrentSector();
			float warpRange = 0f;
			bool hasPlayerShip = PLEncounterManager.Instance.PlayerShip != null;
			if (hasPlayerShip)
			{
				bool warpingToTarget = PLEncounterManager.Instance.PlayerShip.WarpTargetID != -1 && PLEncounterManager.Instance.PlayerShip.InWarp && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLEncounterManager.Instance.PlayerShip.WarpTargetID);
				if (warpingToTarget)
				{
					originSector = PLGlobal.Instance.Galaxy.AllSectorInfos[PLEncounterManager.Instance.PlayerShip.WarpTargetID];
				}
				warpRange = PLEncounterManager.Instance.PlayerShip.MyStats.WarpRange;
			}
			bool hasOriginSector = originSector != null;
			if (hasOriginSector)
			{
				this.processedDWLs.Clear();
				this.DWLSToDelete.Clear();
				// Neighbour warp lines are built only while warp range is below 0.1, including
				// when there is no ship and it stays 0; otherwise nothing is marked processed and
				// every existing warp line is destroyed below.
				bool noWarpRange = warpRange < 0.1f;
				if (noWarpRange)
				{
					foreach (PLSectorInfo neighbor in originSector.Neighbors)
					{
						bool neighborExists = neighbor != null;
						if (neighborExists)
						{
							PLStarmap.DisplayWarpLine displayWarpLine = this.GetDisplayWarpLine(originSector.ID, neighbor.ID);
							bool isNewLine = displayWarpLine == null;
							if (isNewLine)
							{
								displayWarpLine = new PLStarmap.DisplayWarpLine();
								displayWarpLine.FromSectorID = originSector.ID;
								displayWarpLine.ToSectorID = neighbor.ID;
								GameObject lineGO = new GameObject("dwl", new Type[]
								{
									typeof(Image)
								});
								lineGO.transform.SetParent(this.WarpLineRoot.transform);
								lineGO.transform.localPosition = new Vector3(originSector.Position.x, originSector.Position.y) * 2000f;
								lineGO.transform.localScale = Vector3.one;
								// The direction points from neighbour to origin; with the pivot at
								// (0, 1), rotating by its angle minus 180° makes the line extend
								// from the origin toward the neighbour, length distance·2000,
								// height 1.
								Vector3 lineDir = originSector.Position - neighbor.Position;
								lineDir.z = 0f;
								displayWarpLine.Line = lineGO.GetComponent<Image>();
								displayWarpLine.Line.GetComponent<RectTransform>().anchoredPosition3D = lineGO.transform.localPosition;
								displayWarpLine.Line.GetComponent<RectTransform>().pivot = new Vector2(0f, 1f);
								displayWarpLine.Line.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 1f);
								displayWarpLine.Line.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, lineDir.magnitude * 2000f);
								lineGO.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(lineDir.normalized.y, lineDir.normalized.x) * 57.29578f - 180f);
								displayWarpLine.Line.color = Color.white * 0.2f;
								this.AllDisplayLines.Add(displayWarpLine);
							}
							this.processedDWLs.Add(displayWarpLine);
						}
					}
				}
				for (int i = 0; i < this.AllDisplayLines.Count; i++)
				{
					PLStarmap.DisplayWarpLine existingLine = this.AllDisplayLines[i];
					// Lines from a previous origin count as stale too, so moving to another sector
					// replaces the whole fan.
					bool isStale = existingLine != null && !this.processedDWLs.Contains(existingLine);
					if (isStale)
					{
						this.DWLSToDelete.Add(existingLine);
					}
				}
				foreach (PLStarmap.DisplayWarpLine staleLine in this.DWLSToDelete)
				{
					UnityEngine.Object.Destroy(staleLine.Line.gameObject);
					this.AllDisplayLines.Remove(staleLine);
				}
			}
			List<PLSectorInfo> distressSectors = new List<PLSectorInfo>();
			foreach (PLSectorInfo sectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
			{
				// Null sectors are skipped; distressSectors holds this pass's set and drives
				// removal below.
				bool hasDistress = sectorInfo != null && sectorInfo.DistressSignalActive;
				if (hasDistress)
				{
					distressSectors.Add(sectorInfo);
					bool notDisplayed = !this.DisplayingDistressSignal(sectorInfo);
					if (notDisplayed)
					{
						// Three rings per distressed sector; the third uses StarmapSectorSprite
						// and is drawn at double scale with lower alpha below.
						GameObject ringGO = UnityEngine.Object.Instantiate<GameObject>(this.StarmapDistressPrefab);
						GameObject ringGO1 = UnityEngine.Object.Instantiate<GameObject>(this.StarmapDistressPrefab);
						GameObject ringGO2 = UnityEngine.Object.Instantiate<GameObject>(this.StarmapDistressPrefab);
						PLStarmap.DisplayDistressSignal displayDistressSignal = new PLStarmap.DisplayDistressSignal();
						displayDistressSignal.MySectorInfo = sectorInfo;
						displayDistressSignal.Texture = ringGO.GetComponent<Image>();
						displayDistressSignal.Texture1 = ringGO1.GetComponent<Image>();
						displayDistressSignal.Texture2 = ringGO2.GetComponent<Image>();
						displayDistressSignal.Texture2.sprite = this.StarmapSectorSprite;
						displayDistressSignal.Texture.transform.SetParent(this.StarmapRoot);
						displayDistressSignal.Texture1.transform.SetParent(this.StarmapRoot);
						displayDistressSignal.Texture2.transform.SetParent(this.StarmapRoot);
						this.AllDistressPrefabs.Add(displayDistressSignal);
					}
				}
			}
			List<PLStarmap.DisplayDistressSignal> signalsToRemove = new List<PLStarmap.DisplayDistressSignal>();
			for (int i = 0; i < this.AllDistressPrefabs.Count; i++)
			{
				PLStarmap.DisplayDistressSignal signal = this.AllDistressPrefabs[i];
				bool signalExists = signal != null;
				if (signalExists)
				{
					// Rings are removed when their sector is null, missing from this pass's
					// distress set, or its flag has turned off.
					bool isInactive = signal.MySectorInfo == null || !distressSectors.Contains(signal.MySectorInfo) || !signal.MySectorInfo.DistressSignalActive;
					if (isInactive)
					{
						signalsToRemove.Add(signal);
					}
				}
			}
			foreach (PLStarmap.DisplayDistressSignal oldSignal in signalsToRemove)
			{
				UnityEngine.Object.Destroy(oldSignal.Texture);
				UnityEngine.Object.Destroy(oldSignal.Texture1);
				UnityEngine.Object.Destroy(oldSignal.Texture2);
				this.AllDistressPrefabs.Remove(oldSignal);
			}
		}
		// Runs every frame whether or not the map is open, placing each ring at the sector's
		// starmap point with z 0.001·2000 = 2.
		for (int i = 0; i < this.AllDistressPrefabs.Count; i++)
		{
			PLStarmap.DisplayDistressSignal distressSignal = this.AllDistressPrefabs[i];
			bool distressExists = distressSignal != null;
			if (distressExists)
			{
				distressSignal.Texture.transform.localPosition = new Vector3(distressSignal.MySectorInfo.Position.x, distressSignal.MySectorInfo.Position.y, 0.001f) * 2000f;
				distressSignal.Texture1.transform.localPosition = new Vector3(distressSignal.MySectorInfo.Position.x, distressSignal.MySectorInfo.Position.y, 0.001f) * 2000f;
				distressSignal.Texture2.transform.localPosition = new Vector3(distressSignal.MySectorInfo.Position.x, distressSignal.MySectorInfo.Position.y, 0.001f) * 2000f;
				// Each ring phase is Time.time mod 5 scaled to 0–1, offset by 1 and 2 seconds;
				// alpha (0.5 - |p - 0.5|)·2 peaks at 1 mid-cycle and is 0 at both ends. Example:
				// Time.time = 7.5 gives p = 0.5, alpha 1; p1 = 0.3, alpha 0.6; p2 = 0.1, outer
				// alpha (0.5 - 0.4)·0.5 = 0.05.
				float pulse = Time.time % 5f * 0.2f;
				float pulse1 = (Time.time - 1f) % 5f * 0.2f;
				float pulse2 = (Time.time - 2f) % 5f * 0.2f;
				distressSignal.Texture.transform.localScale = Vector3.one * pulse;
				distressSignal.Texture1.transform.localScale = Vector3.one * pulse1;
				distressSignal.Texture2.transform.localScale = Vector3.one * pulse2 * 2f;
				distressSignal.Texture.color = Color.red;
				distressSignal.Texture1.color = Color.red;
				distressSignal.Texture2.color = Color.red;
				distressSignal.Texture.color = PLInGameUI.FromAlpha(distressSignal.Texture.color, (0.5f - Mathf.Abs(pulse - 0.5f)) * 2f);
				distressSignal.Texture1.color = PLInGameUI.FromAlpha(distressSignal.Texture.color, (0.5f - Mathf.Abs(pulse1 - 0.5f)) * 2f);
				distressSignal.Texture2.color = PLInGameUI.FromAlpha(distressSignal.Texture.color, (0.5f - Mathf.Abs(pulse2 - 0.5f)) * 0.5f);
			}
		}
		// currentSectorInfo is refreshed only when the hub ID is valid and known; otherwise it
		// keeps its last value.
		bool hasCurrentHub = PLGlobal.Instance.Galaxy != null && PLServer.Instance != null && PLServer.Instance.GetCurrentHubID() != -1 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLServer.Instance.GetCurrentHubID());
		if (hasCurrentHub)
		{
			this.currentSectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.GetCurrentHubID()];
			// When the current sector is a course goal and the local player's class ID is 0,
			// RemoveCourseGoal is sent to all; this repeats every frame until the server's goal
			// list no longer holds it.
			bool reachedCourseGoal = this.currentSectorInfo != null && PLServer.Instance != null && PLServer.Instance.m_ShipCourseGoals.Contains(this.currentSectorInfo.ID) && PLNetworkManager.Instance != null && PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0;
			if (reachedCourseGoal)
			{
				PLServer.Instance.photonView.RPC("RemoveCourseGoal", PhotonTargets.All, new object[]
				{
					this.currentSectorInfo.ID
				});
			}
		}
		// The nearest-sector search runs only with the map open; when closed nearestSector stays
		// null, which hides the sector info panel and disables right-click course edits below.
		PLSectorInfo nearestSector = null;
		float nearestSqrDistance = float.MaxValue;
		bool isActive = this.IsActive;
		if (isActive)
		{
			IEnumerator<PLSectorInfo> sectorEnumerator = PLGlobal.Instance.Galaxy.AllSectorInfos.Values.GetEnumerator();
			List<PLSectorInfo> nebulaSectors = new List<PLSectorInfo>();
			List<PLSectorInfo> infectedSectors = new List<PLSectorInfo>();
			while (sectorEnumerator.MoveNext())
			{
				PLSectorInfo candidate = sectorEnumerator.Current;
				bool showsBG = candidate != null && PLStarmap.ShouldShowSectorBG(candidate);
				if (showsBG)
				{
					Vector2 sectorPos = new Vector2(candidate.Position.x, candidate.Position.y) * 2000f;
					float sqrDistance = Vector2.SqrMagnitude(sectorPos - cursorPos);
					bool isNearer = sqrDistance < nearestSqrDistance;
					if (isNearer)
					{
						nearestSqrDistance = sqrDistance;
						nearestSector = candidate;
					}
					// Both nebula indications feed the nebula particle system; colour differs
					// later through defaultNebulaColors.
					bool isNebula = candidate.VisualIndication == ESectorVisualIndication.NEBULA || candidate.VisualIndication == ESectorVisualIndication.GREEN_NEBULA;
					if (isNebula)
					{
						nebulaSectors.Add(candidate);
					}
					// Faction 4 sectors feed the second particle system.
					bool isInfected = candidate.MySPI.Faction == 4;
					if (isInfected)
					{
						infectedSectors.Add(candidate);
					}
				}
			}
			// Particle layouts are rebuilt every five seconds from this frame's lists; between
			// rebuilds the existing particles are only animated. Each particle sits at
			// (x·StarmapPSScale, y·StarmapPSScale, StarmapPS_Offset) with a 10-second lifetime.
			bool setupNebula = Time.time - this.NebulaPS_LastSetupTime > 5f && PLGlobal.Instance.Galaxy != null;
			if (setupNebula)
			{
				this.NebulaPS_LastSetupTime = Time.time;
				List<ParticleSystem.Particle> nebulaParticleList = new List<ParticleSystem.Particle>();
				foreach (PLSectorInfo nebulaSector in nebulaSectors)
				{
					ParticleSystem.Particle particle = default(ParticleSystem.Particle);
					particle.color = Color.white * 0f;
					particle.size = this.StarmapPSParticleSize;
					particle.position = new Vector3(nebulaSector.Position.x * this.StarmapPSScale, nebulaSector.Position.y * this.StarmapPSScale, this.StarmapPS_Offset);
					particle.remainingLifetime = 10f;
					nebulaParticleList.Add(particle);
				}
				// maxParticles is set to the exact count, which also sizes the reusable buffer
				// below.
				this.NebulaPS.maxParticles = nebulaParticleList.Count;
				this.NebulaPS.SetParticles(nebulaParticleList.ToArray(), nebulaParticleList.Count);
				// defaultNebulaColors follows particle order: green for GREEN_NEBULA, magenta
				// otherwise.
				this.defaultNebulaColors = new Color[nebulaParticleList.Count];
				for (int j = 0; j < nebulaSectors.Count; j++)
				{
					bool isGreen = nebulaSectors[j].VisualIndication == ESectorVisualIndication.GREEN_NEBULA;
					if (isGreen)
					{
						this.defaultNebulaColors[j] = Color.green;
					}
					else
					{
						this.defaultNebulaColors[j] = Color.magenta;
					}
				}
			}
			// The buffer is reallocated only when too small, not every frame.
			bool needsNebulaBuffer = this.nebulaParticles == null || this.nebulaParticles.Length < this.NebulaPS.maxParticles;
			if (needsNebulaBuffer)
			{
				this.nebulaParticles = new ParticleSystem.Particle[this.NebulaPS.maxParticles];
			}
			int nebulaCount = this.NebulaPS.GetParticles(this.nebulaParticles);
			for (int i = 0; i < nebulaCount; i++)
			{
				// Rotation, colour and size are functions of time and index; the index multipliers
				// (101, 15, 105) desynchronise particles. Colour lerps toward blue by up to 0.4
				// (Color.Lerp clamps negative t to 0), brightness is clamped 0.3–0.4 and alpha set
				// to 0.55.
				this.nebulaParticles[i].rotation = 360f * Mathf.Sin(Time.time * 0.02f + i * 101f);
				this.nebulaParticles[i].color = PLInGameUI.FromAlpha(Color.Lerp(this.defaultNebulaColors[i], Color.blue, Mathf.Sin(Time.time * 0.02f + i * 101f) * 0.4f) * Mathf.Clamp(Mathf.Abs(Mathf.Sin(Time.time * 0.35f + i * 15f)), 0.3f, 0.4f), 0.55f);
				// A brief flash: when rotation mod 292 lies within 1 degree of zero, an 8-in-30
				// chance per frame turns the particle into a random cyan mix at 0.6 brightness.
				bool flash = Mathf.Abs(this.nebulaParticles[i].rotation % 292f) < 1f && UnityEngine.Random.Range(0, 30) < 8;
				if (flash)
				{
					this.nebulaParticles[i].color = Color.Lerp(Color.cyan, this.defaultNebulaColors[i], UnityEngine.Random.Range(0f, 1f)) * 0.6f;
				}
				// Size pulses between 0.6 and 1.2 times StarmapPSParticleSize.
				this.nebulaParticles[i].size = this.StarmapPSParticleSize * 1.2f * Mathf.Clamp(Mathf.Abs(Mathf.Sin(Time.time * 0.1f + i * 105f)), 0.5f, 1f);
			}
			this.NebulaPS.SetParticles(this.nebulaParticles, nebulaCount);
			bool setupInfected = Time.time - this.InfectedPS_LastSetupTime > 5f && PLGlobal.Instance.Galaxy != null;
			if (setupInfected)
			{
				this.InfectedPS_LastSetupTime = Time.time;
				List<ParticleSystem.Particle> infectedParticleList = new List<ParticleSystem.Particle>();
				foreach (PLSectorInfo infectedSector in infectedSectors)
				{
					ParticleSystem.Particle particle2 = default(ParticleSystem.Particle);
					particle2.color = Color.white * 0f;
					particle2.size = this.StarmapPSParticleSize;
					particle2.position = new Vector3(infectedSector.Position.x * this.StarmapPSScale, infectedSector.Position.y * this.StarmapPSScale, this.StarmapPS_Offset);
					particle2.remainingLifetime = 10f;
					infectedParticleList.Add(particle2);
				}
				this.InfectedPS.maxParticles = infectedParticleList.Count;
				this.InfectedPS.SetParticles(infectedParticleList.ToArray(), infectedParticleList.Count);
			}
			bool needsInfectedBuffer = this.InfectedParticles == null || this.InfectedParticles.Length < this.InfectedPS.maxParticles;
			if (needsInfectedBuffer)
			{
				this.InfectedParticles = new ParticleSystem.Particle[this.InfectedPS.maxParticles];
			}
			int infectedCount = this.InfectedPS.GetParticles(this.InfectedParticles);
			for (int j = 0; j < infectedCount; j++)
			{
				this.InfectedParticles[j].rotation = 360f * Mathf.Sin(Time.time * 0.02f + j * 101f);
				// Infected particles are yellow with brightness 0.3–0.4 and alpha 0.4, and sizes
				// pulse between 0.6 and 2 times the base size.
				this.InfectedParticles[j].color = PLInGameUI.FromAlpha(Color.yellow * Mathf.Clamp(Mathf.Abs(Mathf.Sin(Time.time * 0.35f + j * 15f)), 0.3f, 0.4f), 0.4f);
				this.InfectedParticles[j].size = this.StarmapPSParticleSize * 2f * Mathf.Clamp(Mathf.Abs(Mathf.Sin(Time.time * 0.015f + j * 105f)), 0.3f, 1f);
			}
			this.InfectedPS.SetParticles(this.InfectedParticles, infectedCount);
		}
		// The info panel shows only for z below -400 and a sector within √220 ≈ 14.8 starmap units
		// of the cursor; it is repositioned only when the name changes.
		bool showSectorInfo = this.StarmapCameraOffset.z < -400f && nearestSector != null && nearestSqrDistance < 220f && PLStarmap.ShouldShowSectorBG(nearestSector);
		if (showSectorInfo)
		{
			bool infoHidden = !this.SectorInfoRoot.gameObject.activeSelf;
			if (infoHidden)
			{
				this.SectorInfoRoot.gameObject.SetActive(true);
			}
			bool nameChanged = this.SectorInfoName.text != nearestSector.Name;
			if (nameChanged)
			{
				this.SectorInfoName.text = nearestSector.Name;
				this.SectorInfoDesc.text = nearestSector.Name;
				this.SectorInfoName.color = this.GetLabelColorForSector(nearestSector);
				this.SectorInfoRoot.transform.localPosition = new Vector3(nearestSector.Position.x * 2000f, nearestSector.Position.y * 2000f, 0f);
			}
		}
		else
		{
			bool activeSelf = this.SectorInfoRoot.gameObject.activeSelf;
			if (activeSelf)
			{
				this.SectorInfoRoot.gameObject.SetActive(false);
			}
		}
		// Course editing is blocked while any main menu or the tab menu's order menu is open.
		bool noMenuOpen = PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && !PLTabMenu.Instance.IsDisplayingOrderMenu();
		if (noMenuOpen)
		{
			bool buttonDown = PLInput.Instance.GetButtonDown(PLInput.EInputActionName.right_click);
			if (buttonDown)
			{
				this.Starmap_LastRightClickStartTime = Time.time;
			}
			// A right click counts only if released within 0.5 s of its press and the local
			// player's class ID is 0. On the nearest sector: a sector not yet a goal is added if
			// fewer than 5 goals exist; clicking the current sector clears all goals; an existing
			// goal is removed. Every change is sent to all clients by RPC.
			bool rightClicked = PLInput.Instance.GetButtonUp(PLInput.EInputActionName.right_click) && Time.time - this.Starmap_LastRightClickStartTime < 0.5f && PLServer.Instance != null && PLNetworkManager.Instance != null && PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0;
			if (rightClicked)
			{
				bool hasNearest = nearestSector != null;
				if (hasNearest)
				{
					// The else branch also runs when currentSectorInfo is null, so before a hub is
					// known every valid click sends RemoveCourseGoal.
					bool notACourseGoal = !PLServer.Instance.m_ShipCourseGoals.Contains(nearestSector.ID) && this.currentSectorInfo != null;
					if (notACourseGoal)
					{
						bool notCurrentSector = nearestSector != this.currentSectorInfo;
						if (notCurrentSector)
						{
							// Caps the course at 5 goals; extra clicks on new sectors do nothing.
							bool hasRoomForGoal = PLServer.Instance.m_ShipCourseGoals.Count < 5;
							if (hasRoomForGoal)
							{
								PLServer.Instance.photonView.RPC("AddCourseGoal", PhotonTargets.All, new object[]
								{
									nearestSector.ID
								});
							}
						}
						else
						{
							bool hasGoals = PLServer.Instance.m_ShipCourseGoals.Count > 0;
							if (hasGoals)
							{
								PLServer.Instance.photonView.RPC("ClearCourseGoals", PhotonTargets.All, new object[0]);
							}
						}
					}
					else
					{
						PLServer.Instance.photonView.RPC("RemoveCourseGoal", PhotonTargets.All, new object[]
						{
							nearestSector.ID
						});
					}
				}
			}
		}
		// StarmapRoot visibility follows IsActive, toggled only on change.
		bool activeSelf2 = this.StarmapRoot.gameObject.activeSelf;
		if (activeSelf2 != this.IsActive)
		{
			this.StarmapRoot.gameObject.SetActive(this.IsActive);
		}
		// Sector numbers show for z < -240; this gates labels in UpdateNearestSSD and the
		// territory-dot colour below.
		this.ShowSectorNumbers = (this.StarmapCameraOffset.z < -240f);
		bool isActive2 = this.IsActive;
		if (isActive2)
		{
			// Pan speed grows with zoom: clamp((z + 700)·0.001, 0.1, 1)·5, e.g. z = -700 → 0.5, z
			// = 0 → 3.5, z ≥ 300 → 5.
			float panSpeed = Mathf.Clamp((this.StarmapCameraOffset.z + 700f) * 0.001f, 0.1f, 1f) * 5f;
			for (int j = 0; j < this.allSFSDs.Count; j++)
			{
				PLStarmap.StarmapFactionSectorDisplay starmapFactionSectorDisplay = this.allSFSDs[j];
				bool showSectorNumbers = this.ShowSectorNumbers;
				if (showSectorNumbers)
				{
					starmapFactionSectorDisplay.Renderer.material.SetColor("_Color", PLInGameUI.FromAlpha(PLGlobal.Instance.Galaxy.GetFactionColorForID(starmapFactionSectorDisplay.Faction.FactionID) * 0.5f, 1f));
				}
				else
				{
					// With numbers shown dots use half colour; otherwise brightness follows
					// clamp((z + 700)·0.001, 0.3, 0.6), e.g. z = -200 → 0.5, z = 0 → 0.6.
					starmapFactionSectorDisplay.Renderer.material.SetColor("_Color", PLInGameUI.FromAlpha(PLGlobal.Instance.Galaxy.GetFactionColorForID(starmapFactionSectorDisplay.Faction.FactionID) * Mathf.Clamp((this.StarmapCameraOffset.z + 700f) * 0.001f, 0.3f, 0.6f), 1f));
				}
			}
			for (int k = 0; k < this.allSFADs.Count; k++)
			{
				PLStarmap.StarmapFactionAreaDisplay starmapFactionAreaDisplay = this.allSFADs[k];
				bool areaExists = starmapFactionAreaDisplay != null;
				if (areaExists)
				{
					// Area tiles fade with zoom by clamp((z + 780)·0.0007, 0.01, 1): 0.01 at z =
					// -780, about 0.55 at z = 0.
					starmapFactionAreaDisplay.Renderer.material.SetColor("_Color", PLInGameUI.FromAlpha(this.GetFactionColorForStarmap(starmapFactionAreaDisplay.Faction.FactionID) * Mathf.Clamp((this.StarmapCameraOffset.z + 780f) * 0.0007f, 0.01f, 1f), 1f));
				}
			}
			IEnumerator<PLStarmap.StarmapSectorDisplay> ssdEnumerator = this.allSSDs.Values.GetEnumerator();
			while (ssdEnumerator.MoveNext())
			{
				PLStarmap.StarmapSectorDisplay starmapSectorDisplay = ssdEnumerator.Current;
				Color labelColorForSector = this.GetLabelColorForSector(starmapSectorDisplay.Sector);
				bool hasIcon = starmapSectorDisplay.Icon != null;
				if (hasIcon)
				{
					// Icon scale is Scale·8·clamp((z + 700)·0.001, 0.1, 0.3); with Scale 0.25 that
					// is 0.2 to 0.6. The Image sits on the root, so the child label scales with
					// it.
					starmapSectorDisplay.Icon.transform.localScale = Vector3.one * starmapSectorDisplay.Scale * 8f * Mathf.Clamp((this.StarmapCameraOffset.z + 700f) * 0.001f, 0.1f, 0.3f);
					Color color = labelColorForSector;
					bool dimIcon = this.StarmapCameraOffset.z < -180f && this.ShowSectorNumbers;
					if (dimIcon)
					{
						color = PLInGameUI.FromAlpha(labelColorForSector * 0.5f, 1f);
					}
					bool iconColorChanged = starmapSectorDisplay.Icon.color != color;
					if (iconColorChanged)
					{
						starmapSectorDisplay.Icon.color = color;
					}
				}
				bool hasLabel = starmapSectorDisplay.Label != null;
				if (hasLabel)
				{
					bool labelColorChanged = starmapSectorDisplay.Label.color != labelColorForSector;
					if (labelColorChanged)
					{
						starmapSectorDisplay.Label.color = labelColorForSector;
					}
					// The label of the sector shown in the info panel is disabled while the panel
					// displays the same name.
					bool hideLabel = showSectorInfo && nearestSector == starmapSectorDisplay.Sector;
					if (hideLabel)
					{
						starmapSectorDisplay.Label.enabled = false;
					}
					else
					{
						starmapSectorDisplay.Label.enabled = true;
					}
				}
			}
			PLSectorInfo currentHub = null;
			bool hubKnown = PLGlobal.Instance.Galaxy != null && PLServer.Instance != null && PLServer.Instance.GetCurrentHubID() != -1 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLServer.Instance.GetCurrentHubID());
			if (hubKnown)
			{
				currentHub = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.GetCurrentHubID()];
			}
			bool hasShipAndHub = PLEncounterManager.Instance != null && PLEncounterManager.Instance.PlayerShip != null && currentHub != null;
			if (hasShipAndHub)
			{
				// The ship marker rotates by the negated yaw of the ship exterior.
				this.PlayerShipImage.transform.localRotation = Quaternion.Euler(0f, 0f, -PLEncounterManager.Instance.PlayerShip.Exterior.transform.rotation.eulerAngles.y);
				bool inWarp = PLEncounterManager.Instance.PlayerShip.InWarp;
				if (inWarp)
				{
					bool hasWarpTarget = PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLEncounterManager.Instance.PlayerShip.WarpTargetID) && PLEncounterManager.Instance.PlayerShip.WarpTargetID >= 0;
					if (hasWarpTarget)
					{
						PLSectorInfo warpTarget = PLGlobal.Instance.Galaxy.AllSectorInfos[PLEncounterManager.Instance.PlayerShip.WarpTargetID];
						bool targetExists = warpTarget != null;
						if (targetExists)
						{
							// While warping the marker is interpolated between current hub and
							// warp target by WarpTravelPercent, in starmap units, with z flattened
							// to 0.
							this.PlayerShipImage.transform.localPosition = Vector3.Lerp(currentHub.Position, warpTarget.Position, PLEncounterManager.Instance.PlayerShip.WarpTravelPercent) * 2000f;
							this.PlayerShipImage.transform.localPosition = new Vector3(this.PlayerShipImage.transform.localPosition.x, this.PlayerShipImage.transform.localPosition.y, 0f);
						}
					}
					bool warpTargetKnown = PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLEncounterManager.Instance.PlayerShip.WarpTargetID) && PLEncounterManager.Instance.PlayerShip.WarpTargetID >= 0;
					if (warpTargetKnown)
					{
						PLSectorInfo warpLineTarget = PLGlobal.Instance.Galaxy.AllSectorInfos[PLEncounterManager.Instance.PlayerShip.WarpTargetID];
						bool lineTargetExists = warpLineTarget != null;
						if (lineTargetExists)
						{
							bool lineHidden = !this.Starmap_WarpLine.gameObject.activeSelf;
							if (lineHidden)
							{
								this.Starmap_WarpLine.gameObject.SetActive(true);
							}
							Vector3 lineStart = currentHub.Position * 2000f;
							this.Starmap_WarpLine.transform.localPosition = new Vector3(lineStart.x, lineStart.y, 0.2f);
							this.Starmap_WarpLine.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (new Vector2(currentHub.Position.x, currentHub.Position.y) - new Vector2(warpLineTarget.Position.x, warpLineTarget.Position.y)).magnitude * 2000f);
							// The warp line starts at the hub with length hub-to-target
							// distance·2000, and its brightness, alpha included, pulses between
							// 0.4 and 1.0.
							this.Starmap_WarpLine.color = Color.white * (0.7f + Mathf.Sin(Time.time * 10f) * 0.3f);
							float lineAngle = 57.29578f * Mathf.Atan2(warpLineTarget.Position.y - currentHub.Position.y, warpLineTarget.Position.x - currentHub.Position.x);
							this.Starmap_WarpLine.transform.localRotation = Quaternion.Euler(0f, 0f, lineAngle);
						}
					}
				}
				else
				{
					bool activeSelf3 = this.Starmap_WarpLine.gameObject.activeSelf;
					if (activeSelf3)
					{
						this.Starmap_WarpLine.gameObject.SetActive(false);
					}
					// The warp-range circle is scaled to WarpRange·20; it keeps its last scale
					// while warping and is zeroed when there is no ship or hub.
					float rangeScale = PLEncounterManager.Instance.PlayerShip.MyStats.WarpRange * 20f;
					this.Starmap_WarpRangeCircle.transform.localScale = new Vector3(rangeScale, rangeScale, 1f);
					bool hubExists = currentHub != null;
					if (hubExists)
					{
						this.PlayerShipImage.transform.localPosition = currentHub.Position * 2000f;
						this.PlayerShipImage.transform.localPosition = new Vector3(this.PlayerShipImage.transform.localPosition.x, this.PlayerShipImage.transform.localPosition.y, 0f);
					}
				}
			}
			else
			{
				this.Starmap_WarpRangeCircle.transform.localScale = Vector3.zero;
			}
			// The marker sprite switches to a 16×16 warp icon while warping, otherwise a 50×100
			// regular icon.
			bool shipInWarp = PLEncounterManager.Instance != null && PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp;
			if (shipInWarp)
			{
				this.PlayerShipImage.sprite = this.PlayerShipIcon_InWarp;
				this.PlayerShipImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 16f);
				this.PlayerShipImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 16f);
			}
			else
			{
				this.PlayerShipImage.sprite = this.PlayerShipIcon_Regular;
				this.PlayerShipImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 50f);
				this.PlayerShipImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 100f);
			}
			bool menusClosed = PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0;
			if (menusClosed)
			{
				bool centerPressed = PLInput.Instance.GetButtonDown(PLInput.EInputActionName.center_starmap) && currentHub != null;
				if (centerPressed)
				{
					// Centering puts the camera over the ship marker and resets zoom to -700.
					Vector3 localPosition = this.PlayerShipImage.transform.localPosition;
					this.StarmapCameraOffset = new Vector3(-localPosition.x, -localPosition.y, -700f);
				}
				// The scroll wheel moves z by -120 per axis unit and joystick zoom by ±50; panning
				// subtracts mouse view axes plus starmap and joystick axes scaled by
				// sensitivity·5, all times panSpeed.
				this.StarmapCameraOffset += new Vector3(0f, 0f, PLInput.Instance.GetAxis(PLInput.EInputActionName.mouse_scrollwheel) * -120f);
				this.StarmapCameraOffset += new Vector3(0f, 0f, PLInput.Instance.GetAxis(PLInput.EInputActionName.joystick_starmap_zoom_in) * 50f);
				this.StarmapCameraOffset -= new Vector3(0f, 0f, PLInput.Instance.GetAxis(PLInput.EInputActionName.joystick_starmap_zoom_out) * 50f);
				this.StarmapCameraOffset -= new Vector3(PLInput.Instance.GetAxis(PLInput.EInputActionName.view_x) + (PLInput.Instance.GetAxis(PLInput.EInputActionName.starmap_view_x) + PLInput.Instance.GetAxis(PLInput.EInputActionName.joystick_view_x)) * PLInput.Instance.JoystickSensitivity() * 5f, 0f, 0f) * panSpeed;
				this.StarmapCameraOffset -= new Vector3(0f, PLInput.Instance.GetAxis(PLInput.EInputActionName.view_y) + (PLInput.Instance.GetAxis(PLInput.EInputActionName.starmap_view_y) + PLInput.Instance.GetAxis(PLInput.EInputActionName.joystick_view_y)) * PLInput.Instance.JoystickSensitivity() * 5f, 0f) * panSpeed;
			}
			// The clamp runs every active frame after input, keeping pan within ±2000 and z within
			// -780 to 2200.
			this.StarmapCameraOffset = new Vector3(Mathf.Clamp(this.StarmapCameraOffset.x, -2000f, 2000f), Mathf.Clamp(this.StarmapCameraOffset.y, -2000f, 2000f), Mathf.Clamp(this.StarmapCameraOffset.z, -780f, 2200f));
			this.StarmapCursor.transform.localPosition = new Vector3(-this.StarmapCameraOffset.x, -this.StarmapCameraOffset.y);
			float cursorAlpha = 0.25f;
			bool enabled2 = XRSettings.enabled;
			if (enabled2)
			{
				cursorAlpha *= 2.5f;
			}
			// The cursor dot fades as z rises by 1 - clamp01((z + 700)·0.0005), gone at z = 1300,
			// while the cross lines fade in by the complementary factor; base alpha is 0.25, or
			// 0.625 under XR.
			this.StarmapCursor.color = Color.white * cursorAlpha * (1f - Mathf.Clamp01((this.StarmapCameraOffset.z + 700f) * 0.0005f));
			this.StarmapCursorLineVertical.color = Color.white * cursorAlpha * Mathf.Clamp01((this.StarmapCameraOffset.z + 700f) * 0.0005f);
			this.StarmapCursorLineHorizontal.color = this.StarmapCursorLineVertical.color;
		}
	}

	public GameObject StarmapDistressPrefab;

	/// <summary>
	/// Set by Update from zoom (z &lt; -240) and read by UpdateNearestSSD for label visibility.
	/// </summary>
	private bool ShowSectorNumbers;

	public Sprite GalaxyIcon_Store;

	public Sprite GalaxyIcon_ExoticStore;

	public Sprite GalaxyIcon_WarpNetwork;

	public Sprite GalaxyIcon_SectorCommander;

	public Sprite GalaxyIcon_Mission;

	public Sprite GalaxyIcon_Hub;

	public Canvas StarmapCanvas;

	public Sprite PlayerShipIcon_Regular;

	public Sprite PlayerShipIcon_InWarp;

	public Image Starmap_WarpRangeCircle;

	public Image Starmap_WarpLine;

	public Image StarmapCursor;

	public Image StarmapCursorLineVertical;

	public Image StarmapCursorLineHorizontal;

	public Transform WaypointInfoRoot;

	public RectTransform StarmapRoot;

	public RectTransform FactionDisplayRoot;

	public RectTransform SectorDisplayRoot;

	public RectTransform WarpLineRoot;

	public Material StarmapFactionMat;

	public Material StarmapSectorFactionMat;

	public Material GalaxyGlowMat;

	public Sprite StarmapSectorSprite;

	/// <summary>
	/// x and y hold the negated pan point in starmap units, z the zoom; Update clamps them to ±2000
	/// and -780 to 2200.
	/// </summary>
	public Vector3 StarmapCameraOffset;

	public Image PlayerShipImage;

	public RectTransform SectorInfoRoot;

	public Text SectorInfoName;

	public Text SectorInfoDesc;

	/// <summary>
	/// Master visibility flag: the coroutines cut their passes short when it is false, and Update
	/// forces it false under the tab menu or without a viewed pawn.
	/// </summary>
	public bool IsActive;

	public Image SectorInfo;

	public Text SectorName;

	public Text SectorDescLeft;

	public Text SectorDescRight;

	/// <summary>
	/// Starts at float.MinValue so the first once-a-second refresh in Update fires at once.
	/// </summary>
	private float Starmap_LastUpdateDistressSignal = -3.4028235E+38f;

	public List<PLStarmap.DisplayDistressSignal> AllDistressPrefabs = new List<PLStarmap.DisplayDistressSignal>();

	public List<PLStarmap.DisplayWarpLine> AllDisplayLines = new List<PLStarmap.DisplayWarpLine>();

	/// <summary>
	/// Keyed by sector ID, holding at most one display per sector.
	/// </summary>
	private Dictionary<int, PLStarmap.StarmapSectorDisplay> allSSDs = new Dictionary<int, PLStarmap.StarmapSectorDisplay>();

	private List<PLStarmap.StarmapFactionAreaDisplay> allSFADs = new List<PLStarmap.StarmapFactionAreaDisplay>();

	private List<PLStarmap.StarmapFactionSectorDisplay> allSFSDs = new List<PLStarmap.StarmapFactionSectorDisplay>();

	private List<PLStarmap.DisplayWaypointLine> allDWLs = new List<PLStarmap.DisplayWaypointLine>();

	private List<PLStarmap.DisplayWaypointSector> allDWSs = new List<PLStarmap.DisplayWaypointSector>();

	/// <summary>
	/// Reused by Update's warp-line refresh to hold lines confirmed for the current origin and
	/// lines to destroy.
	/// </summary>
	private List<PLStarmap.DisplayWarpLine> processedDWLs = new List<PLStarmap.DisplayWarpLine>();

	private List<PLStarmap.DisplayWarpLine> DWLSToDelete = new List<PLStarmap.DisplayWarpLine>();

	/// <summary>
	/// Multipliers in IsSSDOnScreen's visible-rectangle size.
	/// </summary>
	public float WidthScale = 0.01f;

	public float HeightScale = 0.01f;

	public float Starmap_LastClickStartTime = -3.4028235E+38f;

	public float Starmap_LastRightClickStartTime = -3.4028235E+38f;

	private List<PLSectorInfo> m_CurrentShipPath = new List<PLSectorInfo>();

	private List<PLStarmap.DisplayWaypointLine> allSwarmDWLs = new List<PLStarmap.DisplayWaypointLine>();

	/// <summary>
	/// Fingerprint of the last waypoint rebuild; the neighbour count list is kept index-aligned
	/// with the goal list.
	/// </summary>
	private List<int> cachedShipCourseGoals = new List<int>();

	private List<int> cachedShipCourseGoalsNeighborCount = new List<int>();

	/// <summary>
	/// Scale and z offset for particle positions, matching the ×2000 used for other map elements by
	/// default.
	/// </summary>
	public float StarmapPSScale = 2000f;

	public float StarmapPS_Offset = -700f;

	public float StarmapPSParticleSize = 1f;

	private ParticleSystem.Particle[] nebulaParticles;

	/// <summary>
	/// Added to z + 700 in IsSSDOnScreen before scaling.
	/// </summary>
	public float WidthOffset;

	public float HeightOffset;

	public int DisplayedLabels;

	private ParticleSystem.Particle[] InfectedParticles;

	/// <summary>
	/// Follows nebula particle order and is rebuilt with the layout every five seconds.
	/// </summary>
	private Color[] defaultNebulaColors;

	public static PLStarmap Instance;

	/// <summary>
	/// Prevents Update starting the coroutines more than once; ClearStarmap restarts them itself.
	/// </summary>
	private bool initCoroutinesCompleted;

	/// <summary>
	/// Last known hub sector, set by Update; the waypoint coroutine does nothing while it is null.
	/// </summary>
	private PLSectorInfo currentSectorInfo;

	public ParticleSystem NebulaPS;

	public ParticleSystem InfectedPS;

	private float NebulaPS_LastSetupTime;

	private float InfectedPS_LastSetupTime;

	/// <summary>
	/// Per-sector display: a root GameObject at the sector's starmap position, an optional icon
	/// Image on that root and a child Text label; OnScreen is written by UpdateSSDsOnScreen.
	/// </summary>
	public class StarmapSectorDisplay
	{
		public PLSectorInfo Sector;

		public GameObject RootGO;

		public Image Icon;

		public Text Label;

		public Outline Outline;

		public bool OnScreen;

		public float Scale = 1f;
	}

	/// <summary>
	/// One faction glow tile; Verts caches local vertex offsets for recolouring, and Index is gridX
	/// + gridY·18.
	/// </summary>
	public class StarmapFactionAreaDisplay
	{
		public PLFactionInfo Faction;

		public GameObject FactionGO;

		public Mesh MeshData;

		public Vector3[] Verts;

		public MeshRenderer Renderer;

		public Material Material;

		public int Index;
	}

	/// <summary>
	/// A faction's territory-dot mesh; MySectorIDs is the ID list last meshed, compared in order to
	/// detect changes.
	/// </summary>
	public class StarmapFactionSectorDisplay
	{
		public PLFactionInfo Faction;

		public GameObject FactionGO;

		public Mesh MeshData;

		public MeshRenderer Renderer;

		public List<int> MySectorIDs = new List<int>();
	}

	/// <summary>
	/// A line from an origin sector to one neighbour, keyed by the directed ID pair.
	/// </summary>
	public class DisplayWarpLine
	{
		public int FromSectorID;

		public int ToSectorID;

		public Image Line;
	}

	/// <summary>
	/// Three pulsing ring images for one distressed sector.
	/// </summary>
	public class DisplayDistressSignal
	{
		public PLSectorInfo MySectorInfo;

		public Image Texture;

		public Image Texture1;

		public Image Texture2;
	}

	/// <summary>
	/// A directed line between two sector IDs, used both for path segments and swarm links.
	/// </summary>
	private class DisplayWaypointLine
	{
		public int sectorIDA;

		public int sectorIDB;

		public Image BG;
	}

	/// <summary>
	/// Waypoint marker for one course goal sector.
	/// </summary>
	private class DisplayWaypointSector
	{
		public int sectorID;

		public Image BG;
	}
}
