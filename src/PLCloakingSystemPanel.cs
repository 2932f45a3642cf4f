/*
 * Runs a two-lever cloaking panel: lever one primes the cloak, and lever two either cancels
 * priming or activates the cloak. Each frame, Update shows the ship's cloak state through lights,
 * a coral glow, a sliding gate and two particle emitters. It then casts a ray from the mouse or VR
 * pointer to catch clicks on either lever, and pulses each lever's emission while it is hovered.
 * Clicks go out as ship RPCs through PullSwitchOne and PullSwitchTwo, while the methods ending in
 * All play the lever animation and sound and change the ship state behind their own guards. Start
 * must run first, because it caches the colliders, material copies and emission modules that later
 * code uses.
 */
using UnityEngine;
using UnityEngine.XR;

public class PLCloakingSystemPanel : MonoBehaviour
{

	public Animation Switch1Animation;
	public Animation Switch2Animation;
	public Renderer CloakingLights;
	public Renderer CoralRenderer;
	public GameObject Gate;

	public ParticleSystem GatePS;
	private ParticleSystem.EmissionModule GatePSEmm;
	public ParticleSystem CenterPS;
	private ParticleSystem.EmissionModule CenterPSEmm;
	private Material CloakingLightsMat;
	private Material CoralRendererMat;
	private PLShipInfo MyShipInfo;
	private string Switch1_AnimationName = string.Empty;
	private string Switch2_AnimationName = string.Empty;

	private BoxCollider Switch1Collider;
	private BoxCollider Switch2Collider;

	private Material SwitchOneMaterial;
	private Material SwitchTwoMaterial;

	private Color SwitchOneMaterial_EmissionColorDefault;
	private Color SwitchOneMaterial_EmissionColorTarget;
	private Color SwitchTwoMaterial_EmissionColorDefault;
	private Color SwitchTwoMaterial_EmissionColorTarget;

	private float LastSwitch1PulledTime;
	private float LastSwitch2PulledTime;

	private float LastSwitchOneHoverTime;
	private float LastSwitchTwoHoverTime;

	/// <summary>
	/// Colliders are taken from the children of each switch animation, so hover and click tests
	/// follow the animated lever. The ship comes from a parent PLShipInfo, or else from a parent
	/// PLShipConnection's MyShip, and stays null if neither exists.
	/// </summary>
	private void Start()
	{
		this.Switch1Collider = this.Switch1Animation.GetComponentInChildren<BoxCollider>();
		this.Switch2Collider = this.Switch2Animation.GetComponentInChildren<BoxCollider>();

		Renderer switch1Renderer = this.Switch1Collider.GetComponent<Renderer>();
		Renderer switch2Renderer = this.Switch2Collider.GetComponent<Renderer>();


		if (switch1Renderer != null)
		{
			//Mark this instance of the material as UNIQUE, so it only affects this one object, not every einstance.
			this.SwitchOneMaterial = switch1Renderer.material;
			switch1Renderer.material = this.SwitchOneMaterial;
			this.SwitchOneMaterial_EmissionColorDefault = this.SwitchOneMaterial.GetColor("_EmissionColor");
			this.SwitchOneMaterial_EmissionColorTarget = this.SwitchOneMaterial_EmissionColorDefault;
		}
		if (switch2Renderer != null)
		{
			//Mark this instance of the material as UNIQUE, so it only affects this one object, not every einstance.
			this.SwitchTwoMaterial = switch2Renderer.material;
			switch2Renderer.material = this.SwitchTwoMaterial;
			this.SwitchTwoMaterial_EmissionColorDefault = this.SwitchTwoMaterial.GetColor("_EmissionColor");
			this.SwitchTwoMaterial_EmissionColorTarget = this.SwitchTwoMaterial_EmissionColorDefault;
		}

		this.Switch1_AnimationName = this.Switch1Animation.clip.name;
		this.Switch2_AnimationName = this.Switch2Animation.clip.name;
		// An EmissionModule is a struct handle into its particle system, so caching it once lets
		// Update switch emission by setting enabled on the cached value.
		GatePSEmm = GatePS.emission;
		CenterPSEmm = CenterPS.emission;
		this.MyShipInfo = base.GetComponentInParent<PLShipInfo>();
		if (this.MyShipInfo == null)
		{
			PLShipConnection myShipConnection = base.GetComponentInParent<PLShipConnection>();
			if (myShipConnection != null)
			{
				this.MyShipInfo = myShipConnection.MyShip;
			}
		}
		if (this.CloakingLights != null)
        {
			this.CloakingLightsMat = this.CloakingLights.material;
			this.CloakingLights.material = this.CloakingLightsMat;
		}

		if (this.CoralRenderer != null)
		{
			this.CoralRendererMat = this.CoralRenderer.material;
			this.CoralRenderer.material = this.CoralRendererMat;
		}
	}

