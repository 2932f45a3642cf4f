/*
 * Runs a warp gate that the crew pays to aim at a sector; the gate then turns toward that sector,
 * lights up, and sends the player ship into warp when it flies close. The master client owns
 * credits and alignment: SetTargetedSectorID and RefundTarget charge or refund CurrentCrewCredits,
 * and FixedUpdate torques the station and decides IsAligned. OnPhotonSerializeView pushes
 * IsAligned, the target and the refund flag to other peers. Update reads this state to steer the
 * player ship, start the warp once, and ease rotors, particles and lights, while FixedUpdate also
 * springs the station back to its start position.
 */
using System;
using UnityEngine;

public class PLWarpStation : PLMonoBehaviour
{
	public int TargetedWarpSectorID
	{
		get
		{
			return this.m_TargetedWarpSectorID;
		}
		set
		{
			this.m_TargetedWarpSectorID = value;
		}
	}

	public bool RefundAvailable
	{
		get
		{
			return this.m_RefundAvailable;
		}
		set
		{
			this.m_RefundAvailable = value;
		}
	}

	protected override void Start()
	{
		base.Start();
		// Home position for the spring-back in FixedUpdate.
		this.OriginalPos = base.transform.position;
		this.WarpPSs = base.GetComponentsInChildren<ParticleSystem>();
		this.WarpLights = base.GetComponentsInChildren<Light>();
		if (this.WarpPSs.Length > 0)
		{
			// Holds each particle system's authored rate, index-aligned with WarpPSs, so Update
			// can scale it by BrightnessFactor. It is left null when there are no particle
			// systems, and the Update loop then has nothing to index.
			this.WarpPS_EmissionRateDefault = new float[this.WarpPSs.Length];
			int index = 0;
			foreach (ParticleSystem particleSystem in this.WarpPSs)
			{
				this.WarpPS_EmissionRateDefault[index] = particleSystem.emissionRate;
				index++;
			}
		}
	}

