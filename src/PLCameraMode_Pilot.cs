/*
 * Drives the piloting camera. Tick reads view input, scroll-wheel zoom and the switch-camera
 * button, and turns them into a smoothed offset and rotation that UpdateCameraSystem hands to the
 * camera system, with the ship exterior as the far transform. CameraMode cycles through four
 * values: modes 0 to 2 orbit the ship in different frames, while mode 3 follows the viewed pawn's
 * own camera inside the ship. BeginMode restores the camera mode and manual-control flag from
 * saved options, and EndMode writes them back, so the choice carries over between pilot sessions.
 */
using UnityEngine;
using UnityEngine.XR;

public class PLCameraMode_Pilot : PLCameraMode_Exterior
{
    public Transform target;

    public LayerMask CollisionLayers;

    public Bloom PostProcessBloom;

    public SunShafts PostProcessSunShafts;

    /// <summary>
    /// Target orbit distance set by the scroll wheel; smoothDistance eases toward it at a rate of 3
    /// per second.
    /// </summary>
    private float distance;

    private float smoothDistance;

    private float xSpeed;

    private float ySpeed;

    private float yMinLimit;

    private float yMaxLimit;

    /// <summary>
    /// Yaw (x) and pitch (y) in degrees, accumulated from view input. Tick clamps pitch to ±80.
    /// </summary>
    private float x;

    private float y;

    private float smoothTime;

    private float xSmooth;

    private float ySmooth;

    private float xVelocity;

    private float yVelocity;

    private Vector3 posSmooth;

    public int CameraMode;

    /// <summary>
    /// Named CameraMode values (CameraMode is stored as an int); 3 is the first-person view.
    /// </summary>
    public enum EPilotMode
    {
        Turret = 3,
    }

    public float xAxisSmooth;

    public float yAxisSmooth;

    /// <summary>
    /// Time of the last view input whose magnitude exceeded 0.1. Mode 2 starts recentering once
    /// this is more than 0.4 s old.
    /// </summary>
    private float LastViewInputTime;

    public PLShipInfo MyShipInfo;

    private static PLBottomRightMenuItem MyBottomMenuItem;

    private static PLBottomRightMenuSubItemTwoLines SpeedSubMenuItem;

    private static PLBottomRightMenuSubItemTwoLines CameraModeSubMenuItem;

    /// <summary>
    /// Cleared only by a Tick that has a target while the tab menu is closed, so the snap waits
    /// until the ship exterior is available.
    /// </summary>
    private bool FirstCameraPositionAssignment;

    private static PLBottomRightMenuSubItemTwoLines FlightModeSubMenuItem;

    /// <summary>
    /// Smoothed offset and rotation that UpdateCameraSystem applies as the far-transform offsets
    /// outside mode 3.
    /// </summary>
    private Vector3 TargetPosSmooth;

    private Quaternion TargetRotSmooth;

    /// <summary>
    /// Starts like the ship orbit camera (100 units out, horizontal speed 2); the first Tick snaps
    /// the camera onto the ship.
    /// </summary>
    public PLCameraMode_Pilot(PLShipInfo inShipInfo)
    {
        MyShipInfo = inShipInfo;
        distance = 100f;
        smoothDistance = 100f;
        xSpeed = 2f;
        FirstCameraPositionAssignment = true;
    }

