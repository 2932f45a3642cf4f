/*
 * Keeps the starmap, chaos events and missions in step across the Photon session. Per-player
 * coroutines wait until the galaxy has sector infos, then push sector names, planet flags, mission
 * IDs, biscuit counts, distress flags and packed sector data to one player in bursts paced by
 * waits plus PLNetworkManager.Instability. StarmapDataFromSector and ClientUpdateSectorData must
 * share one bit layout. On the master client, ChaosUpdate walks ProcessedChaosLevel up toward
 * ChaosLevel in 0.2 steps, ticking ships and factions. Mission RPCs look missions up in
 * AllMissions by type ID, and ending one applies rewards and then broadcasts
 * MissionCompletedClient.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PLServer : PLServerBase
{
	/// <summary>
	/// Unpacks a sector record built by StarmapDataFromSector: bits 0–11 ID, 12–18 visual
	/// indication, 19 long-range warp flag, 20 visited flag, 21–25 faction. Example: ID 5, visual
	/// 3, warp 1, visited 0, faction 2 packs to 5 + 12288 + 524288 + 4194304 = 4730885, and unpacks
	/// back to those values.
	/// </summary>
	[PunRPC]
	private void ClientUpdateSectorData(int inSectorData)
	{
		// Only 12 bits carry the ID, so the record can address sector IDs 0–4095.
		uint sectorID = (uint)(inSectorData & 0xFFF);
		uint visualIndication = ((uint)inSectorData >> 12) & 0x7F;
		uint longRangeWarp = ((uint)inSectorData >> 19) & 1;
		uint visited = ((uint)inSectorData >> 20) & 1;
		uint faction = ((uint)inSectorData >> 21) & 0x1Fu;
		// A linear scan by ID; if no sector matches, the record is ignored.
		foreach (PLSectorInfo sectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			if (sectorInfo.ID == (int)sectorID)
			{
				sectorInfo.Visited = visited == 1;
				sectorInfo.IsPartOfLongRangeWarpNetwork = longRangeWarp == 1;
				// Compared before the fields are overwritten below, so the persistent encounter is
				// dropped only when the look or owner of the sector actually changes; moving the
				// assignments above this check would stop the clearing.
				if ((uint)(int)sectorInfo.VisualIndication != visualIndication || sectorInfo.MySPI.Faction != (int)faction)
				{
					PLEncounterManager.Instance.ClearPersistantEncounterInstanceForSector(sectorInfo.ID);
				}
				sectorInfo.VisualIndication = (ESectorVisualIndication)visualIndication;
				sectorInfo.MySPI.Faction = (int)faction;
				break;
			}
		}
	}

	/// <summary>
	/// Packs one sector into an int with the layout ClientUpdateSectorData reads. Values wider than
	/// their field are cut to their low bits (faction to 5 bits, visual indication to 7), and the
	/// top set bit is 25, so the result is never negative.
	/// </summary>
	public static int StarmapDataFromSector(PLSectorInfo inSector)
	{
		uint num = (uint)(inSector.ID & 0xFFF);
		uint num2 = (((uint)(int)inSector.VisualIndication & 0x7Fu) << 12) & 0x7F000;
		uint num3 = (uint)((Convert.ToInt32(inSector.IsPartOfLongRangeWarpNetwork) & 1) << 19);
		uint num4 = (uint)((Convert.ToInt32(inSector.Visited) & 1) << 20);
		uint num5 = (uint)((inSector.MySPI.Faction & 0x1F) << 21);
		return (int)(num | num2 | num3 | num4 | num5);
	}

	/// <summary>
	/// Runs on every client when the master broadcasts it. Matches the first non-null mission of
	/// this type and, when it has not ended yet, notifies each objective, marks it Ended and
	/// reports the credit reward; the Ended guard stops a repeated call from counting credits
	/// twice.
	/// </summary>
	[PunRPC]
	public void MissionCompletedClient(int inMissionTypeID)
	{
		MissionData missionOfTypeID = PLCampaignIO.Instance.GetMissionOfTypeID(inMissionTypeID);
		bool missionFound = false;
		PLMissionBase mission = null;
		foreach (PLMissionBase existingMission in AllMissions)
		{
			if (!(existingMission == null) && existingMission.MissionTypeID == inMissionTypeID)
			{
				missionFound = true;
				mission = existingMission;
				break;
			}
		}
		if (missionOfTypeID != null && missionFound && mission != null && !mission.Ended)
		{
			foreach (PLMissionObjective objective in mission.Objectives)
			{
				if (objective != null)
				{
					objective.OnMissionCompleted();
				}
			}
			mission.Ended = true;
			PLGameProgressManager.Instance.OnCreditsEarned(missionOfTypeID.Reward_Credits);
		}
		// The master broadcasts the warning and progress RPCs whether or not a local mission was
		// found or still running.
		if (PhotonNetwork.isMasterClient)
		{
			base.photonView.RPC("AddCrewWarning", PhotonTargets.All, "MISSION COMPLETED", Color.yellow, 2, "MSN");
			base.photonView.RPC("RegisterMissionProgress_Completed", PhotonTargets.All, missionOfTypeID.MissionID);
		}
	}

	/// <summary>
	/// Per-player sync of each sector's HasPlanet flag. The first pass sends only sectors that have
	/// a planet, pausing 0.6 s plus instability after every 5 messages.
	/// </summary>
	private IEnumerator StarmapNamesNetworkUpdatePlanetAndMiscInfo(PhotonPlayer inPlayer)
	{
		while (Application.isPlaying && (PLGlobal.Instance.Galaxy == null || PLGlobal.Instance.Galaxy.AllSectorInfos.Count == 0))
		{
			yield return new WaitForEndOfFrame();
		}
		int msgCount = 0;
		int loops = 0;
		// A snapshot list, so the galaxy dictionary can change during the yields below without
		// breaking the enumeration.
		List<PLSectorInfo> cachedSectorInfos = new List<PLSectorInfo>(PLGlobal.Instance.Galaxy.AllSectorInfos.Values);
		foreach (PLSectorInfo cachedSectorInfo in cachedSectorInfos)
		{
			if (cachedSectorInfo != null && cachedSectorInfo.MySPI.HasPlanet)
			{
				base.photonView.RPC("ClientUpdateMiscInfo", inPlayer, cachedSectorInfo.ID, cachedSectorInfo.MySPI.HasPlanet);
				msgCount++;
				if (msgCount >= 5)
				{
					msgCount = 0;
					yield return new WaitForSeconds(0.6f + PLNetworkManager.Instance.Instability);
				}
			}
		}
		// Ticks every 0.1 s; once loops passes 10 (about a second) it stays above 10, so from then
		// on every tick resends the flag for all sectors, now pausing 10 s plus instability per 5
		// messages.
		while (Application.isPlaying)
		{
			if (loops > 10)
			{
				cachedSectorInfos = null;
				cachedSectorInfos = new List<PLSectorInfo>(PLGlobal.Instance.Galaxy.AllSectorInfos.Values);
				foreach (PLSectorInfo cachedSectorInfo2 in cachedSectorInfos)
				{
					if (cachedSectorInfo2 != null)
					{
						base.photonView.RPC("ClientUpdateMiscInfo", inPlayer, cachedSectorInfo2.ID, cachedSectorInfo2.MySPI.HasPlanet);
						msgCount++;
						if (msgCount >= 5)
						{
							msgCount = 0;
							yield return new WaitForSeconds(10f + PLNetworkManager.Instance.Instability);
						}
					}
				}
			}
			yield return new WaitForSeconds(0.1f);
			loops++;
		}
	}

	/// <summary>
	/// Same two-phase pattern as the planet sync, for sector names: a fast first pass at 0.5 s per
	/// 5 messages, then full resends paced at 10 s per 5.
	/// </summary>
	private IEnumerator StarmapNamesNetworkUpdatePlayer(PhotonPlayer inPlayer)
	{
		while (Application.isPlaying && (PLGlobal.Instance.Galaxy == null || PLGlobal.Instance.Galaxy.AllSectorInfos.Count == 0))
		{
			yield return new WaitForEndOfFrame();
		}
		int msgCount = 0;
		int loops = 0;
		List<PLSectorInfo> cachedSectorInfos = new List<PLSectorInfo>(PLGlobal.Instance.Galaxy.AllSectorInfos.Values);
		foreach (PLSectorInfo cachedSectorInfo in cachedSectorInfos)
		{
			if (cachedSectorInfo != null)
			{
				base.photonView.RPC("ClientUpdateSectorName", inPlayer, cachedSectorInfo.ID, cachedSectorInfo.Name);
				msgCount++;
				if (msgCount >= 5)
				{
					msgCount = 0;
					yield return new WaitForSeconds(0.5f + PLNetworkManager.Instance.Instability);
				}
			}
		}
		while (Application.isPlaying)
		{
			if (loops > 10)
			{
				cachedSectorInfos = null;
				cachedSectorInfos = new List<PLSectorInfo>(PLGlobal.Instance.Galaxy.AllSectorInfos.Values);
				foreach (PLSectorInfo cachedSectorInfo2 in cachedSectorInfos)
				{
					if (cachedSectorInfo2 != null)
					{
						base.photonView.RPC("ClientUpdateSectorName", inPlayer, cachedSectorInfo2.ID, cachedSectorInfo2.Name);
						msgCount++;
						if (msgCount >= 5)
						{
							msgCount = 0;
							yield return new WaitForSeconds(10f + PLNetworkManager.Instance.Instability);
						}
					}
				}
			}
			yield return new WaitForSeconds(0.1f);
			loops++;
		}
	}

	/// <summary>
	/// Per-player sync of BiscuitsSoldCounter, started 8 s after the galaxy appears.
	/// </summary>
	private IEnumerator StarmapNetworkUpdate_BiscuitSoldCount(PhotonPlayer inPlayer)
	{
		while (Application.isPlaying && (PLGlobal.Instance.Galaxy == null || PLGlobal.Instance.Galaxy.AllSectorInfos.Count == 0))
		{
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(8f);
		int msgCount = 0;
		int loops = 0;
		// Remembers the last value sent to this player per sector ID, so the later loop sends only
		// changes.
		Dictionary<int, int> lastSentValuesToPlayer = new Dictionary<int, int>();
		List<PLSectorInfo> cachedSectorInfos = new List<PLSectorInfo>(PLGlobal.Instance.Galaxy.AllSectorInfos.Values);
		foreach (PLSectorInfo cachedSectorInfo in cachedSectorInfos)
		{
			if (cachedSectorInfo != null)
			{
				// Every sector is recorded, but only non-zero counts are sent, since a zero
				// already matches what the loop treats as the baseline.
				lastSentValuesToPlayer.Add(cachedSectorInfo.ID, cachedSectorInfo.BiscuitsSoldCounter);
				if (cachedSectorInfo.BiscuitsSoldCounter != 0)
				{
					base.photonView.RPC("ClientUpdateSectorBiscuitSoldCount", inPlayer, cachedSectorInfo.ID, cachedSectorInfo.BiscuitsSoldCounter);
					msgCount++;
				}
				if (msgCount >= 5)
				{
					msgCount = 0;
					yield return new WaitForSeconds(1f + PLNetworkManager.Instance.Instability);
				}
			}
		}
		// Ticks every 1 s; after 10 ticks each tick compares every sector with its recorded value
		// and sends only those that differ, waiting 2 s plus instability after each single send.
		while (Application.isPlaying)
		{
			if (loops > 10)
			{
				cachedSectorInfos = null;
				cachedSectorInfos = new List<PLSectorInfo>(PLGlobal.Instance.Galaxy.AllSectorInfos.Values);
				foreach (PLSectorInfo cachedSectorInfo2 in cachedSectorInfos)
				{
					if (cachedSectorInfo2 != null && cachedSectorInfo2.ID != -1)
					{
						bool shouldSendUpdate = false;
						// A sector first seen here is recorded as 0 and sent once even if its
						// count is 0.
						if (!lastSentValuesToPlayer.ContainsKey(cachedSectorInfo2.ID))
						{
							shouldSendUpdate = true;
							lastSentValuesToPlayer.Add(cachedSectorInfo2.ID, 0);
						}
						int lastSentValue = lastSentValuesToPlayer[cachedSectorInfo2.ID];
						if (cachedSectorInfo2.BiscuitsSoldCounter != lastSentValue || shouldSendUpdate)
						{
							lastSentValuesToPlayer[cachedSectorInfo2.ID] = cachedSectorInfo2.BiscuitsSoldCounter;
							base.photonView.RPC("ClientUpdateSectorBiscuitSoldCount", inPlayer, cachedSectorInfo2.ID, cachedSectorInfo2.BiscuitsSoldCounter);
							yield return new WaitForSeconds(2f + PLNetworkManager.Instance.Instability);
						}
					}
				}
			}
			yield return new WaitForSeconds(1f);
			loops++;
		}
	}

	/// <summary>
	/// On the master client, every 2 s copies each persistent encounter's distress flag onto its
	/// sector; encounters whose sector ID is not a key in AllSectorInfos are skipped. Other clients
	/// loop without doing anything.
	/// </summary>
	private IEnumerator UpdateSectorInfoFromPEI()
	{
		while (Application.isPlaying && (PLGlobal.Instance.Galaxy == null || PLGlobal.Instance.Galaxy.AllSectorInfos.Count == 0))
		{
			yield return new WaitForEndOfFrame();
		}
		while (Application.isPlaying)
		{
			if (PhotonNetwork.isMasterClient)
			{
				List<PLPersistantEncounterInstance> list = new List<PLPersistantEncounterInstance>(PLEncounterManager.Instance.GetAllPersistantEncounterInstances().Values);
				foreach (PLPersistantEncounterInstance item in list)
				{
					if (item != null && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(item.GetSectorID()))
					{
						PLSectorInfo sectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[item.GetSectorID()];
						if (sectorInfo != null)
						{
							sectorInfo.DistressSignalActive = item.DistressSignalActive;
						}
					}
				}
			}
			yield return new WaitForSeconds(2f);
		}
	}

	/// <summary>
	/// Per-player sync of distress flags, run every 5 s. Each sector starts as false in the sent
	/// table, so at first only active signals go out, and later only flips; each send waits one
	/// frame.
	/// </summary>
	private IEnumerator StarmapDistressSignalsNetworkUpdatePlayer(PhotonPlayer inPlayer)
	{
		while (Application.isPlaying && (PLGlobal.Instance.Galaxy == null || PLGlobal.Instance.Galaxy.AllSectorInfos.Count == 0))
		{
			yield return new WaitForEndOfFrame();
		}
		Dictionary<int, bool> sentDistressSignalValues = new Dictionary<int, bool>();
		while (Application.isPlaying)
		{
			List<PLSectorInfo> cachedSectorInfos = new List<PLSectorInfo>(PLGlobal.Instance.Galaxy.AllSectorInfos.Values);
			foreach (PLSectorInfo cachedSectorInfo in cachedSectorInfos)
			{
				if (!sentDistressSignalValues.ContainsKey(cachedSectorInfo.ID))
				{
					sentDistressSignalValues.Add(cachedSectorInfo.ID, value: false);
				}
				bool currentValue = sentDistressSignalValues[cachedSectorInfo.ID];
				if (cachedSectorInfo != null && cachedSectorInfo.DistressSignalActive != currentValue)
				{
					sentDistressSignalValues[cachedSectorInfo.ID] = cachedSectorInfo.DistressSignalActive;
					base.photonView.RPC("ClientUpdateSectorDistressSignal", inPlayer, cachedSectorInfo.ID, cachedSectorInfo.DistressSignalActive);
					yield return new WaitForEndOfFrame();
				}
			}
			yield return new WaitForSeconds(5f);
		}
	}

	/// <summary>
	/// Per-player sync of mission IDs, for sectors whose MissionSpecificID is not -1. Same pacing
	/// as the name sync: 0.5 s per 5 messages, then full resends at 10 s per 5.
	/// </summary>
	private IEnumerator StarmapMissionIDsNetworkUpdatePlayer(PhotonPlayer inPlayer)
	{
		while (Application.isPlaying && (PLGlobal.Instance.Galaxy == null || PLGlobal.Instance.Galaxy.AllSectorInfos.Count == 0))
		{
			yield return new WaitForEndOfFrame();
		}
		int msgCount = 0;
		int loops = 0;
		List<PLSectorInfo> cachedSectorInfos = new List<PLSectorInfo>(PLGlobal.Instance.Galaxy.AllSectorInfos.Values);
		foreach (PLSectorInfo cachedSectorInfo in cachedSectorInfos)
		{
			if (cachedSectorInfo != null && cachedSectorInfo.MissionSpecificID != -1)
			{
				base.photonView.RPC("ClientUpdateMissionID", inPlayer, cachedSectorInfo.ID, cachedSectorInfo.MissionSpecificID);
				msgCount++;
				if (msgCount >= 5)
				{
					msgCount = 0;
					yield return new WaitForSeconds(0.5f + PLNetworkManager.Instance.Instability);
				}
			}
		}
		while (Application.isPlaying)
		{
			if (loops > 10)
			{
				cachedSectorInfos = null;
				cachedSectorInfos = new List<PLSectorInfo>(PLGlobal.Instance.Galaxy.AllSectorInfos.Values);
				foreach (PLSectorInfo cachedSectorInfo2 in cachedSectorInfos)
				{
					if (cachedSectorInfo2 != null && cachedSectorInfo2.MissionSpecificID != -1)
					{
						base.photonView.RPC("ClientUpdateMissionID", inPlayer, cachedSectorInfo2.ID, cachedSectorInfo2.MissionSpecificID);
						msgCount++;
						if (msgCount >= 5)
						{
							msgCount = 0;
							yield return new WaitForSeconds(10f + PLNetworkManager.Instance.Instability);
						}
					}
				}
			}
			yield return new WaitForSeconds(0.1f);
			loops++;
		}
	}

	/// <summary>
	/// Per-player sync of packed sector data. There is no first pass: after about ten 0.1 s ticks,
	/// each tick checks every sector and sends those changed since they were last seen.
	/// </summary>
	private IEnumerator StarmapNetworkUpdatePlayer(PhotonPlayer inPlayer)
	{
		while (Application.isPlaying && (PLGlobal.Instance.Galaxy == null || PLGlobal.Instance.Galaxy.AllSectorInfos.Count == 0))
		{
			yield return new WaitForEndOfFrame();
		}
		int msgCount = 0;
		Debug.Log("StarmapNetworkUpdatePlayer");
		// Holds, per sector ID, the local Time.time when it was first seen or last sent to this
		// player.
		Dictionary<int, float> LastMsgTime = new Dictionary<int, float>();
		int loops = 0;
		while (Application.isPlaying)
		{
			if (loops > 10)
			{
				List<PLSectorInfo> cachedSectorInfos = new List<PLSectorInfo>(PLGlobal.Instance.Galaxy.AllSectorInfos.Values);
				foreach (PLSectorInfo cachedSectorInfo in cachedSectorInfos)
				{
					if (!(cachedSectorInfo != null))
					{
						continue;
					}
					bool changed = false;
					if (LastMsgTime.ContainsKey(cachedSectorInfo.ID))
					{
						float lastTime = LastMsgTime[cachedSectorInfo.ID];
						if (cachedSectorInfo.LastChangedOnServerTime > lastTime)
						{
							LastMsgTime[cachedSectorInfo.ID] = Time.time;
							changed = true;
						}
					}
					else
					{
						// The first sighting only records the time and sends nothing unless the
						// random refresh below fires.
						LastMsgTime.Add(cachedSectorInfo.ID, Time.time);
					}
					// Range(0, 2000) excludes 2000, so each sector has a 1 in 2000 chance per pass
					// of being resent even if unchanged.
					if (changed || UnityEngine.Random.Range(0, 2000) == 0)
					{
						base.photonView.RPC("ClientUpdateSectorData", inPlayer, StarmapDataFromSector(cachedSectorInfo));
						msgCount++;
					}
					if (msgCount >= 5)
					{
						msgCount = 0;
						yield return new WaitForSeconds(2f + PLNetworkManager.Instance.Instability);
					}
				}
			}
			yield return new WaitForSeconds(0.1f);
			loops++;
		}
	}

	/// <summary>
	/// Counts active events among enum values 0 through 9.
	/// </summary>
	private int GetActiveChaosEventCount()
	{
		int count = 0;
		for (int i = 0; i < 10; i++)
		{
			if (IsChaosEventActive((EChaosEvent)i))
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// No event can start once ProcessedChaosLevel passes 6. Otherwise each event needs a minimum
	/// ChaosLevel; values not listed are always allowed. Example: at ChaosLevel 2.5 a coolant
	/// shortage (2) may start but a WD offensive (3.2) may not.
	/// </summary>
	private bool CanActivateChaosEvent(EChaosEvent inEvent)
	{
		if (ProcessedChaosLevel > 6f)
		{
			return false;
		}
		switch (inEvent)
		{
		default:
			return true;
		case EChaosEvent.E_COOLANT_SHORTAGE:
			return ChaosLevel >= 2f;
		case EChaosEvent.E_FUEL_SHORTAGE:
			return ChaosLevel >= 1.2f;
		case EChaosEvent.E_WD_OFFENSIVE:
			return ChaosLevel >= 3.2f;
		case EChaosEvent.E_INFECTION_BOOST:
			return ChaosLevel >= 4f;
		case EChaosEvent.E_DEATHSEEKER_DRONE_INVASION:
			return ChaosLevel >= 2f;
		case EChaosEvent.E_PHASE_DRONE_INVASION:
			return ChaosLevel >= 1f;
		case EChaosEvent.E_SHOCK_DRONE_INVASION:
			return ChaosLevel >= 2f;
		case EChaosEvent.E_LONG_RANGE_PRICE_HIKE:
			return ChaosLevel >= 1f;
		case EChaosEvent.E_CALM:
			return ChaosLevel >= 1.5f;
		}
	}

	/// <summary>
	/// A coolant shortage triples the base price, 50 to 150.
	/// </summary>
	public int GetCoolantBasePrice()
	{
		if (IsChaosEventActive(EChaosEvent.E_COOLANT_SHORTAGE))
		{
			return 150;
		}
		return 50;
	}

	/// <summary>
	/// A fuel shortage raises the base price from 125 to 140.
	/// </summary>
	public int GetFuelBasePrice()
	{
		if (IsChaosEventActive(EChaosEvent.E_FUEL_SHORTAGE))
		{
			return 140;
		}
		return 125;
	}

	/// <summary>
	/// Applies the one-off effects of an event; only the two cases below change anything. The
	/// effects multiply, so a second WD offensive would raise faction 2's strength by 16 times in
	/// total.
	/// </summary>
	public void OnChaosEventActivate(EChaosEvent chaosEvent)
	{
		switch (chaosEvent)
		{
		case EChaosEvent.E_WD_OFFENSIVE:
			FactionStrengthLevels[2] *= 4f;
			foreach (PLFactionInfo faction in PLGlobal.Instance.Galaxy.AllFactions)
			{
				if (faction != null && faction.FactionID == 2)
				{
					faction.FactionAI_Continuous_GalaxySpreadLimit *= 2f;
					faction.FactionAI_Continuous_GalaxySpreadFactor *= 6f;
				}
			}
			break;
		case EChaosEvent.E_INFECTION_BOOST:
			FactionStrengthLevels[4] *= 4f;
			{
				foreach (PLFactionInfo faction2 in PLGlobal.Instance.Galaxy.AllFactions)
				{
					if (faction2 != null && faction2.FactionID == 4)
					{
						faction2.FactionAI_Continuous_GalaxySpreadLimit *= 1.5f;
						faction2.FactionAI_Continuous_GalaxySpreadFactor *= 1.85f;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Master-client loop. While ProcessedChaosLevel is at most ChaosLevel and below 6, each step
	/// ticks ships, lowers every sector's biscuit counter by 20 and lets factions act on each
	/// other, then adds 0.2. Example: processed 0.5, chaos 1.0 gives steps at 0.5, 0.7 and 0.9,
	/// ending at about 1.1; the &lt;= lets it end up to 0.2 above ChaosLevel.
	/// </summary>
	private IEnumerator ChaosUpdate()
	{
		while (Application.isPlaying)
		{
			if (PLGlobal.Instance != null && PLGlobal.Instance.Galaxy != null && PhotonNetwork.isMasterClient)
			{
				while (ProcessedChaosLevel <= ChaosLevel && ProcessedChaosLevel < 6f)
				{
					foreach (PLPersistantShipInfo shipInfo in m_AllPSIs)
					{
						if (shipInfo != null)
						{
							shipInfo.ChaosTick();
						}
					}
					foreach (PLSectorInfo sectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
					{
						if (sectorInfo != null)
						{
							sectorInfo.BiscuitsSoldCounter -= 20;
						}
					}
					// Copied so the faction list can change during the per-frame yields below.
					List<PLFactionInfo> factionInfos = new List<PLFactionInfo>(PLGlobal.Instance.Galaxy.AllFactions);
					// Two rounds over every ordered pair of distinct factions, one frame per call,
					// so n factions take 2·n·(n−1) frames per step.
					for (int i = 0; i < 2; i++)
					{
						foreach (PLFactionInfo factionInfoLeft in factionInfos)
						{
							foreach (PLFactionInfo factionInfoRight in factionInfos)
							{
								if (factionInfoLeft != factionInfoRight)
								{
									factionInfoLeft.IterateGalaxy(factionInfoRight, false);
									yield return new WaitForEndOfFrame();
								}
							}
						}
					}
					yield return new WaitForSeconds(0.5f);
					ProcessedChaosLevel += 0.2f;
				}
			}
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Applies mission rewards on the machine running it: broadcasts completion, adds reputation
	/// for factions 0–4, adds strength modifiers scaled by 100, raises ChaosLevel by a tenth of the
	/// mission's modifier, grants XP one point per call and adds credits. Example: ChaosModifier 3
	/// adds 0.3, which lets ChaosUpdate take one or two more steps.
	/// </summary>
	[PunRPC]
	public void AttemptForceEndMissionOfTypeID(int inMissionTypeID)
	{
		MissionData missionOfTypeID = PLCampaignIO.Instance.GetMissionOfTypeID(inMissionTypeID);
		bool missionFound = false;
		PLMissionBase mission = null;
		foreach (PLMissionBase existingMission in AllMissions)
		{
			if (!(existingMission == null) && existingMission.MissionTypeID == inMissionTypeID)
			{
				missionFound = true;
				mission = existingMission;
				break;
			}
		}
		if (missionOfTypeID != null && missionFound && mission != null && !mission.Ended)
		{
			base.photonView.RPC("MissionCompletedClient", PhotonTargets.All, inMissionTypeID);
			RepLevels[0] += missionOfTypeID.FactionRepModifier[0];
			RepLevels[1] += missionOfTypeID.FactionRepModifier[1];
			RepLevels[2] += missionOfTypeID.FactionRepModifier[2];
			RepLevels[3] += missionOfTypeID.FactionRepModifier[3];
			RepLevels[4] += missionOfTypeID.FactionRepModifier[4];
			FactionStrengthLevels[0] += missionOfTypeID.FactionStrModifier[0] * 100f;
			FactionStrengthLevels[1] += missionOfTypeID.FactionStrModifier[1] * 100f;
			FactionStrengthLevels[2] += missionOfTypeID.FactionStrModifier[2] * 100f;
			FactionStrengthLevels[3] += missionOfTypeID.FactionStrModifier[3] * 100f;
			FactionStrengthLevels[4] += missionOfTypeID.FactionStrModifier[4] * 100f;
			ChaosLevel += 0.1f * missionOfTypeID.ChaosModifier;
			for (int i = 0; i < missionOfTypeID.Reward_XP; i++)
			{
				AddOneCrewXP();
			}
			CurrentCrewCredits += missionOfTypeID.Reward_Credits;
		}
	}

	/// <summary>
	/// Ends a mission only once its objectives report complete, then hands off to
	/// AttemptForceEndMissionOfTypeID for rewards; the looked-up mission data is discarded.
	/// </summary>
	[PunRPC]
	public void AttemptEndMissionOfTypeID(int inMissionTypeID, PhotonMessageInfo pmi)
	{
		_ = PLCampaignIO.Instance.GetMissionOfTypeID(inMissionTypeID);
		PLMissionBase mission = null;
		foreach (PLMissionBase existingMission in AllMissions)
		{
			if (!(existingMission == null) && existingMission.MissionTypeID == inMissionTypeID)
			{
				mission = existingMission;
				break;
			}
		}
		if (mission != null && mission.m_ObjectivesAreCompleted)
		{
			AttemptForceEndMissionOfTypeID(inMissionTypeID);
		}
	}

	/// <summary>
	/// Marks the first matching mission abandoned and runs its failure handling; there is no Ended
	/// check and no reward or reputation change.
	/// </summary>
	[PunRPC]
	public void AttemptAbandonMissionOfTypeID(int inMissionTypeID)
	{
		_ = PLCampaignIO.Instance.GetMissionOfTypeID(inMissionTypeID);
		PLMissionBase mission = null;
		foreach (PLMissionBase existingMission in AllMissions)
		{
			if (!(existingMission == null) && existingMission.MissionTypeID == inMissionTypeID)
			{
				mission = existingMission;
				break;
			}
		}
		if (mission != null)
		{
			mission.Abandoned = true;
			mission.OnMissionFailure();
		}
	}

	/// <summary>
	/// Starts a mission type only if no object of that type is in AllMissions, ended or not. Pickup
	/// missions go to StartPickupMission; others spawn a networked BasicMission prefab kept across
	/// scene loads.
	/// </summary>
	[PunRPC]
	public void AttemptStartMissionOfTypeID(int inMissionTypeID, bool showNotification, PhotonMessageInfo pmi)
	{
		MissionData missionOfTypeID = PLCampaignIO.Instance.GetMissionOfTypeID(inMissionTypeID);
		bool missionFound = false;
		foreach (PLMissionBase existingMission in AllMissions)
		{
			if (!(existingMission == null) && existingMission.MissionTypeID == inMissionTypeID)
			{
				missionFound = true;
				break;
			}
		}
		if (missionOfTypeID != null && !missionFound)
		{
			bool isPickupMission = false;
			foreach (PickupMissionData pickupMissionData in PLCampaignIO.Instance.GetAllPickupMissionData())
			{
				if (pickupMissionData.MissionID == missionOfTypeID.MissionID)
				{
					isPickupMission = true;
					break;
				}
			}
			if (!isPickupMission)
			{
				GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/Missions/BasicMission", Vector3.zero, Quaternion.identity, 0, null);
				PLMissionBase component = gameObject.GetComponent<PLMissionBase>();
				if (PhotonNetwork.isMasterClient)
				{
					Instance.photonView.RPC("AddCrewWarning", PhotonTargets.All, "NEW MISSION ACCEPTED", Color.yellow, 0, "MSN");
				}
				component.MissionTypeID = inMissionTypeID;
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
			}
			else
			{
				StartPickupMission(inMissionTypeID);
			}
			// The captain notice goes only from the master, when asked for, for a non-bot player
			// on team 0 who is not the captain (class 0).
			if (!PhotonNetwork.isMasterClient || !showNotification)
			{
				return;
			}
			PLPlayer senderPlayer = GetPlayerForPhotonPlayer(pmi.sender);
			if (senderPlayer == null || senderPlayer.TeamID != 0 || senderPlayer.IsBot)
			{
				return;
			}
			PLPlayer captain = GetCachedFriendlyPlayerOfClass(0);
			if (captain != null && !(senderPlayer == captain))
			{
				// The last number is a server time 3000 ms past the current estimate.
				Instance.photonView.RPC("AddNotification", captain.GetPhotonPlayer(), "[PL] has started mission: " + missionOfTypeID.Name, senderPlayer.GetPlayerID(), GetEstimatedServerMs() + 3000, true);
			}
		}
	}

	/// <summary>
	/// Forwards the objective name to the static custom-objective handler.
	/// </summary>
	[PunRPC]
	public void AttemptCompleteObjective(string inObjName)
	{
		PLMissionObjective_Custom.OnCustomObjEvent(inObjName);
	}

	/// <summary>
	/// Forwards the actor type to the static talk-to-NPC objective handler.
	/// </summary>
	[PunRPC]
	public void TalkToNPCOfActorType(string inActorType)
	{
		PLMissionObjective_TalkToNPC.OnTalkToNPC(inActorType);
	}
}
