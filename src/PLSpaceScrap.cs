/*
 * Scrap pickup in an encounter. The master client collects it automatically once the player ship's
 * exterior comes within 80 units, provided the cargo slot has room, and then adds a component or
 * scrap cargo to that slot. The collected flag is the shared state. It is loaded from the object's
 * persistent data at init and copied back on every Update. It is announced to all clients by RPC
 * when collected, and reported again from SendLateMessage. Update hides the renderer, the collider
 * and the light objects for as long as the flag is set.
 */
using System;
using UnityEngine;

public class PLSpaceScrap : PLSpecialEncounterNetObject
{
	public override void OnPersistantDataInit()
	{
		base.OnPersistantDataInit();
		// Restores the saved flag, so scrap collected on an earlier visit to this encounter stays
		// hidden and cannot be collected again.
		this.Collected = this.m_MySpecialEncounterNetObjectPersistantData.PersistantState;
	}

	public override void SendLateMessage()
	{
		// Scrap that has not been collected sends nothing; only a collected state is reported to
		// the other clients.
		if (this.Collected)
		{
			PLServer.Instance.photonView.RPC("ScrapLateCollected", PhotonTargets.Others, new object[]
			{
				this.EncounterNetID
			});
		}
	}

	public void OnCollect()
	{
		// Only the master client hands out the reward, and only once per scrap.
		if (!this.Collected && PhotonNetwork.isMasterClient && PLEncounterManager.Instance.PlayerShip != null && PLServer.Instance != null)
		{
			PLSlot slot = PLEncounterManager.Instance.PlayerShip.MyStats.GetSlot(ESlotType.E_COMP_CARGO);
			// When the cargo slot is full the scrap stays uncollected, and Update tries again
			// every frame while the ship is in range.
			if (slot != null && slot.Count < slot.MaxItems)
			{
				// The flag is set before any reward is given, so a second call cannot award the
				// scrap twice.
				this.Collected = true;
				PLServer.Instance.photonView.RPC("ScrapLateCollected", PhotonTargets.All, new object[]
				{
					this.EncounterNetID
				});
				PLServer.Instance.photonView.RPC("ScrapCollectedEffect", PhotonTargets.All, new object[]
				{
					base.transform.position
				});
				// Specific-component scrap always gives its hashed component and skips the random
				// roll below.
				if (this.IsSpecificComponentScrap)
				{
					PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(PLWare.CreateFromHash(1, this.SpecificComponent_CompHash) as PLShipComponent, -1, ESlotType.E_COMP_CARGO);
					return;
				}
				if (this.CanGiveComponent)
				{
					// The seed combines the galaxy seed, the current hub ID and this object's net
					// ID, so the same scrap always rolls the same result.
					PLRand plrand = new PLRand(PLServer.Instance.GalaxySeed + PLServer.Instance.GetCurrentHubID() + this.m_EncounterNetID);
					int num = plrand.Next(0, 200);
					// A carrier re-rolls over a range of 75 instead of 200. This raises the share
					// of rolls under 50 from about one in four to about two in three.
					if (PLEncounterManager.Instance.PlayerShip.ShipTypeID == EShipType.E_CARRIER)
					{
						num = plrand.Next(0, 75);
					}
					int inLevel = Mathf.RoundToInt(Mathf.Pow(plrand.Next(0f, 1f), 4f) * PLServer.Instance.ChaosLevel);
					PLShipComponent plshipComponent = null;
					// A hash of -1 always falls through to scrap cargo.
					if (num < 50 && this.SpecificComponent_CompHash != -1)
					{
						plshipComponent = PLShipComponent.CreateShipComponentFromHash(this.SpecificComponent_CompHash);
					}
					// This also covers the case where creating a component from the hash returned
					// null.
					if (plshipComponent == null)
					{
						plshipComponent = new PLScrapCargo(0);
					}
					PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(plshipComponent, -1, ESlotType.E_COMP_CARGO);
					return;
				}
				// Scrap that has neither flag set always gives plain scrap cargo.
				PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(new PLScrapCargo(0), -1, ESlotType.E_COMP_CARGO);
			}
		}
	}

	private void Update()
	{
		// The renderer and collider are looked up lazily and cached, and are skipped if the object
		// has none.
		if (this.MyRenderer == null)
		{
			this.MyRenderer = base.GetComponent<Renderer>();
		}
		if (this.MyRenderer != null)
		{
			this.MyRenderer.enabled = !this.Collected;
		}
		if (this.MyCollider == null)
		{
			this.MyCollider = base.GetComponent<Collider>();
		}
		if (this.MyCollider != null)
		{
			this.MyCollider.enabled = !this.Collected;
		}
		foreach (GameObject gameObject in this.LightObjs)
		{
			// SetActive is called only when an object's active state does not already match the
			// flag.
			if (gameObject != null && gameObject.activeSelf == this.Collected)
			{
				gameObject.SetActive(!this.Collected);
			}
		}
		if (this.m_MySpecialEncounterNetObjectPersistantData != null)
		{
			// Copies the flag every frame, so a flag changed by any other means is still saved to
			// persistent data.
			this.m_MySpecialEncounterNetObjectPersistantData.PersistantState = this.Collected;
		}
		if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.ExteriorTransformCached != null)
		{
			Vector3 vector = PLEncounterManager.Instance.PlayerShip.ExteriorTransformCached.position - base.transform.position;
			float num = vector.sqrMagnitude;
			// 6400 is a squared distance, so the collect radius is 80 units.
			if (PhotonNetwork.isMasterClient && num < 6400f && !this.Collected)
			{
				this.OnCollect();
			}
		}
	}

	public bool CanGiveComponent
	{
		get
		{
			return this.m_CanGiveComponent;
		}
		set
		{
			this.m_CanGiveComponent = value;
		}
	}

	public bool Collected;

	private bool m_CanGiveComponent;

	private Renderer MyRenderer;

	private Collider MyCollider;

	public bool IsSpecificComponentScrap;

	/// <summary>
	/// With IsSpecificComponentScrap this hash is always used; otherwise a value of -1 means no
	/// component.
	/// </summary>
	public int SpecificComponent_CompHash;

	public GameObject[] LightObjs;
}
