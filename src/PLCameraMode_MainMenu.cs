/*
 * Each update, pins both the near and far camera transforms to the main-menu camera's transform
 * with no position or rotation offset. It also switches back on any local-pawn camera that has
 * been deactivated.
 */
using UnityEngine;

public class PLCameraMode_MainMenu : PLCameraMode
{
    private PLMainMenuCamera MyMainMenuCamera;

    public PLCameraMode_MainMenu(PLMainMenuCamera inMainMenuCamera)
    {
        MyMainMenuCamera = inMainMenuCamera;
    }

    public override void BeginMode(PLCameraSystem inSys)
    {
        base.BeginMode(inSys);
    }

    public override string GetModeString()
    {
        return "MainMenu";
    }

    public override void UpdateCameraSystem(PLCameraSystem inSys)
    {
        if (MyMainMenuCamera != null)
        {
            inSys.SetCurrentTransformBoth(MyMainMenuCamera.transform);
        }
        // The offsets are reset even when no menu camera was given, so the system then sits
        // exactly on whatever transform it already had.
        inSys.SetCurrentTransformPositionOffsetBoth(Vector3.zero);
        inSys.SetCurrentTransformRotationOffsetBoth(Quaternion.identity);
        if (inSys.CurrentSubSystem != null)
        {
            Camera[] localPawnCameras = inSys.CurrentSubSystem.LocalPawnCameras;
            foreach (Camera camera2 in localPawnCameras)
            {
                if (!camera2.gameObject.activeSelf)
                {
                    camera2.gameObject.SetActive(true);
                }
            }
        }
    }
}
