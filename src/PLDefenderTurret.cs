/*
 * Implements a turret that fires a volley of tracking missiles. InnerCheckFire sends a TurretFire
 * RPC to all clients with the next server projectile ID and reserves one ID per missile. Fire then
 * runs ControlledFireRoutine on the turret instance, which spawns one missile per offset 0.1 s
 * apart, gives each the base ID plus its index, and adds it to the server's active projectile
 * list.
 */
using System;
using System.Collections;
using UnityEngine;

public class PLDefenderTurret : PLTurret
{
	/// <summary>
	/// Spawn offsets from the firing point; the array length sets the missiles per volley and how
	/// far InnerCheckFire advances the ID counter.
	/// </summary>
	private Vector3[] Offsets_ProjArray;

	/// <summary>
	/// Turret subtype 13: each charge launches four tracking missiles, one from each offset around
	/// the firing point. Damage is per missile. The sub-type data argument is not used.
	/// </summary>
	public PLDefenderTurret(int inLevel = 0, int inSubTypeData = 0)
	{
		Name = "Defender Turret";
		Desc = "Launches a swarm of small tracking missiles.";
		m_Damage = 90f;
		base.SubType = 13;
		m_MarketPrice = 6000;
		m_ProjSpeed = 300f;
		FireDelay = 6f;
		TurretRange = 7000f;
		Offsets_ProjArray = new Vector3[]
		{
			new Vector3(-4f, 0f, 0f),
			new Vector3(4f, 0f, 0f),
			new Vector3(0f, 4f, 0f),
			new Vector3(0f, -4f, 0f)
		};
		base.Level = inLevel;
		UpdateMaxPowerUsageWatts();
	}

	public void UpdateMaxPowerUsageWatts()
	{
		// Power cap scales with level: 9300 W times LevelMultiplier(0.2, 1).
		MaxPowerUsage_Watts = 9300f * LevelMultiplier(0.2f, 1f);
	}

	public override void Fire(int inProjID, Vector3 dir)
	{
		LastFireTime = Time.time;
		ChargeAmount = 0f;
		// Firing drops the cloak unless it was activated within the last 2 s.
		if (Time.time - base.ShipStats.Ship.LastCloakingSystemActivatedTime > 2f)
		{
			base.ShipStats.Ship.SetIsCloakingSystemActive(false);
		}
		PLMusic.PostEvent("play_ship_generic_external_weapon_defenderturret_shoot", TurretInstance.gameObject);
		TurretInstance.StartCoroutine(ControlledFireRoutine(inProjID, dir));
	}

	private IEnumerator ControlledFireRoutine(int inProjID, Vector3 dir)
	{
		// Seeded from the projectile ID so the speed spread repeats for the same ID; the
		// UnityEngine.Random draws below are not seeded this way and can differ per client.
		PLRand SpreadRandomness = new PLRand(inProjID);
		for (int i = 0; i < Offsets_ProjArray.Length; i++)
		{
			Vector3 offset = Offsets_ProjArray[i];
			GameObject ProjObject = UnityEngine.Object.Instantiate<GameObject>(TurretInstance.Proj, TurretInstance.FiringLoc.transform.position + offset, TurretInstance.FiringLoc.transform.rotation);
			// The speed scale is clamped to 0.5..1, so every draw under 0.5 gives half speed.
			ProjObject.GetComponent<Rigidbody>().velocity = base.ShipStats.Ship.Exterior.GetComponent<Rigidbody>().velocity + dir * m_ProjSpeed * Mathf.Clamp((float)SpreadRandomness.NextDouble(), 0.5f, 1f);
			ProjObject.GetComponent<PLProjectile>().ProjID = inProjID + i;
			// Damage per missile is 90 × LevelMultiplier(0.15, 1) × TurretDamageFactor, e.g. 90
			// per missile and 360 per volley when both multipliers are 1.
			ProjObject.GetComponent<PLMissle>().MaxDamage = m_Damage * LevelMultiplier(0.15f, 1f) * base.ShipStats.TurretDamageFactor;
			ProjObject.GetComponent<PLMissle>().Damage = m_Damage * LevelMultiplier(0.15f, 1f) * base.ShipStats.TurretDamageFactor;
			ProjObject.GetComponent<PLProjectile>().MaxLifetime = 7f;
			ProjObject.GetComponent<PLProjectile>().OwnerShipID = base.ShipStats.Ship.ShipID;
			if (base.ShipStats.Ship.TargetShip != null)
			{
				ProjObject.GetComponent<PLMissle>().TargetShipID = base.ShipStats.Ship.TargetShip.ShipID;
			}
			ProjObject.GetComponent<PLProjectile>().TurretID = TurretID;
			ProjObject.GetComponent<PLMissle>().TargetShip = base.ShipStats.Ship.TargetShip;
			ProjObject.GetComponent<PLProjectile>().ExplodeOnMaxLifetime = false;
			ProjObject.GetComponent<PLProjectile>().MyDamageType = EDamageType.E_PHYSICAL;
			ProjObject.GetComponent<PLMissle>().TrackingDelay = UnityEngine.Random.Range(0f, 1f);
			ProjObject.GetComponent<PLMissle>().Speed *= UnityEngine.Random.Range(0.7f, 1f);
			// Keeps the missiles from striking the firing ship's own hull.
			Physics.IgnoreCollision(base.ShipStats.Ship.Exterior.GetComponent<Collider>(), ProjObject.GetComponent<Collider>());
			PLServer.Instance.m_ActiveProjectiles.Add(ProjObject.GetComponent<PLProjectile>());
			yield return new WaitForSeconds(0.1f);
		}
		yield break;
	}

	protected override void InnerCheckFire()
	{
		PLServer.Instance.photonView.RPC("TurretFire", PhotonTargets.All, new object[]
		{
			base.ShipStats.Ship.ShipID,
			TurretID,
			PLServer.Instance.ServerProjIDCounter,
			Vector3.zero
		});
		PLServer.Instance.ServerProjIDCounter += Offsets_ProjArray.Length;
	}

	protected override string GetTurretPrefabPath()
	{
		return "NetworkPrefabs/Component_Prefabs/DefenderTurret";
	}
}
