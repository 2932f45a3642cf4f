/*
 * Runs the game's camera rig as a persistent singleton. The current PLCameraMode updates the
 * target transforms and offsets, and UpdateCameraOrientation turns them into poses for the
 * sub-system's two rigs: LocalPawnCameraOffset follows the near target and MainCameraOffset
 * follows the far target. Update reads VR pointer input, sets camera scalers, shows controller
 * models and lasers, and eases a smoke factor from ship fires. LateUpdate runs
 * UpdateCameraOrientation first, so the audio listeners, flares, lights, fog and post effects it
 * then sets all use this frame's final camera poses. Mode changes go through ChangeCameraMode,
 * which ends the old mode before beginning the new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.XR;
using Valve.VR;

public class PLCameraSystem : MonoBehaviour
{
	/// <summary>
	/// Points both targets at one transform: LocalPawnCameraOffset follows CurrentTransformNear and
	/// MainCameraOffset follows CurrentTransformFar in UpdateCameraOrientation.
	/// </summary>
	public void SetCurrentTransformBoth(Transform inTransform)
	{
		this.CurrentTransformNear = inTransform;
		this.CurrentTransformFar = inTransform;
	}

	/// <summary>
	/// When a target transform is set, this offset is in that target's local space
	/// (TransformPoint). With no target it is used directly as a world position.
	/// </summary>
	public void SetCurrentTransformPositionOffsetBoth(Vector3 inCurrentTransformPositionOffset)
	{
		this.CurrentTransformPositionOffsetNear = inCurrentTransformPositionOffset;
		this.CurrentTransformPositionOffsetFar = inCurrentTransformPositionOffset;
	}

	/// <summary>
	/// Applied after the target's rotation when the mode's ShouldInheritRotation is true. Otherwise
	/// it is used alone as the world rotation.
	/// </summary>
	public void SetCurrentTransformRotationOffsetBoth(Quaternion inCurrentTransformRotationOffset)
	{
		this.CurrentTransformRotationOffsetNear = inCurrentTransformRotationOffset;
		this.CurrentTransformRotationOffsetFar = inCurrentTransformRotationOffset;
	}

	/// <summary>
	/// Set in Awake so other components can reach the static accessors, such as GetACamera, from
	/// their own Start.
	/// </summary>
	private void Awake()
	{
		PLCameraSystem.Instance = this;
	}

	private void Start()
	{
		// The whole rig persists across scene loads.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		PLCameraSystem.Instance = this;
		// The emission modules are cached once here; Update writes the laser emission rate through
		// these handles every frame.
		this.LeftHandLaserPS_emissionModule = this.LeftHandLaserPS.emission;
		this.RightHandLaserPS_emissionModule = this.RightHandLaserPS.emission;
		// With zero offsets and no target transforms, both rigs start at the world origin with
		// identity rotation.
		this.SetCurrentTransformPositionOffsetBoth(Vector3.zero);
		this.SetCurrentTransformRotationOffsetBoth(Quaternion.identity);
		// Installs a base mode before the first frame so Update and LateUpdate always have a mode
		// to tick. If a mode is already set, its EndMode runs first.
		this.ChangeCameraMode(new PLCameraMode());
		// Each launch argument is logged. "+ovr_on" hides the current sub-system's GameObject and
		// makes RiftSubSystem current. A repeated flag does nothing because of the inequality
		// check. CurrentSubSystem must already be assigned when this runs.
		string[] commandLineArgs = System.Environment.GetCommandLineArgs();
		for (int i = 0; i < commandLineArgs.Length; i++)
		{
			Debug.Log("CLA:" + commandLineArgs[i]);
			if (commandLineArgs[i] == "+ovr_on" && this.CurrentSubSystem != this.RiftSubSystem)
			{
				if (this.CurrentSubSystem.gameObject.activeSelf)
				{
					this.CurrentSubSystem.gameObject.SetActive(false);
				}
				this.RiftSubSystem.gameObject.SetActive(true);
				this.CurrentSubSystem = this.RiftSubSystem;
			}
		}
		// Collects the hand renderers once, so Update can move them all to a new layer when its
		// chosen layer changes. Renderers added under the hands after Start are not in this array.
		List<MeshRenderer> list = new List<MeshRenderer>();
		list.AddRange(this.LeftHandBaseTransform.GetComponentsInChildren<MeshRenderer>());
		list.AddRange(this.RightHandBaseTransform.GetComponentsInChildren<MeshRenderer>());
		this.vrControllerVisuals = list.ToArray();
	}

	/// <summary>
	/// ORs the layer's bit from the culling masks of the first main camera and the first local pawn
	/// camera. For example, layer 5 tests bit value 32. Both camera arrays must be non-empty.
	/// </summary>
	public bool LocalCamerasCanSeeLayer(int layer)
	{
		bool canSee = false;
		canSee |= ((this.CurrentSubSystem.MainCameras[0].cullingMask & 1 << layer) != 0);
		return canSee | ((this.CurrentSubSystem.LocalPawnCameras[0].cullingMask & 1 << layer) != 0);
	}

	/// <summary>
	/// EndMode on the old mode always runs before BeginMode on the new one. Passing null leaves no
	/// mode, so GetModeString returns empty and GetACamera returns null.
	/// </summary>
	public void ChangeCameraMode(PLCameraMode inMode)
	{
		if (this.CurrentCameraMode != null)
		{
			this.CurrentCameraMode.EndMode(this);
		}
		this.CurrentCameraMode = inMode;
		if (this.CurrentCameraMode != null)
		{
			this.CurrentCameraMode.BeginMode(this);
		}
	}

	/// <summary>
	/// The returned name is compared elsewhere in this class against "LocalPawn", "GameOver",
	/// "Turret" and "Pilot" to choose behaviour.
	/// </summary>
	public string GetModeString()
	{
		if (this.CurrentCameraMode != null)
		{
			return this.CurrentCameraMode.GetModeString();
		}
		return string.Empty;
	}

	/// <summary>
	/// Rift mode depends only on whether the current sub-system is RiftSubSystem; here that switch
	/// happens only from the launch argument in Start.
	/// </summary>
	public bool RiftModeIsEnabled()
	{
		return this.CurrentSubSystem == this.RiftSubSystem;
	}

	/// <summary>
	/// Returns null when there is no instance or no mode. Otherwise the current mode decides which
	/// camera to return.
	/// </summary>
	public static Camera GetACamera()
	{
		if (PLCameraSystem.Instance != null && PLCameraSystem.Instance.CurrentCameraMode != null)
		{
			return PLCameraSystem.Instance.CurrentCameraMode.GetACamera(PLCameraSystem.Instance);
		}
		return null;
	}

	/// <summary>
	/// Called from LateUpdate. The mode moves the targets first, then the near rig is posed, then
	/// the far rig (which the starmap can override), then the VR overrides apply, and finally the
	/// hands and VR UI are placed from the result.
	/// </summary>
	public void UpdateCameraOrientation()
	{
		if (this.CurrentCameraMode != null)
		{
			this.CurrentCameraMode.UpdateCameraSystem(this);
		}
		if (this.CurrentSubSystem == null)
		{
			return;
		}
		if (this.CurrentTransformNear != null)
		{
			// Example: offset (0,1.6,0) on an unrotated target at (10,0,0) gives a world position
			// of (10,1.6,0).
			this.CurrentSubSystem.LocalPawnCameraOffset.position = this.CurrentTransformNear.TransformPoint(this.CurrentTransformPositionOffsetNear);
			if (this.CurrentCameraMode.ShouldInheritRotation)
			{
				// The target's rotation is applied first, then the offset rotation in the target's
				// frame.
				this.CurrentSubSystem.LocalPawnCameraOffset.rotation = this.CurrentTransformNear.rotation * this.CurrentTransformRotationOffsetNear;
			}
			else
			{
				this.CurrentSubSystem.LocalPawnCameraOffset.rotation = this.CurrentTransformRotationOffsetNear;
			}
		}
		else
		{
			// With no near target, the offsets are taken as the world pose.
			this.CurrentSubSystem.LocalPawnCameraOffset.position = this.CurrentTransformPositionOffsetNear;
			this.CurrentSubSystem.LocalPawnCameraOffset.rotation = this.CurrentTransformRotationOffsetNear;
		}
		// While the starmap is open, both rigs are placed in front of the starmap. This replaces
		// the near pose just set, and the far target is ignored.
		if (PLTabMenu.Instance.Starmap.IsActive)
		{
			if (XRSettings.enabled)
			{
				// StarmapCameraOffset is divided by 5000, scaled by 30 in VR, and the camera is
				// pulled back 5 units on -z. On desktop it is not scaled and is pulled back 0.18.
				// Example: an offset of (5000,0,0) shifts the VR camera by 30 units but the
				// desktop camera by 1.
				Vector3 starmapOffset = PLStarmap.Instance.StarmapCameraOffset / 5000f * 30f;
				this.CurrentSubSystem.LocalPawnCameraOffset.position = PLStarmap.Instance.transform.position - starmapOffset - new Vector3(0f, 0f, 5f);
				this.CurrentSubSystem.LocalPawnCameraOffset.rotation = PLStarmap.Instance.transform.rotation;
				this.CurrentSubSystem.MainCameraOffset.position = PLStarmap.Instance.transform.position - starmapOffset - new Vector3(0f, 0f, 5f);
				this.CurrentSubSystem.MainCameraOffset.rotation = PLStarmap.Instance.transform.rotation;
			}
			else
			{
				this.CurrentSubSystem.LocalPawnCameraOffset.position = PLStarmap.Instance.transform.position - PLStarmap.Instance.StarmapCameraOffset / 5000f - new Vector3(0f, 0f, 0.18f);
				this.CurrentSubSystem.LocalPawnCameraOffset.rotation = PLStarmap.Instance.transform.rotation;
				this.CurrentSubSystem.MainCameraOffset.position = PLStarmap.Instance.transform.position - PLStarmap.Instance.StarmapCameraOffset / 5000f - new Vector3(0f, 0f, 0.18f);
				this.CurrentSubSystem.MainCameraOffset.rotation = PLStarmap.Instance.transform.rotation;
			}
		}
		else if (this.CurrentTransformFar != null)
		{
			// Same rule as the near rig: the position offset is in the far target's local space.
			this.CurrentSubSystem.MainCameraOffset.position = this.CurrentTransformFar.TransformPoint(this.CurrentTransformPositionOffsetFar);
			if (this.CurrentCameraMode.ShouldInheritRotation)
			{
				this.CurrentSubSystem.MainCameraOffset.rotation = this.CurrentTransformFar.rotation * this.CurrentTransformRotationOffsetFar;
			}
			else
			{
				this.CurrentSubSystem.MainCameraOffset.rotation = this.CurrentTransformRotationOffsetFar;
			}
		}
		else
		{
			this.CurrentSubSystem.MainCameraOffset.position = this.CurrentTransformPositionOffsetFar;
			this.CurrentSubSystem.MainCameraOffset.rotation = this.CurrentTransformRotationOffsetFar;
		}
		// Its final value is written to the warp fog effect at the end of this method.
		bool warpFogEnabled = false;
		PLCameraMode_Pilot pilotMode = this.CurrentCameraMode as PLCameraMode_Pilot;
		// The VR pose overrides apply only in LocalPawn or GameOver mode, or in Pilot mode with
		// the Turret sub-mode, and only while the starmap is closed.
		if (XRSettings.enabled && (this.CurrentCameraMode.GetModeString() == "LocalPawn" || this.CurrentCameraMode.GetModeString() == "GameOver" || (pilotMode != null && pilotMode.CameraMode == (int)PLCameraMode_Pilot.EPilotMode.Turret)))
		{
			if (!PLStarmap.Instance.IsActive)
			{
				// VRSetupType 1 is the same value that selects floor-level and standing tracking
				// in LateUpdate. Here it anchors the near rig at the viewed pawn's floor position.
				// The main rig copies that only when the local player is on a planet.
				if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("VRSetupType") == 1)
				{
					if (PLNetworkManager.Instance.ViewedPawn != null)
					{
						if (!PLNetworkManager.Instance.ViewedPawn.ExteriorViewActive())
						{
							this.CurrentSubSystem.LocalPawnCameraOffset.localPosition = PLNetworkManager.Instance.ViewedPawn.GetFloorPos();
							if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.OnPlanet)
							{
								this.CurrentSubSystem.MainCameraOffset.localPosition = this.CurrentSubSystem.LocalPawnCameraOffset.localPosition;
							}
						}
						else
						{
							// In exterior view, x and z come from the rig's current world position
							// and y from the pawn's floor position, and the result is assigned as
							// the local position.
							this.CurrentSubSystem.LocalPawnCameraOffset.localPosition = new Vector3(this.CurrentSubSystem.LocalPawnCameraOffset.position.x, PLNetworkManager.Instance.ViewedPawn.GetFloorPos().y, this.CurrentSubSystem.LocalPawnCameraOffset.position.z);
							if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.OnPlanet)
							{
								this.CurrentSubSystem.MainCameraOffset.localPosition = this.CurrentSubSystem.LocalPawnCameraOffset.localPosition;
							}
						}
					}
					// In this setup the rigs take only the target rotations; the offset rotations
					// are not applied.
					if (this.CurrentTransformNear != null)
					{
						this.CurrentSubSystem.LocalPawnCameraOffset.rotation = this.CurrentTransformNear.rotation;
					}
					else
					{
						this.CurrentSubSystem.LocalPawnCameraOffset.rotation = Quaternion.identity;
					}
					if (this.CurrentTransformFar != null)
					{
						this.CurrentSubSystem.MainCameraOffset.rotation = this.CurrentTransformFar.rotation;
					}
					else
					{
						this.CurrentSubSystem.MainCameraOffset.rotation = Quaternion.identity;
					}
				}
				else
				{
					if (PLNetworkManager.Instance.ViewedPawn != null)
					{
						if (this.CurrentTransformNear != null)
						{
							// Adds the pawn's horizontal mouse-look yaw after the near target's
							// rotation. For example, RotationX 90 turns the rig a quarter turn
							// about the target's up axis.
							this.CurrentSubSystem.LocalPawnCameraOffset.rotation = this.CurrentTransformNear.rotation * Quaternion.Euler(0f, PLNetworkManager.Instance.ViewedPawn.HorizontalMouseLook.RotationX, 0f);
						}
						else
						{
							this.CurrentSubSystem.LocalPawnCameraOffset.rotation = Quaternion.Euler(0f, PLNetworkManager.Instance.ViewedPawn.HorizontalMouseLook.RotationX, 0f);
						}
					}
					if (this.CurrentTransformFar != null)
					{
						// The main rig reuses the near rotation just computed, after the far
						// target's rotation, so both rigs share the same yaw.
						this.CurrentSubSystem.MainCameraOffset.rotation = this.CurrentTransformFar.rotation * this.CurrentSubSystem.LocalPawnCameraOffset.rotation;
					}
					else
					{
						this.CurrentSubSystem.MainCameraOffset.rotation = this.CurrentSubSystem.LocalPawnCameraOffset.rotation;
					}
				}
			}
		}
		if (XRSettings.enabled)
		{
			// Quality level 0 is forced every frame while VR is on; the second argument also
			// applies the costly changes.
			if (QualitySettings.GetQualityLevel() != 0)
			{
				QualitySettings.SetQualityLevel(0, true);
			}
			// Each hand is placed from the controller's position relative to the tracked head,
			// rotated into the near rig's frame, scaled by LocalPawnIPDScale and added to the
			// first local pawn camera. Example: a hand 0.3 to the right of the head, with scale 1
			// and identity rotation, lands 0.3 to the right of that camera.
			Vector3 leftHandOffset = this.CurrentSubSystem.LocalPawnCameraOffset.rotation * (PLInput.Instance.GetLeftHandPositionVRMotion() - InputTracking.GetLocalPosition(XRNode.Head));
			this.LeftHandBaseTransform.position = this.CurrentSubSystem.LocalPawnCameras[0].transform.position + leftHandOffset * PLVR.LocalPawnIPDScale;
			this.LeftHandBaseTransform.rotation = this.CurrentSubSystem.LocalPawnCameraOffset.rotation * PLInput.Instance.GetLeftHandRotationVRMotion();
			Vector3 rightHandOffset = this.CurrentSubSystem.LocalPawnCameraOffset.rotation * (PLInput.Instance.GetRightHandPositionVRMotion() - InputTracking.GetLocalPosition(XRNode.Head));
			this.RightHandBaseTransform.position = this.CurrentSubSystem.LocalPawnCameras[0].transform.position + rightHandOffset * PLVR.LocalPawnIPDScale;
			this.RightHandBaseTransform.rotation = this.CurrentSubSystem.LocalPawnCameraOffset.rotation * PLInput.Instance.GetRightHandRotationVRMotion();
			// These run after the hands are placed so the UI, pawn and held item use this frame's
			// camera and hand poses.
			PLInGameUI.Instance.LastMinuteVRPositioning();
			TopLevelUI.Instance.LastMinuteVRPositioning();
			if (PLNetworkManager.Instance.ViewedPawn != null)
			{
				PLNetworkManager.Instance.ViewedPawn.VRLastMinuteUpdate();
			}
			if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.MyInventory != null && PLNetworkManager.Instance.LocalPlayer.MyInventory.ActiveItem != null)
			{
				PLNetworkManager.Instance.LocalPlayer.MyInventory.ActiveItem.VRPositionUpdate();
			}
			if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp)
			{
				warpFogEnabled = false;
			}
		}
		// Applied every frame, so the warp fog follows the flag computed above.
		this.CurrentSubSystem.MyWarpCameraFogEffect.enabled = warpFogEnabled;
	}

	/// <summary>
	/// Returns the ship the viewed pawn is aboard. With no viewed pawn it returns the player ship.
	/// A viewed pawn that is not aboard a ship gives null.
	/// </summary>
	public static PLShipInfo GetViewedShip()
	{
		PLShipInfo result = null;
		if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip != null)
		{
			result = PLNetworkManager.Instance.ViewedPawn.CurrentShip;
		}
		else if (PLNetworkManager.Instance.ViewedPawn == null)
		{
			result = PLEncounterManager.Instance.PlayerShip;
		}
		return result;
	}

	private void Update()
	{
		// Instance is set again every frame, so whichever instance updated last is the one the
		// static accessors use.
		PLCameraSystem.Instance = this;
		if (this.CurrentCameraMode != null)
		{
			this.CurrentCameraMode.Tick(this);
		}
		// Selects which hand shows the pointer. If both buttons are held in the same frame the
		// right hand wins, because it is checked second.
		if (PLInput.Instance.GetButton(PLInput.EInputActionName.vr_set_left_pointer))
		{
			this.LeftHandLastInput = true;
		}
		if (PLInput.Instance.GetButton(PLInput.EInputActionName.vr_set_right_pointer))
		{
			this.LeftHandLastInput = false;
		}
		this.LocalCameraScaler.localScale = Vector3.one * PLVR.LocalPawnIPDScale;
		// The default controller layer is 24. It becomes 10 on a planet other than a snow-train
		// sector. The loop further down applies it to the hand renderers.
		int controllerLayer = 24;
		if (PLStarmap.Instance.IsActive)
		{
			// While the starmap is open, the main rig uses the local pawn scale so both rigs share
			// one scale.
			this.MainCameraScaler.localScale = Vector3.one * PLVR.LocalPawnIPDScale;
		}
		else if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.OnPlanet && PLServer.GetCurrentSector() != null && !PLServer.GetCurrentSector().VisualIndication.Equals(ESectorVisualIndication.SNOW_TRAIN))
		{
			this.MainCameraScaler.localScale = Vector3.one * PLVR.LocalPawnIPDScale;
			controllerLayer = 10;
		}
		else
		{
			this.MainCameraScaler.localScale = Vector3.one * PLVR.MainCameraIPDScale;
		}
		// The outside-world UI camera copies the first main camera's clip planes. It copies the
		// field of view only outside VR.
		if (this.CurrentSubSystem != null && this.CurrentSubSystem.OutsideWorldUI_Camera != null)
		{
			if (!XRSettings.enabled)
			{
				this.CurrentSubSystem.OutsideWorldUI_Camera.fieldOfView = this.CurrentSubSystem.MainCameras[0].fieldOfView;
			}
			this.CurrentSubSystem.OutsideWorldUI_Camera.nearClipPlane = this.CurrentSubSystem.MainCameras[0].nearClipPlane;
			this.CurrentSubSystem.OutsideWorldUI_Camera.farClipPlane = this.CurrentSubSystem.MainCameras[0].farClipPlane;
		}
		// Each fire adds a quarter of... more exactly, intensity × 0.125. For example, four fires
		// at intensity 2 sum to 1.0. The total is eased into m_SmokeFactor at the end of Update.
		float smokeAmount = 0f;
		PLShipInfo viewedShip = PLCameraSystem.GetViewedShip();
		if (viewedShip != null)
		{
			foreach (PLFire fire in viewedShip.AllFires.Values)
			{
				if (fire != null)
				{
					smokeAmount += fire.Intensity * 0.125f;
				}
			}
		}
		// OpenVR running on Oculus hardware is renamed "Oculus" so the Oculus controller models
		// are shown. Since deviceName holds one value, at most one model family is active at a
		// time.
		string deviceName = XRSettings.loadedDeviceName;
		if (XRSettings.loadedDeviceName == "OpenVR" && SteamVR.instance != null && (SteamVR.instance.hmd_ModelNumber == "Oculus Rift CV1" || SteamVR.instance.hmd_TrackingSystemName == "oculus"))
		{
			deviceName = "Oculus";
		}
		// A zero tracked hand position counts as an untracked hand. Only the hand chosen by
		// LeftHandLastInput shows its laser.
		PLGlobal.SafeGameObjectSetActive(this.LeftHandLaser, XRSettings.enabled && PLInput.Instance.GetLeftHandPositionVRMotion() != Vector3.zero && this.LeftHandLastInput);
		PLGlobal.SafeGameObjectSetActive(this.RightHandLaser, XRSettings.enabled && PLInput.Instance.GetRightHandPositionVRMotion() != Vector3.zero && !this.LeftHandLastInput);
		PLGlobal.SafeGameObjectSetActive(this.OculusLeftControllerModel, XRSettings.enabled && deviceName == "Oculus" && PLInput.Instance.GetLeftHandPositionVRMotion() != Vector3.zero);
		PLGlobal.SafeGameObjectSetActive(this.SteamVRLeftControllerModel, XRSettings.enabled && deviceName == "OpenVR" && PLInput.Instance.GetLeftHandPositionVRMotion() != Vector3.zero);
		PLGlobal.SafeGameObjectSetActive(this.OculusRightControllerModel, XRSettings.enabled && deviceName == "Oculus" && PLInput.Instance.GetRightHandPositionVRMotion() != Vector3.zero);
		PLGlobal.SafeGameObjectSetActive(this.SteamVRRightControllerModel, XRSettings.enabled && deviceName == "OpenVR" && PLInput.Instance.GetRightHandPositionVRMotion() != Vector3.zero);
		if (this.OculusLeftControllerModel.activeSelf || this.OculusRightControllerModel.activeSelf)
		{
			// Model offsets differ between the native Oculus runtime and Oculus hardware running
			// through OpenVR.
			if (XRSettings.loadedDeviceName == "Oculus")
			{
				this.OculusLeftControllerModel.transform.localPosition = new Vector3(0f, 0.05f, 0.02f);
				this.OculusRightControllerModel.transform.localPosition = new Vector3(0f, 0.05f, 0.02f);
				this.OculusLeftControllerModel.transform.localRotation = Quaternion.Euler(50f, 180f, 12f);
				this.OculusRightControllerModel.transform.localRotation = Quaternion.Euler(50f, 180f, 12f);
			}
			else
			{
				this.OculusLeftControllerModel.transform.localPosition = new Vector3(0f, 0f, 0f);
				this.OculusRightControllerModel.transform.localPosition = new Vector3(0f, 0f, 0f);
				this.OculusLeftControllerModel.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
				this.OculusRightControllerModel.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			}
			// Only the left X key's presence is checked. When it exists, all twelve position and
			// rotation values for both hands are read from the options.
			if (PLXMLOptionsIO.Instance.CurrentOptions.HasFloatValue("OculusTouch_Left_PosX"))
			{
				this.LeftHandItemTransform.localPosition = new Vector3(PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Left_PosX"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Left_PosY"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Left_PosZ"));
				this.RightHandItemTransform.localPosition = new Vector3(PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Right_PosX"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Right_PosY"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Right_PosZ"));
				this.LeftHandItemTransform.localRotation = Quaternion.Euler(new Vector3(PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Left_RotX"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Left_RotY"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Left_RotZ")));
				this.RightHandItemTransform.localRotation = Quaternion.Euler(new Vector3(PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Right_RotX"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Right_RotY"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("OculusTouch_Right_RotZ")));
			}
		}
		if (this.SteamVRLeftControllerModel.activeSelf || this.SteamVRRightControllerModel.activeSelf)
		{
			// Same override as for Oculus, using the SteamVR keys. The two sets of keys cannot
			// both apply in one frame because the two model families depend on different
			// deviceName values.
			if (PLXMLOptionsIO.Instance.CurrentOptions.HasFloatValue("SteamVR_Left_PosX"))
			{
				this.LeftHandItemTransform.localPosition = new Vector3(PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Left_PosX"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Left_PosY"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Left_PosZ"));
				this.RightHandItemTransform.localPosition = new Vector3(PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Right_PosX"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Right_PosY"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Right_PosZ"));
				this.LeftHandItemTransform.localRotation = Quaternion.Euler(new Vector3(PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Left_RotX"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Left_RotY"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Left_RotZ")));
				this.RightHandItemTransform.localRotation = Quaternion.Euler(new Vector3(PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Right_RotX"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Right_RotY"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("SteamVR_Right_RotZ")));
			}
		}
		// Layers are reassigned only when the chosen layer changes. The initial -1 forces the
		// assignment on the first frame.
		if (controllerLayer != this.currentVRControllerVisuals_layer)
		{
			this.currentVRControllerVisuals_layer = controllerLayer;
			foreach (MeshRenderer meshRenderer in this.vrControllerVisuals)
			{
				meshRenderer.gameObject.layer = controllerLayer;
			}
		}
		bool turretMode = XRSettings.enabled && PLCameraSystem.Instance.GetModeString() == "Turret";
		// The selected hand emits at 40 unless the gaze pointer is hidden outside turret mode. The
		// other hand always emits at 0.
		this.LeftHandLaserPS_emissionModule.rateOverTimeMultiplier = ((OVRGazePointer.instance.hidden && !turretMode) || !this.LeftHandLastInput) ? 0f : 40f;
		this.RightHandLaserPS_emissionModule.rateOverTimeMultiplier = ((OVRGazePointer.instance.hidden && !turretMode) || this.LeftHandLastInput) ? 0f : 40f;
		// Because the rate is either 0 or 40, the > 5 test means the target marker shows only for
		// the emitting hand, and only in turret mode.
		PLGlobal.SafeGameObjectSetActive(this.LeftHandLaserTarget.gameObject, turretMode && this.LeftHandLaserPS_emissionModule.rateOverTimeMultiplier > 5f);
		PLGlobal.SafeGameObjectSetActive(this.RightHandLaserTarget.gameObject, turretMode && this.RightHandLaserPS_emissionModule.rateOverTimeMultiplier > 5f);
		// The blend factor is deltaTime clamped to 1. At 0.02 s per frame the factor moves 2%
		// toward the fire total each frame, and a frame of one second or more snaps to it.
		this.m_SmokeFactor = Mathf.Lerp(this.m_SmokeFactor, smokeAmount, Mathf.Clamp01(Time.deltaTime));
	}

	/// <summary>
	/// Requires an instance and at least one local pawn camera.
	/// </summary>
	public static Transform GetCenterEyeAnchor()
	{
		return PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0].transform;
	}

	private void LateUpdate()
	{
		PLCameraSystem.Instance = this;
		// Orientation is updated first, so the listener and effect code below sees this frame's
		// final camera poses.
		this.UpdateCameraOrientation();
		if (this.CurrentSubSystem != null)
		{
			// Listener 0 follows the first local pawn camera. A new pose is sent only when
			// position, forward or up has changed and the sound library check passes. The cached
			// vectors prevent repeated identical calls.
			if (this.CurrentSubSystem.LocalPawnCameras.Length > 0 && this.CurrentSubSystem.LocalPawnCameras[0] != null && PLMusic.IsWWiseLibCallSuccessful() && (this.NearPos != this.CurrentSubSystem.LocalPawnCameras[0].transform.position || this.NearFor != this.CurrentSubSystem.LocalPawnCameras[0].transform.forward || this.NearUp != this.CurrentSubSystem.LocalPawnCameras[0].transform.up))
			{
				this.NearPos = this.CurrentSubSystem.LocalPawnCameras[0].transform.position;
				this.NearFor = this.CurrentSubSystem.LocalPawnCameras[0].transform.forward;
				this.NearUp = this.CurrentSubSystem.LocalPawnCameras[0].transform.up;
				AKRESULT nearListenerResult = AkSoundEngine.SetListenerPosition(this.NearFor.x, this.NearFor.y, this.NearFor.z, this.NearUp.x, this.NearUp.y, this.NearUp.z, this.NearPos.x, this.NearPos.y, this.NearPos.z, 0U);
			}
			// Listener 1 follows the first main camera, under the same change check as listener 0.
			if (this.CurrentSubSystem.MainCameras.Length > 0 && this.CurrentSubSystem.MainCameras[0] != null && PLMusic.IsWWiseLibCallSuccessful() && (this.FarPos != this.CurrentSubSystem.MainCameras[0].transform.position || this.FarFor != this.CurrentSubSystem.MainCameras[0].transform.forward || this.FarUp != this.CurrentSubSystem.MainCameras[0].transform.up))
			{
				this.FarPos = this.CurrentSubSystem.MainCameras[0].transform.position;
				this.FarFor = this.CurrentSubSystem.MainCameras[0].transform.forward;
				this.FarUp = this.CurrentSubSystem.MainCameras[0].transform.up;
				AKRESULT farListenerResult = AkSoundEngine.SetListenerPosition(this.FarFor.x, this.FarFor.y, this.FarFor.z, this.FarUp.x, this.FarUp.y, this.FarUp.z, this.FarPos.x, this.FarPos.y, this.FarPos.z, 1U);
			}
		}
		if (PLNetworkManager.Instance != null)
		{
			if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp)
			{
				// During warp the flare field is cleared, so the routing below hands null to
				// whichever light receives it.
				this.DirectionalLightFlare = null;
			}
			if (this.CurrentSubSystem != null)
			{
				PLGame currentGame = PLNetworkManager.Instance.CurrentGame;
				if (currentGame != null)
				{
					PLGameShip gameShip = PLNetworkManager.Instance.CurrentGame as PLGameShip;
					// When the mode shows the interior on a ship game, the flare goes to the
					// interior light and the exterior flare is cleared. Otherwise the flare goes
					// to the game's exterior light.
					if (this.CurrentCameraMode.ShouldShowInterior() && gameShip != null)
					{
						if (gameShip.DirectionalLight_Interior != null)
						{
							gameShip.DirectionalLight_Interior.flare = this.DirectionalLightFlare;
						}
						if (gameShip.DirectionalLight_Exterior != null)
						{
							gameShip.DirectionalLight_Exterior.flare = null;
						}
					}
					else
					{
						if (gameShip != null && gameShip.DirectionalLight_Interior != null)
						{
							gameShip.DirectionalLight_Interior.flare = null;
						}
						if (currentGame.DirectionalLight_Exterior != null)
						{
							currentGame.DirectionalLight_Exterior.flare = this.DirectionalLightFlare;
						}
					}
				}
			}
			if (this.CurrentSubSystem != null)
			{
				// Flare layers are turned off while the starmap is open. They are only changed
				// when the game is a ship game with the matching light; otherwise they keep their
				// last state.
				foreach (Behaviour localFlareLayer in this.CurrentSubSystem.LocalPawnFlareLayers)
				{
					PLGame localGame = PLNetworkManager.Instance.CurrentGame;
					if (localGame != null)
					{
						PLGameShip localGameShip = PLNetworkManager.Instance.CurrentGame as PLGameShip;
						if (localGameShip != null && localGameShip.DirectionalLight_Interior != null)
						{
							localFlareLayer.enabled = !PLStarmap.Instance.IsActive;
						}
					}
				}
				foreach (Behaviour mainFlareLayer in this.CurrentSubSystem.MainCameraFlareLayers)
				{
					PLGame mainGame = PLNetworkManager.Instance.CurrentGame;
					if (mainGame != null)
					{
						PLGameShip mainGameShip = PLNetworkManager.Instance.CurrentGame as PLGameShip;
						if (mainGameShip != null && mainGameShip.DirectionalLight_Exterior != null)
						{
							mainFlareLayer.enabled = !PLStarmap.Instance.IsActive;
						}
					}
				}
			}
			if (XRSettings.loadedDeviceName == "OpenVR" && SteamVR_Render.instance != null)
			{
				// VRSetupType 1 selects the standing tracking universe, and any other value
				// selects seated.
				SteamVR_Render.instance.trackingSpace = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("VRSetupType") == 1 ? ETrackingUniverseOrigin.TrackingUniverseStanding : ETrackingUniverseOrigin.TrackingUniverseSeated);
			}
			if (XRSettings.loadedDeviceName == "Oculus" && !PLInput.Instance.ovrPluginNotFound)
			{
				if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("VRSetupType") == 1)
				{
					// The origin is set only when it differs, so the plugin is not reset every
					// frame.
					if (OVRPlugin.GetTrackingOriginType() != OVRPlugin.TrackingOrigin.FloorLevel)
					{
						OVRPlugin.SetTrackingOriginType(OVRPlugin.TrackingOrigin.FloorLevel);
					}
				}
				else if (OVRPlugin.GetTrackingOriginType() != OVRPlugin.TrackingOrigin.EyeLevel)
				{
					OVRPlugin.SetTrackingOriginType(OVRPlugin.TrackingOrigin.EyeLevel);
				}
			}
			// Acts on button release and not while typing. In setup 1, the whole rig is moved by
			// the negated local position of the head camera. Other setups recenter tracking
			// instead.
			if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.vr_reset_orientation) && !PLNetworkManager.Instance.IsTyping)
			{
				if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("VRSetupType") == 1)
				{
					PLCameraSystem.Instance.transform.position = -PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0].transform.localPosition;
				}
				else
				{
					InputTracking.Recenter();
				}
			}
			if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.toggle_vr) && !PLNetworkManager.Instance.IsTyping)
			{
				// After XR is toggled, every camera's local pose is zeroed and its aspect is reset
				// to the screen's. This clears any pose or aspect left over from the previous
				// mode.
				XRSettings.enabled = !XRSettings.enabled;
				foreach (Camera mainCamera in this.CurrentSubSystem.MainCameras)
				{
					mainCamera.transform.localPosition = Vector3.zero;
					mainCamera.transform.localRotation = Quaternion.identity;
					mainCamera.ResetAspect();
				}
				foreach (Camera localPawnCamera in this.CurrentSubSystem.LocalPawnCameras)
				{
					localPawnCamera.transform.localPosition = Vector3.zero;
					localPawnCamera.transform.localRotation = Quaternion.identity;
					localPawnCamera.ResetAspect();
				}
			}
			if (this.CurrentCameraMode != null && this.CurrentSubSystem != null)
			{
				foreach (SSAOPro ssao in this.CurrentSubSystem.MySSAOEffects)
				{
					if (ssao != null)
					{
						// SSAO is on only when its option is 1 and VR is off.
						ssao.enabled = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessSSAO") == 1 && !XRSettings.enabled);
					}
				}
				foreach (SENaturalBloomAndDirtyLens naturalBloom in this.CurrentSubSystem.MyBlooms)
				{
					if (naturalBloom != null)
					{
						// Bloom needs the option, the mode's permission and VR off. The same rule
						// applies to the Unity bloom below.
						naturalBloom.enabled = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessBloom") == 1 && this.CurrentCameraMode.BloomEnabledInThisMode && !XRSettings.enabled);
					}
				}
				foreach (UnityStandardAssets.ImageEffects.Bloom bloom in this.CurrentSubSystem.MyUnityBlooms)
				{
					if (bloom != null)
					{
						bloom.enabled = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessBloom") == 1 && this.CurrentCameraMode.BloomEnabledInThisMode && !XRSettings.enabled);
					}
				}
				foreach (UnityStandardAssets.ImageEffects.SunShafts sunShafts in this.CurrentSubSystem.MySunShafts)
				{
					if (sunShafts != null)
					{
						// These early sun shafts are on only when the mode does not want late
						// shafts. Intensity is (1 − fog amount) × 5, so a fog amount of 0.2 gives
						// 4. Without encounter data they are forced off.
						sunShafts.enabled = (!this.CurrentCameraMode.ShouldShowLateSunShafts() && PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessSunShafts") == 1 && this.CurrentCameraMode.SunShaftsEnabledInThisMode && !XRSettings.enabled);
						if (PLEncounterManager.Instance.GetCPEI() != null)
						{
							sunShafts.sunColor = PLEncounterManager.Instance.GetCPEI().GetFogColor(true);
							sunShafts.sunShaftIntensity = (1f - PLEncounterManager.Instance.GetCPEI().GetFogAmt(true)) * 5f;
						}
						else
						{
							sunShafts.enabled = false;
						}
					}
				}
				// These flags are computed once here and reused by the lights, late sun shafts and
				// late fog below.
				bool viewedPawnOnPlanet = false;
				bool viewedShipInWarp = false;
				if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet)
				{
					viewedPawnOnPlanet = true;
				}
				if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip.InWarp)
				{
					viewedShipInWarp = true;
				}
				foreach (Skybox skybox in this.CurrentSubSystem.Skyboxes)
				{
					if (skybox != null)
					{
						// An open starmap forces the black sky material over the mode's skybox.
						if (PLTabMenu.Instance.Starmap.IsActive)
						{
							skybox.material = PLGlobal.Instance.BlackSkyMat;
						}
						else
						{
							skybox.material = this.CurrentCameraMode.GetSkyboxMaterial();
						}
					}
				}
				if (PLEncounterManager.Instance.GetCPEI() != null)
				{
					// Ambient lights are off when the viewed pawn is on a planet. In warp they use
					// fixed white at 0.2. Otherwise they take the fog colour at half the maximum
					// fog amount. They copy the exterior light's culling mask or render nothing,
					// and get soft shadows only when QualityLevel is above 2.
					foreach (Light light in this.ExteriorAmbientDirLights)
					{
						light.enabled = !viewedPawnOnPlanet;
						if (viewedShipInWarp)
						{
							light.color = Color.white;
							light.intensity = 0.2f;
						}
						else
						{
							light.color = PLEncounterManager.Instance.GetCPEI().GetFogColor(true);
							light.intensity = PLEncounterManager.Instance.GetCPEI().GetFogMaxAmt(true) * 0.5f;
						}
						if (PLNetworkManager.Instance.CurrentGame != null && PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior != null)
						{
							light.cullingMask = PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior.cullingMask;
						}
						else
						{
							light.cullingMask = 0;
						}
						if (PLXMLOptionsIO.Instance != null && PLXMLOptionsIO.Instance.CurrentOptions != null && PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("QualityLevel") > 2)
						{
							light.shadows = LightShadows.Soft;
						}
						else
						{
							light.shadows = LightShadows.None;
						}
					}
				}
				else
				{
					// Without encounter data every ambient light is turned off.
					foreach (Light ambientLight in this.ExteriorAmbientDirLights)
					{
						ambientLight.enabled = false;
					}
				}
				foreach (UnityStandardAssets.ImageEffects.SunShafts lateSunShafts in this.CurrentSubSystem.MyLateSunShafts)
				{
					if (lateSunShafts != null)
					{
						// Late shafts are the complement of the early shafts. They are also off
						// during warp, and their intensity is the maximum fog amount itself.
						lateSunShafts.enabled = (!viewedShipInWarp && this.CurrentCameraMode.ShouldShowLateSunShafts() && PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessSunShafts") == 1 && this.CurrentCameraMode.SunShaftsEnabledInThisMode && !XRSettings.enabled);
						if (PLEncounterManager.Instance.GetCPEI() != null)
						{
							lateSunShafts.sunColor = PLEncounterManager.Instance.GetCPEI().GetFogColor(true);
							lateSunShafts.sunShaftIntensity = PLEncounterManager.Instance.GetCPEI().GetFogMaxAmt(true);
						}
						else
						{
							lateSunShafts.enabled = false;
						}
					}
				}
				// The path is fixed to deferred with HDR. Tracing the branches with this value:
				// the first test leaves flipLateEffects false, the forward and deferred-lighting
				// toggles do not apply, and flipFog stays false.
				RenderingPath renderingPath = RenderingPath.DeferredShading;
				bool hdr = true;
				this.CurrentRenderingPath = renderingPath;
				bool flipLateEffects = false;
				bool flipFog = false;
				if (this.CurrentRenderingPath == RenderingPath.DeferredShading)
				{
					flipLateEffects = false;
				}
				else if (this.CurrentCameraMode.GetModeString() == "Pilot")
				{
					if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessSSAO") == 0 && PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessBloom") == 1)
					{
						flipFog = !flipFog;
					}
				}
				else
				{
					flipLateEffects = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessSSAO") == 0);
				}
				if (this.CurrentRenderingPath == RenderingPath.Forward)
				{
					flipLateEffects = !flipLateEffects;
				}
				if (this.CurrentRenderingPath == RenderingPath.DeferredLighting)
				{
					flipLateEffects = !flipLateEffects;
				}
				foreach (Camera localPawnCamera in this.CurrentSubSystem.LocalPawnCameras)
				{
					if (localPawnCamera != null)
					{
						// Each property is written only when it differs, so unchanged cameras are
						// not reassigned every frame.
						if (localPawnCamera.renderingPath != renderingPath)
						{
							localPawnCamera.renderingPath = renderingPath;
						}
						if (localPawnCamera.hdr != hdr)
						{
							localPawnCamera.hdr = hdr;
						}
					}
				}
				foreach (Camera warpCamera in this.CurrentSubSystem.WarpCameras)
				{
					if (warpCamera != null)
					{
						if (warpCamera.renderingPath != renderingPath)
						{
							warpCamera.renderingPath = renderingPath;
						}
						if (warpCamera.hdr != hdr)
						{
							warpCamera.hdr = hdr;
						}
					}
				}
				foreach (Camera mainCamera in this.CurrentSubSystem.MainCameras)
				{
					if (mainCamera != null)
					{
						if (mainCamera.renderingPath != renderingPath)
						{
							mainCamera.renderingPath = renderingPath;
						}
						if (mainCamera.hdr != hdr)
						{
							mainCamera.hdr = hdr;
						}
					}
				}
				if (this.CurrentSubSystem.MyDoubleVisionEffect != null)
				{
					this.CurrentSubSystem.MyDoubleVisionEffect.Flip = flipLateEffects;
					if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.MyLocalPawn != null)
					{
						float bac = PLNetworkManager.Instance.LocalPlayer.BAC;
						float lerpScale = Mathf.Clamp(1f - bac, 0.05f, 1f);
						// Amount eases toward BAC × 0.015, and the easing slows as BAC rises. For
						// example, BAC 0.5 gives a rate of deltaTime × 0.25; BAC 0.95 or above
						// clamps the scale to 0.05.
						this.CurrentSubSystem.MyDoubleVisionEffect.Amount = Mathf.Lerp(this.CurrentSubSystem.MyDoubleVisionEffect.Amount, bac * 0.015f, Mathf.Clamp01(Time.deltaTime * 0.5f * lerpScale));
						// Multiplier swings between −0.5 and 0.5 over time.
						this.CurrentSubSystem.MyDoubleVisionEffect.Multiplier = 0.5f * Mathf.Sin(Time.time * 0.3f);
					}
					else
					{
						this.CurrentSubSystem.MyDoubleVisionEffect.Amount = 0f;
					}
					// The effect is off in VR and whenever Amount is effectively zero.
					this.CurrentSubSystem.MyDoubleVisionEffect.enabled = (this.CurrentSubSystem.MyDoubleVisionEffect.Amount > 1E-05f && !XRSettings.enabled);
				}
				float biscuitMadnessAmt = 0f;
				bool onPlanetInGame = false;
				bool showingInterior = false;
				if (PLNetworkManager.Instance.ViewedPawn != null)
				{
					biscuitMadnessAmt = PLNetworkManager.Instance.ViewedPawn.BiscuitMadnessAmt;
					if (PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && PLNetworkManager.Instance.CurrentGame != null)
					{
						onPlanetInGame = true;
					}
				}
				if (this.CurrentCameraMode.ShouldShowInterior())
				{
					showingInterior = true;
				}
				if (this.CurrentSubSystem.LateFBPostProcess != null)
				{
					float lateLerpSpeed = 0.6f;
					// Eases toward the biscuit madness amount minus 0.25, clamped to 0..0.75.
					// Examples: 0.5 gives 0.25, 1.2 gives 0.75, and anything below 0.25 gives 0.
					this.CurrentSubSystem.LateFBPostProcess.MaxAmt = Mathf.Lerp(this.CurrentSubSystem.LateFBPostProcess.MaxAmt, Mathf.Clamp(biscuitMadnessAmt - 0.25f, 0f, 0.75f), Mathf.Clamp01(Time.deltaTime * lateLerpSpeed));
					// An override from the encounter data takes precedence. Without it, the effect
					// needs the mode's late fog, a closed starmap, and either being off-planet or
					// showing the interior.
					if (PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().ShouldOverrideShowLateFog())
					{
						this.CurrentSubSystem.LateFBPostProcess.enabled = (PLEncounterManager.Instance.GetCPEI().OverrideShowLateFog() && this.CurrentSubSystem.LateFBPostProcess.MaxAmt > 0.001f);
					}
					else
					{
						this.CurrentSubSystem.LateFBPostProcess.enabled = (this.CurrentCameraMode.ShouldShowLateFog() && !PLStarmap.Instance.IsActive && (!onPlanetInGame || showingInterior) && this.CurrentSubSystem.LateFBPostProcess.MaxAmt > 0.001f);
					}
				}
				if (this.CurrentSubSystem.FBPostProcess != null)
				{
					float lerpSpeed = 0.6f;
					this.CurrentSubSystem.FBPostProcess.MaxAmt = Mathf.Lerp(this.CurrentSubSystem.FBPostProcess.MaxAmt, Mathf.Clamp(biscuitMadnessAmt - 0.25f, 0f, 0.75f), Mathf.Clamp01(Time.deltaTime * lerpSpeed));
					// Uses the same eased target as the late effect above, but is gated only by
					// the starmap and the threshold.
					this.CurrentSubSystem.FBPostProcess.enabled = (!PLStarmap.Instance.IsActive && this.CurrentSubSystem.FBPostProcess.MaxAmt > 0.001f);
				}
				// Each late fog is built in three layers: a base from warp, encounter data or
				// none; then a blend toward grey smoke; then a blend toward green acid.
				foreach (PLPostProcessFog lateFog in this.CurrentSubSystem.MyLateFogEffects)
				{
					if (lateFog != null)
					{
						float amt = 0f;
						float maxAmt = 0f;
						Color fogColor = Color.white;
						float fogMultiplier = 0f;
						float maxDepthValue = 1f;
						Color secondFogColor = Color.white;
						float dirFog1Scale = 1f;
						float dirFog2Scale = 1f;
						float dirFog1Pow = 1f;
						float fogColor2DepthMin = 1f;
						float fogColorAmbientBrightness = 1f;
						Vector4 fogColorDir = new Vector4();
						bool dirFogEnabled = false;
						if (viewedShipInWarp)
						{
							amt = 60f;
							maxAmt = 0f;
							fogColor = Color.black;
							fogMultiplier = 250f;
						}
						else if (PLEncounterManager.Instance.GetCPEI() != null)
						{
							amt = PLEncounterManager.Instance.GetCPEI().GetFogAmt(true);
							maxAmt = PLEncounterManager.Instance.GetCPEI().GetFogMaxAmt(true);
							fogColor = PLEncounterManager.Instance.GetCPEI().GetFogColor(true);
							fogMultiplier = PLEncounterManager.Instance.GetCPEI().GetFogMultiplier(true);
							dirFogEnabled = PLEncounterManager.Instance.GetCPEI().GetIsDirFogEnabled(true);
							if (dirFogEnabled)
							{
								dirFog1Scale = PLEncounterManager.Instance.GetCPEI().GetDirFog1Scale(true);
								dirFog2Scale = PLEncounterManager.Instance.GetCPEI().GetDirFog2Scale(true);
								dirFog1Pow = PLEncounterManager.Instance.GetCPEI().GetDirFog1Pow(true);
								fogColor2DepthMin = PLEncounterManager.Instance.GetCPEI().GetFogColor2DepthMin(true);
								fogColorAmbientBrightness = PLEncounterManager.Instance.GetCPEI().GetFogColorAmbientBrightness(true);
								fogColorDir = PLEncounterManager.Instance.GetCPEI().GetFogColorDir(true);
								secondFogColor = PLEncounterManager.Instance.GetCPEI().GetFogColor2(true);
							}
						}
						else
						{
							amt = 0f;
							maxAmt = 0f;
							fogColor = Color.black;
							fogMultiplier = 250f;
						}
						if (this.m_SmokeFactor > 0.001f)
						{
							// t = smoke × 0.1, clamped to 0..1. Example: smoke 5 gives t 0.5, so
							// maxAmt moves halfway to 0.475, colour halfway to grey, multiplier
							// halfway to 1, amount halfway to 5 and depth halfway to 0.1. Smoke of
							// 10 or more replaces the base fully.
							maxAmt = Mathf.Lerp(maxAmt, 0.95f * Mathf.Clamp01(this.m_SmokeFactor * 0.1f), Mathf.Clamp01(this.m_SmokeFactor * 0.1f));
							fogColor = Color.Lerp(fogColor, Color.gray, Mathf.Clamp01(this.m_SmokeFactor * 0.1f));
							fogMultiplier = Mathf.Lerp(fogMultiplier, 1f, Mathf.Clamp01(this.m_SmokeFactor * 0.1f));
							amt = Mathf.Lerp(amt, 5f, Mathf.Clamp01(this.m_SmokeFactor * 0.1f));
							maxDepthValue = Mathf.Lerp(maxDepthValue, 0.1f, Mathf.Clamp01(this.m_SmokeFactor * 0.1f));
						}
						if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip.AcidicAtmoBoostAlpha > 0.5f)
						{
							// Acid applies only above 0.5, with t = (alpha − 0.5) × 0.35. For
							// example, alpha 1 gives t 0.175.
							float acidAmt = PLNetworkManager.Instance.ViewedPawn.CurrentShip.AcidicAtmoBoostAlpha - 0.5f;
							maxAmt = Mathf.Lerp(maxAmt, 0.95f, Mathf.Clamp01(acidAmt * 0.35f));
							fogColor = Color.Lerp(fogColor, Color.green, Mathf.Clamp01(acidAmt * 0.35f));
							fogMultiplier = Mathf.Lerp(fogMultiplier, 1f, Mathf.Clamp01(acidAmt * 0.35f));
							amt = Mathf.Lerp(amt, 5f, Mathf.Clamp01(acidAmt * 0.35f));
							maxDepthValue = Mathf.Lerp(maxDepthValue, 0.1f, Mathf.Clamp01(acidAmt * 0.35f));
						}
						if (PLServer.Instance != null)
						{
							lateFog.Amt = amt;
							lateFog.MaxAmt = maxAmt;
							lateFog.FogColor = fogColor;
							lateFog.FogMultiplier = fogMultiplier;
							lateFog.MaxDepthValue = maxDepthValue;
						}
						else
						{
							lateFog.Amt = amt;
							lateFog.MaxAmt = maxAmt;
							lateFog.FogColor = fogColor;
							lateFog.FogMultiplier = fogMultiplier;
							lateFog.MaxDepthValue = maxDepthValue;
						}
						// The directional parameters are written only when enabled, so a disabled
						// fog keeps its previous values.
						lateFog.DirFogEnabled = dirFogEnabled;
						if (dirFogEnabled)
						{
							lateFog.FogColor2 = secondFogColor;
							lateFog.DirFog1Scale = dirFog1Scale;
							lateFog.DirFog2Scale = dirFog2Scale;
							lateFog.DirFog1Pow = dirFog1Pow;
							lateFog.FogColor2DepthMin = fogColor2DepthMin;
							lateFog.FogColorAmbientBrightness = fogColorAmbientBrightness;
							lateFog.LightDir = fogColorDir;
						}
						// The encounter override takes precedence over the mode and starmap rule;
						// either way the effect needs maxAmt above 0.0001.
						if (PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().ShouldOverrideShowLateFog())
						{
							lateFog.enabled = (PLEncounterManager.Instance.GetCPEI().OverrideShowLateFog() && lateFog.MaxAmt > 0.0001f);
						}
						else
						{
							lateFog.enabled = (this.CurrentCameraMode.ShouldShowLateFog() && !PLStarmap.Instance.IsActive && lateFog.MaxAmt > 0.0001f);
						}
						lateFog.Flip = flipLateEffects;
					}
				}
				// DisableFogOverrideInEditor skips this block only when running in the editor.
				// Built players always run it.
				if (!this.DisableFogOverrideInEditor || !Application.isEditor)
				{
					foreach (PLPostProcessFog fog in this.CurrentSubSystem.MyFogEffects)
					{
						if (fog != null)
						{
							// The main fog is enabled every frame, even when its amounts are zero.
							fog.enabled = true;
							float amt2 = 0f;
							float maxAmt2 = 0f;
							Color fogColor2 = Color.white;
							float fogMultiplier2 = 0f;
							float maxDepthValue2 = 0.8f;
							Color secondFogColor2 = Color.white;
							float dirFog1Scale2 = 1f;
							float dirFog1Pow2 = 1f;
							float dirFog2Scale2 = 1f;
							float fogColor2DepthMin2 = 1f;
							float fogColorAmbientBrightness2 = 1f;
							Vector4 fogColorDir2 = new Vector4();
							bool dirFogEnabled2 = false;
							// Priority order: starmap, then warp, then encounter data, then a zero
							// fallback.
							if (PLStarmap.Instance.IsActive)
							{
								amt2 = 0f;
								maxAmt2 = 0f;
								fogColor2 = Color.black;
								fogMultiplier2 = 250f;
								maxDepthValue2 = 80f;
							}
							else if (viewedShipInWarp)
							{
								amt2 = 5f;
								maxAmt2 = 1f;
								fogColor2 = Color.black;
								fogMultiplier2 = 50f;
								maxDepthValue2 = 0.4f;
							}
							else if (PLEncounterManager.Instance.GetCPEI() != null)
							{
								amt2 = PLEncounterManager.Instance.GetCPEI().GetFogAmt(false);
								maxAmt2 = PLEncounterManager.Instance.GetCPEI().GetFogMaxAmt(false);
								fogColor2 = PLEncounterManager.Instance.GetCPEI().GetFogColor(false);
								fogMultiplier2 = PLEncounterManager.Instance.GetCPEI().GetFogMultiplier(false);
								dirFogEnabled2 = PLEncounterManager.Instance.GetCPEI().GetIsDirFogEnabled(false);
								if (dirFogEnabled2)
								{
									dirFog1Scale2 = PLEncounterManager.Instance.GetCPEI().GetDirFog1Scale(false);
									dirFog2Scale2 = PLEncounterManager.Instance.GetCPEI().GetDirFog2Scale(false);
									dirFog1Pow2 = PLEncounterManager.Instance.GetCPEI().GetDirFog1Pow(false);
									fogColor2DepthMin2 = PLEncounterManager.Instance.GetCPEI().GetFogColor2DepthMin(false);
									fogColorAmbientBrightness2 = PLEncounterManager.Instance.GetCPEI().GetFogColorAmbientBrightness(false);
									fogColorDir2 = PLEncounterManager.Instance.GetCPEI().GetFogColorDir(false);
									secondFogColor2 = PLEncounterManager.Instance.GetCPEI().GetFogColor2(false);
								}
							}
							else
							{
								amt2 = 0f;
								maxAmt2 = 0f;
								fogColor2 = Color.black;
								fogMultiplier2 = 250f;
							}
							fog.Amt = amt2;
							fog.MaxAmt = maxAmt2;
							fog.FogColor = fogColor2;
							fog.FogMultiplier = fogMultiplier2;
							fog.DirFogEnabled = dirFogEnabled2;
							if (dirFogEnabled2)
							{
								fog.FogColor2 = secondFogColor2;
								fog.DirFog1Scale = dirFog1Scale2;
								fog.DirFog2Scale = dirFog2Scale2;
								fog.DirFog1Pow = dirFog1Pow2;
								fog.FogColor2DepthMin = fogColor2DepthMin2;
								fog.FogColorAmbientBrightness = fogColorAmbientBrightness2;
								fog.LightDir = fogColorDir2;
							}
							// Receives the flipFog flag traced above.
							fog.Flip = flipFog;
						}
					}
				}
				foreach (UnityStandardAssets.CinematicEffects.AntiAliasing antiAliasing in this.CurrentSubSystem.MyAntiAliasingEffects)
				{
					if (antiAliasing != null)
					{
						int antiAliasingType = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessAntiAliasingType");
						if (XRSettings.enabled)
						{
							// VR forces type 0, which disables anti-aliasing.
							antiAliasingType = 0;
						}
						// Type t selects preset t − 1, so type 1 uses the first preset.
						antiAliasing.m_SMAA.quality = UnityStandardAssets.CinematicEffects.SMAA.QualitySettings.presetQualitySettings[Mathf.Clamp(antiAliasingType - 1, 0, UnityStandardAssets.CinematicEffects.SMAA.QualitySettings.presetQualitySettings.Length)];
						if (antiAliasingType < 1)
						{
							antiAliasing.enabled = false;
						}
						else
						{
							antiAliasing.enabled = true;
						}
					}
				}
			}
		}
	}

	public bool Enabled
	{
		get
		{
			return this.m_Enabled;
		}
		set
		{
			this.m_Enabled = value;
		}
	}

	/// <summary>
	/// Assigned in Awake, Start, Update and LateUpdate, so it points at whichever instance ran one
	/// of these last.
	/// </summary>
	public static PLCameraSystem Instance;

	/// <summary>
	/// The rig that every pose, camera and effect update in this class operates on. Start may
	/// replace it with RiftSubSystem.
	/// </summary>
	public PLCameraSubSystem CurrentSubSystem;

	public PLCameraSubSystem DefaultSubSystem;

	public PLRiftCameraSubSystem RiftSubSystem;

	public PLCameraMode CurrentCameraMode;

	public Transform SunShaftCasterTransform;

	public Vector3 CurrentTransformPositionOffsetNear;

	public Vector3 CurrentTransformPositionOffsetFar;

	public Quaternion CurrentTransformRotationOffsetNear;

	public Quaternion CurrentTransformRotationOffsetFar;

	public Transform LeftHandBaseTransform;

	public Transform LeftHandItemTransform;

	public GameObject LeftHandLaser;

	public ParticleSystem LeftHandLaserPS;

	public ParticleSystem LeftHandLaserTarget;

	/// <summary>
	/// Handle through which Update sets the left laser's emission rate.
	/// </summary>
	private ParticleSystem.EmissionModule LeftHandLaserPS_emissionModule;

	public Transform RightHandBaseTransform;

	public Transform RightHandItemTransform;

	public GameObject RightHandLaser;

	public ParticleSystem RightHandLaserPS;

	public ParticleSystem RightHandLaserTarget;

	private ParticleSystem.EmissionModule RightHandLaserPS_emissionModule;

	/// <summary>
	/// True selects the left hand's laser, false the right. It is set by the pointer-select buttons
	/// in Update.
	/// </summary>
	public bool LeftHandLastInput = true;

	/// <summary>
	/// Filled once in Start from both hand hierarchies.
	/// </summary>
	private MeshRenderer[] vrControllerVisuals;

	public Transform CurrentTransformFar;

	public Transform CurrentTransformNear;

	/// <summary>
	/// Eased each Update toward the summed fire intensity. The late fog reads it to blend toward
	/// grey.
	/// </summary>
	private float m_SmokeFactor;

	public Transform UIAttach;

	public PLBulletDecals BulletDecals;

	public PLSkinnedBulletDecals SkinnedBulletDecals;

	/// <summary>
	/// Routed each LateUpdate to either the interior or the exterior directional light.
	/// </summary>
	public Flare DirectionalLightFlare;

	private bool m_Enabled;

	public Light[] ExteriorAmbientDirLights;

	public bool DisableFogOverrideInEditor;

	/// <summary>
	/// The layer last applied to the controller renderers. The initial -1 forces the first
	/// assignment.
	/// </summary>
	private int currentVRControllerVisuals_layer = -1;

	/// <summary>
	/// Last pose sent to sound listener 0, used to skip unchanged updates.
	/// </summary>
	private Vector3 NearPos;

	private Vector3 NearFor;

	private Vector3 NearUp;

	/// <summary>
	/// Last pose sent to sound listener 1.
	/// </summary>
	private Vector3 FarPos;

	private Vector3 FarFor;

	private Vector3 FarUp;

	/// <summary>
	/// Overwritten with DeferredShading on every LateUpdate that reaches the effects block.
	/// </summary>
	public RenderingPath CurrentRenderingPath = RenderingPath.DeferredShading;

	public GameObject OculusLeftControllerModel;

	public GameObject OculusRightControllerModel;

	public GameObject SteamVRLeftControllerModel;

	public GameObject SteamVRRightControllerModel;

	public SteamVR_TrackedObject SteamVR_LeftTrackedObject;

	public SteamVR_TrackedObject SteamVR_RightTrackedObject;

	public ProFlareBatch ProFlaresBatch;

	/// <summary>
	/// Scaled every Update by LocalPawnIPDScale.
	/// </summary>
	public Transform LocalCameraScaler;

	/// <summary>
	/// Uses the local pawn scale when the starmap is open or on most planets, and the main camera
	/// scale otherwise.
	/// </summary>
	public Transform MainCameraScaler;

	private bool hasNotLoggedVRInfo = true;
}
