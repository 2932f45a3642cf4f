/*
 * Camera mode for outside views: the local pawn camera's culling mask is empty, bloom intensity
 * drops to 0.2 on entry and each update keeps the shadow distance at 800.
 */
using UnityEngine;

public class PLCameraMode_Exterior : PLCameraMode_GameBase
{
	public override int GetLocalPawnCameraCullingMask()
	{
		return 0;
	}

	public override Camera GetACamera(PLCameraSystem inSys)
	{
		return inSys.CurrentSubSystem.MainCameras[0];
	}

	public override void BeginMode(PLCameraSystem inSys)
	{
		base.BeginMode(inSys);
		foreach (SENaturalBloomAndDirtyLens bloom in inSys.CurrentSubSystem.MyBlooms)
		{
			if (bloom != null)
			{
				bloom.bloomIntensity = 0.2f;
			}
		}
	}

	public override void UpdateCameraSystem(PLCameraSystem inSys)
	{
		base.UpdateCameraSystem(inSys);
		QualitySettings.shadowDistance = 800f;
	}
}
