/*
 * Drives the view from one turret of a ship, chosen by turret ID. Tick handles hold-to-zoom, with
 * a ceiling raised by the controlling player's talent. UpdateCameraSystem reactivates all main and
 * local-pawn cameras, enables the turret HUD and attaches the camera to the turret, adding the
 * turret's camera-shake offset. EndMode turns the HUD back off.
 */
using UnityEngine;
using UnityEngine.XR;

public class PLCameraMode_Turret : PLCameraMode_Exterior
{
    private int m_TurretID;

    private PLShipInfoBase m_ShipInfo;

    public float ZoomLevel;

    public PLCameraMode_Turret(int turretID, PLShipInfoBase shipInfo)
    {
        m_TurretID = turretID;
        m_ShipInfo = shipInfo;
    }

    public override void BeginMode(PLCameraSystem inSys)
    {
        base.BeginMode(inSys);
    }

    public override void Tick(PLCameraSystem inSys)
    {
        base.Tick(inSys);
        if (PLInput.Instance.GetButton(PLInput.EInputActionName.zoom_turret))
        {
            ZoomLevel += Time.deltaTime * 2f;
        }
        else
        {
            ZoomLevel -= Time.deltaTime * 2f;
        }
        // Maximum zoom starts at 1 and rises 0.15 per level of the talent at index 30 held by the
        // player controlling this turret; e.g. 2 levels allow 1.3.
        float maxZoom = 1f;
        if (m_ShipInfo != null)
        {
            PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(m_ShipInfo.GetCurrentTurretControllerPlayerID(m_TurretID));
            if (playerFromPlayerID != null)
            {
                maxZoom = 1f + playerFromPlayerID.Talents[30] * 0.15f;
            }
            // The turret UI is activated on every tick while a ship is assigned.
            PLUITurretUI.Instance.Activate();
        }
        ZoomLevel = Mathf.Clamp(ZoomLevel, 0f, maxZoom);
    }

    public override void EndMode(PLCameraSystem inSys)
    {
        base.EndMode(inSys);
        if (m_ShipInfo != null)
        {
            PLTurret turretAtID = m_ShipInfo.GetTurretAtID(m_TurretID);
            if (turretAtID != null)
            {
                turretAtID.TurretInstance.TurretHUD.enabled = false;
            }
        }
    }

    public override float GetFOV(bool isMainCamera)
    {
        // Zoom can exceed 1 here, which narrows the view further; e.g. at 1.3 the view is 28.5% of
        // base.
        return base.GetFOV(isMainCamera) * (1f - ZoomLevel * 0.55f);
    }

    public override string GetModeString()
    {
        return "Turret";
    }

    public override bool ShouldShowLateFog()
    {
        return false;
    }

    public override bool ShouldShowLateSunShafts()
    {
        return true;
    }

    public override int GetMainCameraLayerCullingMask()
    {
        // Adds one extra layer bit to the base main-camera mask, while the local-pawn camera below
        // gets a single fixed layer bit.
        return base.GetMainCameraLayerCullingMask() | 0x2000000;
    }

    public override int GetLocalPawnCameraCullingMask()
    {
        return 16777216;
    }

    public override void UpdateCameraSystem(PLCameraSystem inSys)
    {
        base.UpdateCameraSystem(inSys);
        if (inSys.CurrentCameraMode != null)
        {
            // Re-enables any deactivated main and local-pawn cameras on every update.
            Camera[] mainCameras = inSys.CurrentSubSystem.MainCameras;
            for (int i = 0; i < mainCameras.Length; i++)
            {
                Camera camera = mainCameras[i];
                if (!camera.gameObject.activeSelf)
                {
                    camera.gameObject.SetActive(true);
                }
            }
            Camera[] localPawnCameras = inSys.CurrentSubSystem.LocalPawnCameras;
            foreach (Camera camera2 in localPawnCameras)
            {
                if (!camera2.gameObject.activeSelf)
                {
                    camera2.gameObject.SetActive(true);
                }
            }
        }
        if (m_ShipInfo != null)
        {
            PLTurret turretAtID = m_ShipInfo.GetTurretAtID(m_TurretID);
            if (turretAtID != null && turretAtID.TurretInstance != null)
            {
                turretAtID.TurretInstance.TurretHUD.enabled = true;
                // The HUD's ship comes from the encounter manager's player ship, not from
                // m_ShipInfo.
                turretAtID.TurretInstance.TurretHUD.MyShipInfo = PLEncounterManager.Instance.PlayerShip;
                turretAtID.TurretInstance.TurretHUD.MyTurret = turretAtID;
                if (XRSettings.enabled)
                {
                    // Under XR both transforms are cleared, and the near and far offsets are set
                    // in world space: 0.7 units above the turret's parent along its up axis plus
                    // the shake offset, using the parent's rotation.
                    inSys.SetCurrentTransformBoth(null);
                    inSys.CurrentTransformPositionOffsetNear = turretAtID.TurretInstance.transform.parent.position + turretAtID.fastLerpCameraShakeRot * turretAtID.fastLerpCameraShake + turretAtID.TurretInstance.transform.parent.up * 0.7f;
                    inSys.CurrentTransformRotationOffsetNear = turretAtID.TurretInstance.transform.parent.rotation;
                    inSys.CurrentTransformPositionOffsetFar = inSys.CurrentTransformPositionOffsetNear;
                    inSys.CurrentTransformRotationOffsetFar = inSys.CurrentTransformRotationOffsetNear;
                }
                else
                {
                    // Otherwise both transforms follow the turret's camera transform, offset only
                    // by the rotated shake vector.
                    inSys.SetCurrentTransformBoth(turretAtID.TurretInstance.MyCameraTransform);
                    inSys.SetCurrentTransformPositionOffsetBoth(turretAtID.fastLerpCameraShakeRot * turretAtID.fastLerpCameraShake);
                    inSys.SetCurrentTransformRotationOffsetBoth(Quaternion.identity);
                }
            }
        }
    }
}
