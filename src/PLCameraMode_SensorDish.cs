/*
 * Lets the player aim a ship's sensor dish and tractor beam with view input. Tick turns mouse and
 * joystick input into Euler angles held in eRot, and handles hold-to-zoom. It writes the angles to
 * the tractor-beam rotation every frame, but to the sensor-dish rotation only while the dish has
 * no target ship. UpdateCameraSystem places the camera at the ship's exterior position, facing the
 * dish rotation, or the tractor-beam rotation while a target is locked, and aligns both UI roots.
 */
using UnityEngine;

public class PLCameraMode_SensorDish : PLCameraMode_Exterior
{
    public PLShipInfo MyShipInfo;

    /// <summary>
    /// Pitch (x) and yaw (y) in degrees, kept within -180..180, with pitch limited to ±88.
    /// </summary>
    private Vector3 eRot;

    /// <summary>
    /// Set while the dish has a target. When the target is lost, the aimed angles are copied back
    /// onto the dish rotation once.
    /// </summary>
    private bool cachedHasTarget;

    public float ZoomLevel;

    public PLCameraMode_SensorDish(PLShipInfo inShip)
    {
        MyShipInfo = inShip;
    }

    public override void Tick(PLCameraSystem inSys)
    {
        base.Tick(inSys);
        if (MyShipInfo == null)
        {
            return;
        }
        // The 0..1 turret sensitivity option maps to a multiplier of 0.025..0.8, which is applied
        // to the summed input below.
        float p = Mathf.Lerp(0.025f, 0.8f, PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("MouseSensitivity_Turret"));
        float num = PLInput.Instance.GetAxis(PLInput.EInputActionName.view_x) + PLInput.Instance.GetAxis(PLInput.EInputActionName.joystick_view_x) * PLInput.Instance.JoystickSensitivity();
        float num2 = PLInput.Instance.GetAxis(PLInput.EInputActionName.view_y) + PLInput.Instance.GetAxis(PLInput.EInputActionName.joystick_view_y) * PLInput.Instance.JoystickSensitivity();
        if (PLInput.Instance.GetButton(PLInput.EInputActionName.unlock_mouse) || PLInput.Instance.GetButton(PLInput.EInputActionName.show_help_tips) || PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() > 0f || PLTabMenu.Instance.TabMenuActive)
        {
            num = 0f;
            num2 = 0f;
        }
        num *= p;
        num2 *= p;
        if (PLInput.Instance.GetButton(PLInput.EInputActionName.zoom_turret))
        {
            // Zoom ramps at 2 per second while held and falls back when released, so full zoom
            // takes half a second.
            ZoomLevel += Time.deltaTime * 2f;
        }
        else
        {
            ZoomLevel -= Time.deltaTime * 2f;
        }
        ZoomLevel = Mathf.Clamp01(ZoomLevel);
        // While untargeted, eRot is re-read from the dish each frame, so the aim follows any other
        // change to the dish rotation.
        if (MyShipInfo.SensorDishTargetShipID == -1)
        {
            if (cachedHasTarget)
            {
                cachedHasTarget = false;
                MyShipInfo.SensorDishRotation.eulerAngles = eRot;
            }
            eRot = MyShipInfo.SensorDishRotation.eulerAngles;
        }
        else
        {
            cachedHasTarget = true;
        }
        eRot.y += num;
        if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Turret") == bool.TrueString || PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Turret") == "true")
        {
            eRot.x += num2;
        }
        else
        {
            eRot.x -= num2;
        }
        // Wraps each angle into -180..180 so the pitch clamp works on signed values; e.g. an Euler
        // x of 350 read back from a quaternion becomes -10.
        if (eRot.y < -180f)
        {
            eRot.y += 360f;
        }
        if (eRot.x < -180f)
        {
            eRot.x += 360f;
        }
        if (eRot.y > 180f)
        {
            eRot.y -= 360f;
        }
        if (eRot.x > 180f)
        {
            eRot.x -= 360f;
        }
        eRot.y %= 360f;
        eRot.x = Mathf.Clamp(eRot.x, -88f, 88f);
        MyShipInfo.TractorBeamRotation = Quaternion.Euler(eRot.x, eRot.y, 0f);
        if (MyShipInfo.SensorDishTargetShipID == -1)
        {
            MyShipInfo.SensorDishRotation = MyShipInfo.TractorBeamRotation;
        }
        PLUIOutsideWorldUI.Instance.Activate();
        PLUIOutsideWorldUI.Instance.ActivateShipCrosshairHUD();
    }

    public override float GetFOV(bool isMainCamera)
    {
        // At full zoom the view is 45% of the base field of view; e.g. 60 becomes 27.
        return base.GetFOV(isMainCamera) * (1f - ZoomLevel * 0.55f);
    }

    public override void BeginMode(PLCameraSystem inSys)
    {
        base.BeginMode(inSys);
        // Aiming starts from the tractor beam's current angles. This needs MyShipInfo, which is
        // not null-checked here, unlike in Tick.
        eRot = MyShipInfo.TractorBeamRotation.eulerAngles;
    }

    public override string GetModeString()
    {
        return "SensorDish";
    }

    public override bool ShouldOccludeFlaresOnExteriorRaycastLayer()
    {
        return false;
    }

    public override void UpdateCameraSystem(PLCameraSystem inSys)
    {
        base.UpdateCameraSystem(inSys);
        inSys.CurrentTransformFar = null;
        inSys.CurrentTransformNear = null;
        // Outside this check both transforms stay null, and this method leaves the offsets
        // unchanged.
        if (MyShipInfo != null && !MyShipInfo.HasBeenDestroyed && MyShipInfo.Exterior != null)
        {
            inSys.CurrentTransformPositionOffsetFar = MyShipInfo.Exterior.transform.position;
            if (MyShipInfo.SensorDishTargetShipID == -1)
            {
                inSys.CurrentTransformRotationOffsetFar = MyShipInfo.SensorDishRotation;
            }
            else
            {
                inSys.CurrentTransformRotationOffsetFar = MyShipInfo.TractorBeamRotation;
            }
            PLUIOutsideWorldUI.Instance.SensorDishUIRoot.transform.position = MyShipInfo.Exterior.transform.position;
            PLUIOutsideWorldUI.Instance.SensorDishUIRoot.transform.rotation = MyShipInfo.SensorDishRotation;
            PLUIOutsideWorldUI.Instance.TractorBeamUIRoot.transform.position = MyShipInfo.Exterior.transform.position;
            PLUIOutsideWorldUI.Instance.TractorBeamUIRoot.transform.rotation = MyShipInfo.TractorBeamRotation;
        }
    }
}
