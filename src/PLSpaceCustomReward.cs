/*
 * A collectible reward in space that the master client grants when the player ship comes within
 * Dist, paying crew XP and recording the acquired flag in the current encounter's persistent misc
 * data. The flag is read from that data once, written back on a one-in-a-hundred chance each frame
 * or on the frame after acquisition, and synced to other clients through stream serialization and
 * an RPC that plays the particle burst. Visuals hide once it is acquired.
 */
using System;
using UnityEngine;

public class PLSpaceCustomReward : PLMonoBehaviour
{
	private void Start()
	{
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.DrawWireSphere(base.transform.position, this.Dist);
	}

	private void Update()
	{
		// Nothing runs without a player ship or while it warps, including the visual toggling.
		if (PLEncounterManager.Instance.PlayerShip == null || PLEncounterManager.Instance.PlayerShip.InWarp)
		{
			return;
		}
		if (PLLoader.Instance.IsLoaded)
		{
			this.MyPEI = PLEncounterManager.Instance.GetCPEI();
		}
		PLGlobal.SafeGameObjectSetActive(this.Visuals, !this.Acquired);
		this.Visuals_Renderer.enabled = !this.Acquired;
		this.Visuals_Collider.enabled = !this.Acquired;
		if (this.MyPEI != null && PhotonNetwork.isMasterClient)
		{
			if (!this.FirstSetupCompleted)
			{
				this.FirstSetupCompleted = true;
				if (this.MyPEI.MyPersistantData.MiscPersistantData.ContainsKey("SpaceCustomReward"))
				{
					// The flag is stored as bool.TrueString, and any other stored value reads as
					// not acquired.
					this.Acquired = (this.MyPEI.MyPersistantData.MiscPersistantData["SpaceCustomReward"] == bool.TrueString);
				}
				else
				{
					this.Acquired = false;
				}
			}
			// Random.Range(0, 100) returns 0 about once in 100 frames, so the persistent copy is
			// refreshed periodically and also on the frame after acquisition.
			if (UnityEngine.Random.Range(0, 100) == 0 || this.ForceUpdatePEI)
			{
				this.ForceUpdatePEI = false;
				this.MyPEI.MyPersistantData.MiscPersistantData["SpaceCustomReward"] = (this.Acquired ? bool.TrueString : bool.FalseString);
			}
			if (PLEncounterManager.Instance.PlayerShip != null && !this.Acquired)
			{
				float num = Vector3.SqrMagnitude(PLEncounterManager.Instance.PlayerShip.ExteriorTransformCached.transform.position - base.transform.position);
				// The comparison uses squared values; with Dist 50, the ship must be within 50
				// units (2500 squared).
				if (num < this.Dist * this.Dist)
				{
					this.Acquired = true;
					this.ForceUpdatePEI = true;
					base.photonView.RPC("PlayAcquiredPS", PhotonTargets.All, new object[0]);
					// Pays crew level + 1 + i for each reward level; at crew level 2 with
					// Reward_Level 3, this adds 3 + 4 + 5 = 12 XP.
					for (int i = 0; i < this.Reward_Level; i++)
					{
						PLServer.Instance.CurrentCrewXP += PLServer.Instance.CurrentCrewLevel + 1 + i;
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs on every client, setting the flag and emitting 120 particles.
	/// </summary>
	[PunRPC]
	private void PlayAcquiredPS()
	{
		this.Acquired = true;
		this.OnAcquirePS.Emit(120);
	}

	/// <summary>
	/// The writing side sends the flag and the reading side overwrites its local copy.
	/// </summary>
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(this.Acquired);
			return;
		}
		this.Acquired = (bool)stream.ReceiveNext();
	}

	public PLPersistantEncounterInstance MyPEI;

	public GameObject Visuals;

	public Renderer Visuals_Renderer;

	public Collider Visuals_Collider;

	public ParticleSystem OnAcquirePS;

	public float Dist;

	public int Reward_Level;

	public bool Acquired;

	private bool FirstSetupCompleted;

	private bool ForceUpdatePEI;
}