	public PLShipInfo GetMyShip()
	{
		return MyShipInfo;
	}

	/// <summary>
	/// Broadcasts the lever-one pull to every client under the given player ID. Only the local
	/// player's own pull stamps the priming time that the 2 s guard in PullSwitchOneAll reads.
	/// </summary>
	public void PullSwitchOne( int playerID)
	{
		if (MyShipInfo != null)
        {
			MyShipInfo.photonView.RPC("CloakingSystemPanel_PullSwitchOne", PhotonTargets.All , new object[] { playerID });
		}
		if (playerID == PLNetworkManager.Instance.LocalPlayerID)
        {
			MyShipInfo.LastCloakingSystemPriming_LocalTime = Time.time;
		}
	}

	/// <summary>
	/// The RPC depends on priming progress: while priming with CloakingSystemPrimeAmt at or below
	/// 0.8, the pull cancels; otherwise, including when nothing is priming, it requests activation.
	/// For example, 0.5 sends the cancel RPC and 0.9 sends the activation RPC.
	/// </summary>
	public void PullSwitchTwo(int playerID)
	{

		if (MyShipInfo.GetIsCloakingSystemBeingPrimed() && MyShipInfo.CloakingSystemPrimeAmt <= 0.8f)

		{
			if (MyShipInfo != null)
			{
				MyShipInfo.photonView.RPC("CloakingSystemPanel_PullSwitchTwo_CancelPriming", PhotonTargets.All, new object[] { playerID });
			}
		}

		else
        {
			if (MyShipInfo != null)
			{
				MyShipInfo.photonView.RPC("CloakingSystemPanel_PullSwitchTwo", PhotonTargets.All, new object[] { playerID });
			}
		}

		// Stamps the local activation time that PullSwitchTwoAll and the single lever compare
		// against their 2 s limit.
		if (playerID == PLNetworkManager.Instance.LocalPlayerID)
		{
			MyShipInfo.LastCloakingSystemActivated_LocalTime = Time.time;
		}
	}


	public void PullSwitchOneAll()
	{
		this.Switch1Animation.Play(this.Switch1_AnimationName);
		PLMusic.PostEvent("play_ship_generic_internal_lever_pull", base.gameObject);
        // Priming starts only from idle (neither active nor priming) and more than 2 s after the
        // last local priming stamp; the animation and sound play either way.
        if (!MyShipInfo.GetIsCloakingSystemActive() && !MyShipInfo.GetIsCloakingSystemBeingPrimed() && Time.time - MyShipInfo.LastCloakingSystemPriming_LocalTime > 2f)
		{
			this.MyShipInfo.PrimeCloakingSystem();
		}
	}
	public void PullSwitchTwo_Cancel_All()
	{
		this.Switch2Animation.Play(this.Switch2_AnimationName);
		PLMusic.PostEvent("play_ship_generic_internal_lever_pull", base.gameObject);
		// Cancelling clears both the priming flag and the accumulated amount; when nothing is
		// priming, the pull only animates and sounds.
		if (MyShipInfo.GetIsCloakingSystemBeingPrimed())
		{
			MyShipInfo.CloakingSystemPrimeAmt = 0f;
			MyShipInfo.SetIsCloakingSystemPriming(false);
		}
	}
	public void PullSwitchTwoAll()
	{
		this.Switch2Animation.Play(this.Switch2_AnimationName);
		PLMusic.PostEvent("play_ship_generic_internal_lever_pull", base.gameObject);
		// Activation needs priming at 0.98 or more, so at a CloakingSystemPrimeAmt of 0.9 the
		// lever animates and sounds but the ship stays uncloaked. The same happens within 2 s of
		// the last local activation stamp.
		if (!this.MyShipInfo.GetIsCloakingSystemActive() && this.MyShipInfo.GetIsCloakingSystemBeingPrimed() && MyShipInfo.CloakingSystemPrimeAmt >= 0.98f && Time.time - MyShipInfo.LastCloakingSystemActivated_LocalTime > 2f)
		{
			this.MyShipInfo.ActivateCloakingSystem();
		}
	}

