/*
 * Each frame, this component configures the Unity cameras and post-process components in its
 * serialized arrays from the current mode of PLCameraSystem. Main, warp and local-pawn cameras get
 * field of view, spherical layer culling, culling masks and clip planes. Starmap state, loading
 * fade and warp opacity can override those masks. Distortion and vignette settings are then driven
 * by atmosphere temperature and acid, blind-warp timing, VR head motion and cloaking. All camera
 * work is skipped while PLCameraSystem.Instance is null, and the virtual
 * SetupPostProcessFromFinalCamera hook is called before the cameras are touched.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.XR;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.CinematicEffects;
using Debug = UnityEngine.Debug;

public class PLCameraSubSystem : MonoBehaviour
{
	public virtual void SetupPostProcessFromFinalCamera()
	{
	}

	public virtual void Update()
	{
		bool flag = false;
		if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp)
		{
			flag = true;
		}
		bool flag2 = false;
		// flag2 marks a nearly complete loading fade (0.999 or more); while it holds, main and
		// local-pawn cameras get an empty mask unless the starmap is open.
		if (PLLoader.Instance != null && PLLoader.Instance.GetFadeAmt() >= 0.999f)
		{
			flag2 = true;
		}
		float num = PLTabMenu.Instance.CurrentFramerate();
		float num2 = 90f;
		int num3 = (int)(num2 - num);
		// Scales the VR eye resolution by the fraction of a 90 fps target actually reached, kept
		// within 0.5..1. With scale 1 at 60 fps this gives 1/(90/60) = 0.667; at 30 fps it gives
		// 0.333, clamped to 0.5; at 0 fps, 90/0 is infinity and the result clamps to 0.5.
		float num4 = Mathf.Clamp(XRSettings.eyeTextureResolutionScale / (num2 / num), 0.5f, 1f);
		// Moves only a small step per frame toward the target: at 0.016 s per frame, about 0.3% of
		// the gap.
		this.CurrentAutoRenderScaleSmoothed = Mathf.Lerp(this.CurrentAutoRenderScaleSmoothed, num4, Mathf.Clamp01(Time.deltaTime * 0.2f));
		if (PLCameraSystem.Instance != null)
		{
			this.SetupPostProcessFromFinalCamera();
			Camera[] mainCameras = this.MainCameras;
			for (int i = 0; i < mainCameras.Length; i++)
			{
				Camera camera = mainCameras[i];
				if (camera != null)
				{
					// In VR the field of view is left to the headset; OverrideFOV lets subclasses
					// stop the mode from driving it.
					if (!XRSettings.enabled && this.OverrideFOV)
					{
						camera.fieldOfView = PLCameraSystem.Instance.CurrentCameraMode.GetFOV(true);
					}
					camera.layerCullSpherical = PLCameraSystem.Instance.CurrentCameraMode.GetLayerCullSpherical(true);
					// Mask priority is starmap first, then the mode's main mask when it is enabled
					// and no full fade is on, else nothing.
					if (PLTabMenu.Instance.Starmap != null && PLTabMenu.Instance.Starmap.IsActive)
					{
						camera.cullingMask = 262144;
					}
					else if (PLCameraSystem.Instance.CurrentCameraMode.IsMainCameraLayerEnabled() && !flag2)
					{
						camera.cullingMask = PLCameraSystem.Instance.CurrentCameraMode.GetMainCameraLayerCullingMask();
					}
					else
					{
						camera.cullingMask = 0;
					}
					// Runs after the branch above, so a fully opaque warp object blanks the main
					// view in every case except an open starmap.
					if ((PLTabMenu.Instance.Starmap == null || !PLTabMenu.Instance.Starmap.IsActive) && PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.WarpObjectAlpha >= 0.999f)
					{
						camera.cullingMask = 0;
					}
					float nearClip = 0f;
					float farClip = 0f;
					PLCameraSystem.Instance.CurrentCameraMode.GetMainCameraLayerClipRanges(out nearClip, out farClip);
					// The starmap uses fixed 0.02 to 200 clip planes and ignores the ranges the
					// mode just returned.
					if (PLTabMenu.Instance.Starmap != null && PLTabMenu.Instance.Starmap.IsActive)
					{
						camera.nearClipPlane = 0.02f;
						camera.farClipPlane = 200f;
					}
					else
					{
						camera.nearClipPlane = nearClip;
						camera.farClipPlane = farClip;
					}
				}
			}
			Camera[] warpCameras = this.WarpCameras;
			for (int i = 0; i < warpCameras.Length; i++)
			{
				Camera camera2 = warpCameras[i];
				// Warp cameras render only while the ship is in warp and the starmap is closed.
				camera2.enabled = (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp && !PLStarmap.Instance.IsActive);
				if (!XRSettings.enabled)
				{
					camera2.fieldOfView = PLCameraSystem.Instance.CurrentCameraMode.GetFOV(true);
				}
				camera2.layerCullSpherical = PLCameraSystem.Instance.CurrentCameraMode.GetLayerCullSpherical(true);
			}
			// In VR the eye scale is checked against the VRRenderScale option at most every 5
			// seconds, and it is written only when the two differ by more than 0.001.
			if (XRSettings.enabled && Time.time - this.LastEditedCameraScaleTime > 5f)
			{
				this.LastEditedCameraScaleTime = Time.time;
				if (Mathf.Abs(XRSettings.eyeTextureResolutionScale - PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VRRenderScale")) > 0.001f)
				{
					XRSettings.eyeTextureResolutionScale = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VRRenderScale");
				}
			}
			Camera[] localPawnCameras = this.LocalPawnCameras;
			for (int j = 0; j < localPawnCameras.Length; j++)
			{
				Camera camera3 = localPawnCameras[j];
				if (camera3 != null)
				{
					camera3.layerCullSpherical = PLCameraSystem.Instance.CurrentCameraMode.GetLayerCullSpherical(false);
					if (PLTabMenu.Instance.Starmap.IsActive)
					{
						if (!XRSettings.enabled)
						{
							camera3.cullingMask = 32;
						}
						else
						{
							camera3.cullingMask = 16777248;
						}
					}
					else if (PLCameraSystem.Instance.CurrentCameraMode.IsLocalPawnLayerEnabled() && !flag2)
					{
						// OR-ing 32 keeps that bit on whatever mask the mode supplies.
						camera3.cullingMask = (PLCameraSystem.Instance.CurrentCameraMode.GetLocalPawnCameraCullingMask() | 32);
					}
					else
					{
						camera3.cullingMask = 0;
					}
					// The appearance and class menus add bit 128 and take the menu's field of
					// view, even in VR or with OverrideFOV off.
					if (PLUIPawnAppearanceMenu.Instance.Visuals.activeSelf || PLUIClassSelectionMenu.Instance.Visuals.activeSelf)
					{
						camera3.cullingMask |= 128;
						camera3.fieldOfView = PLUIPawnAppearanceMenu.Instance.GetTargetFOVForMenu();
					}
					else if (!XRSettings.enabled && this.OverrideFOV)
					{
						camera3.fieldOfView = PLCameraSystem.Instance.CurrentCameraMode.GetFOV(false);
					}
					float nearClip2 = 0f;
					float farClip2 = 0f;
					PLCameraSystem.Instance.CurrentCameraMode.GetLocalPawnLayerClipRanges(out nearClip2, out farClip2);
					camera3.nearClipPlane = nearClip2;
					camera3.farClipPlane = farClip2;
				}
			}
			// The player's current interior atmosphere wins over the pawn's MyCurrentTLI; with
			// neither, atmoSettings stays null.
			AtmoSettings atmoSettings = null;
			if (PLNetworkManager.Instance.ViewedPawn != null)
			{
				if (PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior != null)
				{
					atmoSettings = PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior.AtmoSettings;
				}
				else if (PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI != null)
				{
					atmoSettings = PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.AtmoSettings;
				}
			}
			PLPostProcessDistort[] postProcessDistort = this.PostProcessDistort;
			for (int i = 0; i < postProcessDistort.Length; i++)
			{
				PLPostProcessDistort plpostProcessDistort = postProcessDistort[i];
				if (plpostProcessDistort != null)
				{
					// The defaults of temperature 1 and no acid leave distortion off in VR or when
					// there is no atmosphere.
					float num5 = 1f;
					bool flag3 = false;
					if (PLNetworkManager.Instance.ViewedPawn != null && atmoSettings != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && !XRSettings.enabled)
					{
						num5 = atmoSettings.CalculateTempAtPosition(PLNetworkManager.Instance.ViewedPawn.transform.position, PLNetworkManager.Instance.ViewedPawn.GetPlayer());
						flag3 = atmoSettings.CalculateAcidAtPosition(PLNetworkManager.Instance.ViewedPawn.transform.position, PLNetworkManager.Instance.ViewedPawn.GetPlayer());
					}
					plpostProcessDistort.enabled = (flag3 || num5 > 1.5f);
					// Distortion rises 0.1 per temperature unit above 1.5: temperature 4 gives
					// 0.25, and 11.5 or more gives the maximum of 1. Acid adds 0.025 on top, even
					// when the heat term is 0.
					plpostProcessDistort.DistortAmt = Mathf.Clamp01((num5 - 1.5f) * 0.1f);
					if (flag3)
					{
						plpostProcessDistort.DistortAmt += 0.025f;
					}
				}
			}
			PLPostProcessVignette[] postProcessVignette = this.PostProcessVignette;
			for (int i = 0; i < postProcessVignette.Length; i++)
			{
				PLPostProcessVignette plpostProcessVignette = postProcessVignette[i];
				if (plpostProcessVignette != null)
				{
					plpostProcessVignette.VignetteSaturation = PLCameraSystem.Instance.CurrentCameraMode.GetVignetteSaturation();
					// Brightness adds half its value to the mode's exposure boost, capped at 0.5.
					float num6 = PLCameraSystem.Instance.CurrentCameraMode.GetExposureBoost() + Mathf.Clamp(PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("Brightness") * 0.5f, 0f, 0.5f);
					float num7 = PLCameraSystem.Instance.CurrentCameraMode.GetVignetteAmount();
					Color color = PLCameraSystem.Instance.CurrentCameraMode.GetVignetteColor();
					float num8 = PLCameraSystem.Instance.CurrentCameraMode.GetVignetteSize();
					if (PLEncounterManager.Instance.PlayerShip != null && PLServer.Instance != null)
					{
						long num9 = PLServer.Instance.GetEstimatedServerMs() - (long)PLEncounterManager.Instance.PlayerShip.LastBeginBlindWarpServerTime;
						float x = num9 * 0.001f;
						// The blind-warp penalty starts at -5 and fades quadratically over about
						// 0.83 s. At x = 0.5 it is -5·(1-0.6)² = -0.8, and a start time in the
						// future clamps to the full -5.
						num6 += -5f * Mathf.Pow(1f - Mathf.Clamp01(x * 1.2f), 2f);
					}
					if (XRSettings.enabled && PLNetworkManager.Instance.MyLocalPawn != null && PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("MotionVignette") == "1")
					{
						// Linear and angular speed are measured against the pose stored at the end
						// of the previous frame. For example, 1 m/s and 3°/s give 0.3 + 0.3 = 0.6,
						// which darkens the exposure, widens and strengthens the vignette, and
						// pulls its colour toward black.
						float num10 = (PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameraOffset.position - this.lastCameraPosition).magnitude / Time.smoothDeltaTime;
						float num11 = Quaternion.Angle(PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameraOffset.rotation, this.lastCameraRotation) / Time.smoothDeltaTime;
						float num12 = Mathf.Clamp01(num10 * 0.3f + num11 * 0.1f);
						num6 -= num12;
						num8 += num12;
						num7 += num12 * 1.5f;
						color = Color.Lerp(color, Color.black, num12);
						// Motion can push exposure below zero, so it is floored here.
						if (num6 < 0f)
						{
							num6 = 0f;
						}
					}
					// The local pawn counts as cloaked if its ship's cloaking system is active or
					// the pawn itself is Cloaked.
					bool flag4 = PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip.GetIsCloakingSystemActive();
					flag4 |= (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.Cloaked);
					if (XRSettings.enabled)
					{
						num8 *= 4f;
					}
					else if (flag4)
					{
						float num13 = color.r + color.g + color.b;
						if (num13 < 0.02f)
						{
							color = Color.blue;
							num8 = 0.8f;
							num7 = Mathf.Max(num7, 0.8f);
						}
					}
					// All four vignette values ease toward their targets at clamp01(dt·11), about
					// 0.18 per frame at 60 fps, and they snap once a frame takes roughly 0.09 s.
					plpostProcessVignette.ExposureBoost = Mathf.Lerp(plpostProcessVignette.ExposureBoost, num6, Mathf.Clamp01(Time.deltaTime * 11f));
					plpostProcessVignette.VignetteAmount = Mathf.Lerp(plpostProcessVignette.VignetteAmount, num7, Mathf.Clamp01(Time.deltaTime * 11f));
					plpostProcessVignette.VignetteColor = Color.Lerp(plpostProcessVignette.VignetteColor, color, Mathf.Clamp01(Time.deltaTime * 11f));
					plpostProcessVignette.VignetteSize = Mathf.Lerp(plpostProcessVignette.VignetteSize, num8, Mathf.Clamp01(Time.deltaTime * 11f));
				}
			}
		}
		// Stored after all the camera work and outside the earlier PLCameraSystem block, so next
		// frame's motion vignette compares against this frame's pose. It is skipped while
		// PLCameraSystem.Instance does not exist.
		if (PLCameraSystem.Instance != null)
		{
			this.lastCameraPosition = PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameraOffset.position;
			this.lastCameraRotation = PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameraOffset.rotation;
		}
	}

	public SENaturalBloomAndDirtyLens[] MyBlooms;

	public SunShafts[] MySunShafts;

	public SunShafts[] MyLateSunShafts;

	public AntiAliasing[] MyAntiAliasingEffects;

	public PLPostProcessFog[] MyFogEffects;

	public PLPostProcessFog[] MyLateFogEffects;

	public PLPostProcessDoubleVision MyDoubleVisionEffect;

	public PLPostProcessFog MyWarpCameraFogEffect;

	public Skybox[] Skyboxes;

	/// <summary>
	/// Null entries are skipped in Update.
	/// </summary>
	public Camera[] LocalPawnCameras;

	public Transform LocalPawnCameraOffset;

	public Transform MainCameraOffset;

	public Component[] LocalPawnFlareLayers;

	public Camera[] MainCameras;

	public Camera[] WarpCameras;

	public Camera OutsideWorldUI_Camera;

	public Component[] MainCameraFlareLayers;

	public PLPostProcessVignette[] PostProcessVignette;

	public Bloom[] MyUnityBlooms;

	public SSAOPro[] MySSAOEffects;

	public PLPostProcessDistort[] PostProcessDistort;

	public PLPostProcessFluffyBiscuit FBPostProcess;

	public PLPostProcessFluffyBiscuit LateFBPostProcess;

	/// <summary>
	/// When false, main and local-pawn field of view is left alone outside the appearance and class
	/// menus.
	/// </summary>
	protected bool OverrideFOV = true;

	private bool bloomFromFinalCameraHasBeenSetup;

	/// <summary>
	/// Time of the last VR render-scale check, used to space the checks 5 seconds apart.
	/// </summary>
	private float LastEditedCameraScaleTime;

	/// <summary>
	/// Starts at 1 and is eased toward the frame-rate based scale in Update.
	/// </summary>
	private float CurrentAutoRenderScaleSmoothed = 1f;

	/// <summary>
	/// The previous frame's offset pose, read by the motion vignette to compute speed.
	/// </summary>
	private Vector3 lastCameraPosition;

	private Quaternion lastCameraRotation;
}
