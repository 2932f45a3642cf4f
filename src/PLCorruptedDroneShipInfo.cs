/*
 * Defines a hostile ship type with fixed slot limits and a loadout that only the master client
 * adds. On start it links itself to the current encounter. Each frame it sets its green glow,
 * emote sound and attacks from whether AlertLevel is above zero. The master client times two
 * attacks: missiles every 30 seconds while alerted, and an EMP blast every 40 seconds sent as an
 * RPC. Each client shows the blast and its knockback, but only the master applies the damage and
 * the startup switch change. Power levels are rewritten at the end of every Update.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PLCorruptedDroneShipInfo : PLShipInfoBase
{
	protected override void Start()
	{
		base.Start();
		this.GX_ID = 14;
		this.ShipExplosionID = 5;
		// Caches one material from the exterior renderer, picked by CorruptedGreenMaterialIndex,
		// so Update can recolour it every frame.
		this.CorruptedGreenMaterial = this.Exterior.GetComponent<Renderer>().materials[this.CorruptedGreenMaterialIndex];
		PLCorruptedDroneEncounter encounter = (PLCorruptedDroneEncounter)PLEncounterManager.Instance.GetCPEI();
		// The encounter gets a back-reference to this ship only when GetCPEI returns a non-null
		// object.
		if (encounter != null)
		{
			encounter.CorruptedDroneShipInfo = this;
		}
	}

	public override void AddSensorStrings(ref List<PLSensorObjectString> inList, PLShipInfoBase inScanningShip)
	{
		base.AddSensorStrings(ref inList, inScanningShip);
		// Adds this ship's own sensor line after the lines the base class produces.
		inList.Add(new PLSensorObjectString("Equipped with a powerful EMP weapon", 5f));
	}

	/// <summary>
	/// Master-side missile volley: one networked missile for each entry in MissleFireLocs, each
	/// aimed at the player ship, with turret and system ids set to -1.
	/// </summary>
	protected void ServerLaunchMissle()
	{
		// The fire time is stamped before the null check, so the 30-second wait restarts even when
		// there is no player ship.
		this.Server_LastMissleFireTime = Time.time;
		if (PLEncounterManager.Instance.PlayerShip != null)
		{
			foreach (Transform transform in this.MissleFireLocs)
			{
				GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/AncientMissle", transform.position, transform.rotation, 0);
				gameObject.transform.rotation = transform.rotation;
				gameObject.GetComponent<PLMissle>().TargetShipID = PLEncounterManager.Instance.PlayerShip.ShipID;
				gameObject.GetComponent<PLMissle>().OwnerShipID = this.ShipID;
				gameObject.GetComponent<PLMissle>().TurretID = -1;
				gameObject.GetComponent<PLMissle>().TargetShipSystemID = -1;
				PLMissle component = gameObject.GetComponent<PLMissle>();
				PLServer instance = PLServer.Instance;
				// The current counter value goes to this missile and the counter is then
				// incremented. With the counter at 7 and two fire points, the missiles get 7 and 8
				// and the counter ends at 9.
				int serverProjIDCounter = instance.ServerProjIDCounter;
				instance.ServerProjIDCounter = serverProjIDCounter + 1;
				component.ProjID = serverProjIDCounter;
			}
		}
	}

	/// <summary>
	/// Runs on every client through the RPC sent from Update. Squared distances are compared
	/// against 500 squared, and the falloff is linear in squared distance. At 250 units the ratio
	/// is 62500 / 250000 = 0.25, so the falloff is 0.75 and the damage is 700 × 0.75 = 525. Damage
	/// needs a falloff above 0.01, which means closer than about 497.5 units. The startup switch is
	/// turned off anywhere inside 500.
	/// </summary>
	[PunRPC]
	protected void EMPBlast()
	{
		UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.EMPExplosionPrefab, this.Exterior.transform.position, Quaternion.identity);
		if (PLEncounterManager.Instance.PlayerShip != null)
		{
			float sqrMagnitude = (PLEncounterManager.Instance.PlayerShip.Exterior.transform.position - this.Exterior.transform.position).sqrMagnitude;
			float maxDistance = 500f;
			if (sqrMagnitude < maxDistance * maxDistance)
			{
				float falloff = 1f - Mathf.Clamp01(sqrMagnitude / (maxDistance * maxDistance));
				if (PhotonNetwork.isMasterClient)
				{
					if (falloff > 0.01f)
					{
						PLEncounterManager.Instance.PlayerShip.TakeDamage(700f * falloff, false, EDamageType.E_ENERGY, UnityEngine.Random.Range(0f, 1f), -1, this, -1);
					}
					PLServer.Instance.SetStartupSwitchStatus(PLEncounterManager.Instance.PlayerShip.ShipID, 0, false, null);
				}
				// The knockback is applied to the player ship's rigidbody on every client that
				// runs the RPC, not only on the master.
				PLEncounterManager.Instance.PlayerShip.Exterior.GetComponent<Rigidbody>().AddExplosionForce(50000f, this.Exterior.transform.position, 40000f);
			}
		}
	}

	/// <summary>
	/// Slot limits are set on every peer, but parts are added only on the master client. The 20
	/// laser turrets exactly fill the turret limit of 20.
	/// </summary>
	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		base.SetupShipStats(previewStats, startingPlayerShip);
		this.ShipTypeID = EShipType.E_CORRUPTED_DRONE;
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 2);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 8);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 5);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 20);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_MAINTURRET, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_CARGO, 12);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULLPLATING, 1);
		if (PhotonNetwork.isMasterClient)
		{
			this.MyStats.AddShipComponent(new PLHull(EHullType.E_CORRUPTED_DRONE_HULL, 3), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLReactor(EReactorType.ANCIENT_REACTOR, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_EM(4), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_Quantum(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_Radioactive(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_LifeForm(0), -1, ESlotType.E_COMP_NONE);
			for (int i = 0; i < 20; i++)
			{
				this.MyStats.AddShipComponent(new PLCorruptedLaserTurret(0, 0), -1, ESlotType.E_COMP_NONE);
			}
		}
	}

	public override string GetShipTypeName()
	{
		return "Древний страж";
	}

	public override void Update()
	{
		base.Update();
		// Runs once per ship, after Lifetime passes five seconds. It shifts the exterior by 0.01
		// on each axis and switches the collider off and on again. AttemptedCollisionFix stops it
		// from repeating.
		if (Lifetime > 5f && !AttemptedCollisionFix)
		{
			AttemptedCollisionFix = true;
			Collider component = Exterior.GetComponent<Collider>();
			Vector3 add = new Vector3(0.01f, 0.01f, 0.01f);
			component.gameObject.transform.position += add;
			Exterior.GetComponent<Collider>().enabled = false;
			Exterior.GetComponent<Collider>().enabled = true;
		}
		if (this.AlertLevel > 0)
		{
			// SentCorruptionVirus makes the AddToSendQueue RPC go out only once per ship. That
			// happens on the master, in the first alerted frame where a player ship exists.
			if (PhotonNetwork.isMasterClient && !this.SentCorruptionVirus && PLEncounterManager.Instance.PlayerShip != null)
			{
				this.SentCorruptionVirus = true;
				if (PhotonNetwork.isMasterClient)
				{
					PLServer.Instance.photonView.RPC("AddToSendQueue", PhotonTargets.All, new object[]
					{
						this.ShipID,
						this.VirusSendQueueCounter++,
						13,
						PLServer.Instance.GetEstimatedServerMs()
					});
				}
			}
			// The emote sound plays on the first alerted frame only, because PlayedMusic is never
			// reset in this class.
			if (!this.PlayedMusic)
			{
				this.PlayedMusic = true;
				PLMusic.PostEvent("play_sx_ship_enemy_ancientsentry_emote", this.Exterior.gameObject);
			}
			// Colour and lights are set every frame from AlertLevel, so they turn black and off
			// again once AlertLevel drops back to zero.
			if (this.CorruptedGreenMaterial != null)
			{
				this.CorruptedGreenMaterial.SetColor("_Color", Color.green);
			}
			foreach (Light light in this.GreenLights)
			{
				light.enabled = true;
			}
		}
		else
		{
			if (this.CorruptedGreenMaterial != null)
			{
				this.CorruptedGreenMaterial.SetColor("_Color", Color.black);
			}
			foreach (Light light2 in this.GreenLights)
			{
				light2.enabled = false;
			}
		}
		if (this.AlertLevel > 0 && PhotonNetwork.isMasterClient && Time.time - this.Server_LastMissleFireTime > 30f)
		{
			this.ServerLaunchMissle();
		}
		// The EMP timer does not check AlertLevel. Server_LastEMPBlastTime starts at 0, so the
		// first blast fires once Time.time passes 40.
		if (PhotonNetwork.isMasterClient && Time.time - this.Server_LastEMPBlastTime > 40f)
		{
			this.Server_LastEMPBlastTime = Time.time;
			base.photonView.RPC("EMPBlast", PhotonTargets.All, new object[0]);
		}
		this.CustomPowerAlloc();
	}

	/// <summary>
	/// Overwrites the first four SystemPowerLevels entries every frame, replacing any other
	/// allocation. Alert only raises the fourth entry from 0.5 to 1.
	/// </summary>
	private void CustomPowerAlloc()
	{
		float[] powerLevels = new float[4];
		if (this.AlertLevel > 0)
		{
			powerLevels[0] = 0f;
			powerLevels[1] = 0.5f;
			powerLevels[2] = 0f;
			powerLevels[3] = 1f;
		}
		else
		{
			powerLevels[0] = 0f;
			powerLevels[1] = 0.5f;
			powerLevels[2] = 0f;
			powerLevels[3] = 0.5f;
		}
		for (int i = 0; i < 4; i++)
		{
			this.SystemPowerLevels[i] = powerLevels[i];
		}
	}

	private bool SentCorruptionVirus;

	private bool PlayedMusic;

	/// <summary>
	/// Index into the exterior renderer's materials array; it is read once in Start.
	/// </summary>
	public int CorruptedGreenMaterialIndex;

	private Material CorruptedGreenMaterial;

	/// <summary>
	/// Enabled only while AlertLevel is above zero.
	/// </summary>
	public Light[] GreenLights;

	/// <summary>
	/// Master-only timestamps in Time.time seconds, checked against the 30-second missile interval
	/// and the 40-second EMP interval.
	/// </summary>
	private float Server_LastMissleFireTime;

	private float Server_LastEMPBlastTime;

	public Transform[] MissleFireLocs;

	public AudioClip WakeUpSound;

	private bool AttemptedCollisionFix;
}
