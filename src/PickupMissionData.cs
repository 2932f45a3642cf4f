using System.Collections.Generic;

/// <summary>
/// A mission that can start on its own (from a long-range dialogue or at random), read by
/// PLCampaignIO from the "pickupmission" nodes of the campaign file. Rarity is the chance, 0 to 1,
/// that a start attempt succeeds once the starting requirements pass.
/// </summary>
public class PickupMissionData : MissionData
{
	public float					Rarity;
	public bool						Hidden;
	public bool						BlocksOtherPickupMissionStarts;
	public bool						CanBeBlockedByOtherPickupMissions;
	public string					LongRangeDialogueActorID;
	public string					LongRangeDialogueDisplayName;
	/// <summary>
	/// True: every requirement in the list must pass; false: one is enough.
	/// </summary>
	public bool						StartingRequirements_ALLMUSTMATCH;
	public bool						SuccessRequirements_ALLMUSTMATCH;
	public bool						FailureRequirements_ALLMUSTMATCH;
	public bool						IsRepeatable;
	public bool						CallOnStart;
	public bool						CallOnFailure;
	public bool						CallOnSuccess;
	public List<RewardData>			StartingRewards = new List<RewardData>();
	public List<RewardData>			SuccessRewards = new List<RewardData>();
	public List<RewardData>			FailureRewards = new List<RewardData>();
	public List<RequirementData>	StartingRequirements = new List<RequirementData>();
	public List<RequirementData>	SuccessRequirements = new List<RequirementData>();
	public List<RequirementData>	FailureRequirements = new List<RequirementData>();
	public List<PickupSectorData>	Sectors = new List<PickupSectorData>();
}