	private void Update()
	{

		// Both colliders are needed for the hover tests, so without them the whole frame is
		// skipped, state visuals included.
		if (this.Switch1Collider == null || this.Switch2Collider == null)
		{
			Debug.Log("Error: Switch1Collider or Switch2Collider is NULL");
			return;
		}

		if (this.CloakingLights != null && this.CoralRenderer != null)
		{

			// Each branch moves the coral emission a fraction Clamp01(deltaTime) of the way to its
			// target, so the easing depends on frame rate. At 60 fps that is about 1.7% per frame,
			// and the gate, at three times the rate, moves about 5%.
			Color CoralRenderer_StartColor = this.CoralRendererMat.GetColor("_EmissionColor");



			if (this.MyShipInfo.GetIsCloakingSystemActive())
			{
				this.CloakingLightsMat.color = Color.blue;
				// As the sine swings between -1 and 1, the emission pulses between 4.8 and 8 times
				// blue, with a period of about 1.57 s.
				this.CloakingLightsMat.SetColor("_EmissionColor",  Color.blue * 8f * (0.8f + Mathf.Sin(Time.time * 4f) * 0.2f));
				this.CoralRendererMat.SetColor("_EmissionColor", Color.Lerp(CoralRenderer_StartColor, Color.white , Mathf.Clamp01(Time.deltaTime)));
				// While cloaked, the gate slides down to local y -0.28 and both emitters run.
				// Priming returns the gate to the origin with only the centre emitter on, and idle
				// turns both emitters off.
				Gate.transform.localPosition = Vector3.Lerp(Gate.transform.localPosition, Vector3.up * -0.28f, Mathf.Clamp01(Time.deltaTime * 3f));
				GatePSEmm.enabled = true;
				CenterPSEmm.enabled = true;
			}
			else if (this.MyShipInfo.GetIsCloakingSystemBeingPrimed())
			{
				this.CloakingLightsMat.color = Color.black;
				this.CloakingLightsMat.SetColor("_EmissionColor", Color.black);
				this.CoralRendererMat.SetColor("_EmissionColor", Color.Lerp(CoralRenderer_StartColor, Color.black, Mathf.Clamp01(Time.deltaTime)));
				Gate.transform.localPosition = Vector3.Lerp(Gate.transform.localPosition, Vector3.zero, Mathf.Clamp01(Time.deltaTime * 3f));
				GatePSEmm.enabled = false;
				CenterPSEmm.enabled = true;

			}
			else
			{
				this.CloakingLightsMat.color = Color.black;
				this.CloakingLightsMat.SetColor("_EmissionColor", Color.black);
				this.CoralRendererMat.SetColor("_EmissionColor", Color.Lerp(CoralRenderer_StartColor, Color.black, Mathf.Clamp01(Time.deltaTime)));
				Gate.transform.localPosition = Vector3.Lerp(Gate.transform.localPosition, Vector3.zero,  Mathf.Clamp01(Time.deltaTime * 3f));
				GatePSEmm.enabled = false;
				CenterPSEmm.enabled = false;
			}
		}
		if ((PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.PawnCamera != null) && this.MyShipInfo != null)
		{

			float num = Vector3.SqrMagnitude(PLNetworkManager.Instance.MyLocalPawn.transform.position - base.transform.position);
			if (num < 5f * 5f && !PLTabMenu.Instance.TabMenuActive && !PLStarmap.Instance.IsActive)
			{
				RaycastHit raycastHit = default(RaycastHit);
				Ray ray;
				if (XRSettings.enabled)
				{
					ray = new Ray(PLTabMenu.Instance.vrInputModule.rayTransform.position, PLTabMenu.Instance.vrInputModule.rayTransform.forward);
				}
				else
				{
					ray = PLCameraSystem.GetACamera().ScreenPointToRay(Input.mousePosition);
				}
				// Because of the else-if, a ray that meets both colliders counts only for lever
				// one. The hover stamp is set on every frame with a hit, and clicks act on button
				// release with a 0.25 s debounce for each lever.
				if (this.Switch1Collider.Raycast(ray, out raycastHit, 8f))
				{
					OVRGazePointer.instance.SetPosition(raycastHit.point, raycastHit.normal);
					OVRGazePointer.instance.RequestShow();
					this.LastSwitchOneHoverTime = Time.time;
					if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.click) && Time.time - this.LastSwitch1PulledTime > 0.25f)
					{
						this.LastSwitch1PulledTime = Time.time;
						if (PLNetworkManager.Instance.MyLocalPawn != null)
						{
							// Only the other clients are told to play the pull animation on this
							// player's pawn.
							PLNetworkManager.Instance.MyLocalPawn.photonView.RPC("Anim_PullLever", PhotonTargets.Others, new object[0]);
						}
						PullSwitchOne(PLNetworkManager.Instance.LocalPlayerID);
					}
				}
				else if (this.Switch2Collider.Raycast(ray, out raycastHit, 8f))
				{
					OVRGazePointer.instance.SetPosition(raycastHit.point, raycastHit.normal);
					OVRGazePointer.instance.RequestShow();
					this.LastSwitchTwoHoverTime = Time.time;
					if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.click) && Time.time -  LastSwitch2PulledTime > 0.25f)
					{
						this.LastSwitch2PulledTime = Time.time;
						if (PLNetworkManager.Instance.MyLocalPawn != null)
						{
							PLNetworkManager.Instance.MyLocalPawn.photonView.RPC("Anim_PullLever", PhotonTargets.Others, new object[0]);
						}
						PullSwitchTwo( PLNetworkManager.Instance.LocalPlayerID);
					}
				}
			}
		}


		Color SwitchOneMaterial_EmissionColor_Hover = this.SwitchOneMaterial_EmissionColorDefault * 0.7f;
		Color SwitchOneMaterial_EmissionColor_NotHover = this.SwitchOneMaterial_EmissionColorDefault * (1.7f + Mathf.Sin(Time.time * 9f));
		// A lever hovered within the last 0.1 s eases toward the pulsing value, which is the
		// default emission times 0.7 to 2.7 as sin(9t) swings. Otherwise it eases toward the
		// steady default times 0.7. The outer lerp moves about 5% of the way per frame at 60 fps.
		this.SwitchOneMaterial_EmissionColorTarget = Color.Lerp(this.SwitchOneMaterial_EmissionColorTarget, Color.Lerp(SwitchOneMaterial_EmissionColor_Hover, SwitchOneMaterial_EmissionColor_NotHover, (Time.time - this.LastSwitchOneHoverTime < 0.1f) ? 1f : 0f), Mathf.Clamp01(Time.deltaTime * 3f));

		Color SwitchTwoMaterial_EmissionColor_Hover = this.SwitchTwoMaterial_EmissionColorDefault * 0.7f;
		Color SwitchTwoMaterial_EmissionColor_NotHover = this.SwitchTwoMaterial_EmissionColorDefault * (1.7f + Mathf.Sin(Time.time * 9f));
		this.SwitchTwoMaterial_EmissionColorTarget = Color.Lerp(this.SwitchTwoMaterial_EmissionColorTarget, Color.Lerp(SwitchTwoMaterial_EmissionColor_Hover, SwitchTwoMaterial_EmissionColor_NotHover, (Time.time - this.LastSwitchTwoHoverTime < 0.1f) ? 1f : 0f), Mathf.Clamp01(Time.deltaTime * 3f));

		this.SwitchOneMaterial.SetColor("_EmissionColor", this.SwitchOneMaterial_EmissionColorTarget);
		this.SwitchTwoMaterial.SetColor("_EmissionColor", this.SwitchTwoMaterial_EmissionColorTarget);

	}	
}
