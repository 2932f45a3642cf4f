/*
 * Draws world-space HUD markers around the local player's ship each frame. These are labels for
 * detected ships with hull, shield, damage and lead-aim overlays, direction markers for sectors
 * within warp range, small labels on mines, scrap, projectiles and probes, and the sensor dish and
 * tractor beam overlays. Each marker kind lives in a list keyed by ship reference, sector ID or
 * transform. Every pass looks up or creates a marker and stamps it with the current frame, then
 * destroys whatever was not stamped. The Activate methods only record a frame number, which Update
 * checks to decide which overlays show. Update calls the sector, keen and sensor dish passes
 * before it refreshes MyShipInfo, so those passes see the ship found on the previous frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PLUIOutsideWorldUI : PLUIMenu
{
	/// <summary>
	/// Marker for one ship. The prefab-backed fields are filled by matching child names on
	/// creation, while SignalReadout, DamageText and LeadingTarget are built on demand in Update
	/// and stay null until then.
	/// </summary>
	public class ShipUIElement
	{
		public PLShipInfoBase Ship;

		public GameObject Root;

		public Image Corners;

		public Text ShipName;

		public Image HullValue;

		public Image ShldValue;

		public Image Shld;

		public Image Hull;

		public Image AttackCorners;

		public Image LeadingTarget;

		public Text DamageText;

		public Text SignalReadout;

		public RawImage LockIcon;

		/// <summary>
		/// Time.frameCount of the last pass that requested this marker; an element whose stamp is
		/// older than the current frame is destroyed at the end of Update.
		/// </summary>
		public int LastProcessedFrame;
	}

	/// <summary>
	/// Label that follows a scene transform. It is matched by Transform reference, not by Name, so
	/// a new name for a tracked object just relabels the same marker.
	/// </summary>
	public class KeenUIElement
	{
		public GameObject Root;

		public string Name;

		public Transform Transform;

		public Text Label;

		public Image Corners;

		/// <summary>
		/// Keen labels get a two-frame grace period on this stamp before they are destroyed, unlike
		/// ship and sector markers.
		/// </summary>
		public int LastProcessedFrame;
	}

	/// <summary>
	/// Direction marker for one sector, matched by SectorID rather than by object reference.
	/// </summary>
	public class SectorUIElement
	{
		public int SectorID;

		public GameObject Root;

		public Image Image;

		public Text Label;

		public int LastProcessedFrame;
	}

	/// <summary>
	/// Set in Awake to the most recently woken instance.
	/// </summary>
	public static PLUIOutsideWorldUI Instance;

	public GameObject ShipsRoot;

	public GameObject SectorsRoot;

	public GameObject OtherRoot;

	public GameObject KeenEyesRoot;

	public GameObject SensorDishUIRoot;

	public GameObject SensorDishCircles;

	public GameObject TractorBeamUIRoot;

	public Transform TractorBeamUIOffset;

	public Text SensorDish_CapacitorValue;

	public RawImage SensorDish_CapacitorFill;

	public Image LockOnCircle;

	public Image LockOnCircleFill;

	public Image TargetingCircle;

	public GameObject CollectingScrapRoot;

	public RawImage CollectingScrap_Fill;

	/// <summary>
	/// Templates are deactivated in Awake. Clones are switched on after Instantiate because they
	/// copy that inactive state.
	/// </summary>
	public GameObject ShipUIElement_Prefab;

	public GameObject SectorUIElement_Prefab;

	public GameObject KeenUIElement_Prefab;

	public Image Crosshair_Forward;

	public Image Crosshair_Back;

	public Image NextWaypointSector;

	/// <summary>
	/// Sprite for the lead-aim marker that Update builds per ship while a qualifying turret HUD is
	/// active.
	/// </summary>
	public Sprite TurretHUD_LeadingTargetImage;

	public Canvas MyCanvas;

	/// <summary>
	/// Frame of the last ActivateTurretHUD call. Together with LastTurretHUDActive it decides
	/// showLeadingTarget, which needs a call on this frame or the one before.
	/// </summary>
	private int TurretHUDActiveFrame;

	private PLTurret LastTurretHUDActive;

	/// <summary>
	/// Time.time of the last scrap scan. UpdateKeenUIElements rescans at most once every 5 seconds
	/// and otherwise reuses cachedSpaceScrapList, whose entries may be destroyed in between, so
	/// each entry is null-checked on use.
	/// </summary>
	private float LastSpaceScrapListTime;

	private List<PLSpaceScrap> cachedSpaceScrapList = new List<PLSpaceScrap>();

	protected Dictionary<int, float> TimeSinceProjRenderBegin = new Dictionary<int, float>();

	/// <summary>
	/// Live markers per kind. Each pass stamps the ones it still needs, then destroys and removes
	/// the rest, so these lists hold only recently requested markers.
	/// </summary>
	private List<ShipUIElement> DisplayedShipUIElements = new List<ShipUIElement>();

	private List<SectorUIElement> DisplayedSectorUIElements = new List<SectorUIElement>();

	private List<KeenUIElement> DisplayedKeenUIElements = new List<KeenUIElement>();

	/// <summary>
	/// Refreshed from the local pawn's current ship in Update after the sector and keen passes have
	/// run. Those passes use the previous frame's ship and skip their work on the first frame,
	/// while this is still null.
	/// </summary>
	private PLShipInfo MyShipInfo;

	/// <summary>
	/// Written by ActivatePilotingHUD and ActivateShipCrosshairHUD. Update treats each overlay as
	/// on while the stored frame is the current or the previous one.
	/// </summary>
	private int LastPilotingHUDActivateFrame;

	private int LastCrosshairHUDActivateFrame;

	/// <summary>
	/// Result of that check for the piloting HUD, computed at the top of Update and read by
	/// UpdateSectorUIs in the same frame.
	/// </summary>
	private bool pilotingHUDActive;

	/// <summary>
	/// Frame on which the next-waypoint sector was last placed; the waypoint highlight hides once
	/// this is two or more frames old.
	/// </summary>
	private int LastRequestWaypointSectorUIFrame;

	/// <summary>
	/// Registers the instance and hides the three templates, so only cloned and explicitly
	/// activated copies appear.
	/// </summary>
	private void Awake()
	{
		Instance = this;
		SectorUIElement_Prefab.SetActive(false);
		ShipUIElement_Prefab.SetActive(false);
		KeenUIElement_Prefab.SetActive(false);
	}

	public override void Start()
	{
		base.Start();
		if (MyCanvas != null)
		{
			// Points the canvas at the first local pawn camera, which requires the camera system
			// to have a current subsystem with at least one such camera by Start.
			MyCanvas.worldCamera = PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0];
		}
	}

	/// <summary>
	/// Must be called every frame the piloting HUD should show. The one-frame tolerance in Update
	/// lets the caller run either before or after this component's Update within a frame.
	/// </summary>
	public void ActivatePilotingHUD()
	{
		LastPilotingHUDActivateFrame = Time.frameCount;
	}

	/// <summary>
	/// Same per-frame contract as ActivatePilotingHUD; this one only keeps the crosshairs enabled.
	/// </summary>
	public void ActivateShipCrosshairHUD()
	{
		LastCrosshairHUDActivateFrame = Time.frameCount;
	}

	/// <summary>
	/// Linear search by ship reference. With createIfDoesntExist it clones the prefab under
	/// ShipsRoot with a reset local transform and registers the clone; otherwise an unknown ship
	/// yields null.
	/// </summary>
	private ShipUIElement GetShipUIElementForShip(PLShipInfoBase inShip, bool createIfDoesntExist = false)
	{
		foreach (ShipUIElement displayedShipUIElement in DisplayedShipUIElements)
		{
			if (displayedShipUIElement.Ship == inShip)
			{
				return displayedShipUIElement;
			}
		}
		if (createIfDoesntExist)
		{
			GameObject gameObject = Object.Instantiate(ShipUIElement_Prefab);
			gameObject.SetActive(value: true);
			gameObject.transform.SetParent(ShipsRoot.transform, worldPositionStays: false);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localRotation = Quaternion.identity;
			ShipUIElement shipUIElement = new ShipUIElement();
			shipUIElement.Ship = inShip;
			shipUIElement.Root = gameObject;
			// Only direct children are scanned, and names must match exactly. A child that is not
			// found leaves its field null, and a repeated name means the last match wins.
			foreach (Transform item in gameObject.transform)
			{
				if (item.name == "ShipName")
				{
					shipUIElement.ShipName = item.GetComponent<Text>();
				}
				if (item.name == "Corners")
				{
					shipUIElement.Corners = item.GetComponent<Image>();
				}
				if (item.name == "AttackCorners")
				{
					shipUIElement.AttackCorners = item.GetComponent<Image>();
				}
				if (item.name == "HullValue")
				{
					shipUIElement.HullValue = item.GetComponent<Image>();
				}
				if (item.name == "ShldValue")
				{
					shipUIElement.ShldValue = item.GetComponent<Image>();
				}
				if (item.name == "LockIcon")
				{
					shipUIElement.LockIcon = item.GetComponent<RawImage>();
				}
				if (item.name == "Shld")
				{
					shipUIElement.Shld = item.GetComponent<Image>();
				}
				if (item.name == "Hull")
				{
					shipUIElement.Hull = item.GetComponent<Image>();
				}
			}
			DisplayedShipUIElements.Add(shipUIElement);
			return shipUIElement;
		}
		return null;
	}

	/// <summary>
	/// Same lookup-or-create pattern as the ship version, keyed by sector ID. New markers are
	/// parented to SectorsRoot at twice unit scale.
	/// </summary>
	private SectorUIElement GetSectorUIElementForSector(PLSectorInfo inSector, bool createIfDoesntExist = false)
	{
		foreach (SectorUIElement displayedSectorUIElement in DisplayedSectorUIElements)
		{
			if (displayedSectorUIElement.SectorID == inSector.ID)
			{
				return displayedSectorUIElement;
			}
		}
		if (createIfDoesntExist)
		{
			GameObject gameObject = Object.Instantiate(SectorUIElement_Prefab);
			gameObject.SetActive(value: true);
			gameObject.transform.SetParent(SectorsRoot.transform, worldPositionStays: false);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one * 2f;
			gameObject.transform.localRotation = Quaternion.identity;
			SectorUIElement sectorUIElement = new SectorUIElement();
			sectorUIElement.SectorID = inSector.ID;
			sectorUIElement.Root = gameObject;
			foreach (Transform item in gameObject.transform)
			{
				if (item.name == "Label")
				{
					sectorUIElement.Label = item.GetComponent<Text>();
				}
				if (item.name == "Image")
				{
					sectorUIElement.Image = item.GetComponent<Image>();
				}
			}
			DisplayedSectorUIElements.Add(sectorUIElement);
			return sectorUIElement;
		}
		return null;
	}

	/// <summary>
	/// Creates the label on the first request for a transform. Every request rewrites its text and
	/// stamps the current frame, so one call per frame keeps the label alive.
	/// </summary>
	private void RequestKeenUIElement(Transform transform, string name)
	{
		KeenUIElement keenUIElementFromTransform = GetKeenUIElementFromTransform(transform);
		if (keenUIElementFromTransform == null)
		{
			keenUIElementFromTransform = new KeenUIElement();
			GameObject gameObject = Object.Instantiate(KeenUIElement_Prefab, KeenEyesRoot.transform);
			gameObject.SetActive(value: true);
			keenUIElementFromTransform.Root = gameObject;
			gameObject.transform.localScale = Vector3.one;
			keenUIElementFromTransform.Transform = transform;
			// GetComponentInChildren returns the first match, including the root itself, so the
			// prefab's hierarchy decides which Image becomes Corners and which Text becomes Label.
			keenUIElementFromTransform.Corners = gameObject.GetComponentInChildren<Image>();
			keenUIElementFromTransform.Label = gameObject.GetComponentInChildren<Text>();
			DisplayedKeenUIElements.Add(keenUIElementFromTransform);
		}
		keenUIElementFromTransform.Name = name;
		keenUIElementFromTransform.Label.text = keenUIElementFromTransform.Name;
		keenUIElementFromTransform.LastProcessedFrame = Time.frameCount;
	}

	/// <summary>
	/// Returns null when no marker tracks this transform.
	/// </summary>
	private KeenUIElement GetKeenUIElementFromTransform(Transform inTransform)
	{
		foreach (KeenUIElement displayedKeenUIElement in DisplayedKeenUIElements)
		{
			if (displayedKeenUIElement.Transform == inTransform)
			{
				return displayedKeenUIElement;
			}
		}
		return null;
	}

	/// <summary>
	/// Shows sectors reachable from the ship's current or in-warp position. This runs while sectors
	/// are shown (in warp, or with the pilot's sector toggle) and the piloting HUD is active, then
	/// destroys the markers not stamped this frame.
	/// </summary>
	private void UpdateSectorUIs()
	{
		// The stale-marker cleanup below also sits inside this check, so it runs only while a ship
		// is known.
		if (!(MyShipInfo == null))
		{
			if (MyShipInfo.InWarp || (MyShipInfo.MyShipControl != null && MyShipInfo.MyShipControl.ShowSectorsPilot))
			{
				// Requires a galaxy, and a current hub ID that is non-negative and present in
				// AllSectorInfos.
				if (pilotingHUDActive && PLGlobal.Instance.Galaxy != null && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLServer.Instance.GetCurrentHubID()) && PLServer.Instance.GetCurrentHubID() >= 0)
				{
					PLSectorInfo currentSector = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.GetCurrentHubID()];
					if (currentSector != null)
					{
						// The next waypoint is the path's first entry unless that entry is the
						// current hub, in which case it is the second. For path [current, A, B] it
						// is A; for [A, B] it is also A; for [current] alone there is none.
						PLSectorInfo nextWaypoint = null;
						if (PLStarmap.Instance != null && PLStarmap.Instance.CurrentShipPath != null && PLStarmap.Instance.CurrentShipPath.Count > 0)
						{
							if (PLStarmap.Instance.CurrentShipPath[0].ID != PLServer.Instance.GetCurrentHubID())
							{
								nextWaypoint = PLStarmap.Instance.CurrentShipPath[0];
							}
							else if (PLStarmap.Instance.CurrentShipPath.Count > 1)
							{
								nextWaypoint = PLStarmap.Instance.CurrentShipPath[1];
							}
						}
						PLSectorInfo warpTarget = null;
						if (MyShipInfo.WarpTargetID >= 0 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(MyShipInfo.WarpTargetID))
						{
							warpTarget = PLGlobal.Instance.Galaxy.AllSectorInfos[MyShipInfo.WarpTargetID];
						}
						// During warp the reference point slides along the straight line to the
						// target. At WarpTravelPercent 0.25 it is a quarter of the way from the
						// current sector.
						Vector3 shipPosition = currentSector.Position;
						if (MyShipInfo.InWarp && warpTarget != null)
						{
							shipPosition = Vector3.Lerp(currentSector.Position, warpTarget.Position, MyShipInfo.WarpTravelPercent);
						}
						foreach (PLSectorInfo sector in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
						{
							// The current sector gets no marker, except during warp when the ship
							// has left it.
							if (sector == currentSector && !MyShipInfo.InWarp)
							{
								continue;
							}
							if (!PLStarmap.ShouldShowSectorBG(sector))
							{
								continue;
							}
							// Pairs that are both on the long-range warp network skip the range
							// test and are tinted grey below.
							bool isLongRange = currentSector.IsPartOfLongRangeWarpNetwork && sector.IsPartOfLongRangeWarpNetwork;
							if (!isLongRange)
							{
								// The range test uses only x and y, on squared values. With
								// WarpRange 3, a sector 2 away (4 < 9) is shown and one exactly 3
								// away (9 < 9 is false) is not.
								float sqrDistance = Vector2.SqrMagnitude(new Vector2(sector.Position.x, sector.Position.y) - new Vector2(shipPosition.x, shipPosition.y));
								if (!(sqrDistance < MyShipInfo.MyStats.WarpRange * MyShipInfo.MyStats.WarpRange))
								{
									continue;
								}
							}
							SectorUIElement sectorUIElementForSector = GetSectorUIElementForSector(sector, createIfDoesntExist: true);
							if (sectorUIElementForSector == null)
							{
								continue;
							}
							sectorUIElementForSector.LastProcessedFrame = Time.frameCount;
							// Galaxy x, y, z become world x, -z, y order as (x, -z, y). The marker
							// sits 5000 units from the main camera along that direction, so it
							// shows bearing, not distance.
							Vector3 offset = sector.Position - shipPosition;
							offset = new Vector3(offset.x, 0f - offset.z, offset.y);
							Vector3 direction = offset.normalized;
							sectorUIElementForSector.Root.transform.position = PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform.position + direction * 5000f;
							sectorUIElementForSector.Root.transform.rotation = Quaternion.LookRotation(direction, PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform.up);
							// Color priority is warp target blue, then long-range grey, then
							// white. The Image copies the label color below.
							if (sector.ID == MyShipInfo.WarpTargetID)
							{
								sectorUIElementForSector.Label.color = new Color(0f, 0.32f, 1f, 1f);
							}
							else if (isLongRange)
							{
								sectorUIElementForSector.Label.color = Color.grey;
							}
							else
							{
								sectorUIElementForSector.Label.color = Color.white;
							}
							if (nextWaypoint != null && sector.ID == nextWaypoint.ID)
							{
								LastRequestWaypointSectorUIFrame = Time.frameCount;
								// The waypoint highlight takes this marker's position and is
								// turned to face the camera.
								NextWaypointSector.transform.position = sectorUIElementForSector.Root.transform.position;
								NextWaypointSector.transform.LookAt(PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform);
							}
							sectorUIElementForSector.Image.color = sectorUIElementForSector.Label.color;
							PLGlobal.SafeLabelSetText(sectorUIElementForSector.Label, sector.Name);
						}
					}
				}
			}
			foreach (SectorUIElement displayedSectorUIElement in DisplayedSectorUIElements)
			{
				// Anything not stamped this frame is destroyed. RemoveAll uses the same test so
				// the list matches the scene.
				if (Time.frameCount - displayedSectorUIElement.LastProcessedFrame > 0)
				{
					Object.Destroy(displayedSectorUIElement.Root);
				}
			}
			DisplayedSectorUIElements.RemoveAll((SectorUIElement item) => Time.frameCount - item.LastProcessedFrame > 0);
			// Shows the waypoint highlight only if it was placed this frame or the last. Its scale
			// pulses between 0.9 and 1.1 with a period of about 6.3 seconds.
			PLGlobal.SafeGameObjectSetActive(NextWaypointSector.gameObject, Time.frameCount - LastRequestWaypointSectorUIFrame < 2);
			NextWaypointSector.transform.localScale = Vector3.one * (1f + Mathf.Sin(Time.time) * 0.1f);
		}
	}

	/// <summary>
	/// Call every frame while a turret HUD is up. Update shows lead markers only while this was
	/// called on this frame or the previous one.
	/// </summary>
	public void ActivateTurretHUD(PLTurret turret)
	{
		TurretHUDActiveFrame = Time.frameCount;
		LastTurretHUDActive = turret;
	}

	/// <summary>
	/// Labels nearby mines, scrap, projectiles and probes when the pilot's talent entry at index 10
	/// is positive or the camera is in SensorDish mode, and the player ship is out of warp. The
	/// cleanup and placement after that condition run on every call.
	/// </summary>
	private void UpdateKeenUIElements()
	{
		if (PLServer.Instance != null && MyShipInfo != null)
		{
			PLPlayer pilot = PLServer.Instance.GetPlayerFromPlayerID(MyShipInfo.GetCurrentShipControllerPlayerID());
			bool sensorDishMode = PLCameraSystem.Instance.GetModeString() == "SensorDish";
			if ((pilot != null && pilot.Talents[10] > 0) || sensorDishMode)
			{
				if (PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp)
				{
					if (Time.time - LastSpaceScrapListTime > 5f)
					{
						LastSpaceScrapListTime = Time.time;
						cachedSpaceScrapList.Clear();
						// The cache is filled only while GetCPEI returns something; otherwise it
						// stays empty until the next 5-second scan.
						if (PLEncounterManager.Instance.GetCPEI() != null)
						{
							int countOfSpecialNetObjects = PLSpecialEncounterNetObject.GetCountOfSpecialNetObjects();
							// Walks every special net object ID and keeps only the objects that
							// are PLSpaceScrap.
							for (int i = 0; i < countOfSpecialNetObjects; i++)
							{
								PLSpecialEncounterNetObject netObject = PLSpecialEncounterNetObject.GetObjectAtID(i);
								if (!(netObject != null))
								{
									continue;
								}
								PLSpaceScrap spaceScrap = netObject as PLSpaceScrap;
								if (!(spaceScrap != null))
								{
									continue;
								}
								if (spaceScrap != null)
								{
									cachedSpaceScrapList.Add(spaceScrap);
								}
							}
						}
					}
					// Mines and scrap are labeled only while no target ship is set. Projectiles
					// and probes below are labeled regardless.
					if (MyShipInfo.TargetShip == null)
					{
						foreach (PLProximityMine proximityMine in MyShipInfo.MyShipControl.ProximityMines)
						{
							if (proximityMine != null && !proximityMine.Exploded)
							{
								RequestKeenUIElement(proximityMine.transform, "Mine");
							}
						}
						foreach (PLSpaceScrap cachedSpaceScrap in cachedSpaceScrapList)
						{
							if (cachedSpaceScrap != null && !cachedSpaceScrap.Collected)
							{
								// Squared distances are compared: the default 400 radius checks
								// against 160000. In SensorDish mode the ship's scrap-collecting
								// range replaces it.
								float sqrDistance = Vector3.SqrMagnitude(cachedSpaceScrap.transform.position - MyShipInfo.Exterior.transform.position);
								float range = 400f;
								if (sensorDishMode)
								{
									range = MyShipInfo.SensorDishCollectingScrapRange;
								}
								if (sqrDistance < range * range)
								{
									// Component scrap is named after the component built from its
									// hash, falling back to plain "Scrap" when none is produced.
									if (cachedSpaceScrap.IsSpecificComponentScrap && cachedSpaceScrap.SpecificComponent_CompHash != -1)
									{
										PLShipComponent shipComponent = PLShipComponent.CreateShipComponentFromHash(cachedSpaceScrap.SpecificComponent_CompHash);
										if (shipComponent != null)
										{
											RequestKeenUIElement(cachedSpaceScrap.transform, "Scrap (" + shipComponent.Name + ")");
										}
										else
										{
											RequestKeenUIElement(cachedSpaceScrap.transform, "Scrap");
										}
									}
									else
									{
										RequestKeenUIElement(cachedSpaceScrap.transform, "Scrap");
									}
								}
							}
						}
					}
					foreach (PLProjectile activeProjectile in PLServer.Instance.m_ActiveProjectiles)
					{
						if (activeProjectile != null && activeProjectile.ProjID != -1 && !activeProjectile.IsExploded() && activeProjectile.gameObject != null)
						{
							RequestKeenUIElement(activeProjectile.transform, "!");
						}
					}
					foreach (PLProbeInstance launchedProbe in MyShipInfo.GetLaunchedProbes())
					{
						if (launchedProbe != null)
						{
							RequestKeenUIElement(launchedProbe.transform, "!");
						}
					}
				}
			}
		}
		foreach (KeenUIElement displayedKeenUIElement in DisplayedKeenUIElements)
		{
			// Two-frame grace: a label stamped on frame 100 survives through frame 102 and is
			// destroyed on 103. It goes at once if its tracked transform is gone. Root is nulled
			// so RemoveAll can drop the entry.
			if (Time.frameCount > displayedKeenUIElement.LastProcessedFrame + 2 || displayedKeenUIElement.Transform == null)
			{
				Object.Destroy(displayedKeenUIElement.Root);
				displayedKeenUIElement.Root = null;
			}
		}
		DisplayedKeenUIElements.RemoveAll((KeenUIElement item) => item.Root == null);
		// The remaining labels follow their target and face the camera. They scale with distance,
		// clamped to 0.01..1: 1000 units gives 0.3. The negative x mirrors the element, since
		// LookAt aims its forward axis at the camera.
		foreach (KeenUIElement displayedKeenUIElement2 in DisplayedKeenUIElements)
		{
			displayedKeenUIElement2.Root.transform.position = displayedKeenUIElement2.Transform.position;
			displayedKeenUIElement2.Root.transform.LookAt(PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform, PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform.up);
			float scale = Mathf.Clamp((displayedKeenUIElement2.Root.transform.position - PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform.position).magnitude * 0.0003f, 0.01f, 1f);
			displayedKeenUIElement2.Root.transform.localScale = new Vector3(-1f, 1f, 1f) * scale;
		}
	}

	/// <summary>
	/// Drives the sensor dish and tractor beam overlays, which show only in SensorDish camera mode
	/// with a local player in a TLI.
	/// </summary>
	private void UpdateSensorDishUI()
	{
		// The dish root shows when a dish target ship is set or no lock is in progress, so it
		// hides while a lock runs with no dish target set.
		PLGlobal.SafeGameObjectSetActive(SensorDishUIRoot, PLCameraSystem.Instance.GetModeString() == "SensorDish" && PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI != null && PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo != null && (PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.SensorDishTargetShipID != -1 || !PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.SensorLockInProgress));
		PLGlobal.SafeGameObjectSetActive(TractorBeamUIRoot, PLCameraSystem.Instance.GetModeString() == "SensorDish" && PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI != null);
		// A narrower field of view pushes the overlays further out. FOV 60 gives 300 and FOV 90
		// gives 0, with results clamped to -400..2000.
		float zoomOffset = Mathf.Clamp((90f - PLCameraSystem.GetACamera().fieldOfView) * 10f, -400f, 2000f);
		if (SensorDishUIRoot.activeSelf)
		{
			float idleAmount = 1f;
			if (PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo != null && PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.SensorDishTargetShipID != -1)
			{
				idleAmount = 0f;
				SensorDishCircles.transform.Rotate(0f, 0f, Time.deltaTime * 20f, Space.Self);
			}
			// Eases toward z = zoomOffset when idle, or zoomOffset + 500 with a target. Each frame
			// it covers a deltaTime*4 fraction of the gap, clamped to 1.
			SensorDishCircles.transform.localPosition = Vector3.Lerp(SensorDishCircles.transform.localPosition, Vector3.forward * ((1f - idleAmount) * 500f + zoomOffset), Mathf.Clamp01(Time.deltaTime * 4f));
		}
		if (TractorBeamUIRoot.activeSelf && PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo != null)
		{
			TractorBeamUIOffset.localPosition = new Vector3(0f, 0f, Mathf.Lerp(TractorBeamUIOffset.localPosition.z, zoomOffset, Mathf.Clamp01(Time.deltaTime * 4f)));
			// A capacitor charge of 0.5 shows as 50% and a 90-wide bar (180 times the charge)
			// below.
			SensorDish_CapacitorValue.text = Mathf.RoundToInt(PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.SensorDishCapacitorCharge * 100f) + "%";
			float lockRemaining = 1f - Mathf.Clamp01(PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.SensorLockProgress);
			if (PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.SensorLockInProgressTarget != null)
			{
				// The lock direction blends from the tractor beam's forward toward the target by
				// lock progress. The circle's distance grows from 600 to 1100 with progress, so
				// 0.5 puts it 850 out along the blend.
				Vector3 lockDirection = Vector3.Lerp((PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.TractorBeamRotation * Vector3.forward).normalized, (PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.SensorLockInProgressTarget.Exterior.transform.position - PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.Exterior.transform.position).normalized, PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.SensorLockProgress);
				LockOnCircle.transform.position = PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.Exterior.transform.position + lockDirection * (600f + (1f - lockRemaining) * 500f);
				LockOnCircle.transform.rotation = Quaternion.LookRotation(lockDirection);
			}
			LockOnCircleFill.fillAmount = PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.SensorLockProgress;
			PLGlobal.SafeGameObjectSetActive(LockOnCircle.gameObject, PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.SensorLockInProgress);
			SensorDish_CapacitorFill.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 180f * PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.SensorDishCapacitorCharge);
			// Scrap progress shows only while the timer runs and a scrap target exists. Timer
			// divided by TimerMax, clamped, fills a 180-wide bar.
			bool collectingScrap = PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.CollectingScrapTimer > 0f && PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.SensorDishCurrentSecondaryTarget_Scrap != null;
			PLGlobal.SafeGameObjectSetActive(CollectingScrapRoot, collectingScrap);
			if (collectingScrap)
			{
				float scrapProgress = Mathf.Clamp01(PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.CollectingScrapTimer / PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.CollectingScrapTimerMax);
				CollectingScrap_Fill.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 180f * scrapProgress);
			}
			// The targeting circle prefers the ship being locked over the scrap target. It bobs
			// between 1100 and 1300 units out along the direction to that target.
			bool hasTarget = false;
			Vector3 targetPosition = Vector3.zero;
			if (PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.SensorLockInProgressTarget != null)
			{
				targetPosition = PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.SensorLockInProgressTarget.Exterior.transform.position;
				hasTarget = true;
			}
			else if (collectingScrap)
			{
				targetPosition = PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.SensorDishCurrentSecondaryTarget_Scrap.transform.position;
				hasTarget = true;
			}
			PLGlobal.SafeGameObjectSetActive(TargetingCircle.gameObject, hasTarget);
			if (hasTarget)
			{
				Vector3 targetDirection = (targetPosition - PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.Exterior.transform.position).normalized;
				TargetingCircle.transform.position = PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo.Exterior.transform.position + targetDirection * (1200f + Mathf.Sin(Time.time * 2f) * 100f);
				TargetingCircle.transform.rotation = Quaternion.LookRotation(targetDirection);
			}
		}
	}

	/// <summary>
	/// Each frame this resolves the overlay flags, returns early while Visuals is hidden, and runs
	/// the three sub-passes. It then updates ship markers and destroys the unstamped ones.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		pilotingHUDActive = Time.frameCount - LastPilotingHUDActivateFrame <= 1;
		bool crosshairHUDActive = Time.frameCount - LastCrosshairHUDActivateFrame <= 1;
		Crosshair_Forward.enabled = pilotingHUDActive || crosshairHUDActive;
		Crosshair_Back.enabled = pilotingHUDActive || crosshairHUDActive;
		// Crosshair state is set before this return. All markers, including the ship cleanup at
		// the end, wait while Visuals is inactive.
		if (!Visuals.activeSelf)
		{
			return;
		}
		// Lead markers need a turret activated this frame or last that applies leading to auto-aim
		// shots, and whose ship reports aux system 4 active.
		bool showLeadingTarget = LastTurretHUDActive != null && Time.frameCount - TurretHUDActiveFrame <= 1 && LastTurretHUDActive.ApplyLeadingToAutoAimShot() && LastTurretHUDActive.ShipStats != null && LastTurretHUDActive.ShipStats.Ship != null && LastTurretHUDActive.ShipStats.Ship.IsAuxSystemActive(4);
		UpdateSectorUIs();
		UpdateKeenUIElements();
		UpdateSensorDishUI();
		if (PLNetworkManager.Instance.MyLocalPawn != null)
		{
			MyShipInfo = PLNetworkManager.Instance.MyLocalPawn.CurrentShip;
			if (MyShipInfo != null)
			{
				// The crosshairs sit 250 units ahead of and behind the ship, matching its
				// rotation.
				Crosshair_Forward.transform.position = MyShipInfo.ExteriorTransformCached.position + MyShipInfo.ExteriorTransformCached.forward * 250f;
				Crosshair_Forward.transform.rotation = MyShipInfo.ExteriorTransformCached.rotation;
				Crosshair_Back.transform.position = MyShipInfo.ExteriorTransformCached.position - MyShipInfo.ExteriorTransformCached.forward * 250f;
				Crosshair_Back.transform.rotation = MyShipInfo.ExteriorTransformCached.rotation;
				// One full sine cycle per second, used to pulse the attack corners.
				float pulse = Mathf.Sin(Time.time * Mathf.PI * 2f);
				foreach (PLShipInfoBase ship in PLEncounterManager.Instance.AllShips.Values)
				{
					// Skips empty entries, player ships and ships with TagID -1. Every other ship
					// also needs a cached sensor detection within the last 60 seconds.
					if (ship == null || ship.GetIsPlayerShip() || ship.TagID == -1)
					{
						continue;
					}
					PLSensorObjectCacheData sensorData = ship.MySensorObjectShip.IsDetectedBy_CachedInfo(MyShipInfo, false);
					if (sensorData == null || !(Time.time - sensorData.LastDetectedTime < 60f))
					{
						continue;
					}
					ShipUIElement shipUIElementForShip = GetShipUIElementForShip(ship, createIfDoesntExist: true);
					if (shipUIElementForShip == null)
					{
						continue;
					}
					shipUIElementForShip.LastProcessedFrame = Time.frameCount;
					// Markers sit at the last detected position, so a ship lost from sensors keeps
					// its marker where it was last seen for up to a minute.
					Vector3 lastDetectedPosition = sensorData.LastDetectedPosition;
					float distance = (lastDetectedPosition - MyShipInfo.Exterior.transform.position).magnitude;
					char tagChar = PLGlobal.getTagChar(ship.TagID);
					if (sensorData.IsDetected)
					{
						// Distance is shown as units times 0.005 km, so 2000 units reads "10.0
						// km". Undetected ships get the whole line greyed instead of just the
						// brackets.
						PLGlobal.SafeLabelSetText(shipUIElementForShip.ShipName, "<color=#333333>(</color> " + tagChar + " <color=#333333>)</color>  " + (distance * 0.001f * 5f).ToString("0.0") + " km");
					}
					else
					{
						PLGlobal.SafeLabelSetText(shipUIElementForShip.ShipName, "<color=#555555>( " + tagChar + " )  " + (distance * 0.001f * 5f).ToString("0.0") + " km</color>");
					}
					Vector3 viewDirection = (lastDetectedPosition - PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform.position).normalized;
					shipUIElementForShip.Root.transform.position = lastDetectedPosition;
					shipUIElementForShip.Root.transform.rotation = Quaternion.LookRotation(viewDirection, PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform.up);
					// Scale is distance over 1000, clamped to 0.08..1 and halved when undetected.
					// At 500 units it is 0.5, or 0.25 if not detected.
					float scale = Mathf.Clamp(distance * 0.001f, 0.08f, 1f);
					if (!sensorData.IsDetected)
					{
						scale *= 0.5f;
					}
					shipUIElementForShip.Root.transform.localScale = Vector3.one * scale;
					// Bars need a nonzero max and a current detection. Hull at 10% gives width 22
					// and alpha 0.7; anything above about 14% is fully opaque.
					if (ship.MyStats.HullMax != 0f && sensorData.IsDetected)
					{
						float hullFraction = Mathf.Clamp01(ship.MyStats.HullCurrent / ship.MyStats.HullMax);
						shipUIElementForShip.HullValue.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 220f * hullFraction);
						shipUIElementForShip.HullValue.color = PLInGameUI.FromAlpha(shipUIElementForShip.HullValue.color, Mathf.Clamp01(7f * hullFraction));
						shipUIElementForShip.Hull.enabled = true;
					}
					else
					{
						shipUIElementForShip.HullValue.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0f);
						shipUIElementForShip.HullValue.color = PLInGameUI.FromAlpha(shipUIElementForShip.HullValue.color, 0f);
						shipUIElementForShip.Hull.enabled = false;
					}
					if (ship.MyStats.ShieldsMax != 0f && sensorData.IsDetected)
					{
						float shieldFraction = Mathf.Clamp01(ship.MyStats.ShieldsCurrent / ship.MyStats.ShieldsMax);
						shipUIElementForShip.ShldValue.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 220f * shieldFraction);
						shipUIElementForShip.ShldValue.color = PLInGameUI.FromAlpha(shipUIElementForShip.ShldValue.color, Mathf.Clamp01(7f * shieldFraction));
						shipUIElementForShip.Shld.enabled = true;
					}
					else
					{
						shipUIElementForShip.ShldValue.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0f);
						shipUIElementForShip.ShldValue.color = PLInGameUI.FromAlpha(shipUIElementForShip.ShldValue.color, 0f);
						shipUIElementForShip.Shld.enabled = false;
					}
					// Corners never shrink below half size, so a scale of 0.25 still draws 64-unit
					// corners.
					float cornerScale = Mathf.Clamp(scale, 0.5f, 1f);
					shipUIElementForShip.Corners.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 128f * cornerScale);
					shipUIElementForShip.Corners.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 128f * cornerScale);
					// Attack corners mark the captain's target. They spin 90 degrees per second
					// and pulse between 128 and 228 units, times cornerScale.
					shipUIElementForShip.AttackCorners.enabled = (sensorData.IsDetected && ship.ShipID == MyShipInfo.CaptainTargetedShipID);
					shipUIElementForShip.AttackCorners.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Time.time * 90f));
					shipUIElementForShip.AttackCorners.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (178f + pulse * 50f) * cornerScale);
					shipUIElementForShip.AttackCorners.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (178f + pulse * 50f) * cornerScale);
					// Color priority is undetected grey, then the captain's target flashing red to
					// white each second, then dark red if the player ship should be hostile to it,
					// else white.
					if (!sensorData.IsDetected)
					{
						shipUIElementForShip.Corners.color = Color.white * 0.5f;
					}
					else if (ship.ShipID == MyShipInfo.CaptainTargetedShipID)
					{
						shipUIElementForShip.Corners.color = Color.Lerp(Color.red, Color.white, Time.time % 1f);
					}
					else if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.ShouldBeHostileToShip(ship, true, true, true))
					{
						shipUIElementForShip.Corners.color = Color.red * 0.7f;
					}
					else
					{
						shipUIElementForShip.Corners.color = Color.white;
					}
					shipUIElementForShip.LockIcon.enabled = (sensorData.IsDetected && MyShipInfo.SensorDishTargetShipID == ship.ShipID);
					bool showSignal = sensorData.IsDetected && PLCameraSystem.Instance.GetModeString() == "SensorDish";
					if (showSignal)
					{
						// The readout is built lazily and destroyed when not needed. Once
						// destroyed, Unity's equality reports it as null, so it is rebuilt the
						// next time it is needed.
						if (shipUIElementForShip.SignalReadout == null)
						{
							GameObject readoutObject = new GameObject("SignalReadout", typeof(Text));
							Text readoutText = readoutObject.GetComponent<Text>();
							readoutText.font = PLGlobal.Instance.MainFontBold;
							readoutText.fontSize = 35;
							readoutText.alignment = TextAnchor.MiddleCenter;
							readoutText.verticalOverflow = VerticalWrapMode.Overflow;
							readoutText.horizontalOverflow = HorizontalWrapMode.Overflow;
							readoutText.color = PLGlobal.Instance.ClassColors[0];
							readoutText.material = PLGlobal.Instance.TextZTestOffMaterial;
							readoutObject.transform.SetParent(shipUIElementForShip.Root.transform);
							readoutObject.transform.localScale = Vector3.one;
							readoutObject.transform.localRotation = Quaternion.identity;
							readoutObject.transform.localPosition = new Vector3(-100f, 0f);
							shipUIElementForShip.SignalReadout = readoutText;
						}
						float signal = 0f;
						// The signal stays 0 when there is no player ship.
						if (PLEncounterManager.Instance.PlayerShip != null)
						{
							signal = ship.MySensorObjectShip.GetDetectionSignal(Vector3.SqrMagnitude(ship.Exterior.transform.position - PLEncounterManager.Instance.PlayerShip.Exterior.transform.position), ship.MyStats.EMSignature, PLEncounterManager.Instance.PlayerShip.MyStats.EMDetection, PLEncounterManager.Instance.PlayerShip, ship.MySensorObjectShip);
						}
						string signalString = signal.ToString("0.0");
						shipUIElementForShip.SignalReadout.text = signalString;
					}
					else if (shipUIElementForShip.SignalReadout != null)
					{
						Object.Destroy(shipUIElementForShip.SignalReadout.gameObject);
					}
					// Damage numbers also need the "ShowDamageNumbers" option set to 1 and visible
					// damage above 0.1.
					bool showDamage = sensorData.IsDetected && ship.VisibleDamage > 0.1f && PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ShowDamageNumbers") == 1;
					if (showDamage)
					{
						if (shipUIElementForShip.DamageText == null)
						{
							GameObject damageObject = new GameObject("Damage", typeof(Text));
							Text damageText = damageObject.GetComponent<Text>();
							damageText.font = PLGlobal.Instance.MainFontBold;
							damageText.fontSize = 35;
							damageText.alignment = TextAnchor.MiddleLeft;
							damageText.verticalOverflow = VerticalWrapMode.Overflow;
							damageText.horizontalOverflow = HorizontalWrapMode.Overflow;
							damageText.material = PLGlobal.Instance.TextZTestOffMaterial;
							damageObject.transform.SetParent(shipUIElementForShip.Root.transform);
							damageObject.transform.localScale = Vector3.one;
							damageObject.transform.localRotation = Quaternion.identity;
							damageObject.transform.localPosition = new Vector3(100f, 0f);
							shipUIElementForShip.DamageText = damageText;
						}
						string damageString = ship.VisibleDamage.ToString("0");
						shipUIElementForShip.DamageText.text = damageString;
						// Multiplying Color.red also scales alpha: 1 s after the last hit the
						// factor is 0.8, bottoming out at 0.5 from 2.5 s on. Size is 0.4 plus
						// damage*0.002, capped at 1.5 extra, so 250 damage gives 0.9.
						shipUIElementForShip.DamageText.color = Color.red * (1f - Mathf.Clamp((Time.time - ship.LastDamageRecievedTime) * 0.2f, 0f, 0.5f));
						shipUIElementForShip.DamageText.transform.localScale = Vector3.one * (0.4f + Mathf.Clamp(ship.VisibleDamage * 0.002f, 0f, 1.5f));
					}
					else if (shipUIElementForShip.DamageText != null)
					{
						// With no damage to show, the text loses 2 alpha per second, fading from
						// opaque in about half a second, and is destroyed below 0.002.
						shipUIElementForShip.DamageText.color = PLInGameUI.FromAlpha(shipUIElementForShip.DamageText.color, Mathf.Clamp01(shipUIElementForShip.DamageText.color.a - 2f * Time.deltaTime));
						if (shipUIElementForShip.DamageText.color.a < 0.002f)
						{
							Object.Destroy(shipUIElementForShip.DamageText.gameObject);
						}
					}
					if (sensorData.IsDetected && showLeadingTarget)
					{
						if (shipUIElementForShip.LeadingTarget == null)
						{
							GameObject leadingObject = new GameObject("LeadingTarget", typeof(Image));
							Image leadingImage = leadingObject.GetComponent<Image>();
							leadingImage.sprite = TurretHUD_LeadingTargetImage;
							leadingImage.color = Color.white * 0.7f;
							leadingImage.material = PLGlobal.Instance.SpriteZTestOffMaterial;
							leadingObject.transform.SetParent(shipUIElementForShip.Root.transform);
							leadingObject.transform.localScale = Vector3.one * 0.7f;
							leadingObject.transform.localRotation = Quaternion.identity;
							leadingImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 32f);
							leadingImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 32f);
							shipUIElementForShip.LeadingTarget = leadingImage;
						}
						// Places the marker where the active turret predicts the ship will be,
						// using relative velocity.
						Vector3 predictedPosition = LastTurretHUDActive.CalculateTargetPredictionPosition(ship, out var _, out var _, useRelativeVel: true);
						shipUIElementForShip.LeadingTarget.transform.position = predictedPosition;
					}
					else if (shipUIElementForShip.LeadingTarget != null)
					{
						Object.Destroy(shipUIElementForShip.LeadingTarget.gameObject);
					}
					// The name takes the final corner color, so it follows the same target and
					// hostility coloring.
					shipUIElementForShip.ShipName.color = shipUIElementForShip.Corners.color;
				}
			}
		}
		// Destroys and removes ship markers not stamped this frame, including all of them when
		// there is no local pawn or ship.
		foreach (ShipUIElement displayedShipUIElement in DisplayedShipUIElements)
		{
			if (Time.frameCount - displayedShipUIElement.LastProcessedFrame > 0)
			{
				Object.Destroy(displayedShipUIElement.Root);
			}
		}
		DisplayedShipUIElements.RemoveAll((ShipUIElement item) => Time.frameCount - item.LastProcessedFrame > 0);
	}
}
