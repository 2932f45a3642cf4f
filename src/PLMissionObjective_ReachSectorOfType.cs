/// <summary>
/// Objective to find a sector whose visual indication matches SectorType, optionally clearing it of
/// enemies. CustomPostString and CheckIfCompleted both first require the server, encounter manager,
/// current game, a non-empty pawn list, a galaxy with sector infos and a non-negative hub ID. They
/// then look up the current sector by that ID. While in a matching sector, the objective text shows
/// an enemy count: ships on team 1 plus pawns with no player or a team-1 player. Completion also
/// waits until the player has spent more than 5 seconds in the encounter, and with
/// MustKillAllEnemies until that count is zero.
/// </summary>
public class PLMissionObjective_ReachSectorOfType : PLMissionObjective
{
	private ESectorVisualIndication SectorType;

	private bool MustKillAllEnemies;

	private string CustomName = string.Empty;

	public PLMissionObjective_ReachSectorOfType(ESectorVisualIndication inSectorType, string inCustomName, bool inMustKillAllEnemies)
	{
		this.SectorType = inSectorType;
		this.CustomName = inCustomName;
		this.m_ObjectiveText = "Find " + this.CustomName;
		this.MustKillAllEnemies = inMustKillAllEnemies;
	}

	protected override string CustomPostString()
	{
		if (PLServer.Instance != null && PLEncounterManager.Instance != null && PLNetworkManager.Instance.CurrentGame != null && PLGameStatic.Instance.AllPawnBases != null && PLGameStatic.Instance.AllPawnBases.Count > 0 && PLGlobal.Instance.Galaxy != null && PLGlobal.Instance.Galaxy.AllSectorInfos.Count > 0 && PLServer.Instance.GetCurrentHubID() >= 0)
		{
			PLSectorInfo sectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.GetCurrentHubID()];
			if (sectorInfo != null && sectorInfo.VisualIndication == this.SectorType)
			{
				return " (" + this.GetNumEnemiesLeft() + " left)";
			}
		}
		return string.Empty;
	}

	private int GetNumEnemiesLeft()
	{
		int count = 0;
		foreach (PLShipInfoBase ship in PLEncounterManager.Instance.AllShips.Values)
		{
			if (ship != null && ship.TeamID == 1)
			{
				count++;
			}
		}
		foreach (PLPawnBase pawn in PLGameStatic.Instance.AllPawnBases)
		{
			if (pawn != null && (pawn.MyPlayer == null || pawn.MyPlayer.TeamID == 1))
			{
				count++;
			}
		}
		return count;
	}

	public override void CheckIfCompleted()
	{
		base.CheckIfCompleted();
		if (PLServer.Instance != null && PLEncounterManager.Instance != null && PLNetworkManager.Instance.CurrentGame != null && PLGameStatic.Instance.AllPawnBases != null && PLGameStatic.Instance.AllPawnBases.Count > 0 && PLGlobal.Instance.Galaxy != null && PLGlobal.Instance.Galaxy.AllSectorInfos.Count > 0 && PLServer.Instance.GetCurrentHubID() >= 0)
		{
			PLSectorInfo sectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.GetCurrentHubID()];
			if (sectorInfo != null && sectorInfo.VisualIndication == this.SectorType && PLEncounterManager.Instance.GetCPEI().GetTimePlayerInEncounter() > 5f)
			{
				bool canComplete = true;
				if (this.MustKillAllEnemies)
				{
					canComplete = (this.GetNumEnemiesLeft() == 0);
				}
				if (canComplete)
				{
					this.IsCompleted = true;
				}
			}
		}
	}
}
