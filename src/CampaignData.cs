/*
 * Holds campaign content as plain data objects gathered under CampaignData: actor types with their
 * dialogue lines, missions with objectives, pickup sectors and ships, and ship-to-actor links.
 * Most classes are bags of fields. The logic sits in the string-keyed data maps of requirements
 * and objectives, and in dialogue lines. A LineData checks each of its LineRequirementData entries
 * against live state read from PLServer, PLEncounterManager or the context passed in. It also
 * picks one text variant by seeding a PLRand from the line's ID and the actor's names.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Root container. All four lists start empty rather than null, so loaders can add entries without
/// a null check.
/// </summary>
public class CampaignData
{
	public List<ActorTypeData>		ActorTypes = new List<ActorTypeData>();
	public List<MissionData>		MissionTypes = new List<MissionData>();
	public List<PickupMissionData>	PickupMissionTypes = new List<PickupMissionData>();
	public List<ShipActorIDRel>     ShipActorIDRelationships = new List<ShipActorIDRel>();
}

public class ShipActorIDRel
{
	public string						ActorID;
	public EShipActorIDRelationshipType	RelType;
	public EShipType					ShipType;
	public string						Param;
}
public class MissionData
{
	public string				Name;
	public string				Desc;
	public int					MissionID;
	public int					RecMinLevel;
	public int					RecMaxLevel;
	public int					ChaosModifier;
	/// <summary>
	/// Both modifier arrays are fixed at five entries and indexed by position, so code writing them
	/// must stay within 0 to 4.
	/// </summary>
	public int[]				FactionRepModifier = new int[5];
	public int[]				FactionStrModifier = new int[5];
	public int					Reward_Credits;
	public int					Reward_XP;
	public List<ObjectiveData>	Objectives = new List<ObjectiveData>();
}

public class RequirementData
{
	public int ReqType;
	private Dictionary<string,string> m_Data = new Dictionary<string, string>();

	public Dictionary<string, string> Data
	{
		get { return this.m_Data; }
		// The setter swaps in the caller's dictionary itself, so later updates through this object
		// change that same instance.
		set { this.m_Data = value; }
	}

	/// <summary>
	/// Inserts or overwrites. Writing a key twice keeps the last value instead of throwing, as
	/// Dictionary.Add alone would.
	/// </summary>
	public void UpdateDataMapEntry(string key, string value)
	{
		if(this.m_Data.ContainsKey(key))
		{
			this.m_Data[key] = value;
		}
		else
		{
			this.m_Data.Add(key, value);
		}
	}

	/// <summary>
	/// Returns string.Empty for an absent key, so callers cannot tell a missing key from one stored
	/// as empty.
	/// </summary>
	public string GetValueFromKey(string key)
	{
		if(this.m_Data.ContainsKey(key))
		{
			return this.m_Data[key];
		}
		else
		{
			return string.Empty;
		}
	}
}

public class RewardData
{
	public int RwdType;
	public int RewardAmount;
	public int RewardDataA;
	public int RewardDataB;
	public string RewardDataC;
	public float RewardDataD;
}

public class PickupSectorData
{
	public int					SectorType;
	public float				Distance;
	public bool					SpawnRegularShipsToo;
	public int					FactionID;
	public string				Name;
	public bool					UniqueType;
	public List<PickupShipData>	Ships = new List<PickupShipData>();
}

public class PickupShipData
{
	public string						Name;
	public int							ShipType;
	public int							FactionID;
	public int							CreditsToDrop;
	public bool							DropDefaultCredits;
	public string						DialogueActorID;
	public bool							ImmediatelyStartDialogue;
	public bool							RandomizeName;
	public bool							ForceHostileAgainstPlayerShip;
	public bool							ForceHostileAgainstAll;
	public string						ForceHostileAgainstName;
	public bool							Flagged;
	public List<ComponentOverrideData>	AllComponentOverrides = new List<ComponentOverrideData>();
	/// <summary>
	/// Five slots that start as null references; readers must check each entry before use.
	/// </summary>
	public CrewMemberInfoData[]			AllCMIDs = new CrewMemberInfoData[5];
	/// <summary>
	/// Both starting fractions default to 1.
	/// </summary>
	public float						StartingHullPercent = 1f;
	public float						StartingShldPercent = 1f;
}

public class ComponentOverrideData
{
	public bool		ReplaceExistingComp;
	public int		CompTypeToReplace;
	public int		CompSubTypeToReplace;
	public int		SlotNumberToReplace;
	public int		CompType;
	public int		CompSubType;
	public int		CompLevel;
	public bool		IsCargo;
}

public class CrewMemberInfoData
{
	public string		Name;
	public float		Difficulty;
	public int			SpecialItemType;
	public int			SpecialItemSubtype;
	public int			SpecialItemLevel;
}

public class ObjectiveData
{
	public int ObjType;
	private Dictionary<string,string> m_Data = new Dictionary<string,string>();

	public Dictionary<string, string> Data
	{
		get { return this.m_Data; }
		set { this.m_Data = value; }
	}

	/// <summary>
	/// Same upsert behaviour as in RequirementData: the last write for a key wins.
	/// </summary>
	public void UpdateDataMapEntry(string key, string value)
	{
		if(this.m_Data.ContainsKey(key))
		{
			this.m_Data[key] = value;
		}
		else
		{
			this.m_Data.Add(key, value);
		}
	}

	/// <summary>
	/// An absent key yields string.Empty here too.
	/// </summary>
	public string GetValueFromKey(string key)
	{
		if(this.m_Data.ContainsKey(key))
		{
			return this.m_Data[key];
		}
		else
		{
			return string.Empty;
		}
	}
}

public class ActorTypeData
{
	public string				Name;
	public bool					HostileByDefault;
	public bool					CloseCommsIfWarpDriveCharging;
	public bool					HailOnStart;
	public bool					ShipIsFlagged;
	public List<LineData>		OpeningLines = new List<LineData>();
}

public class LineActionData
{
	public string Type;
	public string Parameter;
}

public class LineRequirementData
{
	public string	Type;
	public string	Parameter;

	/// <summary>
	/// Evaluates one condition, chosen by the Type code, against live game state. Parameter is
	/// parsed once; if it is not an integer, paramValue becomes -1 and the integer-based cases fall
	/// through to false. An unknown Type, or a case whose guards fail, also returns false. When
	/// PLServer.Instance is null, no check runs and every requirement passes.
	/// </summary>
	public bool Passes(PLDialogueActorInstance dai, PLPersistantShipInfo optionalPSIContext, PLFluffyRankingUI optionalFluffyRankingUI)
	{
		int paramValue = 0;
		bool paramIsInt = true;
		if(!int.TryParse(this.Parameter, out paramValue))
		{
			paramValue = -1;
			paramIsInt = false;
		}
		if(PLServer.Instance != null)
		{
			string type = this.Type;
			switch(type)
			{
			// Most codes come in pairs, with an at-least or positive test followed by an at-most
			// or negated test on the same value. Example: with crew level 5 and Parameter "3",
			// code 0 passes and code 1 fails.
			case "0":
				if(paramIsInt)
				{
					return PLServer.Instance.CurrentCrewLevel >= paramValue;
				}
				break;
			case "1":
				if(paramIsInt)
				{
					return PLServer.Instance.CurrentCrewLevel <= paramValue;
				}
				break;
			case "2":
				if(paramIsInt)
				{
					// Codes 2 to 11 read RepLevels at indices 0, 1, 3, 2 and 4 in that order, so
					// the mapping from code to index is not sequential.
					return PLServer.Instance.RepLevels[0] >= paramValue;
				}
				break;
			case "3":
				if(paramIsInt)
				{
					return PLServer.Instance.RepLevels[0] <= paramValue;
				}
				break;
			case "4":
				if(paramIsInt)
				{
					return PLServer.Instance.RepLevels[1] >= paramValue;
				}
				break;
			case "5":
				if(paramIsInt)
				{
					return PLServer.Instance.RepLevels[1] <= paramValue;
				}
				break;
			case "6":
				if(paramIsInt)
				{
					return PLServer.Instance.RepLevels[3] >= paramValue;
				}
				break;
			case "7":
				if(paramIsInt)
				{
					return PLServer.Instance.RepLevels[3] <= paramValue;
				}
				break;
			case "8":
				if(paramIsInt)
				{
					return PLServer.Instance.RepLevels[2] >= paramValue;
				}
				break;
			case "9":
				if(paramIsInt)
				{
					return PLServer.Instance.RepLevels[2] <= paramValue;
				}
				break;
			case "10":
				if(paramIsInt)
				{
					return PLServer.Instance.RepLevels[4] >= paramValue;
				}
				break;
			case "11":
				if(paramIsInt)
				{
					return PLServer.Instance.RepLevels[4] <= paramValue;
				}
				break;
			case "12":
				if(paramIsInt)
				{
					// Codes 12 to 15 and 18 pass the parsed integer to PLServer mission queries.
					return PLServer.Instance.HasYetToStartMissionWithID(paramValue);
				}
				break;
			case "13":
				if(paramIsInt)
				{
					return PLServer.Instance.HasCompletedMissionWithID(paramValue);
				}
				break;
			case "14":
				if(paramIsInt)
				{
					return PLServer.Instance.HasActiveMissionWithID(paramValue);
				}
				break;
			case "15":
				if(paramIsInt)
				{
					return PLServer.Instance.IsMissionWithIDReadyToTurnIn(paramValue);
				}
				break;
			case "16":
				if(paramIsInt)
				{
					return PLServer.Instance.ChaosLevel >= paramValue;
				}
				break;
			case "17":
				if(paramIsInt)
				{
					return PLServer.Instance.ChaosLevel <= paramValue;
				}
				break;
			case "18":
				if(paramIsInt)
				{
					return PLServer.Instance.HasFailedMissionWithID(paramValue);
				}
				break;
			case "19":
				if(paramIsInt)
				{
					return PLServer.Instance.CrewFactionID == paramValue;
				}
				break;
			case "20":
				if(paramIsInt)
				{
					return PLServer.Instance.CrewFactionID != paramValue;
				}
				break;
			case "21":
			{
				// Codes 21 and 22 pass the raw Parameter string, not the parsed integer, so
				// objective IDs need not be numeric.
				bool result = PLMissionObjective.IDIsCompleted(this.Parameter);
				return result;
			}
			case "22":
			{
				bool result = !PLMissionObjective.IDIsCompleted(this.Parameter);
				return result;
			}
			case "23":
				// Without an actor instance or its PDA, codes 23 and 24 both return false.
				if(dai != null && dai.GetPDA() != null)
				{
					bool result = dai.GetPDA().Hostile;
					return result;
				}
				break;
			case "24":
				if(dai != null && dai.GetPDA() != null)
				{
					bool result = !dai.GetPDA().Hostile;
					return result;
				}
				break;
			case "25":
				// Passes if the player ship's faction equals the parameter, or if the ship is
				// flagged and the parameter is -1. Non-integers also become -1 but are rejected by
				// paramIsInt, so only a literal "-1" reaches the flagged branch.
				if(PLEncounterManager.Instance.PlayerShip != null && paramIsInt)
				{
					if(PLEncounterManager.Instance.PlayerShip.FactionID == paramValue)
					{
						return true;
					}
					if(PLEncounterManager.Instance.PlayerShip.IsFlagged && paramValue == -1)
					{
						return true;
					}
				}
				break;
			case "26":
				// Passes when the ship is unflagged and the parameter is -1; otherwise it passes
				// whenever the faction ID differs from the parameter.
				if(PLEncounterManager.Instance.PlayerShip != null && paramIsInt)
				{
					if(!PLEncounterManager.Instance.PlayerShip.IsFlagged && paramValue == -1)
					{
						return true;
					}
					if(PLEncounterManager.Instance.PlayerShip.FactionID != paramValue)
					{
						return true;
					}
				}
				break;
			case "27":
				// Code 27 is strictly greater than and code 28 is less than or equal. With an
				// integer parameter, exactly one of them passes.
				if(PLServer.Instance != null && paramIsInt && PLServer.Instance.CurrentCrewCredits > paramValue)
				{
					return true;
				}
				break;
			case "28":
				if(PLServer.Instance != null && paramIsInt && PLServer.Instance.CurrentCrewCredits <= paramValue)
				{
					return true;
				}
				break;
			case "29":
				if(PLEncounterManager.Instance.PlayerShip != null)
				{
					bool result = PLEncounterManager.Instance.PlayerShip.IsFlagged;
					return result;
				}
				break;
			case "30":
				if(PLEncounterManager.Instance.PlayerShip != null)
				{
					bool result = !PLEncounterManager.Instance.PlayerShip.IsFlagged;
					return result;
				}
				break;
			case "31":
				if(PLEncounterManager.Instance.PlayerShip != null)
				{
					// The empty check must come before paramIsInt because an empty Parameter fails
					// int.TryParse. An empty Parameter means any crates at all, and a number means
					// at least that many.
					if(this.Parameter == string.Empty)
					{
						return PLEncounterManager.Instance.PlayerShip.FBCrateSupply > 0;
					}
					if(paramIsInt)
					{
						return PLEncounterManager.Instance.PlayerShip.FBCrateSupply >= paramValue;
					}
				}
				break;
			case "32":
				if(PLEncounterManager.Instance.PlayerShip != null)
				{
					bool result = PLEncounterManager.Instance.PlayerShip.FBCrateSupply == 0;
					return result;
				}
				break;
			case "33":
				// Codes 33 and 34 need a context that is a PLPersistantShipInfo_FBRival plus a
				// ranking UI. Without them, or if the rival is absent from the sorted list, both
				// return false.
				if(optionalPSIContext != null && paramIsInt)
				{
					PLPersistantShipInfo_FBRival rival = optionalPSIContext as PLPersistantShipInfo_FBRival;
					if(rival != null && optionalFluffyRankingUI != null)
					{
						List<PLPersistantShipInfo_FBRival> rivals = optionalFluffyRankingUI.GetSortedFBRivalList();
						int rankIndex = rivals.IndexOf(rival);
						if(rankIndex != -1)
						{
							// The fraction runs from 1 for the first list entry down to 1/Count
							// for the last. Example: with 10 rivals, index 2 gives (10-2)/10 =
							// 0.8, and Parameter "75" gives a threshold of 0.75, so 33 passes and
							// 34 fails.
							float rankFraction = (rivals.Count - rankIndex) / (float)rivals.Count;
							float threshold = paramValue * 0.01f;
							return rankFraction >= threshold;
						}
					}
				}
				break;
			case "34":
				if(optionalPSIContext != null && paramIsInt)
				{
					PLPersistantShipInfo_FBRival rival = optionalPSIContext as PLPersistantShipInfo_FBRival;
					if(rival != null && optionalFluffyRankingUI != null)
					{
						List<PLPersistantShipInfo_FBRival> rivals = optionalFluffyRankingUI.GetSortedFBRivalList();
						int rankIndex = rivals.IndexOf(rival);
						if(rankIndex != -1)
						{
							float rankFraction = (rivals.Count - rankIndex) / (float)rivals.Count;
							float threshold = paramValue * 0.01f;
							return rankFraction < threshold;
						}
					}
				}
				break;
			}
			return false;
		}
		return true;
	}
}

/// <summary>
/// One dialogue line in a tree formed by ChildLines and ParentLineData. The parent link is a plain
/// field and is not set by adding a child here.
/// </summary>
public class LineData
{
	public string							ScriptID;
	public ELineTag							LineTag;
	public List<string>						TextOptions					= new List<string>();
	public bool								OneTimeLine;
	public List<LineData>					ChildLines					= new List<LineData>();
	public LineData							ParentLineData;
	public List<LineActionData>				Actions						= new List<LineActionData>();
	public List<LineRequirementData>		Requirements				= new List<LineRequirementData>();
	public bool								IsPlayerLine;
	public int								LineTimer;

	/// <summary>
	/// Picks a text variant from a seed string that repeats the line ID around the actor's
	/// ActorName and DisplayName. A given actor and line therefore produce the same seed on every
	/// call. dai is dereferenced whenever TextOptions is non-empty; with no options, the literal
	/// LINE_UNAVAILABLE is returned.
	/// </summary>
	public string GetRandomLine(PLDialogueActorInstance dai)
	{
		if(this.TextOptions.Count > 0)
		{
			string lineID = dai.GetIDOfLine(this).ToString();
			PLRand rand = new PLRand (lineID + lineID + dai.ActorName + lineID + lineID + dai.DisplayName + lineID + lineID);
			int index = rand.Next() % this.TextOptions.Count;
			return this.TextOptions[index].ToString();
		}
		return "LINE_UNAVAILABLE";
	}

	public bool PassesRequirements(PLDialogueActorInstance dai, PLPersistantShipInfo optionalPSIContext = null, PLFluffyRankingUI optionalFluffyRankingUI = null)
	{
		for(int i = 0; i < this.Requirements.Count; i++)
		{
			// Null entries are skipped, and the first failing requirement ends the scan.
			if(this.Requirements[i] != null && !this.Requirements[i].Passes(dai, optionalPSIContext, optionalFluffyRankingUI))
			{
				return false;
			}
		}
		// Even after every requirement passes, a one-time line is rejected once the actor's PDA
		// reports it as displayed. With no actor or no PDA, that check is skipped and the line
		// passes.
		return (!this.OneTimeLine || !(dai != null) || dai.GetPDA() == null || !dai.GetPDA().HasDisplayedLineOfID(dai.GetIDOfLine(this)));
	}
}
