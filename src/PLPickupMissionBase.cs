/*
 * Drives pickup missions and pays out rewards at start, success and failure. Update waits for
 * MyMissionData, casts it to PickupMissionData once and applies its starting rewards a single
 * time, guarded by RanStartRewards. ProcessReward applies one reward, on the master client only,
 * and logs most types to the ship log. On success or failure the matching reward list is applied.
 * If the data asks for it, the hail target that started this mission then has its dialogue reset
 * on all clients.
 */
using UnityEngine;

public class PLPickupMissionBase : PLMissionBase
{
	private PickupMissionData pickupMissionData;

	public bool RanStartRewards;

	protected override void Start()
	{
		base.Start();
		this.IsPickupMission = true;
	}

	protected override void Update()
	{
		base.Update();
		// The cast runs only while pickupMissionData is still null. If MyMissionData is not a
		// PickupMissionData, the cast yields null and is retried each frame. RanStartRewards is
		// already set by then, so start rewards are not paid.
		if (this.pickupMissionData == null && this.MyMissionData != null)
		{
			this.pickupMissionData = (this.MyMissionData as PickupMissionData);
			if (!this.RanStartRewards)
			{
				this.RanStartRewards = true;
				if (this.pickupMissionData != null)
				{
					foreach (RewardData reward in this.pickupMissionData.StartingRewards)
					{
						this.ProcessReward(reward, "due to mission start");
					}
				}
			}
		}
	}

	private void ProcessReward(RewardData inRwd, string humanNameForAction)
	{
		// On other clients this does nothing, so each reward is applied once, by the master
		// client.
		if (PhotonNetwork.isMasterClient)
		{
			switch ((ERewardType)inRwd.RwdType)
			{
			// E_HULK and any unlisted type give nothing.
			case ERewardType.E_HULK:
			default:
				return;
			case ERewardType.E_CREDITS:
				PLServer.Instance.CurrentCrewCredits += inRwd.RewardAmount;
				PLGameProgressManager.Instance.OnCreditsEarned(inRwd.RewardAmount);
				// The format "+#;-#" puts a sign on both sides: 500 prints as "+500" and -200 as
				// "-200".
				PLServer.Instance.AddToShipLog("CR", inRwd.RewardAmount.ToString("+#;-#") + " Credits (" + humanNameForAction + ")", Color.white, false, null, null, -1);
				return;
			case ERewardType.E_ITEM:
			{
				if (PLServer.Instance.ClassInfos[0] != null)
				{
					PLPawnInventoryBase classLockerInventory = PLServer.Instance.ClassInfos[0].ClassLockerInventory;
					PLServer server = PLServer.Instance;
					// The server counter is read and then advanced, so the next item gets a fresh
					// ID. The reward item goes into the locker of class 0.
					int itemID = server.PawnInvItemIDCounter;
					server.PawnInvItemIDCounter = itemID + 1;
					classLockerInventory.UpdateItem(itemID, inRwd.RewardDataA, inRwd.RewardDataB, inRwd.RewardAmount, -1);
					return;
				}
				return;
			}
			case ERewardType.E_COMPONENT:
			{
				if (PLEncounterManager.Instance.PlayerShip != null)
				{
					// A hash built from the reward data is turned into a component, which is added
					// to the player ship with the cargo slot type.
					uint hash = PLShipComponent.createHashFromInfo(inRwd.RewardDataA, inRwd.RewardDataB, inRwd.RewardAmount, 0, 12);
					PLShipComponent component = PLShipComponent.CreateShipComponentFromHash((int)hash);
					PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(component, -1, ESlotType.E_COMP_CARGO);
					return;
				}
				return;
			}
			case ERewardType.E_XP:
				PLServer.Instance.CurrentCrewXP += inRwd.RewardAmount;
				// With "+0.##;-#.##", 50 prints as "+50" and -2.5 as "-2.5".
				PLServer.Instance.AddToShipLog("XP", inRwd.RewardAmount.ToString("+0.##;-#.##") + " XP (" + humanNameForAction + ")", Color.white, false, null, null, -1);
				return;
			case ERewardType.E_CHAOS:
				// Chaos uses RewardDataD. Reputation uses RewardDataA as the faction index into
				// RepLevels and RewardAmount as the change.
				PLServer.Instance.ChaosLevel += inRwd.RewardDataD;
				PLServer.Instance.AddToShipLog("CHAOS", inRwd.RewardDataD.ToString("+0.##;-#.##") + " Chaos (" + humanNameForAction + ")", Color.white, false, null, null, -1);
				return;
			case ERewardType.E_REP:
				PLServer.Instance.RepLevels[inRwd.RewardDataA] += inRwd.RewardAmount;
				PLServer.Instance.AddToShipLog("REP", inRwd.RewardAmount.ToString("+0.##;-#.##") + " Rep for " + PLGlobal.GetFactionTextForFactionID(inRwd.RewardDataA) + " (" + humanNameForAction + ")", Color.white, false, null, null, -1);
				return;
			case ERewardType.E_ENABLE_WANTED:
				if (PLEncounterManager.Instance.PlayerShip != null)
				{
					PLEncounterManager.Instance.PlayerShip.IsFlagged = true;
				}
				return;
			case ERewardType.E_DISABLE_WANTED:
				if (PLEncounterManager.Instance.PlayerShip != null)
				{
					PLEncounterManager.Instance.PlayerShip.IsFlagged = false;
				}
				return;
			}
		}
	}

