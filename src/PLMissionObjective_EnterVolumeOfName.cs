/// <summary>
/// Objective completed by entering a named volume. The first match sets AmountCompleted to 1, and
/// the next master check compares it with AmountNeeded.
/// </summary>
public class PLMissionObjective_EnterVolumeOfName : PLMissionObjective
{
	private string VolumeName;

	public PLMissionObjective_EnterVolumeOfName(string inVolumeName)
	{
		this.VolumeName = inVolumeName;
	}

	public override void CheckIfCompleted()
	{
		this.IsCompleted = (this.AmountCompleted >= this.AmountNeeded);
	}

	public static void PlayerInVolumeOfName(string inName)
	{
		foreach (PLMissionObjective plmissionObjective in PLMissionObjective.AllMissionObjectives)
		{
			if (plmissionObjective != null && !plmissionObjective.IsCompleted)
			{
				PLMissionObjective_EnterVolumeOfName plmissionObjective_EnterVolumeOfName = plmissionObjective as PLMissionObjective_EnterVolumeOfName;
				if (plmissionObjective_EnterVolumeOfName != null)
				{
					// Only the change from 0 to 1 counts, so entering again never raises the count
					// past 1.
					if (plmissionObjective_EnterVolumeOfName.AmountCompleted == 0)
					{
						if (plmissionObjective_EnterVolumeOfName.VolumeName == inName)
						{
							plmissionObjective_EnterVolumeOfName.AmountCompleted = 1;
						}
					}
				}
			}
		}
	}
}
