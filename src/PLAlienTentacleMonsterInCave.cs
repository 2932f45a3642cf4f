/*
 * Drives the cave tentacle creature's visuals and its beam attack on the player ship. Update finds
 * the matching alien ship record lazily. While that ship lives, the creature lights up and plays
 * its idle clip timed from server time. The master client also chooses when to look at the player
 * and starts a charge by RPC, which every client counts down to FireBeam. With no ship, or a
 * destroyed one, the creature fades to black and freezes. LateUpdate blends the aim IK by a look
 * weight, and the photon stream syncs the look flag and the animation time.
 */
using RootMotion.FinalIK;
using UnityEngine;

public class PLAlienTentacleMonsterInCave : PLMonoBehaviour
{
	private Animation MyAnim;

	private AimIK MyAimIK;

	public Transform EyeBJ;

	public Transform ShipSpawn;

	public Collider EyeCollider;

	public ParticleSystem AlienSpaceCaveParticles;

	private ParticleSystem.EmissionModule AlienSpaceCaveParticles_Emm;

	public Light[] TentacleLights;

	private float lastSetAnimTime;

	private float lastSetAnimTime_Delay;

	private bool shouldLookAtPlayerShip;

	private float lookAtAlpha;

	public Light ChargingLight;

	public ParticleSystem ChargingPS1;

	private ParticleSystem.EmissionModule ChargingPS1_Emm;

	public Light EyeLight;

	private float EyeLightDefaultIntensity;

	public Light EyeLightSpot;

	private float EyeLightSpotDefaultIntensity;

	public Light BeamLight;

	public ProFlare BeamFlare;

	public ParticleSystem BeamPS1;

	/// <summary>
	/// Length of a charge, and also the delay added to server time when the firing RPC is sent.
	/// </summary>
	private int TotalChargeTimeMs = 3000;

	[HideInInspector]
	public int FireTimeMs;

	[HideInInspector]
	public bool FiringProcessActive;

	[HideInInspector]
	public PLAlienTentacleCreatureInfo MyShipInfo;

	private float lastSyncedTime;

	private bool ClearLOSToTarget;

	private Material SkinMaterial;

	private Color DefaultSkinColor;

	private Color DefaultSkinEmissiveColor;

	private Material EyeMaterial;

	private Color DefaultEyeColor;

	private Color DefaultEyeEmissiveColor;

