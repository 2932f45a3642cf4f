/*
 * Keeps cosmetic unlock rules keyed by pawn type, cosmetic type and cosmetic ID. Each rule becomes
 * a rich-text Locked or Unlocked string, a progress fraction and an availability flag, all read
 * from PLGameProgressManager counters. Lookups search the serialized UnlockInfo list first, then a
 * runtime list of generated defaults, and create an available default with no method on a miss.
 * Update recomputes all of UnlockInfo once after the progress manager reports it has loaded from
 * file, and also at random. Newly met rules queue an unlock message, and UnlockInfo can be saved
 * to and loaded from an XML file.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// One unlock rule. UnlockMethod chooses the counter to check, and UnlockMethodAmtRequired is the
/// threshold, or the mission ID for MISSION_OF_ID_COMPLETED. Description goes under the
/// Locked/Unlocked header, and Data receives the computed results.
/// </summary>
[Serializable]
public class UnlockInfo_Internal
{
	public UnlockDataForCosmetic Data = new UnlockDataForCosmetic();
	public int PawnType;
	public int CosmeticType;
	public int CosmeticID;
	public UnlockMethod UnlockMethod;
	public int UnlockMethodAmtRequired;
	public string Description;
	public bool DisableInExosuit;
	/// <summary>
	/// Left out of both binary and XML serialization, so it reads false after a load. The first
	/// calculation for an entry therefore only records a baseline and never announces an unlock.
	/// </summary>
	[NonSerialized]
	[XmlIgnore]
	public bool FirstProgressStringCalculated;
}
/// <summary>
/// Display state for a cosmetic. This class rewrites the progress fields on every calculation and
/// sets CosmeticName only for generated defaults.
/// </summary>
[Serializable]
public class UnlockDataForCosmetic
{
	public string CosmeticName;
	public string ProgressString;
	public float ProgressPercent;
	public bool IsAvailable;
}

public class PLUnlockCosmeticManager : MonoBehaviour
{
	private bool initCompleted;
	/// <summary>
	/// Authored rules, serialized by Unity but hidden in the inspector. LoadFromFile replaces the
	/// whole list.
	/// </summary>
	[SerializeField][HideInInspector] public List<UnlockInfo_Internal> UnlockInfo = new List<UnlockInfo_Internal>();
	/// <summary>
	/// Defaults made for lookups that match no authored rule. They are cached so repeated lookups
	/// return the same object, and ForceClearUnlockInfo does not recompute them.
	/// </summary>
	private List<UnlockInfo_Internal> InternalDefaultInfosForUndefined = new List<UnlockInfo_Internal>();

	/// <summary>
	/// Set to Time.time each time an unlock message is queued. It starts at the lowest float,
	/// before any real time.
	/// </summary>
	float LastUnlockedItemMessageTime = -float.MaxValue;

	public UnlockDataForCosmetic GetUnlockDataForCosmetic(int pawnType, int cosmeticType, int cosmeticID)
	{
		UnlockInfo_Internal internalInfo = GetUnlockInfoForCosmetic(pawnType, cosmeticType, cosmeticID);

		return internalInfo.Data;
	}

	/// <summary>
	/// Searches the authored rules, then the defaults, skipping null entries and returning the
	/// first match on all three keys. A miss builds a NONE rule named after the ID (ID 42 gives
	/// "42") and caches it, so the result is never null.
	/// </summary>
	public UnlockInfo_Internal GetUnlockInfoForCosmetic(int pawnType, int cosmeticType, int cosmeticID)
	{
		foreach (UnlockInfo_Internal info in UnlockInfo)
		{
			if (info != null && info.PawnType == pawnType && info.CosmeticType == cosmeticType && info.CosmeticID == cosmeticID)
			{
				return info;
			}
		}

		foreach (UnlockInfo_Internal info in InternalDefaultInfosForUndefined)
		{
			if (info != null && info.PawnType == pawnType && info.CosmeticType == cosmeticType && info.CosmeticID == cosmeticID)
			{
				return info;
			}
		}

		UnlockInfo_Internal newInfo = new UnlockInfo_Internal();
		newInfo.PawnType = pawnType;
		newInfo.CosmeticType = cosmeticType;
		newInfo.CosmeticID = cosmeticID;
		newInfo.UnlockMethod = UnlockMethod.NONE;
		newInfo.Data.CosmeticName = cosmeticID.ToString();
		// With NONE and automatic availability, this marks the default available. Its fraction
		// stays 0, because the fraction comes from the state before the call, and no message is
		// queued because this is its first calculation.
		newInfo.Data.ProgressString = CalculateProgressStringFromUnlockInfo(newInfo, true);

		InternalDefaultInfosForUndefined.Add(newInfo);

		return newInfo;
	}

	/// <summary>
	/// Recomputes Data for one rule and returns its text. When setIsAvailableAutomatically is
	/// false, the flag is left alone and only the text and fraction follow progress. Afterwards, an
	/// entry that was calculated before and just changed to available queues one "&lt;name&gt;
	/// Unlocked!" crew warning.
	/// </summary>
	public string CalculateProgressStringFromUnlockInfo(UnlockInfo_Internal info, bool setIsAvailableAutomatically)
	{
		bool initialValue = info.Data.IsAvailable;

		// Sets a baseline fraction from the previous availability. BasicUnlockSetupString
		// overwrites it, but NONE, FB_CAMPAIGN_COMPLETED and MISSION_OF_ID_COMPLETED keep it, so
		// their fraction trails a change in availability by one call.
		if (info.Data.IsAvailable)
		{
			info.Data.ProgressPercent = 1.0f;
		}
		else
		{
			info.Data.ProgressPercent = 0.0f;
		}

		string result;
		switch (info.UnlockMethod)
		{
			// Unknown methods also land here and count as unlocked, with no description shown.
			case UnlockMethod.NONE:
			default:
				if (setIsAvailableAutomatically)
				{
					info.Data.IsAvailable = true;
				}
				result = "<color=#ffff00ff>Unlocked</color>";

				break;

			case UnlockMethod.SECTORS_VISITED_UNIQUE:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.TotalSectorVistedCount, info, setIsAvailableAutomatically, "unique sectors visited");
				break;
			case UnlockMethod.BISCUITS_SOLD_INDIVIDUAL:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.BiscuitsSoldIndividualTotal, info, setIsAvailableAutomatically, "biscuits sold");
				break;
			case UnlockMethod.BLIND_JUMPS_COMPLETED:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.BlindJumpsCompleted, info, setIsAvailableAutomatically, "blind jumps completed");
				break;
			case UnlockMethod.CREW_DEATHS:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.CrewDeathsTotal, info, setIsAvailableAutomatically, "crew deaths");
				break;
			case UnlockMethod.JUMPS_COMPLETED:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.JumpsCompleted, info, setIsAvailableAutomatically, "jumps completed");
				break;
			case UnlockMethod.JUMPS_COMPLETED_AS_CAP:
				// Class-indexed counters. Going by the labels, 0 is Captain, 1 Pilot, 2 Scientist,
				// 3 Weapons Spec. and 4 Engineer.
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.JumpsCompletedPerClass[0], info, setIsAvailableAutomatically, "jumps completed as Captain");
				break;
			case UnlockMethod.JUMPS_COMPLETED_AS_PILOT:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.JumpsCompletedPerClass[1], info, setIsAvailableAutomatically, "jumps completed as Pilot");
				break;
			case UnlockMethod.JUMPS_COMPLETED_AS_SCI:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.JumpsCompletedPerClass[2], info, setIsAvailableAutomatically, "jumps completed as Scientist");
				break;
			case UnlockMethod.JUMPS_COMPLETED_AS_WPNS:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.JumpsCompletedPerClass[3], info, setIsAvailableAutomatically, "jumps completed as Weapons Spec.");
				break;
			case UnlockMethod.JUMPS_COMPLETED_AS_ENG:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.JumpsCompletedPerClass[4], info, setIsAvailableAutomatically, "jumps completed as Engineer");
				break;
			case UnlockMethod.LEVELS_EARNED:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.LevelsEarned, info, setIsAvailableAutomatically, "levels earned");
				break;
			case UnlockMethod.LEVELS_EARNED_AS_CAP:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.LevelsEarnedPerClass[0], info, setIsAvailableAutomatically, "levels earned as Captain");
				break;
			case UnlockMethod.LEVELS_EARNED_AS_PILOT:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.LevelsEarnedPerClass[1], info, setIsAvailableAutomatically, "levels earned as Pilot");
				break;
			case UnlockMethod.LEVELS_EARNED_AS_SCI:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.LevelsEarnedPerClass[2], info, setIsAvailableAutomatically, "levels earned as Scientist");
				break;
			case UnlockMethod.LEVELS_EARNED_AS_WPNS:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.LevelsEarnedPerClass[3], info, setIsAvailableAutomatically, "levels earned as Weapons Spec.");
				break;
			case UnlockMethod.LEVELS_EARNED_AS_ENG:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.LevelsEarnedPerClass[4], info, setIsAvailableAutomatically, "levels earned as Engineer");
				break;
			case UnlockMethod.MISSIONS_COMPLETED:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.MissionsCompleted, info, setIsAvailableAutomatically, "missions completed");
				break;
			case UnlockMethod.FB_CAMPAIGN_COMPLETED:
				if (PLGameProgressManager.Instance.IsFBCampaignCompleted())
				{
					if (setIsAvailableAutomatically)
					{
						info.Data.IsAvailable = true;
					}
					result = "<color=#ffff00ff>Unlocked</color>\n" + info.Description;
				}
				else
				{
					if (setIsAvailableAutomatically)
					{
						info.Data.IsAvailable = false;
					}
					result = "<color=#ff0000ff>Locked</color>\n" + info.Description;
				}
				break;
			case UnlockMethod.MISSION_OF_ID_COMPLETED:
				// UnlockMethodAmtRequired is used here as the mission ID to test, not as an
				// amount.
				if (PLGameProgressManager.Instance.IsMissionOfIDCompleted(info.UnlockMethodAmtRequired))
				{
					if (setIsAvailableAutomatically)
					{
						info.Data.IsAvailable = true;
					}
					result = "<color=#ffff00ff>Unlocked</color>\n" + info.Description;
				}
				else
				{
					if (setIsAvailableAutomatically)
					{
						info.Data.IsAvailable = false;
					}
					result = "<color=#ff0000ff>Locked</color>\n" + info.Description;
				}
				break;

			case UnlockMethod.LEVELS_EARNED_AS_CU:
				// The faction indices do not follow the case order: the WD case reads index 2 and
				// the AOG case reads index 1.
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.LevelsEarnedPerFaction[0], info, setIsAvailableAutomatically, "levels earned with Colonial Union");
				break;
			case UnlockMethod.LEVELS_EARNED_AS_WD:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.LevelsEarnedPerFaction[2], info, setIsAvailableAutomatically, "levels earned with WD Corp");
				break;
			case UnlockMethod.LEVELS_EARNED_AS_AOG:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.LevelsEarnedPerFaction[1], info, setIsAvailableAutomatically, "levels earned with A.O.G.");
				break;
			case UnlockMethod.LEVELS_EARNED_AS_FB:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.LevelsEarnedPerFaction[3], info, setIsAvailableAutomatically, "levels earned with Fluffy Biscuit");
				break;
			case UnlockMethod.LEVELS_EARNED_AS_PT:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.LevelsEarnedPerFaction[4], info, setIsAvailableAutomatically, "levels earned with Polytechnic");
				break;

			case UnlockMethod.ENEMY_SHIPS_DESTROYED:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.EnemyShipsDestroyed, info, setIsAvailableAutomatically, "enemy ships destroyed");
				break;
			case UnlockMethod.TALENTS_UNLOCKED:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.TalentsUnlocked, info, setIsAvailableAutomatically, "talents unlocked");
				break;
			case UnlockMethod.CREDITS_EARNED:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.CreditsEarned, info, setIsAvailableAutomatically, "credits earned");
				break;
			case UnlockMethod.CREDITS_SPENT:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.CreditsSpent, info, setIsAvailableAutomatically, "credits spent");
				break;
			case UnlockMethod.DAMAGE_DEALT_PAWN:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.DamageDealt_Pawn, info, setIsAvailableAutomatically, "pawn damage dealt");
				break;
			case UnlockMethod.DAMAGE_TAKEN_PAWN:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.DamageTaken_Pawn, info, setIsAvailableAutomatically, "pawn damage taken");
				break;
			case UnlockMethod.DAMAGE_DEALT_SHIP:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.DamageDealt_Ship, info, setIsAvailableAutomatically, "ship damage dealt");
				break;
			case UnlockMethod.DAMAGE_TAKEN_SHIP:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.DamageTaken_Ship, info, setIsAvailableAutomatically, "ship damage taken");
				break;
			case UnlockMethod.SHOTS_FIRED:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.ShotsFired, info, setIsAvailableAutomatically, "shots fired");
				break;
			case UnlockMethod.SYSTEM_HEALTH_HEALED_AMT:
				// The healed total is a float, so it is rounded to an int for the integer
				// threshold check.
				result = BasicUnlockSetupString(Mathf.RoundToInt(PLGameProgressManager.Instance.SystemHealthHealed), info, setIsAvailableAutomatically, "system health healed");
				break;
			case UnlockMethod.FOOTSTEPS_TAKEN:
				result = BasicUnlockSetupString(PLGameProgressManager.Instance.FootstepsTaken, info, setIsAvailableAutomatically, "footsteps taken");
				break;
			case UnlockMethod.MAX_CHAOS_LEVEL_REACHED_IN_SINGLE_PAST_GAME:
				result = BasicUnlockSetupString((int)PLGameProgressManager.Instance.MaxChaosLevelReached, info, setIsAvailableAutomatically, "max Chaos level reached");
				break;
		}

		//Do one message per item so they all stack up
		if (initialValue != info.Data.IsAvailable && info.FirstProgressStringCalculated && info.Data.IsAvailable)
		{
			// A message is added only while fewer than 3 crew warnings are pending. Otherwise the
			// unlock goes unannounced for good, because the changed availability is already
			// recorded and later calls see no change.
			if (PLInGameUI.Instance.CrewWarning_TimingInfos.Count < 3)
			{
				LastUnlockedItemMessageTime = Time.time;
				PLInGameUI.Instance.CrewWarning_TimingInfos.Add(new CrewWarningTimingInfo(info.Data.CosmeticName + " Unlocked!", Color.white, EWarningType.E_NORMAL));
				Debug.Log("Unlocked Message:    pt:" + info.PawnType + "  ct:" + info.CosmeticType + "  cid:" + info.CosmeticID);
			}
		}

		info.FirstProgressStringCalculated = true;
		return result;
	}

	/// <summary>
	/// Threshold check shared by the counter methods. With 30 of 120 required, it gives Locked, a
	/// fraction of 0.25 and "30 / 120 &lt;postString&gt;". With 150 of 120, it gives Unlocked, 1.0
	/// and "120 / 120", so overshoot is never shown. A requirement of 0 sends any non-negative
	/// count to the unlocked branch, so the division runs only when the count is below the
	/// requirement.
	/// </summary>
	private static string BasicUnlockSetupString(int currentAmt, UnlockInfo_Internal info, bool setIsAvailableAutomatically, string postString = "")
	{
		if (currentAmt >= info.UnlockMethodAmtRequired)
		{
			if (setIsAvailableAutomatically)
			{
				info.Data.IsAvailable = true;
			}
			info.Data.ProgressPercent = 1.0f;
			return "<color=#ffff00ff>Unlocked</color>\n" + info.Description + "\n\n" + info.UnlockMethodAmtRequired.ToString("N0") + " / " + info.UnlockMethodAmtRequired.ToString("N0") + " " + postString;
		}
		else
		{
			if (setIsAvailableAutomatically)
			{
				info.Data.IsAvailable = false;
			}
			info.Data.ProgressPercent = currentAmt / (float)info.UnlockMethodAmtRequired;
			return "<color=#ff0000ff>Locked</color>\n" + info.Description + "\n\n" + currentAmt.ToString("N0") + " / " + info.UnlockMethodAmtRequired.ToString("N0") + " " + postString;
		}
	}

	public List<UnlockInfo_Internal> GetUnlockInfo()
	{
		return UnlockInfo;
	}
	/// <summary>
	/// Returns a new list of non-null authored rules, applying each key filter only when its flag
	/// is set. With both flags false, it returns every non-null rule. Generated defaults are never
	/// included.
	/// </summary>
	public List<UnlockInfo_Internal> SLOW_GetCachedUnlockInfoWithProperties(int pawnType, int cosmeticType, bool matchPawnType, bool matchCosmeticType)
	{
		List<UnlockInfo_Internal> result = new List<UnlockInfo_Internal>();
		foreach (UnlockInfo_Internal info in UnlockInfo)
		{
			if (info != null)
			{
				bool valid = true;
				if (info.PawnType != pawnType && matchPawnType)
				{
					valid = false;
				}
				if (info.CosmeticType != cosmeticType && matchCosmeticType)
				{
					valid = false;
				}

				if (valid)
				{
					result.Add(info);
				}
			}
		}

		return result;
	}

	void Start()
	{
	}
	/// <summary>
	/// Each frame has a 0.5% chance of recomputing all authored rules, which averages one refresh
	/// per 200 frames. Separately, the first frame after LoadedFromFile forces one full recompute.
	/// </summary>
	void Update()
	{
		if (UnityEngine.Random.value < 0.005f)
		{
			ForceClearUnlockInfo();
		}

		if (!initCompleted && PLGameProgressManager.Instance.LoadedFromFile)
		{
			initCompleted = true;

			ForceClearUnlockInfo();
		}
	}

	/// <summary>
	/// Writes UnlockInfo as XML to cosmeticData.bin in the working directory, replacing any
	/// existing file.
	/// </summary>
	public void SaveToFile()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(List<UnlockInfo_Internal>));
		Stream stream = new FileStream("cosmeticData.bin", FileMode.Create, FileAccess.Write, FileShare.None);
		serializer.Serialize(stream, UnlockInfo);
		stream.Close();
	}
	/// <summary>
	/// FileMode.Open needs the file to exist. DTDs are prohibited and no resolver is set, so no
	/// external entities are fetched. The result replaces UnlockInfo and resets every
	/// FirstProgressStringCalculated to false.
	/// </summary>
	public void LoadFromFile()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(List<UnlockInfo_Internal>));
		Stream stream = new FileStream("cosmeticData.bin", FileMode.Open, FileAccess.Read, FileShare.Read);
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Prohibit;
		settings.XmlResolver = null;
		using (XmlReader reader = XmlReader.Create(stream, settings))
		{
			UnlockInfo = (List<UnlockInfo_Internal>)serializer.Deserialize(reader);
		}
		stream.Close();
	}

	/// <summary>
	/// Recomputes each authored rule with automatic availability, which may queue messages for
	/// rules that have just been met.
	/// </summary>
	public void ForceClearUnlockInfo()
	{
		foreach (UnlockInfo_Internal info in UnlockInfo)
		{
			if (info != null)
			{
				info.Data.ProgressString = CalculateProgressStringFromUnlockInfo(info, true);
			}
		}
	}
}
