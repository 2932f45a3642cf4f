/*
 * Runs a networked nuclear missile. Fuel burns down in Update, and only while fuel remains does it
 * track and emit smoke. The missile registers itself as its owner's ActiveNuke and copies turn,
 * damage and range from the owner's loaded nuclear device. On exploding, the master client
 * broadcasts the blast, each client pushes ships and asteroids, and only the master applies
 * damage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLNuke : PLMissle
{
	public float Range;

	public float Fuel;

	public float FuelBurnRate;

	public string nukeExplosionSFX;

	protected override void Start()
	{
		base.Start();
		// This is assigned after base.Start, so it replaces any value base.Start sets.
		this.AccelerationFactor = 0.05f;
		PLMusic.SetSwitch("location", "external", base.gameObject);
	}

	protected virtual void DamageFunction(Vector3 pos)
	{
		List<PLShipInfoBase> list = new List<PLShipInfoBase>();
		// The loop runs over a copy, so it is unaffected if AllShips changes while damage is
		// applied.
		list.AddRange(PLEncounterManager.Instance.AllShips.Values);
		foreach (PLShipInfoBase pLShipInfoBase in list)
		{
			if (pLShipInfoBase != null)
			{
				Rigidbody component = pLShipInfoBase.Exterior.GetComponent<Rigidbody>();
				// The push is applied on every client that runs this, not only the master.
				component.AddExplosionForce(12000f, pos, 20000f);
				float num = (pLShipInfoBase.ExteriorTransformCached.position - pos).magnitude * 5f;
				// Damage falls off linearly with 5 × distance. With DmgRadius 10000, a ship 1000
				// units away gets num 5000 and a factor of 0.5. Ships at DmgRadius/5 or farther
				// get 0.
				float num2 = 1f - Mathf.Clamp01(num / this.DmgRadius);
				if (PhotonNetwork.isMasterClient)
				{
					pLShipInfoBase.TakeDamage(this.MaxDamage * num2, false, EDamageType.E_PHYSICAL, UnityEngine.Random.Range(0f, 1f), -1, this.OwnerShip, -1);
				}
			}
		}
		GameObject[] array = GameObject.FindGameObjectsWithTag("Asteroid");
		foreach (GameObject gameObject in array)
		{
			if (gameObject != null)
			{
				Rigidbody component2 = gameObject.GetComponent<Rigidbody>();
				if (component2 != null)
				{
					component2.AddExplosionForce(10000f, pos, 5000f);
				}
			}
		}
	}

	public override void Explode(PLSpaceTarget target, Vector3 pos, Vector3 norm)
	{
		PLShipInfoBase pLShipInfoBase = target as PLShipInfoBase;
		// Hitting its own ship is ignored during the first 8 seconds. The Exploded check makes
		// each instance explode at most once.
		if ((this.OwnerShip != pLShipInfoBase || this.Lifetime > 8f) && !this.Exploded)
		{
			if (PhotonNetwork.isMasterClient)
			{
				PLServer.Instance.photonView.RPC("Nuclear_Explosion", PhotonTargets.All, new object[]
				{
					pos,
					this.nukeExplosionSFX
				});
			}
			// Local effects run on every client that reaches this point, including ones called
			// through NetworkExplode.
			this.DamageFunction(pos);
			if (this.OwnerShip != null)
			{
				this.OwnerShip.ActiveNuke = null;
			}
			if (base.photonView.isMine)
			{
				PhotonNetwork.Destroy(base.gameObject);
			}
			else
			{
				// A non-owner can't network-destroy the object, so it forwards the explosion to
				// the other clients. -1 stands for no ship target.
				base.photonView.RPC("NetworkExplode", PhotonTargets.Others, new object[] { (pLShipInfoBase != null) ? pLShipInfoBase.ShipID : -1, pos, norm });
			}
			// Exploded is set only after forwarding, so a later NetworkExplode arriving here is
			// ignored.
			this.Exploded = true;
		}
	}

	[PunRPC]
	private void NetworkExplode(int ShipID, Vector3 pos, Vector3 norm)
	{
		PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(ShipID);
		this.Explode(shipFromID, pos, norm);
	}

	public override void Update()
	{
		if (this.Fuel > 0f)
		{
			this.ShouldLerpSpeed = true;
			// Burn is deltaTime × 0.01 × FuelBurnRate. At a rate of 10, one second uses 0.1 fuel.
			this.Fuel -= Time.deltaTime * 0.01f * this.FuelBurnRate;
			this.SmokeSys_Emm.enabled = true;
		}
		else
		{
			this.ShouldLerpSpeed = false;
			// Clamping to 0 keeps TrackingEnabled false once the fuel has run out.
			this.Fuel = 0f;
			this.SmokeSys_Emm.enabled = false;
		}
		// The base update runs after ShouldLerpSpeed is set for this frame.
		base.Update();
		if (this.OwnerShip != null && !this.Exploded)
		{
			if (this.OwnerShip.ActiveNuke != this)
			{
				// LastFireNukeTime is stamped only when this missile first becomes the active
				// nuke.
				this.OwnerShip.ActiveNuke = this;
				this.OwnerShip.LastFireNukeTime = Time.time;
			}
			if (this.OwnerShip.LoadedNuclearDevice != null)
			{
				// Stats are re-read every frame, so a change to the owner's loaded device takes
				// effect mid-flight.
				this.TurnFactor = this.OwnerShip.LoadedNuclearDevice.TurnRate * 1.5f * this.OwnerShip.LoadedNuclearDevice.LevelMultiplier(0.2f, 1f);
				this.MaxDamage = this.OwnerShip.LoadedNuclearDevice.MaxDamage * this.OwnerShip.LoadedNuclearDevice.LevelMultiplier(0.15f, 1f);
				this.Range = this.OwnerShip.LoadedNuclearDevice.Range * this.OwnerShip.LoadedNuclearDevice.LevelMultiplier(0.2f, 1f);
				this.FuelBurnRate = this.OwnerShip.LoadedNuclearDevice.FuelBurnRate;
			}
		}
	}

	public override bool ShouldExplodeOnContact(Collision collision)
	{
		// A missile with no owner never explodes on contact.
		return this.OwnerShip != null && base.ShouldExplodeOnContact(collision);
	}

	protected override bool TrackingEnabled()
	{
		return this.Fuel > 0f;
	}

	protected override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
	}
}
