/*
 * Runs once per frame as a scene-wide hub for shared object lists: pawns, lights, pickups, ovens,
 * interiors and other lists live here, and Update prunes destroyed entries from most of them.
 * Update then works in a fixed order. It refreshes the visuals for dropped items, aims the
 * exterior light and lens flares, and re-applies light, shadow and renderer culling only when a
 * cached key changes. Next it picks the single highest-priority nearby interaction for the local
 * pawn, shows its prompt and sends RPCs, and last it assigns render layers to every pawn.
 * FixedUpdate raycasts for the UI screen under the cursor, and coroutines stream pickup states to
 * one player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.XR;

/// <summary>
/// A single instance is expected. Other code reaches it through the static Instance, and several of
/// the lists below are public so that callers can fill them directly.
/// </summary>
public class PLGameStatic : MonoBehaviour
{
	/// <summary>
	/// The most recent instance to wake becomes Instance, so a second copy in a scene would
	/// silently replace the first.
	/// </summary>
	private void Awake()
	{
		PLGameStatic.Instance = this;
	}

	/// <summary>
	/// List.Add does not check for duplicates, so registering the same oven twice makes it appear
	/// twice in the nearest-oven search in Update.
	/// </summary>
	public void RegisterOven(PLFluffyOven oven)
	{
		this.AllOvens.Add(oven);
	}

	/// <summary>
	/// List.Remove removes only the first matching entry, so an oven that was registered twice
	/// stays listed once after a single unregister.
	/// </summary>
	public void UnregisterOven(PLFluffyOven oven)
	{
		this.AllOvens.Remove(oven);
	}

	/// <summary>
	/// Entries with no light are rejected, and an entry whose light is already listed is ignored.
	/// Because of this, each light has at most one entry added here. The scan is linear in the list
	/// size.
	/// </summary>
	public void AddDLI(DisableLightInfo inDLI)
	{
		if (inDLI.light == null)
		{
			return;
		}
		foreach (DisableLightInfo disableLightInfo in this.AllDLI)
		{
			if (disableLightInfo.light == inDLI.light)
			{
				return;
			}
		}
		this.AllDLI.Add(inDLI);
	}

	/// <summary>
	/// Matches by reference against the DroppedItem stored on each visual and returns the first
	/// match, or null when the item has no visual yet.
	/// </summary>
	private DroppedItemVisual GetVisualForDroppedItem(PLPlayerDroppedItem droppedItem)
	{
		foreach (DroppedItemVisual droppedItemVisual in this.Displayed_DroppedItemVisuals)
		{
			if (droppedItemVisual != null && droppedItemVisual.DroppedItem == droppedItem)
			{
				return droppedItemVisual;
			}
		}
		return null;
	}

	/// <summary>
	/// Creates a visual the first time an item is seen, then stamps the current frame on it.
	/// Update_DroppedItemVisuals compares these stamps with Time.frameCount later in the same
	/// frame. An item that was not stamped is destroyed, and one stamped as existing but not
	/// displayed is hidden. For example, a call in frame 100 with display false sets
	/// LastExistActivationFrame to 100 and leaves LastDisplayActivationFrame older, so the object
	/// is deactivated but kept.
	/// </summary>
	private void Update_DroppedPawnItem(PLPlayerDroppedItem droppedItem, int layer, bool display)
	{
		DroppedItemVisual droppedItemVisual = this.GetVisualForDroppedItem(droppedItem);
		if (droppedItemVisual == null)
		{
			droppedItemVisual = new DroppedItemVisual();
			droppedItemVisual.DroppedItem = droppedItem;
			// The stored hash is cast to int and used to build a pawn item that is only needed to
			// find the prefab to instantiate.
			PLPawnItem plpawnItem = PLPawnItem.CreatePawnItemFromHash((int)droppedItem.ItemHash);
			droppedItemVisual.Visual = UnityEngine.Object.Instantiate<GameObject>(plpawnItem.GetVisualPrefab());
			droppedItemVisual.Visual.transform.position = droppedItem.Position;
			// AddMissingComponent adds the component only when it is absent, so a prefab that
			// already carries one does not get a second.
			NGUITools.AddMissingComponent<PLDontDestroyOnLoad>(droppedItemVisual.Visual);
			droppedItemVisual.Visual.layer = layer;
			// Enumerating a Transform visits only its direct children, so grandchildren keep the
			// prefab's layer.
			foreach (object obj in droppedItemVisual.Visual.transform)
			{
				((Transform)obj).gameObject.layer = layer;
			}
			// The collider is sized from the world-space bounds of the first Renderer found in the
			// hierarchy, measured at the spawn pose.
			Renderer renderer = droppedItemVisual.Visual.gameObject.GetComponentInChildren<Renderer>();
			BoxCollider boxCollider = NGUITools.AddMissingComponent<BoxCollider>(droppedItemVisual.Visual);
			Rigidbody component = NGUITools.AddMissingComponent<Rigidbody>(droppedItemVisual.Visual);
			boxCollider.size = renderer.bounds.size;
			this.Displayed_DroppedItemVisuals.Add(droppedItemVisual);
		}
		// This stamp is set on every call, even for items that are hidden. It is what keeps an
		// item in another sub hub or interior alive rather than destroyed.
		droppedItemVisual.LastExistActivationFrame = Time.frameCount;
		if (display)
		{
			droppedItemVisual.LastDisplayActivationFrame = Time.frameCount;
		}
	}

	/// <summary>
	/// Items come from one of two sources. When the local player's current teleport location has
	/// ship info, every dropped item on that ship is shown. Otherwise the current encounter's items
	/// are used, filtered by sub hub and interior. After that, a sweep hides or destroys every
	/// visual according to this frame's stamps.
	/// </summary>
	private void Update_DroppedItemVisuals()
	{
		PLShipInfo droppedItemsShip = null;
		PLTeleportationLocationInstance inDSI = null;
		PLInterior interior = null;
		// With no local player, all three locals stay null and neither source runs. The sweep
		// below then destroys every existing visual.
		if (PLNetworkManager.Instance.LocalPlayer != null)
		{
			inDSI = PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI;
			if (inDSI != null)
			{
				droppedItemsShip = PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo;
			}
			interior = PLNetworkManager.Instance.LocalPlayer.CurrentInterior;
		}
		if (droppedItemsShip != null)
		{
			// Every item on the ship is both kept and displayed, always on layer 13.
			foreach (PLPlayerDroppedItem inDroppedItem in droppedItemsShip.AllPlayerDroppedItems)
			{
				if (inDroppedItem != null)
				{
					this.Update_DroppedPawnItem(inDroppedItem, 13, true);
				}
			}
		}
		else if (PLEncounterManager.Instance.GetCPEI() != null && inDSI != null)
		{
			foreach (PLPlayerDroppedItem_WithTLIData plplayerDroppedItem_WithTLIData in PLEncounterManager.Instance.GetCPEI().AllPlayerDroppedItems)
			{
				if (plplayerDroppedItem_WithTLIData != null)
				{
					bool display = false;
					// An item is displayed only when it is in the same sub hub and either both it
					// and the player are outside any interior (InteriorID -1 and no interior), or
					// both are in the same interior. Items elsewhere are still stamped as
					// existing, so they are hidden rather than destroyed.
					if (plplayerDroppedItem_WithTLIData.SubHubID == inDSI.SubHubID)
					{
						if (plplayerDroppedItem_WithTLIData.InteriorID == -1 && interior == null)
						{
							display = true;
						}
						else if (interior != null && plplayerDroppedItem_WithTLIData.InteriorID == interior.InteriorID)
						{
							display = true;
						}
					}
					// The layer depends only on whether the current location has a MyBSO: 13 when
					// it does, 14 when it does not.
					if (inDSI.MyBSO != null)
					{
						this.Update_DroppedPawnItem(plplayerDroppedItem_WithTLIData, 13, display);
					}
					else
					{
						this.Update_DroppedPawnItem(plplayerDroppedItem_WithTLIData, 14, display);
					}
				}
			}
		}
		using (List<DroppedItemVisual>.Enumerator enumerator3 = this.Displayed_DroppedItemVisuals.GetEnumerator())
		{
			while (enumerator3.MoveNext())
			{
				DroppedItemVisual droppedItemVisual = enumerator3.Current;
				if (droppedItemVisual != null)
				{
					// Visuals are active only when they were stamped as displayed during this same
					// frame.
					PLGlobal.SafeGameObjectSetActive(droppedItemVisual.Visual, Time.frameCount == droppedItemVisual.LastDisplayActivationFrame);
					// A visual that was not stamped as existing this frame is destroyed. Its entry
					// is left with a null Visual so that the RemoveAll below can drop it.
					if (Time.frameCount != droppedItemVisual.LastExistActivationFrame)
					{
						UnityEngine.Object.Destroy(droppedItemVisual.Visual);
						droppedItemVisual.Visual = null;
					}
				}
			}
		}
		// Removal happens after the enumeration, because changing a List while its enumerator is
		// live throws InvalidOperationException.
		this.Displayed_DroppedItemVisuals.RemoveAll((DroppedItemVisual item) => item == null || item.Visual == null);
	}

	private void Update()
	{
		// This runs first, so the dropped-item interaction search later in this frame sees only
		// visuals that were kept this frame.
		this.Update_DroppedItemVisuals();
		// Flares, list pruning and light culling all require both managers. The music state and
		// interaction handling below run regardless.
		if (PLEncounterManager.Instance != null && PLCameraSystem.Instance != null)
		{
			if (PLNetworkManager.Instance.CurrentGame != null)
			{
				if (PLEncounterManager.Instance.PlayerShip != null && PLCameraSystem.Instance.SunShaftCasterTransform != null && PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior != null)
				{
					// The sun shaft caster is placed 500000 units opposite the light's forward
					// direction, which is the side the light shines from.
					PLCameraSystem.Instance.SunShaftCasterTransform.transform.position = -PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior.transform.forward * 500000f;
				}
				// The stored rotation and colour are applied only once the current encounter
				// reports GameInitWithHubID.
				if (PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior != null && PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().GameInitWithHubID)
				{
					Quaternion rotation = PLNetworkManager.Instance.CurrentGame.DirectionalLight_ExteriorRotation;
					Color color = PLNetworkManager.Instance.CurrentGame.DirectionalLight_ExteriorColor;
					if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp)
					{
						// While the player ship is in warp, the light takes the ship exterior's
						// rotation turned 180 degrees about its up axis. Its colour becomes
						// Color.white scaled by 0.2, which scales alpha to 0.2 as well.
						rotation = Quaternion.AngleAxis(180f, PLEncounterManager.Instance.PlayerShip.Exterior.transform.up) * PLEncounterManager.Instance.PlayerShip.Exterior.transform.rotation;
						color = Color.white * 0.2f;
					}
					PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior.transform.rotation = rotation;
					PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior.color = color;
				}
			}
			// The default star flare is instantiated lazily, once, and kept on layer 17. Later
			// frames only enable or disable it.
			if (this.MainProFlare == null)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.DefaultStarFlare);
				this.MainProFlare = gameObject.GetComponent<ProFlare>();
				gameObject.layer = 17;
			}
			// A game that is not a PLGameShip, or that has no exterior light, falls through to the
			// else branch, which turns the main flare off.
			PLGameShip plgameShip = PLNetworkManager.Instance.CurrentGame as PLGameShip;
			if (plgameShip != null && plgameShip.DirectionalLight_Exterior != null)
			{
				ProFlare proFlare = null;
				// A ship-specific space flare takes the place of the shared main flare. It is
				// visible only when the exterior light is enabled, a player ship exists and that
				// ship is not in warp.
				if (plgameShip.SpaceStarFlare != null)
				{
					this.MainProFlare.enabled = false;
					plgameShip.SpaceStarFlare.enabled = (plgameShip.DirectionalLight_Exterior.enabled && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp);
					proFlare = plgameShip.SpaceStarFlare;
					if (plgameShip.ShouldTintStarFlare)
					{
						// The tint comes from the game's stored exterior colour, passed to
						// FromAlpha with an alpha argument of 1.
						plgameShip.SpaceStarFlare.GlobalTintColor = PLInGameUI.FromAlpha(PLNetworkManager.Instance.CurrentGame.DirectionalLight_ExteriorColor, 1f);
					}
				}
				else
				{
					this.MainProFlare.enabled = (plgameShip.DirectionalLight_Exterior.enabled && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp);
					proFlare = this.MainProFlare;
				}
				// These two flags choose the day and the night surface flare. Both stay false
				// unless the branch below sets them.
				bool flag = false;
				bool flag2 = false;
				// When the viewed pawn is not aboard any ship, the space flare is switched off. On
				// a PLGamePlanet, the day or night flare is chosen by IsNighttime, but only while
				// the pawn is outdoors, meaning MyInterior is null.
				if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip == null)
				{
					proFlare.enabled = false;
					PLGamePlanet plgamePlanet = plgameShip as PLGamePlanet;
					if (plgamePlanet != null)
					{
						flag = (!plgamePlanet.IsNighttime && PLNetworkManager.Instance.ViewedPawn.MyInterior == null);
						flag2 = (plgamePlanet.IsNighttime && PLNetworkManager.Instance.ViewedPawn.MyInterior == null);
					}
				}
				else
				{
					proFlare.enabled = (plgameShip.DirectionalLight_Exterior.enabled && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp);
					// The flare is placed 10000 units back along the light direction, opposite its
					// forward vector.
					proFlare.transform.position = plgameShip.DirectionalLight_Exterior.transform.forward * -10000f;
					// The flare batch is rebound only when its camera differs from the current
					// main camera, so there is no switch call on frames where nothing changed.
					if (PLCameraSystem.Instance.ProFlaresBatch.GameCamera != PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0])
					{
						PLCameraSystem.Instance.ProFlaresBatch.SwitchCamera(PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0]);
					}
					proFlare.RaycastPhysics = true;
					proFlare.useDistanceFade = false;
					proFlare.useDistanceScale = false;
					// OR-ing with 1 adds layer 0 to the Exterior_RayCast layer, so flare occlusion
					// raycasts hit both.
					proFlare.mask = (LayerMask.GetMask(new string[]
					{
						"Exterior_RayCast"
					}) | 1);
				}
				// Each surface flare is enabled only by its own flag. Its raycast settings are
				// written only while it is enabled.
				if (plgameShip.SurfaceDayFlare != null)
				{
					plgameShip.SurfaceDayFlare.enabled = flag;
					if (flag)
					{
						plgameShip.SurfaceDayFlare.RaycastPhysics = true;
						plgameShip.SurfaceDayFlare.useDistanceFade = false;
						plgameShip.SurfaceDayFlare.useDistanceScale = false;
						plgameShip.SurfaceDayFlare.mask = LayerMask.GetMask(new string[]
						{
							"Planet",
							"PlanetFar"
						});
					}
				}
				if (plgameShip.SurfaceNightFlare != null)
				{
					plgameShip.SurfaceNightFlare.enabled = flag2;
					if (flag2)
					{
						plgameShip.SurfaceNightFlare.RaycastPhysics = true;
						plgameShip.SurfaceNightFlare.useDistanceFade = false;
						plgameShip.SurfaceNightFlare.useDistanceScale = false;
						plgameShip.SurfaceNightFlare.mask = LayerMask.GetMask(new string[]
						{
							"Planet",
							"PlanetFar"
						});
					}
				}
			}
			else
			{
				this.MainProFlare.enabled = false;
			}
			// Unity's overloaded == reports destroyed objects as null, so these RemoveAll calls
			// drop components whose objects were destroyed. The item == null test short-circuits
			// before gameObject is read.
			this.AllPawns.RemoveAll((PLPawn item) => item == null || item.gameObject == null);
			this.AllPawnBases.RemoveAll((PLPawnBase item) => item == null || item.gameObject == null);
			this.AllCreatures.RemoveAll((PLCreature item) => item == null || item.gameObject == null);
			this.AllQLI.RemoveAll((QualityLightInfo item) => item == null || item.light == null);
			this.AllDLI.RemoveAll((DisableLightInfo item) => item == null || item.light == null);
			this.AllDOI.RemoveAll((DisableObjectInfo item) => item == null || item.myRenderer == null);
			this.AllCombatTargets.RemoveAll((PLCombatTarget item) => item == null || item.gameObject == null);
			this.AllGroundTurrets.RemoveAll((PLGroundTurret item) => item == null || item.gameObject == null);
			this.AllBGShips.RemoveAll((PLBGShip item) => item == null || item.gameObject == null);
			this.m_AmmoRefills.RemoveAll((PLAmmoRefill item) => item == null || item.gameObject == null);
			// Both options are read as integers every frame, and the culling passes below compare
			// them against cached copies.
			int intValue = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("QualityLevel");
			int intValue2 = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ShadowQuality");
			// In VR, the quality level is capped at 2 and shadow quality is forced to 0 for every
			// culling decision below.
			if (XRSettings.enabled)
			{
				intValue = Mathf.Min(intValue, 2);
				intValue2 = 0;
			}
			// Records whether the current camera mode shows interiors. The light pass below
			// switches interior-dependent lights off when it does not.
			bool flag3 = false;
			if (PLCameraSystem.Instance.CurrentCameraMode != null)
			{
				flag3 = PLCameraSystem.Instance.CurrentCameraMode.ShouldShowInterior();
			}
			bool flag4 = false;
			if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null)
			{
				flag4 = PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet;
			}
			bool flag5 = false;
			// The shadow pass reruns when any cached key differs, or on a random 1-in-1000 frame.
			// At 60 frames per second, that random refresh comes about once every 17 seconds,
			// which catches lights that moved without changing any key.
			if (UnityEngine.Random.Range(0, 1000) == 0 || intValue != this.cachedQLIQualityLevel || this.cachedQLICount != this.AllQLI.Count || intValue2 != this.cachedQLIShadowQualityLevel || flag4 != this.cachedQLIViewedPawnOnPlanet || this.cachedQLIViewedPawn != PLNetworkManager.Instance.ViewedPawn)
			{
				flag5 = true;
				for (int i = 0; i < this.AllQLI.Count; i++)
				{
					QualityLightInfo qualityLightInfo = this.AllQLI[i];
					// Point lights need a higher shadow setting. Their minimum level is raised by
					// 2 and clamped to 0..4. For example, a point light with minimum 1 becomes 3,
					// and since shadows are dropped when shadow quality is below 3 - 1, it needs
					// shadow quality 2 or higher.
					int num = qualityLightInfo.shadowMinLevel;
					if (qualityLightInfo.light.type == LightType.Point)
					{
						num += 2;
						num = Mathf.Clamp(num, 0, 4);
					}
					bool flag6 = true;
					// At quality below 3, shadows are also culled by distance from the viewed
					// pawn. The radius is 10 + range × (2 + shadow quality), doubled on a planet.
					// For example, range 5 at shadow quality 1 gives 25 units, or 50 on a planet.
					// Squared distances are compared to avoid a square root.
					if (intValue < 3 && PLNetworkManager.Instance.ViewedPawn != null)
					{
						float num2 = 10f + qualityLightInfo.light.range * (2 + intValue2);
						if (PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet)
						{
							num2 *= 2f;
						}
						flag6 = (Vector3.SqrMagnitude(qualityLightInfo.light.transform.position - PLNetworkManager.Instance.ViewedPawn.transform.position) < num2 * num2);
					}
					if (intValue2 < num - 1 || !flag6)
					{
						// The light's shadows are written only when they would change. Lights that
						// pass both tests get back the shadow mode recorded in originalShadows.
						if (qualityLightInfo.light.shadows != LightShadows.None)
						{
							qualityLightInfo.light.shadows = LightShadows.None;
						}
					}
					else if (qualityLightInfo.light.shadows != qualityLightInfo.originalShadows)
					{
						qualityLightInfo.light.shadows = qualityLightInfo.originalShadows;
					}
				}
			}
			bool flag7 = false;
			// This pass has the same triggers as the shadow pass, minus shadow quality. Without a
			// viewed player, flag7 stays false, so the cache keys are left unchanged and the pass
			// retries on the next frame.
			if (UnityEngine.Random.Range(0, 1000) == 0 || intValue != this.cachedDOIQualityLevel || this.cachedDOICount != this.AllDOI.Count || flag4 != this.cachedDOIViewedPawnOnPlanet || this.cachedDOIViewedPawn != PLNetworkManager.Instance.ViewedPawn)
			{
				if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null)
				{
					flag7 = true;
					for (int j = 0; j < this.AllDOI.Count; j++)
					{
						DisableObjectInfo disableObjectInfo = this.AllDOI[j];
						// The XOR shows planet-side objects while on a planet and ship-side
						// objects while off it. The quality level must also be strictly above the
						// object's minimum.
						bool flag8 = PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet ^ disableObjectInfo.isOnShip;
						disableObjectInfo.myRenderer.enabled = (flag8 && intValue > disableObjectInfo.minQualityLevel);
					}
				}
			}
			bool flag9 = false;
			// Besides the shared keys, this pass also reruns once the camera has moved more than 1
			// unit (squared distance above 1) since its last run.
			if (UnityEngine.Random.Range(0, 1000) == 0 || intValue != this.cachedDLIQualityLevel || intValue2 != this.cachedDLIShadowQualityLevel || this.cachedDLICount != this.AllDLI.Count || flag3 != this.cachedDLIShowInterior || flag4 != this.cachedDLIViewedPawnOnPlanet || Vector3.SqrMagnitude(this.cachedDLICameraPos - PLCameraSystem.GetCenterEyeAnchor().position) > 1f || this.cachedDLIViewedPawn != PLNetworkManager.Instance.ViewedPawn)
			{
				if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null)
				{
					flag9 = true;
					for (int k = 0; k < this.AllDLI.Count; k++)
					{
						DisableLightInfo disableLightInfo = this.AllDLI[k];
						// This is the same XOR side test as for objects, so lights on the other
						// side of the planet/ship split are turned off.
						bool flag10 = flag4 ^ disableLightInfo.isOnShip;
						// A light stays eligible only above its minimum quality and only while the
						// camera shows interiors. Any other light is forced off.
						if (intValue > disableLightInfo.minQualityLevel && flag3)
						{
							bool flag11 = true;
							if (intValue < 3)
							{
								// At quality below 3, lights are culled by distance from the
								// centre eye, not from the pawn. The radius is 11 + range × (3 +
								// quality), doubled for lights not on a ship. For example, range 4
								// at quality 1 gives 27 units, or 54 off-ship.
								float num3 = 11f + disableLightInfo.light.range * (3 + intValue);
								if (!disableLightInfo.isOnShip)
								{
									num3 *= 2f;
								}
								flag11 = (Vector3.SqrMagnitude(disableLightInfo.light.transform.position - PLCameraSystem.GetCenterEyeAnchor().position) < num3 * num3);
							}
							disableLightInfo.light.enabled = (flag10 && flag11);
						}
						else
						{
							disableLightInfo.light.enabled = false;
						}
					}
				}
			}
			// The caches are refreshed only for passes that actually ran. A pass that was skipped
			// for lack of a viewed player keeps its old keys and tries again next frame.
			if (flag9)
			{
				this.cachedDLIShowInterior = flag3;
				// Storing the count means that adding or removing any light info forces the next
				// pass.
				this.cachedDLICount = this.AllDLI.Count;
				this.cachedDLICameraPos = PLCameraSystem.GetCenterEyeAnchor().position;
				this.cachedDLIQualityLevel = intValue;
				this.cachedDLIShadowQualityLevel = intValue2;
				this.cachedDLIViewedPawnOnPlanet = flag4;
				this.cachedDLIViewedPawn = PLNetworkManager.Instance.ViewedPawn;
			}
			if (flag7)
			{
				this.cachedDOICount = this.AllDOI.Count;
				this.cachedDOIQualityLevel = intValue;
				this.cachedDOIViewedPawnOnPlanet = flag4;
				this.cachedDOIViewedPawn = PLNetworkManager.Instance.ViewedPawn;
			}
			if (flag5)
			{
				this.cachedQLICount = this.AllQLI.Count;
				this.cachedQLIQualityLevel = intValue;
				this.cachedQLIShadowQualityLevel = intValue2;
				this.cachedQLIViewedPawnOnPlanet = flag4;
				this.cachedQLIViewedPawn = PLNetworkManager.Instance.ViewedPawn;
			}
		}
		// The music location is "planet" when the viewed pawn is off any ship. It is "internal"
		// when the pawn is aboard and the camera shows the interior, and "external" in every other
		// case, including when there is no viewed pawn.
		if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip == null)
		{
			PLMusic.SetState("Location", "planet");
		}
		else if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip != null && PLCameraSystem.Instance.CurrentCameraMode != null && PLCameraSystem.Instance.CurrentCameraMode.ShouldShowInterior())
		{
			PLMusic.SetState("Location", "internal");
		}
		else
		{
			PLMusic.SetState("Location", "external");
		}
		// All interaction handling needs both a local pawn and a local player. Nothing in this
		// block runs while spectating without one.
		if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.LocalPlayer != null)
		{
			// These are thresholds on squared distance: 4 means 2 units, 9 means 3 units and 3
			// means about 1.73 units. Each search lowers its own threshold to the best distance
			// found, which leaves it holding the nearest candidate inside the limit.
			float num4 = 4f;
			float num5 = 4f;
			float num6 = 4f;
			float num7 = 4f;
			float num8 = 4f;
			float num9 = 4f;
			float num10 = 4f;
			float num11 = 9f;
			float num12 = 9f;
			float num13 = 3f;
			float num14 = 9f;
			PLPickupObject plpickupObject = null;
			PLPickupComponent plpickupComponent = null;
			PLPickupRandomComponent plpickupRandomComponent = null;
			PLExosuitVisualAsset plexosuitVisualAsset = null;
			PLNeuralRewriter plneuralRewriter = null;
			PLAppearanceStation plappearanceStation = null;
			PLFluffyOven plfluffyOven = null;
			DroppedItemVisual droppedItemVisual = null;
			PLDialogueActorInstance pldialogueActorInstance = null;
			PLUIScreen screen = null;
			PLPawn plpawn = null;
			// The centre eye's forward direction is used for the look-direction tests on dropped
			// items and pickup objects.
			Vector3 forward = PLCameraSystem.GetCenterEyeAnchor().forward;
			// Exosuit racks are searched only aboard a player ship, and only when the local
			// player's RaceID is not 2.
			if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.RaceID != 2 && PLNetworkManager.Instance.MyLocalPawn.CurrentShip != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip.GetIsPlayerShip())
			{
				for (int l = 0; l < PLNetworkManager.Instance.MyLocalPawn.CurrentShip.ExosuitVisualAssets.Length; l++)
				{
					PLExosuitVisualAsset plexosuitVisualAsset2 = PLNetworkManager.Instance.MyLocalPawn.CurrentShip.ExosuitVisualAssets[l];
					float sqrMagnitude = (plexosuitVisualAsset2.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position).sqrMagnitude;
					if (sqrMagnitude < num9)
					{
						num9 = sqrMagnitude;
						plexosuitVisualAsset = plexosuitVisualAsset2;
					}
				}
			}
			using (List<PLPawn>.Enumerator enumerator5 = this.AllPawns.GetEnumerator())
			{
				while (enumerator5.MoveNext())
				{
					PLPawn plpawn2 = enumerator5.Current;
					if (plpawn2 != null)
					{
						// A revive target must be on team 0, controlled by another player with
						// RaceID 0, dead, and marked CanBeRevived. The nearest one within 3 units
						// is chosen.
						if (plpawn2.TeamID == 0 && plpawn2.GetPlayer() != null && plpawn2.GetPlayer() != PLNetworkManager.Instance.LocalPlayer && plpawn2.GetPlayer().RaceID == 0 && plpawn2.IsDead && plpawn2.GetPlayer().CanBeRevived)
						{
							float sqrMagnitude2 = (plpawn2.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position).sqrMagnitude;
							if (sqrMagnitude2 < num14)
							{
								num14 = sqrMagnitude2;
								plpawn = plpawn2;
							}
						}
					}
				}
			}
			if (PLNetworkManager.Instance.MyLocalPawn.CurrentShip != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip.GetIsPlayerShip())
			{
				for (int m = 0; m < PLNetworkManager.Instance.MyLocalPawn.CurrentShip.MyScreenBase.AllScreens.Count; m++)
				{
					PLUIScreen screen2 = PLNetworkManager.Instance.MyLocalPawn.CurrentShip.MyScreenBase.AllScreens[m];
					// Screens with target id 10 within about 1.73 units are candidates. Cloned
					// screens on the same screen hub are considered too. Both loops share num13,
					// so the result is the nearest across both sets.
					if (screen2.GetTargetScreenID() == 10)
					{
						float sqrMagnitude3 = (screen2.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position).sqrMagnitude;
						if (sqrMagnitude3 < num13)
						{
							num13 = sqrMagnitude3;
							screen = screen2;
						}
					}
				}
				for (int n = 0; n < PLClonedScreen.AllClonedScreens.Count; n++)
				{
					PLClonedScreen plclonedScreen = PLClonedScreen.AllClonedScreens[n];
					if (plclonedScreen.GetTargetScreenID() == 10 && plclonedScreen.MyScreenHubBase == PLNetworkManager.Instance.MyLocalPawn.CurrentShip.MyScreenBase)
					{
						float sqrMagnitude4 = (plclonedScreen.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position).sqrMagnitude;
						if (sqrMagnitude4 < num13)
						{
							num13 = sqrMagnitude4;
							screen = plclonedScreen;
						}
					}
				}
			}
			if (PLNetworkManager.Instance.MyLocalPawn != null)
			{
				// The oven list may contain null slots, which are skipped. The nearest oven within
				// 3 units is chosen.
				for (int num15 = 0; num15 < this.AllOvens.Count; num15++)
				{
					PLFluffyOven plfluffyOven2 = this.AllOvens[num15];
					if (plfluffyOven2 != null)
					{
						float sqrMagnitude5 = (plfluffyOven2.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position).sqrMagnitude;
						if (sqrMagnitude5 < num11)
						{
							num11 = sqrMagnitude5;
							plfluffyOven = plfluffyOven2;
						}
					}
				}
				using (List<DroppedItemVisual>.Enumerator enumerator6 = this.Displayed_DroppedItemVisuals.GetEnumerator())
				{
					while (enumerator6.MoveNext())
					{
						DroppedItemVisual droppedItemVisual2 = enumerator6.Current;
						if (droppedItemVisual2 != null && droppedItemVisual2.Visual != null)
						{
							float sqrMagnitude6 = (droppedItemVisual2.Visual.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position).sqrMagnitude;
							Vector3 normalized = (droppedItemVisual2.Visual.transform.position - PLCameraSystem.GetCenterEyeAnchor().position).normalized;
							// Besides being within 2 units, a dropped item must lie within about
							// 10 degrees of where the eye looks, since the dot product must exceed
							// 0.985.
							if (sqrMagnitude6 < num8 && Vector3.Dot(normalized, forward) > 0.985f)
							{
								num8 = sqrMagnitude6;
								droppedItemVisual = droppedItemVisual2;
							}
						}
					}
				}
			}
			for (int num16 = 0; num16 < this.m_NeuralRewriters.Count; num16++)
			{
				PLNeuralRewriter plneuralRewriter2 = this.m_NeuralRewriters[num16];
				// Inactive rewriters are skipped, so disabling a rewriter's object removes it from
				// interaction without unregistering it.
				if (plneuralRewriter2 != null && plneuralRewriter2.gameObject.activeInHierarchy)
				{
					float sqrMagnitude7 = (plneuralRewriter2.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position).sqrMagnitude;
					if (sqrMagnitude7 < num10)
					{
						num10 = sqrMagnitude7;
						plneuralRewriter = plneuralRewriter2;
					}
				}
			}
			// Appearance stations are ignored while any main menu is open, which stops the prompt
			// from reopening over the customisation menu.
			if (PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0)
			{
				for (int num17 = 0; num17 < this.m_AppearanceStations.Count; num17++)
				{
					PLAppearanceStation plappearanceStation2 = this.m_AppearanceStations[num17];
					if (plappearanceStation2 != null && plappearanceStation2.gameObject.activeInHierarchy)
					{
						float sqrMagnitude8 = (plappearanceStation2.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position).sqrMagnitude;
						if (sqrMagnitude8 < num7)
						{
							num7 = sqrMagnitude8;
							plappearanceStation = plappearanceStation2;
						}
					}
				}
			}
			for (int num18 = 0; num18 < this.m_AllPickupObjects.Count; num18++)
			{
				PLPickupObject pickupObj = this.m_AllPickupObjects[num18];
				// PickupID -1 excludes an object. Pickup objects also need the same look cone as
				// dropped items, while the component searches below use distance alone.
				if (pickupObj != null && pickupObj.PickupID != -1 && pickupObj.gameObject.activeInHierarchy)
				{
					float sqrMagnitude9 = (pickupObj.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position).sqrMagnitude;
					Vector3 normalized2 = (pickupObj.transform.position - PLCameraSystem.GetCenterEyeAnchor().position).normalized;
					if (sqrMagnitude9 < num4 && Vector3.Dot(normalized2, forward) > 0.985f)
					{
						num4 = sqrMagnitude9;
						plpickupObject = pickupObj;
					}
				}
			}
			for (int num19 = 0; num19 < this.m_AllPickupComponents.Count; num19++)
			{
				PLPickupComponent plpickupComponent2 = this.m_AllPickupComponents[num19];
				if (plpickupComponent2 != null && plpickupComponent2.PickupID != -1 && plpickupComponent2.gameObject.activeInHierarchy)
				{
					float sqrMagnitude10 = (plpickupComponent2.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position).sqrMagnitude;
					if (sqrMagnitude10 < num5)
					{
						num5 = sqrMagnitude10;
						plpickupComponent = plpickupComponent2;
					}
				}
			}
			for (int num20 = 0; num20 < this.m_AllPickupRandomComponents.Count; num20++)
			{
				PLPickupRandomComponent plpickupRandomComponent2 = this.m_AllPickupRandomComponents[num20];
				// Random components are eligible only after RandCompSetup is set.
				if (plpickupRandomComponent2 != null && plpickupRandomComponent2.PickupID != -1 && plpickupRandomComponent2.gameObject.activeInHierarchy && plpickupRandomComponent2.RandCompSetup)
				{
					float sqrMagnitude11 = (plpickupRandomComponent2.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position).sqrMagnitude;
					if (sqrMagnitude11 < num6)
					{
						num6 = sqrMagnitude11;
						plpickupRandomComponent = plpickupRandomComponent2;
					}
				}
			}
			float num21 = 4f;
			PLInteriorDoor plinteriorDoor = null;
			// The nearest door within 2 units is chosen by distance alone.
			for (int num22 = 0; num22 < PLInteriorDoor.AllInteriorDoors.Count; num22++)
			{
				PLInteriorDoor plinteriorDoor2 = PLInteriorDoor.AllInteriorDoors[num22];
				if (plinteriorDoor2 != null)
				{
					float sqrMagnitude12 = (plinteriorDoor2.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position).sqrMagnitude;
					Vector3 normalized3 = (plinteriorDoor2.transform.position - PLNetworkManager.Instance.MyLocalPawn.PawnCamera.transform.position).normalized;
					if (sqrMagnitude12 < num21)
					{
						num21 = sqrMagnitude12;
						plinteriorDoor = plinteriorDoor2;
					}
				}
			}
			CargoObjectDisplay cargoObjectDisplay = null;
			if (PLNetworkManager.Instance.MyLocalPawn.CurrentShip != null)
			{
				PLShipStats myStats = PLNetworkManager.Instance.MyLocalPawn.CurrentShip.MyStats;
				// Each cargo component is matched to its display object, falling back to
				// GetCargoComponentForID. The nearest one within about 2.12 units (4.5 squared)
				// that shows an item is kept.
				List<PLShipComponent> componentsOfType = myStats.GetComponentsOfType(ESlotType.E_COMP_CARGO, true);
				float num23 = 4.5f;
				for (int num24 = 0; num24 < componentsOfType.Count; num24++)
				{
					PLShipComponent plshipComponent = componentsOfType[num24];
					CargoObjectDisplay codddisplayingCargoAtID = PLNetworkManager.Instance.MyLocalPawn.CurrentShip.GetCODDisplayingCargoAtID(plshipComponent, plshipComponent.SortID);
					if (codddisplayingCargoAtID == null)
					{
						codddisplayingCargoAtID = PLNetworkManager.Instance.MyLocalPawn.CurrentShip.GetCargoComponentForID(plshipComponent.SortID);
					}
					if (codddisplayingCargoAtID != null && codddisplayingCargoAtID.RootObj != null && codddisplayingCargoAtID.DisplayedItem != null)
					{
						float num25 = Vector3.SqrMagnitude(codddisplayingCargoAtID.RootObj.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position);
						if (num25 < num23)
						{
							cargoObjectDisplay = codddisplayingCargoAtID;
							num23 = num25;
						}
					}
				}
			}
			PLCaptainsChair plcaptainsChair = null;
			// CaptainsChairPivot is tested through Unity's implicit bool conversion. The chair
			// qualifies when its instance is within 2 units.
			if (PLNetworkManager.Instance.MyLocalPawn.CurrentShip != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip.CaptainsChairPivot)
			{
				PLCaptainsChair shipComponent = PLNetworkManager.Instance.MyLocalPawn.CurrentShip.MyStats.GetShipComponent<PLCaptainsChair>(ESlotType.E_COMP_CAPTAINS_CHAIR, false);
				if (shipComponent != null && shipComponent.MyInstance != null && Vector3.SqrMagnitude(PLNetworkManager.Instance.MyLocalPawn.transform.position - shipComponent.MyInstance.transform.position) < 4f)
				{
					plcaptainsChair = shipComponent;
				}
			}
			// This is true only when the player ship's cargo slot has room. It gates both
			// component pickup branches, but not pickup objects or dropped items.
			bool arg = false;
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				PLSlot slot = PLEncounterManager.Instance.PlayerShip.MyStats.GetSlot(ESlotType.E_COMP_CARGO);
				if (slot != null && slot.Count < slot.MaxItems)
				{
					arg = true;
				}
			}
			// Stays at float.MaxValue unless the local pawn is aboard the player ship, so every
			// distance comparison against it fails.
			float num26 = float.MaxValue;
			if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip == PLEncounterManager.Instance.PlayerShip)
			{
				num26 = Vector3.SqrMagnitude(PLNetworkManager.Instance.MyLocalPawn.transform.position - PLNetworkManager.Instance.MyLocalPawn.CurrentShip.ResearchLockerWorldRoot.position);
			}
			float num27 = float.MaxValue;
			if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip == PLEncounterManager.Instance.PlayerShip && PLNetworkManager.Instance.MyLocalPawn.CurrentShip.ShipLogStation != null)
			{
				num27 = Vector3.SqrMagnitude(PLNetworkManager.Instance.MyLocalPawn.transform.position - PLNetworkManager.Instance.MyLocalPawn.CurrentShip.ShipLogStation.position);
			}
			float num28 = float.MaxValue;
			if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip == PLEncounterManager.Instance.PlayerShip)
			{
				// Only the smallest squared distance to any locker is kept. The exact locker is
				// found later by raycast.
				using (IEnumerator<PLLocker> enumerator7 = ((IEnumerable<PLLocker>)PLNetworkManager.Instance.MyLocalPawn.CurrentShip.GetLockers()).GetEnumerator())
				{
					while (enumerator7.MoveNext())
					{
						PLLocker plLocker = enumerator7.Current;
						float num29 = Vector3.SqrMagnitude(PLNetworkManager.Instance.MyLocalPawn.transform.position - plLocker.transform.position);
						if (num29 < num28)
						{
							num28 = num29;
						}
					}
				}
			}
			bool flag12 = false;
			// An open container is closed when both the atomizer and every locker are more than 4
			// units away (16 squared), or when any of the listed buttons goes down. flag12 stops
			// the activate press that closed it from reopening a container later in this same
			// frame.
			if (PLTabMenu.Instance.TargetContainer != null && (Mathf.Min(num26, num28) > 16f || PLInput.Instance.GetButtonDown(PLInput.EInputActionName.activate_station) || PLInput.Instance.GetButtonDown(PLInput.EInputActionName.prev_menu) || PLInput.Instance.GetButtonDown(PLInput.EInputActionName.menu) || PLInput.Instance.GetButtonDown(PLInput.EInputActionName.tabmenu)))
			{
				PLTabMenu.Instance.TargetContainer = null;
				flag12 = true;
			}
			// Dialogue actors are searched only while off any ship. Each actor must be within its
			// own MaxRange and within 3 units.
			if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip == null)
			{
				for (int num30 = 0; num30 < PLDialogueActorInstance.AllDialogueActorInstances.Count; num30++)
				{
					PLDialogueActorInstance plDialogueActorInstance = PLDialogueActorInstance.AllDialogueActorInstances[num30];
					if (plDialogueActorInstance != null && plDialogueActorInstance.ActorTypeData != null)
					{
						float sqrMagnitude13 = (PLNetworkManager.Instance.MyLocalPawn.transform.position - plDialogueActorInstance.transform.position).sqrMagnitude;
						if (sqrMagnitude13 < plDialogueActorInstance.MaxRange * plDialogueActorInstance.MaxRange && sqrMagnitude13 < num12)
						{
							num12 = sqrMagnitude13;
							pldialogueActorInstance = plDialogueActorInstance;
						}
					}
				}
			}
			// An open dialogue is dropped, with a close sound, once the pawn walks beyond that
			// actor's MaxRange.
			if (PLTabMenu.Instance.DialogueMenu.CurrentActorInstance != null)
			{
				float sqrMagnitude14 = (PLNetworkManager.Instance.MyLocalPawn.transform.position - PLTabMenu.Instance.DialogueMenu.CurrentActorInstance.transform.position).sqrMagnitude;
				if (sqrMagnitude14 > PLTabMenu.Instance.DialogueMenu.CurrentActorInstance.MaxRange * PLTabMenu.Instance.DialogueMenu.CurrentActorInstance.MaxRange)
				{
					PLTabMenu.Instance.DialogueMenu.CurrentActorInstance = null;
					PLMusic.PostEvent("play_sx_ui_dialoguebox_close", base.gameObject);
				}
			}
			// From here on, the else-if chain fixes the priority order. Only the first matching
			// interaction shows a prompt and reads input this frame, so for example a revivable
			// player nearby hides every pickup prompt.
			if (plpawn != null && plpawn.GetPlayer() != null)
			{
				float num31 = 2f;
				int num32 = 40;
				// During the 5 seconds after LastAttemptToResetTalentPointsTime, the held time is
				// reset every frame, so no revive progress can build up.
				if (Time.time - this.LastAttemptToResetTalentPointsTime > 5f)
				{
					if (PLInput.Instance.GetHeldDownTime(PLInput.EInputActionName.activate_station) > 0.1f)
					{
						StringBuilder stringBuilder = new StringBuilder();
						stringBuilder.Append("REVIVING ");
						stringBuilder.Append(plpawn.GetPlayer().GetPlayerName(false));
						stringBuilder.Append("\n");
						stringBuilder.Append("[");
						// The bar shows the fraction of the 2-second hold across 40 cells, and
						// cell i is filled when that fraction is at least i/40. For example,
						// holding for 1 second gives 0.5, which fills cells 0 to 20, 21 bars.
						float num33 = Mathf.Clamp01(PLInput.Instance.GetHeldDownTime(PLInput.EInputActionName.activate_station) / num31);
						for (int num34 = 0; num34 < num32; num34++)
						{
							float num35 = num34 / (float)num32;
							if (num33 >= num35)
							{
								stringBuilder.Append("|");
							}
							else
							{
								stringBuilder.Append(" ");
							}
						}
						stringBuilder.Append("]");
						PLGlobal.Instance.SetBottomInfo(string.Empty, stringBuilder.ToString());
					}
					else
					{
						PLGlobal.Instance.SetBottomInfo(string.Empty, "[hold " + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.activate_station) + "] Revive " + plpawn.GetPlayer().GetPlayerName(false));
					}
				}
				else
				{
					PLInput.Instance.ResetHeldDownTime(PLInput.EInputActionName.activate_station);
				}
				// Once the hold passes 2 seconds, the timer is reset so that a single hold sends
				// just one request.
				if (PLInput.Instance.GetHeldDownTime(PLInput.EInputActionName.activate_station) > num31)
				{
					this.LastAttemptToRevivePlayerTime = Time.time;
					PLInput.Instance.ResetHeldDownTime(PLInput.EInputActionName.activate_station);
					// A bot is revived through the master client, and a non-master caller clears
					// CanBeRevived locally. A human is asked directly on their own client, and
					// CanBeRevived is cleared right away.
					if (plpawn.GetPlayer().IsBot)
					{
						plpawn.photonView.RPC("Revive", PhotonTargets.MasterClient, new object[]
						{
							PLNetworkManager.Instance.LocalPlayerID
						});
						if (!PhotonNetwork.isMasterClient)
						{
							plpawn.GetPlayer().CanBeRevived = false;
						}
					}
					else if (plpawn.GetPlayer().GetPhotonPlayer() != null)
					{
						plpawn.photonView.RPC("Revive", plpawn.GetPlayer().GetPhotonPlayer(), new object[]
						{
							PLNetworkManager.Instance.LocalPlayerID
						});
						plpawn.GetPlayer().CanBeRevived = false;
					}
				}
			}
			else if (screen != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip.SensorDishControllerPlayerID != PLNetworkManager.Instance.LocalPlayerID && PLNetworkManager.Instance.MyLocalPawn.CurrentShip.GetIsPlayerShip() && PLNetworkManager.Instance.MyLocalPawn.CurrentShip.MySensorDish != null)
			{
				// For 0.2 seconds after a local change of controller, the prompt is suppressed,
				// which hides it while the request is in flight.
				if (Time.time - PLNetworkManager.Instance.MyLocalPawn.CurrentShip.SensorDish_ControllerLocalChangeTime > 0.2f)
				{
					PLPlayer plplayer = PLServer.Instance.GetPlayerFromPlayerID(PLNetworkManager.Instance.MyLocalPawn.CurrentShip.SensorDishControllerPlayerID);
					// Control can be taken only from nobody or from a bot, and only when the local
					// player's Talents[51] is above zero.
					if (plplayer == null || plplayer.IsBot)
					{
						if (PLNetworkManager.Instance.LocalPlayer.Talents[51] > 0)
						{
							string inForcedTopInfo = string.Empty;
							if (plplayer != null)
							{
								inForcedTopInfo = "in use by <" + PLReadableStringManager.Instance.GetFormattedResultFromInputString(plplayer.GetPlayerName(false)) + ">";
							}
							PLGlobal.Instance.SetBottomInfo(inForcedTopInfo, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.activate_station) + "] Operate Sensor Dish ");
							if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.activate_station))
							{
								// The controller is set locally before the master client is asked.
								// The camera switches at once, and the timestamp then holds the
								// prompt off for 0.2 seconds.
								PLNetworkManager.Instance.MyLocalPawn.CurrentShip.SensorDishControllerPlayerID = PLNetworkManager.Instance.LocalPlayerID;
								PLNetworkManager.Instance.MyLocalPawn.CurrentShip.photonView.RPC("RequestSensorDishController", PhotonTargets.MasterClient, new object[]
								{
									PLNetworkManager.Instance.LocalPlayerID
								});
								PLCameraSystem.Instance.ChangeCameraMode(new PLCameraMode_SensorDish(PLNetworkManager.Instance.MyLocalPawn.CurrentShip));
								PLNetworkManager.Instance.MyLocalPawn.CurrentShip.SensorDish_ControllerLocalChangeTime = Time.time;
							}
						}
						else
						{
							PLGlobal.Instance.SetBottomInfo(string.Empty, "You need the <Sensor Dish Certification> talent to use this station");
						}
					}
					else
					{
						PLGlobal.Instance.SetBottomInfo(string.Empty, "Sensor Dish in use by <" + plplayer.GetPlayerName(false) + ">");
					}
				}
			}
			else if (plpickupRandomComponent != null && !plpickupRandomComponent.PickedUp)
			{
				// Internal builds append the pickup ID to the prompt. The action itself is the
				// same in both builds.
				if (PLNetworkManager.Instance.IsInternalBuild)
				{
					PLGlobal.Instance.SetBottomInfo(string.Empty, string.Concat(new string[]
					{
						"[",
						PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.pickup_item),
						"] Pickup ",
						plpickupRandomComponent.GetCompName(),
						" (",
						plpickupRandomComponent.PickupID.ToString(),
						")"
					}));
				}
				else
				{
					PLGlobal.Instance.SetBottomInfo(string.Empty, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.pickup_item) + "] Pickup " + plpickupRandomComponent.GetCompName());
				}
				// The request is sent on button release, and only when the cargo slot has room.
				if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.pickup_item) && arg)
				{
					PLNetworkManager.Instance.LocalPlayer.photonView.RPC("AttemptToPickupRandomComponentAtID", PhotonTargets.MasterClient, new object[]
					{
						plpickupRandomComponent.PickupID
					});
					PLNetworkManager.Instance.MyLocalPawn.photonView.RPC("Anim_Pickup", PhotonTargets.Others, new object[0]);
					PLMusic.PostEvent("play_sx_player_item_pickup_large", PLNetworkManager.Instance.MyLocalPawn.gameObject);
				}
			}
			else if (plpickupComponent != null && !plpickupComponent.PickedUp)
			{
				if (PLNetworkManager.Instance.IsInternalBuild)
				{
					PLGlobal.Instance.SetBottomInfo(string.Empty, string.Concat(new string[]
					{
						"[",
						PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.pickup_item),
						"] Pickup ",
						plpickupComponent.GetCompName(),
						" (",
						plpickupComponent.PickupID.ToString(),
						")"
					}));
				}
				else
				{
					PLGlobal.Instance.SetBottomInfo(string.Empty, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.pickup_item) + "] Pickup " + plpickupComponent.GetCompName());
				}
				if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.pickup_item) && arg)
				{
					PLNetworkManager.Instance.LocalPlayer.photonView.RPC("AttemptToPickupComponentAtID", PhotonTargets.MasterClient, new object[]
					{
						plpickupComponent.PickupID
					});
					PLNetworkManager.Instance.MyLocalPawn.photonView.RPC("Anim_Pickup", PhotonTargets.Others, new object[0]);
					PLMusic.PostEvent("play_sx_player_item_pickup_large", PLNetworkManager.Instance.MyLocalPawn.gameObject);
				}
			}
			else if (plpickupObject != null && !plpickupObject.PickedUp)
			{
				// Pickup objects are requested without the cargo-room check that components need.
				PLGlobal.Instance.SetBottomInfo(string.Empty, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.pickup_item) + "] Pickup " + plpickupObject.GetItemName());
				if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.pickup_item))
				{
					PLMusic.PostEvent("play_sx_player_item_pickup", PLNetworkManager.Instance.MyLocalPawn.gameObject);
					PLNetworkManager.Instance.MyLocalPawn.photonView.RPC("Anim_Pickup", PhotonTargets.Others, new object[0]);
					PLNetworkManager.Instance.LocalPlayer.photonView.RPC("AttemptToPickupObjectAtID", PhotonTargets.MasterClient, new object[]
					{
						plpickupObject.PickupID
					});
				}
			}
			else if (droppedItemVisual != null)
			{
				PLGlobal.Instance.SetBottomInfo(string.Empty, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.pickup_item) + "] Pickup " + droppedItemVisual.GetPawnItemName());
				if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.pickup_item))
				{
					PLNetworkManager.Instance.LocalPlayer.photonView.RPC("AttemptToPickupDroppedPlayerPawnItem", PhotonTargets.MasterClient, new object[]
					{
						droppedItemVisual.DroppedItem.DroppedItemID
					});
					PLNetworkManager.Instance.MyLocalPawn.photonView.RPC("Anim_Pickup", PhotonTargets.Others, new object[0]);
					PLMusic.PostEvent("play_sx_player_item_pickup_large", PLNetworkManager.Instance.MyLocalPawn.gameObject);
				}
			}
			else if (pldialogueActorInstance != null)
			{
				// The talk prompt appears only when no dialogue is open and the dialogue menu has
				// been hidden for more than 0.1 seconds.
				if (PLTabMenu.Instance.DialogueMenu.CurrentActorInstance == null && PLTabMenu.Instance.DialogueMenu.TimeNotDisplayed > 0.1f)
				{
					PLGlobal.Instance.SetBottomInfo(string.Empty, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.talk_to_npc) + "] talk to " + pldialogueActorInstance.DisplayName);
					if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.talk_to_npc))
					{
						if (pldialogueActorInstance.ActorTypeData != null)
						{
							pldialogueActorInstance.BeginDialogue();
						}
						PLTabMenu.Instance.DialogueMenu.CurrentActorInstance = pldialogueActorInstance;
						PLTabMenu.Instance.OnToggleTabMenu();
						PLMusic.PostEvent("play_sx_ui_dialoguebox_open", base.gameObject);
						PLServer.Instance.photonView.RPC("TalkToNPCOfActorType", PhotonTargets.MasterClient, new object[]
						{
							pldialogueActorInstance.ActorName
						});
					}
				}
			}
			else if (num27 < 6f)
			{
				PLGlobal.Instance.SetBottomInfo(string.Empty, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.activate_station) + "] Open Ship Log");
				if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.activate_station))
				{
					PLTabMenu.Instance.TabMenuActive = true;
					PLTabMenu.Instance.CurrentTabIndex = 0;
					PLTabMenu.Instance.SetCrewPage(3);
				}
			}
			else if (num26 < 12f && PLTabMenu.Instance.TargetContainer == null && !flag12)
			{
				RaycastHit raycastHit = default(RaycastHit);
				// The ray starts at the first local pawn camera, goes 8 units forward, and is
				// tested only against the research locker's own collider.
				if (PLNetworkManager.Instance.MyLocalPawn.CurrentShip.ResearchLockerCollider.Raycast(new Ray(PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0].transform.position, PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0].transform.forward), out raycastHit, 8f))
				{
					// The field receives a frame number, not a time in seconds.
					PLNetworkManager.Instance.MyLocalPawn.CurrentShip.LastIsCursorOverAtomizerTime = Time.frameCount;
					PLGlobal.Instance.SetBottomInfo(string.Empty, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.activate_station) + "] Access Atomizer");
					if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.activate_station))
					{
						PLTabMenu.Instance.TargetContainer = PLServer.Instance.ResearchLockerInventory;
						PLTabMenu.Instance.OnToggleTabMenu();
					}
				}
			}
			else if (num28 < 12f && PLTabMenu.Instance.TargetContainer == null && !flag12)
			{
				RaycastHit raycastHit2 = default(RaycastHit);
				// An 8-unit ray with layer mask 2048 finds the collider, and it is then matched
				// against each locker's Base collider.
				if (Physics.Raycast(new Ray(PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0].transform.position, PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0].transform.forward), out raycastHit2, 8f, 2048))
				{
					PLLocker plLocker2 = null;
					foreach (PLLocker plLocker3 in PLNetworkManager.Instance.MyLocalPawn.CurrentShip.GetLockers())
					{
						if (raycastHit2.collider == plLocker3.Base)
						{
							plLocker2 = plLocker3;
							plLocker2.LastIsCursorOverTime = Time.frameCount;
							break;
						}
					}
					if (plLocker2 != null)
					{
						// The label names the friendly player of the locker's class when one is
						// cached, and otherwise the class name from ClassNames.
						PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(plLocker2.ClassID);
						if (cachedFriendlyPlayerOfClass != null)
						{
							PLGlobal.Instance.SetBottomInfo(string.Empty, string.Concat(new string[]
							{
								"[",
								PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.activate_station),
								"] Access ",
								PLReadableStringManager.Instance.GetFormattedResultFromInputString(cachedFriendlyPlayerOfClass.GetPlayerName(false)),
								"'s Locker"
							}));
						}
						else
						{
							PLGlobal.Instance.SetBottomInfo(string.Empty, string.Concat(new string[]
							{
								"[",
								PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.activate_station),
								"] Access ",
								PLGlobal.Instance.ClassNames[plLocker2.ClassID],
								" Locker"
							}));
						}
						if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.activate_station))
						{
							PLTabMenu.Instance.TargetContainer = PLServer.Instance.ClassInfos[plLocker2.ClassID].ClassLockerInventory;
							PLTabMenu.Instance.OnToggleTabMenu();
							PLMusic.PostEvent("play_sx_ship_generic_internal_locker_open", PLNetworkManager.Instance.MyLocalPawn.gameObject);
						}
					}
				}
			}
			else if (plexosuitVisualAsset != null)
			{
				// The prompt reflects the current exosuit state. The toggle itself is deferred to
				// LoadingScreenExosuitExecute through a loader request.
				if (PLNetworkManager.Instance.MyLocalPawn.GetExosuitIsActive())
				{
					PLGlobal.Instance.SetBottomInfo(string.Empty, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.toggle_exosuit) + "] Take off exosuit");
				}
				else
				{
					PLGlobal.Instance.SetBottomInfo(string.Empty, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.toggle_exosuit) + "] Put on exosuit");
				}
				// A request is queued only while the loader reports IsLoaded, so repeated releases
				// during a load do not stack requests.
				if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.toggle_exosuit) && PLLoader.Instance.IsLoaded)
				{
					PLLoader.Instance.LoadThis(new PLLoadRequest(new CustomRequestExecuteFuntion(this.LoadingScreenExosuitExecute), 0, 0));
				}
			}
			else if (plfluffyOven != null && plfluffyOven.CookIsActive())
			{
				// The take prompt needs cook progress above 0.01, the local player as the
				// biscuit's owner, and item info. The release check below only needs an active
				// cook.
				if (plfluffyOven.GetCookAlpha() > 0.01f && plfluffyOven.GetCurrentProducingBiscuitOwner() == PLNetworkManager.Instance.LocalPlayer && plfluffyOven.GetInternalItemInfo() != null)
				{
					PLGlobal.Instance.SetBottomInfo(string.Empty, string.Concat(new string[]
					{
						"[",
						PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.activate_station),
						"] Take ",
						plfluffyOven.GetInternalItemInfo().GetItemName(),
						"   (",
						plfluffyOven.GetBiscuitCookedLevel_String(),
						")"
					}));
				}
				if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.activate_station) && PLLoader.Instance.IsLoaded)
				{
					plfluffyOven.LocalPlayerTakeBiscuit();
				}
			}
			else if (plcaptainsChair != null)
			{
				// A seated local player sends -1 to stand up. Otherwise, sitting is offered when
				// the chair is empty or when the local player's class ID is 0.
				if (PLNetworkManager.Instance.MyLocalPawn.CurrentShip.CaptainsChairPlayerID == PLNetworkManager.Instance.LocalPlayer.GetPlayerID())
				{
					PLGlobal.Instance.SetBottomInfo(string.Empty, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.activate_station) + "] Leave Captain's Chair");
					if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.activate_station))
					{
						PLNetworkManager.Instance.MyLocalPawn.CurrentShip.photonView.RPC("AttemptToSitInCaptainsChair", PhotonTargets.MasterClient, new object[]
						{
							-1
						});
					}
				}
				else if (PLNetworkManager.Instance.MyLocalPawn.CurrentShip.CaptainsChairPlayerID == -1 || (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0))
				{
					PLGlobal.Instance.SetBottomInfo(string.Empty, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.activate_station) + "] Sit in Captain's Chair");
					if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.activate_station))
					{
						PLNetworkManager.Instance.MyLocalPawn.CurrentShip.photonView.RPC("AttemptToSitInCaptainsChair", PhotonTargets.MasterClient, new object[]
						{
							PLNetworkManager.Instance.LocalPlayer.GetPlayerID()
						});
					}
				}
			}
			else if (cargoObjectDisplay != null && cargoObjectDisplay.DisplayedItem != null)
			{
				string inForcedTopInfo2 = string.Empty;
				// Cargo can be transferred only from a ship with TeamID -1 or one that is
				// abandoned. Other ships only show the item's name.
				if (PLNetworkManager.Instance.MyLocalPawn.CurrentShip != null && (PLNetworkManager.Instance.MyLocalPawn.CurrentShip.TeamID == -1 || PLNetworkManager.Instance.MyLocalPawn.CurrentShip.Abandoned))
				{
					float num36 = 2f;
					if (PLInput.Instance.GetHeldDownTime(PLInput.EInputActionName.pickup_item) > 0.1f)
					{
						StringBuilder stringBuilder2 = new StringBuilder();
						stringBuilder2.Append("Transferring ");
						stringBuilder2.Append(cargoObjectDisplay.DisplayedItem.Name);
						stringBuilder2.Append("\n");
						stringBuilder2.Append("[");
						float num37 = Mathf.Clamp01(PLInput.Instance.GetHeldDownTime(PLInput.EInputActionName.pickup_item) / num36);
						// This bar has 26 cells over a 2-second hold. For example, after 0.5
						// seconds the fraction is 0.25, which fills cells 0 to 6, 7 bars.
						for (int num38 = 0; num38 < 26; num38++)
						{
							float num39 = num38 / 26f;
							if (num37 >= num39)
							{
								stringBuilder2.Append("|");
							}
							else
							{
								stringBuilder2.Append(" ");
							}
						}
						stringBuilder2.Append("]");
						PLGlobal.Instance.SetBottomInfo(inForcedTopInfo2, stringBuilder2.ToString());
					}
					else
					{
						PLGlobal.Instance.SetBottomInfo(inForcedTopInfo2, "[hold " + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.pickup_item) + "] Transfer " + cargoObjectDisplay.DisplayedItem.Name);
					}
					// After a 2-second hold, at most one transfer request is sent every 2 seconds,
					// tracked by LastAttemptToTransferNeutralCargoTime.
					if (PLInput.Instance.GetHeldDownTime(PLInput.EInputActionName.pickup_item) > num36 && Time.time - this.LastAttemptToTransferNeutralCargoTime > 2f)
					{
						this.LastAttemptToTransferNeutralCargoTime = Time.time;
						PLInput.Instance.ResetHeldDownTime(PLInput.EInputActionName.pickup_item);
						PLNetworkManager.Instance.LocalPlayer.photonView.RPC("AttemptToTransferNeutralCargo", PhotonTargets.MasterClient, new object[]
						{
							PLNetworkManager.Instance.MyLocalPawn.CurrentShip.ShipID,
							cargoObjectDisplay.DisplayedItem.NetID
						});
					}
				}
				else
				{
					PLGlobal.Instance.SetBottomInfo(inForcedTopInfo2, cargoObjectDisplay.DisplayedItem.Name);
				}
			}
			else if (plinteriorDoor != null)
			{
				// A door with an empty RequiredItem is always enterable. Otherwise, any player
				// holding the named item unlocks it for everyone.
				bool flag13 = PLServer.AnyPlayerHasItemOfName(plinteriorDoor.RequiredItem);
				if (plinteriorDoor.RequiredItem == string.Empty || flag13)
				{
					PLGlobal.Instance.SetBottomInfo(string.Empty, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.enter_exit) + "] Enter " + plinteriorDoor.VisibleName);
					if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.enter_exit))
					{
						plinteriorDoor.OnLocalPlayerEnter();
					}
				}
				else
				{
					PLGlobal.Instance.SetBottomInfo(string.Empty, "Locked - Requires <" + plinteriorDoor.RequiredItem + ">");
				}
			}
			else if (plappearanceStation != null)
			{
				PLGlobal.Instance.SetBottomInfo(string.Empty, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.activate_station) + "] Customize Appearance");
				if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.activate_station))
				{
					PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLCustomPawnMenu(PLNetworkManager.Instance.LocalPlayer));
				}
			}
			else if (plneuralRewriter != null)
			{
				// Resetting talents needs a 6-second hold shown across 40 cells, and it is blocked
				// for 5 seconds after the last reset.
				float num40 = 6f;
				int num41 = 40;
				if (Time.time - this.LastAttemptToResetTalentPointsTime > 5f)
				{
					if (PLInput.Instance.GetHeldDownTime(PLInput.EInputActionName.activate_station) > 0.1f)
					{
						StringBuilder stringBuilder3 = new StringBuilder();
						stringBuilder3.Append("REWRITING NEURAL CONNECTIONS");
						stringBuilder3.Append("\n");
						stringBuilder3.Append("[");
						float num42 = Mathf.Clamp01(PLInput.Instance.GetHeldDownTime(PLInput.EInputActionName.activate_station) / num40);
						for (int num43 = 0; num43 < num41; num43++)
						{
							float num44 = num43 / (float)num41;
							if (num42 >= num44)
							{
								stringBuilder3.Append("|");
							}
							else
							{
								stringBuilder3.Append(" ");
							}
						}
						stringBuilder3.Append("]");
						PLGlobal.Instance.SetBottomInfo(string.Empty, stringBuilder3.ToString());
					}
					else
					{
						PLGlobal.Instance.SetBottomInfo(string.Empty, "[hold " + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.activate_station) + "] Reset Talent Points");
					}
				}
				else
				{
					PLInput.Instance.ResetHeldDownTime(PLInput.EInputActionName.activate_station);
				}
				if (PLInput.Instance.GetHeldDownTime(PLInput.EInputActionName.activate_station) > num40)
				{
					this.LastAttemptToResetTalentPointsTime = Time.time;
					PLInput.Instance.ResetHeldDownTime(PLInput.EInputActionName.activate_station);
					if (PLNetworkManager.Instance.LocalPlayerID != -1)
					{
						// The reset is sent to all clients through RpcSecure with its encrypt
						// argument set to true, and only when the local player has an ID.
						PLServer.Instance.photonView.RpcSecure("ResetTalentPointsOfPlayer", PhotonTargets.All, true, new object[]
						{
							PLNetworkManager.Instance.LocalPlayerID
						});
					}
				}
			}
			// This runs after the interaction chain, only in the LocalPawn camera mode. Time.time
			// % 2 < 1 makes the warning blink during the first second of every two.
			if (PLCameraSystem.Instance.CurrentCameraMode != null && PLCameraSystem.Instance.CurrentCameraMode.GetModeString() == "LocalPawn" && PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetPawn() != null && PLNetworkManager.Instance.LocalPlayer.GetPawn().MyController != null && PLNetworkManager.Instance.LocalPlayer.GetPawn().MyController.IsEncumbered() && Time.time % 2f < 1f)
			{
				PLGlobal.Instance.SetBottomInfo(string.Empty, "<color=red>You are encumbered</color>");
			}
		}
		// This loop runs whether or not the managers exist. Preview pawns are left untouched.
		for (int num45 = 0; num45 < this.AllPawns.Count; num45++)
		{
			PLPawn plpawn3 = this.AllPawns[num45];
			if (plpawn3 != null && plpawn3.gameObject != null && !plpawn3.PreviewPawn)
			{
				PLPlayer player = plpawn3.MyPlayer;
				if (player != null)
				{
					// A pawn counts as visible when it has no room area, when its room area is
					// visible, or when it recently had line of sight to the viewed pawn.
					bool flag14 = plpawn3.MyRoomArea == null || plpawn3.MyRoomArea.IsVisible();
					flag14 |= plpawn3.HadRecentLOSSuccessToTarget(PLNetworkManager.Instance.ViewedPawn);
					// Visible pawns in the viewed pawn's sub hub, or any visible pawn when nothing
					// is viewed, get a drawing layer. All others, and pawns without a player, go
					// to layer 26.
					if (flag14 && ((player.MyCurrentTLI != null && PLNetworkManager.Instance.ViewedPawn != null && player.MyCurrentTLI.SubHubID == PLNetworkManager.Instance.ViewedPawn.GetSubHub()) || PLNetworkManager.Instance.ViewedPawn == null))
					{
						// The viewed pawn in first person uses layer 24 on a planet and 13
						// otherwise. Any other drawn pawn uses 14 on a planet and 13 otherwise.
						if (plpawn3 == PLNetworkManager.Instance.ViewedPawn && !plpawn3.ExteriorViewActive())
						{
							if (player.OnPlanet)
							{
								plpawn3.gameObject.layer = 24;
								plpawn3.MySkinnedMeshRenderer.gameObject.layer = 24;
							}
							else
							{
								plpawn3.gameObject.layer = 13;
								plpawn3.MySkinnedMeshRenderer.gameObject.layer = 13;
							}
						}
						else if (player.OnPlanet)
						{
							plpawn3.gameObject.layer = 14;
							plpawn3.MySkinnedMeshRenderer.gameObject.layer = 14;
						}
						else
						{
							plpawn3.gameObject.layer = 13;
							plpawn3.MySkinnedMeshRenderer.gameObject.layer = 13;
						}
					}
					else
					{
						plpawn3.gameObject.layer = 26;
						plpawn3.MySkinnedMeshRenderer.gameObject.layer = 26;
					}
				}
				else
				{
					plpawn3.gameObject.layer = 26;
					plpawn3.MySkinnedMeshRenderer.gameObject.layer = 26;
				}
			}
		}
	}

	/// <summary>
	/// Matches on CombatTargetID and returns the first pawn found, or null when none matches.
	/// </summary>
	public PLPawn GetPawnOfID(int inID)
	{
		foreach (PLPawn plpawn in this.AllPawns)
		{
			if (plpawn.CombatTargetID == inID)
			{
				return plpawn;
			}
		}
		return null;
	}

	/// <summary>
	/// The two integer arguments are unused. The call flips the local pawn's exosuit state and does
	/// nothing when there is no local pawn.
	/// </summary>
	public void LoadingScreenExosuitExecute(int data0, int data1)
	{
		if (PLNetworkManager.Instance.MyLocalPawn != null)
		{
			PLNetworkManager.Instance.MyLocalPawn.SetExosuitIsActive(!PLNetworkManager.Instance.MyLocalPawn.GetExosuitIsActive());
		}
	}

	/// <summary>
	/// These lookups are linear, skip null entries, return the first matching PickupID or
	/// InteriorID, and return null when nothing matches.
	/// </summary>
	public PLPickupComponent GetPickupComponentAtID(int inID)
	{
		foreach (PLPickupComponent plpickupComponent in this.m_AllPickupComponents)
		{
			if (plpickupComponent != null && plpickupComponent.PickupID == inID)
			{
				return plpickupComponent;
			}
		}
		return null;
	}

	public PLInterior GetInteriorAtID(int inID)
	{
		foreach (PLInterior plinterior in this.m_Interiors)
		{
			if (plinterior != null && plinterior.InteriorID == inID)
			{
				return plinterior;
			}
		}
		return null;
	}

	public PLPickupRandomComponent GetPickupRandomComponentAtID(int inID)
	{
		foreach (PLPickupRandomComponent plpickupRandomComponent in this.m_AllPickupRandomComponents)
		{
			if (plpickupRandomComponent != null && plpickupRandomComponent.PickupID == inID)
			{
				return plpickupRandomComponent;
			}
		}
		return null;
	}

	public PLPickupObject GetPickupObjectAtID(int inID)
	{
		foreach (PLPickupObject plpickupObject in this.m_AllPickupObjects)
		{
			if (plpickupObject != null && plpickupObject.PickupID == inID)
			{
				return plpickupObject;
			}
		}
		return null;
	}

	public PLProbePickup GetProbePickupObjectAtID(int inID)
	{
		foreach (PLProbePickup plprobePickup in this.m_AllProbePickups)
		{
			if (plprobePickup != null && plprobePickup.PickupID == inID)
			{
				return plprobePickup;
			}
		}
		return null;
	}

	/// <summary>
	/// The list is copied first, because the yields let the live list change between steps and
	/// changing it during enumeration would throw. Active components are sent 0.2 seconds apart,
	/// then after a 0.5-second pause inactive ones follow 0.5 seconds apart. For example, 10 active
	/// and 4 inactive take about 2 + 0.5 + 2 = 4.5 seconds.
	/// </summary>
	private IEnumerator SendInitialPickupComponentSyncOverTime(PLPlayer inPlayer)
	{
		if (inPlayer != null && inPlayer.GetPhotonPlayer() != null)
		{
			List<PLPickupComponent> cachedPickupComps = new List<PLPickupComponent>();
			cachedPickupComps.AddRange(this.m_AllPickupComponents);
			foreach (PLPickupComponent pickupComp in cachedPickupComps)
			{
				// The player and its view are checked again for every item, since the player can
				// leave while the coroutine waits.
				if (pickupComp != null && inPlayer != null && inPlayer.GetPhotonPlayer() != null && inPlayer.photonView != null && pickupComp.gameObject != null && pickupComp.gameObject.activeSelf)
				{
					inPlayer.photonView.RPC("UpdatePickupComponent", inPlayer.GetPhotonPlayer(), new object[]
					{
						pickupComp.PickupID,
						pickupComp.PickedUp
					});
					yield return new WaitForSeconds(0.2f);
				}
			}
			yield return new WaitForSeconds(0.5f);
			foreach (PLPickupComponent pickupComp2 in cachedPickupComps)
			{
				if (pickupComp2 != null && inPlayer != null && inPlayer.GetPhotonPlayer() != null && inPlayer.photonView != null && pickupComp2.gameObject != null && !pickupComp2.gameObject.activeSelf)
				{
					inPlayer.photonView.RPC("UpdatePickupComponent", inPlayer.GetPhotonPlayer(), new object[]
					{
						pickupComp2.PickupID,
						pickupComp2.PickedUp
					});
					yield return new WaitForSeconds(0.5f);
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Random components use the same two-phase schedule as SendInitialPickupComponentSyncOverTime,
	/// with their own RPC name.
	/// </summary>
	private IEnumerator SendInitialPickupRandomComponentSyncOverTime(PLPlayer inPlayer)
	{
		if (inPlayer != null && inPlayer.GetPhotonPlayer() != null)
		{
			List<PLPickupRandomComponent> cachedPickupRandComps = new List<PLPickupRandomComponent>();
			cachedPickupRandComps.AddRange(this.m_AllPickupRandomComponents);
			foreach (PLPickupRandomComponent pickupComp in cachedPickupRandComps)
			{
				if (pickupComp != null && inPlayer != null && inPlayer.GetPhotonPlayer() != null && inPlayer.photonView != null && pickupComp.gameObject != null && pickupComp.gameObject.activeSelf)
				{
					inPlayer.photonView.RPC("UpdatePickupRandomComponent", inPlayer.GetPhotonPlayer(), new object[]
					{
						pickupComp.PickupID,
						pickupComp.PickedUp
					});
					yield return new WaitForSeconds(0.2f);
				}
			}
			yield return new WaitForSeconds(0.5f);
			foreach (PLPickupRandomComponent pickupComp2 in cachedPickupRandComps)
			{
				if (pickupComp2 != null && inPlayer != null && inPlayer.GetPhotonPlayer() != null && inPlayer.photonView != null && pickupComp2.gameObject != null && !pickupComp2.gameObject.activeSelf)
				{
					inPlayer.photonView.RPC("UpdatePickupRandomComponent", inPlayer.GetPhotonPlayer(), new object[]
					{
						pickupComp2.PickupID,
						pickupComp2.PickedUp
					});
					yield return new WaitForSeconds(0.5f);
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Pickup objects use the same two-phase schedule, sending their ID and PickedUp state through
	/// UpdatePickupObject.
	/// </summary>
	private IEnumerator SendInitialPickupObjectSyncOverTime(PLPlayer inPlayer)
	{
		if (inPlayer != null && inPlayer.GetPhotonPlayer() != null)
		{
			List<PLPickupObject> cachedPickupObjs = new List<PLPickupObject>();
			cachedPickupObjs.AddRange(this.m_AllPickupObjects);
			foreach (PLPickupObject pickupObj in cachedPickupObjs)
			{
				if (pickupObj != null && inPlayer != null && inPlayer.GetPhotonPlayer() != null && inPlayer.photonView != null && pickupObj.gameObject != null && pickupObj.gameObject.activeSelf)
				{
					inPlayer.photonView.RPC("UpdatePickupObject", inPlayer.GetPhotonPlayer(), new object[]
					{
						pickupObj.PickupID,
						pickupObj.PickedUp
					});
					yield return new WaitForSeconds(0.2f);
				}
			}
			yield return new WaitForSeconds(0.5f);
			foreach (PLPickupObject pickupObj2 in cachedPickupObjs)
			{
				if (pickupObj2 != null && inPlayer != null && inPlayer.GetPhotonPlayer() != null && inPlayer.photonView != null && pickupObj2.gameObject != null && !pickupObj2.gameObject.activeSelf)
				{
					inPlayer.photonView.RPC("UpdatePickupObject", inPlayer.GetPhotonPlayer(), new object[]
					{
						pickupObj2.PickupID,
						pickupObj2.PickedUp
					});
					yield return new WaitForSeconds(0.5f);
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Probe pickups follow the same active-then-inactive schedule through UpdateProbePickupObject.
	/// </summary>
	private IEnumerator SendInitialProbePickupSyncOverTime(PLPlayer inPlayer)
	{
		if (inPlayer != null && inPlayer.GetPhotonPlayer() != null)
		{
			List<PLProbePickup> cachedPickupObjs = new List<PLProbePickup>();
			cachedPickupObjs.AddRange(this.m_AllProbePickups);
			foreach (PLProbePickup pickupObj in cachedPickupObjs)
			{
				if (pickupObj != null && inPlayer != null && inPlayer.GetPhotonPlayer() != null && inPlayer.photonView != null && pickupObj.gameObject != null && pickupObj.gameObject.activeSelf)
				{
					inPlayer.photonView.RPC("UpdateProbePickupObject", inPlayer.GetPhotonPlayer(), new object[]
					{
						pickupObj.PickupID,
						pickupObj.PickedUp
					});
					yield return new WaitForSeconds(0.2f);
				}
			}
			yield return new WaitForSeconds(0.5f);
			foreach (PLProbePickup pickupObj2 in cachedPickupObjs)
			{
				if (pickupObj2 != null && inPlayer != null && inPlayer.GetPhotonPlayer() != null && inPlayer.photonView != null && pickupObj2.gameObject != null && !pickupObj2.gameObject.activeSelf)
				{
					inPlayer.photonView.RPC("UpdateProbePickupObject", inPlayer.GetPhotonPlayer(), new object[]
					{
						pickupObj2.PickupID,
						pickupObj2.PickedUp
					});
					yield return new WaitForSeconds(0.5f);
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// MyActiveScreen is cleared on every step and set again only on a valid hit, so it is null
	/// whenever no screen is under the cursor or a menu blocks input.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (PLNetworkManager.Instance.MyLocalPawn != null)
		{
			PLNetworkManager.Instance.MyLocalPawn.MyActiveScreen = null;
			if (PLNetworkManager.Instance.MyLocalPawn.MyPlayer != null && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && !PLStarmap.Instance.IsActive && PLTabMenu.Instance.ItemShopMenu.GetTraderInfo() == null && !PLTabMenu.Instance.TabMenuActive)
			{
				Camera aCamera = PLCameraSystem.GetACamera();
				Ray ray;
				// The ray comes from the VR pointer when XR is on, from the mouse when the cursor
				// is visible, and from the screen centre otherwise.
				if (XRSettings.enabled)
				{
					ray = new Ray(PLTabMenu.Instance.vrInputModule.rayTransform.position, PLTabMenu.Instance.vrInputModule.rayTransform.forward);
				}
				else if (Cursor.visible)
				{
					ray = PLCameraSystem.GetACamera().ScreenPointToRay(Input.mousePosition);
				}
				else
				{
					ray = PLCameraSystem.GetACamera().ScreenPointToRay(new Vector3(0.5f * Screen.width, 0.5f * Screen.height));
				}
				RaycastHit raycastHit = default(RaycastHit);
				// The ray reaches 4 units and uses layer mask 256.
				if (Physics.Raycast(ray, out raycastHit, 4f, 256) && raycastHit.collider != null)
				{
					PLUIScreen component = raycastHit.collider.gameObject.GetComponent<PLUIScreen>();
					// A screen is accepted when it has a hub and any of these holds: the hub has
					// no ship, the ship has no startup switchboard, the switchboard's
					// GetLateStatus(0) is true, or the screen's rendering cannot be disabled.
					if (component != null && !(component.MyScreenHubBase == null) && (!(component.MyScreenHubBase.OptionalShipInfo != null) || !(component.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard != null) || component.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(0) || !component.RenderingCanBeDisabled))
					{
						component.LastMouseLockFixedUpdateTime = Time.time;
						component.MouseLoc = raycastHit.textureCoord;
						// The v texture coordinate is stored as 1 - v, so a hit at v = 0.25
						// becomes 0.75.
						component.MouseLoc.y = 1f - component.MouseLoc.y;
						PLNetworkManager.Instance.MyLocalPawn.MyActiveScreen = component;
						OVRGazePointer.instance.SetPosition(raycastHit.point, raycastHit.normal);
						OVRGazePointer.instance.RequestShow();
					}
				}
			}
		}
	}

	/// <summary>
	/// These wrappers run the coroutines on this behaviour. Unity stops them if this object is
	/// destroyed or deactivated midway.
	/// </summary>
	public void SendInitialPickupComponentSyncForPlayer(PLPlayer inPlayer)
	{
		base.StartCoroutine(this.SendInitialPickupComponentSyncOverTime(inPlayer));
	}

	public void SendInitialPickupRandomComponentSyncForPlayer(PLPlayer inPlayer)
	{
		base.StartCoroutine(this.SendInitialPickupRandomComponentSyncOverTime(inPlayer));
	}

	public void SendInitialPickupObjectSyncForPlayer(PLPlayer inPlayer)
	{
		base.StartCoroutine(this.SendInitialPickupObjectSyncOverTime(inPlayer));
	}

	public void SendInitialProbePickupSyncForPlayer(PLPlayer inPlayer)
	{
		base.StartCoroutine(this.SendInitialProbePickupSyncOverTime(inPlayer));
	}

	/// <summary>
	/// A List count is never -1, so this forces the renderer pass to rerun on the next Update that
	/// has a viewed player.
	/// </summary>
	public void ResetCachedDisableObjectInfo()
	{
		this.cachedDOICount = -1;
	}

	/// <summary>
	/// Assigned in Awake and read through the static field by callers.
	/// </summary>
	public static PLGameStatic Instance;

	public List<PLPawn> AllPawns = new List<PLPawn>();

	public List<PLCreature> AllCreatures = new List<PLCreature>();

	public List<PLPawnBase> AllPawnBases = new List<PLPawnBase>();

	public List<PLCombatTarget> AllCombatTargets = new List<PLCombatTarget>();

	public List<PLGroundTurret> AllGroundTurrets = new List<PLGroundTurret>();

	public List<PLFBVent> AllFBVents = new List<PLFBVent>();

	public List<PLFluffyOven> AllOvens = new List<PLFluffyOven>();

	public List<PLBGShip> AllBGShips = new List<PLBGShip>();

	/// <summary>
	/// Light entries handled by the shadow pass in Update. Entries with a destroyed light are
	/// pruned every frame.
	/// </summary>
	public List<QualityLightInfo> AllQLI = new List<QualityLightInfo>();

	/// <summary>
	/// Lights that Update switches on and off by quality, interior view, side and distance. AddDLI
	/// keeps them unique per light.
	/// </summary>
	public List<DisableLightInfo> AllDLI = new List<DisableLightInfo>();

	/// <summary>
	/// Renderers that Update enables or disables by quality level and by the planet/ship side.
	/// </summary>
	public List<DisableObjectInfo> AllDOI = new List<DisableObjectInfo>();

	public List<PLPickupObject> m_AllPickupObjects = new List<PLPickupObject>();

	public List<PLPickupComponent> m_AllPickupComponents = new List<PLPickupComponent>();

	public List<PLPickupRandomComponent> m_AllPickupRandomComponents = new List<PLPickupRandomComponent>();

	public List<PLProbePickup> m_AllProbePickups = new List<PLProbePickup>();

	public List<PLInterior> m_Interiors = new List<PLInterior>();

	public List<PLTempRadius> m_TempRadius = new List<PLTempRadius>();

	public List<PLAcidRadius> m_AcidRadius = new List<PLAcidRadius>();

	public List<PLNeuralRewriter> m_NeuralRewriters = new List<PLNeuralRewriter>();

	public List<PLAppearanceStation> m_AppearanceStations = new List<PLAppearanceStation>();

	public List<PLAmmoRefill> m_AmmoRefills = new List<PLAmmoRefill>();

	/// <summary>
	/// Centre-eye position at the last light pass. Moving more than 1 unit away from it triggers
	/// the next pass.
	/// </summary>
	private Vector3 cachedDLICameraPos;

	private bool cachedDLIShowInterior;

	private bool cachedDLIViewedPawnOnPlanet;

	private bool cachedDOIViewedPawnOnPlanet;

	private bool cachedQLIViewedPawnOnPlanet;

	private PLPawn cachedDOIViewedPawn;

	private PLPawn cachedDLIViewedPawn;

	private PLPawn cachedQLIViewedPawn;

	/// <summary>
	/// The cache keys start at -1, which can never match a real count, so each pass runs on its
	/// first eligible frame.
	/// </summary>
	private int cachedQLIQualityLevel = -1;

	private int cachedQLIShadowQualityLevel = -1;

	private int cachedDLIQualityLevel = -1;

	private int cachedDLIShadowQualityLevel = -1;

	private int cachedDOIQualityLevel = -1;

	private int cachedQLICount = -1;

	private int cachedDLICount = -1;

	private int cachedDOICount = -1;

	/// <summary>
	/// Created lazily on the first frame both managers exist. It is disabled whenever a
	/// ship-specific flare or a non-ship game takes over.
	/// </summary>
	private ProFlare MainProFlare;

	/// <summary>
	/// Set when a neutral cargo transfer is requested and compared to enforce a 2-second gap
	/// between requests.
	/// </summary>
	private float LastAttemptToTransferNeutralCargoTime;

	/// <summary>
	/// Set when a talent reset is requested. Both the revive branch and the rewriter branch read it
	/// for their 5-second lockout.
	/// </summary>
	private float LastAttemptToResetTalentPointsTime;

	private float LastAttemptToRevivePlayerTime;

	/// <summary>
	/// One entry per dropped item currently shown. Entries are added by Update_DroppedPawnItem and
	/// removed once their Visual is destroyed.
	/// </summary>
	public List<DroppedItemVisual> Displayed_DroppedItemVisuals = new List<DroppedItemVisual>();
}