    /// <summary>
    /// Wraps the angle once by 360 when it lies beyond ±360, then clamps it; e.g. -400 with limits
    /// -80..80 becomes -40.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
        {
            angle += 360f;
        }
        if (angle > 360f)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, min, max);
    }

    public override int GetMainCameraLayerCullingMask()
    {
        // Mode 3 keeps the base mask; every other mode ORs one extra layer bit into the main
        // camera's mask.
        if (CameraMode == 3)
        {
            return base.GetMainCameraLayerCullingMask();
        }
        return base.GetMainCameraLayerCullingMask() | 0x2000000;
    }

    public override bool ShouldShowLateSunShafts()
    {
        return true;
    }

    public override bool ShouldShowLateFog()
    {
        return false;
    }

    public override bool ShouldShowInterior()
    {
        return CameraMode == 3;
    }

    public override int GetLocalPawnCameraCullingMask()
    {
        // Mode 3 returns a fixed mask outright; other modes go through the base mask.
        if (CameraMode == 3)
        {
            return 16820482;
        }
        if (XRSettings.enabled && ShouldShowInterior())
        {
            return base.GetLocalPawnCameraCullingMask() | 0x1000000;
        }
        return base.GetLocalPawnCameraCullingMask();
    }

    public override void BeginMode(PLCameraSystem inSys)
    {
        base.BeginMode(inSys);
        inSys.SetCurrentTransformBoth(null);
        // Seeds yaw and pitch from the camera system's current orientation, so the pilot view
        // starts where the camera already points.
        Vector3 eulerAngles = inSys.transform.eulerAngles;
        x = eulerAngles.y;
        y = eulerAngles.x;
        // The piloting HUD is enabled only when a ship is assigned.
        if (MyShipInfo != null)
        {
            MyShipInfo.PilotingHUD.enabled = true;
        }
        // Restores the mode saved by EndMode; manual control is on only when the saved control
        // value is exactly 1.
        CameraMode = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PilotCameraMode");
        if (MyShipInfo != null && MyShipInfo.MyShipControl != null)
        {
            MyShipInfo.MyShipControl.m_ManualMode = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PilotControlMode") == 1;
        }
    }

    public override void EndMode(PLCameraSystem inSys)
    {
        base.EndMode(inSys);
        // The control value defaults to 0 and becomes 1 only in manual mode; it is saved only when
        // a ship control exists.
        int value = 0;
        if (MyShipInfo != null && MyShipInfo.MyShipControl != null && MyShipInfo.MyShipControl.m_ManualMode)
        {
            value = 1;
        }
        PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("PilotCameraMode", CameraMode.ToString());
        if (MyShipInfo != null && MyShipInfo.MyShipControl != null)
        {
            PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("PilotControlMode", value.ToString());
        }
        if (MyShipInfo != null && MyShipInfo.PilotingHUD != null)
        {
            MyShipInfo.PilotingHUD.enabled = false;
        }
        if (MyBottomMenuItem != null)
        {
            // The menu item is static, so hiding it here affects every pilot mode instance.
            MyBottomMenuItem.Visible = false;
        }
    }

    public override string GetModeString()
    {
        return "Pilot";
    }

    public override void Tick(PLCameraSystem inSys)
    {
        base.Tick(inSys);
        if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.switch_camera))
        {
            // The switch-camera button cycles 0, 1, 2, 3, then back to 0.
            CameraMode++;
            CameraMode %= 4;
        }
        if (MyShipInfo != null && MyShipInfo.MyShipControl != null && PLInput.Instance.GetButtonDown(PLInput.EInputActionName.unlock_mouse))
        {
            MyShipInfo.MyShipControl.ShowSectorsPilot = !MyShipInfo.MyShipControl.ShowSectorsPilot;
        }
        // Built from last frame's yaw and pitch, before this frame's input is added, so modes 1
        // and 2 lag input by one frame.
        Quaternion quaternion = Quaternion.Euler(y, x, 0f);
        if (MyShipInfo != null)
        {
            target = MyShipInfo.Exterior.transform;
            // A positive scroll moves the camera closer: each unit of scroll subtracts 25 before
            // clamping to the ship's orbit limits.
            distance += PLInput.Instance.GetAxis(PLInput.EInputActionName.mouse_scrollwheel) * -25f;
            distance = Mathf.Clamp(distance, MyShipInfo.OrbitCameraMinDistance, MyShipInfo.OrbitCameraMaxDistance);
            // With deltaTime 0.02, smoothDistance closes 6% of the remaining gap each frame.
            smoothDistance = Mathf.Lerp(smoothDistance, distance, Time.deltaTime * 3f);
            int num = 16;
            int num2 = Mathf.RoundToInt(PLReactor.GetPowerLevelOfType(MyShipInfo.MyStats, 0) * num);
            int num3 = Mathf.RoundToInt(MyShipInfo.SystemPowerLevels[0] * num);
            // The 0..1 sensitivity option maps to a multiplier of 0.05..0.5; e.g. 0.5 gives 0.275.
            float p = Mathf.Lerp(0.05f, 0.5f, PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("MouseSensitivity_Piloting"));
            // The mouse and joystick axes are summed, and only the joystick part is scaled by
            // joystick sensitivity.
            float num4 = PLInput.Instance.GetAxis(PLInput.EInputActionName.pilot_view_x) + PLInput.Instance.GetAxis(PLInput.EInputActionName.pilot_joystick_view_x) * PLInput.Instance.JoystickSensitivity();
            float num5 = PLInput.Instance.GetAxis(PLInput.EInputActionName.pilot_view_y) + PLInput.Instance.GetAxis(PLInput.EInputActionName.pilot_joystick_view_y) * PLInput.Instance.JoystickSensitivity();
            // View input is zeroed while the mouse is unlocked, help tips are held, a main menu is
            // open or the tab menu is up, so the camera holds still behind the UI.
            if (PLInput.Instance.GetButton(PLInput.EInputActionName.unlock_mouse) || PLInput.Instance.GetButton(PLInput.EInputActionName.show_help_tips) || PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() > 0f || PLTabMenu.Instance.TabMenuActive)
            {
                num4 = 0f;
                num5 = 0f;
            }
            if (Mathf.Abs(num4) > 0.1f || Mathf.Abs(num5) > 0.1f)
            {
                LastViewInputTime = Time.time;
            }
            // The bool conversion uses Unity's object check, so a destroyed exterior skips the
            // update in the same way as a null one.
            if ((bool)target && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive)
            {
                // Multiplying by the sign of the camera's up against world up flips yaw while the
                // camera is upside down, so horizontal input still turns the expected way.
                x += num4 * xSpeed * p * Mathf.Sign(Vector3.Dot(inSys.transform.up, Vector3.up));
                // Either "True" or "true" counts as inverted, which adds the vertical input
                // instead of subtracting it.
                if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Piloting") == bool.TrueString || PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Piloting") == "true")
                {
                    y -= num5 * p * -1f;
                }
                else
                {
                    y -= num5 * p;
                }
                x %= 360f;
                y = Mathf.Clamp(y, -80f, 80f);
                xSmooth = Mathf.LerpAngle(xSmooth, x, Time.deltaTime * 40f * p);
                ySmooth = Mathf.LerpAngle(ySmooth, y, Time.deltaTime * 40f * p);
                posSmooth = Vector3.Lerp(posSmooth, target.position, Time.deltaTime * 9f);
                // On the first assignment the position snaps onto the target instead of easing in
                // from the origin.
                if (FirstCameraPositionAssignment)
                {
                    posSmooth = target.position;
                }
                xAxisSmooth = Mathf.Lerp(xAxisSmooth, num4, Time.deltaTime * 0.8f);
                yAxisSmooth = Mathf.Lerp(yAxisSmooth, num5, Time.deltaTime * 0.8f);
                Vector3 vector = Vector3.zero;
                Quaternion quaternion2 = Quaternion.identity;
                // Mode 2 uses a fixed offset, smoothDistance behind and 20 units up, that is not
                // rotated by the orbit; only the view rotation follows yaw and pitch.
                if (CameraMode == 2)
                {
                    vector = Quaternion.identity * new Vector3(0f, 0f, 0f - smoothDistance) + Vector3.up * 20f;
                    quaternion2 = quaternion;
                    // After 0.4 s without view input, yaw and pitch ease back toward zero at rate
                    // 2, which recenters the chase view.
                    if (Time.time - LastViewInputTime > 0.4f)
                    {
                        x = Mathf.LerpAngle(x, 0f, Time.deltaTime * 2f);
                        y = Mathf.LerpAngle(y, 0f, Time.deltaTime * 2f);
                    }
                }
                else if (CameraMode == 1)
                {
                    // Mode 1 swings the offset around the ship by the orbit rotation itself.
                    vector = quaternion * new Vector3(0f, 0f, 0f - smoothDistance);
                    quaternion2 = quaternion;
                }
                else
                {
                    // Every other mode, 0 and also 3, lands here. It premultiplies by the inverse
                    // of the ship's rotation, removing the ship's turn from both the offset and
                    // the rotation.
                    vector = Quaternion.Inverse(target.rotation) * quaternion * new Vector3(0f, 0f, 0f - smoothDistance);
                    quaternion2 = Quaternion.Inverse(target.rotation) * quaternion;
                }
                if (FirstCameraPositionAssignment)
                {
                    TargetPosSmooth = vector;
                    TargetRotSmooth = quaternion2;
                    FirstCameraPositionAssignment = false;
                }
                else
                {
                    // Easing at 8 × deltaTime is clamped to 1, so a long frame lands exactly on
                    // the target instead of overshooting it.
                    TargetPosSmooth = Vector3.Lerp(TargetPosSmooth, vector, Mathf.Clamp01(Time.deltaTime * 8f));
                    TargetRotSmooth = Quaternion.Slerp(TargetRotSmooth, quaternion2, Mathf.Clamp01(Time.deltaTime * 8f));
                }
            }
        }
    }

    public override Camera GetACamera(PLCameraSystem inSys)
    {
        // Mode 3 returns the first local-pawn camera and every other mode the first main camera.
        // Either way, CurrentSubSystem must be set and the chosen array must not be empty.
        if (CameraMode == 3)
        {
            return inSys.CurrentSubSystem.LocalPawnCameras[0];
        }
        return inSys.CurrentSubSystem.MainCameras[0];
    }

    public override void UpdateCameraSystem(PLCameraSystem inSys)
    {
        base.UpdateCameraSystem(inSys);
        // The orbit path runs in modes 0 to 2, and also in mode 3 when there is no viewed pawn.
        if (CameraMode != 3 || PLNetworkManager.Instance.ViewedPawn == null)
        {
            if (target == null)
            {
                inSys.CurrentTransformFar = null;
            }
            else
            {
                inSys.CurrentTransformFar = target;
            }
            inSys.CurrentTransformPositionOffsetFar = TargetPosSmooth;
            inSys.CurrentTransformRotationOffsetFar = TargetRotSmooth;
            inSys.CurrentTransformNear = null;
            // With the near transform null, the near position offset takes the local pawn's world
            // position.
            if (PLNetworkManager.Instance.MyLocalPawn != null)
            {
                inSys.CurrentTransformPositionOffsetNear = PLNetworkManager.Instance.MyLocalPawn.transform.position;
            }
        }
        else
        {
            inSys.CurrentTransformNear = null;
            if (PLNetworkManager.Instance.ViewedPawn.CurrentShip != null)
            {
                inSys.CurrentTransformFar = PLNetworkManager.Instance.ViewedPawn.CurrentShip.Exterior.transform;
            }
            if (PLNetworkManager.Instance.ViewedPawn.CameraRotationPoint != null)
            {
                // Pitches the pawn's camera rotation point from its vertical mouse look, scaled
                // and negated, before its camera pose is copied into the near offsets.
                PLNetworkManager.Instance.ViewedPawn.CameraRotationPoint.transform.localRotation = Quaternion.Euler((0f - PLNetworkManager.Instance.ViewedPawn.CameraRotationScale) * PLNetworkManager.Instance.ViewedPawn.VerticalMouseLook.RotationY, 0f, 0f);
                inSys.CurrentTransformPositionOffsetNear = PLNetworkManager.Instance.ViewedPawn.PawnCamera.position;
                inSys.CurrentTransformRotationOffsetNear = PLNetworkManager.Instance.ViewedPawn.PawnCamera.rotation;
            }
            if (PLNetworkManager.Instance.ViewedPawn.CurrentShip != null)
            {
                // The far offset is the pawn's position in the ship's dynamic interior space,
                // paired with the ship exterior as the far transform.
                Vector3 vector = PLNetworkManager.Instance.ViewedPawn.CurrentShip.InteriorDynamic.transform.InverseTransformPoint(PLNetworkManager.Instance.ViewedPawn.transform.position);
                inSys.CurrentTransformPositionOffsetFar = vector;
                inSys.CurrentTransformRotationOffsetFar = PLNetworkManager.Instance.ViewedPawn.PawnCamera.rotation;
            }
            else
            {
                // Without a ship, the far offsets reset to zero and identity, but the far
                // transform keeps whatever value it already had.
                inSys.CurrentTransformPositionOffsetFar = Vector3.zero;
                inSys.CurrentTransformRotationOffsetFar = Quaternion.identity;
            }
        }
    }
}
