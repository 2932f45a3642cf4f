/*
 * A base camera mode whose virtual queries describe how cameras should render: layer visibility,
 * clip planes, culling masks, field of view, skybox and post effects. Most queries defer to the
 * current encounter object from PLEncounterManager.Instance.GetCPEI() and fall back to built-in
 * defaults when the manager or that object is null. The vignette and exposure getters read the
 * viewed pawn's lerped values, which other code such as the atrium heal raises. BeginMode, EndMode
 * and Tick do nothing here and are meant for derived modes to override.
 */
using UnityEngine;

public class PLCameraMode
{
	public virtual void BeginMode(PLCameraSystem inSys)
	{
	}

	public virtual void EndMode(PLCameraSystem inSys)
	{
	}

	public virtual bool ShouldShowInterior()
	{
		return false;
	}

	/// <summary>
	/// Flares are occluded exactly when the interior is hidden, so overriding ShouldShowInterior
	/// changes both.
	/// </summary>
	public virtual bool ShouldOccludeFlaresOnExteriorRaycastLayer()
	{
		return !this.ShouldShowInterior();
	}

	public virtual bool IsMainCameraLayerEnabled()
	{
		// True when there is no encounter manager or no current encounter; otherwise the encounter
		// decides.
		return !(PLEncounterManager.Instance != null) || PLEncounterManager.Instance.GetCPEI() == null || PLEncounterManager.Instance.GetCPEI().IsMainCameraLayerEnabled();
	}

	public virtual bool IsLocalPawnLayerEnabled()
	{
		return !(PLEncounterManager.Instance != null) || PLEncounterManager.Instance.GetCPEI() == null || PLEncounterManager.Instance.GetCPEI().IsLocalPawnLayerEnabled();
	}

	public virtual void GetMainCameraLayerClipRanges(out float outNearPlane, out float outFarPlane)
	{
		if (PLEncounterManager.Instance != null && PLEncounterManager.Instance.GetCPEI() != null)
		{
			// The out parameters must be assigned on every path, so the encounter's values are
			// read into locals and copied as they are. The fallback is 0.5 to 35000.
			float num = 0f;
			float num2 = 0f;
			PLEncounterManager.Instance.GetCPEI().GetMainCameraLayerClipRanges(out num, out num2);
			outNearPlane = num;
			outFarPlane = num2;
		}
		else
		{
			outNearPlane = 0.5f;
			outFarPlane = 35000f;
		}
	}

	public virtual void GetLocalPawnLayerClipRanges(out float outNearPlane, out float outFarPlane)
	{
		if (PLEncounterManager.Instance != null && PLEncounterManager.Instance.GetCPEI() != null)
		{
			float num = 0f;
			float num2 = 0f;
			PLEncounterManager.Instance.GetCPEI().GetLocalPawnLayerClipRanges(out num, out num2);
			outNearPlane = num;
			outFarPlane = num2;
		}
		else
		{
			// The local pawn fallback is a much shorter 0.02 to 200 range, for close-up rendering.
			outNearPlane = 0.02f;
			outFarPlane = 200f;
		}
	}

