/*
 * Provides a free-fly camera that can record a start and an end pose and then play a move between
 * them. Tick flies the camera from view and movement input, stores the start and end poses on
 * item8 and item9, and toggles playback when item7 is released. UpdateCameraSystem places the
 * camera at the current pose, expressed relative to the viewed pawn's ship when it has one. The
 * scroll wheel scales both flying speed and playback rate.
 */
using UnityEngine;

public class PLCameraMode_Scripted : PLCameraMode_GameBase
{
    /// <summary>
    /// Current world pose. BeginMode seeds it from the viewed pawn's camera, so flight starts from
    /// that view.
    /// </summary>
    private Vector3 CurrentPos;

    private Quaternion CurrentRot;

    private float x;

    private float y;

    private bool IsPlayingBack;

    private float PlaybackAlpha;

    private Vector3 Playback_StartPos;

    private Quaternion Playback_StartRot;

    private Vector3 Playback_EndPos;

    private Quaternion Playback_EndRot;

    /// <summary>
    /// Tick clamps this to 1..5, and each unit of scroll changes it by 0.1.
    /// </summary>
    private float Speed = 1f;

    public override void BeginMode(PLCameraSystem inSys)
    {
        base.BeginMode(inSys);
        if (PLNetworkManager.Instance.ViewedPawn != null)
        {
            CurrentPos = PLNetworkManager.Instance.ViewedPawn.PawnCamera.transform.position;
            CurrentRot = PLNetworkManager.Instance.ViewedPawn.PawnCamera.transform.rotation;
        }
    }

    public override string GetModeString()
    {
        if (!IsPlayingBack)
        {
            return "Scripted";
        }
        else
        {
            // During playback the mode reports "LocalPawn" instead of "Scripted".
            return "LocalPawn";
        }
    }

    public override void Tick(PLCameraSystem inSys)
    {
        base.Tick(inSys);
        Speed += PLInput.Instance.GetAxis(PLInput.EInputActionName.mouse_scrollwheel) * 0.1f;
        Speed = Mathf.Clamp(Speed, 1f, 5f);
        if (!IsPlayingBack)
        {
            float axis = PLInput.Instance.GetAxis(PLInput.EInputActionName.view_x);
            float axis2 = PLInput.Instance.GetAxis(PLInput.EInputActionName.view_y) * -1f;
            x += axis;
            y += axis2;
            CurrentRot = Quaternion.Euler(y, x, 0f);
            // Each input moves the camera at Speed × 5 units per second along its own forward,
            // right and up axes; e.g. Speed 2 gives 10 units per second. The roll keys drive
            // vertical movement.
            CurrentPos += (CurrentRot * Vector3.forward).normalized * Speed * 5f * Time.deltaTime * PLInput.GetVirtualAxis(PLInput.EInputActionName.move_forward, PLInput.EInputActionName.move_back, PLInput.EInputActionName.blank);
            CurrentPos += (CurrentRot * Vector3.right).normalized * Speed * 5f * Time.deltaTime * PLInput.GetVirtualAxis(PLInput.EInputActionName.move_right, PLInput.EInputActionName.move_left, PLInput.EInputActionName.blank);
            CurrentPos += (CurrentRot * Vector3.up).normalized * Speed * 5f * Time.deltaTime * PLInput.GetVirtualAxis(PLInput.EInputActionName.flight_roll_right, PLInput.EInputActionName.flight_roll_left, PLInput.EInputActionName.blank);
            if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.item8))
            {
                Playback_StartPos = CurrentPos;
                Playback_StartRot = CurrentRot;
            }
            if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.item9))
            {
                Playback_EndPos = CurrentPos;
                Playback_EndRot = CurrentRot;
            }
            // Releasing item7 starts playback from progress 0; pressing does nothing.
            if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.item7))
            {
                IsPlayingBack = true;
                PlaybackAlpha = 0f;
            }
        }
        else
        {
            if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.item7))
            {
                IsPlayingBack = false;
            }
            // Progress advances at Speed × 0.1 per second, so at Speed 1 the move takes 10 s.
            // Playback runs on to 1.5, holding the end pose for the last 5 s before free flight
            // resumes.
            PlaybackAlpha += Speed * Time.deltaTime * 0.1f;
            if (PlaybackAlpha > 1.5f)
            {
                IsPlayingBack = false;
            }
            CurrentPos = Vector3.Lerp(Playback_StartPos, Playback_EndPos, Mathf.Clamp01(PlaybackAlpha));
            CurrentRot = Quaternion.Slerp(Playback_StartRot, Playback_EndRot, Mathf.Clamp01(PlaybackAlpha));
        }
    }

    public override bool ShouldShowInterior()
    {
        return true;
    }

    public override void UpdateCameraSystem(PLCameraSystem inSys)
    {
        inSys.CurrentTransformNear = null;
        // ViewedPawn may be null, in which case the camera uses world space.
        if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn != PLNetworkManager.Instance.MyLocalPawn)
        {
            PLPlayer player = PLNetworkManager.Instance.ViewedPawn.GetPlayer();
            if (player != null)
            {
                // The spectating banner appears only when viewing a pawn other than the local one.
                PLGlobal.Instance.SetBottomInfo("spectating " + player.GetPlayerName(false), string.Empty);
            }
        }
        // In the ship branch these near offsets stay in effect, and only the far offsets are
        // replaced.
        inSys.SetCurrentTransformPositionOffsetBoth(CurrentPos);
        inSys.SetCurrentTransformRotationOffsetBoth(CurrentRot);
        if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip != null)
        {
            inSys.CurrentTransformFar = PLNetworkManager.Instance.ViewedPawn.CurrentShip.Exterior.transform;
            // The far offset is CurrentPos converted into the ship's dynamic interior space,
            // paired with the ship exterior as the far transform.
            Vector3 vector = PLNetworkManager.Instance.ViewedPawn.CurrentShip.InteriorDynamic.transform.InverseTransformPoint(CurrentPos);
            inSys.CurrentTransformPositionOffsetFar = vector;
            inSys.CurrentTransformRotationOffsetFar = CurrentRot;
        }
        else
        {
            inSys.SetCurrentTransformBoth(null);
            inSys.SetCurrentTransformPositionOffsetBoth(CurrentPos);
            inSys.SetCurrentTransformRotationOffsetBoth(CurrentRot);
        }
    }
}
