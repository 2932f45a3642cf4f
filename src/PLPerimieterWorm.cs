/*
 * Drives a creature that follows one player who is on a planet and outside interiors once they
 * stray beyond its spawner's Range. The master client chooses and drops the target and streams its
 * player ID, or -1 for none, and other clients resolve that ID. On every client it shakes nearby
 * cameras, shows its mesh and particles only while it has a target, snaps to the target pawn, and
 * plays warning and attack sounds. After more than 4 s of tracking it damages pawns within 4
 * units, with each damage RPC sent by the client that owns the pawn.
 */
using System;
using UnityEngine;

public class PLPerimieterWorm : MonoBehaviour
{
	private float TimeTrackingPlayer;

	private PLPlayer PlayerTarget;

	public Animation MyAnim;

	public SkinnedMeshRenderer MyRenderer;

	public ParticleSystem[] MyPSs;

	public PLWormSpawner MySpawner;

	private int TargetPlayerID;

	private float LastAttackTime = float.MinValue;

	private float LastPlayWarningSFXTime = float.MinValue;

	private float LastPlayEatSFXTime = float.MinValue;

	private void Update()
	{
		if (PLNetworkManager.Instance.CurrentGame != null)
		{
			foreach (PLPawn plpawn in PLGameStatic.Instance.AllPawns)
			{
				if (plpawn != null && plpawn.GetPlayer() != null && plpawn.GetPlayer().OnPlanet && plpawn.GetPlayer().CurrentInterior == null)
				{
					float sqrMagnitude = (plpawn.transform.position - base.transform.position).sqrMagnitude;
					// Camera shake reaches pawns within 16 units (256 squared).
					if (sqrMagnitude < 256f)
					{
						plpawn.CameraShake += Time.deltaTime * UnityEngine.Random.Range(0.2f, 1f) * 0.2f;
					}
				}
			}
			if (PhotonNetwork.isMasterClient)
			{
				// Drops the target when its pawn is gone or dead, or when the player is in an
				// interior and teleported less than 1 s ago.
				if (this.PlayerTarget != null && (this.PlayerTarget.GetPawn() == null || this.PlayerTarget.GetPawn().IsDead || (this.PlayerTarget.CurrentInterior != null && this.PlayerTarget.GetPawn().TimeSinceLastTeleport() < 1f)))
				{
					this.PlayerTarget = null;
				}
				if (this.PlayerTarget != null && this.PlayerTarget.GetPawn() != null)
				{
					float sqrMagnitude2 = (this.PlayerTarget.GetPawn().transform.position - this.MySpawner.transform.position).sqrMagnitude;
					// Drops the target once it is back within the spawner's Range.
					if (sqrMagnitude2 < this.MySpawner.Range * this.MySpawner.Range)
					{
						this.PlayerTarget = null;
					}
				}
				if (this.PlayerTarget == null)
				{
					// Takes the first qualifying pawn in list order that is outside the spawner's
					// Range.
					foreach (PLPawn plpawn2 in PLGameStatic.Instance.AllPawns)
					{
						if (plpawn2 != null && !plpawn2.IsDead && plpawn2.GetPlayer() != null && plpawn2.GetPlayer().OnPlanet && plpawn2.GetPlayer().CurrentInterior == null && plpawn2.TimeSinceLastTeleport() > 1f && !plpawn2.PreviewPawn && !plpawn2.Cloaked)
						{
							float sqrMagnitude3 = (plpawn2.transform.position - this.MySpawner.transform.position).sqrMagnitude;
							if (sqrMagnitude3 > this.MySpawner.Range * this.MySpawner.Range)
							{
								this.PlayerTarget = plpawn2.GetPlayer();
								break;
							}
						}
					}
				}
			}
		}
		bool flag = this.PlayerTarget != null;
		foreach (ParticleSystem particleSystem in this.MyPSs)
		{
			particleSystem.enableEmission = flag;
		}
		this.MyRenderer.enabled = flag;
		if (this.PlayerTarget != null)
		{
			// The threshold is redrawn between 5 and 8 s each frame, so warnings come at irregular
			// intervals.
			if (Time.time - this.LastPlayWarningSFXTime > UnityEngine.Random.Range(5f, 8f))
			{
				PLMusic.PostEvent("play_planet_desert_creature_sandmonster_warning", base.gameObject);
				this.LastPlayWarningSFXTime = Time.time;
			}
			this.TimeTrackingPlayer += Time.deltaTime;
			if (this.PlayerTarget != null && this.PlayerTarget.GetPawn() != null)
			{
				base.transform.position = this.PlayerTarget.GetPawn().transform.position;
			}
			// From 3 s of tracking, the attack animation and sound play at most once every 4 s.
			if (this.TimeTrackingPlayer > 3f && Time.time - this.LastPlayEatSFXTime > 4f)
			{
				PLMusic.PostEvent("play_planet_desert_creature_sandmonster_eatplayer", base.gameObject);
				this.LastPlayEatSFXTime = Time.time;
				this.MyAnim.Play("Attack_01");
			}
		}
		else
		{
			this.TimeTrackingPlayer = 0f;
		}
		// At 4 s the timer resets and damage is dealt, so a target still followed is hit about
		// every 4 s, roughly 1 s after each attack animation.
		if (this.TimeTrackingPlayer > 4f && PLNetworkManager.Instance.CurrentGame != null)
		{
			this.TimeTrackingPlayer = 0f;
			foreach (PLPawn plpawn3 in PLGameStatic.Instance.AllPawns)
			{
				if (plpawn3 != null && plpawn3.GetPlayer() != null && plpawn3.GetPlayer().OnPlanet && plpawn3.GetPlayer().CurrentInterior == null && plpawn3.ShouldTakeDamage())
				{
					float sqrMagnitude4 = (plpawn3.transform.position - base.transform.position).sqrMagnitude;
					// Within 4 units (16 squared); only the owning client sends the 500-damage
					// RPC, so each pawn is hit once per cycle.
					if (sqrMagnitude4 < 16f && plpawn3.photonView.isMine)
					{
						plpawn3.photonView.RPC("TakeDamage", PhotonTargets.All, new object[]
						{
							500f,
							true,
							-1
						});
					}
				}
			}
		}
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		try
		{
			if (stream.isWriting)
			{
				if (this.PlayerTarget != null)
				{
					stream.SendNext(this.PlayerTarget.GetPlayerID());
				}
				else
				{
					stream.SendNext(-1);
				}
			}
			else
			{
				// Cast failures and other read errors fall to the empty catch, which leaves the
				// target unchanged.
				this.TargetPlayerID = (int)stream.ReceiveNext();
				if (this.TargetPlayerID != -1)
				{
					this.PlayerTarget = PLServer.Instance.GetPlayerFromPlayerID(this.TargetPlayerID);
				}
				else
				{
					this.PlayerTarget = null;
				}
			}
		}
		catch
		{
		}
	}
}
