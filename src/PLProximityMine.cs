/*
 * A space mine whose exploded state persists through the special encounter's persistent data. Each
 * frame the master client checks the player ship's distance and, inside Range, sends a
 * ProximityMineExplode RPC to all clients. Explode spawns the effect, pushes every ship, applies
 * falloff damage on the master only and marks the mine exploded. SendLateMessage replays an
 * explosion to other clients, and Update hides the mesh and collider once exploded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLProximityMine : PLSpecialEncounterNetObject
{
	public override void OnPersistantDataInit()
	{
		base.OnPersistantDataInit();
		// Restores the saved state so a mine that already detonated stays gone.
		this.Exploded = this.m_MySpecialEncounterNetObjectPersistantData.PersistantState;
	}

	public override void Start()
	{
		base.Start();
		// Distance from the world origin offsets the idle pulse phase, so mines at different
		// positions blink out of step.
		this.DistFromOrigin = base.transform.position.magnitude;
		if (base.GetComponent<Renderer>() != null)
		{
			// Index 2 requires the renderer to carry at least three materials.
			this.EmissiveMaterial = base.GetComponent<Renderer>().materials[2];
		}
		PLMusic.PostEvent("play_space_mine_idle", base.gameObject);
	}

	public override void SendLateMessage()
	{
		if (this.Exploded)
		{
			PLServer.Instance.photonView.RPC("ProximityMineLateExplode", PhotonTargets.Others, new object[]
			{
				this.EncounterNetID
			});
		}
	}

	public void Explode()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.ProximityMineExplosionPrefab, base.transform.position, base.transform.rotation);
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		List<PLShipInfoBase> list = new List<PLShipInfoBase>();
		// Iterates a copy, so changes to AllShips during the loop do not affect it.
		list.AddRange(PLEncounterManager.Instance.AllShips.Values);
		foreach (PLShipInfoBase plshipInfoBase in list)
		{
			if (plshipInfoBase != null && plshipInfoBase.Exterior != null)
			{
				Rigidbody component = plshipInfoBase.Exterior.GetComponent<Rigidbody>();
				if (component != null)
				{
					component.AddExplosionForce(1200f, base.transform.position, 300f);
					// Distance is multiplied by 5 before the 300 falloff, so damage reaches zero
					// at 60 units while the push uses a 300 radius. Example: a ship 30 units away
					// gives 150, falloff 0.5, damage 1200 x 0.25 = 300.
					float num = (plshipInfoBase.ExteriorTransformCached.position - base.transform.position).magnitude * 5f;
					float num2 = 1f - Mathf.Clamp01(num / 300f);
					// Every client applies the push locally; only the master applies damage.
					if (PhotonNetwork.isMasterClient)
					{
						plshipInfoBase.TakeDamage(1200f * num2 * num2, false, EDamageType.E_PHYSICAL, UnityEngine.Random.Range(0f, 1f), -1, null, -1);
					}
				}
			}
		}
		this.Exploded = true;
		PLMusic.PostEvent("stop_space_mine_idle", base.gameObject);
		PLMusic.PostEvent("play_space_mine_explosion", base.gameObject);
	}

	private void Update()
	{
		base.GetComponent<Renderer>().enabled = !this.Exploded;
		base.GetComponent<Collider>().enabled = !this.Exploded;
		// Written back every frame so the persistent data always tracks the current state.
		this.m_MySpecialEncounterNetObjectPersistantData.PersistantState = this.Exploded;
		if (PLEncounterManager.Instance.PlayerShip != null)
		{
			Vector3 vector = PLEncounterManager.Instance.PlayerShip.ExteriorTransformCached.position - base.transform.position;
			float magnitude = vector.magnitude;
			if (!this.Exploded && this.EmissiveMaterial != null)
			{
				this.EmissiveMaterial.EnableKeyword("_EMISSION");
				if (magnitude < this.Range * 2f)
				{
					// Within twice the range the red emission becomes a fast sawtooth from 0 to 80
					// instead of the slow sine pulse.
					this.EmissiveMaterial.SetColor("_EmissionColor", new Color(Time.time * 360f % 80f, 0f, 0f));
				}
				else
				{
					this.EmissiveMaterial.SetColor("_EmissionColor", new Color(Mathf.Abs(Mathf.Sin(Time.time + this.DistFromOrigin * 0.02f) * 2f), 0f, 0f));
				}
			}
			// Only the master triggers, and it keeps sending the RPC each frame while Exploded is
			// still false.
			if (magnitude < this.Range && !this.Exploded && PhotonNetwork.isMasterClient)
			{
				PLServer.Instance.photonView.RPC("ProximityMineExplode", PhotonTargets.All, new object[]
				{
					this.EncounterNetID
				});
			}
		}
	}

	public bool Exploded;

	private float DistFromOrigin;

	public float Range = 25f;

	private Material EmissiveMaterial;

	private Renderer MyRenderer;
}
