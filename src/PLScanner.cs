/*
 * Drives a handheld scanner's radar display. Each frame it checks whether the viewed pawn's active
 * item is a scanner, refreshes the zoom label and the color legend, and, while a scanner is held,
 * places a marker for each tracked target on the radar. About once a second it walks several world
 * registries (teleporter screens, pawns, pickups, doors, planet mines, dialogue actors), makes a
 * marker from the prefab for each object that passes its type's CheckIfValid and is not already
 * shown, then destroys markers whose IsStillValid now fails. m_AllTargetScannerInfos is the state
 * shared by the search pass and the render pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLScanner : MonoBehaviour
{
	/// <summary>
	/// Linear scan of the tracked list, used as a duplicate guard so one world object never gets
	/// two markers; the cost grows with the list for every candidate checked.
	/// </summary>
	private bool IsDisplayingTransform(Transform inTransform)
	{
		foreach (PLScanner.TargetScannerInfo targetScannerInfo in this.m_AllTargetScannerInfos)
		{
			if (targetScannerInfo.Transform == inTransform)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first entry tracking this Transform, or null when none does; the dialogue-actor
	/// pass calls it right after it may have added the entry.
	/// </summary>
	private PLScanner.TargetScannerInfo GetTSIForTransform(Transform inTransform)
	{
		foreach (PLScanner.TargetScannerInfo targetScannerInfo in this.m_AllTargetScannerInfos)
		{
			if (targetScannerInfo.Transform == inTransform)
			{
				return targetScannerInfo;
			}
		}
		return null;
	}

	private void Update()
	{
		if (PLNetworkManager.Instance.ViewedPawn && PLNetworkManager.Instance.ViewedPawn.GetPlayer() && PLNetworkManager.Instance.ViewedPawn.GetPlayer().MyInventory && PLNetworkManager.Instance.ViewedPawn.GetPlayer().MyInventory.ActiveItem != null)
		{
			// The `as` cast leaves ActiveScanner null when the active item is not a scanner, which
			// hides the zoom text and skips the whole render pass below.
			this.ActiveScanner = (PLNetworkManager.Instance.ViewedPawn.GetPlayer().MyInventory.ActiveItem as PLPawnItem_Scanner);
		}
		else
		{
			this.ActiveScanner = null;
		}
		if (this.ActiveScanner != null)
		{
			// ZoomLevel is shown one-based, so a ZoomLevel of 0 reads "ZOOM LEVEL: 1 / Max".
			this.ZoomText.text = "ZOOM LEVEL: " + (this.ActiveScanner.ZoomLevel + 1) + " / " + this.ActiveScanner.MaxZoomLevel;
		}
		else
		{
			this.ZoomText.text = string.Empty;
		}
		// The legend is rebuilt every frame, and its markup colors match the colors given to
		// markers below; extra lines appear only for the viewer's talent entries.
		string legendText = "[ff0000](*) HOSTILE[-]\n[00ff00](*) CREW[-]\n[ffffff](*) NPC[-]\n[6666ff](*) DOOR[-]\n[ff00ff](*) TELEPORTER[-]";
		if (PLNetworkManager.Instance.ViewedPawn && PLNetworkManager.Instance.ViewedPawn.GetPlayer())
		{
			// Talents index 34 above zero is the same test the pickup and component validators
			// use, so this legend line appears exactly when those markers can exist.
			if (PLNetworkManager.Instance.ViewedPawn.GetPlayer().Talents[34] > 0)
			{
				legendText += "\n[FFFF00](*) PICKUPS[-]";
			}
			// Index 33 matches the research-material validator.
			if (PLNetworkManager.Instance.ViewedPawn.GetPlayer().Talents[33] > 0)
			{
				legendText += "\n[44FFFF](*) RESEARCH MATS[-]";
			}
		}
		PLGlobal.SafeLabelSetText(this.TargetInfoLabel, legendText);
		// LastTrySearchTime starts at the lowest float, so the first Update always searches; after
		// that the add and prune pass runs at most once per second.
		if (Time.time - this.LastTrySearchTime > 1f)
		{
			this.LastTrySearchTime = Time.time;
			if (PLNetworkManager.Instance.CurrentGame)
			{
				foreach (PLScreenHubBase screenHub in PLScreenHubBase.GetAllScreenHubs())
				{
					foreach (PLUIScreen screenBase in screenHub.AllScreens)
					{
						if (screenBase)
						{
							PLTeleportationScreen teleportationScreen = screenBase as PLTeleportationScreen;
							if (teleportationScreen && PLScanner.TargetScannerInfo_Teleporter.CheckIfValid(teleportationScreen) && !this.IsDisplayingTransform(teleportationScreen.transform))
							{
								PLScanner.TargetScannerInfo_Teleporter info = new PLScanner.TargetScannerInfo_Teleporter();
								// Every marker is built the same way: the prefab is parented under
								// RadarBG with identity local position, rotation and scale, so
								// later localPosition writes are radar-space offsets.
								GameObject targetObject = UnityEngine.Object.Instantiate<GameObject>(this.Target_Scanner_Prefab);
								targetObject.transform.parent = this.RadarBG.transform;
								targetObject.transform.localPosition = Vector3.zero;
								targetObject.transform.localRotation = Quaternion.identity;
								targetObject.transform.localScale = Vector3.one;
								info.MyTeleporter = teleportationScreen;
								info.Texture = targetObject.GetComponent<UITexture>();
								// TextureBG is the first child carrying a UITexture; the render
								// pass writes its color without a null check, so the prefab needs
								// such a child.
								foreach (Transform child in info.Texture.transform)
								{
									UITexture bgTexture = child.GetComponent<UITexture>();
									if (bgTexture)
									{
										info.TextureBG = bgTexture;
										break;
									}
								}
								info.Transform = teleportationScreen.transform;
								// Magenta, matching the TELEPORTER legend entry.
								info.Color = new Color(1f, 0f, 1f);
								this.m_AllTargetScannerInfos.Add(info);
							}
						}
					}
				}
			}
			if (PLNetworkManager.Instance.CurrentGame)
			{
				foreach (PLPawnBase pawn in PLGameStatic.Instance.AllPawnBases)
				{
					if (PLScanner.TargetScannerInfo_PawnBase.CheckIfValid(pawn) && !this.IsDisplayingTransform(pawn.transform))
					{
						PLScanner.TargetScannerInfo_PawnBase info = new PLScanner.TargetScannerInfo_PawnBase();
						GameObject targetObject = UnityEngine.Object.Instantiate<GameObject>(this.Target_Scanner_Prefab);
						targetObject.transform.parent = this.RadarBG.transform;
						targetObject.transform.localPosition = Vector3.zero;
						targetObject.transform.localRotation = Quaternion.identity;
						targetObject.transform.localScale = Vector3.one;
						info.MyPawn = pawn;
						info.Texture = targetObject.GetComponent<UITexture>();
						foreach (Transform child in info.Texture.transform)
						{
							UITexture bgTexture = child.GetComponent<UITexture>();
							if (bgTexture)
							{
								info.TextureBG = bgTexture;
								break;
							}
						}
						info.Transform = pawn.transform;
						// Friendly pawns are green and all others red, matching the CREW and
						// HOSTILE legend lines.
						if (pawn.GetIsFriendly())
						{
							info.Color = Color.green;
						}
						else
						{
							info.Color = Color.red;
						}
						this.m_AllTargetScannerInfos.Add(info);
					}
				}
			}
			if (PLGameStatic.Instance)
			{
				foreach (PLPickupObject pickupObject in PLGameStatic.Instance.m_AllPickupObjects)
				{
					if (PLScanner.TargetScannerInfo_PickupObject.CheckIfValid(pickupObject) && !this.IsDisplayingTransform(pickupObject.transform))
					{
						PLScanner.TargetScannerInfo_PickupObject info = new PLScanner.TargetScannerInfo_PickupObject();
						GameObject targetObject = UnityEngine.Object.Instantiate<GameObject>(this.Target_Scanner_Prefab);
						targetObject.transform.parent = this.RadarBG.transform;
						targetObject.transform.localPosition = Vector3.zero;
						targetObject.transform.localRotation = Quaternion.identity;
						targetObject.transform.localScale = Vector3.one;
						info.MyObj = pickupObject;
						info.Color = Color.yellow;
						info.Transform = pickupObject.transform;
						info.Texture = targetObject.GetComponent<UITexture>();
						foreach (Transform child in info.Texture.transform)
						{
							UITexture bgTexture = child.GetComponent<UITexture>();
							if (bgTexture)
							{
								info.TextureBG = bgTexture;
								break;
							}
						}
						this.m_AllTargetScannerInfos.Add(info);
					}
				}
				// The same pickup list is walked a second time; the two validators split on
				// ItemType being E_RESEARCH_MAT, so one pickup can match only one of the two
				// passes.
				foreach (PLPickupObject researchMat in PLGameStatic.Instance.m_AllPickupObjects)
				{
					if (PLScanner.TargetScannerInfo_PickupResearchMat.CheckIfValid(researchMat) && !this.IsDisplayingTransform(researchMat.transform))
					{
						PLScanner.TargetScannerInfo_PickupResearchMat info = new PLScanner.TargetScannerInfo_PickupResearchMat();
						GameObject targetObject = UnityEngine.Object.Instantiate<GameObject>(this.Target_Scanner_Prefab);
						targetObject.transform.parent = this.RadarBG.transform;
						targetObject.transform.localPosition = Vector3.zero;
						targetObject.transform.localRotation = Quaternion.identity;
						targetObject.transform.localScale = Vector3.one;
						info.MyObj = researchMat;
						// Light cyan, matching the RESEARCH MATS legend entry.
						info.Color = new Color(0.2f, 1f, 1f);
						info.Transform = researchMat.transform;
						info.Texture = targetObject.GetComponent<UITexture>();
						foreach (Transform child in info.Texture.transform)
						{
							UITexture bgTexture = child.GetComponent<UITexture>();
							if (bgTexture)
							{
								info.TextureBG = bgTexture;
								break;
							}
						}
						this.m_AllTargetScannerInfos.Add(info);
					}
				}
				foreach (PLPickupComponent pickupComponent in PLGameStatic.Instance.m_AllPickupComponents)
				{
					if (PLScanner.TargetScannerInfo_PickupComp.CheckIfValid(pickupComponent) && !this.IsDisplayingTransform(pickupComponent.transform))
					{
						PLScanner.TargetScannerInfo_PickupComp info = new PLScanner.TargetScannerInfo_PickupComp();
						GameObject targetObject = UnityEngine.Object.Instantiate<GameObject>(this.Target_Scanner_Prefab);
						targetObject.transform.parent = this.RadarBG.transform;
						targetObject.transform.localPosition = Vector3.zero;
						targetObject.transform.localRotation = Quaternion.identity;
						targetObject.transform.localScale = Vector3.one;
						info.MyComp = pickupComponent;
						info.Color = Color.yellow;
						info.Transform = pickupComponent.transform;
						info.Texture = targetObject.GetComponent<UITexture>();
						foreach (Transform child in info.Texture.transform)
						{
							UITexture bgTexture = child.GetComponent<UITexture>();
							if (bgTexture)
							{
								info.TextureBG = bgTexture;
								break;
							}
						}
						this.m_AllTargetScannerInfos.Add(info);
					}
				}
				foreach (PLPickupRandomComponent randomComponent in PLGameStatic.Instance.m_AllPickupRandomComponents)
				{
					if (PLScanner.TargetScannerInfo_PickupRandComp.CheckIfValid(randomComponent) && !this.IsDisplayingTransform(randomComponent.transform))
					{
						PLScanner.TargetScannerInfo_PickupRandComp info = new PLScanner.TargetScannerInfo_PickupRandComp();
						GameObject targetObject = UnityEngine.Object.Instantiate<GameObject>(this.Target_Scanner_Prefab);
						targetObject.transform.parent = this.RadarBG.transform;
						targetObject.transform.localPosition = Vector3.zero;
						targetObject.transform.localRotation = Quaternion.identity;
						targetObject.transform.localScale = Vector3.one;
						info.MyComp = randomComponent;
						info.Color = Color.yellow;
						info.Transform = randomComponent.transform;
						info.Texture = targetObject.GetComponent<UITexture>();
						foreach (Transform child in info.Texture.transform)
						{
							UITexture bgTexture = child.GetComponent<UITexture>();
							if (bgTexture)
							{
								info.TextureBG = bgTexture;
								break;
							}
						}
						this.m_AllTargetScannerInfos.Add(info);
					}
				}
			}
			foreach (PLInteriorDoor door in PLInteriorDoor.AllInteriorDoors)
			{
				if (PLScanner.TargetScannerInfo_Door.CheckIfValid(door) && !this.IsDisplayingTransform(door.transform))
				{
					PLScanner.TargetScannerInfo_Door info = new PLScanner.TargetScannerInfo_Door();
					GameObject targetObject = UnityEngine.Object.Instantiate<GameObject>(this.Target_Scanner_Prefab);
					targetObject.transform.parent = this.RadarBG.transform;
					targetObject.transform.localPosition = Vector3.zero;
					targetObject.transform.localRotation = Quaternion.identity;
					targetObject.transform.localScale = Vector3.one;
					info.MyDoor = door;
					info.Color = Color.blue;
					info.Transform = door.transform;
					info.Texture = targetObject.GetComponent<UITexture>();
					foreach (Transform child in info.Texture.transform)
					{
						UITexture bgTexture = child.GetComponent<UITexture>();
						if (bgTexture)
						{
							info.TextureBG = bgTexture;
							break;
						}
					}
					this.m_AllTargetScannerInfos.Add(info);
				}
			}
			foreach (PLPlanetMine mine in PLPlanetMine.AllPlanetMines)
			{
				if (PLScanner.TargetScannerInfo_PlanetMine.CheckIfValid(mine) && !this.IsDisplayingTransform(mine.transform))
				{
					PLScanner.TargetScannerInfo_PlanetMine info = new PLScanner.TargetScannerInfo_PlanetMine();
					GameObject targetObject = UnityEngine.Object.Instantiate<GameObject>(this.Target_Scanner_Prefab);
					targetObject.transform.parent = this.RadarBG.transform;
					targetObject.transform.localPosition = Vector3.zero;
					targetObject.transform.localRotation = Quaternion.identity;
					targetObject.transform.localScale = Vector3.one;
					info.MyMine = mine;
					// Mines share the hostile red.
					info.Color = Color.red;
					info.Transform = mine.transform;
					info.Texture = targetObject.GetComponent<UITexture>();
					foreach (Transform child in info.Texture.transform)
					{
						UITexture bgTexture = child.GetComponent<UITexture>();
						if (bgTexture)
						{
							info.TextureBG = bgTexture;
							break;
						}
					}
					this.m_AllTargetScannerInfos.Add(info);
				}
			}
			foreach (PLDialogueActorInstance dialogueActor in PLDialogueActorInstance.AllDialogueActorInstances)
			{
				// Unlike the other sources, a valid actor is handled even when already shown,
				// because its icon can change with mission state on any pass.
				if (PLScanner.TargetScannerInfo_DialogueActor.CheckIfValid(dialogueActor))
				{
					if (!this.IsDisplayingTransform(dialogueActor.transform))
					{
						PLScanner.TargetScannerInfo_DialogueActor info = new PLScanner.TargetScannerInfo_DialogueActor();
						GameObject targetObject = UnityEngine.Object.Instantiate<GameObject>(this.Target_Scanner_Prefab);
						targetObject.transform.parent = this.RadarBG.transform;
						targetObject.transform.localPosition = Vector3.zero;
						targetObject.transform.localRotation = Quaternion.identity;
						targetObject.transform.localScale = Vector3.one;
						info.MyDIA = dialogueActor;
						info.Color = Color.white;
						info.Transform = dialogueActor.transform;
						info.Texture = targetObject.GetComponent<UITexture>();
						// The default icon is captured once from the first marker made, so the
						// prefab's own texture becomes the fallback that later swaps restore.
						if (this.DAI_DefaultTexture == null)
						{
							this.DAI_DefaultTexture = info.Texture.mainTexture;
						}
						foreach (Transform child in info.Texture.transform)
						{
							UITexture bgTexture = child.GetComponent<UITexture>();
							if (bgTexture)
							{
								info.TextureBG = bgTexture;
								break;
							}
						}
						this.m_AllTargetScannerInfos.Add(info);
					}
					PLScanner.TargetScannerInfo dialogueInfo = this.GetTSIForTransform(dialogueActor.transform);
					// A mission start takes priority over a mission end. Each branch compares
					// textures first so the icon and its size (32x32 for mission icons, 8x8 for
					// the default) are written only on a change.
					if (dialogueActor.HasMissionStartAvailable)
					{
						if (dialogueInfo.Texture.mainTexture != this.DAI_MissionStartTexture)
						{
							dialogueInfo.Texture.mainTexture = this.DAI_MissionStartTexture;
							dialogueInfo.Texture.width = 32;
							dialogueInfo.Texture.height = 32;
						}
					}
					else if (dialogueActor.HasMissionEndAvailable)
					{
						if (dialogueInfo.Texture.mainTexture != this.DAI_MissionEndTexture)
						{
							dialogueInfo.Texture.mainTexture = this.DAI_MissionEndTexture;
							dialogueInfo.Texture.width = 32;
							dialogueInfo.Texture.height = 32;
						}
					}
					else if (dialogueInfo.Texture.mainTexture != this.DAI_DefaultTexture)
					{
						dialogueInfo.Texture.mainTexture = this.DAI_DefaultTexture;
						dialogueInfo.Texture.width = 8;
						dialogueInfo.Texture.height = 8;
					}
				}
			}
			// Invalid entries go into a separate list first, because removing from
			// m_AllTargetScannerInfos while enumerating it would throw InvalidOperationException.
			List<PLScanner.TargetScannerInfo> invalidInfos = new List<PLScanner.TargetScannerInfo>();
			foreach (PLScanner.TargetScannerInfo targetScannerInfo in this.m_AllTargetScannerInfos)
			{
				if (!targetScannerInfo.IsStillValid())
				{
					invalidInfos.Add(targetScannerInfo);
				}
			}
			foreach (PLScanner.TargetScannerInfo invalidInfo in invalidInfos)
			{
				// Texture sits on the instantiated prefab root, so destroying its GameObject also
				// removes the TextureBG child.
				UnityEngine.Object.Destroy(invalidInfo.Texture.gameObject);
				this.m_AllTargetScannerInfos.Remove(invalidInfo);
			}
		}
		if (PLNetworkManager.Instance.ViewedPawn && this.ActiveScanner != null)
		{
			// pingPhase climbs from 0 to 1 every two seconds and drives the blip sound, the ring
			// and marker brightness together.
			float pingPhase = Time.time * 0.5f % 1f;
			// The blip fires only in the first three frames' worth of each cycle; at 60 fps that
			// window is about 0.05 of phase, or 0.1 s. The one-second LastBlipTime guard keeps it
			// to one blip per cycle.
			if (Time.time - this.LastBlipTime > 1f && pingPhase < Time.deltaTime * 3f)
			{
				this.LastBlipTime = Time.time;
				PLMusic.PostEvent("play_sx_player_item_scanner_blip", PLNetworkManager.Instance.ViewedPawn.gameObject);
			}
			// The ring grows with the phase and the zoom factor, so at ZoomLevel 1 it reaches
			// twice the base scale at the end of a cycle.
			this.PingCircle.transform.localScale = Vector3.one * pingPhase * (this.ActiveScanner.ZoomLevel + 1);
			// Fades in and out as a triangle: 0 at phase 0 and 1, peak 0.25 at phase 0.5; phase
			// 0.25 gives 0.5 * 0.25 = 0.125.
			this.PingCircle.alpha = 0.5f * (0.5f - Mathf.Abs(0.5f - pingPhase));
			foreach (PLScanner.TargetScannerInfo targetScannerInfo in this.m_AllTargetScannerInfos)
			{
				// Skips entries whose target was destroyed; they keep their marker until the next
				// search pass prunes them.
				if (targetScannerInfo.Transform)
				{
					Vector3 radarPos;
					// In XR the held item's own transform is the reference frame; otherwise the
					// pawn's horizontal look transform is, so the radar turns with the view's yaw.
					if (UnityEngine.XR.XRSettings.enabled && this.ActiveScanner.MyItemInstance)
					{
						radarPos = this.ActiveScanner.MyItemInstance.transform.InverseTransformPoint(targetScannerInfo.Transform.position);
					}
					else
					{
						radarPos = PLNetworkManager.Instance.ViewedPawn.HorizontalMouseLook.transform.InverseTransformPoint(targetScannerInfo.Transform.position);
					}
					// Local X stays X and local Z (forward) becomes the radar's Y, dropping height
					// so the display is top-down.
					radarPos = new Vector3(radarPos.x, radarPos.z, 0f);
					// 40000 is 200 squared, so only targets within 200 units of local horizontal
					// distance are drawn; others are made fully transparent instead of destroyed.
					if (radarPos.sqrMagnitude < 40000f)
					{
						targetScannerInfo.Texture.color = targetScannerInfo.Color;
						targetScannerInfo.TextureBG.color = targetScannerInfo.Color;
						// Vertical separation dims markers in steps: over 6 units to a third, over
						// 3 units to two thirds, else full.
						float heightDiff = Mathf.Abs(PLNetworkManager.Instance.ViewedPawn.transform.position.y - targetScannerInfo.Transform.position.y);
						if (heightDiff > 6f)
						{
							targetScannerInfo.Texture.alpha = 0.33f;
						}
						else if (heightDiff > 3f)
						{
							targetScannerInfo.Texture.alpha = 0.66f;
						}
						else
						{
							targetScannerInfo.Texture.alpha = 1f;
						}
						// The ring's radius in world units is pingPhase * 300, and brightness
						// falls 0.005 per unit of distance from it. A target 100 units away at
						// phase 0.5 is 50 units off the ring, giving 1 - 0.25 = 0.75.
						float pingFalloff = 1f - Mathf.Clamp01(Mathf.Abs(pingPhase * 300f - radarPos.magnitude) * 0.005f);
						// The clamp keeps a marker from dropping below 75% of its height-based
						// alpha, so the ring only brightens nearby markers.
						targetScannerInfo.Texture.alpha *= Mathf.Clamp(pingFalloff, 0.75f, 1f);
						targetScannerInfo.TextureBG.alpha = 0.1f * targetScannerInfo.Texture.alpha;
						// Offsets are multiplied by ZoomLevel + 1; at ZoomLevel 2 a target 10
						// units ahead sits 30 radar units up, which also pushes far targets past
						// the background.
						targetScannerInfo.Texture.transform.localPosition = radarPos * (this.ActiveScanner.ZoomLevel + 1);
						// Markers swell slightly, up to 1.2 times, as the ring passes over them.
						targetScannerInfo.Texture.transform.localScale = Vector3.one * 1.2f * Mathf.Clamp(pingFalloff, 0.75f, 1f);
					}
					else
					{
						targetScannerInfo.Texture.alpha = 0f;
					}
				}
			}
		}
	}

	/// <summary>
	/// Needs a UITexture on its root, since that component is used as the marker's main Texture.
	/// </summary>
	public GameObject Target_Scanner_Prefab;

	public UITexture RadarBG;

	public UITexture PingCircle;

	public UILabel ZoomText;

	public UILabel TargetInfoLabel;

	public Texture DAI_MissionStartTexture;

	public Texture DAI_MissionEndTexture;

	private PLPawnItem_Scanner ActiveScanner;

	private Texture DAI_DefaultTexture;

	/// <summary>
	/// Starts at the lowest float so the first eligible cycle can blip at once.
	/// </summary>
	public float LastBlipTime = -3.4028235E+38f;

	private float LastTrySearchTime = -3.4028235E+38f;

	/// <summary>
	/// Each entry owns the marker GameObject it created; removal from this list must destroy that
	/// object, as the prune step does.
	/// </summary>
	private List<PLScanner.TargetScannerInfo> m_AllTargetScannerInfos = new List<PLScanner.TargetScannerInfo>();

	/// <summary>
	/// Base record linking a world Transform to its marker textures and color. The base
	/// IsStillValid returns false, so a plain base entry would be pruned on the first pass.
	/// </summary>
	private class TargetScannerInfo
	{
		public virtual bool IsStillValid()
		{
			return false;
		}

		public UITexture Texture;

		public UITexture TextureBG;

		public Transform Transform;

		public Color Color;
	}

	/// <summary>
	/// Each subclass pairs a static CheckIfValid, used before a marker is created, with
	/// IsStillValid, which reruns the same test on the stored reference, so one predicate decides
	/// both adding and keeping.
	/// </summary>
	private class TargetScannerInfo_PlanetMine : PLScanner.TargetScannerInfo
	{
		public static bool CheckIfValid(PLPlanetMine inMine)
		{
			// A mine is shown only while not exploded, the viewer's current TLI has SubHubID 9001,
			// and the player is not inside any interior.
			return inMine && !inMine.Exploded && PLNetworkManager.Instance.ViewedPawn && PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI && PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.SubHubID == 9001 && PLNetworkManager.Instance.ViewedPawn.GetPlayer() && PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior == null;
		}

		public override bool IsStillValid()
		{
			return PLScanner.TargetScannerInfo_PlanetMine.CheckIfValid(this.MyMine);
		}

		public PLPlanetMine MyMine;
	}

	private class TargetScannerInfo_DialogueActor : PLScanner.TargetScannerInfo
	{
		public static bool CheckIfValid(PLDialogueActorInstance inDIA)
		{
			// The player's current interior must equal the actor's, so two null interiors count as
			// the same space.
			return inDIA && PLNetworkManager.Instance.ViewedPawn && PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI && PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.SubHubID == 9001 && PLNetworkManager.Instance.ViewedPawn.GetPlayer() && PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior == inDIA.MyInterior;
		}

		public override bool IsStillValid()
		{
			return PLScanner.TargetScannerInfo_DialogueActor.CheckIfValid(this.MyDIA);
		}

		public PLDialogueActorInstance MyDIA;
	}

	private class TargetScannerInfo_Teleporter : PLScanner.TargetScannerInfo
	{
		public static bool CheckIfValid(PLTeleportationScreen inTeleporter)
		{
			// Only teleporter screens whose hub's OptionalTLI is the viewer's current TLI are
			// shown; a hub without an OptionalTLI is rejected.
			return inTeleporter && inTeleporter.MyScreenHubBase.OptionalTLI && PLNetworkManager.Instance.ViewedPawn && inTeleporter.MyScreenHubBase.OptionalTLI == PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI;
		}

		public override bool IsStillValid()
		{
			return PLScanner.TargetScannerInfo_Teleporter.CheckIfValid(this.MyTeleporter);
		}

		public PLTeleportationScreen MyTeleporter;
	}

	private class TargetScannerInfo_PawnBase : PLScanner.TargetScannerInfo
	{
		public static bool CheckIfValid(PLPawnBase inPawn)
		{
			// A pawn must share both the viewer's TLI and interior, and preview pawns are
			// excluded; the viewer's own pawn is not filtered out here.
			return inPawn && inPawn.MyCurrentTLI && PLNetworkManager.Instance.ViewedPawn && inPawn.MyCurrentTLI == PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI && inPawn.MyInterior == PLNetworkManager.Instance.ViewedPawn.MyInterior && !inPawn.PreviewPawn;
		}

		public override bool IsStillValid()
		{
			return PLScanner.TargetScannerInfo_PawnBase.CheckIfValid(this.MyPawn);
		}

		public PLPawnBase MyPawn;
	}

	private class TargetScannerInfo_PickupObject : PLScanner.TargetScannerInfo
	{
		public static bool CheckIfValid(PLPickupObject inObj)
		{
			// Shows non-research pickups that are active, not picked up and have a PickupID other
			// than -1, in the player's current interior under SubHubID 9001, with talent index 34
			// above zero.
			return inObj && inObj.gameObject.activeInHierarchy && !inObj.PickedUp && inObj.PickupID != -1 && PLNetworkManager.Instance.ViewedPawn && PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.SubHubID == 9001 && PLNetworkManager.Instance.ViewedPawn.GetPlayer() && PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior == inObj.MyInterior && inObj.ItemType != EPawnItemType.E_RESEARCH_MAT && PLNetworkManager.Instance.ViewedPawn.GetPlayer().Talents[34] > 0;
		}

		public override bool IsStillValid()
		{
			return PLScanner.TargetScannerInfo_PickupObject.CheckIfValid(this.MyObj);
		}

		public PLPickupObject MyObj;
	}

	private class TargetScannerInfo_PickupResearchMat : PLScanner.TargetScannerInfo
	{
		public static bool CheckIfValid(PLPickupObject inObj)
		{
			// Same as the pickup test but inverted on ItemType and gated by talent index 33
			// instead.
			return inObj && inObj.gameObject.activeInHierarchy && !inObj.PickedUp && inObj.PickupID != -1 && PLNetworkManager.Instance.ViewedPawn && PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.SubHubID == 9001 && PLNetworkManager.Instance.ViewedPawn.GetPlayer() && PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior == inObj.MyInterior && inObj.ItemType == EPawnItemType.E_RESEARCH_MAT && PLNetworkManager.Instance.ViewedPawn.GetPlayer().Talents[33] > 0;
		}

		public override bool IsStillValid()
		{
			return PLScanner.TargetScannerInfo_PickupResearchMat.CheckIfValid(this.MyObj);
		}

		public PLPickupObject MyObj;
	}

	private class TargetScannerInfo_PickupRandComp : PLScanner.TargetScannerInfo
	{
		public static bool CheckIfValid(PLPickupRandomComponent inComp)
		{
			// Adds a test that GetInternalComp is not null on top of the usual pickup conditions.
			return inComp && inComp.gameObject.activeInHierarchy && !inComp.PickedUp && inComp.GetInternalComp() != null && inComp.PickupID != -1 && PLNetworkManager.Instance.ViewedPawn && PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.SubHubID == 9001 && PLNetworkManager.Instance.ViewedPawn.GetPlayer() && PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior == inComp.MyInterior && PLNetworkManager.Instance.ViewedPawn.GetPlayer().Talents[34] > 0;
		}

		public override bool IsStillValid()
		{
			return PLScanner.TargetScannerInfo_PickupRandComp.CheckIfValid(this.MyComp);
		}

		public PLPickupRandomComponent MyComp;
	}

	private class TargetScannerInfo_PickupComp : PLScanner.TargetScannerInfo
	{
		public static bool CheckIfValid(PLPickupComponent inComp)
		{
			// Same conditions as the random component test, applied to fixed pickup components.
			return inComp && inComp.gameObject.activeInHierarchy && !inComp.PickedUp && inComp.GetInternalComp() != null && inComp.PickupID != -1 && PLNetworkManager.Instance.ViewedPawn && PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.SubHubID == 9001 && PLNetworkManager.Instance.ViewedPawn.GetPlayer() && PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior == inComp.MyInterior && PLNetworkManager.Instance.ViewedPawn.GetPlayer().Talents[34] > 0;
		}

		public override bool IsStillValid()
		{
			return PLScanner.TargetScannerInfo_PickupComp.CheckIfValid(this.MyComp);
		}

		public PLPickupComponent MyComp;
	}

	private class TargetScannerInfo_Door : PLScanner.TargetScannerInfo
	{
		public static bool CheckIfValid(PLInteriorDoor inDoor)
		{
			// A door counts when its ParentInterior equals the player's current interior,
			// including both being null.
			return inDoor && PLNetworkManager.Instance.ViewedPawn && PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.SubHubID == 9001 && PLNetworkManager.Instance.ViewedPawn.GetPlayer() && inDoor.ParentInterior == PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior;
		}

		public override bool IsStillValid()
		{
			return PLScanner.TargetScannerInfo_Door.CheckIfValid(this.MyDoor);
		}

		public PLInteriorDoor MyDoor;
	}
}
