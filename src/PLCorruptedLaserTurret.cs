/*
 * Laser turret variant that widens its range while the ship is on alert, brightens its beam and
 * draws a charge-up laser sized by a sphere cast from the firing point. Auto-aim always tracks,
 * fires only when the target lies near the muzzle's forward axis, and aims at the target's current
 * position.
 */
using UnityEngine;

public class PLCorruptedLaserTurret : PLLaserTurret
{
	public float LastAutoAimEnabledTime;

	public float AutoTrackOffset;

	/// <summary>
	/// Turret subtype 7 (which always draws on the main turret's power bar). Tick sets its range:
	/// 4500, or far more on alert.
	/// </summary>
	public PLCorruptedLaserTurret(int inLevel = 0, int inSubTypeData = 0) : base(inLevel, inSubTypeData)
	{
		Name = "Corrupted Laser Turret";
		Desc = "A corrupted beam turret that reaches much farther on alert.";
		m_Damage = 8f;
		SubType = 7;
		m_MarketPrice = 6000;
		FireDelay = 8f;
		TurretRange = 4500f;
	}

	public override bool ApplyLeadingToAutoAimShot()
	{
		return true;
	}

	protected override void OnTurretInstanceCreated()
	{
		base.OnTurretInstanceCreated();
		// Renderer.material gives this renderer its own material instance, so the fivefold
		// brighter colour affects only this turret's beam.
		base.TurretInstance.BeamObject.GetComponent<Renderer>().material.SetColor("_LaserColor", base.TurretInstance.BeamObject.GetComponent<Renderer>().material.GetColor("_LaserColor") * 5f);
	}

	public override void Tick()
	{
		base.Tick();
		// Overwrites the constructor's range every tick: 500000 on alert, 4500 otherwise.
		if (base.ShipStats.Ship.AlertLevel > 0)
		{
			base.TurretRange = 500000f;
		}
		else
		{
			base.TurretRange = 4500f;
		}
		if (base.TurretInstance != null && base.TurretInstance.BeamObject != null)
		{
			base.TurretInstance.BeamObject.GetComponent<Renderer>().material.SetFloat("_TimeSinceShot", Time.time);
		}
		if (base.TurretInstance != null && base.TurretInstance.OptionalGameObjects[1] != null)
		{
			bool isCharged = base.ChargeAmount > 0.8f;
			GameObject laserObject = base.TurretInstance.OptionalGameObjects[1];
			// LaserDist is refreshed only while charged and not firing, so it holds its last value
			// during a shot.
			if (!base.IsFiring && isCharged)
			{
				Ray ray = new Ray(base.TurretInstance.FiringLoc.position, base.TurretInstance.FiringLoc.forward);
				RaycastHit hit;
				if (Physics.SphereCast(ray, 1f, out hit, 20000f, 524289))
				{
					// Converted to the local units of the turret's parent: a hit 3000 away with
					// parent scale 2 gives 1500.
					LaserDist = (hit.point - base.TurretInstance.FiringLoc.position).magnitude * (1f / base.TurretInstance.transform.parent.lossyScale.x);
				}
				else
				{
					LaserDist = 20000f;
				}
			}
			if (laserObject != null)
			{
				float length = Mathf.Min(50000f, LaserDist);
				// Centred at half the length, with y scale set to half the length: a LaserDist of
				// 1500 gives position z 750 and scale y 750.
				laserObject.transform.localPosition = new Vector3(0f, 0f, length * 0.5f);
				laserObject.transform.localScale = new Vector3(1f, length * 0.5f, 1f);
				if (laserObject.activeSelf != isCharged)
				{
					laserObject.SetActive(isCharged);
				}
			}
		}
	}

	public override Vector3 CalculateLeadingHeading(PLShipInfoBase targetShip)
	{
		float aimError = 0f;
		// With aimError at 0 the velocity term adds nothing, so the heading points at the target's
		// current position.
		Vector3 targetPos = targetShip.Exterior.transform.position + targetShip.Exterior.transform.GetComponent<Rigidbody>().velocity * aimError;
		return (targetPos - base.TurretInstance.FiringLoc.position).normalized;
	}

	protected override bool AutoAimShouldFireUpon(PLShipInfoBase ship)
	{
		Vector3 normalized = (ship.Exterior.transform.position - base.TurretInstance.FiringLoc.position).normalized;
		Vector3 forward = base.TurretInstance.FiringLoc.forward;
		// A dot product above 0.95 limits firing to targets within about 18 degrees of the muzzle
		// direction.
		return Vector3.Dot(normalized, forward) > 0.95f;
	}

	protected override bool AutoAimTrackingIsEnabled()
	{
		return true;
	}

	protected override string GetTurretPrefabPath()
	{
		return "NetworkPrefabs/Component_Prefabs/CorruptedLaserTurret";
	}
}
