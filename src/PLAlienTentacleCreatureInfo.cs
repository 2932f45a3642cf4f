/*
 * Sets up a drone creature ship with one hull and one reactor slot, a fixed mass and faction, and
 * no credits, and raises its EM signature by 2 in the final stat pass. When its hull is destroyed,
 * the master client grants ten crew XP before the base teardown. FireBeam, driven by a cave
 * creature, sphere-casts from its eye, damages the first other ship it hits and stretches the beam
 * effect to the hit point.
 */
using UnityEngine;

public class PLAlienTentacleCreatureInfo : PLShipInfoBase
{
	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		base.SetupShipStats(previewStats, startingPlayerShip);
		this.ShipTypeID = EShipType.E_ALIEN_TENTACLE_EYE;
		this.IsDrone = true;
		this.MyStats.Mass = 12931f;
		this.FactionID = 6;
		this.CreditsLeftBehind = 0;
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
		this.ShipName = "В'уурог";
		// Components are only added on the master client; preview builds get none here.
		if (PhotonNetwork.isMasterClient)
		{
			this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, 5), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR, 5), -1, ESlotType.E_COMP_NONE);
		}
	}

	public override void ShipFinalCalculateStats(ref PLShipStats inStats)
	{
		base.ShipFinalCalculateStats(ref inStats);
		inStats.EMSignature += 2f;
	}

	public override void AboutToBeDestroyed()
	{
		// XP is granted only by the master, only when the hull reached zero or below, and only if
		// the persistent record is not already marked destroyed, so a repeat call or a removal
		// with hull left grants nothing.
		if (PhotonNetwork.isMasterClient && this.MyStats != null && this.MyStats.HullCurrent <= 0f && this.PersistantShipInfo != null && !this.PersistantShipInfo.IsShipDestroyed)
		{
			PLServer.Instance.AddOneCrewXP();
			PLServer.Instance.AddOneCrewXP();
			PLServer.Instance.AddOneCrewXP();
			PLServer.Instance.AddOneCrewXP();
			PLServer.Instance.AddOneCrewXP();
			PLServer.Instance.AddOneCrewXP();
			PLServer.Instance.AddOneCrewXP();
			PLServer.Instance.AddOneCrewXP();
			PLServer.Instance.AddOneCrewXP();
			PLServer.Instance.AddOneCrewXP();
		}
		base.AboutToBeDestroyed();
	}

	public void FireBeam(PLAlienTentacleMonsterInCave inCreature)
	{
		Ray ray = new Ray(inCreature.EyeBJ.transform.position, inCreature.EyeBJ.transform.forward);
		RaycastHit raycastHit;
		int layerMask = 524289;
		if (Physics.SphereCast(ray, 3f, out raycastHit, 20000f, layerMask))
		{
			PLShipInfoBase plshipInfoBase = null;
			if (raycastHit.collider != null)
			{
				plshipInfoBase = raycastHit.collider.GetComponentInParent<PLShipInfoBase>();
			}
			// A hit on the creature's own ship counts as no ship: only the explosion is spawned,
			// with -1 as the ship ID.
			if (plshipInfoBase != null && plshipInfoBase != this)
			{
				plshipInfoBase.TakeDamage(1200f, false, EDamageType.E_BEAM, 0f, -1, this, -1);
				PLServer.Instance.LaserTurretExplosion(raycastHit.point, plshipInfoBase.ShipID, 0);
			}
			else
			{
				PLServer.Instance.LaserTurretExplosion(raycastHit.point, -1, 0);
			}
			ParticleSystem.MainModule main = inCreature.BeamPS1.main;
			float num = Vector3.Distance(raycastHit.point, inCreature.EyeBJ.transform.position);
			main.startSizeX = num;
			// Beam width is set to the hit distance and the effect is centred halfway, converted
			// by the creature's x scale; distance 400 at scale 2 gives z = 100. On a miss the beam
			// keeps its previous length and position.
			inCreature.BeamPS1.transform.localPosition = new Vector3(0f, 0f, num * 0.5f / inCreature.transform.lossyScale.x);
		}
	}
}
