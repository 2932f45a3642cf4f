/*
 * Turret that fires three shots per charge, each spawning a spray of pellets, and then reloads.
 * The server's InnerCheckFire sends a TurretFire RPC carrying a base projectile ID and reserves
 * one ID per pellet. Fire seeds its random spread from that ID, so every client builds the same
 * pellets. ShotsSinceReload picks which barrel animates and heats up. After the last shot the
 * charge is zeroed, and Tick refills the clip once the charge is above 0.99 again. Tick also cools
 * each barrel and passes the heat to the barrel material.
 */
using System;
using UnityEngine;

public class PLSpreadshotTurret : PLTurret
{
	/// <summary>
	/// Turret subtype 3: three volleys (one per barrel) of six pellets per charge. Damage is per
	/// pellet. The sub-type data argument is not used.
	/// </summary>
	public PLSpreadshotTurret(int inLevel = 0, int inSubTypeData = 0)
	{
		this.Name = "Spreadshot Turret";
		this.Desc = "Fires three volleys of scattered pellets, then reloads.";
		this.m_Damage = 35f;
		base.SubType = 3;
		this.m_MarketPrice = 3000;
		this.m_MaxPowerUsage_Watts = 4500f;
		this.m_ProjSpeed = 600f;
		this.FireDelay = 8f;
		this.TurretRange = 5000f;
		this.ShotsMax = 3;
		this.ProjectilesPerShot = 6;
		base.Level = inLevel;
	}

