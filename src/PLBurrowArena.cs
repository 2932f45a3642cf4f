/*
 * Runs a paid, wave-based combat arena. StartArena charges 100 crew credits, marks crew pawns as
 * arena participants and moves them to the start platform. On the master client, Update then
 * starts each wave through a coroutine that spawns creatures or bandit bots, once the previous
 * wave's spawns are all dead. Each frame, Update also keeps the participant list, locks movement
 * early in a wave, tints the platform, raises the current wave's obstacle layout and sinks the
 * others, and ends the arena when no participant is alive. CompleteArena records the cleared
 * arena, which Update writes into persistent encounter data, and moves survivors to the exit.
 * OnPhotonSerializeView streams the wave state to clients.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class PLBurrowArena : PLMonoBehaviour
{
	/// <summary>
	/// Seconds since the current wave began, or since the arena started before wave 0. StartArena,
	/// NextWave and the arena-failure branch in Update reset it to zero.
	/// </summary>
	public float GetWaveTimer()
	{
		return this.WaveLifetime;
	}

	/// <summary>
	/// Holds -1 until an arena has been completed or a valid value is loaded from persistent data.
	/// </summary>
	public int GetArenaIDCleared()
	{
		return this.ArenaIDCleared;
	}

	/// <summary>
	/// Every obstacle layout starts sunk 50 units below its authored position with its colliders
	/// off. Update later raises only the layout that the current wave names.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		// -1 means no wave has begun yet. NextWave increments this to 0 for the first wave.
		this.WaveID = -1;
		foreach (PLBurrowArena.ObstacleLayout obstacleLayout in this.ObstacleLayouts)
		{
			obstacleLayout.DefaultPos = obstacleLayout.Root.transform.position;
			obstacleLayout.Root.transform.position -= new Vector3(0f, 50f, 0f);
			// These arrays are gathered once here. Update toggles only these components, so
			// children added to the root later are not switched.
			obstacleLayout.Colliders = obstacleLayout.Root.GetComponentsInChildren<Collider>();
			obstacleLayout.Cuts = obstacleLayout.Root.GetComponentsInChildren<NavmeshCut>();
			obstacleLayout.Adds = obstacleLayout.Root.GetComponentsInChildren<NavmeshAdd>();
			obstacleLayout.Root.gameObject.SetActive(true);
			foreach (Collider collider in obstacleLayout.Colliders)
			{
				collider.enabled = false;
			}
		}
		// The emission modules are cached so Update can toggle emission on every win effect each
		// frame.
		this.WinPSs_Emms = new ParticleSystem.EmissionModule[this.WinPSs.Length];
		for (int i = 0; i < this.WinPSs.Length; i++)
		{
			this.WinPSs_Emms[i] = this.WinPSs[i].emission;
		}
		if (this.PlayerLockedPS != null)
		{
			this.PlayerLockedPS_Emm = this.PlayerLockedPS.emission;
		}
		// The platform colour eases back toward this value whenever players are not locked.
		this.DefaultPlatformColor = this.PlayerStartPlatform.material.color;
		this.StartPlatformColor = this.DefaultPlatformColor;
	}

	/// <summary>
	/// The master derives the answer from the 20 seconds after CompleteArena set the start time.
	/// Clients use the flag received in OnPhotonSerializeView.
	/// </summary>
	private bool IsWinPSActive()
	{
		if (PhotonNetwork.isMasterClient)
		{
			return Time.time - this.Server_TimeWinPSStarted < 20f;
		}
		return this.Client_IsWinPSActive;
	}

	/// <summary>
	/// Returns silently on an out-of-range arena ID or when fewer than 100 credits are held.
	/// Otherwise it deducts 100 and activates the arena with WaveID -1. Update then starts wave 0
	/// once more than 5 seconds pass with no spawns alive.
	/// </summary>
	[PunRPC]
	public void StartArena(int inArenaID)
	{
		if (this.Arenas == null || inArenaID < 0 || inArenaID >= this.Arenas.Count)
		{
			return;
		}
		if (PLServer.Instance.CurrentCrewCredits < 100)
		{
			return;
		}
		PLServer.Instance.CurrentCrewCredits -= 100;
		this.WaveID = -1;
		this.ArenaID = inArenaID;
		this.WaveLifetime = 0f;
		this.ArenaIsActive = true;
		// Only crew (TeamID 0) pawns are flagged. Update uses this flag to decide whether any
		// participant is still alive, and CompleteArena clears it for survivors.
		foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
		{
			if (plplayer != null && plplayer.TeamID == 0 && plplayer.GetPawn() != null)
			{
				plplayer.GetPawn().SpawnedInArena = true;
				this.MovePlayerPawnToArenaStart(plplayer.GetPawn());
			}
		}
		// Only the master sends the broadcast, so the warning appears once for everyone.
		if (PhotonNetwork.isMasterClient)
		{
			PLServer.Instance.photonView.RPC("AddCrewWarning", PhotonTargets.All, new object[]
			{
				"WELCOME TO THE ARENA!",
				Color.red,
				0,
				"ARENA"
			});
		}
	}

	/// <summary>
	/// Tries up to 200 random points around PlayerSpawnLoc, snapped to walkable navmesh, until one
	/// is at least 2 units from every other living pawn in the same location. On failure the pawn
	/// is left where it is. On success the pawn is teleported to the right sub-hub if needed and
	/// moved when it is more than 5 units away.
	/// </summary>
	private void MovePlayerPawnToArenaStart(PLPawn pawn)
	{
		Transform playerSpawnLoc = this.PlayerSpawnLoc;
		bool flag = false;
		Vector3 vector = playerSpawnLoc.position;
		// Falls back to the current game's own teleport location instance when the spawn transform
		// has none above it.
		PLTeleportationLocationInstance plteleportationLocationInstance = playerSpawnLoc.GetComponentInParent<PLTeleportationLocationInstance>();
		if (plteleportationLocationInstance == null)
		{
			plteleportationLocationInstance = PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>();
		}
		PLPathfinderGraphEntity pgeforTLIAndTransform = PLPathfinder.GetInstance().GetPGEforTLIAndTransform(plteleportationLocationInstance, playerSpawnLoc);
		this.myPGEConstraint.constrainWalkability = true;
		this.myPGEConstraint.walkable = true;
		for (int i = 0; i < 200; i++)
		{
			Vector3 onUnitSphere = UnityEngine.Random.onUnitSphere;
			// Scaling y by 0.2 before normalizing keeps offsets mostly horizontal. For example,
			// (0.6, 0.8, 0) becomes about (0.966, 0.258, 0).
			onUnitSphere.Scale(new Vector3(1f, 0.2f, 1f));
			onUnitSphere.Normalize();
			// The radius grows with each attempt: 0.8 on the first try, and up to 0.8 + 199 ×
			// 0.035 ≈ 7.77 on the last.
			vector = playerSpawnLoc.position + onUnitSphere * (0.8f + UnityEngine.Random.Range(0f, i * 0.035f));
			this.myPGEConstraint.constrainDistance = true;
			vector = pgeforTLIAndTransform.Graph.GetNearest(vector, PLBot.GetContraintForPGE(ref this.myPGEConstraint, pgeforTLIAndTransform)).clampedPosition;
			// Lifts the point 1 unit above the snapped navmesh position.
			vector += Vector3.up;
			bool flag2 = true;
			foreach (PLPawnBase plpawnBase in PLGameStatic.Instance.AllPawnBases)
			{
				// The pawn being moved is excluded, so its own current spot cannot block a
				// candidate near it.
				if (plpawnBase != null && plpawnBase.MyCurrentTLI == plteleportationLocationInstance && !plpawnBase.IsDead && plpawnBase != pawn)
				{
					float num = Vector3.SqrMagnitude(plpawnBase.transform.position - vector);
					// 4 is the squared distance, so the minimum gap is 2 units.
					if (num < 4f)
					{
						flag2 = false;
						break;
					}
				}
			}
			if (flag2)
			{
				flag = true;
				break;
			}
		}
		if (!flag)
		{
			Debug.Log("MovePlayerPawnToArenaStart failed!");
			return;
		}
		PLPlayer player = pawn.GetPlayer();
		// Teleports the player locally and tells all other clients to do the same. The check below
		// then reads the updated MyCurrentTLI.
		if (player.MyCurrentTLI != plteleportationLocationInstance)
		{
			player.photonView.RPC("NetworkTeleportToSubHub", PhotonTargets.Others, new object[]
			{
				plteleportationLocationInstance.SubHubID,
				0
			});
			player.NetworkTeleportToSubHub(plteleportationLocationInstance.SubHubID, 0);
		}
		if (player.MyCurrentTLI != plteleportationLocationInstance || Vector3.Distance(pawn.transform.position, vector) > 5f)
		{
			// A human player's own client gets the move through an RPC. Bots, or players without a
			// Photon player, are moved directly here.
			if (!player.IsBot && player.GetPhotonPlayer() != null)
			{
				base.photonView.RPC("ClientMovePawnToLoc", player.GetPhotonPlayer(), new object[]
				{
					pawn.CombatTargetID,
					vector
				});
				return;
			}
			this.DelayedMovePos(pawn.CombatTargetID, vector);
		}
	}

	[PunRPC]
	public void ClientMovePawnToLoc(int pawnBaseID, Vector3 pos)
	{
		// The move is queued through PLLoader rather than applied immediately.
		PLLoader.Instance.LoadThis(new PLLoadRequest(new CustomRequestExecuteFuntion2(this.DelayedMovePos), pawnBaseID, pos));
	}

	/// <summary>
	/// Looks up the pawn by its combat target ID and ignores unknown IDs. It clears CurrentShip
	/// before moving. For a PLPawn it also calls OnTeleport, and for a bot it retargets the AI to
	/// the new position and resets its location. Other pawn bases only get their position set.
	/// </summary>
	private void DelayedMovePos(int pawnBaseID, Vector3 pos)
	{
		PLPawnBase pawnBaseWithID = PLServer.GetPawnBaseWithID(pawnBaseID);
		if (pawnBaseWithID != null)
		{
			pawnBaseWithID.CurrentShip = null;
			PLPawn plpawn = pawnBaseWithID as PLPawn;
			if (plpawn != null)
			{
				plpawn.transform.position = pos;
				plpawn.OnTeleport();
				if (plpawn.GetPlayer() != null && plpawn.GetPlayer().MyBot != null)
				{
					plpawn.GetPlayer().MyBot.AI_TargetPos = pos;
					plpawn.GetPlayer().MyBot.AI_TargetPos_Raw = plpawn.GetPlayer().MyBot.AI_TargetPos;
					plpawn.GetPlayer().MyBot.ResetTLI();
					return;
				}
			}
			else
			{
				pawnBaseWithID.transform.position = pos;
			}
		}
	}

	protected override void Update()
	{
		base.Update();
		if (this.MyPEI != null)
		{
			// Runs once when MyPEI is first available. A missing or unparsable stored value
			// becomes "-1".
			if (!this.initCompletedPEI)
			{
				this.initCompletedPEI = true;
				if (!this.MyPEI.MyPersistantData.MiscPersistantData.ContainsKey("BurrowArena_ArenaIDCleared"))
				{
					this.MyPEI.MyPersistantData.MiscPersistantData["BurrowArena_ArenaIDCleared"] = (-1).ToString();
				}
				int arenaIDCleared;
				if (int.TryParse(this.MyPEI.MyPersistantData.MiscPersistantData["BurrowArena_ArenaIDCleared"], out arenaIDCleared))
				{
					this.ArenaIDCleared = arenaIDCleared;
				}
				else
				{
					this.MyPEI.MyPersistantData.MiscPersistantData["BurrowArena_ArenaIDCleared"] = (-1).ToString();
					this.ArenaIDCleared = -1;
				}
			}
			// Written back every frame, so the persisted value always tracks ArenaIDCleared.
			this.MyPEI.MyPersistantData.MiscPersistantData["BurrowArena_ArenaIDCleared"] = this.ArenaIDCleared.ToString();
			// ArenaID never drops below the cleared ID. For example, cleared 2 with ArenaID 0
			// gives ArenaID 2.
			this.ArenaID = Mathf.Max(this.ArenaIDCleared, this.ArenaID);
		}
		bool flag = this.IsWinPSActive();
		for (int i = 0; i < this.WinPSs_Emms.Length; i++)
		{
			this.WinPSs_Emms[i].enabled = flag;
		}
		// successSFX re-arms only while the win effect is off, so the confetti sound plays once
		// each time the effect turns on.
		if (flag && this.successSFX)
		{
			PLMusic.PostEvent("play_sx_planet_theburrow_arena_confetti_win", base.gameObject);
			this.successSFX = false;
		}
		else if (!flag)
		{
			this.successSFX = true;
		}
		if (this.ArenaIsActive)
		{
			this.WaveLifetime += Time.deltaTime;
			if (PhotonNetwork.isMasterClient)
			{
				// Dead or destroyed spawns are pruned here. An empty list is one of the conditions
				// for the next wave.
				this.SpawnedPawns.RemoveAll((PLPawnBase pawn) => pawn == null || pawn.IsDead);
				bool flag2 = true;
				// For the first second, the arena is treated as having survivors, which covers the
				// time before pawns are flagged or moved. After that, it ends if no flagged crew
				// pawn is alive.
				if (this.WaveLifetime > 1f)
				{
					flag2 = false;
					foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
					{
						if (plplayer != null && plplayer.TeamID == 0 && plplayer.GetPawn() != null && plplayer.GetPawn().SpawnedInArena && !plplayer.GetPawn().IsDead)
						{
							flag2 = true;
							break;
						}
					}
				}
				if (!flag2)
				{
					this.ArenaIsActive = false;
					this.WaveID = -1;
					this.WaveLifetime = 0f;
					// The reset to -1 lets the obstacle sound play again for wave 0 when the next
					// arena starts.
					this.prevID = -1;
				}
				else if (this.SpawnedPawns.Count == 0 && this.WaveLifetime > 5f && !this.WaveIsActivelySpawning)
				{
					if (this.WaveID + 1 < this.Arenas[this.ArenaID].Waves.Count)
					{
						this.NextWave();
					}
					else
					{
						this.CompleteArena();
					}
				}
			}
		}
		if (PLServer.Instance != null && this.ArenaIsActive)
		{
			foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
			{
				if (plplayer != null && plplayer.TeamID == 0 && !this.ParticipantsSortedByScore.Contains(plplayer))
				{
					this.ParticipantsSortedByScore.Add(plplayer);
				}
			}
			// Range(0, 100) returns 0 to 99, so roughly one frame in 100 sets the spawned
			// creatures' alertness.
			if (UnityEngine.Random.Range(0, 100) == 0)
			{
				foreach (PLPawnBase spawnedPawn in this.SpawnedPawns)
				{
					if (spawnedPawn != null)
					{
						PLCreature creature = spawnedPawn as PLCreature;
						if (creature != null)
						{
							creature.Alertness = 2f;
						}
					}
				}
			}
			this.ParticipantsSortedByScore.RemoveAll((PLPlayer player) => player == null || player.TeamID != 0);
			this.ParticipantsSortedByScore.Sort(PLBurrowArena.SortPlayersByScore);
			// Players are locked for the first 7 seconds of each wave, and RunWaveRoutine waits 8
			// seconds before spawning. Each client freezes only pawns whose photonView it owns.
			bool playersLocked = this.WaveLifetime < 7f;
			foreach (PLPlayer participant in this.ParticipantsSortedByScore)
			{
				if (participant != null && playersLocked && participant.GetPawn() != null && participant.GetPawn().MyController != null && participant.GetPawn().photonView.isMine && participant.GetPawn().SpawnedInArena)
				{
					participant.GetPawn().MyController.FlagNoMovementForShortTime();
				}
			}
			this.PlayerLockedPS_Emm.enabled = playersLocked;
		}
		else
		{
			this.PlayerLockedPS_Emm.enabled = false;
			if (this.ParticipantsSortedByScore.Count > 0)
			{
				this.ParticipantsSortedByScore.Clear();
			}
		}
		if (this.PlayerLockedPS_Emm.enabled)
		{
			// While locked, the target pulses between black and cyan at 3 radians per second.
			// Lerping by the clamped deltaTime moves about 1/60 of the remaining gap per frame at
			// 60 fps.
			this.StartPlatformColor = Color.Lerp(this.StartPlatformColor, Color.cyan * (0.5f + Mathf.Sin(Time.time * 3f) * 0.5f), Mathf.Clamp01(Time.deltaTime));
		}
		else
		{
			this.StartPlatformColor = Color.Lerp(this.StartPlatformColor, this.DefaultPlatformColor, Mathf.Clamp01(Time.deltaTime));
		}
		this.PlayerStartPlatform.material.SetColor("_Color", this.StartPlatformColor);
		// Once a second, the master destroys bandit players that have lived more than 5 seconds
		// but no longer have a pawn.
		if (PhotonNetwork.isMasterClient && Time.time - this.LastPlayerDestroyCheckTime > 1f)
		{
			this.LastPlayerDestroyCheckTime = Time.time;
			List<PLPlayer> list = new List<PLPlayer>();
			foreach (PLPlayer plplayer2 in this.SpawnedPlayers)
			{
				if (plplayer2 != null && plplayer2.PlayerLifeTime > 5f && plplayer2.GetPawn() == null)
				{
					list.Add(plplayer2);
				}
			}
			// Removal happens in a second loop, because removing from SpawnedPlayers inside its
			// own foreach would throw.
			foreach (PLPlayer plplayer3 in list)
			{
				if (plplayer3 != null)
				{
					PhotonNetwork.Destroy(plplayer3.gameObject);
					this.SpawnedPlayers.Remove(plplayer3);
				}
			}
			list.Clear();
		}
		for (int j = 0; j < this.ObstacleLayouts.Count; j++)
		{
			bool flag3 = false;
			// A layout is active only while the arena runs, a wave has started, and the arena and
			// wave indices are in range. It must be the current wave's ObstacleLayoutID.
			if (this.ArenaIsActive && this.Arenas.Count > this.ArenaID && this.Arenas[this.ArenaID].Waves.Count > this.WaveID && this.WaveID != -1)
			{
				flag3 = (j == this.Arenas[this.ArenaID].Waves[this.WaveID].ObstacleLayoutID);
			}
			Vector3 vector;
			if (flag3)
			{
				vector = this.ObstacleLayouts[j].DefaultPos;
			}
			else
			{
				vector = this.ObstacleLayouts[j].DefaultPos + new Vector3(0f, -50f, 0f);
			}
			float sqrMagnitude = Vector3.SqrMagnitude(this.ObstacleLayouts[j].Root.transform.position - this.ObstacleLayouts[j].DefaultPos);
			float sqrMagnitude2 = Vector3.SqrMagnitude(this.ObstacleLayouts[j].Root.transform.position - vector);
			bool enabled = false;
			// Collisions and navmesh changes switch on only once an active layout is within 1 unit
			// of its authored position. They switch off at once when the layout stops being
			// active.
			if (flag3 && sqrMagnitude < 1f)
			{
				enabled = true;
			}
			foreach (Collider collider in this.ObstacleLayouts[j].Colliders)
			{
				collider.enabled = enabled;
			}
			NavmeshCut[] cuts = this.ObstacleLayouts[j].Cuts;
			for (int i = 0; i < cuts.Length; i++)
			{
				cuts[i].enabled = enabled;
			}
			foreach (NavmeshAdd navmeshAdd in this.ObstacleLayouts[j].Adds)
			{
				navmeshAdd.enabled = enabled;
			}
			float num = Mathf.Abs(this.ObstacleLayouts[j].Root.transform.position.y - vector.y);
			if (num > 0.01f)
			{
				// Speed is 8 × clamp(distance × 0.2, 0.1, 1) units per second. For example, 50
				// away gives 8, 2 away gives 3.2, and 0.3 away gives 0.8. Movement stops within
				// 0.01 units.
				float num2 = Mathf.Clamp(num * 0.2f, 0.1f, 1f);
				if (this.ObstacleLayouts[j].Root.transform.position.y > vector.y)
				{
					// The step is clamped to the remaining distance, so the root never overshoots
					// its target.
					this.ObstacleLayouts[j].Root.transform.position -= Vector3.up * Mathf.Clamp(Time.deltaTime * 8f * num2, 0f, num);
				}
				else
				{
					this.ObstacleLayouts[j].Root.transform.position += Vector3.up * Mathf.Clamp(Time.deltaTime * 8f * num2, 0f, num);
				}
			}
		}
	}

	/// <summary>
	/// Callers must ensure WaveID + 1 is a valid wave index, as Update checks.
	/// WaveIsActivelySpawning is set before the coroutine starts, so Update cannot trigger another
	/// wave until the coroutine clears it. Resetting WaveLifetime restarts the 7-second lock and
	/// the 5-second gate. Participants are moved back to the start platform.
	/// </summary>
	public void NextWave()
	{
		this.WaveID++;
		this.WaveLifetime = 0f;
		this.WaveIsActivelySpawning = true;
		base.StartCoroutine(this.RunWaveRoutine(this.Arenas[this.ArenaID].Waves[this.WaveID]));
		foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
		{
			if (plplayer != null && plplayer.TeamID == 0 && plplayer.GetPawn() != null && plplayer.GetPawn().SpawnedInArena)
			{
				this.MovePlayerPawnToArenaStart(plplayer.GetPawn());
			}
		}
	}

	public void CompleteArena()
	{
		this.ArenaIsActive = false;
		// Resets WaveID and prevID to 0 here, whereas the failure branch in Update resets both to
		// -1.
		this.WaveID = 0;
		this.WaveLifetime = 0f;
		// Update copies this into persistent data. Setting Server_TimeWinPSStarted starts the
		// 20-second win-effect window.
		this.ArenaIDCleared = this.ArenaID;
		this.prevID = 0;
		this.Server_TimeWinPSStarted = Time.time;
		if (PhotonNetwork.isMasterClient)
		{
			PLServer.Instance.photonView.RPC("AddCrewWarning", PhotonTargets.All, new object[]
			{
				"YOU SURVIVED THE ARENA!",
				Color.red,
				0,
				"ARENA"
			});
		}
		int arenaID = this.ArenaID;
		// Only arena 0 adds 50000 crew credits here.
		if (arenaID == 0)
		{
			PLServer.Instance.CurrentCrewCredits += 50000;
		}
		foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
		{
			// Only living participants are moved, each to PlayerExitLoc, using the same sub-hub
			// teleport and 5-unit distance rule as the start move.
			if (plplayer != null && plplayer.TeamID == 0 && plplayer.GetPawn() != null && plplayer.GetPawn().SpawnedInArena && !plplayer.GetPawn().IsDead)
			{
				plplayer.GetPawn().SpawnedInArena = false;
				PLTeleportationLocationInstance plteleportationLocationInstance = this.PlayerExitLoc.GetComponentInParent<PLTeleportationLocationInstance>();
				if (plteleportationLocationInstance == null)
				{
					plteleportationLocationInstance = PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>();
				}
				if (plplayer.MyCurrentTLI != plteleportationLocationInstance)
				{
					plplayer.photonView.RPC("NetworkTeleportToSubHub", PhotonTargets.Others, new object[]
					{
						plteleportationLocationInstance.SubHubID,
						0
					});
					plplayer.NetworkTeleportToSubHub(plteleportationLocationInstance.SubHubID, 0);
				}
				if (plplayer.MyCurrentTLI != plteleportationLocationInstance || Vector3.Distance(plplayer.GetPawn().transform.position, this.PlayerExitLoc.position) > 5f)
				{
					if (!plplayer.IsBot && plplayer.GetPhotonPlayer() != null)
					{
						base.photonView.RPC("ClientMovePawnToLoc", plplayer.GetPhotonPlayer(), new object[]
						{
							plplayer.GetPawn().CombatTargetID,
							this.PlayerExitLoc.position
						});
					}
					else
					{
						this.DelayedMovePos(plplayer.GetPawn().CombatTargetID, this.PlayerExitLoc.position);
					}
				}
			}
		}
	}

	private void playObstacleSFX(int i)
	{
		// Plays each wave's sounds once, when WaveID rises above the last wave played. The case
		// value is the wave ID. Waves past 9 play nothing, but still update prevID.
		if (this.prevID < this.WaveID)
		{
			switch (i)
			{
			case 0:
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_thornsrise", base.gameObject);
				break;
			case 1:
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_thornsrecede", base.gameObject);
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_castlerising", base.gameObject);
				break;
			case 2:
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_stonewallrecede", base.gameObject);
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_rocksrise", base.gameObject);
				break;
			case 3:
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_rocksrecede", base.gameObject);
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_thornsrise", base.gameObject);
				break;
			case 4:
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_thornsrecede", base.gameObject);
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_castlerising", base.gameObject);
				break;
			case 5:
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_stonewallrecede", base.gameObject);
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_stonesrise", base.gameObject);
				break;
			case 6:
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_stonesrecede", base.gameObject);
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_crystalspikesrise", base.gameObject);
				break;
			case 7:
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_crystalspikesrecede", base.gameObject);
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_thornsrise", base.gameObject);
				break;
			case 8:
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_thornsrecede", base.gameObject);
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_castlerising", base.gameObject);
				break;
			case 9:
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_stonewallrecede", base.gameObject);
				PLMusic.PostEvent("play_sx_planet_theburrow_arena_castlerising", base.gameObject);
				break;
			}
			this.prevID = this.WaveID;
		}
	}

	/// <summary>
	/// Sorts by descending ArenaScore, then by descending player ID. Scores 10 and 5 put 10 first;
	/// two scores of 5 with IDs 3 and 7 put 7 first.
	/// </summary>
	public static int SortPlayersByScore(PLPlayer a, PLPlayer b)
	{
		if (a.ArenaScore != b.ArenaScore)
		{
			return b.ArenaScore.CompareTo(a.ArenaScore);
		}
		return b.GetPlayerID().CompareTo(a.GetPlayerID());
	}

	private void ImmediatelyHandleSpawnOperation(PLBurrowArena.Spawn spawn)
	{
		// This skips spawns still queued by a wave coroutine after the arena has ended.
		if (!this.ArenaIsActive)
		{
			return;
		}
		Transform transform = this.SpawnLocs[spawn.SpawnLoc];
		bool flag = false;
		Vector3 vector = transform.position;
		PLTeleportationLocationInstance plteleportationLocationInstance = transform.GetComponentInParent<PLTeleportationLocationInstance>();
		if (plteleportationLocationInstance == null)
		{
			plteleportationLocationInstance = PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>();
		}
		PLPathfinderGraphEntity pgeforTLIAndTransform = PLPathfinder.GetInstance().GetPGEforTLIAndTransform(plteleportationLocationInstance, transform);
		this.myPGEConstraint.constrainWalkability = true;
		this.myPGEConstraint.walkable = true;
		// Uses the same search as the player move, but with 100 tries and a base radius of 1, so
		// the last try reaches up to about 4.47. The living-pawn check has no exclusion. If no
		// spot is found, the unit is skipped and the wave proceeds without it.
		for (int i = 0; i < 100; i++)
		{
			Vector3 onUnitSphere = UnityEngine.Random.onUnitSphere;
			onUnitSphere.Scale(new Vector3(1f, 0.2f, 1f));
			onUnitSphere.Normalize();
			vector = transform.position + onUnitSphere * (1f + UnityEngine.Random.Range(0f, i * 0.035f));
			this.myPGEConstraint.constrainDistance = true;
			vector = pgeforTLIAndTransform.Graph.GetNearest(vector, PLBot.GetContraintForPGE(ref this.myPGEConstraint, pgeforTLIAndTransform)).clampedPosition;
			vector += Vector3.up;
			bool flag2 = true;
			foreach (PLPawnBase plpawnBase in PLGameStatic.Instance.AllPawnBases)
			{
				if (plpawnBase != null && plpawnBase.MyCurrentTLI == plteleportationLocationInstance && !plpawnBase.IsDead)
				{
					float num = Vector3.SqrMagnitude(plpawnBase.transform.position - vector);
					if (num < 4f)
					{
						flag2 = false;
						break;
					}
				}
			}
			if (flag2)
			{
				flag = true;
				break;
			}
		}
		if (!flag)
		{
			return;
		}
		switch (spawn.Behavior)
		{
		case PLBurrowArena.BehaviorType.E_CREATURE:
		{
			// Spawn is the serialized object itself, so the renamed prefab stays on it. Later
			// units from the same entry already carry the Emerged name.
			if (spawn.PrefabName == "Ant_Drone")
			{
				spawn.PrefabName = "Ant_Drone_Emerged";
			}
			else if (spawn.PrefabName == "Ant_Drone_Glowing")
			{
				spawn.PrefabName = "Ant_Drone_Glowing_Emerged";
			}
			else if (spawn.PrefabName == "Ant_Ravager")
			{
				spawn.PrefabName = "Ant_Ravager_Emerged";
			}
			GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/" + spawn.PrefabName, vector, transform.rotation, 0, null);
			// Position and rotation are set again after reparenting the spawned object.
			gameObject.transform.parent = transform.parent;
			gameObject.transform.position = vector;
			gameObject.transform.rotation = transform.rotation;
			PLPersistantEncounterInstance.SetupTarget(gameObject, transform);
			// Spawns are tracked here so Update can tell when the wave is cleared.
			this.SpawnedPawns.Add(gameObject.GetComponent<PLPawnBase>());
			break;
		}
		case PLBurrowArena.BehaviorType.E_BANDIT:
		{
			// Bandits are full PLPlayer objects on team 1, with a PLBanditBot brain. They are
			// listed in SpawnedPlayers so Update can destroy them after their pawn is gone.
			int lowestAvailableBotPlayerID = PLServer.Instance.GetLowestAvailableBotPlayerID();
			GameObject gameObject2 = PhotonNetwork.Instantiate("NetworkPrefabs/PLPlayer", Vector3.zero, Quaternion.identity, 0, null);
			PLPlayer plplayer = gameObject2.GetComponent<PLPlayer>();
			this.SpawnedPlayers.Add(plplayer);
			plplayer.SetPlayerID(lowestAvailableBotPlayerID);
			plplayer.gameObject.name = "Simple Combat Bot Player";
			plplayer.IsBot = true;
			plplayer.SetSubHubAndTTIID(plteleportationLocationInstance.SubHubID, 0);
			plplayer.TeamID = 1;
			plplayer.CurrentInterior = transform.GetComponentInParent<PLInterior>();
			plplayer.MyBot = plplayer.gameObject.AddComponent<PLBanditBot>();
			plplayer.MyBot.AttackRange = 90f;
			plplayer.MyBot.PlayerOwner = plplayer;
			PLEncounterManager.Instance.GetCPEI().MyCreatedPlayers.Add(gameObject2);
			PLNetworkManager.Instance.CurrentGame.SpawnSimpleCombatBotAtTransformForPlayer(vector, plplayer, spawn.PrefabName);
			if (spawn.VisibleName == string.Empty)
			{
				plplayer.SetPlayerName("Enemy");
			}
			else
			{
				plplayer.SetPlayerName(spawn.VisibleName);
			}
			plplayer.OnPlanet = (plteleportationLocationInstance == PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>());
			// A roll of 0 to 499 picks one item: below 90 (18%) gives type 7, 90 to 119 (6%) gives
			// 10, 120 to 139 (4%) gives 11, and the remaining 72% gives type 2. Each item uses the
			// next PawnInvItemIDCounter value.
			int num2 = UnityEngine.Random.Range(0, 500);
			if (num2 < 90)
			{
				PLPawnInventory inventory = plplayer.MyInventory;
				PLServer instance = PLServer.Instance;
				int num = instance.PawnInvItemIDCounter;
				instance.PawnInvItemIDCounter = num + 1;
				inventory.UpdateItem(num, 7, 0, 0, 1);
			}
			else if (num2 < 120)
			{
				PLPawnInventory inventory2 = plplayer.MyInventory;
				PLServer instance2 = PLServer.Instance;
				int num = instance2.PawnInvItemIDCounter;
				instance2.PawnInvItemIDCounter = num + 1;
				inventory2.UpdateItem(num, 10, 0, 0, 1);
			}
			else if (num2 < 140)
			{
				PLPawnInventory inventory3 = plplayer.MyInventory;
				PLServer instance3 = PLServer.Instance;
				int num = instance3.PawnInvItemIDCounter;
				instance3.PawnInvItemIDCounter = num + 1;
				inventory3.UpdateItem(num, 11, 0, 0, 1);
			}
			else
			{
				PLPawnInventory inventory4 = plplayer.MyInventory;
				PLServer instance4 = PLServer.Instance;
				int num = instance4.PawnInvItemIDCounter;
				instance4.PawnInvItemIDCounter = num + 1;
				inventory4.UpdateItem(num, 2, 0, 1, 1);
			}
			// Items 3 and 4 are added to every bandit in addition to the rolled item.
			PLPawnInventory inventory5 = plplayer.MyInventory;
			PLServer instance5 = PLServer.Instance;
			int num3 = instance5.PawnInvItemIDCounter;
			instance5.PawnInvItemIDCounter = num3 + 1;
			inventory5.UpdateItem(num3, 3, 0, 0, 2);
			PLPawnInventory inventory6 = plplayer.MyInventory;
			PLServer instance6 = PLServer.Instance;
			num3 = instance6.PawnInvItemIDCounter;
			instance6.PawnInvItemIDCounter = num3 + 1;
			inventory6.UpdateItem(num3, 4, 0, 0, 3);
			// If GetPawn returns null here, the entry is pruned in Update.
			this.SpawnedPawns.Add(plplayer.GetPawn());
			break;
		}
		}
	}

	private IEnumerator RunWaveRoutine(PLBurrowArena.Wave inWave)
	{
		this.playObstacleSFX(this.WaveID);
		// The 8-second wait outlasts the 7-second lock, so spawns appear after players can move.
		yield return new WaitForSeconds(8f);
		foreach (PLBurrowArena.Spawn spawn in inWave.Spawns)
		{
			if (spawn != null)
			{
				// Delays and intervals count only when between 0 and 30 seconds exclusive; other
				// values mean no wait. For example, count 3 with delay 1 and interval 2 waits 1,
				// then spawns and waits 2 after each unit, including the last.
				if (spawn.SpawnDelay > 0f && spawn.SpawnDelay < 30f)
				{
					yield return new WaitForSeconds(spawn.SpawnDelay);
				}
				for (int num = 0; num < spawn.SpawnCount; num++)
				{
					this.ImmediatelyHandleSpawnOperation(spawn);
					if (spawn.SpawnInterval > 0f && spawn.SpawnInterval < 30f)
					{
						yield return new WaitForSeconds(spawn.SpawnInterval);
					}
				}
			}
		}
		this.WaveIsActivelySpawning = false;
	}

	/// <summary>
	/// The read order must match the write order exactly. Participants go as ID and flag pairs,
	/// with -1 and false for null entries so the pair count stays aligned. Clients consume pairs
	/// for unknown IDs but ignore them. The spawn count arrives only as a number in
	/// Client_SpawnedPawnsCount.
	/// </summary>
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(this.ArenaIsActive);
			stream.SendNext(this.WaveID);
			stream.SendNext(this.ArenaID);
			stream.SendNext(this.WaveLifetime);
			stream.SendNext(this.WaveIsActivelySpawning);
			stream.SendNext(this.ArenaIDCleared);
			stream.SendNext(this.SpawnedPawns.Count);
			stream.SendNext(this.IsWinPSActive());
			stream.SendNext(this.ParticipantsSortedByScore.Count);
			foreach (PLPlayer plplayer in this.ParticipantsSortedByScore)
			{
				if (plplayer != null)
				{
					stream.SendNext(plplayer.GetPlayerID());
					if (plplayer.GetPawn() != null)
					{
						stream.SendNext(plplayer.GetPawn().SpawnedInArena);
					}
					else
					{
						stream.SendNext(false);
					}
				}
				else
				{
					stream.SendNext(-1);
					stream.SendNext(false);
				}
			}
			return;
		}
		this.ArenaIsActive = (bool)stream.ReceiveNext();
		this.WaveID = (int)stream.ReceiveNext();
		this.ArenaID = (int)stream.ReceiveNext();
		this.WaveLifetime = (float)stream.ReceiveNext();
		this.WaveIsActivelySpawning = (bool)stream.ReceiveNext();
		this.ArenaIDCleared = (int)stream.ReceiveNext();
		this.Client_SpawnedPawnsCount = (int)stream.ReceiveNext();
		this.Client_IsWinPSActive = (bool)stream.ReceiveNext();
		int num = (int)stream.ReceiveNext();
		for (int i = 0; i < num; i++)
		{
			int playerID = (int)stream.ReceiveNext();
			PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(playerID);
			bool spawnedInArena = (bool)stream.ReceiveNext();
			if (playerFromPlayerID != null && playerFromPlayerID.GetPawn() != null)
			{
				playerFromPlayerID.GetPawn().SpawnedInArena = spawnedInArena;
			}
		}
	}

	/// <summary>
	/// Update skips all persistence while this is null.
	/// </summary>
	public PLPersistantEncounterInstance MyPEI;

	private bool initCompletedPEI;

	private bool successSFX;

	/// <summary>
	/// The last wave ID whose obstacle sounds were played.
	/// </summary>
	private int prevID;

	public List<PLBurrowArena.Arena> Arenas;

	public Transform[] SpawnLocs;

	public List<PLBurrowArena.ObstacleLayout> ObstacleLayouts;

	private const float Obstacle_yOffset = 50f;

	public Transform PlayerSpawnLoc;

	public Transform PlayerExitLoc;

	[HideInInspector]
	public int Client_SpawnedPawnsCount;

	[HideInInspector]
	public bool Client_IsWinPSActive;

	private float LastPlayerDestroyCheckTime;

	/// <summary>
	/// Index of the last arena completed, or -1.
	/// </summary>
	private int ArenaIDCleared;

	private Color StartPlatformColor;

	private Color DefaultPlatformColor;

	public MeshRenderer PlayerStartPlatform;

	public ParticleSystem PlayerLockedPS;

	private ParticleSystem.EmissionModule PlayerLockedPS_Emm;

	public ParticleSystem[] WinPSs;

	private ParticleSystem.EmissionModule[] WinPSs_Emms;

	[HideInInspector]
	public List<PLPawnBase> SpawnedPawns;

	/// <summary>
	/// Bandit players created for waves, destroyed once their pawn is gone.
	/// </summary>
	public List<PLPlayer> SpawnedPlayers;

	/// <summary>
	/// Crew players, rebuilt and sorted by Update on every machine while the arena is active, and
	/// cleared otherwise.
	/// </summary>
	public List<PLPlayer> ParticipantsSortedByScore;

	public int WaveID;

	public int ArenaID;

	/// <summary>
	/// True from NextWave until that wave's coroutine has issued its last spawn.
	/// </summary>
	public bool WaveIsActivelySpawning;

	private float WaveLifetime;

	public bool ArenaIsActive;

	private float Server_TimeWinPSStarted;

	/// <summary>
	/// Shared by both position searches, which set walkability and distance constraints before each
	/// use.
	/// </summary>
	private NNConstraint myPGEConstraint = new NNConstraint();

	[Serializable]
	public class Arena
	{
		public List<PLBurrowArena.Wave> Waves = new List<PLBurrowArena.Wave>();
	}

	[Serializable]
	public class Wave
	{
		/// <summary>
		/// An index into ObstacleLayouts. If it matches no layout, none is raised during the wave.
		/// </summary>
		public int ObstacleLayoutID;

		public List<PLBurrowArena.Spawn> Spawns = new List<PLBurrowArena.Spawn>();
	}

	[Serializable]
	public class ObstacleLayout
	{
		public Transform Root;

		[HideInInspector]
		public Vector3 DefaultPos;

		[HideInInspector]
		public Collider[] Colliders;

		[HideInInspector]
		public NavmeshCut[] Cuts;

		[HideInInspector]
		public NavmeshAdd[] Adds;
	}

	public enum BehaviorType
	{
		E_CREATURE,
		E_BANDIT
	}

	[Serializable]
	public class Spawn
	{
		public PLBurrowArena.BehaviorType Behavior;

		/// <summary>
		/// An index into SpawnLocs.
		/// </summary>
		public int SpawnLoc;

		/// <summary>
		/// A creature prefab under NetworkPrefabs/, or the model name passed to
		/// SpawnSimpleCombatBotAtTransformForPlayer for bandits.
		/// </summary>
		public string PrefabName = "Ant_Drone";

		/// <summary>
		/// When empty, a bandit is named "Enemy".
		/// </summary>
		public string VisibleName = string.Empty;

		public int SpawnCount = 1;

		/// <summary>
		/// Seconds waited before this entry's first unit; honoured only in the open range 0 to 30.
		/// </summary>
		public float SpawnDelay = 1f;

		public float SpawnInterval = 1f;
	}
}
