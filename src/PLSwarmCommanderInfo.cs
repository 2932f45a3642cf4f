/*
 * Runs an enemy swarm ship made of cloud objects cloned from two templates: inner clouds orbit the
 * ship's exterior, and among the outer clouds the first one leads while the others copy its
 * position every frame. While not free the swarm is held in a prison: prison renderers and
 * collider stay on, incoming damage is ignored, and up to two beams point toward swarm-keeper
 * sectors and damage ships they hit. The master client finds keeper sectors, reads the release
 * flag and sends the lead cloud's state; other clients get keeper IDs and flags through
 * serialization and positions through CustomAttackSwarmNetworkUpdate. Running out of hull sets
 * Doomed, which spawns explosion effects until the master destroys the ship 16 seconds later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLSwarmCommanderInfo : PLShipInfoBase
{
	/// <summary>
	/// One cloud of the swarm; Root is parented to the ship, and Renderer is the child that spins
	/// and is scaled from the collider radius.
	/// </summary>
	private class InnerSwarm
	{
		public GameObject Root;

		public MeshRenderer Renderer;

		/// <summary>
		/// Added to the orbit phase next to ConstantRand1, so it shifts where along its orbit a
		/// cloud sits.
		/// </summary>
		public float Delay;

		public PLSwarmCollider Collider;

		public float ConstantRand1;

		public float ConstantRand2;

		public float ConstantRand3;

		/// <summary>
		/// Scale the orbit amplitudes: inner clouds use 0.3, 0.2 and 0.3 of these widths, while the
		/// lead outer cloud uses 0.1 of each.
		/// </summary>
		public float XWidth = 10f;

		public float ZWidth = 10f;

		public float YWidth = 3f;

		/// <summary>
		/// Multiplies the per-frame spin about the renderer's local X axis, which is 80 degrees per
		/// second for inner clouds and 280 for outer ones.
		/// </summary>
		public float RotationSpeed = 1f;
	}

	/// <summary>
	/// Outer cloud; only index 0 moves by itself in Update, the rest are snapped onto it.
	/// </summary>
	private class OuterSwarm : InnerSwarm
	{
		public Vector3 TargetPos;

		public float PredictionFactor = 1f;

		public float CurveParamA = 1f;
	}

	/// <summary>
	/// Per-beam state; entry n of BeamInfos belongs to entry n of Beams. HitAlpha jumps to 1 on a
	/// hit and fades at 3 per second, driving the hit light and flare.
	/// </summary>
	private class BeamInfo
	{
		public ParticleSystem HitPS;

		public ProFlare HitFlare;

		public Light HitLight;

		public float HitAlpha;

		public bool IsPlayingHitPSImpactSFX;

		public float lastTargetDamageTime;

		public Transform BeamFireLoc;

		public float BeamTickTimeLast;
	}

	public Renderer[] PrisonRenderers;

	public Collider PrisonCollider;

	public GameObject CloudTemplateMain;

	public GameObject CloudTemplateOuter;

	private List<InnerSwarm> InnerSwarms = new List<InnerSwarm>();

	private List<OuterSwarm> OuterSwarms = new List<OuterSwarm>();

	private const int NumParticles = 5;

	/// <summary>
	/// Eases toward 0.2 while imprisoned and 0.6 once free; used both as orbit angular rate and as
	/// a lerp rate.
	/// </summary>
	private float InnerSwarmSpeed;

	public bool IsFree;

	public Transform[] Beams;

	public GameObject DoomedExplosionPrefab;

	public GameObject DoomedExplosionSmallPrefab;

	/// <summary>
	/// Per beam, the ID of the keeper sector that beam points at, or -1 to hide it; the master
	/// fills it and serialization carries entries 0 and 1 to the other clients.
	/// </summary>
	private int[] Client_KeeperSectorIDs = new int[2];

	/// <summary>
	/// Unit direction the lead outer cloud charges along on the master; zero means no charge is
	/// locked.
	/// </summary>
	public Vector3 LockedDir;

	/// <summary>
	/// Smoothed LockedDir; it is what actually moves the lead cloud and what the master broadcasts.
	/// </summary>
	public Vector3 LockedDir_Lerped;

	public float LockedStartTime;

	private bool FirstNetUpdate;

	public bool Doomed;

	private float DoomedTime_Started;

	/// <summary>
	/// Seconds between becoming Doomed and the master calling DestroySelf.
	/// </summary>
	private const float DoomedTime_Duration = 16f;

	private BeamInfo[] BeamInfos;

	private bool SFXplayed;

	/// <summary>
	/// Last known player ship position, kept so the lead cloud still has an aim point when the
	/// player ship is gone.
	/// </summary>
	private Vector3 LastTargetPositionActualForDeath;

	public GameObject SwarmColliderHitPrefab;

	public GameObject SwarmColliderShieldHitPrefab;

	public GameObject SwarmColliderHullHitPrefab;

	private Vector3 LastNetInfo_AttackSwarmPos;

	private Vector3 LastNetInfo_AttackSwarmVel;

	public float Server_LastSendAttackSwarmInfoTime;

	/// <summary>
	/// Set by the network update and cleared at the end of each Update, so it snaps cloud positions
	/// for one frame only.
	/// </summary>
	private bool ShouldForceFullPositionReset;

	private List<PLSectorInfo> masterClient_KeeperSectors = new List<PLSectorInfo>();

	private float LastCalculateBoundsTime;

	private float lastSpawnedDoomedExplosionsTime;

	private PLShipInfoBase lastAttackingShip;

	/// <summary>
	/// Timing and index for the randomly chosen inner cloud reported as the sensor position.
	/// </summary>
	private float lastRandomizedSensorPositionTime;

	private int lastSwarmID;

	protected override void Start()
	{
		base.Start();
		FactionID = 6;
		ShipExplosionID = 11;
		IsFree = false;
		PLMusic.PostEvent("play_sx_ship_enemy_swarm_shieldloop", base.gameObject);
		PLMusic.SetRTPCValue("swarm_speed", 0f);
		SFXplayed = false;
		// Exactly two beam records are built, so Beams needs at least two entries and both must
		// have a PLBeamSFX child.
		BeamInfos = new BeamInfo[2]
		{
			new BeamInfo(),
			new BeamInfo()
		};
		BeamInfos[0].BeamFireLoc = Beams[0].GetComponentInChildren<PLBeamSFX>().transform;
		BeamInfos[1].BeamFireLoc = Beams[1].GetComponentInChildren<PLBeamSFX>().transform;
		// A direct child named "HitPS" supplies the particle system, light and flare for the hit
		// effect; without one these stay unset.
		foreach (Transform item in Beams[0])
		{
			if (item.name == "HitPS")
			{
				BeamInfos[0].HitPS = item.GetComponent<ParticleSystem>();
				BeamInfos[0].HitLight = item.GetComponent<Light>();
				BeamInfos[0].HitFlare = item.GetComponentInChildren<ProFlare>();
			}
		}
		foreach (Transform item2 in Beams[1])
		{
			if (item2.name == "HitPS")
			{
				BeamInfos[1].HitPS = item2.GetComponent<ParticleSystem>();
				BeamInfos[1].HitLight = item2.GetComponent<Light>();
				BeamInfos[1].HitFlare = item2.GetComponentInChildren<ProFlare>();
			}
		}
		// Three inner clouds and one outer cloud get colliders. Quality is clamped to 0–5, giving
		// 5 + round(q*1.5) inner and 2 + round(q*1.5) outer clouds; q=0 gives 5 and 2, q=3 gives
		// round(4.5)=4 so 9 and 6, q=5 gives round(7.5)=8 so 13 and 10.
		int num = 3;
		int num2 = 1;
		int stringValueAsInt = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("QualityLevel");
		stringValueAsInt = Mathf.Clamp(stringValueAsInt, 0, 5);
		int num3 = num + 2 + Mathf.RoundToInt(stringValueAsInt * 1.5f);
		int num4 = num2 + 1 + Mathf.RoundToInt(stringValueAsInt * 1.5f);
		// Four slots: indices 0–2 for the first three inner clouds and index 3 for the first outer
		// cloud.
		OptionalSwarmColliders = new PLSwarmCollider[num + num2];
		for (int i = 0; i < num3; i++)
		{
			// Seeded from the galaxy seed plus a fixed offset plus the index, so each cloud's
			// random shape depends only on those values.
			PLRand pLRand = new PLRand(PLServer.Instance.GalaxySeed + 500221 + i);
			InnerSwarm innerSwarm = new InnerSwarm();
			innerSwarm.Root = UnityEngine.Object.Instantiate(CloudTemplateMain, base.transform.position, base.transform.rotation);
			innerSwarm.Root.transform.SetParent(base.transform, false);
			innerSwarm.Root.gameObject.SetActive(value: true);
			innerSwarm.Renderer = innerSwarm.Root.GetComponentInChildren<MeshRenderer>();
			innerSwarm.ConstantRand1 = pLRand.Next(-5f, 5f);
			innerSwarm.ConstantRand2 = pLRand.Next(-5f, 5f);
			innerSwarm.ConstantRand3 = pLRand.Next(-5f, 5f);
			innerSwarm.RotationSpeed = pLRand.Next(0.75f, 1.25f);
			innerSwarm.Root.transform.localRotation = Quaternion.Euler(pLRand.Next(-20f, 20f), pLRand.Next(-90f, 90f), pLRand.Next(-90f, 90f));
			innerSwarm.XWidth = pLRand.Next(5f, 40f);
			innerSwarm.YWidth = pLRand.Next(5f, 40f);
			innerSwarm.ZWidth = pLRand.Next(5f, 40f);
			innerSwarm.Collider = innerSwarm.Root.GetComponent<PLSwarmCollider>();
			innerSwarm.Collider.ColliderRadius = pLRand.Next(50f, 70f);
			// Only the first three inner clouds keep a collider; later ones get a 0.4 radius,
			// which still sets render scale and explosion spread, before their collider component
			// is destroyed.
			if (i >= num)
			{
				innerSwarm.Collider.ColliderRadius *= 0.4f;
				UnityEngine.Object.Destroy(innerSwarm.Collider);
			}
			else
			{
				innerSwarm.Collider.ColliderRadius *= 1.1f;
				OptionalSwarmColliders[i] = innerSwarm.Collider;
			}
			// Render size is five times the radius; e.g. a rolled 60 becomes 66 with a collider
			// (scale 330) or 24 without one (scale 120).
			innerSwarm.Renderer.transform.localScale = Vector3.one * innerSwarm.Collider.ColliderRadius * 5f;
			InnerSwarms.Add(innerSwarm);
		}
		for (int j = 0; j < num4; j++)
		{
			// A different seed offset from the inner clouds, so outer shapes don't repeat inner
			// ones.
			PLRand pLRand2 = new PLRand(PLServer.Instance.GalaxySeed + 221 + j);
			OuterSwarm outerSwarm = new OuterSwarm();
			outerSwarm.Root = UnityEngine.Object.Instantiate(CloudTemplateOuter, base.transform.position, base.transform.rotation);
			outerSwarm.Root.transform.SetParent(base.transform, false);
			outerSwarm.Root.gameObject.SetActive(value: true);
			outerSwarm.Renderer = outerSwarm.Root.GetComponentInChildren<MeshRenderer>();
			outerSwarm.Collider = outerSwarm.Root.GetComponent<PLSwarmCollider>();
			outerSwarm.Collider.ColliderRadius = pLRand2.Next(20f, 30f);
			// Zero phase offsets keep every outer cloud on the same orbit phase.
			outerSwarm.ConstantRand1 = 0f;
			outerSwarm.ConstantRand2 = 0f;
			outerSwarm.ConstantRand3 = 0f;
			outerSwarm.RotationSpeed = pLRand2.Next(0.75f, 1.25f);
			outerSwarm.XWidth = pLRand2.Next(5f, 40f);
			outerSwarm.YWidth = pLRand2.Next(5f, 40f);
			outerSwarm.ZWidth = pLRand2.Next(5f, 40f);
			outerSwarm.Root.transform.localRotation = Quaternion.Euler(pLRand2.Next(-20f, 20f), pLRand2.Next(-90f, 90f), pLRand2.Next(-90f, 90f));
			// Same split as the inner loop: only the first outer cloud keeps a collider, stored
			// after the three inner ones.
			if (j >= num2)
			{
				outerSwarm.Collider.ColliderRadius *= 0.4f;
				UnityEngine.Object.Destroy(outerSwarm.Collider);
			}
			else
			{
				outerSwarm.Collider.ColliderRadius *= 1.1f;
				OptionalSwarmColliders[j + num] = outerSwarm.Collider;
			}
			outerSwarm.Renderer.transform.localScale = Vector3.one * outerSwarm.Collider.ColliderRadius * 5f;
			OuterSwarms.Add(outerSwarm);
		}
	}

	/// <summary>
	/// Spawns the generic hit prefab at the contact point; the collider argument doesn't affect the
	/// result.
	/// </summary>
	public override void HandleSwarmColliderHitVisuals(PLSwarmCollider swColl, Vector3 point)
	{
		UnityEngine.Object.Instantiate(SwarmColliderHitPrefab, point, Quaternion.identity).SetActive(value: true);
	}

	/// <summary>
	/// Stores the master's latest lead-cloud position and direction, which non-master clients blend
	/// toward in Update.
	/// </summary>
	public void CustomAttackSwarmNetworkUpdate(Vector3 inPos, Vector3 inVel)
	{
		LastNetInfo_AttackSwarmPos = inPos;
		LastNetInfo_AttackSwarmVel = inVel;
		if (FirstNetUpdate)
		{
			FirstNetUpdate = false;
			ShouldForceFullPositionReset = true;
		}
	}

	public override void Update()
	{
		base.Update();
		bool flag = false;
		if (Time.time - LastCalculateBoundsTime > 2f)
		{
			LastCalculateBoundsTime = Time.time;
			flag = true;
		}
		// The release sounds post once, the first frame the swarm is seen as free.
		if (IsFree && !SFXplayed)
		{
			PLMusic.PostEvent("stop_sx_ship_enemy_swarm_shieldloop", base.gameObject);
			PLMusic.PostEvent("play_sx_ship_enemy_swarm_release", base.gameObject);
			SFXplayed = true;
		}
		// Every 0.1 seconds while doomed, one large and one small explosion each pick an inner or
		// outer cloud at 50/50 and appear on a sphere of that cloud's radius, parented to its
		// spinning renderer.
		if (Doomed && Time.time - lastSpawnedDoomedExplosionsTime > 0.1f)
		{
			lastSpawnedDoomedExplosionsTime = Time.time;
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				InnerSwarm innerSwarm = InnerSwarms[UnityEngine.Random.Range(0, InnerSwarms.Count)];
				GameObject gameObject = UnityEngine.Object.Instantiate(DoomedExplosionPrefab, innerSwarm.Root.transform.position + UnityEngine.Random.onUnitSphere * innerSwarm.Collider.ColliderRadius, Quaternion.identity);
				gameObject.transform.SetParent(innerSwarm.Renderer.transform, worldPositionStays: true);
				gameObject.SetActive(value: true);
			}
			else
			{
				OuterSwarm outerSwarm = OuterSwarms[UnityEngine.Random.Range(0, OuterSwarms.Count)];
				GameObject gameObject2 = UnityEngine.Object.Instantiate(DoomedExplosionPrefab, outerSwarm.Root.transform.position + UnityEngine.Random.onUnitSphere * outerSwarm.Collider.ColliderRadius, Quaternion.identity);
				gameObject2.transform.SetParent(outerSwarm.Renderer.transform, worldPositionStays: true);
				gameObject2.SetActive(value: true);
			}
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				InnerSwarm innerSwarm2 = InnerSwarms[UnityEngine.Random.Range(0, InnerSwarms.Count)];
				GameObject gameObject3 = UnityEngine.Object.Instantiate(DoomedExplosionSmallPrefab, innerSwarm2.Root.transform.position + UnityEngine.Random.onUnitSphere * innerSwarm2.Collider.ColliderRadius, Quaternion.identity);
				gameObject3.transform.SetParent(innerSwarm2.Renderer.transform, worldPositionStays: true);
				gameObject3.SetActive(value: true);
			}
			else
			{
				OuterSwarm outerSwarm2 = OuterSwarms[UnityEngine.Random.Range(0, OuterSwarms.Count)];
				GameObject gameObject4 = UnityEngine.Object.Instantiate(DoomedExplosionSmallPrefab, outerSwarm2.Root.transform.position + UnityEngine.Random.onUnitSphere * outerSwarm2.Collider.ColliderRadius, Quaternion.identity);
				gameObject4.transform.SetParent(outerSwarm2.Renderer.transform, worldPositionStays: true);
				gameObject4.SetActive(value: true);
			}
		}
		// The master rescans every sector each frame until at least two keeper sectors are found.
		if (PhotonNetwork.isMasterClient && masterClient_KeeperSectors.Count < 2)
		{
			masterClient_KeeperSectors.Clear();
			foreach (PLSectorInfo value2 in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
			{
				if (value2.VisualIndication == ESectorVisualIndication.SWARM_KEEPER)
				{
					masterClient_KeeperSectors.Add(value2);
				}
			}
			// The ID array is resized to match the keeper count, but never below two entries, since
			// serialization reads indices 0 and 1.
			if (Client_KeeperSectorIDs.Length != Mathf.Max(2, masterClient_KeeperSectors.Count))
			{
				Client_KeeperSectorIDs = new int[Mathf.Max(2, masterClient_KeeperSectors.Count)];
			}
		}
		// Beams only hurt things while the swarm is imprisoned, alive, and the player ship exists
		// and isn't warping.
		if (!IsFree && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp && !HasBeenDestroyed && PLServer.Instance != null)
		{
			int num = 0;
			// num counts every beam, so BeamInfos pairs with the n-th beam transform.
			foreach (Transform transform in Beams)
			{
				if (!transform.gameObject.activeSelf)
				{
					num++;
					continue;
				}
				BeamInfo beamInfo = null;
				beamInfo = BeamInfos[num];
				// Beam damage ticks every 0.5 seconds through a radius-4 sphere cast along the
				// beam's forward axis.
				if (Time.time - beamInfo.BeamTickTimeLast > 0.5f)
				{
					beamInfo.BeamTickTimeLast = Time.time;
					RaycastHit hitInfo;
					int layerMask = 524289;
					if (Physics.SphereCast(new Ray(beamInfo.BeamFireLoc.position, beamInfo.BeamFireLoc.forward), 4f, out hitInfo, 100000f, layerMask))
					{
						PLShipInfoBase pLShipInfoBase = null;
						if (hitInfo.collider != null)
						{
							pLShipInfoBase = hitInfo.collider.GetComponentInParent<PLShipInfoBase>();
						}
						if (pLShipInfoBase != null && pLShipInfoBase != this)
						{
							// Chaos scales both hits by 10% per level; at ChaosLevel 2 the factor
							// is 1.2, giving 198 beam and 78 lightning damage per tick. The swarm
							// itself is excluded from damage.
							float num2 = 1f + PLServer.Instance.ChaosLevel * 0.1f;
							pLShipInfoBase.TakeDamage(165f * num2, bottomHit: false, EDamageType.E_BEAM, UnityEngine.Random.Range(0f, 1f), -1, this, -1);
							pLShipInfoBase.TakeDamage(65f * num2, bottomHit: false, EDamageType.E_LIGHTNING, UnityEngine.Random.Range(0f, 1f), -1, this, -1);
							beamInfo.HitPS.transform.position = hitInfo.point;
							beamInfo.HitPS.Emit(25);
							beamInfo.HitAlpha = 1f;
							beamInfo.lastTargetDamageTime = Time.time;
						}
					}
				}
				// The impact sound runs while the last damage is under 0.5 seconds old; the flag
				// stops the start and stop events from being posted again every frame.
				if (Time.time - beamInfo.lastTargetDamageTime < 0.5f)
				{
					if (!beamInfo.IsPlayingHitPSImpactSFX)
					{
						beamInfo.IsPlayingHitPSImpactSFX = true;
						PLMusic.PostEvent("play_sx_ship_enemy_keeper_mainbeam_impact", beamInfo.HitPS.gameObject);
					}
				}
				else if (beamInfo.IsPlayingHitPSImpactSFX)
				{
					beamInfo.IsPlayingHitPSImpactSFX = false;
					PLMusic.PostEvent("stop_sx_ship_enemy_keeper_mainbeam_impact", beamInfo.HitPS.gameObject);
				}
				// HitAlpha 1 gives light intensity 10 and flare scale 500, reaching zero after
				// about a third of a second.
				beamInfo.HitLight.intensity = beamInfo.HitAlpha * 10f;
				beamInfo.HitFlare.GlobalScale = beamInfo.HitAlpha * 500f;
				beamInfo.HitAlpha -= Time.deltaTime * 3f;
				beamInfo.HitAlpha = Mathf.Clamp01(beamInfo.HitAlpha);
				num++;
			}
		}
		// On the master, a beam is shown only while imprisoned, a keeper sector exists at its
		// index, and no destroyed keeper ship is recorded in that sector.
		if (PhotonNetwork.isMasterClient)
		{
			int num3 = 0;
			foreach (Transform transform2 in Beams)
			{
				bool flag2 = !IsFree;
				if (masterClient_KeeperSectors.Count > num3 && flag2)
				{
					bool flag3 = false;
					foreach (PLPersistantShipInfo allPSI in PLServer.Instance.AllPSIs)
					{
						if (allPSI.MyCurrentSector == masterClient_KeeperSectors[num3] && allPSI.Type == EShipType.E_SWARM_KEEPER && allPSI.IsShipDestroyed)
						{
							flag3 = true;
							break;
						}
					}
					if (!flag3)
					{
						// Sector-map offset is turned into world space as (x, -z, y); a map offset
						// of (10, 5, 0) becomes (10, 0, 5).
						Vector3 vector = masterClient_KeeperSectors[num3].Position - PLServer.GetCurrentSector().Position;
						vector = new Vector3(vector.x, 0f - vector.z, vector.y);
						Quaternion rotation = PLGlobal.SafeLookRotation(vector.normalized);
						transform2.rotation = rotation;
						Client_KeeperSectorIDs[num3] = masterClient_KeeperSectors[num3].ID;
					}
					else
					{
						flag2 = false;
						// -1 tells clients to hide this beam.
						Client_KeeperSectorIDs[num3] = -1;
					}
				}
				else
				{
					Client_KeeperSectorIDs[num3] = -1;
				}
				transform2.gameObject.SetActive(flag2);
				num3++;
			}
		}
		else
		{
			// Clients show a beam only when its received ID is not -1 and names a sector known
			// both to the galaxy and to PLServer, then aim it the same way the master does.
			int num4 = 0;
			foreach (Transform transform3 in Beams)
			{
				bool flag4 = !IsFree;
				if (Client_KeeperSectorIDs.Length > num4 && flag4)
				{
					if (Client_KeeperSectorIDs[num4] != -1 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(Client_KeeperSectorIDs[num4]))
					{
						PLSectorInfo sectorWithID = PLServer.GetSectorWithID(Client_KeeperSectorIDs[num4]);
						if (sectorWithID != null)
						{
							Vector3 vector2 = sectorWithID.Position - PLServer.GetCurrentSector().Position;
							vector2 = new Vector3(vector2.x, 0f - vector2.z, vector2.y);
							Quaternion rotation2 = PLGlobal.SafeLookRotation(vector2.normalized);
							transform3.rotation = rotation2;
						}
						else
						{
							flag4 = false;
						}
					}
					else
					{
						flag4 = false;
					}
				}
				transform3.gameObject.SetActive(flag4);
				num4++;
			}
		}
		// The master takes the release state from the current encounter's persistent data; only
		// the exact string "true" frees the swarm, and clients receive IsFree through
		// serialization.
		if (PhotonNetwork.isMasterClient && PLEncounterManager.Instance.GetCPEI() != null && PLServer.GetCurrentSector() != null && PLEncounterManager.Instance.GetCPEI().GetSectorID() == PLServer.GetCurrentSector().ID && PLEncounterManager.Instance.GetCPEI().MyPersistantData.MiscPersistantData.ContainsKey("SwarmIsFree"))
		{
			IsFree = PLEncounterManager.Instance.GetCPEI().MyPersistantData.MiscPersistantData["SwarmIsFree"] == "true";
		}
		Renderer[] prisonRenderers = PrisonRenderers;
		foreach (Renderer renderer in prisonRenderers)
		{
			renderer.enabled = !IsFree;
		}
		if (PrisonCollider != null)
		{
			PrisonCollider.enabled = !IsFree;
		}
		// Free swarms orbit faster, may charge, and send the lead cloud's state every 0.1 seconds
		// instead of every 0.6.
		float num5 = 1f;
		bool flag5 = false;
		if (!IsFree)
		{
			num5 = 0.2f;
			if (PhotonNetwork.isMasterClient && Time.time - Server_LastSendAttackSwarmInfoTime > 0.6f)
			{
				Server_LastSendAttackSwarmInfoTime = Time.time;
				PLServer.Instance.SendUnreliableSwarmCommanderUpdateToOthers(ShipID, OuterSwarms[0].Root.transform.position, LockedDir_Lerped);
			}
		}
		else
		{
			num5 = 0.6f;
			flag5 = true;
			if (PhotonNetwork.isMasterClient && Time.time - Server_LastSendAttackSwarmInfoTime > 0.1f)
			{
				Server_LastSendAttackSwarmInfoTime = Time.time;
				PLServer.Instance.SendUnreliableSwarmCommanderUpdateToOthers(ShipID, OuterSwarms[0].Root.transform.position, LockedDir_Lerped);
			}
		}
		// Moves a deltaTime fraction of the gap each frame, about 1/60 at 60 frames per second, so
		// speed changes take a few seconds.
		InnerSwarmSpeed = Mathf.Lerp(InnerSwarmSpeed, num5, Mathf.Clamp01(Time.deltaTime));
		foreach (InnerSwarm innerSwarm3 in InnerSwarms)
		{
			// Slowly varying amplitudes; each inner cloud blends toward the exterior plus (cos,
			// sin, sin) of its phase times these amplitudes.
			float num6 = Mathf.Sin(Time.time * 0.1f) * innerSwarm3.XWidth * 0.3f;
			float num7 = Mathf.Cos(Time.time * 0.2f) * innerSwarm3.YWidth * 0.2f;
			float num8 = Mathf.Sin(Time.time * 0.05f) * innerSwarm3.ZWidth * 0.3f;
			innerSwarm3.Root.transform.position = Vector3.Lerp(innerSwarm3.Root.transform.position, Exterior.transform.position + new Vector3(Mathf.Cos(Time.time * InnerSwarmSpeed + innerSwarm3.ConstantRand1 + innerSwarm3.Delay) * num6, Mathf.Sin(Time.time * InnerSwarmSpeed + innerSwarm3.ConstantRand1 + innerSwarm3.Delay) * num7, Mathf.Sin(Time.time * InnerSwarmSpeed + innerSwarm3.ConstantRand1 + innerSwarm3.Delay) * num8), Mathf.Clamp01(Time.deltaTime * InnerSwarmSpeed));
			innerSwarm3.Renderer.transform.localRotation *= Quaternion.Euler(Time.deltaTime * 80f * innerSwarm3.RotationSpeed, 0f, 0f);
			if (ShouldForceFullPositionReset)
			{
				innerSwarm3.Root.transform.position = Exterior.transform.position;
			}
		}
		// Unit direction from the lead cloud to the player, used below to detect a charge that has
		// passed its target.
		Vector3 vector3 = Vector3.zero;
		if (PLEncounterManager.Instance.PlayerShip != null)
		{
			LastTargetPositionActualForDeath = PLEncounterManager.Instance.PlayerShip.Exterior.transform.position;
			vector3 = (PLEncounterManager.Instance.PlayerShip.Exterior.transform.position - OuterSwarms[0].Root.transform.position).normalized;
			if (flag5 && !Doomed)
			{
				// The relock interval is a random 8–12 seconds times the hull fraction clamped to
				// 0.25–1; at 30% hull that is 2.4–3.6 seconds, and with no maximum hull the factor
				// is 0 so it relocks every frame.
				float num9 = ((MyStats.HullMax != 0.0) ? Mathf.Clamp((float)(MyStats.HullCurrent / MyStats.HullMax), 0.25f, 1f) : 0f);
				if (LockedDir == Vector3.zero || Time.time - LockedStartTime > UnityEngine.Random.Range(8f, 12f) * num9)
				{
					// Aims at where the player will be after one second at its current velocity.
					Vector3 position = PLEncounterManager.Instance.PlayerShip.Exterior.transform.position + PLEncounterManager.Instance.PlayerShip.ExteriorRigidbody.velocity;
					LockedDir = (position - OuterSwarms[0].Root.transform.position).normalized;
					LockedStartTime = Time.time;
				}
			}
			else
			{
				LockedDir = Vector3.zero;
			}
		}
		else
		{
			// With no player ship, the lead cloud keeps heading for the last recorded player
			// position.
			LockedDir = (LastTargetPositionActualForDeath - OuterSwarms[0].Root.transform.position).normalized;
		}
		LockedDir_Lerped = Vector3.Lerp(LockedDir_Lerped, LockedDir, Mathf.Clamp01(Time.deltaTime));
		int num10 = 0;
		foreach (OuterSwarm outerSwarm3 in OuterSwarms)
		{
			if (num10 == 0)
			{
				float num11 = Mathf.Sin(Time.time * 1f) * outerSwarm3.XWidth * 0.1f;
				float num12 = Mathf.Cos(Time.time * 2f) * outerSwarm3.YWidth * 0.1f;
				float num13 = Mathf.Sin(Time.time * 5f) * outerSwarm3.ZWidth * 0.1f;
				if (PLEncounterManager.Instance.PlayerShip != null)
				{
					// Speed is the greater of 1.1 times player speed and 3 times distance clamped
					// to 5–120; at 40 m/s and 100 m away it is max(44, 120) = 120, at 10 m it is
					// max(44, 30) = 44. It also feeds the swarm audio parameter.
					float num14 = Mathf.Max(PLEncounterManager.Instance.PlayerShip.ExteriorRigidbody.velocity.magnitude * 1.1f, Mathf.Clamp((PLEncounterManager.Instance.PlayerShip.Exterior.transform.position - outerSwarm3.Root.transform.position).magnitude * 3f, 5f, 120f));
					PLMusic.SetRTPCValue("swarm_speed", num14);
					if (!PhotonNetwork.isMasterClient)
					{
						if (!Doomed)
						{
							// Clients predict from the last received state, pushing ahead by 0.4
							// times speed along the received direction.
							outerSwarm3.Root.transform.position = Vector3.Lerp(outerSwarm3.Root.transform.position, LastNetInfo_AttackSwarmPos + LastNetInfo_AttackSwarmVel * num14 * 0.4f, Mathf.Clamp01(Time.deltaTime * 2.5f));
						}
						if (ShouldForceFullPositionReset)
						{
							outerSwarm3.Root.transform.position = LastNetInfo_AttackSwarmPos;
						}
					}
					else if (!Doomed)
					{
						if (LockedDir != Vector3.zero)
						{
							// When the lock points away from the player (dot below -0.2), the
							// charge has overshot, so the smoothed direction decays toward zero
							// three times faster and the cloud slows.
							if (Vector3.Dot(LockedDir, vector3) < -0.2f)
							{
								LockedDir_Lerped = Vector3.Lerp(LockedDir_Lerped, Vector3.zero, Mathf.Clamp01(Time.deltaTime * 3f));
							}
							// Movement scales with the smoothed direction's length, so a fading
							// direction also reduces speed.
							outerSwarm3.Root.transform.position += LockedDir_Lerped * num14 * Time.deltaTime;
						}
						else
						{
							// With no lock, the lead cloud drifts back toward a small orbit around
							// the exterior, its blend rate jittered by 0.8–1.2 each frame.
							outerSwarm3.Root.transform.position = Vector3.Lerp(outerSwarm3.Root.transform.position, Exterior.transform.position + new Vector3(Mathf.Cos(Time.time * InnerSwarmSpeed + outerSwarm3.ConstantRand1 + outerSwarm3.Delay) * num11, Mathf.Sin(Time.time * InnerSwarmSpeed + outerSwarm3.ConstantRand1 + outerSwarm3.Delay) * num12, Mathf.Sin(Time.time * InnerSwarmSpeed + outerSwarm3.ConstantRand1 + outerSwarm3.Delay) * num13), Mathf.Clamp01(Time.deltaTime * InnerSwarmSpeed * UnityEngine.Random.Range(0.8f, 1.2f)));
						}
					}
				}
			}
			else
			{
				// Every outer cloud after the first sits exactly on the lead cloud.
				outerSwarm3.Root.transform.position = OuterSwarms[0].Root.transform.position;
			}
			outerSwarm3.Renderer.transform.localRotation *= Quaternion.Euler(Time.deltaTime * 280f * outerSwarm3.RotationSpeed, 0f, 0f);
			num10++;
		}
		// Cleared only after both cloud loops had a chance to snap.
		ShouldForceFullPositionReset = false;
		// The master ends the doomed phase after 16 seconds, crediting the last attacker seen.
		if (PhotonNetwork.isMasterClient && Doomed && Time.time - DoomedTime_Started > 16f)
		{
			DestroySelf(lastAttackingShip);
		}
	}

	/// <summary>
	/// Imprisoned swarms ignore every hit; once free, only collision damage is ignored. Ignored
	/// hits report zero damage.
	/// </summary>
	public override float TakeDamage(float dmg, bool bottomHit, EDamageType dmgType, float randomNum, int SystemTargetID = -1, PLShipInfoBase attackingShip = null, int turretID = -1)
	{
		if (IsFree && dmgType != EDamageType.E_COLLISION)
		{
			return base.TakeDamage(dmg, bottomHit, dmgType, randomNum, SystemTargetID, attackingShip, turretID);
		}
		return 0f;
	}

	public override Vector3 GetCurrentSensorPosition()
	{
		// Within 30 seconds after the player's warp, the reported position jumps to a random inner
		// cloud every 0.3–1 seconds; otherwise it is the first inner cloud, and the base position
		// when none exists.
		if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.MyShipControl.TimeSinceWarp < 30f && InnerSwarms.Count > 0)
		{
			if (Time.time - lastRandomizedSensorPositionTime > UnityEngine.Random.Range(0.3f, 1f))
			{
				lastRandomizedSensorPositionTime = Time.time;
				lastSwarmID = UnityEngine.Random.Range(0, InnerSwarms.Count);
			}
			return InnerSwarms[lastSwarmID].Root.transform.position;
		}
		if (InnerSwarms.Count > 0 && InnerSwarms[0] != null && InnerSwarms[0].Root != null)
		{
			return InnerSwarms[0].Root.transform.position;
		}
		return base.GetCurrentSensorPosition();
	}

	/// <summary>
	/// Write and read orders must match after the base data; only keeper IDs 0 and 1 are sent,
	/// which is why the ID array never shrinks below two.
	/// </summary>
	public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
		if (stream.isWriting)
		{
			stream.SendNext(IsFree);
			stream.SendNext(Client_KeeperSectorIDs[0]);
			stream.SendNext(Client_KeeperSectorIDs[1]);
			stream.SendNext(Doomed);
		}
		else
		{
			IsFree = (bool)stream.ReceiveNext();
			Client_KeeperSectorIDs[0] = (int)stream.ReceiveNext();
			Client_KeeperSectorIDs[1] = (int)stream.ReceiveNext();
			Doomed = (bool)stream.ReceiveNext();
		}
	}

	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		base.SetupShipStats(previewStats, startingPlayerShip);
		ShipTypeID = EShipType.E_SWARM_CMDR;
		IsDrone = true;
		ShipName = "Рой";
		DragMultiplier = 3f;
		MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 8);
		MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 5);
		MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
		MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 3);
		MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 1);
		MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 2);
		// Components are added only on the master; slot limits apply on every client.
		if (PhotonNetwork.isMasterClient)
		{
			MyStats.AddShipComponent(new PLSensor_EM(4), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLSensor_Quantum(0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLSensor_Radioactive(0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLSensor_LifeForm(0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLHull(EHullType.E_NANO_MACHINES, 1), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_B, 4), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL, 5), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL, 5), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_NORMAL, 0), -1, ESlotType.E_COMP_NONE);
			MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 0), -1, ESlotType.E_COMP_NONE);
		}
	}

	/// <summary>
	/// Maneuver thrust is multiplied by 15 normally and zeroed while doomed, so the ship can't turn
	/// during its death sequence.
	/// </summary>
	public override void ShipFinalCalculateStats(ref PLShipStats inStats)
	{
		if (!Doomed)
		{
			inStats.ManeuverThrustOutputCurrent *= 15f;
			inStats.ManeuverThrustOutputMax *= 15f;
		}
		else
		{
			inStats.ManeuverThrustOutputCurrent *= 0f;
			inStats.ManeuverThrustOutputMax *= 0f;
		}
	}

	public override void LeaveExtraScrap()
	{
		base.LeaveExtraScrap();
		// Broadcasts one specific scrap item to all clients at a random point 20 units from the
		// exterior.
		PLServer.Instance.photonView.RPC("CreateSpecificShipScrapAtLocation", PhotonTargets.All, Exterior.transform.position + UnityEngine.Random.onUnitSphere * 20f, Exterior.transform.position, (int)PLShipComponent.createHashFromInfo(11, 2, 0, 0, 12), true);
	}

	/// <summary>
	/// Doesn't destroy right away: near-zero hull starts the 16-second doomed phase once, and the
	/// latest attacker is recorded on every call for DestroySelf.
	/// </summary>
	public override void DestroySelfIfDead(PLShipInfoBase attackingShip)
	{
		if (!Doomed && MyStats.HullCurrent <= 0.01f)
		{
			Doomed = true;
			DoomedTime_Started = Time.time;
		}
		lastAttackingShip = attackingShip;
	}

	public override void AboutToBeDestroyed()
	{
		// Runs only once; stops any beam impact sounds still playing.
		if (!HasBeenDestroyed)
		{
			BeamInfo[] beamInfos = BeamInfos;
			foreach (BeamInfo beamInfo in beamInfos)
			{
				if (beamInfo.IsPlayingHitPSImpactSFX)
				{
					beamInfo.IsPlayingHitPSImpactSFX = false;
					PLMusic.PostEvent("stop_sx_ship_enemy_keeper_mainbeam_impact", beamInfo.HitPS.gameObject);
				}
			}
			// On death from hull loss, explosions are broadcast only at clouds whose collider was
			// kept in Start.
			if (MyStats.HullCurrent <= 0.01f)
			{
				foreach (InnerSwarm innerSwarm in InnerSwarms)
				{
					if (innerSwarm.Collider != null)
					{
						PLServer.Instance.photonView.RPC("ClientCreateShipExplosion", PhotonTargets.All, innerSwarm.Root.transform.position, innerSwarm.Root.transform.rotation, ShipExplosionID, true);
					}
				}
				foreach (InnerSwarm outerSwarm in OuterSwarms)
				{
					if (outerSwarm.Collider != null)
					{
						PLServer.Instance.photonView.RPC("ClientCreateShipExplosion", PhotonTargets.All, outerSwarm.Root.transform.position, outerSwarm.Root.transform.rotation, ShipExplosionID, true);
					}
				}
			}
		}
		base.AboutToBeDestroyed();
	}

	/// <summary>
	/// Stops the shield loop when the object goes away, whether or not the release event already
	/// stopped it.
	/// </summary>
	private void OnDestroy()
	{
		PLMusic.PostEvent("stop_sx_ship_enemy_swarm_shieldloop", base.gameObject);
	}
}
