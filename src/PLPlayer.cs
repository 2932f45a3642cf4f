/*
 * Represents one networked crew member, human or bot, that persists across scene loads and is kept
 * in step over Photon. OnPhotonSerializeView streams identity, class, team, location and
 * appearance, while [PunRPC] methods carry talents, pickups, dropped items, teleports and AI
 * settings. Update drives most per-frame work: respawning the pawn when its race prefab changes,
 * voice-chat IDs, ship sounds, auto-targeting and the scientist heal aura. Bot behaviour comes
 * from the AIDataIndividual chosen by GetAIData; each frame its priorities are rescored from
 * overrides and sorted, and on the master client the top main priority ticks a PLBot action. When
 * the local player has class 0, non-master clients stream changed bot priorities, overrides and
 * metadata to the master through throttled coroutines, and the matching Safe* receivers wait for
 * the AI data and parent entries to exist before applying them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Pathfinding;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PLPlayer : PLMonoBehaviour
{
	/// <summary>
	/// Set true by OnPhotonSerializeView on every read or write, so it means at least one stream
	/// pass has happened; Update uses it to gate pawn adoption and the one-time late-info request
	/// on non-master clients.
	/// </summary>
	public bool RecievedUpdate
	{
		get
		{
			return this.m_RecievedUpdate;
		}
		set
		{
			this.m_RecievedUpdate = value;
		}
	}

	/// <summary>
	/// Streamed by the owner, so remote copies learn bot status from it; it decides whether a
	/// PLBotController or a PLPlayerController is attached when pawns are spawned or adopted.
	/// </summary>
	public bool IsBot
	{
		get
		{
			return this.m_IsBot;
		}
		set
		{
			this.m_IsBot = value;
		}
	}

	public bool IsGodModeActive
	{
		get
		{
			return this.m_IsGodModeActive;
		}
		set
		{
			this.m_IsGodModeActive = value;
		}
	}

	/// <summary>
	/// Recomputed by SetSubHubAndTTIID from the new location, and read there just before that to
	/// choose the layers of the two teleport effects.
	/// </summary>
	public bool OnPlanet
	{
		get
		{
			return this.m_OnPlanet;
		}
		set
		{
			this.m_OnPlanet = value;
		}
	}

	/// <summary>
	/// Read-only here; changes go through SetSubHubID or SetSubHubAndTTIID, and Update re-resolves
	/// MyCurrentTLI whenever its sub-hub no longer matches this value.
	/// </summary>
	public int SubHubID
	{
		get
		{
			return this.m_SubHubID;
		}
	}

	/// <summary>
	/// Resets the per-session counters, gives every custom appearance slot a fresh object and
	/// zeroes every talent rank; OnPhotonInitialize calls it again, so both paths start from the
	/// same defaults.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		this.LocalWarpsCompleted = 0;
		// All 28 entries are filled, although GetPawnCosmeticType only ever selects entries 0 to
		// 3.
		for (int i = 0; i < this.MyCustomPawnData.Length; i++)
		{
			this.MyCustomPawnData[i] = new CustomPawnData();
		}
		this.PlayerLifeTime = 0f;
		// Keeps the player object, its state and its running coroutines alive when a new scene
		// loads.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		for (int j = 0; j < this.Talents.Length; j++)
		{
			this.Talents[j] = 0;
		}
	}

	/// <summary>
	/// Re-runs Start so an object set up this way gets the same defaults as one started normally.
	/// </summary>
	private void OnPhotonInitialize()
	{
		this.Start();
	}

	/// <summary>
	/// Picks the appearance entry for the current race and gender through GetPawnCosmeticType, e.g.
	/// a race-1 player reads entry 2 and a female human entry 1.
	/// </summary>
	public CustomPawnData GetCurrentCustomPawnData()
	{
		return this.MyCustomPawnData[this.GetPawnCosmeticType()];
	}

	/// <summary>
	/// Spawns the networked pawn at the transform, links it to the existing PLBot, and points both
	/// the bot's raw and filtered targets and the controller's target at the spawn position, so the
	/// first movement target is where the pawn already stands.
	/// </summary>
	public void SpawnLocalPawnForBotPlayer(Transform inTransform)
	{
		this.MyPawn = this.SpawnPawnForPlayer(this, inTransform);
		if (this.MyBot != null)
		{
			((PLBotController)this.MyPawn.MyController).MyBot = this.MyBot;
			this.MyBot.AI_TargetPos = inTransform.position;
			this.MyBot.AI_TargetPos_Raw = this.MyBot.AI_TargetPos;
			((PLBotController)this.MyPawn.MyController).TargetPos = inTransform.position;
		}
	}

	/// <summary>
	/// Besides storing the ID, claims PLNetworkManager's LocalPlayer slot when the ID equals the
	/// local player ID; the -1 check keeps an unassigned player from matching an unassigned local
	/// ID.
	/// </summary>
	public void SetPlayerID(int inID)
	{
		this.PlayerID = inID;
		if (this.PlayerID != -1 && this.PlayerID == PLNetworkManager.Instance.LocalPlayerID)
		{
			PLNetworkManager.Instance.LocalPlayer = this;
		}
	}

	public void SetClassID(int inID)
	{
		this.ClassID = inID;
	}

	public void SetHasStarted(bool inStarted)
	{
		this.HasStarted = inStarted;
	}

	public void SetPlayerName(string inName)
	{
		this.PlayerName = inName;
	}

	/// <summary>
	/// RPC counterpart of SetPlayerName; Update sends it to the master client when a non-master
	/// client with a class-0 local player sees a team-0 player's AI name change.
	/// </summary>
	[PunRPC]
	public void SetServerPlayerName(string inName)
	{
		this.PlayerName = inName;
	}

	public void SetPhotonPlayer(PhotonPlayer inPlayer)
	{
		this.PhotonPlayer = inPlayer;
	}

	public int GetPlayerID()
	{
		return this.PlayerID;
	}

	/// <summary>
	/// In internal builds, bots with an active main priority show it after the name: the
	/// EAIPriorityListDisplayed name for main, class-main and tweak types, or the raw TypeData
	/// number for other types. Everyone else gets the plain name, with a talking marker appended
	/// only when includeTalking is set and the voice flag TS_IsTalking is on.
	/// </summary>
	public string GetPlayerName(bool includeTalking = false)
	{
		if (this.IsBot && PLNetworkManager.Instance.IsInternalBuild && this.ActiveMainPriority != null)
		{
			if (this.ActiveMainPriority.Type == AIPriorityType.E_MAIN || this.ActiveMainPriority.Type == AIPriorityType.E_CLASS_MAIN || this.ActiveMainPriority.Type == AIPriorityType.E_TWEAK)
			{
				return this.PlayerName + "   (" + ((EAIPriorityListDisplayed)this.ActiveMainPriority.TypeData).ToString() + ")";
			}
			return this.PlayerName + "   (" + this.ActiveMainPriority.TypeData.ToString() + ")";
		}
		else
		{
			if (this.TS_IsTalking && includeTalking)
			{
				return this.PlayerName + " ( TALKING )";
			}
			return this.PlayerName;
		}
	}

	public int GetClassID()
	{
		return this.ClassID;
	}

	public string GetClassName()
	{
		return PLPlayer.GetClassNameFromID(this.ClassID);
	}

	public PhotonPlayer GetPhotonPlayer()
	{
		return this.PhotonPlayer;
	}

	/// <summary>
	/// Brings a late joiner up to date: the inventory is replayed at once, while AI priorities and
	/// talents follow through a coroutine that first waits for AI data to exist.
	/// </summary>
	public void SendLateInfoTo(PhotonPlayer inPlayer)
	{
		if (this.MyInventory != null)
		{
			this.MyInventory.OnLateJoin(inPlayer);
		}
		base.StartCoroutine(this.SafeSendLateAIInfoTo(inPlayer));
	}

	/// <summary>
	/// Polls every 0.5 s for up to 50 tries, about 25 s, then sends anyway; both senders get
	/// sendAll and the joining player, so every entry goes and the MasterClient target argument is
	/// ignored in favour of that player.
	/// </summary>
	private IEnumerator SafeSendLateAIInfoTo(PhotonPlayer inPlayer)
	{
		int num;
		for (int loops = 0; this.GetAIData() == null && loops < 50; loops = num + 1)
		{
			yield return new WaitForSeconds(0.5f);
			num = loops;
		}
		base.StartCoroutine(this.SendPrioritiesToPhotonTargets(this.GetClassID(), PhotonTargets.MasterClient, true, inPlayer));
		base.StartCoroutine(this.SendTalentsToPhotonTargets(this.GetClassID(), PhotonTargets.MasterClient, true, inPlayer));
		yield break;
	}

	/// <summary>
	/// Maps class IDs 0 to 4 to display names; any other value, including the unassigned -1, yields
	/// "N/A".
	/// </summary>
	public static string GetClassNameFromID(int inID)
	{
		switch (inID)
		{
		case 0:
			return "Captain";
		case 1:
			return "Pilot";
		case 2:
			return "Scientist";
		case 3:
			return "Weapons Specialist";
		case 4:
			return "Engineer";
		default:
			return "N/A";
		}
	}

	/// <summary>
	/// Same ID scheme as GetClassNameFromID; unknown IDs, including -1, get opaque grey (0.4, 0.4,
	/// 0.4).
	/// </summary>
	public static Color GetClassColorFromID(int inID)
	{
		switch (inID)
		{
		case 0:
			return new Color(0f, 0.4f, 1f, 1f);
		case 1:
			return new Color(1f, 1f, 1f, 1f);
		case 2:
			return new Color(0f, 1f, 0f, 1f);
		case 3:
			return new Color(1f, 0f, 0f, 1f);
		case 4:
			return new Color(1f, 0.4f, 0f, 1f);
		default:
			return new Color(0.4f, 0.4f, 0.4f, 1f);
		}
	}

	/// <summary>
	/// Converts the class colour to lowercase RRGGBBAA hex, flooring each channel after scaling by
	/// 255; e.g. class 0 is (0, 0.4, 1) and with alpha 1 gives bytes 0, 102, 255, 255, which become
	/// "0066ffff".
	/// </summary>
	public static string GetClassHexColorFromID(int inID, float alpha = 1f)
	{
		return PLPlayer.ColorToHex(new Color32((byte)Mathf.FloorToInt(PLPlayer.GetClassColorFromID(inID).r * 255f), (byte)Mathf.FloorToInt(PLPlayer.GetClassColorFromID(inID).g * 255f), (byte)Mathf.FloorToInt(PLPlayer.GetClassColorFromID(inID).b * 255f), (byte)Mathf.FloorToInt(alpha * 255f)));
	}

	/// <summary>
	/// "X2" pads each byte to two uppercase hex digits, so the string is always eight characters
	/// before it is lowered.
	/// </summary>
	public static string ColorToHex(Color32 color)
	{
		string text = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + color.a.ToString("X2");
		return text.ToLower();
	}

	/// <summary>
	/// Stops every looping sound this player started on its own game object, since those events
	/// would otherwise have no matching stop; the whole cleanup is skipped while the network
	/// manager reports it is shutting down.
	/// </summary>
	private void OnDestroy()
	{
		if (PLNetworkManager.Instance != null && !PLNetworkManager.Instance.IsShuttingDown)
		{
			if (this.ExosuitSFXActive)
			{
				this.ExosuitSFXActive = false;
				PLMusic.PostEvent("set_state_exosuit_off", base.gameObject);
			}
			if (this.WarpSoundPlaying)
			{
				this.WarpSoundPlaying = false;
				PLMusic.PostEvent("stop_sx_ship_generic_warpspeed", base.gameObject);
			}
			if (this.WarpChargeSoundPlaying)
			{
				this.WarpChargeSoundPlaying = false;
				PLMusic.PostEvent("stop_ship_generic_warpdrive_charging", base.gameObject);
			}
			if (this.AlarmsArePlayingSFX)
			{
				this.AlarmsArePlayingSFX = false;
				PLMusic.PostEvent("stop_ship_generic_internal_alarm", base.gameObject);
			}
			// Re-evaluates the mega-turret sound flags for the local player; if the lock state has
			// dropped and the turret still exists, the locking sound receives its stop event here.
			this.UpdateMegaTurretSFX();
		}
	}

	private Color HexToColor(string hex)
	{
		byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
		return new Color32(r, g, b, byte.MaxValue);
	}

	public bool GetHasStarted()
	{
		return this.HasStarted;
	}

	/// <summary>
	/// Race 1 and race 2 have their own prefabs; race 0 and any other value fall back to the human
	/// prefab. Update compares this name with SpawnedPrefabName to notice a race change that needs
	/// a new pawn.
	/// </summary>
	public string GetPawnPrefabName()
	{
		int raceID = this.RaceID;
		if (raceID != 1)
		{
			if (raceID != 2)
			{
				return "PLPawnHuman";
			}
			return "PLPawnAndroid";
		}
		return "PLPawnSylvassi";
	}

	/// <summary>
	/// Index into MyCustomPawnData: humans split by gender (male 0, female 1), race 1 maps to 2 and
	/// every other race to 3, the same order in which Update copies the Male, Female, Sylvassi and
	/// Robot appearance sets from AI data.
	/// </summary>
	public int GetPawnCosmeticType()
	{
		if (this.RaceID == 0)
		{
			if (this.Gender_IsMale)
			{
				return 0;
			}
			return 1;
		}
		else
		{
			if (this.RaceID == 1)
			{
				return 2;
			}
			return 3;
		}
	}

	/// <summary>
	/// Network-instantiates the race prefab at the spawn position, or at the origin when no
	/// transform is given, always with identity rotation, binds the pawn to the player's ID and
	/// attaches a bot or player controller depending on IsBot.
	/// </summary>
	private PLPawn SpawnPawnForPlayer(PLPlayer inPlayer, Transform spawnTransform)
	{
		UnityEngine.Object @object;
		if (spawnTransform != null)
		{
			@object = PhotonNetwork.Instantiate("NetworkPrefabs/" + this.GetPawnPrefabName(), spawnTransform.position, Quaternion.identity, 0);
		}
		else
		{
			@object = PhotonNetwork.Instantiate("NetworkPrefabs/" + this.GetPawnPrefabName(), Vector3.zero, Quaternion.identity, 0);
		}
		GameObject gameObject = @object as GameObject;
		PLPawn pawn = (PLPawn)gameObject.GetComponentInChildren(typeof(PLPawn));
		pawn.SetPlayerID(inPlayer.GetPlayerID());
		// Remembered so Update can spot when race changes and the live pawn no longer matches the
		// prefab it came from.
		inPlayer.SpawnedPrefabName = inPlayer.GetPawnPrefabName();
		if (!inPlayer.IsBot)
		{
			pawn.MyController = gameObject.AddComponent<PLPlayerController>();
		}
		else
		{
			pawn.MyController = gameObject.AddComponent<PLBotController>();
		}
		pawn.MyController.MyPawn = pawn;
		// AllBuffered keeps the notice in Photon's room buffer, so players who join later also
		// receive it.
		PLServer.Instance.photonView.RPC("NotifyPlayerStart", PhotonTargets.AllBuffered, new object[]
		{
			inPlayer.GetPlayerID()
		});
		return pawn;
	}

	/// <summary>
	/// Spawns for PLNetworkManager's LocalPlayer rather than for this object, stores the pawn both
	/// globally and here, and switches the camera to follow it.
	/// </summary>
	public void SpawnLocalPlayerPawn(Transform spawnTransform)
	{
		PLNetworkManager.Instance.MyLocalPawn = this.SpawnPawnForPlayer(PLNetworkManager.Instance.LocalPlayer, spawnTransform);
		this.MyPawn = PLNetworkManager.Instance.MyLocalPawn;
		PLCameraSystem.Instance.ChangeCameraMode(new PLCameraMode_LocalPawn());
		PLMusic.PostEvent("play_sx_player_spawn", base.gameObject);
	}

	/// <summary>
	/// Walks a snapshot of the priorities and their subpriorities and sends each entry that is
	/// dirty, when sendAll is set, or on a 1-in-150 roll that occasionally repeats unchanged
	/// entries; every send is followed by a 0.2 s plus Instability pause, so a full pass can take
	/// many seconds.
	/// </summary>
	private IEnumerator SendPrioritiesToPhotonTargets(int inClassID, PhotonTargets inTargets, bool sendAll = false, PhotonPlayer inPlayer = null)
	{
		if (this.GetAIData() != null)
		{
			// Iterating a copy keeps the per-frame re-sort in UpdateAIPriorities from invalidating
			// the enumerator across the yields.
			List<AIPriority> cachedPriorityList = new List<AIPriority>(this.GetAIData().Priorities);
			List<AIPriority> cachedSubPriorityList = null;
			foreach (AIPriority priority in cachedPriorityList)
			{
				if (priority.NetDirty || sendAll || UnityEngine.Random.Range(0, 150) == 5)
				{
					priority.NetDirty = false;
					// A specific player, when given, takes precedence over inTargets.
					if (inPlayer != null)
					{
						base.photonView.RPC("GetUpdatedPriority", inPlayer, new object[]
						{
							priority.PriID,
							priority.BasePriority,
							(int)priority.Type,
							priority.TypeData
						});
					}
					else
					{
						base.photonView.RPC("GetUpdatedPriority", inTargets, new object[]
						{
							priority.PriID,
							priority.BasePriority,
							(int)priority.Type,
							priority.TypeData
						});
					}
					yield return new WaitForSeconds(0.2f + PLNetworkManager.Instance.Instability);
				}
				// Subpriorities are checked whether or not their parent was sent on this pass.
				cachedSubPriorityList = new List<AIPriority>(priority.Subpriorities);
				foreach (AIPriority subPri in cachedSubPriorityList)
				{
					if (subPri.NetDirty || sendAll || UnityEngine.Random.Range(0, 150) == 5)
					{
						subPri.NetDirty = false;
						if (inPlayer != null)
						{
							base.photonView.RPC("GetUpdatedSubPriority", inPlayer, new object[]
							{
								priority.PriID,
								subPri.PriID,
								subPri.BasePriority,
								(int)subPri.Type,
								subPri.TypeData
							});
						}
						else
						{
							base.photonView.RPC("GetUpdatedSubPriority", inTargets, new object[]
							{
								priority.PriID,
								subPri.PriID,
								subPri.BasePriority,
								(int)subPri.Type,
								subPri.TypeData
							});
						}
						yield return new WaitForSeconds(0.2f + PLNetworkManager.Instance.Instability);
					}
				}
			}
		}
		// Clearing the busy flag lets Update start the next pass once PrioritySendTimer_MinTime
		// has passed since the previous start; the end time is also recorded.
		this.CurrentlySendingPrioritiesToOthers = false;
		this.EndSyncPriorityTime = Time.time;
		yield break;
	}

	/// <summary>
	/// Gathers the metadata of every priority and subpriority into a multimap keyed by PriID, then
	/// sends each live entry that is dirty, forced by sendAll, or picked by a 1-in-150 roll, as a
	/// Hashtable produced by NetworkData_Init, pausing 0.1 s plus Instability after each.
	/// </summary>
	private IEnumerator SendPriorityMetadataToPhotonTargets(int inClassID, PhotonTargets inTargets, bool sendAll = false, PhotonPlayer inPlayer = null)
	{
		AIDataIndividual aiData = this.GetAIData();
		if (aiData != null)
		{
			PLMultiMap<PLPriorityMetadata> metadatas = new PLMultiMap<PLPriorityMetadata>();
			foreach (AIPriority priority in aiData.Priorities)
			{
				foreach (PLPriorityMetadata metadata in priority.Metadata)
				{
					metadatas.Add(priority.PriID, metadata);
				}
				foreach (AIPriority pri2 in priority.Subpriorities)
				{
					foreach (PLPriorityMetadata metadata2 in pri2.Metadata)
					{
						metadatas.Add(pri2.PriID, metadata2);
					}
				}
			}
			foreach (int priorityID in metadatas.Keys)
			{
				// num counts the non-null, non-deleted entries seen so far under this PriID and is
				// sent as the metadata index.
				int num = 0;
				foreach (PLPriorityMetadata metadata3 in metadatas[priorityID])
				{
					if (metadata3 != null && !metadata3.Deleted)
					{
						if (metadata3.NetDirty || UnityEngine.Random.Range(0, 150) == 5 || sendAll)
						{
							metadata3.NetDirty = false;
							Hashtable dataToSend = null;
							metadata3.NetworkData_Init(PLServer.Instance, out dataToSend);
							// When NetworkData_Init yields no table, nothing is sent for the
							// entry, but the pause and the index increment still happen.
							if (dataToSend != null)
							{
								if (inPlayer != null)
								{
									base.photonView.RPC("GetUpdatedMetadata", inPlayer, new object[]
									{
										priorityID,
										num,
										dataToSend
									});
								}
								else
								{
									base.photonView.RPC("GetUpdatedMetadata", inTargets, new object[]
									{
										priorityID,
										num,
										dataToSend
									});
								}
							}
							yield return new WaitForSeconds(0.1f + PLNetworkManager.Instance.Instability);
						}
						num++;
					}
				}
			}
		}
		this.CurrentlySendingMetadataToOthers = false;
		this.EndSyncMetadataTime = Time.time;
		yield break;
	}

	/// <summary>
	/// Flags every override of the given priority so the next SendPriorityOverridesToPhotonTargets
	/// pass resends it; does nothing when AI data or the priority is absent.
	/// </summary>
	public void SetAllOverridesForPriorityToNetDirty(int inPriID)
	{
		AIDataIndividual aiData = this.GetAIData();
		if (aiData != null)
		{
			AIPriority priorityWithPriID = aiData.GetPriorityWithPriID(inPriID);
			if (priorityWithPriID != null)
			{
				foreach (PLAIPriorityOverride overrider in priorityWithPriID.Overrides)
				{
					if (overrider != null)
					{
						overrider.NetDirty = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Same shape as the metadata sender but for overrides; the random resend here is Range(0, 150)
	/// &lt; 5, i.e. 5 of 150 values or 1 in 30 per entry per pass, and each send is followed by 0.2
	/// s plus Instability.
	/// </summary>
	private IEnumerator SendPriorityOverridesToPhotonTargets(int inClassID, PhotonTargets inTargets, bool sendAll = false, PhotonPlayer inPlayer = null)
	{
		AIDataIndividual aiData = this.GetAIData();
		if (aiData != null)
		{
			PLMultiMap<PLAIPriorityOverride> overrides = new PLMultiMap<PLAIPriorityOverride>();
			foreach (AIPriority priority in aiData.Priorities)
			{
				foreach (PLAIPriorityOverride overrider in priority.Overrides)
				{
					overrides.Add(priority.PriID, overrider);
				}
				foreach (AIPriority pri2 in priority.Subpriorities)
				{
					foreach (PLAIPriorityOverride overrider2 in pri2.Overrides)
					{
						overrides.Add(pri2.PriID, overrider2);
					}
				}
			}
			foreach (int priorityID in overrides.Keys)
			{
				int num = 0;
				foreach (PLAIPriorityOverride overrider3 in overrides[priorityID])
				{
					if (overrider3 != null && !overrider3.Deleted)
					{
						if (overrider3.NetDirty || sendAll || UnityEngine.Random.Range(0, 150) < 5)
						{
							if (overrider3.NetDirty)
							{
								overrider3.NetDirty = false;
							}
							// A unique ID is minted from the static counter the first time an
							// override is sent; receivers use it to find the override for later
							// updates and for deletion.
							if (overrider3.MasterClient_UniqueID == -1)
							{
								overrider3.MasterClient_UniqueID = PLAIPriorityOverride.UniqueIDCounter++;
							}
							if (inPlayer != null)
							{
								// The per-PriID position travels as a byte and is stored by the
								// receiver as MasterClient_SortID, which UpdateAIPriority
								// compares.
								base.photonView.RPC("GetUpdatedOverride", inPlayer, new object[]
								{
									priorityID,
									overrider3.Hash(),
									(byte)num,
									overrider3.Priority,
									overrider3.Data,
									overrider3.Inverted,
									overrider3.MasterClient_UniqueID
								});
							}
							else
							{
								base.photonView.RPC("GetUpdatedOverride", inTargets, new object[]
								{
									priorityID,
									overrider3.Hash(),
									(byte)num,
									overrider3.Priority,
									overrider3.Data,
									overrider3.Inverted,
									overrider3.MasterClient_UniqueID
								});
							}
							yield return new WaitForSeconds(0.2f + PLNetworkManager.Instance.Instability);
						}
						num++;
					}
				}
			}
		}
		this.CurrentlySendingOverridesToOthers = false;
		this.EndSyncOverrideTime = Time.time;
		yield break;
	}

	/// <summary>
	/// Sends each talent of the class's list whose local edit time plus TalentsSendTimer_MinTime
	/// reaches the end of the previous sync, plus 1-in-150 random resends, or every listed talent
	/// when sendAll is set; e.g. last sync ended at 100 s, so a talent edited at 96 s (96 + 5 ≥
	/// 100) is sent and one edited at 94 s is not unless rolled.
	/// </summary>
	private IEnumerator SendTalentsToPhotonTargets(int inClassID, PhotonTargets inTargets, bool sendAll = false, PhotonPlayer inPlayer = null)
	{
		int talentID = 0;
		// Bounded by both the fixed 54 and the array length, so a shorter Talents array cannot be
		// overrun.
		int maxTalentID = 54;
		List<ETalents> TalentList = PLGlobal.TalentsForClass(inClassID);
		while (talentID < maxTalentID && talentID < this.Talents.Length)
		{
			if (TalentList.Contains((ETalents)talentID) && (this.TalentsLocalEditTime[talentID] + this.TalentsSendTimer_MinTime >= this.EndSyncTalentsTime || UnityEngine.Random.Range(0, 150) == 5 || sendAll))
			{
				if (inPlayer != null)
				{
					base.photonView.RPC("GetUpdatedTalent", inPlayer, new object[]
					{
						talentID,
						this.Talents[talentID]
					});
				}
				else
				{
					base.photonView.RPC("GetUpdatedTalent", inTargets, new object[]
					{
						talentID,
						this.Talents[talentID]
					});
				}
				// Half a second plus Instability between talent messages.
				yield return new WaitForSeconds(0.5f + PLNetworkManager.Instance.Instability);
			}
			talentID++;
		}
		this.CurrentlySendingTalentsToOthers = false;
		this.EndSyncTalentsTime = Time.time;
		yield break;
	}

	[PunRPC]
	public void GetUpdatedPriority(int inPriID, int inBasePriority, int priType, int priTypeData)
	{
		// Top-level priority updates pass -1 as the parent ID, which SafeGetUpdatedPriority reads
		// as "add to the top list".
		base.StartCoroutine(this.SafeGetUpdatedPriority(inPriID, inBasePriority, priType, priTypeData, -1));
	}

	[PunRPC]
	public void GetUpdatedSubPriority(int inParentPriID, int inPriID, int inBasePriority, int priType, int priTypeData)
	{
		// The parent PriID is passed on so a subpriority that does not exist yet can be created
		// under the right parent.
		base.StartCoroutine(this.SafeGetUpdatedPriority(inPriID, inBasePriority, priType, priTypeData, inParentPriID));
	}

	/// <summary>
	/// Waits up to 10 s for AI data. An existing priority only gets its base value replaced and its
	/// edit time stamped; otherwise a new one is built from type and data and added to the top list
	/// (parent -1) or under the parent once that appears within another 10 s. Negative IDs, AI data
	/// that never appears or a parent that never appears drop the update.
	/// </summary>
	private IEnumerator SafeGetUpdatedPriority(int inPriID, int inBasePriority, int priType, int priTypeData, int inParentPriID)
	{
		for (int loops = 0; this.GetAIData() == null && loops < 10; loops++)
		{
			yield return new WaitForSeconds(1f);
		}
		if (inPriID >= 0 && this.GetAIData() != null)
		{
			AIPriority pri = this.GetAIData().GetPriorityWithPriID(inPriID);
			if (pri != null)
			{
				pri.BasePriority = inBasePriority;
				// Stamps the receive time for this PriID in m_PriorityLevelsLocalEditTime.
				this.m_PriorityLevelsLocalEditTime[inPriID] = Time.time;
			}
			else
			{
				AIPriority newPri = new AIPriority((AIPriorityType)priType, priTypeData, inBasePriority);
				newPri.PriID = inPriID;
				if (inParentPriID == -1)
				{
					this.GetAIData().Priorities.Add(newPri);
				}
				else
				{
					AIPriority aipriority = this.GetAIData().GetPriorityWithPriID(inParentPriID);
					for (int loops = 0; aipriority == null && loops < 10; loops++)
					{
						yield return new WaitForSeconds(1f);
						aipriority = this.GetAIData().GetPriorityWithPriID(inParentPriID);
					}
					if (aipriority != null)
					{
						aipriority.Subpriorities.Add(newPri);
					}
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Returns the live list, not a copy, so callers see the order UpdateAIPriorities re-sorts
	/// every frame; null when this player has no AI data.
	/// </summary>
	public List<AIPriority> GetPriorities()
	{
		if (this.GetAIData() != null)
		{
			return this.GetAIData().Priorities;
		}
		return null;
	}

	[PunRPC]
	private void DeletePriorityOverride(int inPriID, int overrideUniqueID)
	{
		base.StartCoroutine(this.SafeDeletePriorityOverride(inPriID, overrideUniqueID));
	}

	/// <summary>
	/// Records the unique ID first, so an override update for the same ID that arrives while this
	/// coroutine is still waiting is refused by SafeGetUpdatedOverride.
	/// </summary>
	private IEnumerator SafeDeletePriorityOverride(int inPriID, int overrideUniqueID)
	{
		if (overrideUniqueID == -1)
		{
			Debug.Log("SafeDeletePriorityOverride Failed!    overrideUniqueID == -1");
			yield break;
		}
		this.RecentlyDeletedOverrideUniqueIDs.Add(overrideUniqueID);
		int loops;
		// Up to 25 polls at 0.5 s, about 12.5 s, for the AI data.
		for (loops = 0; this.GetAIData() == null && loops < 25; loops++)
		{
			yield return new WaitForSeconds(0.5f);
		}
		AIDataIndividual aiData = this.GetAIData();
		if (aiData != null)
		{
			AIPriority pri = aiData.GetPriorityWithPriID(inPriID);
			if (pri != null)
			{
				PLAIPriorityOverride targetPO = null;
				loops = 0;
				// Up to 20 scans of the priority's overrides, each followed by a 0.5 s wait even
				// when the scan found a match, so removal happens no sooner than 0.5 s after the
				// request.
				while (targetPO == null && loops < 20)
				{
					foreach (PLAIPriorityOverride overrider in pri.Overrides)
					{
						if (overrider.MasterClient_UniqueID == overrideUniqueID)
						{
							targetPO = overrider;
							break;
						}
					}
					loops++;
					yield return new WaitForSeconds(0.5f);
				}
				if (targetPO != null)
				{
					pri.Overrides.Remove(targetPO);
					// Marking it Deleted as well as removing it makes the sender coroutines skip
					// the object if they still hold it in a snapshot.
					targetPO.Deleted = true;
					Debug.Log("SafeDeletePriorityOverride Success!    overrideUniqueID: " + overrideUniqueID.ToString());
				}
				else
				{
					Debug.Log("SafeDeletePriorityOverride Failed!    targetPO == null");
				}
			}
			else
			{
				Debug.Log("SafeDeletePriorityOverride Failed!    !aiData.PriorityOverrides.ContainsKey(inPriID)");
			}
		}
		else
		{
			Debug.Log("SafeDeletePriorityOverride Failed!    aiData == null");
		}
		yield break;
	}

	[PunRPC]
	private void GetUpdatedOverride(int inPriID, int overrideHash, byte overrideIndex, int inPriValue, int inData, bool inInverted, int inUniqueID)
	{
		base.StartCoroutine(this.SafeGetUpdatedOverride(inPriID, overrideHash, overrideIndex, inPriValue, inData, inInverted, inUniqueID));
	}

	/// <summary>
	/// Ignores unique IDs deleted recently; otherwise waits up to 12.5 s for AI data, then
	/// overwrites the override carrying the same unique ID (the last one in the list if several
	/// match) or appends a new one built from the hash. Nothing happens when the priority itself is
	/// unknown.
	/// </summary>
	private IEnumerator SafeGetUpdatedOverride(int inPriID, int overrideHash, byte overrideIndex, int inPriValue, int inData, bool inInverted, int inUniqueID)
	{
		if (!this.RecentlyDeletedOverrideUniqueIDs.Contains(inUniqueID))
		{
			int loops;
			for (loops = 0; this.GetAIData() == null && loops < 25; loops++)
			{
				yield return new WaitForSeconds(0.5f);
			}
			AIDataIndividual aiData = this.GetAIData();
			if (aiData != null)
			{
				PLAIPriorityOverride po = null;
				AIPriority pri = aiData.GetPriorityWithPriID(inPriID);
				if (pri != null)
				{
					foreach (PLAIPriorityOverride overrider in pri.Overrides)
					{
						if (overrider != null && overrider.MasterClient_UniqueID == inUniqueID)
						{
							po = overrider;
						}
					}
					if (po != null)
					{
						// Type and subtype are both unpacked from the single hash integer.
						po.OverrideType = (EPriorityOverrideType)PLAIPriorityOverride.GetTypeFromHash(overrideHash);
						po.OverrideSubID = (int)PLAIPriorityOverride.GetSubTypeFromHash(overrideHash);
						po.Priority = inPriValue;
						po.Data = inData;
						po.Inverted = inInverted;
						po.MasterClient_UniqueID = inUniqueID;
						po.MasterClient_SortID = overrideIndex;
					}
					else
					{
						PLAIPriorityOverride newOverride = PLAIPriorityOverride.FromHash(overrideHash, inPriValue, inData, inInverted);
						newOverride.MasterClient_UniqueID = inUniqueID;
						newOverride.MasterClient_SortID = overrideIndex;
						pri.Overrides.Add(newOverride);
					}
				}
			}
		}
		yield break;
	}

	[PunRPC]
	private void GetUpdatedMetadata(int inPriID, int metadataIndex, Hashtable data)
	{
		base.StartCoroutine(this.SafeGetUpdatedMetadata(inPriID, metadataIndex, data));
	}

	/// <summary>
	/// Waits up to 5 s for AI data and up to 10 s more for the priority. An existing slot is
	/// replaced when the table's key 0 holds a different metadata type (an empty slot counts as -1)
	/// and updated in place otherwise. When the priority's list is too short, nulls pad it up to
	/// the index and the new entry is appended, e.g. Count 2 and index 4 adds nulls at 2 and 3 and
	/// the entry at 4.
	/// </summary>
	private IEnumerator SafeGetUpdatedMetadata(int inPriID, int metadataIndex, Hashtable data)
	{
		int loops;
		for (loops = 0; this.GetAIData() == null && loops < 25; loops++)
		{
			yield return new WaitForSeconds(0.2f);
		}
		AIDataIndividual aiData = this.GetAIData();
		if (aiData != null)
		{
			AIPriority pri = aiData.GetPriorityWithPriID(inPriID);
			for (loops = 0; pri == null && loops < 25; loops++)
			{
				pri = aiData.GetPriorityWithPriID(inPriID);
				yield return new WaitForSeconds(0.4f);
			}
			if (pri != null && pri.Metadata.Count > metadataIndex)
			{
				int num = -1;
				if (pri.Metadata[metadataIndex] != null)
				{
					num = pri.Metadata[metadataIndex].MetadataType;
				}
				if (data != null)
				{
					if (num != (int)data[(byte)0])
					{
						pri.Metadata[metadataIndex] = PLPriorityMetadata.CreateFromHashTable(data);
					}
					else
					{
						pri.Metadata[metadataIndex].CopyFromHashTable(data);
					}
				}
				else
				{
					Debug.Log("SafeGetUpdatedMetadata: data (Hashtable) is NULL!    " + inPriID.ToString() + "   " + ((data == null) ? "null" : data.ToString()));
				}
			}
			else if (data != null)
			{
				while (pri.Metadata.Count < metadataIndex)
				{
					pri.Metadata.Add(null);
				}
				pri.Metadata.Add(PLPriorityMetadata.CreateFromHashTable(data));
			}
			else
			{
				Debug.Log("SafeGetUpdatedMetadata: data (Hashtable) is NULL!    " + inPriID.ToString() + "   " + ((data == null) ? "null" : data.ToString()));
			}
		}
		yield break;
	}

	/// <summary>
	/// Out-of-range IDs are dropped; unlike ServerRankTalent, no rank cap or point check is made.
	/// </summary>
	[PunRPC]
	private void GetUpdatedTalent(int inTalentID, int inTalentValue)
	{
		if (inTalentID >= 0 && inTalentID < this.Talents.Length)
		{
			this.Talents[inTalentID] = inTalentValue;
		}
	}

	/// <summary>
	/// Raises one rank only when the ID is in range, the talent is known, its rank is below MaxRank
	/// and a point is left; the new rank and remaining points then go to every other client through
	/// ClientGetUpdatedTalent. E.g. MaxRank 3, rank 2 and 1 point give rank 3 and 0 points, and a
	/// second request is refused.
	/// </summary>
	[PunRPC]
	private void ServerRankTalent(int inTalentID)
	{
		if (inTalentID >= 0 && inTalentID < this.Talents.Length)
		{
			TalentInfo talentInfoForTalentType = PLGlobal.GetTalentInfoForTalentType((ETalents)inTalentID);
			if (talentInfoForTalentType != null && this.Talents[inTalentID] < talentInfoForTalentType.MaxRank && this.TalentPointsAvailable > 0)
			{
				this.TalentPointsAvailable--;
				if (inTalentID >= 0 && inTalentID < this.Talents.Length)
				{
					this.Talents[inTalentID]++;
				}
				base.photonView.RPC("ClientGetUpdatedTalent", PhotonTargets.Others, new object[]
				{
					inTalentID,
					this.Talents[inTalentID],
					this.TalentPointsAvailable
				});
			}
		}
	}

	[PunRPC]
	private void ClientGetUpdatedTalent(int inTalentID, int inTalentValue, int inNewAvailableTalentPoints)
	{
		// The point count is taken even when the talent ID is out of range.
		this.TalentPointsAvailable = inNewAvailableTalentPoints;
		if (inTalentID >= 0 && inTalentID < this.Talents.Length)
		{
			this.Talents[inTalentID] = inTalentValue;
		}
	}

	[PunRPC]
	public void SetGender(bool inGender)
	{
		this.Gender_IsMale = inGender;
	}

	public bool CanBeRevived
	{
		get
		{
			return this.m_CanBeRevived;
		}
		set
		{
			this.m_CanBeRevived = value;
		}
	}

	[PunRPC]
	public void SetRace(int inRace)
	{
		this.RaceID = inRace;
	}

	/// <summary>
	/// Also writes through to the shared AI data, so the value survives Update's per-frame copy
	/// from AI data for team-0 players.
	/// </summary>
	[PunRPC]
	public void SetAIGender(bool inGender)
	{
		this.Gender_IsMale = inGender;
		if (this.GetAIData() != null)
		{
			this.GetAIData().Gender_IsMale = inGender;
		}
	}

	/// <summary>
	/// Same write-through as SetAIGender, for race.
	/// </summary>
	[PunRPC]
	public void SetAIRace(int inRace)
	{
		this.RaceID = inRace;
		if (this.GetAIData() != null)
		{
			this.GetAIData().RaceID = inRace;
		}
	}

	/// <summary>
	/// Polls every 0.25 s, with no limit, until a friendly class-0 player other than this one
	/// exists with a nonzero rank in talent slot 27, then grants one extra point only if that rank
	/// is exactly 1.
	/// </summary>
	private IEnumerator SafeAddExtraTalentPoint()
	{
		PLPlayer captainPlayer = null;
		while (captainPlayer == null || (captainPlayer.Talents[27] == 0 || captainPlayer == this))
		{
			captainPlayer = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
			yield return new WaitForSeconds(0.25f);
		}
		if (captainPlayer != this && captainPlayer != null && captainPlayer.Talents[27] == 1)
		{
			this.TalentPointsAvailable++;
		}
		yield break;
	}

	/// <summary>
	/// Clears per-game flags and sell attempts at once; talents are reset 8 s later through
	/// LateResetTalentPoints.
	/// </summary>
	public void OnGameOver()
	{
		this.AttemptedToMoveDefaultItemsFromLocker = false;
		this.m_ReadyForShipComponentUpdates.Clear();
		base.StartCoroutine(this.LateResetTalentPoints());
		this.FBSellAttemptsLeft = 0;
	}

	private IEnumerator LateResetTalentPoints()
	{
		yield return new WaitForSeconds(8f);
		this.ResetTalentPoints();
		yield break;
	}

	/// <summary>
	/// Points become two per crew level above 1, e.g. crew level 4 gives (4 - 1) * 2 = 6, and the
	/// extra-point waiter is restarted; every rank is then zeroed. Without a server only the ranks
	/// are cleared.
	/// </summary>
	public void ResetTalentPoints()
	{
		if (PLServer.Instance != null)
		{
			this.TalentPointsAvailable = (PLServer.Instance.CurrentCrewLevel - 1) * 2;
			// Stopped and started by name because StopCoroutine(string) only stops coroutines
			// started by string, so at most one extra-point waiter runs at a time.
			base.StopCoroutine("SafeAddExtraTalentPoint");
			base.StartCoroutine("SafeAddExtraTalentPoint");
		}
		for (int i = 0; i < this.Talents.Length; i++)
		{
			this.Talents[i] = 0;
		}
	}

	[PunRPC]
	public void ServerResetTalents()
	{
		this.ResetTalentPoints();
	}

	/// <summary>
	/// Marks this player ready for one pickup category and has PLGameStatic send that category's
	/// initial state to it; without PLGameStatic the flag is still set but nothing is sent. The
	/// three RPCs below follow the same pattern for their categories.
	/// </summary>
	[PunRPC]
	public void TellServerIAmReadyForPickupComponentUpdates()
	{
		this.m_ReadyForPickupComponentUpdates = true;
		Debug.Log("TellServerIAmReadyForPickupComponentUpdates");
		if (PLGameStatic.Instance != null)
		{
			PLGameStatic.Instance.SendInitialPickupComponentSyncForPlayer(this);
			return;
		}
		Debug.Log("CurrentGame is NULL in TellServerIAmReadyForPickupComponentUpdates()");
	}

	[PunRPC]
	public void TellServerIAmReadyForPickupRandomComponentUpdates()
	{
		this.m_ReadyForPickupRandomComponentUpdates = true;
		Debug.Log("TellServerIAmReadyForPickupRandomComponentUpdates");
		if (PLGameStatic.Instance != null)
		{
			PLGameStatic.Instance.SendInitialPickupRandomComponentSyncForPlayer(this);
			return;
		}
		Debug.Log("CurrentGame is NULL in TellServerIAmReadyForRandomPickupComponentUpdates()");
	}

	[PunRPC]
	public void TellServerIAmReadyForProbePickupUpdates()
	{
		this.m_ReadyForProbePickupUpdates = true;
		Debug.Log("TellServerIAmReadyForProbePickupUpdates");
		if (PLGameStatic.Instance != null)
		{
			PLGameStatic.Instance.SendInitialProbePickupSyncForPlayer(this);
			return;
		}
		Debug.Log("CurrentGame is NULL in TellServerIAmReadyForProbePickupUpdates()");
	}

	[PunRPC]
	public void TellServerIAmReadyForPickupObjectUpdates()
	{
		this.m_ReadyForPickupObjectUpdates = true;
		Debug.Log("TellServerIAmReadyForPickupObjectUpdates");
		if (PLGameStatic.Instance != null)
		{
			PLGameStatic.Instance.SendInitialPickupObjectSyncForPlayer(this);
			return;
		}
		Debug.Log("CurrentGame is NULL in TellServerIAmReadyForPickupObjectUpdates()");
	}

	[PunRPC]
	public void UpdatePickupObject(int inPickupObjectID, bool isPickedUp)
	{
		// Applied through a coroutine because the game and the pickup may not exist yet when the
		// RPC arrives.
		base.StartCoroutine(this.SafeUpdatePickupObject(inPickupObjectID, isPickedUp));
	}

	[PunRPC]
	public void UpdateProbePickupObject(int inPickupObjectID, bool isPickedUp)
	{
		base.StartCoroutine(this.SafeUpdateProbePickupObject(inPickupObjectID, isPickedUp));
	}

	/// <summary>
	/// Both waits share one counter, so finding the game and then the pickup together gets at most
	/// 100 checks of 0.1 s, about 10 s; after that the update is dropped.
	/// </summary>
	private IEnumerator SafeUpdateProbePickupObject(int inPickupObjectID, bool isPickedUp)
	{
		int loops = 0;
		while (PLNetworkManager.Instance.CurrentGame == null && loops < 100)
		{
			yield return new WaitForSeconds(0.1f);
			loops++;
		}
		PLProbePickup pickupObj = null;
		while (pickupObj == null && loops < 100)
		{
			yield return new WaitForSeconds(0.1f);
			loops++;
			if (PLNetworkManager.Instance.CurrentGame != null)
			{
				pickupObj = PLGameStatic.Instance.GetProbePickupObjectAtID(inPickupObjectID);
			}
		}
		if (pickupObj != null)
		{
			pickupObj.PickedUp = isPickedUp;
		}
		yield break;
	}

	/// <summary>
	/// Same bounded wait as SafeUpdateProbePickupObject, for scene pickup objects.
	/// </summary>
	private IEnumerator SafeUpdatePickupObject(int inPickupObjectID, bool isPickedUp)
	{
		int loops = 0;
		while (PLNetworkManager.Instance.CurrentGame == null && loops < 100)
		{
			yield return new WaitForSeconds(0.1f);
			loops++;
		}
		PLPickupObject pickupObj = null;
		while (pickupObj == null && loops < 100)
		{
			yield return new WaitForSeconds(0.1f);
			loops++;
			if (PLNetworkManager.Instance.CurrentGame != null)
			{
				pickupObj = PLGameStatic.Instance.GetPickupObjectAtID(inPickupObjectID);
			}
		}
		if (pickupObj != null)
		{
			pickupObj.PickedUp = isPickedUp;
		}
		yield break;
	}

	[PunRPC]
	public void UpdatePickupComponent(int inPickupObjectID, bool isPickedUp)
	{
		base.StartCoroutine(this.SafeUpdatePickupComponent(inPickupObjectID, isPickedUp));
	}

	/// <summary>
	/// Same bounded wait as SafeUpdateProbePickupObject, for pickup components.
	/// </summary>
	private IEnumerator SafeUpdatePickupComponent(int inPickupObjectID, bool isPickedUp)
	{
		int loops = 0;
		while (PLNetworkManager.Instance.CurrentGame == null && loops < 100)
		{
			yield return new WaitForSeconds(0.1f);
			loops++;
		}
		PLPickupComponent pickupComp = null;
		while (pickupComp == null && loops < 100)
		{
			yield return new WaitForSeconds(0.1f);
			loops++;
			if (PLNetworkManager.Instance.CurrentGame != null)
			{
				pickupComp = PLGameStatic.Instance.GetPickupComponentAtID(inPickupObjectID);
			}
		}
		if (pickupComp != null)
		{
			pickupComp.PickedUp = isPickedUp;
		}
		yield break;
	}

	[PunRPC]
	public void UpdatePickupRandomComponent(int inPickupObjectID, bool isPickedUp)
	{
		base.StartCoroutine(this.SafeUpdatePickupRandomComponent(inPickupObjectID, isPickedUp));
	}

	/// <summary>
	/// Same bounded wait as SafeUpdateProbePickupObject, for random pickup components.
	/// </summary>
	private IEnumerator SafeUpdatePickupRandomComponent(int inPickupObjectID, bool isPickedUp)
	{
		int loops = 0;
		while (PLNetworkManager.Instance.CurrentGame == null && loops < 100)
		{
			yield return new WaitForSeconds(0.1f);
			loops++;
		}
		PLPickupRandomComponent pickupComp = null;
		while (pickupComp == null && loops < 100)
		{
			yield return new WaitForSeconds(0.1f);
			loops++;
			if (PLNetworkManager.Instance.CurrentGame != null)
			{
				pickupComp = PLGameStatic.Instance.GetPickupRandomComponentAtID(inPickupObjectID);
			}
		}
		if (pickupComp != null)
		{
			pickupComp.PickedUp = isPickedUp;
		}
		yield break;
	}

	/// <summary>
	/// Grants a component pickup at most once: the PickedUp check and set block a second grant, the
	/// component is added to the player ship's cargo, and other clients mark it taken through
	/// UpdatePickupComponent.
	/// </summary>
	[PunRPC]
	public void AttemptToPickupComponentAtID(int inPickupComponentID)
	{
		if (PLNetworkManager.Instance.CurrentGame != null)
		{
			PLPickupComponent pickupComponentAtID = PLGameStatic.Instance.GetPickupComponentAtID(inPickupComponentID);
			if (pickupComponentAtID != null && !pickupComponentAtID.PickedUp)
			{
				pickupComponentAtID.PickedUp = true;
				// The cargo item is rebuilt as a fresh hash from the pickup's type, subtype and
				// level rather than moving the scene object.
				PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(PLWare.CreateFromHash(1, (int)PLShipComponent.createHashFromInfo((int)pickupComponentAtID.ItemType, pickupComponentAtID.SubItemType, pickupComponentAtID.ItemLevel, 0, 12)) as PLShipComponent, -1, ESlotType.E_COMP_CARGO);
				base.photonView.RPC("UpdatePickupComponent", PhotonTargets.Others, new object[]
				{
					inPickupComponentID,
					true
				});
			}
		}
	}

	/// <summary>
	/// Same once-only grant as AttemptToPickupComponentAtID, except the random component already
	/// carries its item hash in RandComp.
	/// </summary>
	[PunRPC]
	public void AttemptToPickupRandomComponentAtID(int inPickupComponentID)
	{
		if (PLNetworkManager.Instance.CurrentGame != null)
		{
			PLPickupRandomComponent pickupRandomComponentAtID = PLGameStatic.Instance.GetPickupRandomComponentAtID(inPickupComponentID);
			if (pickupRandomComponentAtID != null && !pickupRandomComponentAtID.PickedUp)
			{
				pickupRandomComponentAtID.PickedUp = true;
				PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(PLWare.CreateFromHash(1, pickupRandomComponentAtID.RandComp) as PLShipComponent, -1, ESlotType.E_COMP_CARGO);
				base.photonView.RPC("UpdatePickupRandomComponent", PhotonTargets.Others, new object[]
				{
					inPickupComponentID,
					true
				});
			}
		}
	}

	/// <summary>
	/// Copies the source component's slot type, subtype and level into a new cargo item on the
	/// player ship, then removes the original from the source ship by net ID; nothing happens if
	/// the ship is not a PLShipInfo or the net ID is unknown.
	/// </summary>
	[PunRPC]
	public void AttemptToTransferNeutralCargo(int inCurrentShipID, int inNetID)
	{
		if (PLEncounterManager.Instance != null)
		{
			PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(inCurrentShipID);
			PLShipInfo plshipInfo = shipFromID as PLShipInfo;
			if (plshipInfo != null)
			{
				PLShipComponent componentFromNetID = plshipInfo.MyStats.GetComponentFromNetID(inNetID);
				if (componentFromNetID != null)
				{
					PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(PLWare.CreateFromHash(1, (int)PLShipComponent.createHashFromInfo((int)componentFromNetID.ActualSlotType, componentFromNetID.SubType, componentFromNetID.Level, 0, 12)) as PLShipComponent, -1, ESlotType.E_COMP_CARGO);
					plshipInfo.MyStats.RemoveShipComponentByNetID(inNetID);
				}
			}
		}
	}

	/// <summary>
	/// Object pickups go into this player's inventory under a fresh ID taken from the server
	/// counter, and the tab menu is told to rebuild the local inventory view.
	/// </summary>
	[PunRPC]
	public void AttemptToPickupObjectAtID(int inPickupObjectID)
	{
		if (PLNetworkManager.Instance.CurrentGame != null)
		{
			PLPickupObject pickupObjectAtID = PLGameStatic.Instance.GetPickupObjectAtID(inPickupObjectID);
			if (pickupObjectAtID != null && !pickupObjectAtID.PickedUp)
			{
				pickupObjectAtID.PickedUp = true;
				this.MyInventory.UpdateItem(PLServer.Instance.PawnInvItemIDCounter++, (int)pickupObjectAtID.ItemType, pickupObjectAtID.SubItemType, pickupObjectAtID.ItemLevel, -1);
				PLTabMenu.Instance.ShouldRecreateLocalInventory = true;
				base.photonView.RPC("UpdatePickupObject", PhotonTargets.Others, new object[]
				{
					inPickupObjectID,
					true
				});
			}
		}
	}

	/// <summary>
	/// Local player only. Finds the first regular turret, then the first main turret, that has
	/// tracking missiles and is controlled by this player; while that turret holds a lock, the lock
	/// marker is placed on the target's sensor position, turned toward the main camera and filled
	/// in with launcher and lock details.
	/// </summary>
	private void UpdateMissileTurretHUD()
	{
		if (PLInGameUI.Instance != null && this == PLNetworkManager.Instance.LocalPlayer && this.GetPawn() != null && this.GetPawn().CurrentShip != null)
		{
			PLTurret plturret = null;
			foreach (PLShipComponent plshipComponent in this.GetPawn().CurrentShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_TURRET, false))
			{
				PLTurret plturret2 = plshipComponent as PLTurret;
				if (plturret2 != null && plturret2.GetHasTrackingMissileCapability() && this.GetPawn().CurrentShip.GetCurrentTurretControllerPlayerID(plturret2.TurretID) == this.PlayerID)
				{
					plturret = plturret2;
					break;
				}
			}
			if (plturret == null)
			{
				foreach (PLShipComponent plshipComponent2 in this.GetPawn().CurrentShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_MAINTURRET, false))
				{
					PLTurret plturret3 = plshipComponent2 as PLTurret;
					if (plturret3 != null && plturret3.GetHasTrackingMissileCapability() && this.GetPawn().CurrentShip.GetCurrentTurretControllerPlayerID(plturret3.TurretID) == this.PlayerID)
					{
						plturret = plturret3;
						break;
					}
				}
			}
			if (plturret != null)
			{
				if (plturret.TargetedMissileLockShip != null)
				{
					if (!PLInGameUI.Instance.MissileLockUI.gameObject.activeSelf)
					{
						PLInGameUI.Instance.MissileLockUI.gameObject.SetActive(true);
					}
					PLInGameUI.Instance.MissileLockUI.transform.position = plturret.TargetedMissileLockShip.GetCurrentSensorPosition();
					PLInGameUI.Instance.MissileLockUI.transform.LookAt(PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform, PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform.up);
					float num = 1f;
					float value = (PLInGameUI.Instance.MissileLockUI.transform.position - PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform.position).magnitude;
					// Scale grows linearly with camera distance: 500 units gives 0.5, with a floor
					// of 0.1 below 100 units and a cap of 8 beyond 8000.
					num = Mathf.Clamp(value * 0.001f, 0.1f, 8f);
					// The negative x flips the marker horizontally.
					PLInGameUI.Instance.MissileLockUI.transform.localScale = new Vector3(-1f, 1f, 1f) * num;
					if (plturret.ShipStats.Ship.SelectedMissileLauncher != null)
					{
						PLInGameUI.Instance.MissileInfoLabel.text = plturret.ShipStats.Ship.SelectedMissileLauncher.Name.ToUpper();
						PLInGameUI.Instance.MissileAmmoLabel.text = plturret.ShipStats.Ship.SelectedMissileLauncher.SubTypeData.ToString() + "/" + plturret.ShipStats.Ship.SelectedMissileLauncher.AmmoCapacity.ToString();
						// The system icon sprite is swapped only when a system is targeted and the
						// sprite differs.
						if (plturret.ShipStats.Ship.SelectedMissileLauncher.TargetedSystemID >= 0 && PLInGameUI.Instance.MissileLockOnSystemIcon.sprite != PLInGameUI.Instance.SystemIconSprites[plturret.ShipStats.Ship.SelectedMissileLauncher.TargetedSystemID])
						{
							PLInGameUI.Instance.MissileLockOnSystemIcon.sprite = PLInGameUI.Instance.SystemIconSprites[plturret.ShipStats.Ship.SelectedMissileLauncher.TargetedSystemID];
						}
					}
					else
					{
						// Without a selected launcher the system icon is made fully transparent
						// instead.
						PLInGameUI.Instance.MissileLockOnSystemIcon.color = PLInGameUI.FromAlpha(PLInGameUI.Instance.MissileLockOnSystemIcon.color, 0f);
					}
					// LockedOnAmount is shown as a rounded whole percentage, e.g. 0.456 becomes
					// "46%".
					PLInGameUI.Instance.MissileLockTimer.text = (plturret.LockedOnAmount * 100f).ToString("0") + "%";
					PLInGameUI.Instance.MissileLockOnSprite.transform.localScale = Vector3.one * Mathf.Clamp(plturret.LockedOnAmount, 0.1f, 0.9f);
					// Returning here means the hide step below runs only when the turret has no
					// lock.
					return;
				}
				// Hides the marker when a missile turret is controlled but nothing is locked; when
				// no such turret is found, the marker is left as it is.
				if (PLInGameUI.Instance.MissileLockUI != null && PLInGameUI.Instance.MissileLockUI.gameObject.activeSelf)
				{
					PLInGameUI.Instance.MissileLockUI.gameObject.SetActive(false);
				}
			}
		}
	}

	[PunRPC]
	private void SendLoadedHubID(int inHubID)
	{
		// Stores the hub ID and logs it with the estimated server time.
		this.LoadedHubID = inHubID;
		Debug.Log(PLServer.Instance.GetEstimatedServerMs().ToString() + " - Recieved LoadedHubID: " + inHubID.ToString());
	}

	/// <summary>
	/// Runs at random 0.5 to 1.5 s intervals. flag starts true and means "nothing keeps this team
	/// alive"; it is cleared when this player has not started, when a player ship exists, when a
	/// living team ship with an atrium exists, or when a living team pawn exists. Only the first
	/// three also refresh LastGameOverCondCheckTimeSucceed.
	/// </summary>
	private void UpdateGameOverCond()
	{
		if (Time.time - this.LastGameOverCheckTime < UnityEngine.Random.Range(0.5f, 1.5f))
		{
			return;
		}
		this.LastGameOverCheckTime = Time.time;
		if (PLServer.Instance != null && this.TeamID == 0 && !PLServer.Instance.PlayerShipIsDestroyed)
		{
			bool flag = true;
			if (!this.GetHasStarted())
			{
				this.LastGameOverCondCheckTimeSucceed = PLServer.Instance.GetEstimatedServerMs();
				flag = false;
			}
			if (flag && PLEncounterManager.Instance.PlayerShip != null)
			{
				this.LastGameOverCondCheckTimeSucceed = PLServer.Instance.GetEstimatedServerMs();
				flag = false;
			}
			if (flag)
			{
				foreach (PLShipInfoBase plshipInfoBase in PLEncounterManager.Instance.AllShips.Values)
				{
					PLShipInfo plshipInfo = plshipInfoBase as PLShipInfo;
					if (plshipInfo != null && plshipInfo.MyAtrium != null && plshipInfo.TeamID == this.TeamID && !plshipInfo.HasBeenDestroyed)
					{
						this.LastGameOverCondCheckTimeSucceed = PLServer.Instance.GetEstimatedServerMs();
						flag = false;
						break;
					}
				}
			}
			if (flag)
			{
				foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
				{
					if (plplayer != null && plplayer.TeamID == this.TeamID && plplayer.GetPawn() != null && !plplayer.GetPawn().IsDead)
					{
						flag = false;
						break;
					}
				}
			}
			if (this.TeamID == 0)
			{
				// Ends the game only on the master, after 10 s of lifetime and with the last
				// success over 4 s old, when the flag holds or the last success is over 120 s old.
				// E.g. with no ship and every pawn dead, game over comes just after 4000 ms; a
				// living pawn alone holds it off only until 120000 ms.
				if (this.PlayerLifeTime > 10f && PhotonNetwork.isMasterClient && PLServer.Instance.GetEstimatedServerMs() - (long)this.LastGameOverCondCheckTimeSucceed > 4000L && (flag || PLServer.Instance.GetEstimatedServerMs() - (long)this.LastGameOverCondCheckTimeSucceed > 120000L))
				{
					PLServer.Instance.PlayerShipIsDestroyed = true;
					PLNetworkManager.Instance.Stats_GameEndTime = Time.realtimeSinceStartup - PLNetworkManager.Instance.Stats_GameStartTime;
					PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLGameOverScreen());
					return;
				}
			}
			else if (this.TeamID != 0 && flag && PhotonNetwork.isMasterClient)
			{
				PhotonNetwork.Destroy(base.gameObject);
			}
		}
	}

	/// <summary>
	/// Sets one field of one appearance entry; an unknown entry index is only logged.
	/// </summary>
	[PunRPC]
	public void UpdateCustomPawnData(int customPawnDataIndex, int inData, int inDataIndex)
	{
		Debug.Log(string.Concat(new string[]
		{
			"UpdateCustomPawnData:    customPawnDataIndex",
			customPawnDataIndex.ToString(),
			"    inData",
			inData.ToString(),
			"    inDataIndex",
			inDataIndex.ToString()
		}));
		if (this.MyCustomPawnData.Length > customPawnDataIndex && this.MyCustomPawnData[customPawnDataIndex] != null)
		{
			this.MyCustomPawnData[customPawnDataIndex].SetData(inData, inDataIndex, false);
			return;
		}
		Debug.Log("UpdateCustomPawnData: MyCustomPawnData not found!");
	}

	/// <summary>
	/// After 0.1 s, sends every one of the 28 fields whose LastUpdatedTime is newer than what each
	/// ready remote player last got from here, tracked per player and field; a field never sent to
	/// a player always goes. It pauses 0.4 s plus Instability after every second message. With loop
	/// set, passes repeat every 0.1 s until the coroutine is stopped or the object destroyed.
	/// </summary>
	public IEnumerator SendCustomPawnDataToOtherPlayers(CustomPawnData inData, int customPawnDataIndex, bool loop)
	{
		yield return new WaitForSeconds(0.1f);
		Dictionary<int, Dictionary<int, float>> playerIDToLastUpdatedTime = new Dictionary<int, Dictionary<int, float>>();
		bool shouldContinue = true;
		int msgCount = 0;
		while (shouldContinue)
		{
			if (PLServer.Instance != null)
			{
				// Works on a copy of AllPlayers, since the list can change during the yields.
				List<PLPlayer> cachedPlayerList = new List<PLPlayer>();
				cachedPlayerList.AddRange(PLServer.Instance.AllPlayers);
				foreach (PLPlayer player in cachedPlayerList)
				{
					if (player != null && player.PlayerID != -1 && player.GetPhotonPlayer() != null && player != this && player.ReadyForCustomPawnDataUpdates)
					{
						for (int customPawnDataID = 0; customPawnDataID < 28; customPawnDataID++)
						{
							float lastSendTime = float.MinValue;
							if (playerIDToLastUpdatedTime.ContainsKey(player.PlayerID) && playerIDToLastUpdatedTime[player.PlayerID].ContainsKey(customPawnDataID))
							{
								lastSendTime = playerIDToLastUpdatedTime[player.PlayerID][customPawnDataID];
							}
							// E.g. a field edited at 12.0 s and last sent to that player at 11.5 s
							// is 0.5 s newer, so it goes again and the record becomes the current
							// time.
							if (inData.LastUpdatedTime[customPawnDataID] - lastSendTime > 0f || lastSendTime == float.MinValue)
							{
								base.photonView.RPC("UpdateCustomPawnData", player.GetPhotonPlayer(), new object[]
								{
									customPawnDataIndex,
									inData.GetData(customPawnDataID),
									customPawnDataID
								});
								if (!playerIDToLastUpdatedTime.ContainsKey(player.PlayerID))
								{
									playerIDToLastUpdatedTime[player.PlayerID] = new Dictionary<int, float>();
								}
								playerIDToLastUpdatedTime[player.PlayerID][customPawnDataID] = Time.time;
								msgCount++;
								if (msgCount >= 2)
								{
									msgCount = 0;
									yield return new WaitForSeconds(0.4f + PLNetworkManager.Instance.Instability);
								}
							}
						}
					}
				}
			}
			if (!loop)
			{
				shouldContinue = false;
			}
			else
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
		yield break;
	}

	/// <summary>
	/// Reads option keys of the form CPD_&lt;entry&gt;_&lt;field&gt;, e.g. "CPD_2_13" for field 13
	/// of entry 2; fields without a stored key keep their current value.
	/// </summary>
	public void LoadCustomPawnValuesFromXML(CustomPawnData inData, int inIndex)
	{
		for (int i = 0; i < 28; i++)
		{
			string key = "CPD_" + inIndex.ToString() + "_" + i.ToString();
			if (PLXMLOptionsIO.Instance.CurrentOptions.HasStringValue(key))
			{
				int stringValueAsInt = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt(key);
				inData.SetData(stringValueAsInt, i, true);
			}
		}
	}

	/// <summary>
	/// Writes all 28 fields under the same keys LoadCustomPawnValuesFromXML reads, overwriting
	/// earlier values.
	/// </summary>
	private void SaveCustomPawnValuesToXML(CustomPawnData inData, int inIndex)
	{
		for (int i = 0; i < 28; i++)
		{
			string key = "CPD_" + inIndex.ToString() + "_" + i.ToString();
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue(key, inData.GetData(i).ToString());
		}
	}

	[PunRPC]
	public void SetAsReadyForCustomPawnDataUpdates()
	{
		// Until this arrives, SendCustomPawnDataToOtherPlayers on other clients skips this player.
		this.ReadyForCustomPawnDataUpdates = true;
	}

	/// <summary>
	/// Fills colour-like fields with Range(0, 255), which yields 0 to 254, and picks hair, tech
	/// accessory, face and, for male pawns, facial hair by rejection sampling: up to 100 draws
	/// each, keeping the first option that is both opened and available when enforceUnlocks is set.
	/// If all 100 draws fail, that field keeps its previous value. Nothing happens if either
	/// argument is null.
	/// </summary>
	public void RandomizeCustomPawnData(PLCustomPawn inPawn, CustomPawnData inData, bool enforceUnlocks = true)
	{
		if (inData != null && inPawn != null)
		{
			inData.SetData(UnityEngine.Random.Range(0, inPawn.MaxTattooID), 2, true);
			inData.SetData(UnityEngine.Random.Range(0, inPawn.MaxScarID), 4, true);
			inData.SetData(UnityEngine.Random.Range(0, inPawn.MaxEyeColor), 5, true);
			inData.SetData(UnityEngine.Random.Range(0, 255), 6, true);
			inData.SetData(UnityEngine.Random.Range(0, 255), 7, true);
			inData.SetData(UnityEngine.Random.Range(0, 255), 8, true);
			inData.SetData(UnityEngine.Random.Range(0, 255), 9, true);
			inData.SetData(UnityEngine.Random.Range(0, 255), 10, true);
			inData.SetData(UnityEngine.Random.Range(0, 255), 11, true);
			inData.SetData(UnityEngine.Random.Range(0, 255), 20, true);
			inData.SetData(UnityEngine.Random.Range(0, 255), 21, true);
			inData.SetData(UnityEngine.Random.Range(0, 255), 22, true);
			inData.SetData(UnityEngine.Random.Range(0, 255), 23, true);
			inData.SetData(UnityEngine.Random.Range(0, 255), 24, true);
			inData.SetData(UnityEngine.Random.Range(0, 255), 25, true);
			int num = 0;
			bool flag = false;
			while (!flag && num < 100)
			{
				// Range(-1, Length) returns -1 up to Length - 1, so -1 is one of the candidates;
				// the same holds for tech accessories and facial hair.
				int num2 = UnityEngine.Random.Range(-1, inPawn.HairPrefabs.Length);
				if (enforceUnlocks)
				{
					UnlockDataForCosmetic unlockDataForCosmetic = PLUIPawnAppearanceMenu.Instance.UnlockCosmeticManager.GetUnlockDataForCosmetic(this.GetPawnCosmeticType(), 2, num2);
					bool flag2 = PLGameProgressManager.Instance.IsCosmeticItemOpened(this.GetPawnCosmeticType(), 2, num2);
					if (flag2 && unlockDataForCosmetic.IsAvailable)
					{
						flag = true;
						inData.SetData(num2, 13, true);
					}
				}
				else
				{
					flag = true;
					inData.SetData(num2, 13, true);
				}
				num++;
			}
			// Tech accessories are drawn from the first face's item list and skipped entirely when
			// there are no per-face lists.
			if (inPawn.TechAccessoryPrefabsPerFace.Length > 0)
			{
				num = 0;
				flag = false;
				while (!flag && num < 100)
				{
					int num3 = UnityEngine.Random.Range(-1, inPawn.TechAccessoryPrefabsPerFace[0].Items.Length);
					if (enforceUnlocks)
					{
						UnlockDataForCosmetic unlockDataForCosmetic2 = PLUIPawnAppearanceMenu.Instance.UnlockCosmeticManager.GetUnlockDataForCosmetic(this.GetPawnCosmeticType(), 3, num3);
						bool flag3 = PLGameProgressManager.Instance.IsCosmeticItemOpened(this.GetPawnCosmeticType(), 3, num3);
						if (flag3 && unlockDataForCosmetic2.IsAvailable)
						{
							flag = true;
							inData.SetData(num3, 16, true);
						}
					}
					else
					{
						flag = true;
						inData.SetData(num3, 16, true);
					}
					num++;
				}
			}
			num = 0;
			flag = false;
			while (!flag && num < 100)
			{
				int num4 = UnityEngine.Random.Range(0, inPawn.FaceMeshes.Length);
				if (enforceUnlocks)
				{
					UnlockDataForCosmetic unlockDataForCosmetic3 = PLUIPawnAppearanceMenu.Instance.UnlockCosmeticManager.GetUnlockDataForCosmetic(this.GetPawnCosmeticType(), 0, num4);
					bool flag4 = PLGameProgressManager.Instance.IsCosmeticItemOpened(this.GetPawnCosmeticType(), 0, num4);
					if (flag4 && unlockDataForCosmetic3.IsAvailable)
					{
						flag = true;
						inData.SetData(num4, 26, true);
					}
				}
				else
				{
					flag = true;
					inData.SetData(num4, 26, true);
				}
				num++;
			}
			// Field 27 gets a value from 0 to 9 without any unlock check.
			inData.SetData(UnityEngine.Random.Range(0, 10), 27, true);
			PLCustomPawn_Male plcustomPawn_Male = inPawn as PLCustomPawn_Male;
			PLCustomPawn_Female plcustomPawn_Female = inPawn as PLCustomPawn_Female;
			if (plcustomPawn_Male != null && plcustomPawn_Male.FacialHairPrefabsPerFace.Length > 0)
			{
				num = 0;
				flag = false;
				while (!flag && num < 100)
				{
					int num5 = UnityEngine.Random.Range(-1, plcustomPawn_Male.FacialHairPrefabsPerFace[0].Items.Length);
					if (enforceUnlocks)
					{
						UnlockDataForCosmetic unlockDataForCosmetic4 = PLUIPawnAppearanceMenu.Instance.UnlockCosmeticManager.GetUnlockDataForCosmetic(this.GetPawnCosmeticType(), 1, num5);
						bool flag5 = PLGameProgressManager.Instance.IsCosmeticItemOpened(this.GetPawnCosmeticType(), 1, num5);
						if (flag5 && unlockDataForCosmetic4.IsAvailable)
						{
							flag = true;
							inData.SetData(num5, 15, true);
						}
					}
					else
					{
						flag = true;
						inData.SetData(num5, 15, true);
					}
					num++;
				}
			}
			if (plcustomPawn_Female != null)
			{
				// Fields 17 to 19 are rolled only for female pawns.
				inData.SetData(UnityEngine.Random.Range(0, 255), 17, true);
				inData.SetData(UnityEngine.Random.Range(0, 255), 18, true);
				inData.SetData(UnityEngine.Random.Range(0, 255), 19, true);
			}
		}
	}

	/// <summary>
	/// Ignored unless the sender is this object's own PhotonPlayer.
	/// </summary>
	[PunRPC]
	private void SetTSClientID(short clientID, PhotonMessageInfo pmi)
	{
		if (pmi.sender == this.GetPhotonPlayer())
		{
			this.TS_ClientID = (ushort)clientID;
		}
	}

	/// <summary>
	/// Same sender check as SetTSClientID.
	/// </summary>
	[PunRPC]
	private void SetTSValidClientID(bool validClientID, PhotonMessageInfo pmi)
	{
		if (pmi.sender == this.GetPhotonPlayer())
		{
			this.TS_ValidClientID = validClientID;
		}
	}

	/// <summary>
	/// True only while this player's pawn is on a ship whose captain's-chair player ID equals this
	/// player's ID.
	/// </summary>
	public bool IsSittingInCaptainsChair()
	{
		return this.GetPawn() != null && this.GetPawn().CurrentShip != null && this.GetPawn().CurrentShip.CaptainsChairPlayerID == this.GetPlayerID();
	}

	/// <summary>
	/// Local player only. Derives three states from the player ship's main mega turret: charging
	/// visibly, charging invisibly, and holding a missile lock; with no ship or turret all three
	/// are false. Each state posts a play event when it turns on; only the lock state also posts a
	/// stop when it turns off, and only if the turret still exists.
	/// </summary>
	private void UpdateMegaTurretSFX()
	{
		if (this.PlayerID != -1 && PLNetworkManager.Instance.LocalPlayerID == this.PlayerID)
		{
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			PLMegaTurret plmegaTurret = null;
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				plmegaTurret = PLEncounterManager.Instance.PlayerShip.MyStats.GetShipComponent<PLMegaTurret>(ESlotType.E_COMP_MAINTURRET, false);
				if (plmegaTurret != null && plmegaTurret.TurretInstance != null)
				{
					flag = (plmegaTurret.IsCharging && plmegaTurret.IsVisiblyCharging);
					flag2 = (plmegaTurret.IsCharging && !plmegaTurret.IsVisiblyCharging);
					flag3 = (plmegaTurret.TargetedMissileLockShip != null);
				}
			}
			if (this.PlayingMegaTurretTargetingA_SFX != flag)
			{
				this.PlayingMegaTurretTargetingA_SFX = flag;
				if (this.PlayingMegaTurretTargetingA_SFX)
				{
					PLMusic.PostEvent("play_ship_generic_external_weapon_maingun_targeting_a", plmegaTurret.TurretInstance.gameObject);
					Debug.Log("play_ship_generic_external_weapon_maingun_targeting_a");
				}
			}
			if (this.PlayingMegaTurretTargetingB_SFX != flag2)
			{
				this.PlayingMegaTurretTargetingB_SFX = flag2;
				if (this.PlayingMegaTurretTargetingB_SFX)
				{
					PLMusic.PostEvent("play_ship_generic_external_weapon_maingun_targeting_b", plmegaTurret.TurretInstance.gameObject);
				}
			}
			if (this.PlayingMegaTurretMissileLocking_SFX != flag3)
			{
				this.PlayingMegaTurretMissileLocking_SFX = flag3;
				if (this.PlayingMegaTurretMissileLocking_SFX)
				{
					PLMusic.PostEvent("play_sx_ship_generic_external_weapon_rocket_locking", plmegaTurret.TurretInstance.gameObject);
					// Returning here is harmless because the lock state is the last one checked.
					return;
				}
				if (plmegaTurret != null && plmegaTurret.TurretInstance != null)
				{
					PLMusic.PostEvent("stop_sx_ship_generic_external_weapon_rocket_locking", plmegaTurret.TurretInstance.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Returns the metadata at index under the first main priority of that displayed type, or null
	/// when the priority is absent or the index is out of range.
	/// </summary>
	public PLPriorityMetadata GetPriorityMetadata(EAIPriorityListDisplayed type, int index)
	{
		AIPriority mainPriority = this.GetAIData().GetMainPriority(type);
		if (mainPriority != null && mainPriority.Metadata.Count > index && index >= 0)
		{
			return mainPriority.Metadata[index];
		}
		return null;
	}

	/// <summary>
	/// The generic form also returns null when the stored entry is not a T.
	/// </summary>
	public T GetPriorityMetadata<T>(EAIPriorityListDisplayed type, int index) where T : PLPriorityMetadata
	{
		AIPriority mainPriority = this.GetAIData().GetMainPriority(type);
		if (mainPriority != null && mainPriority.Metadata.Count > index && index >= 0)
		{
			return mainPriority.Metadata[index] as T;
		}
		return default(T);
	}

	private void SetupBotPriorityMetaData()
	{
		if (this.GetAIData() != null)
		{
		}
	}

	/// <summary>
	/// Runs on every client: stores a target 1 unit above the clicked point together with this
	/// player's interior and TLI, and clears the path of every team-0 bot that has a bot controller
	/// so each plans a new route.
	/// </summary>
	[PunRPC]
	private void IssueMoveOrder(Vector3 loc)
	{
		this.MovementOrder_Time = Time.time;
		this.MovementOrderLoc = loc + Vector3.up;
		this.MovementOrderInterior = this.CurrentInterior;
		this.MovementOrderTLI = this.MyCurrentTLI;
		foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
		{
			if (plplayer != null && plplayer.TeamID == 0 && plplayer.IsBot && plplayer.MyBot != null && plplayer.GetPawn() != null)
			{
				PLBotController plbotController = plplayer.GetPawn().MyController as PLBotController;
				if (plbotController != null)
				{
					plbotController.Path = null;
				}
			}
		}
	}

	/// <summary>
	/// Update gives a bot a 4 s grace period from this moment before it starts counting toward
	/// self-removal.
	/// </summary>
	public void FlagAsRespawning()
	{
		this.LastAtriumFlaggedAsRespawningUsTime = Time.time;
	}

	/// <summary>
	/// Also stores race as a number and gender as "Male" or "Female", the forms Update reads back
	/// on the first local pass.
	/// </summary>
	public void SaveCustomPawnDataToXML()
	{
		for (int i = 0; i < this.MyCustomPawnData.Length; i++)
		{
			this.SaveCustomPawnValuesToXML(this.MyCustomPawnData[i], i);
		}
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("Race", this.RaceID.ToString());
		if (this.Gender_IsMale)
		{
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("Gender", "Male");
			return;
		}
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("Gender", "Female");
	}

	private void Update()
	{
		// On the master, a bot whose pawn is missing or dead, outside the 4 s grace from
		// FlagAsRespawning and older than 4 s, accumulates DestroySelfCounter; after 2 s it is
		// removed from AllPlayers and its network object destroyed. E.g. a bot dead since the 10 s
		// mark with no respawn flag is gone just after 12 s.
		if (PhotonNetwork.isMasterClient && this.IsBot)
		{
			float num = Time.time - this.LastAtriumFlaggedAsRespawningUsTime;
			if (this.GetPawn() != null && !this.GetPawn().IsDead)
			{
				this.DestroySelfCounter = 0f;
			}
			else if (num < 4f)
			{
				this.DestroySelfCounter = 0f;
			}
			else if (this.PlayerLifeTime > 4f)
			{
				this.DestroySelfCounter += Time.deltaTime;
				if (this.DestroySelfCounter > 2f)
				{
					PLServer.Instance.AllPlayers.Remove(this);
					PhotonNetwork.Destroy(base.photonView);
					return;
				}
			}
		}
		// When this client owns a crewman pawn whose prefab no longer matches the race, the pawn
		// is replaced: position, facing, ship, TLI, interior and look angles are captured, the old
		// pawn destroyed over the network, a new one spawned at the origin and the captured values
		// applied to it.
		if (this.MyPawn != null && this.MyPawn.photonView != null && this.MyPawn.photonView.isMine && this.SpawnedPrefabName != this.GetPawnPrefabName() && !this.MyPawn.PreviewPawn && this.ClassID != -1 && this.MyPawn.PawnType == EPawnType.E_CREWMAN)
		{
			Vector3 position = this.MyPawn.transform.position;
			Quaternion rotation = this.MyPawn.HorizontalMouseLook.transform.rotation;
			PLTeleportationLocationInstance mycurrentTLI = this.MyPawn.MyCurrentTLI;
			PLShipInfo currentShip = this.MyPawn.CurrentShip;
			PLInterior myInterior = this.MyPawn.MyInterior;
			float rotationX = this.MyPawn.HorizontalMouseLook.RotationX;
			float rotationY = this.MyPawn.VerticalMouseLook.RotationY;
			PhotonNetwork.Destroy(this.MyPawn.gameObject);
			this.MyPawn = null;
			this.MyPawn = this.SpawnPawnForPlayer(this, null);
			if (this == PLNetworkManager.Instance.LocalPlayer)
			{
				PLNetworkManager.Instance.MyLocalPawn = this.MyPawn;
				PLNetworkManager.Instance.ViewedPawn = this.MyPawn;
			}
			this.MyPawn.transform.position = position;
			this.MyPawn.HorizontalMouseLook.transform.rotation = rotation;
			this.MyPawn.CurrentShip = currentShip;
			this.MyPawn.MyCurrentTLI = mycurrentTLI;
			this.MyPawn.MyInterior = myInterior;
			this.MyPawn.HorizontalMouseLook.RotationX = rotationX;
			this.MyPawn.VerticalMouseLook.RotationY = rotationY;
		}
		// Cleared every frame, so the scientist heal below can treat several pawns within one tick
		// frame but never carries over to the next frame.
		this.sciHealPawnFrame = false;
		this.PlayerLifeTime += Time.deltaTime;
		this.UpdateGameOverCond();
		// BAC decays by 0.0015 per second and is kept within 0 to 1, so a full 1 empties in about
		// 667 s.
		this.BAC -= Time.deltaTime * 0.0015f;
		this.BAC = Mathf.Clamp(this.BAC, 0f, 1f);
		bool flag = false;
		this.UpdateAIPriorities();
		// Trims the deletion guard list by its oldest entry each frame while it holds more than
		// 50.
		if (this.RecentlyDeletedOverrideUniqueIDs.Count > 50)
		{
			this.RecentlyDeletedOverrideUniqueIDs.RemoveAt(0);
		}
		// When the local player is class 0, team-0 players mirror name, gender and race from their
		// shared AI data, and any race above 0 forces male in both places; flag marks this client
		// as the one editing this player's AI.
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 && this.TeamID == 0)
		{
			flag = true;
			if (this.GetAIData() != null && this.GetPlayerName(false) != this.GetAIData().PlayerName)
			{
				this.SetPlayerName(this.GetAIData().PlayerName);
			}
			if (this.GetAIData() != null && this.Gender_IsMale != this.GetAIData().Gender_IsMale)
			{
				this.Gender_IsMale = this.GetAIData().Gender_IsMale;
			}
			if (this.GetAIData() != null && this.RaceID != this.GetAIData().RaceID)
			{
				this.RaceID = this.GetAIData().RaceID;
			}
			if (this.RaceID > 0)
			{
				this.Gender_IsMale = true;
				if (this.GetAIData() != null)
				{
					this.GetAIData().Gender_IsMale = true;
				}
			}
			// At most about once a second a non-master client forwards a changed name, gender or
			// race to the master; the LastSent values update even on the master, so an unchanged
			// value is not sent again.
			if (Time.time - this.LastSendAIName_Time > 1f)
			{
				if (this.GetPlayerName(false) != this.LastSentAIName_String)
				{
					this.LastSentAIName_String = this.GetPlayerName(false);
					this.LastSendAIName_Time = Time.time;
					if (!PhotonNetwork.isMasterClient)
					{
						base.photonView.RPC("SetServerPlayerName", PhotonTargets.MasterClient, new object[]
						{
							this.LastSentAIName_String
						});
					}
				}
				if (this.Gender_IsMale != this.LastSentAIGender_IsMale)
				{
					this.LastSentAIGender_IsMale = this.Gender_IsMale;
					this.LastSendAIGender_Time = Time.time;
					if (!PhotonNetwork.isMasterClient)
					{
						base.photonView.RPC("SetGender", PhotonTargets.MasterClient, new object[]
						{
							this.LastSentAIGender_IsMale
						});
					}
				}
				if (this.RaceID != this.LastSentAIRaceID)
				{
					this.LastSentAIRaceID = this.RaceID;
					this.LastSentAIRaceID_Time = Time.time;
					if (!PhotonNetwork.isMasterClient)
					{
						base.photonView.RPC("SetRace", PhotonTargets.MasterClient, new object[]
						{
							this.LastSentAIRaceID
						});
					}
				}
			}
		}
		else if (PhotonNetwork.isMasterClient && this.TeamID != 0)
		{
			flag = true;
		}
		if (flag && this.IsBot && this.PlayerLifeTime > 2f && this.GetAIData() != null && !this.m_HasSetupPriorityMetadata)
		{
			this.m_HasSetupPriorityMetadata = true;
		}
		// Team-0 players with AI data share its four appearance objects by reference; when an
		// object is swapped in, all 28 field times are stamped with now so the sender treats every
		// field as new.
		if (this.GetAIData() != null && this.TeamID == 0)
		{
			if (this.MyCustomPawnData[0] != this.GetAIData().CustomPawnAppearanceData_Male)
			{
				this.MyCustomPawnData[0] = this.GetAIData().CustomPawnAppearanceData_Male;
				for (int i = 0; i < 28; i++)
				{
					this.MyCustomPawnData[0].LastUpdatedTime[i] = Time.time;
				}
			}
			if (this.MyCustomPawnData[1] != this.GetAIData().CustomPawnAppearanceData_Female)
			{
				this.MyCustomPawnData[1] = this.GetAIData().CustomPawnAppearanceData_Female;
				for (int j = 0; j < 28; j++)
				{
					this.MyCustomPawnData[1].LastUpdatedTime[j] = Time.time;
				}
			}
			if (this.MyCustomPawnData[2] != this.GetAIData().CustomPawnAppearanceData_Sylvassi)
			{
				this.MyCustomPawnData[2] = this.GetAIData().CustomPawnAppearanceData_Sylvassi;
				for (int k = 0; k < 28; k++)
				{
					this.MyCustomPawnData[2].LastUpdatedTime[k] = Time.time;
				}
			}
			if (this.MyCustomPawnData[3] != this.GetAIData().CustomPawnAppearanceData_Robot)
			{
				this.MyCustomPawnData[3] = this.GetAIData().CustomPawnAppearanceData_Robot;
				for (int l = 0; l < 28; l++)
				{
					this.MyCustomPawnData[3].LastUpdatedTime[l] = Time.time;
				}
			}
		}
		// For a class-0 team-0 player with a pawn, the move-order marker shows at the preview
		// point while the key was held within the last 0.1 s, or at the order point for 20 s after
		// an order; it takes the pawn's layer and is hidden otherwise.
		if (this.GetClassID() == 0 && this.TeamID == 0)
		{
			if (this.MyPawn != null && (Time.time - this.LastMoveOrderPreviewTime < 0.1f || Time.time - this.MovementOrder_Time < 20f))
			{
				if (this.MoveOrderPreviewObject == null)
				{
					this.MoveOrderPreviewObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.MoveOrderPreviewPrefab);
					this.MoveOrderPreviewObject.SetActive(false);
				}
				PLGlobal.SafeGameObjectSetActive(this.MoveOrderPreviewObject, true);
				if (Time.time - this.LastMoveOrderPreviewTime < 0.1f)
				{
					this.MoveOrderPreviewObject.transform.position = this.LastMoveOrderPreviewLoc;
				}
				else
				{
					this.MoveOrderPreviewObject.transform.position = this.MovementOrderLoc;
				}
				this.MoveOrderPreviewObject.layer = this.MyPawn.gameObject.layer;
			}
			else if (this.MoveOrderPreviewObject != null)
			{
				PLGlobal.SafeGameObjectSetActive(this.MoveOrderPreviewObject, false);
			}
		}
		// Base carry weight by race is 10, 20 for race 1 and 30 for race 2, plus 10 per rank of
		// talent slot 26; e.g. race 1 with rank 2 gives 40.
		float weightCapacity = 10f;
		if (this.RaceID == 1)
		{
			weightCapacity = 20f;
		}
		else if (this.RaceID == 2)
		{
			weightCapacity = 30f;
		}
		this.MyInventory.WeightCapacity = weightCapacity + this.Talents[26] * 10f;
		if (PLNetworkManager.Instance.LocalPlayer == this)
		{
			// The piloting HUD is toggled only when the seated state changes, on the pawn's ship
			// or, without one, on the TLI's ship.
			if (this.internalCaptainIsSittingDown != this.IsSittingInCaptainsChair())
			{
				this.internalCaptainIsSittingDown = this.IsSittingInCaptainsChair();
				if (this.MyPawn != null && this.MyPawn.CurrentShip != null)
				{
					this.MyPawn.CurrentShip.PilotingHUD.enabled = this.internalCaptainIsSittingDown;
				}
				else if (this.MyCurrentTLI != null && this.MyCurrentTLI.MyShipInfo != null)
				{
					this.MyCurrentTLI.MyShipInfo.PilotingHUD.enabled = this.internalCaptainIsSittingDown;
				}
			}
			if (this.IsSittingInCaptainsChair() && PLInput.Instance.GetButtonDown(PLInput.EInputActionName.unlock_mouse) && this.MyPawn != null)
			{
				this.MyPawn.CurrentShip.MyShipControl.ShowSectorsPilot = !this.MyPawn.CurrentShip.MyShipControl.ShowSectorsPilot;
			}
			// Leaves sensor-dish mode once 0.2 s have passed since the last local controller
			// change and the dish or ship is gone or destroyed, control belongs to someone else,
			// the ship is not a player ship, the pawn is dead or missing, or the station key is
			// released. Control still held by this player is given up locally and reported to the
			// master as -1.
			if (PLCameraSystem.Instance.GetModeString() == "SensorDish")
			{
				PLCameraMode_SensorDish plcameraMode_SensorDish = PLCameraSystem.Instance.CurrentCameraMode as PLCameraMode_SensorDish;
				if (plcameraMode_SensorDish != null && (plcameraMode_SensorDish.MyShipInfo == null || Time.time - plcameraMode_SensorDish.MyShipInfo.SensorDish_ControllerLocalChangeTime > 0.2f) && (plcameraMode_SensorDish.MyShipInfo == null || plcameraMode_SensorDish.MyShipInfo.HasBeenDestroyed || plcameraMode_SensorDish.MyShipInfo.MySensorDish == null || plcameraMode_SensorDish.MyShipInfo.SensorDishControllerPlayerID != PLNetworkManager.Instance.LocalPlayerID || !plcameraMode_SensorDish.MyShipInfo.GetIsPlayerShip() || this.MyPawn == null || this.MyPawn.IsDead || PLInput.Instance.GetButtonUp(PLInput.EInputActionName.activate_station)))
				{
					if (plcameraMode_SensorDish.MyShipInfo != null && plcameraMode_SensorDish.MyShipInfo.SensorDishControllerPlayerID == PLNetworkManager.Instance.LocalPlayerID)
					{
						plcameraMode_SensorDish.MyShipInfo.SensorDishControllerPlayerID = -1;
						plcameraMode_SensorDish.MyShipInfo.photonView.RPC("RequestSensorDishController", PhotonTargets.MasterClient, new object[]
						{
							-1
						});
						plcameraMode_SensorDish.MyShipInfo.SensorDish_ControllerLocalChangeTime = Time.time;
					}
					PLCameraSystem.Instance.ChangeCameraMode(new PLCameraMode_LocalPawn());
				}
			}
		}
		this.UpdateMegaTurretSFX();
		// Non-bots broadcast their voice-chat validity to others every 5 s.
		if (Time.time - this.LastValidClientIDSendTime > 5f && !this.IsBot)
		{
			this.LastValidClientIDSendTime = Time.time;
			base.photonView.RPC("SetTSValidClientID", PhotonTargets.Others, new object[]
			{
				this.TS_ValidClientID
			});
		}
		if (PLNetworkManager.Instance.LocalPlayer == this)
		{
			this.TS_ValidClientID = PLVoiceChatManager.Instance.GetIsFullyStarted();
		}
		if (PLNetworkManager.Instance.LocalPlayer == this)
		{
			this.TS_ClientID = PLVoiceChatManager.Instance.clientID;
			// Sent to the master when the ID changes, plus a 1-in-400 per-frame resend, and only
			// while Photon's message queue is running; the short cast makes 65535 travel as -1.
			if (!PhotonNetwork.isMasterClient && (this.TS_ClientID_LastSentToHost != this.TS_ClientID || UnityEngine.Random.Range(0, 400) == 0) && PhotonNetwork.isMessageQueueRunning)
			{
				this.TS_ClientID_LastSentToHost = this.TS_ClientID;
				base.photonView.RPC("SetTSClientID", PhotonTargets.MasterClient, new object[]
				{
					(short)this.TS_ClientID
				});
			}
		}
		// For a human class-0 local player, holding the move-order key raycasts from the mouse up
		// to 450 units; a miss sets the preview to zero, and releasing with a nonzero preview
		// sends IssueMoveOrder to all clients, so zero doubles as "no target".
		if (PLNetworkManager.Instance.LocalPlayer == this && this.GetClassID() == 0 && !this.IsBot)
		{
			if (PLInput.Instance.GetButton(PLInput.EInputActionName.move_order))
			{
				Ray ray = PLCameraSystem.GetACamera().ScreenPointToRay(Input.mousePosition);
				RaycastHit raycastHit = default(RaycastHit);
				if (Physics.Raycast(ray, out raycastHit, 450f))
				{
					this.LastMoveOrderPreviewTime = Time.time;
					this.LastMoveOrderPreviewLoc = raycastHit.point;
				}
				else
				{
					this.LastMoveOrderPreviewLoc = Vector3.zero;
				}
			}
			if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.move_order) && this.LastMoveOrderPreviewLoc != Vector3.zero)
			{
				base.photonView.RPC("IssueMoveOrder", PhotonTargets.All, new object[]
				{
					this.LastMoveOrderPreviewLoc
				});
			}
		}
		if (PLServer.Instance != null && !this.PreviewPlayer)
		{
			// Called every frame for any non-preview player while a server exists.
			PLServer.Instance.AddPlayer(this);
		}
		// The faction is taken once, from the first ship the pawn is seen on.
		if (!this.SetupFactionIDFromShip && this.GetPawn() != null && this.GetPawn().CurrentShip != null)
		{
			this.FactionID = this.GetPawn().CurrentShip.FactionID;
			this.SetupFactionIDFromShip = true;
		}
		bool flag2 = false;
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			flag2 = true;
		}
		// Appearance setup runs once per object, for the local player and, when the local player
		// is class 0, for bots that have a pawn and a class.
		if (PLNetworkManager.Instance.LocalPlayer == this || (flag2 && this.IsBot && this.GetPawn() != null && this.GetClassID() != -1))
		{
			if (!this.StartedLocalUpdatesForCustomPawnData)
			{
				// Humans load every appearance entry from options, send gender and race to the
				// master, and stamp local edit times so incoming stream values for them are
				// ignored for 2 s.
				if (!this.IsBot)
				{
					for (int m = 0; m < this.MyCustomPawnData.Length; m++)
					{
						this.LoadCustomPawnValuesFromXML(this.MyCustomPawnData[m], m);
					}
					if (PLXMLOptionsIO.Instance.CurrentOptions.HasStringValue("Gender"))
					{
						this.Gender_IsMale = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("Gender") == "Male");
						this.LocalEditGenderTime = Time.time;
						base.photonView.RPC("SetGender", PhotonTargets.MasterClient, new object[]
						{
							this.Gender_IsMale
						});
					}
					if (PLXMLOptionsIO.Instance.CurrentOptions.HasStringValue("Race"))
					{
						this.RaceID = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("Race");
						this.LocalEditRaceTime = Time.time;
						base.photonView.RPC("SetRace", PhotonTargets.MasterClient, new object[]
						{
							this.RaceID
						});
					}
				}
				else
				{
					// Bots get random gender and race 0 to 2, with races above 0 forced male; the
					// appearance entry for the resulting race and gender is randomised with unlock
					// rules enforced, and a non-master client reports gender and race to the
					// master.
					this.Gender_IsMale = (UnityEngine.Random.Range(0, 2) == 0);
					this.RaceID = UnityEngine.Random.Range(0, 3);
					if (this.RaceID > 0)
					{
						this.Gender_IsMale = true;
					}
					if (this.GetPawn().CustomPawnMale != null)
					{
						this.RandomizeCustomPawnData(this.GetPawn().CustomPawnMale, this.MyCustomPawnData[this.GetPawnCosmeticType()], true);
					}
					if (this.GetPawn().CustomPawnFemale != null)
					{
						this.RandomizeCustomPawnData(this.GetPawn().CustomPawnFemale, this.MyCustomPawnData[this.GetPawnCosmeticType()], true);
					}
					if (!PhotonNetwork.isMasterClient)
					{
						base.photonView.RPC("SetAIGender", PhotonTargets.MasterClient, new object[]
						{
							this.Gender_IsMale
						});
						base.photonView.RPC("SetAIRace", PhotonTargets.MasterClient, new object[]
						{
							this.RaceID
						});
					}
				}
				this.StartedLocalUpdatesForCustomPawnData = true;
				// One looping sender coroutine per appearance entry, 28 in all.
				for (int n = 0; n < this.MyCustomPawnData.Length; n++)
				{
					base.StartCoroutine(this.SendCustomPawnDataToOtherPlayers(this.MyCustomPawnData[n], n, true));
				}
			}
			else if (UnityEngine.Random.Range(0, 50) == 1 && !this.IsBot && PLNetworkManager.Instance.LocalPlayer == this)
			{
				// After setup, the local human's appearance is saved with a 1-in-50 chance per
				// frame.
				this.SaveCustomPawnDataToXML();
			}
		}
		else if (!this.ReadyForCustomPawnDataUpdates)
		{
			// Other clients' copies announce readiness once, so the owner starts sending
			// appearance data to them.
			this.ReadyForCustomPawnDataUpdates = true;
			base.photonView.RPC("SetAsReadyForCustomPawnDataUpdates", PhotonTargets.Others, new object[0]);
		}
		// The looping sounds below are edge-triggered: a flag records whether each is playing, so
		// its play and stop events are posted once per change.
		if (PLNetworkManager.Instance.LocalPlayer == this && this.MyCurrentTLI != null && this.MyCurrentTLI.MyShipInfo != null && this.MyCurrentTLI.MyShipInfo.InWarp)
		{
			if (!this.WarpSoundPlaying)
			{
				this.WarpSoundPlaying = true;
				PLMusic.PostEvent("play_sx_ship_generic_warpspeed", base.gameObject);
			}
		}
		else if (this.WarpSoundPlaying)
		{
			this.WarpSoundPlaying = false;
			PLMusic.PostEvent("stop_sx_ship_generic_warpspeed", base.gameObject);
		}
		if (this.MyPawn != null)
		{
			bool flag3 = false;
			bool flag4 = false;
			// Scans every inventory item for an active fire gun putting out fire, and for an
			// active repair gun or sell tool repairing a system below full health.
			foreach (List<PLPawnItem> list in this.MyInventory.GetAllItems(true))
			{
				foreach (PLPawnItem plpawnItem in list)
				{
					if (plpawnItem.PawnItemType == EPawnItemType.E_FIREGUN)
					{
						PLPawnItem_FireGun plpawnItem_FireGun = plpawnItem as PLPawnItem_FireGun;
						if (plpawnItem_FireGun != null && plpawnItem_FireGun.IsPuttingOutFire && plpawnItem_FireGun.Active)
						{
							flag3 = true;
						}
					}
					else if (plpawnItem.PawnItemType == EPawnItemType.E_REPAIRGUN || plpawnItem.PawnItemType == EPawnItemType.E_FB_SELL_TOOL)
					{
						PLPawnItem_RepairGun plpawnItem_RepairGun = plpawnItem as PLPawnItem_RepairGun;
						if (plpawnItem_RepairGun != null && plpawnItem_RepairGun.IsRepairingSystem && plpawnItem_RepairGun.Active && plpawnItem_RepairGun.TargetedSysInst != null && plpawnItem_RepairGun.TargetedSysInst.MySystem != null && plpawnItem_RepairGun.TargetedSysInst.MySystem.Health < plpawnItem_RepairGun.TargetedSysInst.MySystem.MaxHealth)
						{
							flag4 = true;
						}
					}
				}
			}
			if (this.FireSFXActive != flag3)
			{
				this.FireSFXActive = flag3;
				if (this.FireSFXActive)
				{
					PLMusic.PostEvent("play_player_item_fireextinquisher", this.MyPawn.gameObject);
				}
				else
				{
					PLMusic.PostEvent("stop_player_item_fireextinguisher", this.MyPawn.gameObject);
				}
			}
			if (this.RepairGunSFXActive != flag4)
			{
				this.RepairGunSFXActive = flag4;
				if (this.RepairGunSFXActive)
				{
					PLMusic.PostEvent("play_sx_player_item_repairgun_use", this.MyPawn.gameObject);
				}
				else
				{
					PLMusic.PostEvent("stop_sx_player_item_repairgun_use", this.MyPawn.gameObject);
				}
			}
		}
		if (this.MyPawn != null && PLNetworkManager.Instance.LocalPlayer == this)
		{
			// The exosuit sound state follows whether the local pawn's exosuit is active.
			if (this.MyPawn.GetExosuitIsActive())
			{
				if (!this.ExosuitSFXActive)
				{
					this.ExosuitSFXActive = true;
					PLMusic.PostEvent("set_state_exosuit_on", base.gameObject);
				}
			}
			else if (this.ExosuitSFXActive)
			{
				this.ExosuitSFXActive = false;
				PLMusic.PostEvent("set_state_exosuit_off", base.gameObject);
			}
		}
		PLShipInfo plshipInfo = null;
		if (this.GetPawn() != null)
		{
			plshipInfo = this.GetPawn().CurrentShip;
		}
		else
		{
			plshipInfo = PLEncounterManager.Instance.PlayerShip;
		}
		// The alarm plays for the local player when alert level is above 1, hull is below 20% and
		// either shields are below 30% or switch-board status 2 is false; e.g. hull 150 of 1000
		// with shields 200 of 1000 qualifies.
		bool flag5 = PLNetworkManager.Instance.LocalPlayer == this && plshipInfo != null && !plshipInfo.HasBeenDestroyed;
		if (flag5 && plshipInfo.AlertLevel > 1 && plshipInfo.MyStats.HullCurrent < plshipInfo.MyStats.HullMax * 0.2f && (plshipInfo.MyStats.ShieldsCurrent < plshipInfo.MyStats.ShieldsMax * 0.3f || (plshipInfo.StartupSwitchBoard != null && !plshipInfo.StartupSwitchBoard.GetLateStatus(2))))
		{
			if (!this.AlarmsArePlayingSFX)
			{
				this.AlarmsArePlayingSFX = true;
				PLMusic.PostEvent("play_ship_generic_internal_alarm", base.gameObject);
			}
		}
		else if (this.AlarmsArePlayingSFX)
		{
			this.AlarmsArePlayingSFX = false;
			PLMusic.PostEvent("stop_ship_generic_internal_alarm", base.gameObject);
		}
		// The warp-charge sound plays while the current ship is in the prepping charge stage.
		if (PLNetworkManager.Instance.LocalPlayer == this && this.MyCurrentTLI != null && this.MyCurrentTLI.MyShipInfo != null && this.MyCurrentTLI.MyShipInfo.WarpChargeStage == EWarpChargeStage.E_WCS_PREPPING)
		{
			if (!this.WarpChargeSoundPlaying)
			{
				this.WarpChargeSoundPlaying = true;
				PLMusic.PostEvent("play_ship_generic_warpdrive_charging", base.gameObject);
			}
		}
		else if (this.WarpChargeSoundPlaying)
		{
			this.WarpChargeSoundPlaying = false;
			PLMusic.PostEvent("stop_ship_generic_warpdrive_charging", base.gameObject);
		}
		// Non-master clients whose local player is class 0 push AI data of non-class-0 bots to the
		// master: priorities and overrides at least 10 s apart, metadata at least 5 s apart, each
		// only when no pass of its kind is already running.
		if (!PhotonNetwork.isMasterClient)
		{
			if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 && this.IsBot && !this.CurrentlySendingPrioritiesToOthers && Time.time - this.PrioritySendTimer_LastStartTime > this.PrioritySendTimer_MinTime && this.GetClassID() != 0)
			{
				this.PrioritySendTimer_LastStartTime = Time.time;
				this.CurrentlySendingPrioritiesToOthers = true;
				base.StartCoroutine(this.SendPrioritiesToPhotonTargets(this.GetClassID(), PhotonTargets.MasterClient, false, null));
			}
			if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 && !this.CurrentlySendingOverridesToOthers && Time.time - this.OverrideSendTimer_LastStartTime > this.OverrideSendTimer_MinTime && this.GetClassID() != 0 && this.IsBot)
			{
				this.OverrideSendTimer_LastStartTime = Time.time;
				this.CurrentlySendingOverridesToOthers = true;
				base.StartCoroutine(this.SendPriorityOverridesToPhotonTargets(this.GetClassID(), PhotonTargets.MasterClient, false, null));
			}
			if (flag && !PhotonNetwork.isMasterClient && !this.CurrentlySendingMetadataToOthers && Time.time - this.MetadataSendTimer_LastStartTime > this.MetadataSendTimer_MinTime && this.GetClassID() != 0 && this.IsBot)
			{
				this.MetadataSendTimer_LastStartTime = Time.time;
				this.CurrentlySendingMetadataToOthers = true;
				base.StartCoroutine(this.SendPriorityMetadataToPhotonTargets(this.GetClassID(), PhotonTargets.MasterClient, false, null));
			}
		}
		if (this.GetHasStarted())
		{
			this.UpdateMissileTurretHUD();
		}
		if (this.MyInventory != null)
		{
			this.MyInventory.PlayerOwner = this;
		}
		if (this.GetClassID() != -1)
		{
			// The inventory label is the formatted name plus the class name from PLGlobal in the
			// class colour, or the name with "'s Stuff" in grey for a player without a class.
			this.MyInventory.Name = PLReadableStringManager.Instance.GetFormattedResultFromInputString(this.GetPlayerName(false)) + " (" + PLGlobal.Instance.ClassNames[this.GetClassID()] + ")";
			this.MyInventory.Color = PLGlobal.Instance.ClassColors[this.GetClassID()];
		}
		else
		{
			this.MyInventory.Name = PLReadableStringManager.Instance.GetFormattedResultFromInputString(this.GetPlayerName(false)) + "'s Stuff";
			this.MyInventory.Color = Color.grey;
		}
		// Some classes always hold rank 1 in fixed talent slots once started, or as bots: class 0
		// in slots 4 and 51, class 2 in 51 and class 3 in 4.
		if (this.GetClassID() == 0)
		{
			if (this.GetHasStarted() || this.IsBot)
			{
				if (this.Talents[4] == 0)
				{
					this.Talents[4] = 1;
				}
				if (this.Talents[51] == 0)
				{
					this.Talents[51] = 1;
				}
			}
		}
		if (this.GetClassID() == 2 && (this.GetHasStarted() || this.IsBot) && this.Talents[51] == 0)
		{
			this.Talents[51] = 1;
		}
		if (this.GetClassID() == 3 && (this.GetHasStarted() || this.IsBot) && this.Talents[4] == 0)
		{
			this.Talents[4] = 1;
		}
		// Auto-target for a started class-0 team-0 player: when the current target is gone, or on
		// a 1-in-400 roll per frame, picks the nearest non-player ship the player ship is hostile
		// to and has detected, by squared distance to its sensor position, and reports it to the
		// master.
		if (this.GetClassID() == 0 && this.GetHasStarted() && this.TeamID == 0 && PLEncounterManager.Instance != null && PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.AutoTarget && PLEncounterManager.Instance.GetCPEI() != null)
		{
			PLShipInfoBase plshipInfoBase = PLEncounterManager.Instance.GetShipFromID(PLEncounterManager.Instance.PlayerShip.CaptainTargetedShipID);
			if (plshipInfoBase == null || UnityEngine.Random.Range(0, 400) == 42)
			{
				int num = -1;
				float num2 = float.MaxValue;
				foreach (PLShipInfoBase plshipInfoBase2 in PLEncounterManager.Instance.AllShips.Values)
				{
					if (plshipInfoBase2 != null && plshipInfoBase2.Exterior != null && !plshipInfoBase2.GetIsPlayerShip())
					{
						float sqrMagnitude = (PLEncounterManager.Instance.PlayerShip.Exterior.transform.position - plshipInfoBase2.GetCurrentSensorPosition()).sqrMagnitude;
						if (plshipInfoBase2 != PLEncounterManager.Instance.PlayerShip && sqrMagnitude < num2 && PLEncounterManager.Instance.PlayerShip.ShouldBeHostileToShip(plshipInfoBase2, true, true, true) && plshipInfoBase2.MySensorObjectShip != null && plshipInfoBase2.MySensorObjectShip.IsDetectedBy(PLEncounterManager.Instance.PlayerShip))
						{
							num = plshipInfoBase2.ShipID;
							num2 = sqrMagnitude;
						}
					}
				}
				if (num != -1)
				{
					PLEncounterManager.Instance.PlayerShip.CaptainTargetedShipID = num;
					PLEncounterManager.Instance.PlayerShip.LastCaptainTargetedShipIDLocallyChangedTime = Time.time;
					PLEncounterManager.Instance.PlayerShip.photonView.RPC("Captain_SetTargetShip", PhotonTargets.MasterClient, new object[]
					{
						num
					});
				}
			}
		}
		// Every 0.25 s rebuilds the inventories this player may target: each class's friendly
		// player other than the local player, or that class's locker when there is no such other
		// player and this pawn is on the player ship.
		if (Time.time - this.m_LastPTICheckTime > 0.25f)
		{
			this.m_LastPTICheckTime = Time.time;
			this.m_PossibleTargetInventorys.Clear();
			if (PLServer.Instance != null && PLEncounterManager.Instance != null && PLEncounterManager.Instance.PlayerShip != null && PLNetworkManager.Instance.LocalPlayer != null && this.GetPawn() != null)
			{
				foreach (PLServerClassInfo plserverClassInfo in PLServer.Instance.ClassInfos)
				{
					if (plserverClassInfo != null)
					{
						PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(plserverClassInfo.ClassID);
						if (cachedFriendlyPlayerOfClass != null && cachedFriendlyPlayerOfClass != PLNetworkManager.Instance.LocalPlayer)
						{
							this.m_PossibleTargetInventorys.Add(cachedFriendlyPlayerOfClass.MyInventory);
						}
						else if (this.GetPawn().CurrentShip == PLEncounterManager.Instance.PlayerShip)
						{
							this.m_PossibleTargetInventorys.Add(plserverClassInfo.ClassLockerInventory);
						}
					}
				}
			}
		}
		// A non-master client asks the master once for late-join info, after hub, galaxy seed, a
		// first stream update, its player ID and the player ship are all known.
		if (!PhotonNetwork.isMasterClient && !this.SentLateInfoRequest && PLServer.Instance != null && PLServer.Instance.GetCurrentHubID() != -1 && PLServer.Instance.GalaxySeed != -1 && this.m_RecievedUpdate && this.PlayerID != -1 && PLEncounterManager.Instance.PlayerShip != null)
		{
			this.SentLateInfoRequest = true;
			PLServer.Instance.photonView.RPC("SendPlayerLateInfo", PhotonTargets.MasterClient, new object[]
			{
				this.PlayerID
			});
		}
		// Spawns the local human's first pawn once, after 3 s of life and when ship, game, start
		// flag and class are ready and the ship transform has been set or this is the master, then
		// tells everyone it moved to the ship's sub-hub with TTI 0.
		if (!this.IsBot && !this.SpawnedStartPawn && PLNetworkManager.Instance.MyLocalPawn == null && PLNetworkManager.Instance.LocalPlayerID == this.PlayerID && this.PlayerLifeTime > 3f && PLEncounterManager.Instance.PlayerShip != null && PLNetworkManager.Instance.CurrentGame != null && this.GetHasStarted() && PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() != -1 && (PLEncounterManager.Instance.PlayerShip.HasShipTransformBeenSet || PhotonNetwork.isMasterClient))
		{
			this.SpawnedStartPawn = true;
			this.SpawnLocalPlayerPawn(PLNetworkManager.Instance.CurrentGame.GetSpawnTransformForClass(PLNetworkManager.Instance.LocalPlayer.GetClassID(), PLEncounterManager.Instance.PlayerShip));
			this.GetPawn().CurrentShip = PLEncounterManager.Instance.PlayerShip;
			base.photonView.RPC("NetworkTeleportToSubHub", PhotonTargets.All, new object[]
			{
				PLEncounterManager.Instance.PlayerShip.MyTLI.SubHubID,
				0
			});
		}
		if (PLNetworkManager.Instance.LocalPlayerID == this.PlayerID)
		{
			this.HandleRoomAreaVisibility();
		}
		// After stream data or on the master, a missing pawn is adopted from AllPawns: the last
		// living one with this player ID that is owned here or has received updates.
		if (this.m_RecievedUpdate || PhotonNetwork.isMasterClient)
		{
			if (this.MyPawn == null && PLNetworkManager.Instance.CurrentGame != null)
			{
				foreach (PLPawn plpawn in PLGameStatic.Instance.AllPawns)
				{
					if (plpawn != null && plpawn.PlayerID == this.PlayerID && plpawn.photonView != null && (plpawn.photonView.isMine || plpawn.RecievedUpdate) && !plpawn.IsDead)
					{
						this.MyPawn = plpawn;
					}
				}
			}
			if (this.MyPawn != null)
			{
				this.MyPawn.MyPlayer = this;
				// A class-2 player with rank r above 0 in talent slot 13 heals same-team living
				// pawns within 3 units (squared 9) by r every 2 s, when off ship or with oxygen
				// above 0.01. All pawns in range on the tick frame are healed, since
				// sciHealPawnFrame stays set for that frame; e.g. rank 2 restores 2 health to each
				// every 2 s.
				if (PLNetworkManager.Instance.CurrentGame != null && this.GetClassID() == 2 && this.Talents[13] > 0 && (this.MyPawn.CurrentShip == null || (this.MyPawn.CurrentShip.MyStats != null && this.MyPawn.CurrentShip.MyStats.OxygenLevel > 0.01f)))
				{
					foreach (PLPawn plpawn2 in PLGameStatic.Instance.AllPawns)
					{
						if (plpawn2 != null && plpawn2.GetPlayer() != null && plpawn2.GetPlayer().TeamID == this.TeamID && !plpawn2.IsDead)
						{
							float sqrMagnitude2 = (plpawn2.transform.position - this.MyPawn.transform.position).sqrMagnitude;
							if (sqrMagnitude2 < 9f && (Time.time - this.LastSciHealPawnFrame > 2f || this.sciHealPawnFrame))
							{
								this.sciHealPawnFrame = true;
								// The green vignette is added only when FloatEquality, given
								// tolerance 10, does not treat health and max health as equal.
								if (!PLGlobal.FloatEquality(plpawn2.MaxHealth, plpawn2.Health, 10f))
								{
									plpawn2.LerpedVignetteAmount += 1;
									plpawn2.LerpedVignetteAmount = Mathf.Clamp(plpawn2.LerpedVignetteAmount, 0f, 5f);
									plpawn2.LerpedVignetteSize = 1f;
									plpawn2.LerpedVignetteColor = new Color(0f, 0.75f, 0f, 0.75f);
								}
								plpawn2.Health += this.Talents[13] * 1f;
								plpawn2.Health = Mathf.Clamp(plpawn2.Health, 0f, plpawn2.MaxHealth);
								this.LastSciHealPawnFrame = Time.time;
							}
						}
					}
				}
				// Re-resolves the TLI whenever it is missing or its sub-hub differs from the
				// synced one.
				if (this.MyCurrentTLI == null || this.MyCurrentTLI.SubHubID != this.m_SubHubID)
				{
					this.MyCurrentTLI = PLTeleportationLocationInstance.GetTLIWIthSubHubID(this.m_SubHubID);
				}
				if (this.MyCurrentTLI != null)
				{
					// When the TLI's ship differs from the pawn's, the pawn is moved onto the
					// TLI's teleport target at m_TTIID, 0.2 units up.
					if (this.MyPawn.CurrentShip != this.MyCurrentTLI.MyShipInfo)
					{
						this.MyPawn.CurrentShip = this.MyCurrentTLI.MyShipInfo;
						this.MyPawn.transform.position = this.MyCurrentTLI.AllTTIs[this.m_TTIID].transform.position + Vector3.up * 0.2f;
					}
				}
				else
				{
					this.MyPawn.CurrentShip = null;
				}
				if (Time.time - this.LastDistressBeepTime > 5f && PLNetworkManager.Instance.LocalPlayerID == this.PlayerID)
				{
					this.LastDistressBeepTime = Time.time;
				}
				// A pawn adopted from the network may have no controller; one matching IsBot is
				// added and linked back to the pawn.
				if (this.MyPawn.MyController == null)
				{
					if (this.IsBot)
					{
						this.MyPawn.MyController = this.MyPawn.gameObject.AddComponent<PLBotController>();
					}
					else
					{
						this.MyPawn.MyController = this.MyPawn.gameObject.AddComponent<PLPlayerController>();
					}
					this.MyPawn.MyController.MyPawn = this.MyPawn;
				}
			}
		}
	}

	/// <summary>
	/// Chooses the room to view from: the viewed pawn's room or, without a viewed pawn, the room
	/// containing the camera whose centre is nearest. That room is shown; every other room is
	/// hidden when it is on another ship connection or listed in the chosen room's RoomsToHide, and
	/// shown otherwise. When no room is found, all rooms are shown.
	/// </summary>
	private void HandleRoomAreaVisibility()
	{
		PLRoomArea plroomArea = null;
		if (this.MyCurrentTLI != null && this.MyCurrentTLI.MyShipInfo != null)
		{
			if (PLNetworkManager.Instance.ViewedPawn != null)
			{
				plroomArea = PLNetworkManager.Instance.ViewedPawn.MyRoomArea;
			}
			else if (PLCameraSystem.GetACamera() != null)
			{
				float num = float.MaxValue;
				foreach (PLRoomArea plroomArea2 in this.MyCurrentTLI.MyShipInfo.AllRoomAreas)
				{
					if (plroomArea2.Contains(PLCameraSystem.GetACamera().transform.position))
					{
						float sqrMagnitude = (plroomArea2.transform.position - PLCameraSystem.GetACamera().transform.position).sqrMagnitude;
						if (sqrMagnitude < num)
						{
							num = sqrMagnitude;
							plroomArea = plroomArea2;
						}
					}
				}
			}
			// Destroyed rooms are purged from the shared static list first; Unity's == null also
			// matches destroyed objects.
			PLRoomArea.All.RemoveAll((PLRoomArea item) => item == null);
			if (plroomArea != null)
			{
				foreach (PLRoomArea plroomArea3 in PLRoomArea.All)
				{
					if (plroomArea3 == plroomArea)
					{
						plroomArea3.Show();
						foreach (PLRoomArea plroomArea4 in PLRoomArea.All)
						{
							if (plroomArea4 != plroomArea && plroomArea4 != null)
							{
								bool flag = plroomArea4.MyShipConnection != plroomArea.MyShipConnection;
								foreach (PLRoomArea roomToHide in plroomArea3.RoomsToHide)
								{
									if (roomToHide == plroomArea4)
									{
										flag = true;
									}
								}
								if (flag)
								{
									plroomArea4.Hide();
								}
								else
								{
									plroomArea4.Show();
								}
							}
						}
					}
				}
			}
			else
			{
				foreach (PLRoomArea plroomArea5 in PLRoomArea.All)
				{
					if (plroomArea5 != null)
					{
						plroomArea5.Show();
					}
				}
			}
		}
	}

	/// <summary>
	/// Honoured only when sent by the Photon player of the friendly class-0 player; it then shows a
	/// message, marks the loader as waiting and leaves the game after 0.5 s.
	/// </summary>
	[PunRPC]
	private void KickSelf(PhotonMessageInfo pmi)
	{
		PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
		if (cachedFriendlyPlayerOfClass != null && pmi.sender == cachedFriendlyPlayerOfClass.GetPhotonPlayer())
		{
			PLNetworkManager.Instance.StartCoroutine(PLNetworkManager.Instance.AddErrorMsgMenu("You have been kicked from the game!", 1f));
			PLLoader.Instance.IsWaitingOnNetwork = true;
			PLNetworkManager.Instance.StartCoroutine("DelayedLeaveGame", 0.5f);
		}
	}

	[PunRPC]
	public void NetworkTeleportToSubHub(int newSubHubID, int newTTIID)
	{
		this.SetSubHubAndTTIID(newSubHubID, newTTIID);
	}

	/// <summary>
	/// Writes and reads the same 18 values in the same order, so any change on one side must be
	/// mirrored on the other. Reads skip values this client owns: team-0 bots' names when the local
	/// player is class 0, the local player's voice ID, location and equipped item, and gender or
	/// race within 2 s of a local edit.
	/// </summary>
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		this.m_RecievedUpdate = true;
		if (stream.isWriting)
		{
			stream.SendNext(this.PlayerID);
			stream.SendNext(this.ClassID);
			stream.SendNext(this.FactionID);
			stream.SendNext(this.TalentPointsAvailable);
			stream.SendNext(this.PlayerName);
			// Sent as short and read back as ushort, so the full 0 to 65535 range round-trips,
			// e.g. 65535 goes out as -1 and comes back as 65535.
			stream.SendNext((short)this.TS_ClientID);
			stream.SendNext(this.GetHasStarted());
			stream.SendNext(this.IsGodModeActive);
			stream.SendNext(this.PhotonPlayer);
			stream.SendNext(this.IsBot);
			stream.SendNext(this.TeamID);
			stream.SendNext(this.m_OnPlanet);
			stream.SendNext(this.m_SubHubID);
			stream.SendNext(this.m_TTIID);
			if (this.MyInventory != null)
			{
				stream.SendNext(this.MyInventory.ActiveItemEquipID);
			}
			else
			{
				// A placeholder 0 keeps the read order intact when there is no inventory.
				stream.SendNext(0);
			}
			stream.SendNext(this.Gender_IsMale);
			stream.SendNext(this.RaceID);
			if (this.StartingShip != null)
			{
				stream.SendNext(this.StartingShip.ShipID);
				return;
			}
			// -1 stands for no starting ship, and the reader clears StartingShip when it sees it.
			stream.SendNext(-1);
			return;
		}
		else
		{
			try
			{
				this.SetPlayerID((int)stream.ReceiveNext());
				this.SetClassID((int)stream.ReceiveNext());
				this.FactionID = (int)stream.ReceiveNext();
				this.TalentPointsAvailable = (int)stream.ReceiveNext();
				string inName = (string)stream.ReceiveNext();
				// The name is applied unless this is a team-0 bot and the local player is class 0,
				// whose name Update copies from AI data instead.
				if (!this.IsBot || this.TeamID != 0 || !(PLNetworkManager.Instance.LocalPlayer != null) || PLNetworkManager.Instance.LocalPlayer.GetClassID() != 0)
				{
					this.SetPlayerName(inName);
				}
				ushort num = (ushort)((short)stream.ReceiveNext());
				if (PLNetworkManager.Instance.LocalPlayer != this)
				{
					this.TS_ClientID = num;
				}
				this.SetHasStarted((bool)stream.ReceiveNext());
				this.IsGodModeActive = (bool)stream.ReceiveNext();
				this.SetPhotonPlayer((PhotonPlayer)stream.ReceiveNext());
				this.IsBot = (bool)stream.ReceiveNext();
				this.TeamID = (int)stream.ReceiveNext();
				this.m_OnPlanet = (bool)stream.ReceiveNext();
				int inID = (int)stream.ReceiveNext();
				int ttiid = (int)stream.ReceiveNext();
				if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.LocalPlayerID != this.PlayerID)
				{
					this.SetSubHubAndTTIID(inID, ttiid);
				}
				int num2 = (int)stream.ReceiveNext();
				if (this.MyInventory != null && PLNetworkManager.Instance != null && PLNetworkManager.Instance.LocalPlayerID != this.PlayerID)
				{
					this.MyInventory.ActiveItemEquipID = num2;
				}
				bool gender_IsMale = (bool)stream.ReceiveNext();
				if (Time.time - this.LocalEditGenderTime > 2f)
				{
					this.Gender_IsMale = gender_IsMale;
				}
				int raceID = (int)stream.ReceiveNext();
				if (Time.time - this.LocalEditRaceTime > 2f)
				{
					this.RaceID = raceID;
				}
				int num3 = (int)stream.ReceiveNext();
				if (this.StartingShip == null || this.StartingShip.ShipID != num3)
				{
					if (num3 != -1)
					{
						this.StartingShip = (PLEncounterManager.Instance.GetShipFromID(num3) as PLShipInfo);
					}
					else
					{
						this.StartingShip = null;
					}
				}
			}
			catch (InvalidCastException)
			{
			}
			return;
		}
	}

	public List<PLPawnInventoryBase> GetAllPossibleTargetInventorys()
	{
		return this.m_PossibleTargetInventorys;
	}

	public void SetSubHubID(int newID)
	{
		this.m_SubHubID = newID;
	}

	/// <summary>
	/// Acts only when the sub-hub changes and a TLI exists for it. With a pawn, it flashes exposure
	/// and spawns a teleport effect at the old position and at the target TTI, on layers 13 and 14,
	/// swapped when OnPlanet is already set. It then records the location, sets OnPlanet when the
	/// TLI has neither ship nor BSO, notifies the pawn and resets a bot's target to where the pawn
	/// is.
	/// </summary>
	public void SetSubHubAndTTIID(int newID, int ttiid)
	{
		PLTeleportationLocationInstance tliwithSubHubID = PLTeleportationLocationInstance.GetTLIWIthSubHubID(newID);
		if (newID != this.m_SubHubID && tliwithSubHubID != null)
		{
			if (this.GetPawn() != null)
			{
				this.GetPawn().LerpedExposureBoost = 2f;
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.TeleportEffect, this.GetPawn().transform.position, Quaternion.identity);
				GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.TeleportEffect, tliwithSubHubID.AllTTIs[ttiid].transform.position, Quaternion.identity);
				if (this.OnPlanet)
				{
					gameObject.layer = 14;
					gameObject2.layer = 13;
				}
				else
				{
					gameObject.layer = 13;
					gameObject2.layer = 14;
				}
				gameObject.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
				gameObject2.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
			}
			this.m_SubHubID = newID;
			this.m_TTIID = ttiid;
			this.MyCurrentTLI = tliwithSubHubID;
			if (PLNetworkManager.Instance.IsInternalBuild)
			{
				Debug.Log(string.Concat(new object[]
				{
					"SetSubHubAndTTIID    ",
					this.GetPlayerName(false),
					"    m_SubHubID: ",
					this.m_SubHubID,
					"         m_TTIID:",
					this.m_TTIID
				}));
			}
			if (this.MyCurrentTLI != null)
			{
				if (this.MyCurrentTLI.MyShipInfo == null && this.MyCurrentTLI.MyBSO == null)
				{
					this.OnPlanet = true;
				}
				else
				{
					this.OnPlanet = false;
				}
			}
			if (this.GetPawn() != null)
			{
				this.GetPawn().OnTeleport();
			}
			if (this.MyBot != null && this.GetPawn() != null)
			{
				this.MyBot.AI_TargetPos = this.GetPawn().transform.position;
				this.MyBot.AI_TargetPos_Raw = this.MyBot.AI_TargetPos;
				this.MyBot.ResetTLI();
			}
		}
	}

	public PLPawn GetPawn()
	{
		return this.MyPawn;
	}

	public void SetPawn(PLPawn inPawn)
	{
		this.MyPawn = inPawn;
	}

	public Dictionary<int, bool> ReadyForShipComponentUpdates
	{
		// Cleared by OnGameOver.
		get
		{
			return this.m_ReadyForShipComponentUpdates;
		}
		set
		{
			this.m_ReadyForShipComponentUpdates = value;
		}
	}

	public int TTIID
	{
		get
		{
			return this.m_TTIID;
		}
		set
		{
			this.m_TTIID = value;
		}
	}

	public bool AttemptedToMoveDefaultItemsFromLocker
	{
		get
		{
			return this.m_AttemptedToMoveDefaultItemsFromLocker;
		}
		set
		{
			this.m_AttemptedToMoveDefaultItemsFromLocker = value;
		}
	}

	/// <summary>
	/// Returns the last calculated value of the main, class-main or tweak priority whose TypeData
	/// equals index, or -1 when there is none or no AI data.
	/// </summary>
	public int GetPriorityLevel(int index)
	{
		if (this.GetAIData() != null)
		{
			foreach (AIPriority aipriority in this.GetAIData().Priorities)
			{
				if ((aipriority.Type == AIPriorityType.E_MAIN || aipriority.Type == AIPriorityType.E_CLASS_MAIN || aipriority.Type == AIPriorityType.E_TWEAK) && aipriority.TypeData == index)
				{
					return aipriority.LastCalculated_PriorityValue;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Same lookup for program priorities, which ManageAIPriorities_PreSort creates per warp-drive
	/// program subtype.
	/// </summary>
	public int GetProgramPriorityLevel(int index)
	{
		if (this.GetAIData() != null)
		{
			foreach (AIPriority aipriority in this.GetAIData().Priorities)
			{
				if (aipriority.Type == AIPriorityType.E_PROGRAM && aipriority.TypeData == index)
				{
					return aipriority.LastCalculated_PriorityValue;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Cached; the lookup reruns when the cache is empty or on a 1-in-1000 roll per call. Team-0
	/// bots of class 1 or above share the loaded class entry at class - 1 (class 3 uses
	/// ClassData[2]) and team-1 bots the default one; a null entry is created in place, so all bots
	/// of that class share it.
	/// </summary>
	public AIDataIndividual GetAIData()
	{
		if (this.cachedAIData == null || UnityEngine.Random.Range(0, 1000) == 3)
		{
			if (this.GetClassID() > 0 && this.IsBot && this.TeamID == 0)
			{
				int num = this.GetClassID() - 1;
				if (PLGlobal.Instance.LoadedAIData != null && PLGlobal.Instance.LoadedAIData.ClassData.Length > num)
				{
					AIDataIndividual aidataIndividual = PLGlobal.Instance.LoadedAIData.ClassData[num];
					if (aidataIndividual == null)
					{
						PLGlobal.Instance.LoadedAIData.ClassData[num] = new AIDataIndividual();
					}
					this.cachedAIData = PLGlobal.Instance.LoadedAIData.ClassData[num];
					return this.cachedAIData;
				}
			}
			else if (this.TeamID == 1 && this.IsBot)
			{
				if (this.GetClassID() > 0)
				{
					int num2 = this.GetClassID() - 1;
					if (PLGlobal.Instance.DefaultAIData != null && PLGlobal.Instance.DefaultAIData.ClassData.Length > num2)
					{
						AIDataIndividual aidataIndividual3 = PLGlobal.Instance.DefaultAIData.ClassData[num2];
						if (aidataIndividual3 == null)
						{
							PLGlobal.Instance.DefaultAIData.ClassData[num2] = new AIDataIndividual();
						}
						this.cachedAIData = PLGlobal.Instance.DefaultAIData.ClassData[num2];
						return this.cachedAIData;
					}
				}
				else
				{
					// Team-1 bots of class 0 get class-0 default data, other team-1 classes a
					// single main priority with TypeData 2 and base 2, each built once per player.
					// Anyone else gets the cached value, which stays null unless a branch filled
					// it earlier.
					if (this.GetClassID() == 0)
					{
						if (this.cachedBasicEnemyAIData == null)
						{
							this.cachedBasicEnemyAIData = new AIDataIndividual();
							PLGlobal.Instance.SetupClassDefaultData(ref this.cachedBasicEnemyAIData, 0);
						}
						this.cachedAIData = this.cachedBasicEnemyAIData;
						return this.cachedAIData;
					}
					if (this.cachedBasicEnemyAIData == null)
					{
						this.cachedBasicEnemyAIData = new AIDataIndividual();
						AIPriority item = new AIPriority(AIPriorityType.E_MAIN, 2, 2);
						this.cachedBasicEnemyAIData.Priorities.Add(item);
					}
					this.cachedAIData = this.cachedBasicEnemyAIData;
					return this.cachedAIData;
				}
			}
		}
		return this.cachedAIData;
	}

	/// <summary>
	/// Every 5 s, for a team-0 class-2 player while the local player is class 0 and the game has
	/// started, adds a program priority with base 2 for each distinct warp-drive program subtype on
	/// the player ship that lacks one; existing ones are never removed.
	/// </summary>
	private void ManageAIPriorities_PreSort()
	{
		if (Time.time - this.lastCheckedCurrentProgramTime > 5f && PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 && PLEncounterManager.Instance.PlayerShip != null && PLServer.Instance != null && PLServer.Instance.GameHasStarted && this.TeamID == 0 && this.GetClassID() == 2)
		{
			this.lastCheckedCurrentProgramTime = Time.time;
			List<PLShipComponent> componentsOfType = PLEncounterManager.Instance.PlayerShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_PROGRAM, false);
			List<int> list = new List<int>();
			for (int i = 0; i < componentsOfType.Count; i++)
			{
				PLWarpDriveProgram plwarpDriveProgram = componentsOfType[i] as PLWarpDriveProgram;
				if (plwarpDriveProgram != null && !list.Contains(plwarpDriveProgram.SubType))
				{
					list.Add(plwarpDriveProgram.SubType);
				}
			}
			for (int j = 0; j < list.Count; j++)
			{
				int subType = list[j];
				bool flag = false;
				foreach (AIPriority aipriority in this.GetAIData().Priorities)
				{
					if (aipriority.Type == AIPriorityType.E_PROGRAM && aipriority.TypeData == subType)
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					this.GetAIData().Priorities.Add(new AIPriority(AIPriorityType.E_PROGRAM, subType, 2));
				}
			}
		}
	}

	/// <summary>
	/// Each frame: adds program priorities, rescores every priority from its overrides, sorts best
	/// first, then on the master with a living pawn takes the first main or class-main priority as
	/// active, with its first subpriority as sub, and at random 0.5 to 2 s intervals ticks the
	/// matching PLBot action. Arena pawns ignore priorities and only hunt enemies.
	/// </summary>
	private void UpdateAIPriorities()
	{
		if (this.GetAIData() != null)
		{
			this.ManageAIPriorities_PreSort();
			foreach (AIPriority inPri in this.GetAIData().Priorities)
			{
				this.UpdateAIPriority(inPri);
			}
			this.SortAIPriorities();
			// Reset every frame, so off the master or without a living pawn both stay null and
			// GetPlayerName shows no priority.
			this.ActiveMainPriority = null;
			this.ActiveSubPriority = null;
			if (PhotonNetwork.isMasterClient && this.MyPawn != null && !this.MyPawn.IsDead)
			{
				if (this.MyPawn.SpawnedInArena)
				{
					if (Time.time - this.LastTickAITime > UnityEngine.Random.Range(0.5f, 2f))
					{
						this.LastTickAITime = Time.time;
						this.MyBot.TickHuntEnemies();
					}
				}
				else
				{
					foreach (AIPriority aipriority in this.GetAIData().Priorities)
					{
						if (aipriority.Type == AIPriorityType.E_MAIN || aipriority.Type == AIPriorityType.E_CLASS_MAIN)
						{
							this.ActiveMainPriority = aipriority;
							if (this.ActiveMainPriority != null && this.ActiveMainPriority.Subpriorities.Count > 0)
							{
								this.ActiveSubPriority = this.ActiveMainPriority.Subpriorities[0];
							}
							if (Time.time - this.LastTickAITime > UnityEngine.Random.Range(0.5f, 2f) && this.ActiveMainPriority != null)
							{
								this.LastTickAITime = Time.time;
								AIPriorityType type = this.ActiveMainPriority.Type;
								if (type == AIPriorityType.E_MAIN || type == AIPriorityType.E_CLASS_MAIN)
								{
									// Displayed types with no case here tick nothing.
									switch ((EAIPriorityListDisplayed)this.ActiveMainPriority.TypeData)
									{
									case EAIPriorityListDisplayed.MAN_STATION:
									case EAIPriorityListDisplayed.PIL_FLY_SHIP:
										this.MyBot.TickOptimizeStationAction(null);
										break;
									case EAIPriorityListDisplayed.FIRE_PATROL:
										this.MyBot.TickGoToFireAction(null);
										break;
									case EAIPriorityListDisplayed.REPAIR_SYSTEM:
										this.MyBot.TickRepairNearbySystemAction(null);
										break;
									case EAIPriorityListDisplayed.MAN_TURRET:
										this.MyBot.TickManTurretAction(null);
										break;
									case EAIPriorityListDisplayed.CLOSE_TO_CAPTAIN:
										this.MyBot.TickGoCloseToCaptainAction(null);
										break;
									case EAIPriorityListDisplayed.STARTUP_SHIP:
										this.MyBot.TickStartupShipAction(null);
										break;
									case EAIPriorityListDisplayed.REPEL_INVADERS:
									case EAIPriorityListDisplayed.DEFEND_SELF:
										this.MyBot.TickFindInvaderAction(null);
										break;
									case EAIPriorityListDisplayed.HEAL_SELF:
										this.MyBot.TickFindAtriumAction(null);
										break;
									case EAIPriorityListDisplayed.GETAMMO:
										this.MyBot.TickGoToNearestAmmoSupply();
										break;
									case EAIPriorityListDisplayed.SELL_BISCUITS:
										this.MyBot.TickSellBiscuits();
										break;
									case EAIPriorityListDisplayed.MANAGE_CLOAKING_SYS:
										this.MyBot.TickManageCloakingSys();
										break;
									case EAIPriorityListDisplayed.REPAIR_CREWMATES:
										this.MyBot.TickRepairCrewmates();
										break;
									case EAIPriorityListDisplayed.REVIVE_CREWMATE:
										this.MyBot.TickReviveCrewmate();
										break;
									case EAIPriorityListDisplayed.BOARD_ENEMY_SHIP:
										// Boarding is steered by the top subpriority, and unlisted
										// subtypes head for the enemy ship; with no subpriority
										// nothing is ticked.
										if (this.ActiveSubPriority != null)
										{
											switch ((EAIPriorityListDisplayed)this.ActiveSubPriority.TypeData)
											{
											case EAIPriorityListDisplayed.NEUTRALIZE_CREW:
												this.MyBot.TickHuntEnemies();
												break;
											case EAIPriorityListDisplayed.DESTROY_SHIP_SYSTEMS:
												this.MyBot.TickHuntShipSystems();
												break;
											case EAIPriorityListDisplayed.STAY_TOGETHER:
												this.MyBot.TickFormHuntingParty();
												break;
											case EAIPriorityListDisplayed.CAPTURE_SCREENS:
												this.MyBot.TickFindAndCaptureScreensAction(null);
												break;
											case EAIPriorityListDisplayed.GOTO_ENEMY_SHIP:
											default:
												this.MyBot.TickGoToEnemyShipAction(null);
												break;
											}
										}
										break;
									}
								}
							}
							// Only the first main or class-main priority in sorted order is ever
							// acted on.
							break;
						}
					}
				}
			}
		}
	}

	private void RunMainPriority(AIPriority pri)
	{
	}

	/// <summary>
	/// Scores from 0 to 1 how badly the starting ship's systems 0 to 3 need repair: each system's
	/// damage, 1 - health ratio, is raised by its repair-system metadata Data as a percentage
	/// capped at doubling, and the worst raised damage, capped at 1, is returned. E.g. ratio 0.6
	/// gives 0.4 and Data 50 makes it 0.6; no starting ship gives 0.
	/// </summary>
	public float GetRepairSystemImportance()
	{
		int num = 0;
		float num2 = 1f;
		if (this.StartingShip != null)
		{
			for (int i = 0; i < 4; i++)
			{
				PLMainSystem systemFromID = this.StartingShip.GetSystemFromID(i);
				if (systemFromID != null)
				{
					float num3 = 1f - systemFromID.GetHealthRatio();
					PLPriorityMetadata_FloatRange priorityMetadata = this.GetPriorityMetadata<PLPriorityMetadata_FloatRange>(EAIPriorityListDisplayed.REPAIR_SYSTEM, i);
					if (priorityMetadata != null)
					{
						num3 *= 1f + Mathf.Clamp01(priorityMetadata.Data * 0.01f);
					}
					float num4 = Mathf.Clamp01(1f - num3);
					num2 = Mathf.Min(num2, num4);
					num++;
				}
			}
		}
		return 1f - Mathf.Clamp01(num2);
	}

	/// <summary>
	/// The target of the pawn's ship, unless its quantum shield is active, IsShipInfoBase is set or
	/// it is in warp; also null when it is not a PLShipInfo.
	/// </summary>
	public PLShipInfo GetShipToBoard()
	{
		PLShipInfoBase plshipInfoBase = null;
		if (this.GetPawn() != null && this.GetPawn().CurrentShip != null)
		{
			plshipInfoBase = this.GetPawn().CurrentShip.TargetShip;
		}
		if (plshipInfoBase != null && (plshipInfoBase.IsQuantumShieldActive || plshipInfoBase.IsShipInfoBase || plshipInfoBase.InWarp))
		{
			plshipInfoBase = null;
		}
		if (plshipInfoBase != null)
		{
			return plshipInfoBase as PLShipInfo;
		}
		return null;
	}

	/// <summary>
	/// The score is the Priority of the first override in list order that is active for this player
	/// (any sort ID below int.MaxValue qualifies, and the loop stops there), otherwise the base
	/// priority; subpriorities are scored recursively the same way.
	/// </summary>
	private void UpdateAIPriority(AIPriority pri)
	{
		PLAIPriorityOverride plaipriorityOverride = null;
		int num = int.MaxValue;
		foreach (PLAIPriorityOverride plaipriorityOverride2 in pri.Overrides)
		{
			if (plaipriorityOverride2.MasterClient_SortID < num && plaipriorityOverride2.IsActive(this))
			{
				plaipriorityOverride = plaipriorityOverride2;
				num = plaipriorityOverride2.MasterClient_SortID;
				break;
			}
		}
		if (plaipriorityOverride != null)
		{
			pri.LastCalculated_PriorityValue = plaipriorityOverride.Priority;
		}
		else
		{
			pri.LastCalculated_PriorityValue = pri.BasePriority;
		}
		foreach (AIPriority inPri in pri.Subpriorities)
		{
			this.UpdateAIPriority(inPri);
		}
	}

	/// <summary>
	/// Clears every player's cache so the next GetAIData call repeats the lookup.
	/// </summary>
	public static void ClearCachedAIData()
	{
		if (PLServer.Instance != null)
		{
			foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
			{
				if (plplayer != null)
				{
					plplayer.cachedAIData = null;
				}
			}
		}
	}

	/// <summary>
	/// Averages each ammo-using gun's fill ratio, clamped to 0 to 1, e.g. 30 of 60 and 10 of 10
	/// give (0.5 + 1) / 2 = 0.75; with no such gun it reports 1 as full.
	/// </summary>
	public float GetAverageAmmoSupply()
	{
		float num = 0f;
		float num2 = 0f;
		foreach (PLPawnItem plpawnItem in this.MyInventory.AllItems)
		{
			if (plpawnItem != null)
			{
				PLPawnItem_Gun plpawnItem_Gun = plpawnItem as PLPawnItem_Gun;
				if (plpawnItem_Gun != null && plpawnItem_Gun.UsesAmmo)
				{
					float num3 = Mathf.Clamp01(plpawnItem_Gun.AmmoCurrent / (float)plpawnItem_Gun.AmmoMax);
					num2 += num3;
					num += 1f;
				}
			}
		}
		if (num != 0f)
		{
			return num2 / num;
		}
		return 1f;
	}

	/// <summary>
	/// Refills the sell attempts to 5 on every warp; OnGameOver sets them to 0.
	/// </summary>
	public void OnWarp()
	{
		this.FBSellAttemptsLeft = 5;
	}

	/// <summary>
	/// False when any displayed dropped item lies within about 0.39 units (squared 0.15) of the
	/// position.
	/// </summary>
	private bool OverlapItemDropCheck(Vector3 pos)
	{
		foreach (DroppedItemVisual droppedItemVisual in PLGameStatic.Instance.Displayed_DroppedItemVisuals)
		{
			if (droppedItemVisual != null && droppedItemVisual.Visual != null && droppedItemVisual.DroppedItem != null)
			{
				float num = Vector3.SqrMagnitude(droppedItemVisual.DroppedItem.Position - pos);
				if (num < 0.15f)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Master only. Searches near the pawn for a free walkable spot, then drops the item on the
	/// current ship or, off ship, into the current CPEI with its sub-hub and interior, announcing
	/// the drop to other clients. Only a successful drop removes the item from the inventory.
	/// </summary>
	[PunRPC]
	public void TellServerToDropItem(int pawnItemNetID, PhotonMessageInfo pmi)
	{
		if (PLServer.Instance == null || !PhotonNetwork.isMasterClient)
		{
			return;
		}
		if (this.MyPawn != null)
		{
			PLPawnItem itemAtNetID = this.MyInventory.GetItemAtNetID(pawnItemNetID);
			Vector3 vector = this.MyPawn.transform.position;
			float num = 0f;
			bool flag = false;
			NNConstraint nnconstraint = new NNConstraint();
			PLPathfinderGraphEntity pgeforPlayer = PLPathfinder.GetInstance().GetPGEforPlayer(this);
			nnconstraint.constrainDistance = true;
			nnconstraint.constrainWalkability = true;
			if (pgeforPlayer != null && pgeforPlayer.Graph != null)
			{
				// The first candidate is the pawn position. A spot passes when the nearest
				// walkable node's clamped position lies within about 0.39 units of the point 0.8
				// below it and no dropped item is close; each miss widens the radius by 0.02,
				// reaching 2 units after 100 tries, at a scrambled angle.
				for (int i = 0; i < 100; i++)
				{
					if (Vector3.SqrMagnitude(pgeforPlayer.Graph.GetNearest(vector, nnconstraint).clampedPosition - (vector - Vector3.up * 0.8f)) > 0.15f)
					{
						flag = false;
					}
					else
					{
						flag = this.OverlapItemDropCheck(vector);
					}
					num += 0.02f;
					if (flag)
					{
						break;
					}
					// The angle feeds Sin and Cos as radians, so the modulo only scrambles it;
					// e.g. i = 1 with radius 0.04 gives 1 + 711 + 44.84 = 756.84, then 36.84.
					float f = (i * 113 % 7 + i * 711f + num * 1121f) % 360f;
					vector = this.MyPawn.transform.position + new Vector3(Mathf.Sin(f), 0f, Mathf.Cos(f)).normalized * num;
				}
			}
			if (flag)
			{
				bool flag2 = false;
				if (itemAtNetID != null)
				{
					if (this.MyPawn.CurrentShip != null)
					{
						PLPlayerDroppedItem plplayerDroppedItem = new PLPlayerDroppedItem(itemAtNetID.getHash(), vector, PLServer.Instance.GetNew_DroppedPlayerItemID());
						this.MyPawn.CurrentShip.AllPlayerDroppedItems.Add(plplayerDroppedItem);
						this.MyPawn.CurrentShip.photonView.RPC("NewDroppedItem", PhotonTargets.Others, new object[]
						{
							plplayerDroppedItem.DroppedItemID,
							plplayerDroppedItem.Position,
							(int)plplayerDroppedItem.ItemHash
						});
						flag2 = true;
					}
					else if (PLEncounterManager.Instance.GetCPEI() != null && this.MyPawn.MyCurrentTLI != null)
					{
						// The interior ID is -1 when the pawn is in no interior.
						PLPlayerDroppedItem_WithTLIData plplayerDroppedItem_WithTLIData = new PLPlayerDroppedItem_WithTLIData(itemAtNetID.getHash(), vector, PLServer.Instance.GetNew_DroppedPlayerItemID(), this.MyPawn.MyCurrentTLI.SubHubID, (this.MyPawn.MyInterior != null) ? this.MyPawn.MyInterior.InteriorID : -1);
						if (this.MyPawn.MyInterior != null)
						{
							PLEncounterManager.Instance.GetCPEI().AllPlayerDroppedItems.Add(plplayerDroppedItem_WithTLIData);
							PLServer.Instance.photonView.RPC("UpdateCPEI_PlayerDroppedItemInfo", PhotonTargets.Others, new object[]
							{
								plplayerDroppedItem_WithTLIData.DroppedItemID,
								(int)plplayerDroppedItem_WithTLIData.ItemHash,
								plplayerDroppedItem_WithTLIData.Position,
								PLEncounterManager.Instance.GetCPEI().GetSectorID(),
								plplayerDroppedItem_WithTLIData.SubHubID,
								plplayerDroppedItem_WithTLIData.InteriorID
							});
							flag2 = true;
						}
						else
						{
							PLEncounterManager.Instance.GetCPEI().AllPlayerDroppedItems.Add(plplayerDroppedItem_WithTLIData);
							PLServer.Instance.photonView.RPC("UpdateCPEI_PlayerDroppedItemInfo", PhotonTargets.Others, new object[]
							{
								plplayerDroppedItem_WithTLIData.DroppedItemID,
								(int)plplayerDroppedItem_WithTLIData.ItemHash,
								plplayerDroppedItem_WithTLIData.Position,
								PLEncounterManager.Instance.GetCPEI().GetSectorID(),
								plplayerDroppedItem_WithTLIData.SubHubID,
								plplayerDroppedItem_WithTLIData.InteriorID
							});
							flag2 = true;
						}
					}
					if (flag2)
					{
						this.MyInventory.photonView.RPC("RemoveItemByNetID", PhotonTargets.Others, new object[]
						{
							pawnItemNetID
						});
						this.MyInventory.RemoveItem(itemAtNetID);
						PLPlayer plplayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
						// A human team-0 sender other than the class-0 player triggers a
						// notification to that player, passing the estimated server time plus 3000
						// ms.
						if (plplayer != null && plplayer.TeamID == 0 && !plplayer.IsBot)
						{
							PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
							if (cachedFriendlyPlayerOfClass != null && plplayer != cachedFriendlyPlayerOfClass)
							{
								PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
								{
									"[PL] has dropped an item: " + itemAtNetID.GetItemName(),
									plplayer.GetPlayerID(),
									PLServer.Instance.GetEstimatedServerMs() + 3000,
									true
								});
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Looks the item up among the current TLI's ship drops or, off ship, among the current CPEI's
	/// drops, adds a new inventory item decoded from its hash under a fresh server ID, then removes
	/// the drop and tells other clients. Unknown IDs change nothing.
	/// </summary>
	[PunRPC]
	public void AttemptToPickupDroppedPlayerPawnItem(int droppedPlayerItemID)
	{
		if (this.MyCurrentTLI == null)
		{
			return;
		}
		uint num;
		uint num2;
		uint num3;
		if (this.MyCurrentTLI.MyShipInfo != null)
		{
			PLPlayerDroppedItem plplayerDroppedItem = null;
			foreach (PLPlayerDroppedItem plplayerDroppedItem2 in this.MyCurrentTLI.MyShipInfo.AllPlayerDroppedItems)
			{
				if (plplayerDroppedItem2 != null && plplayerDroppedItem2.DroppedItemID == droppedPlayerItemID)
				{
					PLPawnItem.GetPawnInfoFromHash((int)plplayerDroppedItem2.ItemHash, out num, out num2, out num3);
					this.MyInventory.UpdateItem(PLServer.Instance.PawnInvItemIDCounter++, (int)num, (int)num2, (int)num3, -1);
					plplayerDroppedItem = plplayerDroppedItem2;
					break;
				}
			}
			if (plplayerDroppedItem != null)
			{
				this.MyCurrentTLI.MyShipInfo.AllPlayerDroppedItems.Remove(plplayerDroppedItem);
				this.MyCurrentTLI.MyShipInfo.photonView.RPC("RemoveDroppedItem", PhotonTargets.Others, new object[]
				{
					droppedPlayerItemID
				});
				return;
			}
		}
		else if (PLEncounterManager.Instance.GetCPEI() != null)
		{
			PLPlayerDroppedItem_WithTLIData plplayerDroppedItem_WithTLIData = null;
			foreach (PLPlayerDroppedItem_WithTLIData plplayerDroppedItem_WithTLIData2 in PLEncounterManager.Instance.GetCPEI().AllPlayerDroppedItems)
			{
				if (plplayerDroppedItem_WithTLIData2 != null && plplayerDroppedItem_WithTLIData2.DroppedItemID == droppedPlayerItemID)
				{
					PLPawnItem.GetPawnInfoFromHash((int)plplayerDroppedItem_WithTLIData2.ItemHash, out num, out num2, out num3);
					this.MyInventory.UpdateItem(PLServer.Instance.PawnInvItemIDCounter++, (int)num, (int)num2, (int)num3, -1);
					plplayerDroppedItem_WithTLIData = plplayerDroppedItem_WithTLIData2;
					break;
				}
			}
			if (plplayerDroppedItem_WithTLIData != null)
			{
				PLEncounterManager.Instance.GetCPEI().AllPlayerDroppedItems.Remove(plplayerDroppedItem_WithTLIData);
				PLServer.Instance.photonView.RPC("RemoveCPEI_PlayerDroppedItemInfo", PhotonTargets.Others, new object[]
				{
					droppedPlayerItemID,
					PLEncounterManager.Instance.GetCPEI().GetSectorID()
				});
			}
		}
	}

	/// <summary>
	/// Orders priorities and each subpriority list by calculated value, highest first, with ties
	/// broken by higher TypeData; e.g. (5, 1), (5, 3) and (7, 0) as (value, TypeData) sort to (7,
	/// 0), (5, 3), (5, 1).
	/// </summary>
	private void SortAIPriorities()
	{
		this.GetAIData().Priorities.Sort(delegate(AIPriority a, AIPriority b)
		{
			int num = b.LastCalculated_PriorityValue.CompareTo(a.LastCalculated_PriorityValue);
			if (num != 0)
			{
				return num;
			}
			return b.TypeData.CompareTo(a.TypeData);
		});
		foreach (AIPriority aipriority in this.GetAIData().Priorities)
		{
			aipriority.Subpriorities.Sort(delegate(AIPriority a, AIPriority b)
			{
				int num = b.LastCalculated_PriorityValue.CompareTo(a.LastCalculated_PriorityValue);
				if (num != 0)
				{
					return num;
				}
				return b.TypeData.CompareTo(a.TypeData);
			});
		}
	}

	public PLPawnInventory MyInventory;

	public int TeamID;

	/// <summary>
	/// -1 until assigned; SetPlayerID and several Update checks treat -1 as no ID.
	/// </summary>
	private int PlayerID = -1;

	/// <summary>
	/// -1 means no class; names and colours fall back to "N/A" and grey for it.
	/// </summary>
	private int ClassID = -1;

	public int FactionID;

	private string PlayerName = "IAmNullPlease";

	private PhotonPlayer PhotonPlayer;

	private PLPawn MyPawn;

	public PLBot MyBot;

	private bool m_IsBot;

	private bool m_RecievedUpdate;

	public PLInterior CurrentInterior;

	private bool m_OnPlanet;

	public PLShipInfo StartingShip;

	/// <summary>
	/// -1 until the first teleport; Update re-resolves MyCurrentTLI from it.
	/// </summary>
	private int m_SubHubID = -1;

	private int m_TTIID = -1;

	public int FBSellAttemptsLeft;

	public int FBBiscuitsSoldSinceWarp;

	/// <summary>
	/// Prefab of the current pawn; Update respawns when it differs from GetPawnPrefabName.
	/// </summary>
	public string SpawnedPrefabName = "";

	public bool SpawnedStartPawn;

	public bool PreviewPlayer;

	private bool SentLateInfoRequest;

	private bool HasStarted;

	private bool m_CanBeRevived;

	private Dictionary<int, bool> m_ReadyForShipComponentUpdates = new Dictionary<int, bool>();

	private bool m_ReadyForPickupObjectUpdates;

	private bool m_ReadyForPickupComponentUpdates;

	private bool m_ReadyForPickupRandomComponentUpdates;

	private bool m_ReadyForProbePickupUpdates;

	private bool m_AttemptedToMoveDefaultItemsFromLocker;

	public float lastServerOnSysInstValueChanged_NotificationSentTime;

	public int ArenaScore = 0;

	/// <summary>
	/// Seconds since Start, advanced in Update; gates game-over checks, bot removal and the first
	/// pawn spawn.
	/// </summary>
	public float PlayerLifeTime = 0f;

	public float LastKickAttemptTime = 0f;

	private bool m_IsGodModeActive;

	public ClassDataBlock ClassDataBlock_Server = null;

	/// <summary>
	/// Kept within 0 to 1 by Update, which decays it each frame.
	/// </summary>
	public float BAC = 0f;

	private float LastDistressBeepTime = 0f;

	[NonSerialized]
	public CustomPawnData[] MyCustomPawnData = new CustomPawnData[28];

	public bool Gender_IsMale;

	public int RaceID;

	public float LocalEditGenderTime;

	public float LocalEditRaceTime;

	/// <summary>
	/// Starts at ushort.MaxValue, which travels as -1 when cast to short.
	/// </summary>
	public ushort TS_ClientID = 65535;

	public bool TS_ValidClientID;

	private float LastValidClientIDSendTime;

	private ushort TS_ClientID_LastSentToHost = 65535;

	public bool TS_IsTalking;

	public bool TS_IsMuted;

	public PLPathfinderGraphEntity MyPGE;

	private bool AlarmsArePlayingSFX;

	[HideInInspector]
	public AIPriority ActiveMainPriority;

	[HideInInspector]
	public AIPriority ActiveSubPriority;

	public int m_PlayerLocationUpdateCounter;

	public PLTeleportationLocationInstance MyCurrentTLI;

	/// <summary>
	/// Unique IDs of recently deleted overrides, trimmed by Update once it exceeds 50.
	/// </summary>
	public List<int> RecentlyDeletedOverrideUniqueIDs = new List<int>();

	private bool m_HasSetupPriorityMetadata;

	/// <summary>
	/// Receive time per PriID, stamped by SafeGetUpdatedPriority.
	/// </summary>
	private Dictionary<int, float> m_PriorityLevelsLocalEditTime = new Dictionary<int, float>();

	private float OverrideSendTimer_LastStartTime;

	/// <summary>
	/// Minimum gap in seconds between override passes; priorities also use 10 and metadata and
	/// talents 5.
	/// </summary>
	private float OverrideSendTimer_MinTime = 10f;

	private bool CurrentlySendingOverridesToOthers;

	private float EndSyncOverrideTime;

	private float PrioritySendTimer_LastStartTime;

	private float PrioritySendTimer_MinTime = 10f;

	private bool CurrentlySendingPrioritiesToOthers;

	private float EndSyncPriorityTime;

	private float MetadataSendTimer_LastStartTime;

	private float MetadataSendTimer_MinTime = 5f;

	private bool CurrentlySendingMetadataToOthers;

	private float EndSyncMetadataTime;

	public int TalentPointsAvailable = 5;

	/// <summary>
	/// One rank per talent ID; 54 matches the send loop bound.
	/// </summary>
	public int[] Talents = new int[54];

	/// <summary>
	/// Per-talent local edit times read by SendTalentsToPhotonTargets.
	/// </summary>
	public float[] TalentsLocalEditTime = new float[54];

	private float TalentsSendTimer_LastStartTime;

	private float TalentsSendTimer_MinTime = 5f;

	private bool CurrentlySendingTalentsToOthers;

	private float EndSyncTalentsTime;

	private bool sciHealPawnFrame;

	private float LastSciHealPawnFrame;

	private List<PLPawnInventoryBase> m_PossibleTargetInventorys = new List<PLPawnInventoryBase>();

	private float m_LastPTICheckTime;

	public int LoadedHubID;

	/// <summary>
	/// Far in the past so the first game-over check runs at once.
	/// </summary>
	public float LastGameOverCheckTime = -99999f;

	/// <summary>
	/// Estimated server ms of the last check that found the team alive.
	/// </summary>
	public int LastGameOverCondCheckTimeSucceed;

	private bool WarpSoundPlaying;

	private bool WarpChargeSoundPlaying;

	private bool StartedLocalUpdatesForCustomPawnData;

	private bool SetupFactionIDFromShip;

	public bool ReadyForCustomPawnDataUpdates;

	private bool ExosuitSFXActive;

	private bool FireSFXActive;

	private bool RepairGunSFXActive;

	private bool internalCaptainIsSittingDown;

	private bool PlayingMegaTurretTargetingA_SFX;

	private bool PlayingMegaTurretTargetingB_SFX;

	private bool PlayingMegaTurretMissileLocking_SFX;

	[HideInInspector]
	public PLPriorityMetadata_Float priorityMetadata_StayCloseToCaptain_Range = new PLPriorityMetadata_Float();

	[HideInInspector]
	public PLPriorityMetadata_FloatRange priorityMetadata_ManTurret_Patience = new PLPriorityMetadata_FloatRange();

	[HideInInspector]
	public PLPriorityMetadata_FloatRange priorityMetadata_ManTurret_Aggressiveness = new PLPriorityMetadata_FloatRange();

	[HideInInspector]
	public PLPriorityMetadata_FloatRange priorityMetadata_BoardEnemyShip_DestroySystemsPriority = new PLPriorityMetadata_FloatRange();

	[HideInInspector]
	public PLPriorityMetadata_FloatRange priorityMetadata_BoardEnemyShip_ClaimShipPriority = new PLPriorityMetadata_FloatRange();

	[HideInInspector]
	public PLPriorityMetadata_FloatRange priorityMetadata_BoardEnemyShip_FightEnemyCrewPriority = new PLPriorityMetadata_FloatRange();

	[HideInInspector]
	public PLPriorityMetadata_FloatRange priorityMetadata_RepelInvaders_Aggressiveness = new PLPriorityMetadata_FloatRange();

	[HideInInspector]
	public PLPriorityMetadata_FloatRange priorityMetadata_RepairSystems_Engineering = new PLPriorityMetadata_FloatRange();

	[HideInInspector]
	public PLPriorityMetadata_FloatRange priorityMetadata_RepairSystems_Weapons = new PLPriorityMetadata_FloatRange();

	[HideInInspector]
	public PLPriorityMetadata_FloatRange priorityMetadata_RepairSystems_Science = new PLPriorityMetadata_FloatRange();

	[HideInInspector]
	public PLPriorityMetadata_FloatRange priorityMetadata_RepairSystems_LifeSupport = new PLPriorityMetadata_FloatRange();

	[HideInInspector]
	public PLPriorityMetadata_ProgramPriorityArray priorityMetadata_ScientistPrograms = new PLPriorityMetadata_ProgramPriorityArray();

	public Vector3 MovementOrderLoc = Vector3.zero;

	public PLTeleportationLocationInstance MovementOrderTLI;

	public PLInterior MovementOrderInterior;

	public float MovementOrder_Time;

	public int LocalWarpsCompleted;

	private float LastMoveOrderPreviewTime;

	/// <summary>
	/// Vector3.zero here means no move-order target.
	/// </summary>
	private Vector3 LastMoveOrderPreviewLoc;

	private GameObject MoveOrderPreviewObject;

	private string LastSentAIName_String = "";

	private bool LastSentAIGender_IsMale = true;

	/// <summary>
	/// -1 differs from any real race, so the first comparison counts as a change.
	/// </summary>
	private int LastSentAIRaceID = -1;

	private float LastSendAIName_Time;

	private float LastSendAIGender_Time;

	private float LastSentAIRaceID_Time;

	private float LastTickAITime;

	/// <summary>
	/// Far in the past so bots have no grace period at start.
	/// </summary>
	private float LastAtriumFlaggedAsRespawningUsTime = -500f;

	private float DestroySelfCounter;

	/// <summary>
	/// Per-player AI data for team-1 class-0 or negative-class bots, built once.
	/// </summary>
	private AIDataIndividual cachedBasicEnemyAIData;

	private AIDataIndividual cachedAIData;

	/// <summary>
	/// Far in the past so the first program check runs at once.
	/// </summary>
	private float lastCheckedCurrentProgramTime = -500f;
}
