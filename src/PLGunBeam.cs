/*
 * Beam variant of PLGun that creates one beam object at Start, gives it a back-reference to this
 * gun and parents it beside the gun. Each frame the charge refills toward 1. IsFiring is set, and
 * the spawn-point light is lit, while the right mouse button is held by the local pawn with charge
 * above 0.1.
 */
using System;
using UnityEngine;

public class PLGunBeam : PLGun
{
	public override void Start()
	{
		base.Start();
		this.ChargeLevel = 1f;
		this.IsFiring = false;
		// Created once here and reused for the gun's lifetime rather than spawned per shot.
		this.BeamProj = UnityEngine.Object.Instantiate<GameObject>(this.Proj);
		this.GunBeamProj = this.BeamProj.GetComponent<PLGunBeamProj>();
		this.GunBeamProj.GunOwner = this;
		this.BeamProj.transform.position = this.projSpawnPoint.position;
		this.BeamProj.transform.parent = base.transform.parent;
		this.projSpawnLight = this.projSpawnPoint.GetComponent<Light>();
	}

	private void Update()
	{
		// Clamp01 keeps charge in 0..1; at a ChargeRate of 0.5 an empty charge refills in 2
		// seconds.
		this.ChargeLevel = Mathf.Clamp01(this.ChargeLevel + this.ChargeRate * Time.deltaTime);
		// Reset every frame so IsFiring is true only on frames where every firing condition holds.
		this.IsFiring = false;
		if (this.MyOwner == null || this.MyOwner.MyController == null)
		{
			return;
		}
		// Firing needs more than 0.1 charge, so a charge of exactly 0.1 does not fire.
		if (!this.MyOwner.MyController.IsControllingShip && !this.MyOwner.MyController.IsControllingTurret && this.MyPawn == PLNetworkManager.Instance.MyLocalPawn && this.MyOwner.MyActiveScreen == null && Input.GetMouseButton(1) && this.ChargeLevel > 0.1f && !this.MyGame.IsCommandHUDActive)
		{
			this.IsFiring = true;
		}
		if (this.IsFiring)
		{
			this.projSpawnLight.enabled = true;
			this.CalcFire();
			return;
		}
		this.projSpawnLight.enabled = false;
	}

	private void CalcFire()
	{
		if (this.MyOwner != PLNetworkManager.Instance.MyLocalPawn)
		{
			return;
		}
	}

	private float ChargeLevel;

	public float ChargeRate;

	public bool IsFiring;

	private GameObject BeamProj;

	private PLGunBeamProj GunBeamProj;

	private Light projSpawnLight;

	public PLPawn MyPawn;
}