	protected override void OnMissionSuccess()
	{
		base.OnMissionSuccess();
		// Nothing here runs if the mission data never resolved to PickupMissionData.
		if (this.pickupMissionData != null)
		{
			foreach (RewardData reward in this.pickupMissionData.SuccessRewards)
			{
				this.ProcessReward(reward, "due to mission success");
			}
			// Objectives get OnMissionCompleted after the success rewards. For pickup objectives,
			// this is where the master client removes the collected items.
			foreach (PLMissionObjective objective in this.Objectives)
			{
				if (objective != null)
				{
					objective.OnMissionCompleted();
				}
			}
			this.Ended = true;
			PLServer.Instance.photonView.RPC("AddCrewWarning", PhotonTargets.All, new object[]
			{
				"MISSION COMPLETED",
				Color.yellow,
				2,
				"MSN"
			});
			if (this.pickupMissionData.CallOnSuccess)
			{
				// Only the first hail target whose PickupMissionID matches is reset; the loop
				// stops there.
				foreach (PLHailTarget hailTarget in PLHailTarget.AllHailTargets)
				{
					if (!(hailTarget == null))
					{
						PLHailTarget_StartPickupMission missionHailTarget = hailTarget as PLHailTarget_StartPickupMission;
						if (missionHailTarget != null && missionHailTarget.PickupMissionID == this.pickupMissionData.MissionID)
						{
							missionHailTarget.GetComponent<PhotonView>().RPC("ResetDialogue", PhotonTargets.All, new object[0]);
							break;
						}
					}
				}
			}
		}
	}

	public override void OnMissionFailure()
	{
		// Unlike success, failure here neither calls the objectives' OnMissionCompleted nor sets
		// Ended.
		base.OnMissionFailure();
		if (this.pickupMissionData != null)
		{
			foreach (RewardData reward in this.pickupMissionData.FailureRewards)
			{
				this.ProcessReward(reward, "due to mission failure");
			}
			if (this.pickupMissionData.CallOnFailure)
			{
				foreach (PLHailTarget hailTarget in PLHailTarget.AllHailTargets)
				{
					if (!(hailTarget == null))
					{
						PLHailTarget_StartPickupMission missionHailTarget = hailTarget as PLHailTarget_StartPickupMission;
						if (missionHailTarget != null && missionHailTarget.PickupMissionID == this.pickupMissionData.MissionID)
						{
							missionHailTarget.GetComponent<PhotonView>().RPC("ResetDialogue", PhotonTargets.All, new object[0]);
							break;
						}
					}
				}
			}
		}
	}
}
