/*
 * Moves a ship camera that either orbits the target under view input or, in fixed mode, trails
 * behind the target and leads its turns. Each Update reapplies field of view and post-effect
 * toggles from the options, and zooms with the scroll wheel between the ship's min and max orbit
 * distances. It also accumulates yaw and pitch from view input and smooths every value through
 * several lerps. The switch_camera button toggles the mode, which starts fixed.
 */
using UnityEngine;

public class ShipOrbitCamera : MonoBehaviour
{
	private void Start()
	{
		Vector3 eulerAngles = base.transform.eulerAngles;
		// Seeds the yaw (x) and pitch (y) accumulators from the camera's starting Euler angles.
		this.x = eulerAngles.y;
		this.y = eulerAngles.x;
	}

	private void Update()
	{
		if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.switch_camera))
		{
			this.m_FixedCameraMode = !this.m_FixedCameraMode;
		}
		base.GetComponent<Camera>().fieldOfView = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("FieldOfView");
		base.GetComponent<Camera>().layerCullSpherical = true;
		if (this.PostProcessBloom != null)
		{
			this.PostProcessBloom.enabled = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessBloom") == 1);
		}
		if (this.PostProcessSunShafts != null)
		{
			this.PostProcessSunShafts.enabled = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessSunShafts") == 1);
		}
		// Scrolling up shortens the distance at 25 units per axis unit; for example, +0.1 pulls
		// the camera 2.5 units closer before clamping.
		this.distance += PLInput.Instance.GetAxis(PLInput.EInputActionName.mouse_scrollwheel) * -25f;
		this.distance = Mathf.Clamp(this.distance, this.MyShipInfo.OrbitCameraMinDistance, this.MyShipInfo.OrbitCameraMaxDistance);
		this.smoothDistance = Mathf.Lerp(this.smoothDistance, this.distance, Time.deltaTime * 3f);
		// The 0..1 sensitivity option maps linearly to 0.05..0.5, so 0.5 gives 0.275.
		float sensitivity = Mathf.Lerp(0.05f, 0.5f, PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("MouseSensitivity_Piloting"));
		float viewX = PLInput.Instance.GetAxis(PLInput.EInputActionName.view_x);
		float viewY = PLInput.Instance.GetAxis(PLInput.EInputActionName.view_y);
		if (this.target)
		{
			// The yaw direction flips when the camera is upside down, keeping horizontal input
			// consistent on screen.
			this.x += viewX * this.xSpeed * sensitivity * Mathf.Sign(Vector3.Dot(base.transform.up, Vector3.up));
			// Accepts both bool.TrueString ("True") and lower-case "true" for the invert option.
			if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Piloting") == bool.TrueString || PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Piloting") == "true")
			{
				this.y -= viewY * -sensitivity;
			}
			else
			{
				this.y -= viewY * sensitivity;
			}
			// Keeps both angles within (-360, 360); LerpAngle below takes the shortest path, so
			// the wrap causes no spin.
			this.x %= 360f;
			this.y %= 360f;
			// Smoothing speed scales with sensitivity; at 0.275 the lerp factor is 11 * deltaTime.
			this.xSmooth = Mathf.LerpAngle(this.xSmooth, this.x, Time.deltaTime * 40f * sensitivity);
			this.ySmooth = Mathf.LerpAngle(this.ySmooth, this.y, Time.deltaTime * 40f * sensitivity);
			Quaternion orbitRotation = Quaternion.Euler(this.ySmooth, this.xSmooth, 0f);
			this.posSmooth = Vector3.Lerp(this.posSmooth, this.target.position, Time.deltaTime * 5f);
			// A very slow average of raw view input, used in fixed mode to shift the look point.
			this.xAxisSmooth = Mathf.Lerp(this.xAxisSmooth, viewX, Time.deltaTime * 0.5f);
			this.yAxisSmooth = Mathf.Lerp(this.yAxisSmooth, viewY, Time.deltaTime * 0.5f);
			if (!this.m_FixedCameraMode)
			{
				base.transform.rotation = Quaternion.Slerp(base.transform.rotation, orbitRotation, Time.deltaTime * 6f);
				// Sits smoothDistance behind the smoothed target position along the orbit
				// rotation, raised 20 units along the camera's own up.
				base.transform.position = Vector3.Lerp(base.transform.position, orbitRotation * new Vector3(0f, 0f, -this.smoothDistance) + this.posSmooth + base.transform.up * 20f, Time.deltaTime * 8f);
				return;
			}
			// Fixed mode ignores accumulated yaw and pitch and places the camera behind the
			// target's own rotation.
			base.transform.position = Vector3.Lerp(base.transform.position, this.target.rotation * new Vector3(0f, 0f, -this.smoothDistance) + this.posSmooth + base.transform.up * 20f, Time.deltaTime * 8f);
			Vector3 localAngularVelocity = this.target.InverseTransformDirection(this.target.GetComponent<Rigidbody>().angularVelocity);
			// The look point is 580 units ahead of the ship, shifted up to 200 units by smoothed
			// input and by 800 units per rad/s of local angular velocity. A yaw rate of 0.1 rad/s
			// therefore shifts it 80 units sideways, and the target needs a Rigidbody for this.
			Vector3 lookDirection = this.target.position + this.target.forward * 580f + this.target.right * 200f * this.xAxisSmooth + this.target.up * 200f * this.yAxisSmooth + localAngularVelocity.x * this.target.up * -800f + localAngularVelocity.y * this.target.right * 800f - base.transform.position;
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.LookRotation(lookDirection.normalized, this.target.transform.up), Time.deltaTime * 5f);
		}
	}

	public Transform target;

	public LayerMask CollisionLayers;

	public Bloom PostProcessBloom;

	public SunShafts PostProcessSunShafts;

	private float distance = 100f;

	private float smoothDistance = 100f;

	private float x;

	private float y;

	private float xSpeed = 2f;

	private float xSmooth;

	private float ySmooth;

	public float xAxisSmooth;

	public float yAxisSmooth;

	private Vector3 posSmooth = Vector3.zero;

	public PLShipInfo MyShipInfo;

	/// <summary>
	/// Starts in fixed mode; the switch_camera button flips it.
	/// </summary>
	public bool m_FixedCameraMode = true;
}
