/*
 * Turns this transform for on-foot look from mouse and joystick input. It uses yaw from the
 * horizontal axis, or pitch from the vertical axis when IsVerticalMouseLook is set. Update adds to
 * rotationX and rotationY only while local input is enabled and no menu, starmap, container, shop,
 * order menu or help overlay blocks it, and it writes localEulerAngles every frame. With XR on,
 * the head anchor's angle is used instead of the accumulated value.
 */
using UnityEngine;
public class PLMouseLook : MonoBehaviour
{
    public PLMouseLook.RotationAxes axes;
    private float rotationY;
    private float rotationX;
    public bool LocalInputEnabled;
    public bool IsVerticalMouseLook;
    public float minimumX = -360f;
    public float maximumX = 360f;
    public float minimumY = -60f;
    public float maximumY = 60f;
    public float RotationX
    {
        get
        {
            return this.rotationX;
        }
        set
        {
            this.rotationX = value;
        }
    }
    public float RotationY
    {
        get
        {
            return this.rotationY;
        }
        set
        {
            this.rotationY = value;
        }
    }
    private void Update()
    {
        // Look is allowed while the unlock-mouse button is up, or while the local pawn's jetpack
        // is active even with that button held.
        bool flag = !PLInput.Instance.GetButton(PLInput.EInputActionName.unlock_mouse) || (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.MyController != null && PLNetworkManager.Instance.MyLocalPawn.MyController.JetpackActive);
        if (this.LocalInputEnabled && flag && PLInput.Instance != null && !PLInput.Instance.GetButton(PLInput.EInputActionName.order_menu) && !PLInput.Instance.GetButton(PLInput.EInputActionName.show_help_tips) && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLCameraSystem.Instance != null && PLCameraSystem.Instance.CurrentCameraMode != null && PLCameraSystem.Instance.CurrentCameraMode.ShouldShowInterior() && !PLTabMenu.Instance.Starmap.IsActive && PLTabMenu.Instance.TargetContainer == null && PLTabMenu.Instance.ItemShopMenu.GetTraderInfo() == null && !PLTabMenu.Instance.IsDisplayingOrderMenu())
        {
            // The stored sensitivity maps from 0.1 to 5 and is scaled by 0.4. A setting of 0.5
            // gives 0.4 × 2.55 = 1.02.
            float num = 0.4f * Mathf.Lerp(0.1f, 5f, PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("MouseSensitivity_Foot"));
            float num2 = PLInput.Instance.GetAxis(PLInput.EInputActionName.view_x) * num + PLInput.Instance.GetAxis(PLInput.EInputActionName.joystick_view_x) * PLInput.Instance.JoystickSensitivity();
            float num3 = PLInput.Instance.GetAxis(PLInput.EInputActionName.view_y) * num + PLInput.Instance.GetAxis(PLInput.EInputActionName.joystick_view_y) * PLInput.Instance.JoystickSensitivity();
            // In Rift mode vertical input is dropped.
            if (PLCameraSystem.Instance != null && PLCameraSystem.Instance.RiftModeIsEnabled())
            {
                num3 = 0f;
            }
            // Accepts both "True" and "true".
            if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Foot") == bool.TrueString || PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Foot") == "true")
            {
                num3 *= -1f;
            }
            if (this.axes == PLMouseLook.RotationAxes.MouseX)
            {
                num3 = 0f;
            }
            if (this.axes == PLMouseLook.RotationAxes.MouseY)
            {
                num2 = 0f;
            }
            // Under XR, vertical input is not accumulated.
            if (!global::UnityEngine.XR.XRSettings.enabled)
            {
                // Acceleration term. An input of 5 adds 0.5 × 5 = 2.5 more, and inputs of 10 or
                // more double the step. It is added only when RawMouseInput is 0.
                float num4 = Mathf.Clamp(num3 * 0.1f, -1f, 1f) * Mathf.Abs(num3);
                this.rotationY += num3;
                if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("RawMouseInput") == 0)
                {
                    this.rotationY += num4;
                }
                this.rotationY = Mathf.Clamp(this.rotationY, this.minimumY, this.maximumY);
            }
            float num5 = Mathf.Clamp(num2 * 0.1f, -1f, 1f) * Mathf.Abs(num2);
            this.rotationX += num2;
            if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("RawMouseInput") == 0)
            {
                this.rotationX += num5;
            }
            // C# % keeps the sign, so rotationX stays strictly between -360 and 360.
            this.rotationX %= 360f;
        }
        if (this.IsVerticalMouseLook)
        {
            if (global::UnityEngine.XR.XRSettings.enabled && this.LocalInputEnabled)
            {
                base.transform.localEulerAngles = new Vector3(PLCameraSystem.GetCenterEyeAnchor().eulerAngles.x, 0f, 0f);
            }
            else
            {
                // Negated, so a positive rotationY pitches upward.
                base.transform.localEulerAngles = new Vector3(-this.rotationY, 0f, 0f);
            }
        }
        else if (global::UnityEngine.XR.XRSettings.enabled && this.LocalInputEnabled)
        {
            base.transform.localEulerAngles = new Vector3(0f, PLCameraSystem.GetCenterEyeAnchor().eulerAngles.y, 0f);
        }
        else
        {
            base.transform.localEulerAngles = new Vector3(0f, this.rotationX, 0f);
        }
    }
    private void Start()
    {
        if (base.GetComponent<Rigidbody>())
        {
            base.GetComponent<Rigidbody>().freezeRotation = true;
        }
        // Overrides the inspector limits with ±80 degrees.
        this.minimumY = -80f;
        this.maximumY = 80f;
    }
    public enum RotationAxes
    {
        MouseXAndY,
        MouseX,
        MouseY
    }
}