	public virtual int GetMainCameraLayerCullingMask()
	{
		// The mask is chosen in order of priority: the encounter's override, then the on-planet
		// mask for the viewed player, then the warp mask, then the default.
		if (PLEncounterManager.Instance != null && PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().ShouldOverrideMainCameraCullingLayer())
		{
			return PLEncounterManager.Instance.GetCPEI().MainCameraCullingLayerOverride();
		}
		if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet)
		{
			return -2147466240;
		}
		// PLEncounterManager.Instance is checked for null before its player ship is read.
		if (PLEncounterManager.Instance != null && PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.WarpObjectAlpha >= 0.99f)
		{
			// Used once the player ship's warp alpha reaches 0.99; this mask differs from the
			// fallback only in bit 0.
			return 39325696;
		}
		return 39325697;
	}

	public virtual int GetLocalPawnCameraCullingMask()
	{
		if (PLEncounterManager.Instance != null && PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().ShouldOverrideLocalPawnCameraCullingLayer())
		{
			return PLEncounterManager.Instance.GetCPEI().LocalPawnCameraCullingLayerOverride();
		}
		if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet)
		{
			return 16777472;
		}
		return 16820482;
	}

	public virtual float GetFOV(bool isMainCamera)
	{
		// Reads the "FieldOfView" option as an integer, and uses the same value for both cameras
		// because isMainCamera is ignored.
		return PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("FieldOfView");
	}

	public virtual bool GetLayerCullSpherical(bool isMainCamera)
	{
		return true;
	}

	public virtual Material GetSkyboxMaterial()
	{
		if (PLEncounterManager.Instance != null && PLEncounterManager.Instance.GetCPEI() != null)
		{
			return PLEncounterManager.Instance.GetCPEI().GetSkyboxMaterial();
		}
		return PLGlobal.Instance.MainMenuSkyboxMaterial;
	}

	public float GetVignetteAmount()
	{
		if (PLNetworkManager.Instance.ViewedPawn != null)
		{
			// Scaled by 0.6, so the atrium's cap of 5 gives at most 3.0. Without a viewed pawn,
			// these getters return neutral values: amount 0, size 1, black, saturation 1.
			return PLNetworkManager.Instance.ViewedPawn.LerpedVignetteAmount * 0.6f;
		}
		return 0f;
	}

	public float GetVignetteSize()
	{
		if (PLNetworkManager.Instance.ViewedPawn != null)
		{
			return PLNetworkManager.Instance.ViewedPawn.LerpedVignetteSize;
		}
		return 1f;
	}

	public Color GetVignetteColor()
	{
		if (PLNetworkManager.Instance.ViewedPawn != null)
		{
			return PLNetworkManager.Instance.ViewedPawn.LerpedVignetteColor;
		}
		return Color.black;
	}

	public float GetVignetteSaturation()
	{
		if (PLNetworkManager.Instance.ViewedPawn != null)
		{
			return PLNetworkManager.Instance.ViewedPawn.LerpedSaturationAmount;
		}
		return 1f;
	}

	public float GetExposureBoost()
	{
		// An encounter's exposure override takes priority over the viewed pawn's value.
		if (PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().ShouldOverrideExposureBoost())
		{
			return PLEncounterManager.Instance.GetCPEI().OverrideExposureBoost();
		}
		if (PLNetworkManager.Instance.ViewedPawn != null)
		{
			return PLNetworkManager.Instance.ViewedPawn.LerpedExposureBoost;
		}
		return 0f;
	}

	public virtual void UpdateCameraSystem(PLCameraSystem inSys)
	{
		inSys.SetCurrentTransformBoth(null);
		if (inSys.CurrentSubSystem != null)
		{
			foreach (Camera camera in inSys.CurrentSubSystem.MainCameras)
			{
			}
			foreach (Camera camera2 in inSys.CurrentSubSystem.LocalPawnCameras)
			{
			}
		}
	}

	public virtual Camera GetACamera(PLCameraSystem inSys)
	{
		return inSys.CurrentSubSystem.LocalPawnCameras[0];
	}

	public virtual void Tick(PLCameraSystem inSys)
	{
	}

	public virtual bool ShouldShowLateFog()
	{
		return true;
	}

	public virtual bool ShouldShowLateSunShafts()
	{
		return false;
	}

	/// <summary>
	/// "None" identifies the base mode; derived modes return their own string.
	/// </summary>
	public virtual string GetModeString()
	{
		return "None";
	}

	/// <summary>
	/// These per-mode flags all default to true; derived modes or callers turn them off.
	/// </summary>
	public bool BloomEnabledInThisMode = true;

	public bool OutlinesEnabledInThisMode = true;

	public bool SunShaftsEnabledInThisMode = true;

	public bool ShouldInheritRotation = true;
}
