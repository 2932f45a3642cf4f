/*
 * Builds on the exterior mode for a game-over shot. Each update detaches the camera from any
 * followed transform, reactivates every main and local-pawn camera, and places the camera at a
 * fixed offset from the player ship, aimed toward it. Both culling masks add a constant bit to the
 * inherited ones.
 */
using UnityEngine;

public class PLCameraMode_GameOver : PLCameraMode_Exterior
{
	public override void BeginMode(PLCameraSystem inSys)
	{
		base.BeginMode(inSys);
	}

	public override int GetMainCameraLayerCullingMask()
	{
		return base.GetMainCameraLayerCullingMask() | 33554432;
	}

	public override int GetLocalPawnCameraCullingMask()
	{
		return base.GetLocalPawnCameraCullingMask() | 16777216;
	}

	public override void UpdateCameraSystem(PLCameraSystem inSys)
	{
		base.UpdateCameraSystem(inSys);
		// With no followed transform, the offsets set below alone place the camera.
		inSys.SetCurrentTransformBoth(null);
		if (inSys.CurrentSubSystem != null)
		{
			foreach (Camera camera in inSys.CurrentSubSystem.MainCameras)
			{
				if (!camera.gameObject.activeSelf)
				{
					camera.gameObject.SetActive(true);
				}
			}
			foreach (Camera pawnCamera in inSys.CurrentSubSystem.LocalPawnCameras)
			{
				if (!pawnCamera.gameObject.activeSelf)
				{
					pawnCamera.gameObject.SetActive(true);
				}
			}
		}
		if (PLEncounterManager.Instance.PlayerShip != null)
		{
			// The target is cached, so if the player ship goes away the camera keeps aiming at its
			// last known position.
			this.m_TargetPoint = PLEncounterManager.Instance.PlayerShip.Exterior.transform.position;
		}
		inSys.SetCurrentTransformPositionOffsetBoth(this.m_TargetPoint + new Vector3(30f, 30f, 0f));
		// The aim is from the center eye anchor to the target, not from the offset point: a target
		// at (0,0,0) puts the camera at (30,30,0).
		inSys.SetCurrentTransformRotationOffsetBoth(PLGlobal.SafeLookRotation(this.m_TargetPoint - PLCameraSystem.GetCenterEyeAnchor().position));
	}

	public override string GetModeString()
	{
		return "GameOver";
	}

	private Vector3 m_TargetPoint;
}
