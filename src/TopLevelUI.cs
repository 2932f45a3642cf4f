/*
 * Keeps the root UI canvas matched to XR state each frame. With XR enabled it is world-space with
 * its scaler off and a 0.002 scale; otherwise it is a screen-space overlay with the scaler on. It
 * also hides the canvas along with the in-game UI and shows the crosshair only while the cursor is
 * locked. Awake publishes Instance for other code.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;

public class TopLevelUI : MonoBehaviour
{
	private void Awake()
	{
		TopLevelUI.Instance = this;
	}

	private void Start()
	{
		this.NonScaledUIRoot = base.GetComponent<Canvas>();
		this.NonScaledUIRootScaler = base.GetComponent<CanvasScaler>();
	}

	public void LastMinuteVRPositioning()
	{
		// Places the canvas VRUIDepth * 1.2 units in front of the UI attach point, with the attach
		// point's rotation.
		base.transform.position = PLInGameUI.Instance.UIAttach.position + PLInGameUI.Instance.UIAttach.forward * PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VRUIDepth") * 1.2f;
		base.transform.rotation = PLInGameUI.Instance.UIAttach.rotation;
	}

	private void Update()
	{
		bool vrEnabled = XRSettings.enabled;
		// The render mode is changed only when it disagrees with the XR flag.
		if (vrEnabled != (this.NonScaledUIRoot.renderMode == RenderMode.WorldSpace))
		{
			if (vrEnabled)
			{
				this.NonScaledUIRoot.renderMode = RenderMode.WorldSpace;
				this.NonScaledUIRootScaler.enabled = false;
			}
			else
			{
				this.NonScaledUIRoot.renderMode = RenderMode.ScreenSpaceOverlay;
				this.NonScaledUIRootScaler.enabled = true;
			}
		}
		this.NonScaledUIRoot.enabled = !PLInGameUI.Instance.UIIsHidden;
		this.Crosshair.enabled = (Cursor.lockState == CursorLockMode.Locked && !PLInGameUI.Instance.UIIsHidden);
		if (vrEnabled)
		{
			// Reapplied every frame while XR is enabled.
			this.NonScaledUIRoot.transform.localScale = Vector3.one * 0.002f;
		}
	}

	public static TopLevelUI Instance;

	private Canvas NonScaledUIRoot;

	private CanvasScaler NonScaledUIRootScaler;

	public Image Crosshair;
}
