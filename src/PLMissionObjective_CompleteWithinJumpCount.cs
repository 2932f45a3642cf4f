/// <summary>
/// Counts jumps against a maximum. The objective completes on the first master check, and the
/// mission fails once more jumps than allowed have been made.
/// </summary>
public class PLMissionObjective_CompleteWithinJumpCount : PLMissionObjective
{
	public PLMissionObjective_CompleteWithinJumpCount(int inJumpCountMax)
	{
		// Completion is immediate, so no completed warning is broadcast for this objective.
		this.ShowCompletedMessage = false;
		this.AmountNeeded = inJumpCountMax;
		this.AmountCompleted = 0;
		// When the maximum is 1 or less, no objective text is set.
		if (this.AmountNeeded > 1)
		{
			this.m_ObjectiveText = "Complete mission within " + this.AmountNeeded.ToString() + " jumps.";
		}
	}

	public override void CheckIfCompleted()
	{
		this.IsCompleted = true;
	}

	/// <summary>
	/// For example, with a maximum of 3, the fourth warp gives 4 &gt; 3 and fails the mission.
	/// </summary>
	public override bool CheckForInstantMissionFailure()
	{
		return this.AmountCompleted > this.AmountNeeded;
	}

	protected override string CustomPostString()
	{
		return string.Concat(new string[]
		{
			" (",
			this.AmountCompleted.ToString(),
			"/",
			this.AmountNeeded.ToString(),
			")"
		});
	}

	/// <summary>
	/// Adds one jump to every registered jump-count objective whose mission is not marked complete.
	/// </summary>
	public static void OnShipWarp()
	{
		foreach (PLMissionObjective plmissionObjective in PLMissionObjective.AllMissionObjectives)
		{
			if (plmissionObjective != null && !plmissionObjective.MyMissionIsCompleted)
			{
				PLMissionObjective_CompleteWithinJumpCount plmissionObjective_CompleteWithinJumpCount = plmissionObjective as PLMissionObjective_CompleteWithinJumpCount;
				if (plmissionObjective_CompleteWithinJumpCount != null)
				{
					plmissionObjective_CompleteWithinJumpCount.AmountCompleted++;
				}
			}
		}
	}
}
