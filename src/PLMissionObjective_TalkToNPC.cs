/// <summary>
/// Objective that counts conversations with one actor type. The static OnTalkToNPC adds one to
/// AmountCompleted on every unfinished talk objective whose ActorTypeID matches. CheckIfCompleted
/// marks it complete once that count reaches AmountNeeded.
/// </summary>
public class PLMissionObjective_TalkToNPC : PLMissionObjective
{
	private string ActorTypeID;

	public PLMissionObjective_TalkToNPC(string inActorTypeID)
	{
		this.ActorTypeID = inActorTypeID;
		this.m_ObjectiveText = "Talk to " + inActorTypeID;
	}

	public override void CheckIfCompleted()
	{
		base.CheckIfCompleted();
		if (this.AmountCompleted >= this.AmountNeeded)
		{
			this.IsCompleted = true;
		}
	}

	public static void OnTalkToNPC(string inActorType)
	{
		foreach (PLMissionObjective objective in PLMissionObjective.AllMissionObjectives)
		{
			if (objective != null && !objective.IsCompleted)
			{
				PLMissionObjective_TalkToNPC talkObjective = objective as PLMissionObjective_TalkToNPC;
				if (talkObjective != null && talkObjective.ActorTypeID == inActorType)
				{
					talkObjective.AmountCompleted++;
				}
			}
		}
	}
}
