/*
 * Runs a networked energy sphere tied to an owning ship's reactor meltdown. The owning client
 * syncs the rigidbody position and other clients ease toward it; their first received update calls
 * InitSphere, which resolves the owner, detaches and freezes the body, then enables collider and
 * renderers after the frame ends. Update keeps the sphere alive while the meltdown is recent and
 * otherwise calls Detonate, which spawns the blast once and, on the master client, damages ships
 * by distance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLEnergySphere : Photon.MonoBehaviour
{
	// Token: 0x06002904 RID: 10500 RVA: 0x00175B44 File Offset: 0x00173D44
	public void InitSphere()
	{
		this.m_Initialized = true;
		// The owner is looked up from ShipOwnerID, so the ID must be set or received before this
		// call.
		this.MyOwner = PLEncounterManager.Instance.GetShipFromID(this.ShipOwnerID);
		base.transform.parent = null;
		base.transform.localPosition = Vector3.zero;
		base.transform.localRotation = Quaternion.identity;
		// Kinematic, so physics forces do not move it; Update sets its position directly.
		base.GetComponent<Rigidbody>().isKinematic = true;
		base.StartCoroutine("DelayedInitSphere");
	}

	// Token: 0x06002905 RID: 10501 RVA: 0x00175BB5 File Offset: 0x00173DB5
	private IEnumerator DelayedInitSphere()
	{
		// Collider and renderers come on only after the current frame ends, once the reset
		// transform is in place.
		yield return new WaitForEndOfFrame();
		base.GetComponent<Collider>().enabled = true;
		Transform[] allChildren = this.Mesh.GetComponentsInChildren<Transform>();
		foreach (Transform transform in allChildren)
		{
			if (transform.GetComponent<Renderer>() != null)
			{
				transform.GetComponent<Renderer>().enabled = true;
			}
		}
		yield break;
	}

	// Token: 0x06002906 RID: 10502 RVA: 0x00175BD0 File Offset: 0x00173DD0
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		try
		{
			if (stream.isWriting)
			{
				stream.SendNext(this.m_ShipOwnerID);
				// Sends the position plus 0.2 seconds of velocity, so a sphere at the origin
				// moving 10 units per second along x is sent as (2,0,0).
				stream.SendNext(this.m_SyncedWorldPosition + base.GetComponent<Rigidbody>().velocity * 0.2f);
			}
			else
			{
				this.m_ShipOwnerID = (int)stream.ReceiveNext();
				this.m_SyncedWorldPosition = (Vector3)stream.ReceiveNext();
				// On non-owning clients the first read fills the owner ID and then triggers
				// initialisation.
				if (!this.m_Initialized)
				{
					this.InitSphere();
				}
			}
		}
		catch (InvalidCastException)
		{
		}
	}

	// Token: 0x06002907 RID: 10503 RVA: 0x00175C80 File Offset: 0x00173E80
	private void Update()
	{
		this.FlightTime += Time.deltaTime;
		if (base.photonView.isMine)
		{
			this.m_SyncedWorldPosition = base.GetComponent<Rigidbody>().position;
		}
		else if (this.m_SyncedWorldPosition != Vector3.zero)
		{
			// Reaching here means a synced position has arrived, since a zero vector is treated as
			// none.
			float magnitude = (this.m_SyncedWorldPosition - base.GetComponent<Rigidbody>().position).magnitude;
			if (magnitude < 5f)
			{
				Vector3 normalized = (this.m_SyncedWorldPosition - base.GetComponent<Rigidbody>().position).normalized;
				// Gaps under 5 close at 25 percent of the gap per second, so a 4 unit gap moves at
				// 1 unit per second; larger gaps snap straight to the synced position.
				Vector3 a = normalized * magnitude * 0.25f;
				base.GetComponent<Rigidbody>().position += a * Time.deltaTime;
			}
			else
			{
				base.GetComponent<Rigidbody>().position = this.m_SyncedWorldPosition;
			}
		}
		if (this.MyOwner != null)
		{
			// The sphere lives while the owner's meltdown began within 30000 ms of estimated
			// server time, or during its first 0.5 seconds of flight.
			if (PLGlobal.WithinTimeLimit(PLServer.Instance.GetEstimatedServerMs(), this.MyOwner.LastReactorMeltdownBeginTime, 30000) || this.FlightTime <= 0.5f)
			{
				// A core eject within the last 3000 ms hides the mesh; otherwise it shows with
				// flickering flare, scale, particle sizes and light.
				if (!PLGlobal.WithinTimeLimit(PLServer.Instance.GetEstimatedServerMs(), this.MyOwner.ReactorLastCoreEjectServerTime, 3000))
				{
					if (!this.VisibleMesh.gameObject.activeSelf)
					{
						this.VisibleMesh.SetActive(true);
					}
					this.MyLensFlare.brightness = Mathf.Clamp01(this.MyLensFlare.brightness - Time.fixedDeltaTime * 8f) + UnityEngine.Random.RandomRange(-0.1f, 0.1f) + 1f;
					this.m_CurrentScale = Mathf.Clamp(25f, 1f, 7f) + UnityEngine.Random.RandomRange(-0.3f, 0.3f);
					this.Mesh.transform.localScale = new Vector3(this.m_CurrentScale, this.m_CurrentScale, this.m_CurrentScale);
					this.CoreLensFlarePS.startSize = 250f;
					this.CoreLensFlareAltPS.startSize = 200f;
					this.RingPS.startSize = 120.23f;
					this.RingAltPS.startSize = 60f;
					this.EnergySphereLight.range = 2500f;
					this.EnergySphereLight.intensity = 2.5f + UnityEngine.Random.RandomRange(-0.1f, 0.2f);
				}
				else if (this.VisibleMesh.gameObject.activeSelf)
				{
					this.VisibleMesh.SetActive(false);
				}
			}
			else
			{
				this.MyOwner.LastReactorMeltdownBeginTime = int.MinValue;
				this.MyOwner.ReactorLastCoreEjectServerTime = int.MinValue;
				this.Detonate();
			}
		}
		else if (this.VisibleMesh.gameObject.activeSelf)
		{
			this.VisibleMesh.SetActive(false);
		}
	}

	// Token: 0x06002908 RID: 10504 RVA: 0x00175F38 File Offset: 0x00174138
	private void Detonate()
	{
		// Update keeps calling Detonate after the blast, so HasExploded limits it to one
		// explosion.
		if (!this.HasExploded)
		{
			this.HasExploded = true;
			if (this.MyOwner != null)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.EnergySphereExplosionPrefab, base.transform.position, base.transform.rotation);
				PLEnergySphereExplosion component = gameObject.GetComponent<PLEnergySphereExplosion>();
				if (component != null)
				{
					component.Init(8f, this.MaxRange);
				}
				// Only the master client schedules the network destroy 2 seconds out and applies
				// ship damage; other clients only show the explosion.
				if (PhotonNetwork.isMasterClient)
				{
					PLNetworkManager.Instance.WaitForNetworkDestroy(base.gameObject, 2f);
					foreach (PLShipInfoBase plshipInfoBase in PLEncounterManager.Instance.AllShips.Values)
					{
						if (plshipInfoBase != null)
						{
							// Distance is taken to each ship's exterior transform.
							float magnitude = (plshipInfoBase.Exterior.transform.position - base.transform.position).magnitude;
							if (magnitude < this.MaxRange)
							{
								// At 1500 of 3000 units the fraction is 0.501, (1 - 0.501) squared
								// is about 0.249, giving about 448 damage; at the centre the 0.001
								// offset caps damage near 1796 rather than 1800.
								float num = Mathf.Clamp01(magnitude / this.MaxRange);
								num += 0.001f;
								float num2 = Mathf.Clamp01(Mathf.Pow(1f - num, 2f));
								float num3 = num2 * 1800f;
								plshipInfoBase.TakeDamage(num3, false, EDamageType.E_ENERGY, UnityEngine.Random.Range(0f, 1f), -1, this.MyOwner, -1);
							}
						}
					}
				}
				this.VisibleMesh.SetActive(false);
			}
		}
	}

	// Token: 0x17000825 RID: 2085
	// (get) Token: 0x06002909 RID: 10505 RVA: 0x001760E0 File Offset: 0x001742E0
	// (set) Token: 0x0600290A RID: 10506 RVA: 0x001760E8 File Offset: 0x001742E8
	public int ShipOwnerID
	{
		get
		{
			return this.m_ShipOwnerID;
		}
		set
		{
			this.m_ShipOwnerID = value;
		}
	}

	// Token: 0x04002C27 RID: 11303
	public GameObject Mesh;

	// Token: 0x04002C28 RID: 11304
	public LensFlare MyLensFlare;

	// Token: 0x04002C29 RID: 11305
	private Vector3 m_SyncedWorldPosition;

	// Token: 0x04002C2A RID: 11306
	private int m_ShipOwnerID = -1;

	// Token: 0x04002C2B RID: 11307
	private bool m_Initialized;

	// Token: 0x04002C2C RID: 11308
	private PLShipInfoBase MyOwner;

	// Token: 0x04002C2D RID: 11309
	public ParticleSystem CoreLensFlarePS;

	// Token: 0x04002C2E RID: 11310
	public ParticleSystem CoreLensFlareAltPS;

	// Token: 0x04002C2F RID: 11311
	public ParticleSystem RingPS;

	// Token: 0x04002C30 RID: 11312
	public ParticleSystem RingAltPS;

	// Token: 0x04002C31 RID: 11313
	public Light EnergySphereLight;

	// Token: 0x04002C32 RID: 11314
	public GameObject VisibleMesh;

	// Token: 0x04002C33 RID: 11315
	private float m_CurrentScale = 1f;

	// Token: 0x04002C34 RID: 11316
	private float m_ScaleFactor = 1f;

	// Token: 0x04002C35 RID: 11317
	private float MaxRange = 3000f;

	// Token: 0x04002C36 RID: 11318
	private float FlightTime;

	// Token: 0x04002C37 RID: 11319
	private bool HasExploded;
}
