/*
 * Moves a background ship around an anchor point (or the world origin) by picking random
 * destinations and turning and thrusting toward them with physics forces. Only the master client
 * repositions the ship, picks destinations, assigns its ID and fires the warp RPCs, while other
 * clients start hidden and take destination, pose, visibility and a server timestamp from
 * OnPhotonSerializeView. The exterior renderer's enabled flag is the shared visibility state:
 * TakeDamage and WarpOut clear it, WarpIn sets it again after a delay, and each physics step
 * copies it to the collider and the visible root. Update lowers how often the ship is sent over
 * the network once nothing recent has happened.
 */
using System.Collections;
using UnityEngine;

public class PLBGShip : PLSpaceTarget
{
	/// <summary>
	/// Origins for the obstacle sphere casts; when empty, no new destination is ever picked.
	/// </summary>
	public Transform[] Raycasters;

	public GameObject Explosion;

	public GameObject VisibleObjectRoot;

	public MeshRenderer ExteriorMeshRenderer;

	public MeshCollider ExteriorMeshCollider;

	public float RotationSpeed;

	public float RotationAutoUpSpeed;

	public float ThrottleSpeed;

	public Transform TargetToBeAround;

	public float TargetToBeAround_MinRange;

	public float TargetToBeAround_MaxRange;

	public ParticleSystem[] ThrusterParticles;

	public Light[] ThrusterLights;

	/// <summary>
	/// Values captured in Start, so FixedUpdate can scale each emitter by Throttle without losing
	/// its base rate.
	/// </summary>
	private float[] ThrusterParticles_StartingEmissionRate;

	private float[] ThrusterLights_StartingIntensity;

	/// <summary>
	/// Time of the last destination check; Start may set it up to 60 s ahead to delay a ship's
	/// first check.
	/// </summary>
	[HideInInspector]
	public float LastCheckTargetLoc;

	/// <summary>
	/// Kept in 0..1; it rises only while thrusting and drops to 0 otherwise.
	/// </summary>
	private float Throttle;

	private Vector3 TargetLoc;

	private Rigidbody MyRigidbody;

	/// <summary>
	/// Set by damage and by both warps; it gates destination picking (within 60 s), warps (after 5
	/// s) and full sync (within 3 s).
	/// </summary>
	private float LastWarpTime;

	private float LastTargetPosAssignedTime;

	/// <summary>
	/// Newest server timestamp applied; it starts at 0, so packets stamped 0 or lower, including
	/// int.MinValue, never change state.
	/// </summary>
	private int lastProcessedTime;

	private float LastCheckPhotonViewSynchronizationTime;

	/// <summary>
	/// Cycles 0..9; in the regular cycle only 0 turns sync on, so about one check in ten sends.
	/// </summary>
	private int PhotonViewSynchronizationModeIndex;

	private PLAmbientSFXControl AmbientSFX;

	private void RepositionInEmptySpace()
	{
		// Up to 50 tries at a free spot, clear within 150 units on layer mask 1; if every try is
		// blocked, the ship stays where it is.
		for (int i = 0; i < 50; i++)
		{
			Vector3 randomTargetPos = GetRandomTargetPos();
			if (!Physics.CheckSphere(randomTargetPos, 150f, 1))
			{
				base.transform.position = randomTargetPos;
				base.transform.rotation = Quaternion.Euler(Random.Range(-5f, 5f), Random.Range(-180f, 180f), Random.Range(-5f, 5f));
				break;
			}
		}
	}

	/// <summary>
	/// The damage amount is ignored: any hit explodes and hides the ship, and resetting
	/// LastWarpTime blocks WarpIn for 5 s.
	/// </summary>
	public override void TakeDamage(float damage)
	{
		if (Explosion != null)
		{
			UnityEngine.Object.Instantiate(Explosion, base.transform.position, base.transform.rotation);
		}
		ExteriorMeshRenderer.enabled = false;
		LastWarpTime = Time.time;
	}

	private void OnCollisionEnter(Collision collision)
	{
		// A live projectile explodes on the first contact point; any other collision makes the
		// current position the destination, so the ship stops pursuing.
		if (collision.collider.transform.CompareTag("Projectile"))
		{
			PLProjectile projectile = collision.collider.gameObject.GetComponent<PLProjectile>();
			if (projectile != null && projectile.GetLifeTime() > 0f)
			{
				projectile.Explode(this, collision.contacts[0].point, collision.contacts[0].normal);
			}
		}
		else
		{
			TargetLoc = base.transform.position;
		}
	}

