/// <summary>
/// Objective advanced by named script events. It completes once the event count reaches
/// AmountNeeded, which defaults to 1.
/// </summary>
public class PLMissionObjective_Custom : PLMissionObjective
{
	public override void CheckIfCompleted()
	{
		base.CheckIfCompleted();
		if (this.AmountCompleted >= this.AmountNeeded)
		{
			this.IsCompleted = true;
		}
	}

	/// <summary>
	/// Each call adds one to every incomplete custom objective whose ScriptName equals inName; an
	/// empty name does nothing.
	/// </summary>
	public static void OnCustomObjEvent(string inName)
	{
		if (inName != string.Empty)
		{
			foreach (PLMissionObjective plmissionObjective in PLMissionObjective.AllMissionObjectives)
			{
				if (plmissionObjective != null && !plmissionObjective.IsCompleted)
				{
					PLMissionObjective_Custom plmissionObjective_Custom = plmissionObjective as PLMissionObjective_Custom;
					if (plmissionObjective_Custom != null)
					{
						if (plmissionObjective_Custom.ScriptName == inName)
						{
							plmissionObjective_Custom.AmountCompleted++;
						}
					}
				}
			}
		}
	}
}