	public override void Fire(int inProjID, Vector3 dir)
	{
		// Barrel index equals ShotsSinceReload, 0 to 2, which matches the three heat slots and the
		// animations Firebarrel1 to Firebarrel3.
		if (this.TurretInstance != null && this.ShotsSinceReload < this.ShotsMax)
		{
			this.HeatLevelsPerBarrel[this.ShotsSinceReload] = 4f;
			this.TurretInstance.TurretAnimation.Play("Firebarrel" + (this.ShotsSinceReload + 1).ToString());
		}
		this.ShotsSinceReload++;
		// The shot that brings the count to ShotsMax plays the final-shot sound, queues the reload
		// and empties the charge.
		if (this.ShotsSinceReload >= this.ShotsMax)
		{
			PLMusic.PostEvent("play_ship_generic_external_weapon_scattergun_shoot_third", this.TurretInstance.gameObject);
			this.TurretInstance.TurretAnimation.PlayQueued("Reload");
			this.ChargeAmount = 0f;
		}
		else
		{
			PLMusic.PostEvent("play_ship_generic_external_weapon_scattergun_shoot_first_second", this.TurretInstance.gameObject);
		}
		this.LastFireTime = Time.time;
		// Seeding from the projectile ID makes the pellet spread the same on every client.
		PLRand plrand = new PLRand(inProjID);
		for (int i = 0; i < this.ProjectilesPerShot; i++)
		{
			Vector3 vector = new Vector3((float)plrand.NextDouble() * 2f - 1f, (float)plrand.NextDouble() * 2f - 1f, (float)plrand.NextDouble() * 2f - 1f);
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.TurretInstance.Proj, this.TurretInstance.FiringLoc.transform.position, this.TurretInstance.FiringLoc.transform.rotation);
			// Velocity is the ship's velocity, plus dir times speed, plus a random jitter of up to
			// a quarter of speed. The jitter is scaled by a random factor and by a second factor
			// clamped to at least 0.5. Example: at speed 600, each jitter axis stays within about
			// ±150.
			gameObject.GetComponent<Rigidbody>().velocity = base.ShipStats.Ship.Exterior.GetComponent<Rigidbody>().velocity + dir * this.m_ProjSpeed + vector * this.m_ProjSpeed * 0.25f * (float)plrand.NextDouble() * Mathf.Clamp((float)plrand.NextDouble(), 0.5f, 1f);
			// Pellet IDs run from inProjID to inProjID+5, the block reserved in InnerCheckFire.
			gameObject.GetComponent<PLProjectile>().ProjID = inProjID + i;
			// The damage set here applies to each pellet: base 35 scaled by level and by the
			// ship's turret damage factor.
			gameObject.GetComponent<PLProjectile>().Damage = this.m_Damage * base.LevelMultiplier(0.15f, 1f) * base.ShipStats.TurretDamageFactor;
			gameObject.GetComponent<PLProjectile>().MaxLifetime = 3f;
			gameObject.GetComponent<PLProjectile>().OwnerShipID = base.ShipStats.Ship.ShipID;
			gameObject.GetComponent<PLProjectile>().TurretID = this.TurretID;
			gameObject.GetComponent<PLProjectile>().ExplodeOnMaxLifetime = false;
			gameObject.GetComponent<PLProjectile>().MyDamageType = EDamageType.E_PHYSICAL;
			// Stops pellets from colliding with the firing ship.
			Physics.IgnoreCollision(base.ShipStats.Ship.Exterior.GetComponent<Collider>(), gameObject.GetComponent<Collider>());
			PLServer.Instance.m_ActiveProjectiles.Add(gameObject.GetComponent<PLProjectile>());
		}
		this.CurrentCameraShake++;
		// Firing turns the cloak off unless it was switched on within the last 2 seconds.
		if (Time.time - base.ShipStats.Ship.LastCloakingSystemActivatedTime > 2f)
		{
			base.ShipStats.Ship.SetIsCloakingSystemActive(false);
		}
	}

	protected override void OnTurretInstanceCreated()
	{
		base.OnTurretInstanceCreated();
		// The arrays have three entries, one per barrel, and index the first three
		// OptionalGameObjects of the turret instance.
		this.HeatLevelsPerBarrel = new float[3];
		this.GlowingTurretBarrelMaterials = new Material[3];
		for (int i = 0; i < 3; i++)
		{
			this.GlowingTurretBarrelMaterials[i] = this.TurretInstance.OptionalGameObjects[i].GetComponent<Renderer>().material;
			this.HeatLevelsPerBarrel[i] = 0f;
		}
	}

	protected override string GetInfoString()
	{
		// Shows the shots left in the clip; for example, after one shot it reads "    2/3".
		return "    " + (this.ShotsMax - this.ShotsSinceReload).ToString() + "/" + this.ShotsMax.ToString();
	}

	public override void Tick()
	{
		// Without these managers the turret does not tick at all, including the base tick.
		if (PLEncounterManager.Instance == null || PLInput.Instance == null)
		{
			return;
		}
		base.Tick();
		if (this.HeatLevelsPerBarrel != null)
		{
			for (int i = 0; i < 3; i++)
			{
				// Heat moves toward 0 by a fraction 0.2×deltaTime each frame, so the 4 set on
				// firing fades gradually.
				this.HeatLevelsPerBarrel[i] = Mathf.Lerp(this.HeatLevelsPerBarrel[i], 0f, Time.deltaTime * 0.2f);
				this.GlowingTurretBarrelMaterials[i].SetFloat("_Heat", this.HeatLevelsPerBarrel[i]);
			}
		}
		// The clip refills only after it has been emptied and the charge has built back up.
		if (this.ChargeAmount > 0.99f && this.ShotsSinceReload >= this.ShotsMax)
		{
			this.ShotsSinceReload = 0;
		}
	}

	protected override void InnerCheckFire()
	{
		// Sent to all clients, including this one, so the server also fires through Fire.
		PLServer.Instance.photonView.RPC("TurretFire", PhotonTargets.All, new object[]
		{
			base.ShipStats.Ship.ShipID,
			this.TurretID,
			PLServer.Instance.ServerProjIDCounter,
			Vector3.zero
		});
		// Skips the counter past one ID per pellet, so the next shot's pellet IDs do not overlap.
		PLServer.Instance.ServerProjIDCounter += this.ProjectilesPerShot;
	}

	protected override string GetTurretPrefabPath()
	{
		return "NetworkPrefabs/Component_Prefabs/SpreadshotTurret";
	}

	protected int ShotsSinceReload;

	protected int ShotsMax;

	protected int ProjectilesPerShot;

	private Material[] GlowingTurretBarrelMaterials;

	private float[] HeatLevelsPerBarrel;
}
