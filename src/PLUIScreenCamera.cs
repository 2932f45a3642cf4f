/*
 * Throttles a screen camera. When the options and the camera mode exist, it renders with its
 * original culling mask only if the chosen frame interval has passed and the mode shows the
 * interior. Otherwise it culls every layer and skips clearing.
 */
using UnityEngine;

public class PLUIScreenCamera : MonoBehaviour
{
	public UIPanel RootPanel;
	private float LastRenderScreenTextureTime;
	private int cameraCullingMask;

	void Start()
	{
		// Keeps the configured culling mask so it can be restored after frames where it is set to
		// 0.
		cameraCullingMask = GetComponent<Camera>().cullingMask;
	}

	void LateUpdate()
	{
		if (PLXMLOptionsIO.Instance != null && PLCameraSystem.Instance != null && PLCameraSystem.Instance.CurrentCameraMode != null)
		{
			if (Time.time - LastRenderScreenTextureTime >= GetMinDelayRenderTime(PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ScreensFrameRateLimitSelector")) && PLCameraSystem.Instance.CurrentCameraMode.ShouldShowInterior())
			{
				GetComponent<Camera>().cullingMask = cameraCullingMask;
				GetComponent<Camera>().clearFlags = CameraClearFlags.Color;

				LastRenderScreenTextureTime = Time.time;
			}
			else
			{
				GetComponent<Camera>().cullingMask = 0;
				GetComponent<Camera>().clearFlags = CameraClearFlags.Nothing;
			}
		}
	}

	/// <summary>
	/// Maps the selector to a minimum number of seconds between renders. For example, 3 gives 1/30
	/// ≈ 0.033 s. The values -1 and 0, and any other unknown value, give -0.1, which any elapsed
	/// time exceeds, so rendering is not throttled.
	/// </summary>
	public static float GetMinDelayRenderTime(int inFrameRate)
	{
		float result = 0.5f;

		switch (inFrameRate)
		{
			case -1:
			case 0:
			default:
				result = -0.1f;
				break;
			case 1:
				result = 1.0f / 120.0f;
				break;
			case 2:
				result = 1.0f / 60.0f;
				break;
			case 3:
				result = 1.0f / 30.0f;
				break;
			case 4:
				result = 1.0f / 15.0f;
				break;
		}

		return result;
	}
}
