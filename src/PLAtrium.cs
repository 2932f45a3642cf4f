/*
 * Runs a ship's respawn room: it tints its lights by the ship's team, heals nearby eligible pawns
 * while aux system 0 is active, and respawns this ship's players after they have gone without a
 * pawn. Each frame, players whose StartingShip is MyShipInfo are registered once into AllRPIs.
 * Entries left without a live pawn for longer than PlayerNoPawnTimeLimit move into
 * PlayerProcessingQueue. Queued entries that wait longer than PlayerProcessingTimeLimit get a pawn
 * spawned at this transform. Start must run before Update, because Update indexes the light colors
 * that Start caches, and while MyShipInfo is null the tinting, healing and registration are
 * skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLAtrium : MonoBehaviour
{
	public PLAtrium()
	{
	}

	private void Start()
	{
		// Passing true includes inactive child lights, so lights that are switched off now are
		// still tinted later.
		this.AtriumLights = base.GetComponentsInChildren<Light>(true);
		this.OriginalAtriumLightColor = new Color[this.AtriumLights.Length];
		int num = 0;
		foreach (Light light in this.AtriumLights)
		{
			if (light != null)
			{
				this.OriginalAtriumLightColor[num] = light.color;
			}
			// The index advances even for null lights, so each slot of OriginalAtriumLightColor
			// keeps matching the light at the same index.
			num++;
		}
	}

	/// <summary>
	/// Compares by player reference; AllRPIs holds at most one entry per player because Update only
	/// adds an entry when this returns false.
	/// </summary>
	private bool AllRPIsContainsPlayer(PLPlayer player)
	{
		using (List<PLAtrium.RespawningPlayerInfo>.Enumerator enumerator = this.AllRPIs.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (enumerator.Current.player == player)
				{
					return true;
				}
			}
		}
		return false;
	}

	private bool PPQContainsPlayer(PLPlayer player)
	{
		using (List<PLAtrium.RespawningPlayerInfo>.Enumerator enumerator = this.PlayerProcessingQueue.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (enumerator.Current.player == player)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the live list rather than a copy, so callers see entries as Update adds and removes
	/// them.
	/// </summary>
	public List<PLAtrium.RespawningPlayerInfo> GetPlayerProcessingQueue()
	{
		return this.PlayerProcessingQueue;
	}

	private void Update()
	{
		// Reset every frame; once the one-second heal window opens, this flag lets every
		// qualifying pawn in that same frame be healed, not only the first.
		this.healPawnFrame = false;
		if (this.MyShipInfo != null)
		{
			int num = 0;
			foreach (Light light in this.AtriumLights)
			{
				if (light != null)
				{
					// Team 0 restores the cached colors, -1 turns the lights grey, and any other
					// team turns them red.
					if (this.MyShipInfo.TeamID == 0)
					{
						light.color = this.OriginalAtriumLightColor[num];
					}
					else if (this.MyShipInfo.TeamID == -1)
					{
						light.color = Color.grey;
					}
					else
					{
						light.color = Color.red;
					}
				}
				num++;
			}
		}
		if (PLServer.Instance != null)
		{
			foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
			{
				// A client only handles players it has received an update for, while the master
				// client handles all of them.
				if (plplayer != null && (plplayer.RecievedUpdate || PhotonNetwork.isMasterClient))
				{
					if (!this.AllRPIsContainsPlayer(plplayer) && this.MyShipInfo != null && plplayer.StartingShip == this.MyShipInfo)
					{
						PLAtrium.RespawningPlayerInfo item = new PLAtrium.RespawningPlayerInfo();
						item.player = plplayer;
						item.TimeWithoutPawn = 0f;
						item.LastWithoutPawnTime = Time.time;
						this.AllRPIs.Add(item);
					}
					if (plplayer.GetPawn() != null)
					{
						if (this.MyShipInfo != null && this.MyShipInfo.IsAuxSystemActive(0) && !plplayer.GetPawn().IsDead)
						{
							// The squared distance is compared with 8, which gives a range of
							// about 2.83 units without a square root.
							float num2 = Vector3.SqrMagnitude(base.transform.position - plplayer.GetPawn().transform.position);
							// Only the client that owns the pawn heals it, and the pawn must be
							// aboard a ship; a player on another team qualifies only with
							// Talents[32] above zero.
							if (num2 < 8f && plplayer.GetPawn().photonView.isMine && plplayer.GetPawn().CurrentShip != null && this.MyShipInfo != null && (plplayer.Talents[32] > 0 || this.MyShipInfo.TeamID == plplayer.TeamID))
							{
								if (Time.time - this.LastHealPawnFrame > 1f || this.healPawnFrame)
								{
									this.healPawnFrame = true;
									// The green vignette pulse only shows when health is not
									// already full to within 0.1, and its amount is capped at 5.
									if (!PLGlobal.FloatEquality(plplayer.GetPawn().MaxHealth, plplayer.GetPawn().Health, 0.1f))
									{
										plplayer.GetPawn().LerpedVignetteAmount += 1f;
										plplayer.GetPawn().LerpedVignetteAmount = Mathf.Clamp(plplayer.GetPawn().LerpedVignetteAmount, 0f, 5f);
										plplayer.GetPawn().LerpedVignetteSize = 1f;
										plplayer.GetPawn().LerpedVignetteColor = new Color(0f, 0.75f, 0f, 0.75f);
									}
									plplayer.BAC -= 0.2f;
									plplayer.BAC = Mathf.Clamp01(plplayer.BAC);
									// For example, Talents[31] of 2 gives 8 × (1 + 0.8) = 14.4
									// health per tick, which is then clamped to MaxHealth.
									plplayer.GetPawn().Health += 8f * (1f + plplayer.Talents[31] * 0.4f);
									plplayer.GetPawn().Health = Mathf.Clamp(plplayer.GetPawn().Health, 0f, plplayer.GetPawn().MaxHealth);
									this.LastHealPawnFrame = Time.time;
								}
							}
						}
					}
				}
			}
			List<PLAtrium.RespawningPlayerInfo> list = new List<PLAtrium.RespawningPlayerInfo>();
			foreach (PLAtrium.RespawningPlayerInfo respawningPlayerInfo in this.AllRPIs)
			{
				if (respawningPlayerInfo.player != null && this.MyShipInfo != null && respawningPlayerInfo.player.StartingShip == this.MyShipInfo)
				{
					if (respawningPlayerInfo.player.GetPawn() == null || respawningPlayerInfo.player.GetPawn().IsDead)
					{
						respawningPlayerInfo.TimeWithoutPawn += Time.deltaTime;
						respawningPlayerInfo.LastWithoutPawnTime = Time.time;
					}
					else
					{
						respawningPlayerInfo.TimeWithoutPawn = 0f;
					}
					// Called every frame for each entry still tied to this ship, whether its pawn
					// is alive or not.
					respawningPlayerInfo.player.FlagAsRespawning();
					// With the default limit of 1 second, a bot or started player is queued once
					// its pawn has been missing or dead for over a second; if the pawn comes back
					// before the entry spawns, the entry leaves the queue.
					if (respawningPlayerInfo.TimeWithoutPawn > PLAtrium.PlayerNoPawnTimeLimit)
					{
						if (!this.PPQContainsPlayer(respawningPlayerInfo.player))
						{
							if (respawningPlayerInfo.player.IsBot || respawningPlayerInfo.player.GetHasStarted())
							{
								respawningPlayerInfo.TimeProcessed = 0f;
								this.PlayerProcessingQueue.Add(respawningPlayerInfo);
							}
						}
					}
					else if (this.PPQContainsPlayer(respawningPlayerInfo.player))
					{
						this.PlayerProcessingQueue.Remove(respawningPlayerInfo);
					}
				}
				else
				{
					// The player is gone or now starts on another ship, so the entry leaves the
					// queue at once and leaves AllRPIs after the loop, since removing from a list
					// while enumerating it throws.
					list.Add(respawningPlayerInfo);
					this.PlayerProcessingQueue.Remove(respawningPlayerInfo);
				}
			}
			foreach (PLAtrium.RespawningPlayerInfo item2 in list)
			{
				if (item2 != null)
				{
					this.AllRPIs.Remove(item2);
				}
			}
		}
		if (this.PlayerProcessingQueue.Count > 0)
		{
			if (this.rpisToRemoveFromPPQ.Count > 0)
			{
				this.rpisToRemoveFromPPQ.Clear();
			}
			foreach (PLAtrium.RespawningPlayerInfo respawningPlayerInfo2 in this.PlayerProcessingQueue)
			{
				if (respawningPlayerInfo2 != null)
				{
					respawningPlayerInfo2.TimeProcessed += Time.deltaTime;
					float num3 = 1f;
					if (respawningPlayerInfo2.player != null)
					{
						// Each point of Talents[3] cuts the wait by 12%: with 2 points and the
						// default 30 s limit, the spawn comes after 30 × 0.76 = 22.8 s.
						num3 -= respawningPlayerInfo2.player.Talents[3] * 0.12f;
					}
					if (respawningPlayerInfo2.TimeProcessed > PLAtrium.PlayerProcessingTimeLimit * num3)
					{
						respawningPlayerInfo2.TimeProcessed = 0f;
						respawningPlayerInfo2.TimeWithoutPawn = 0f;
						this.rpisToRemoveFromPPQ.Add(respawningPlayerInfo2);
						if (this.MyShipInfo != null)
						{
							respawningPlayerInfo2.player.SetSubHubAndTTIID(this.MyShipInfo.MyTLI.SubHubID, 0);
						}
						// The local player spawns its own pawn, and the master client spawns bots:
						// through the combat-bot spawner for nonzero teams, or
						// SpawnLocalPawnForBotPlayer for team 0. Other remote humans get no spawn
						// call here.
						if (respawningPlayerInfo2.player == PLNetworkManager.Instance.LocalPlayer)
						{
							respawningPlayerInfo2.player.SpawnLocalPlayerPawn(base.transform);
						}
						else if (PhotonNetwork.isMasterClient && respawningPlayerInfo2.player.IsBot)
						{
							if (respawningPlayerInfo2.player.TeamID != 0)
							{
								PLNetworkManager.Instance.CurrentGame.SpawnSimpleCombatBotAtTransformForPlayer(base.transform.position, respawningPlayerInfo2.player, respawningPlayerInfo2.player.GetPawnPrefabName());
							}
							else
							{
								respawningPlayerInfo2.player.SpawnLocalPawnForBotPlayer(base.transform);
							}
						}
						// CurrentShip is only set when a pawn already exists right after the spawn
						// call.
						if (this.MyShipInfo != null && respawningPlayerInfo2.player.GetPawn() != null)
						{
							respawningPlayerInfo2.player.GetPawn().CurrentShip = this.MyShipInfo;
						}
					}
				}
			}
			// Removal waits until the enumeration above has finished, because removing during it
			// would throw.
			foreach (PLAtrium.RespawningPlayerInfo item3 in this.rpisToRemoveFromPPQ)
			{
				this.PlayerProcessingQueue.Remove(item3);
			}
		}
	}

	private bool healPawnFrame;
	private float LastHealPawnFrame;
	/// <summary>
	/// Static, so every atrium shares both limits, and changing them affects all atriums.
	/// </summary>
	public static float PlayerNoPawnTimeLimit = 1f;
	public static float PlayerProcessingTimeLimit = 30f;

	public PLShipInfo MyShipInfo;

	private Light[] AtriumLights;

	private Color[] OriginalAtriumLightColor;

	private List<PLAtrium.RespawningPlayerInfo> AllRPIs = new List<global::PLAtrium.RespawningPlayerInfo>();

	private List<PLAtrium.RespawningPlayerInfo> PlayerProcessingQueue = new List<global::PLAtrium.RespawningPlayerInfo>();

	private List<PLAtrium.RespawningPlayerInfo> rpisToRemoveFromPPQ = new List<global::PLAtrium.RespawningPlayerInfo>();

	/// <summary>
	/// The same instance sits in AllRPIs and, while waiting, in PlayerProcessingQueue, so timer
	/// changes made through one list show in the other.
	/// </summary>
	public class RespawningPlayerInfo
	{
		public RespawningPlayerInfo()
		{
		}

		public PLPlayer player;

		public float LastWithoutPawnTime;

		public float TimeWithoutPawn;

		public float TimeProcessed;
	}
}
