/*
 * A planet mine that explodes when the local pawn stays close to it. Update persists the Exploded
 * flag and, while the pawn is within 15 units, randomly asks all clients over RPC to explode the
 * mine. Explode spawns the effect only once and damages only pawns this client owns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLPlanetMine : PLSpecialEncounterNetObject
{
	public override void Start()
	{
		base.Start();
		PLPlanetMine.AllPlanetMines.Add(this);
	}

	public override void OnPersistantDataInit()
	{
		base.OnPersistantDataInit();
		this.Exploded = m_MySpecialEncounterNetObjectPersistantData.PersistantState;
	}

	public void Explode()
	{
		if (!this.Exploded)
		{
			GameObject explosionGO = UnityEngine.Object.Instantiate<GameObject>(this.Explosion, base.transform.position, base.transform.rotation);
			explosionGO.transform.localScale = new Vector3(1f, 1f, 1f);
			// Iterating over a copy keeps the loop unaffected if AllPawns changes while damage is
			// applied.
			List<PLPawn> pawns = new List<PLPawn>();
			pawns.AddRange(PLGameStatic.Instance.AllPawns);
			foreach (PLPawn pawn in pawns)
			{
				if (pawn != null)
				{
					float distance = (pawn.transform.position - base.transform.position).magnitude;
					// Damage falls off quadratically and reaches zero at 90 units: at 45 units the
					// falloff is 0.5, giving 200 × 0.25 = 50 damage.
					float falloff = 1f - Mathf.Clamp01(distance / 90f);
					if (pawn.photonView.isMine)
					{
						pawn.TakeDamage(200f * falloff * falloff, true, -1);
					}
				}
			}
			PLMusic.PostEvent("play_sx_planet_mine_explosion", base.gameObject);
			this.Exploded = true;
		}
	}

	private void Update()
	{
		this.m_MySpecialEncounterNetObjectPersistantData.PersistantState = this.Exploded;
		if (PLNetworkManager.Instance.MyLocalPawn != null)
		{
			Vector3 offset = PLNetworkManager.Instance.MyLocalPawn.transform.position - base.transform.position;
			float distance = offset.magnitude;
			// The chance per frame rises as the pawn gets closer: at 10 units Range(0, 30) gives 1
			// in 30. Under a third of a unit, min equals max, Unity returns 0, and the mine fires.
			if (distance < 15f && !this.Exploded && UnityEngine.Random.Range(0, (int)(distance * 3f)) == 0)
			{
				PLServer.Instance.photonView.RPC("PlanetMineExplode", PhotonTargets.All, new object[]
				{
					this.EncounterNetID
				});
			}
		}
	}

	public static List<PLPlanetMine> AllPlanetMines = new List<PLPlanetMine>();

	public bool Exploded;

	public GameObject Explosion;
}
