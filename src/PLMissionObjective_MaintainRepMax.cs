/// <summary>
/// Fails the mission once the faction's reputation reaches RepValue. It is marked complete at once,
/// so it never holds back success.
/// </summary>
public class PLMissionObjective_MaintainRepMax : PLMissionObjective
{
	private int FactionID;

	private int RepValue;

	public PLMissionObjective_MaintainRepMax(int inFactionID, int inRepValue)
	{
		this.FactionID = inFactionID;
		this.RepValue = inRepValue;
	}

	public override void CheckIfCompleted()
	{
		this.IsCompleted = true;
	}

	public override bool CheckForInstantMissionFailure()
	{
		// For example, with RepValue 5, a reputation of 5 or more fails.
		return PLServer.Instance != null && PLServer.Instance.RepLevels[this.FactionID] >= this.RepValue;
	}
}
