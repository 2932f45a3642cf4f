/*
 * Switches UI input between desktop and VR depending on XRSettings.enabled. The standalone input
 * module and graphic raycaster are enabled when XR is off, and the OVR raycaster and input module
 * when it is on. Components are looked up once in Start on this GameObject, and any that are
 * missing are skipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.XR;

public class PLInputManagerSwitcher : MonoBehaviour
{
	private PLStandaloneInputModule StandaloneInput;

	private PLGraphicRaycaster GraphicRaycaster;

	private OVRRaycaster VRRaycaster;

	private OVRInputModule VRInputModule;

	private void Start()
	{
		this.StandaloneInput = base.GetComponent<PLStandaloneInputModule>();
		this.GraphicRaycaster = base.GetComponent<PLGraphicRaycaster>();
		this.VRRaycaster = base.GetComponent<OVRRaycaster>();
		this.VRInputModule = base.GetComponent<OVRInputModule>();
	}

	/// <summary>
	/// Runs every frame, so turning XR on or off at runtime takes effect on the next frame.
	/// </summary>
	private void Update()
	{
		if (this.StandaloneInput != null)
		{
			this.StandaloneInput.enabled = !XRSettings.enabled;
		}
		if (this.GraphicRaycaster != null)
		{
			this.GraphicRaycaster.enabled = !XRSettings.enabled;
		}
		if (this.VRRaycaster != null)
		{
			this.VRRaycaster.enabled = XRSettings.enabled;
		}
		if (this.VRInputModule != null)
		{
			this.VRInputModule.enabled = XRSettings.enabled;
		}
	}
}