	/// <summary>
	/// On the master, the destination starts as the current position, so the ship only levels out
	/// until a destination is picked.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		MyRigidbody = GetComponent<Rigidbody>();
		MyRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		AmbientSFX = base.gameObject.AddComponent<PLAmbientSFXControl>();
		AmbientSFX.Event = "sx_ship_civiliantransport_idle";
		if (ExteriorMeshCollider == null)
		{
			ExteriorMeshCollider = GetComponent<MeshCollider>();
		}
		if (ExteriorMeshRenderer == null)
		{
			ExteriorMeshRenderer = GetComponent<MeshRenderer>();
		}
		base.gameObject.layer = 19;
		if (PhotonNetwork.isMasterClient)
		{
			RepositionInEmptySpace();
			TargetLoc = base.transform.position;
			// Values 21..99 pass, so 79 of 100 ships get a first-check delay of 1–60 s.
			if (Random.Range(0, 100) > 20)
			{
				LastCheckTargetLoc = Time.time + Random.Range(1f, 60f);
			}
			// Post-increment gives this ship the current counter value and leaves the next value
			// for the next ship.
			SpaceTargetID = PLServer.ServerSpaceTargetIDCounter++;
			PLEncounterManager.Instance.AllSpaceTargets.Add(SpaceTargetID, this);
		}
		else
		{
			ExteriorMeshRenderer.enabled = false;
		}
		PLGameStatic.Instance.AllBGShips.Add(this);
		// These snapshots must be taken before FixedUpdate first overwrites rates and intensities
		// with Throttle-scaled values.
		ThrusterParticles_StartingEmissionRate = new float[ThrusterParticles.Length];
		for (int i = 0; i < ThrusterParticles.Length; i++)
		{
			ThrusterParticles_StartingEmissionRate[i] = ThrusterParticles[i].emissionRate;
		}
		ThrusterLights_StartingIntensity = new float[ThrusterLights.Length];
		for (int j = 0; j < ThrusterLights.Length; j++)
		{
			ThrusterLights_StartingIntensity[j] = ThrusterLights[j].intensity;
		}
	}

	private IEnumerator SetVisibleIn(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		ExteriorMeshRenderer.enabled = true;
	}

	/// <summary>
	/// A random direction times a distance in [Min, Max]; with 1000 and 3000 the point lies
	/// 1000–3000 units from the anchor.
	/// </summary>
	private Vector3 GetRandomTargetPos()
	{
		Vector3 result = Vector3.zero;
		if (TargetToBeAround == null)
		{
			result = UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(TargetToBeAround_MinRange, TargetToBeAround_MaxRange);
		}
		else
		{
			result = TargetToBeAround.position + UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(TargetToBeAround_MinRange, TargetToBeAround_MaxRange);
		}
		return result;
	}

	protected override void Update()
	{
		base.Update();
		if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip != null)
		{
			// Ambient sound plays only while the viewed pawn is aboard some ship.
			AmbientSFX.SFXEnabled = true;
		}
		else
		{
			AmbientSFX.SFXEnabled = false;
		}
		if (PhotonNetwork.isMasterClient)
		{
			// Full unreliable sync for 8 s after a player joins and for 3 s after a warp, damage
			// or new destination; the cycle index restarts at 0.
			if (Time.time - PLNetworkManager.Instance.LastPlayerConnectedTime < 8f || Time.time - LastWarpTime < 3f || Time.time - LastTargetPosAssignedTime < 3f)
			{
				base.photonView.synchronization = ViewSynchronization.Unreliable;
				PhotonViewSynchronizationModeIndex = 0;
			}
			else if (Time.time - LastCheckPhotonViewSynchronizationTime > Random.Range(0.3f, 1.2f))
			{
				LastCheckPhotonViewSynchronizationTime = Time.time;
				if (Throttle > 0.25f && Random.Range(0, 8) == 0)
				{
					base.photonView.synchronization = ViewSynchronization.Unreliable;
				}
				else
				{
					base.photonView.synchronization = ((PhotonViewSynchronizationModeIndex == 0) ? ViewSynchronization.Unreliable : ViewSynchronization.Off);
				}
				PhotonViewSynchronizationModeIndex++;
				PhotonViewSynchronizationModeIndex %= 10;
			}
		}
	}

	[PunRPC]
	private void WarpIn()
	{
		if (PhotonNetwork.isMasterClient)
		{
			// Only the master moves the ship, and it does so before the effect is placed at the
			// ship's position.
			RepositionInEmptySpace();
		}
		GameObject warpEffect = UnityEngine.Object.Instantiate(Resources.Load("WarpEffectObject") as GameObject);
		warpEffect.transform.position = base.transform.position;
		warpEffect.transform.rotation = base.transform.rotation;
		warpEffect.transform.localScale = Vector3.one;
		PLWarpEffectObject effect = warpEffect.GetComponent<PLWarpEffectObject>();
		effect.MainMeshData = ExteriorMeshRenderer.GetComponent<MeshFilter>().mesh;
		effect.WarpInEffect = true;
		// The hull reappears only once the warp-in effect's lifetime has run out.
		StartCoroutine(SetVisibleIn(effect.MaxLifetime));
		LastWarpTime = Time.time;
		PLMusic.PostEvent("play_sx_ship_civiliantransport_warpin", base.gameObject);
	}

	[PunRPC]
	private void WarpOut()
	{
		GameObject warpEffect = UnityEngine.Object.Instantiate(Resources.Load("WarpEffectObject") as GameObject);
		warpEffect.transform.position = base.transform.position;
		warpEffect.transform.rotation = base.transform.rotation;
		warpEffect.transform.localScale = Vector3.one;
		PLWarpEffectObject effect = warpEffect.GetComponent<PLWarpEffectObject>();
		effect.MainMeshData = ExteriorMeshRenderer.GetComponent<MeshFilter>().mesh;
		effect.WarpInEffect = false;
		// The warp-out effect lasts 1 s and the hull is hidden at once.
		effect.MaxLifetime = 1f;
		ExteriorMeshRenderer.enabled = false;
		LastWarpTime = Time.time;
		PLMusic.PostEvent("play_sx_ship_civiliantransport_warpout", base.gameObject);
	}

	private void FixedUpdate()
	{
		if (base.photonView == null || ExteriorMeshCollider == null || ExteriorMeshRenderer == null)
		{
			return;
		}
		if (PhotonNetwork.isMasterClient)
		{
			// A destination is tried only within 60 s of the last warp or damage, at least 20 s
			// after the last check (2 s if the destination is the origin), and then with a 1-in-10
			// chance per step.
			if (Time.fixedTime - LastWarpTime < 60f && (Time.fixedTime - LastCheckTargetLoc > 20f || (TargetLoc == Vector3.zero && Time.fixedTime - LastCheckTargetLoc > 2f)) && Random.Range(0, 10) == 0)
			{
				LastCheckTargetLoc = Time.fixedTime;
				if (Raycasters.Length > 0)
				{
					Transform raycaster = Raycasters[Random.Range(0, Raycasters.Length)];
					Vector3 randomTargetPos = GetRandomTargetPos();
					Vector3 direction = (randomTargetPos - raycaster.position).normalized;
					float distance = (randomTargetPos - raycaster.position).magnitude;
					// The ship's own collider is turned off so the casts cannot hit the ship
					// itself; a blocked try still counts as a check, so the next try waits out the
					// interval again.
					ExteriorMeshCollider.enabled = false;
					bool blocked = Physics.SphereCast(new Ray(raycaster.position, direction), 50f, distance, 1) || Physics.SphereCast(new Ray(randomTargetPos, -direction), 50f, distance, 1);
					if (!blocked)
					{
						TargetLoc = randomTargetPos;
						LastTargetPosAssignedTime = Time.fixedTime;
					}
					ExteriorMeshCollider.enabled = true;
				}
			}
			// Per step, the chance is 3 in 40000 to warp out while visible and 3 in 30000 to warp
			// in while hidden; at 50 steps per second that is about one warp-out per 267 s.
			if (Random.Range(0, 40000) < 3 && ExteriorMeshRenderer.enabled && Time.fixedTime - LastWarpTime > 5f)
			{
				base.photonView.RPC("WarpOut", PhotonTargets.All);
			}
			if (Random.Range(0, 30000) < 3 && !ExteriorMeshRenderer.enabled && Time.fixedTime - LastWarpTime > 5f)
			{
				base.photonView.RPC("WarpIn", PhotonTargets.All);
			}
		}
		ExteriorMeshCollider.enabled = ExteriorMeshRenderer.enabled;
		PLGlobal.SafeGameObjectSetActive(VisibleObjectRoot, ExteriorMeshCollider.enabled);
		Vector3 toTarget = (TargetLoc - base.transform.position).normalized;
		// Facing is the clamped cosine between the nose and the destination: 1 when aimed at it, 0
		// when side-on or behind.
		float facing = Mathf.Clamp01(Vector3.Dot(base.transform.forward, toTarget));
		bool thrusting = false;
		// 10000 is 100 squared, so the ship moves only while visible and more than 100 units from
		// its destination.
		if (Vector3.SqrMagnitude(TargetLoc - base.transform.position) > 10000f && ExteriorMeshRenderer.enabled)
		{
			// Thrust needs facing above 0.99 (within about 8°); the force scales with facing
			// squared and with Throttle, which starts at 0.
			if (facing > 0.99f)
			{
				MyRigidbody.AddForce(base.transform.forward * 2650f * Throttle * ThrottleSpeed * facing * facing);
				thrusting = true;
			}
			PLGlobal.RotateRigidbodyWithTorque(MyRigidbody, Quaternion.LookRotation(toTarget), (3000f + facing * 1500f) * RotationSpeed);
		}
		else
		{
			// With no destination to pursue, the ship keeps its heading and is turned back to
			// level pitch and roll.
			PLGlobal.RotateRigidbodyWithTorque(MyRigidbody, Quaternion.Euler(0f, base.transform.rotation.eulerAngles.y, 0f), 1300f * RotationAutoUpSpeed);
		}
		for (int i = 0; i < ThrusterParticles.Length; i++)
		{
			ThrusterParticles[i].emissionRate = Throttle * ThrusterParticles_StartingEmissionRate[i];
		}
		for (int j = 0; j < ThrusterLights.Length; j++)
		{
			ThrusterLights[j].intensity = Throttle * ThrusterLights_StartingIntensity[j];
		}
		if (thrusting)
		{
			// Facing near 1 adds 0.2 per second, so the throttle reaches full after about 5 s of
			// steady thrust.
			Throttle += facing * facing * Time.fixedDeltaTime * 0.2f;
		}
		else
		{
			Throttle = 0f;
		}
		Throttle = Mathf.Clamp01(Throttle);
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawSphere(TargetLoc, 5f);
		Gizmos.DrawLine(base.transform.position, TargetLoc);
	}

	private void HandleUnreliableData(ExitGames.Client.Photon.Hashtable hashtable)
	{
	}

	/// <summary>
	/// Reads must follow the same order as writes: ID, destination, position, rotation, visibility,
	/// server time.
	/// </summary>
	public virtual void OnPhotonSerializeView(global::PhotonStream stream, global::PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(SpaceTargetID);
			stream.SendNext(TargetLoc);
			stream.SendNext(base.transform.position);
			stream.SendNext(base.transform.rotation);
			if (ExteriorMeshRenderer != null)
			{
				stream.SendNext(ExteriorMeshRenderer.enabled);
			}
			else
			{
				stream.SendNext(false);
			}
			if (PLServer.Instance != null)
			{
				stream.SendNext(PLServer.Instance.GetEstimatedServerMs());
			}
			else
			{
				stream.SendNext(int.MinValue);
			}
		}
		else
		{
			int spaceTargetID = (int)stream.ReceiveNext();
			Vector3 targetLoc = (Vector3)stream.ReceiveNext();
			Vector3 position = (Vector3)stream.ReceiveNext();
			Quaternion rotation = (Quaternion)stream.ReceiveNext();
			bool enabled = (bool)stream.ReceiveNext();
			int serverMs = (int)stream.ReceiveNext();
			// Packets that are stale or arrive out of order are skipped, so an older state cannot
			// overwrite a newer one.
			if (serverMs > lastProcessedTime)
			{
				lastProcessedTime = serverMs;
				TargetLoc = targetLoc;
				ExteriorMeshRenderer.enabled = enabled;
				// 1250 is about 35.4 squared: position snaps only when it has drifted more than
				// about 35 units, and rotation only beyond 10°, leaving small errors to local
				// physics.
				if (Vector3.SqrMagnitude(position - base.transform.position) > 1250f)
				{
					base.transform.position = position;
				}
				if (Quaternion.Angle(rotation, base.transform.rotation) > 10f)
				{
					base.transform.rotation = rotation;
				}
			}
			// The ID is applied even from a stale packet, and the indexer adds or replaces this
			// ship's entry under it.
			if (spaceTargetID != SpaceTargetID)
			{
				SpaceTargetID = spaceTargetID;
				PLEncounterManager.Instance.AllSpaceTargets[SpaceTargetID] = this;
			}
		}
	}
}