	/// <summary>
	/// The eye material is slot 0 and the skin is slot 1 of the first skinned renderer. Default
	/// colours and light intensities are stored before everything is blacked out, so Update can
	/// fade back toward them. AimIK is disabled so that its solver runs only when LateUpdate calls
	/// it.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		MyAnim = GetComponent<Animation>();
		MyAimIK = GetComponent<AimIK>();
		ChargingPS1_Emm = ChargingPS1.emission;
		AlienSpaceCaveParticles_Emm = AlienSpaceCaveParticles.emission;
		lastSyncedTime = MyAnim["Idle"].time;
		EyeMaterial = GetComponentInChildren<SkinnedMeshRenderer>().materials[0];
		DefaultEyeColor = EyeMaterial.color;
		DefaultEyeEmissiveColor = EyeMaterial.GetColor("_EmissionColor");
		EyeMaterial.color = Color.black;
		EyeMaterial.SetColor("_EmissionColor", Color.black);
		SkinMaterial = GetComponentInChildren<SkinnedMeshRenderer>().materials[1];
		DefaultSkinColor = SkinMaterial.color;
		DefaultSkinEmissiveColor = SkinMaterial.GetColor("_EmissionColor");
		SkinMaterial.color = Color.black;
		SkinMaterial.SetColor("_EmissionColor", Color.black);
		EyeLightDefaultIntensity = EyeLight.intensity;
		EyeLightSpotDefaultIntensity = EyeLightSpot.intensity;
		Light[] tentacleLights = TentacleLights;
		foreach (Light light in tentacleLights)
		{
			light.intensity = 0f;
		}
		EyeLight.intensity = 0f;
		EyeLightSpot.intensity = 0f;
		MyAimIK.enabled = false;
	}

	/// <summary>
	/// Sphere-casts with a radius of 3 along the eye's forward axis for up to 20000 units. Returns
	/// true only when the hit is the player ship's exterior.
	/// </summary>
	private bool CheckLOSToTargetClear()
	{
		if (PLEncounterManager.Instance.PlayerShip != null)
		{
			Ray ray = new Ray(EyeBJ.transform.position, EyeBJ.transform.forward);
			RaycastHit hitInfo;
			int layerMask = 524289;
			if (Physics.SphereCast(ray, 3f, out hitInfo, 20000f, layerMask) && hitInfo.transform == PLEncounterManager.Instance.PlayerShip.Exterior.transform)
			{
				return true;
			}
		}
		return false;
	}

	protected override void Update()
	{
		base.Update();
		// The int overload of Range excludes 50, so the cast runs on about one frame in fifty.
		if (Random.Range(0, 50) == 0)
		{
			ClearLOSToTarget = CheckLOSToTargetClear();
		}
		if (MyShipInfo == null)
		{
			foreach (PLShipInfoBase value in PLEncounterManager.Instance.AllShips.Values)
			{
				if (value != null && value.ShipTypeID == EShipType.E_ALIEN_TENTACLE_EYE)
				{
					MyShipInfo = value as PLAlienTentacleCreatureInfo;
					break;
				}
			}
		}
		// The beam glow decays every frame and the flare follows it, so StartBeamEffects only has
		// to set a peak.
		BeamLight.intensity = Mathf.Lerp(BeamLight.intensity, 0f, Mathf.Clamp01(Time.deltaTime * 3f));
		BeamFlare.GlobalScale = BeamLight.intensity * 8f;
		if (MyShipInfo != null && !MyShipInfo.HasBeenDestroyed)
		{
			if (Time.time - lastSetAnimTime > lastSetAnimTime_Delay && PLServer.Instance != null && PLEncounterManager.Instance.PlayerShip != null)
			{
				// The next retarget comes after 5 to 9 seconds.
				lastSetAnimTime_Delay = Random.Range(5f, 9f);
				MyAimIK.solver.target = PLEncounterManager.Instance.PlayerShip.Exterior.transform;
				if (PhotonNetwork.isMasterClient)
				{
					float num = Vector3.Distance(PLEncounterManager.Instance.PlayerShip.Exterior.transform.position, EyeBJ.position);
					// Only the master decides, and other clients receive the result through the
					// stream. Beyond 600 units the chance is 50 / (distance * 0.1): one half at
					// 1000 units, one quarter at 2000.
					shouldLookAtPlayerShip = !PLEncounterManager.Instance.PlayerShip.InWarp && (num < 600f || Random.Range(0f, num * 0.1f) < 50f);
				}
				lastSetAnimTime = Time.time;
				float num2 = 0.12f;
				// Idle time comes from the estimated server time at speed 0.12, so clients show
				// about the same pose; for example, 100000 ms gives 12 seconds into the clip.
				float num3 = PLServer.Instance.GetEstimatedServerMs() * 0.001f * num2;
				MyAnim["Idle"].time = num3;
				MyAnim["Idle"].speed = num2;
			}
			lastSyncedTime = MyAnim["Idle"].time;
			if (FiringProcessActive)
			{
				if (PLServer.Instance.GetEstimatedServerMs() < FireTimeMs)
				{
					// Charge progress runs from 0 to 1 as server time nears FireTimeMs.
					float num4 = 1f - Mathf.Clamp01((FireTimeMs - PLServer.Instance.GetEstimatedServerMs()) / (float)TotalChargeTimeMs);
					ChargingLight.intensity = num4 * Mathf.Abs(Mathf.Sin(Time.time * 3f)) * 7f;
					// With 3000 ms total and 1500 ms left, progress is 0.5: the light pulses up to
					// 3.5 and particles emit at 8. Emission falls as the charge builds.
					ChargingPS1_Emm.rateOverTimeMultiplier = (1f - num4) * 16f;
				}
				else
				{
					ChargingPS1_Emm.rateOverTimeMultiplier = 0f;
					// Every client that got the RPC reaches this once server time passes
					// FireTimeMs. Clearing the flag stops it from firing again.
					MyShipInfo.FireBeam(this);
					StartBeamEffects();
					FiringProcessActive = false;
				}
			}
			else
			{
				if (PhotonNetwork.isMasterClient && shouldLookAtPlayerShip && ClearLOSToTarget && Random.Range(0, 100) == 1)
				{
					// Happens on about one frame in a hundred, and only while looking with a clear
					// line of sight. Sending an absolute fire time lets all clients finish the
					// charge together despite latency.
					base.photonView.RPC("StartFiringProcess", PhotonTargets.All, PLServer.Instance.GetEstimatedServerMs() + TotalChargeTimeMs);
				}
				ChargingPS1_Emm.rateOverTimeMultiplier = 0f;
				if (ChargingLight.intensity > 0f)
				{
					ChargingLight.intensity = Mathf.Lerp(ChargingLight.intensity, 0f, Mathf.Clamp01(Time.deltaTime));
				}
			}
			SkinMaterial.color = Color.Lerp(SkinMaterial.color, DefaultSkinColor, Mathf.Clamp01(Time.deltaTime));
			SkinMaterial.SetColor("_EmissionColor", Color.Lerp(SkinMaterial.GetColor("_EmissionColor"), DefaultSkinEmissiveColor, Mathf.Clamp01(Time.deltaTime * 0.3f)));
			EyeMaterial.color = Color.Lerp(EyeMaterial.color, DefaultEyeColor, Mathf.Clamp01(Time.deltaTime));
			EyeMaterial.SetColor("_EmissionColor", Color.Lerp(EyeMaterial.GetColor("_EmissionColor"), DefaultEyeEmissiveColor, Mathf.Clamp01(Time.deltaTime * 0.3f)));
			EyeLight.intensity = Mathf.Lerp(EyeLight.intensity, EyeLightDefaultIntensity, Mathf.Clamp01(Time.deltaTime * 0.2f));
			EyeLightSpot.intensity = Mathf.Lerp(EyeLightSpot.intensity, EyeLightSpotDefaultIntensity, Mathf.Clamp01(Time.deltaTime * 0.2f));
			int num5 = 0;
			Light[] tentacleLights = TentacleLights;
			foreach (Light light in tentacleLights)
			{
				// Each light eases toward 4 ± 2 on a sine wave, with its phase offset by its index
				// so the lights don't pulse in unison.
				light.intensity = Mathf.Lerp(light.intensity, 4f + Mathf.Sin(Time.time * 2f + num5) * 2f, Mathf.Clamp01(Time.deltaTime * 0.2f));
				num5++;
			}
			// The eye collider is enabled only in the dormant branch below.
			EyeCollider.enabled = false;
			AlienSpaceCaveParticles_Emm.enabled = true;
		}
		else
		{
			SkinMaterial.color = Color.Lerp(SkinMaterial.color, Color.black, Mathf.Clamp01(Time.deltaTime));
			SkinMaterial.SetColor("_EmissionColor", Color.Lerp(SkinMaterial.GetColor("_EmissionColor"), Color.black, Mathf.Clamp01(Time.deltaTime * 0.3f)));
			EyeMaterial.color = Color.Lerp(EyeMaterial.color, Color.black, Mathf.Clamp01(Time.deltaTime));
			EyeMaterial.SetColor("_EmissionColor", Color.Lerp(EyeMaterial.GetColor("_EmissionColor"), Color.black, Mathf.Clamp01(Time.deltaTime * 0.3f)));
			EyeLight.intensity = Mathf.Lerp(EyeLight.intensity, 0f, Mathf.Clamp01(Time.deltaTime * 0.2f));
			EyeLightSpot.intensity = Mathf.Lerp(EyeLightSpot.intensity, 0f, Mathf.Clamp01(Time.deltaTime * 0.2f));
			Light[] tentacleLights = TentacleLights;
			foreach (Light light2 in tentacleLights)
			{
				light2.intensity = Mathf.Lerp(light2.intensity, 0f, Mathf.Clamp01(Time.deltaTime * 0.2f));
			}
			// Non-master clients hold the frozen pose at the time last received from the stream.
			if (!PhotonNetwork.isMasterClient && MyAnim["Idle"].time != lastSyncedTime)
			{
				MyAnim["Idle"].time = lastSyncedTime;
			}
			MyAnim["Idle"].speed = 0f;
			ChargingPS1_Emm.rateOverTimeMultiplier = 0f;
			ChargingLight.intensity = 0f;
			EyeCollider.enabled = true;
			AlienSpaceCaveParticles_Emm.enabled = false;
		}
	}

	private void StartBeamEffects()
	{
		BeamPS1.Emit(20);
		BeamLight.intensity = 16f;
	}

	[PunRPC]
	public void StartFiringProcess(int inFireTimeMs)
	{
		FireTimeMs = inFireTimeMs;
		FiringProcessActive = true;
	}

	/// <summary>
	/// True during the first second after FireTimeMs, which keeps the eye aimed while the beam
	/// plays.
	/// </summary>
	private bool RecentlyFired()
	{
		return PLServer.Instance.GetEstimatedServerMs() - FireTimeMs < 1000 && PLServer.Instance.GetEstimatedServerMs() - FireTimeMs > 0;
	}

	/// <summary>
	/// The look weight rises or falls by deltaTime each frame within 0 to 1, so a full blend takes
	/// one second. The solver is updated here because the component itself is disabled.
	/// </summary>
	private void LateUpdate()
	{
		if (MyAimIK.solver.target != null)
		{
			if (shouldLookAtPlayerShip || FiringProcessActive || RecentlyFired())
			{
				lookAtAlpha += Time.deltaTime;
				lookAtAlpha = Mathf.Clamp01(lookAtAlpha);
				MyAimIK.solver.IKPositionWeight = lookAtAlpha;
				MyAimIK.solver.Update();
				return;
			}
		}
		lookAtAlpha -= Time.deltaTime;
		lookAtAlpha = Mathf.Clamp01(lookAtAlpha);
		MyAimIK.solver.IKPositionWeight = lookAtAlpha;
		MyAimIK.solver.Update();
	}

	/// <summary>
	/// The send order must match the receive order: look flag first, then animation time.
	/// </summary>
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(shouldLookAtPlayerShip);
			stream.SendNext(lastSyncedTime);
		}
		else
		{
			shouldLookAtPlayerShip = (bool)stream.ReceiveNext();
			lastSyncedTime = (float)stream.ReceiveNext();
		}
	}
}