	private void RotateShip(PLShipInfoBase inShipInfo, float ForceScale)
	{
		// Does nothing unless the ship, the target sector and the current hub are all valid and
		// known to the galaxy.
		if (PLGlobal.Instance.Galaxy != null && PLServer.Instance != null && PLServer.Instance.GetCurrentHubID() != -1 && inShipInfo != null && this.m_TargetedWarpSectorID != -1 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(this.m_TargetedWarpSectorID) && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLServer.Instance.GetCurrentHubID()))
		{
			PLSectorInfo targetSector = PLGlobal.Instance.Galaxy.AllSectorInfos[this.m_TargetedWarpSectorID];
			PLSectorInfo currentSector = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.GetCurrentHubID()];
			if (targetSector != null && currentSector != null)
			{
				Vector3 direction = targetSector.Position - currentSector.Position;
				// Maps galaxy axes to world axes, so a galaxy offset of (1, 2, 3) becomes the
				// world direction (1, -3, 2).
				direction = new Vector3(direction.x, -direction.z, direction.y);
				Quaternion targetRotation = Quaternion.LookRotation(direction.normalized);
				// Alignment is 1 when the ship already points at the target and -1 when it points
				// away. The torque scale 0.1 + 0.9 * (1 - alignment) therefore runs from 0.1 up to
				// 1.9 times ForceScale, with 1.0 at alignment 0.
				float alignment = Vector3.Dot((targetRotation * Vector3.forward).normalized, inShipInfo.MyShipControl._rigidbody.transform.forward);
				Vector3 toStation = base.transform.position - inShipInfo.Exterior.transform.position;
				// A facing above -0.2 means the ship's forward is within about 101.5 degrees of
				// the station's forward.
				float facing = Vector3.Dot(base.transform.forward, inShipInfo.Exterior.transform.forward);
				if (facing > -0.2f)
				{
					PLGlobal.RotateRigidbodyWithTorque(inShipInfo.MyShipControl._rigidbody, targetRotation, ForceScale * (0.1f + 0.9f * (1f - alignment)));
				}
				// Beyond about 3.16 units (square root of 10), the speed change is 24 units/s per
				// second toward the station for a ship facing the right way. A ship facing the
				// wrong way is pushed away at 49 units/s per second.
				if (toStation.sqrMagnitude > 10f)
				{
					if (facing > -0.2f)
					{
						inShipInfo.MyShipControl._rigidbody.AddForce(toStation.normalized * 24f * Time.fixedDeltaTime, ForceMode.VelocityChange);
						return;
					}
					inShipInfo.MyShipControl._rigidbody.AddForce(toStation.normalized * -49f * Time.fixedDeltaTime, ForceMode.VelocityChange);
				}
			}
		}
	}

	protected override void Update()
	{
		bool shipInWarpZone = false;
		base.Update();
		// Adds the sensor object to the current encounter only when it is absent, so it is never
		// listed twice.
		if (this.MySensorObject != null && PLEncounterManager.Instance.GetCPEI() != null && !PLEncounterManager.Instance.GetCPEI().MySensorObjects.Contains(this.MySensorObject))
		{
			PLEncounterManager.Instance.GetCPEI().MySensorObjects.Add(this.MySensorObject);
		}
		// HasDoneWarp makes the warp a one-time event for this station.
		if (this.IsAligned && this.TargetedWarpSectorID != -1 && PLEncounterManager.Instance.PlayerShip != null && !this.HasDoneWarp)
		{
			float sqrDistance = Vector3.SqrMagnitude(PLEncounterManager.Instance.PlayerShip.Exterior.transform.position - base.transform.position);
			// 1225 is 35 squared. Within 35 units the master client sends NetworkBeginWarp to all
			// peers and clears the target, so the warp is sent only once.
			if (sqrDistance < 1225f && PhotonNetwork.isMasterClient)
			{
				this.HasDoneWarp = true;
				PLServer.Instance.photonView.RPC("NetworkBeginWarp", PhotonTargets.All, new object[]
				{
					PLEncounterManager.Instance.PlayerShip.ShipID,
					this.TargetedWarpSectorID,
					PLServer.Instance.GetEstimatedServerMs()
				});
				this.TargetedWarpSectorID = -1;
			}
			// 6400 is 80 squared, which marks the zone where the ship is pulled and the gate
			// glows.
			if (sqrDistance < 6400f)
			{
				if (PLEncounterManager.Instance.PlayerShip.MyShipControl != null && PLEncounterManager.Instance.PlayerShip.MyShipControl.ShouldUpdateOthers())
				{
					// Scale is 2.2 * (0.5 + Clamp01(2 * (200 - d))). Inside 80 units, 200 - d is
					// at least 120, so the clamp is 1 and the scale is 3.3.
					this.RotateShip(PLEncounterManager.Instance.PlayerShip, 2.2f * (0.5f + Mathf.Clamp01(2f * (200f - Mathf.Sqrt(sqrDistance)))));
				}
				float facing = Vector3.Dot(base.transform.forward, PLEncounterManager.Instance.PlayerShip.Exterior.transform.forward);
				if (facing > -0.2f)
				{
					shipInWarpZone = true;
				}
			}
		}
		if (shipInWarpZone)
		{
			// Brightness eases toward 1 while a correctly facing ship is in the zone and toward
			// 0.25 otherwise, rising at rate 3 and falling at rate 2.
			this.BrightnessFactor = Mathf.Lerp(this.BrightnessFactor, 1f, Time.deltaTime * 3f);
		}
		else
		{
			this.BrightnessFactor = Mathf.Lerp(this.BrightnessFactor, 0.25f, Time.deltaTime * 2f);
		}
		if (this.IsAligned)
		{
			// Rotor speed follows brightness only while aligned and otherwise winds down to 0;
			// below 0.001 the rotation step is skipped.
			this.RotationSpeed = Mathf.Lerp(this.RotationSpeed, this.BrightnessFactor, Time.deltaTime);
		}
		else
		{
			this.RotationSpeed = Mathf.Lerp(this.RotationSpeed, 0f, Time.deltaTime);
		}
		if (this.RotationSpeed > 0.001f)
		{
			// At speed 1 the three rotors turn 200, 400 and -700 degrees per second about their
			// local X.
			this.RotatorBase1.Rotate(Vector3.right, Time.deltaTime * 200f * this.RotationSpeed);
			this.RotatorBase2.Rotate(Vector3.right, Time.deltaTime * 400f * this.RotationSpeed);
			this.RotatorBase3.Rotate(Vector3.right, Time.deltaTime * -700f * this.RotationSpeed);
		}
		int index = 0;
		foreach (ParticleSystem particleSystem in this.WarpPSs)
		{
			float targetRate = 0f;
			if (this.IsAligned)
			{
				// The target rate is the authored rate times brightness; for example, a default of
				// 50 at brightness 0.25 gives 12.5.
				targetRate = this.WarpPS_EmissionRateDefault[index] * this.BrightnessFactor;
			}
			particleSystem.emissionRate = Mathf.Lerp(particleSystem.emissionRate, targetRate, Time.deltaTime * 9f);
			index++;
		}
		foreach (Light light in this.WarpLights)
		{
			float targetIntensity = 0f;
			if (this.IsAligned)
			{
				// Lights reach an intensity of 7.3 at full brightness. When not aligned they are
				// disabled at once, while the intensity still eases toward 0.
				targetIntensity = this.BrightnessFactor * 7.3f;
				light.enabled = true;
			}
			else
			{
				light.enabled = false;
			}
			light.intensity = Mathf.Lerp(light.intensity, targetIntensity, Time.deltaTime * 9f);
		}
	}

	private void FixedUpdate()
	{
		// The Rigidbody is fetched lazily, so a station without one skips both the spring-back and
		// alignment.
		if (this.MyRigidbody == null)
		{
			this.MyRigidbody = base.GetComponent<Rigidbody>();
		}
		if (this.MyRigidbody != null)
		{
			float sqrMagnitude = (this.OriginalPos - base.transform.position).sqrMagnitude;
			// Spring-back starts beyond 3 units. The per-step speed change is the squared distance
			// capped at 5; for example, 4 units away adds 5 units/s toward home each physics step.
			if (sqrMagnitude > 9f)
			{
				Vector3 homeDirection = (this.OriginalPos - base.transform.position).normalized;
				this.MyRigidbody.AddForce(homeDirection * Mathf.Clamp(sqrMagnitude, 0f, 5f), ForceMode.VelocityChange);
			}
		}
		// Alignment is paused while the player ship is in warp.
		if (this.MyRigidbody != null && PLGlobal.Instance.Galaxy != null && PLServer.Instance != null && PLServer.Instance.GetCurrentHubID() != -1 && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp)
		{
			if (this.m_TargetedWarpSectorID != -1 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(this.m_TargetedWarpSectorID) && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLServer.Instance.GetCurrentHubID()))
			{
				PLSectorInfo targetSector = PLGlobal.Instance.Galaxy.AllSectorInfos[this.m_TargetedWarpSectorID];
				PLSectorInfo currentSector = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.GetCurrentHubID()];
				if (targetSector != null && currentSector != null)
				{
					Vector3 direction = targetSector.Position - currentSector.Position;
					direction = new Vector3(direction.x, -direction.z, direction.y);
					Quaternion targetRotation = Quaternion.LookRotation(direction.normalized);
					float alignment = Vector3.Dot((targetRotation * Vector3.forward).normalized, base.transform.forward);
					if (PhotonNetwork.isMasterClient)
					{
						// 0.996 is about 5.1 degrees. Only the master client decides IsAligned,
						// and other peers take it from the stream.
						this.IsAligned = (alignment >= 0.996f);
					}
					Vector3 targetForward = targetRotation * Vector3.forward;
					Vector3 targetUp = targetRotation * Vector3.up;
					targetForward.Normalize();
					targetUp.Normalize();
					float rightDot = Vector3.Dot(targetForward, base.transform.right);
					float upDot = Vector3.Dot(targetForward, base.transform.up);
					float rollDot = Vector3.Dot(base.transform.right, targetUp);
					// Yaw comes from the target's sideways component and pitch from its vertical
					// component. Roll turns the station's right axis level with the target's up.
					Vector3 torque = this._transform.up * rightDot + this._transform.right * -upDot + this._transform.forward * -rollDot;
					// Torque stops above 0.999 (about 2.6 degrees), inside the 0.996 aligned
					// threshold. Its size is 1 - alignment clamped to 0.1..0.8.
					if (alignment <= 0.999f)
					{
						this.MyRigidbody.AddTorque(torque.normalized * Mathf.Clamp(1f - alignment, 0.1f, 0.8f) * Time.fixedDeltaTime, ForceMode.VelocityChange);
					}
				}
			}
			else if (PhotonNetwork.isMasterClient)
			{
				// With no valid target, the master client clears IsAligned.
				this.IsAligned = false;
			}
		}
	}

	public int GetPriceForSectorID(int inSectorID)
	{
		// Returns 0 for -1 or unknown sectors. Otherwise the price is 360 credits per galaxy unit
		// of straight-line distance, tripled during the long-range price hike; a distance of 2.5
		// costs 900, or 2700 during the event.
		if (inSectorID != -1 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(inSectorID) && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLServer.Instance.GetCurrentHubID()))
		{
			PLSectorInfo targetSector = PLGlobal.Instance.Galaxy.AllSectorInfos[inSectorID];
			PLSectorInfo currentSector = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.GetCurrentHubID()];
			float priceMultiplier = 1f;
			if (PLServer.Instance.IsChaosEventActive(EChaosEvent.E_LONG_RANGE_PRICE_HIKE))
			{
				priceMultiplier = 3f;
			}
			return Mathf.RoundToInt(Vector3.Magnitude(targetSector.Position - currentSector.Position) * 360f * priceMultiplier);
		}
		return 0;
	}

	[PunRPC]
	public void RefundTarget()
	{
		// Runs only on the master client and only once per payment, since RefundAvailable is
		// cleared with the target. The amount is recomputed from the current hub and event state
		// rather than stored.
		if (PLServer.Instance != null && PhotonNetwork.isMasterClient && this.RefundAvailable && this.TargetedWarpSectorID != -1)
		{
			PLServer.Instance.CurrentCrewCredits += this.GetPriceForSectorID(this.TargetedWarpSectorID);
			this.TargetedWarpSectorID = -1;
			this.RefundAvailable = false;
		}
	}

	[PunRPC]
	public void SetTargetedSectorID(int inSectorID, bool chargeRequired)
	{
		if (PLServer.Instance != null && PhotonNetwork.isMasterClient)
		{
			int priceForSectorID = this.GetPriceForSectorID(inSectorID);
			bool paid = false;
			// Payment needs both enough credits and chargeRequired. With chargeRequired false the
			// target is set for free and RefundAvailable is left as it was.
			if (inSectorID != -1 && PLServer.Instance.CurrentCrewCredits >= priceForSectorID && chargeRequired)
			{
				PLServer.Instance.CurrentCrewCredits -= priceForSectorID;
				paid = true;
				this.RefundAvailable = true;
			}
			// This prices the still-current target, so it has to run before any assignment below.
			if (inSectorID == -1 && this.RefundAvailable)
			{
				PLServer.Instance.CurrentCrewCredits += this.GetPriceForSectorID(this.TargetedWarpSectorID);
				this.RefundAvailable = false;
			}
			// A charged request that cannot be paid changes nothing; for example, 500 credits
			// against a price of 900 leaves the old target in place.
			if (paid || !chargeRequired)
			{
				this.TargetedWarpSectorID = inSectorID;
			}
		}
	}

	/// <summary>
	/// Write and read order must match: IsAligned, then the target, then the refund flag.
	/// </summary>
	public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(this.IsAligned);
			stream.SendNext(this.TargetedWarpSectorID);
			stream.SendNext(this.RefundAvailable);
			return;
		}
		// An InvalidCastException is swallowed, so fields read before the bad value keep their new
		// values and the rest stay unchanged.
		try
		{
			this.IsAligned = (bool)stream.ReceiveNext();
			this.TargetedWarpSectorID = (int)stream.ReceiveNext();
			this.RefundAvailable = (bool)stream.ReceiveNext();
		}
		catch (InvalidCastException)
		{
		}
	}

	public PLSensorObject MySensorObject;

	/// <summary>
	/// -1 means no target is set.
	/// </summary>
	private int m_TargetedWarpSectorID = -1;

	private Rigidbody MyRigidbody;

	public bool IsAligned;

	private ParticleSystem[] WarpPSs;

	private float[] WarpPS_EmissionRateDefault;

	private Light[] WarpLights;

	/// <summary>
	/// Set only when the warp is sent, and never cleared in this class.
	/// </summary>
	private bool HasDoneWarp;

	public Transform RotatorBase1;

	public Transform RotatorBase2;

	public Transform RotatorBase3;

	private bool m_RefundAvailable;

	private float RotationSpeed;

	/// <summary>
	/// Starts at 0, then eases toward 0.25 or 1 and scales the particles, lights and rotor speed.
	/// </summary>
	private float BrightnessFactor;

	private Vector3 OriginalPos;
}
