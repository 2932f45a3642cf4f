/*
 * Single-use mine in a special encounter whose exploded flag is kept in the encounter's persistent
 * data and told to other clients. Explode spawns the explosion effect and pushes every ship with a
 * rigidbody. On the master client it also deals damage that falls off with distance. Update hides
 * the mesh once exploded and writes the flag back each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLInfectedMine : PLSpecialEncounterNetObject
{
	public PLInfectedMine() {}

	public override void OnPersistantDataInit()
	{
		base.OnPersistantDataInit();
		// Restores the exploded state from persisted data, so a mine that already went off stays
		// hidden and cannot explode again.
		this.Exploded = this.m_MySpecialEncounterNetObjectPersistantData.PersistantState;
	}

	public override void Start()
	{
		base.Start();
		this.MyRenderer = base.GetComponent<Renderer>();
	}

	public override void SendLateMessage()
	{
		if (this.Exploded)
		{
			// Sent only for exploded mines, so other clients learn of the explosion that already
			// happened.
			PLServer.Instance.photonView.RPC("InfectedMineLateExplode", PhotonTargets.Others, new object[]
			{
				this.EncounterNetID
			});
		}
	}

	public void Explode()
	{
		if (!this.Exploded)
		{
			GameObject explosion = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.ProximityMineExplosionPrefab, base.transform.position, base.transform.rotation);
			explosion.transform.localScale = new Vector3(1f, 1f, 1f);
			List<PLShipInfoBase> ships = new List<PLShipInfoBase>();
			ships.AddRange(PLEncounterManager.Instance.AllShips.Values);
			using (List<PLShipInfoBase>.Enumerator enumerator = ships.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PLShipInfoBase ship = enumerator.Current;
					if (ship != null && ship.Exterior != null)
					{
						Rigidbody body = ship.Exterior.GetComponent<Rigidbody>();
						if (body != null)
						{
							body.AddExplosionForce(1200f, base.transform.position, 300f);
							// Distance is multiplied by 5 against 300, so damage reaches zero at
							// 60 units. At 30 units the factor is 0.5, giving 1200 × 0.25 = 300
							// damage; the push force still uses the full 300-unit radius.
							float scaledDistance = (ship.ExteriorTransformCached.position - base.transform.position).magnitude * 5f;
							float damageFactor = 1f - Mathf.Clamp01(scaledDistance / 300f);
							if (PhotonNetwork.isMasterClient)
							{
								ship.TakeDamage(1200f * damageFactor * damageFactor, false, EDamageType.E_PHYSICAL, UnityEngine.Random.Range(0f, 1f), -1, null, -1);
							}
						}
					}
				}
			}
			// Set after the loop and checked on entry, so repeated calls do nothing.
			this.Exploded = true;
		}
	}

	private void Update()
	{
		if (this.MyRenderer != null)
		{
			this.MyRenderer.enabled = !this.Exploded;
		}
		this.m_MySpecialEncounterNetObjectPersistantData.PersistantState = this.Exploded;
	}

	public bool Exploded;

	private UnityEngine.Renderer MyRenderer;
}
