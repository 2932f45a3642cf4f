/// <summary>
/// Objective that completes once the server's current hub ID equals SectorToReach. This override
/// only ever sets IsCompleted to true.
/// </summary>
public class PLMissionObjective_ReachSector : PLMissionObjective
{
	public int SectorToReach;

	public PLMissionObjective_ReachSector(int inSectorToReach)
	{
		this.SectorToReach = inSectorToReach;
		this.m_ObjectiveText = "Reach Sector " + this.SectorToReach;
	}

	public override void CheckIfCompleted()
	{
		base.CheckIfCompleted();
		if (PLServer.Instance != null && PLServer.Instance.GetCurrentHubID() == this.SectorToReach)
		{
			this.IsCompleted = true;
		}
	}
}
