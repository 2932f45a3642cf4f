/*
 * Binds an encounter to a scenario number that selects which of its lines is shown. Placeholders
 * in that line are then filled from the current server state.
 */
using System;

public class PLEncounterInstance
{
	public PLEncounterInstance(PLEncounter inEncounter, int inScenarioID)
	{
		this.MyEncounter = inEncounter;
		this.MyScenarioID = inScenarioID;
	}

	public int GetSectorID()
	{
		return this.MyScenarioID;
	}

	/// <summary>
	/// The enemy captain placeholder always gets a fixed name. The player captain is the first
	/// non-null player with class 0. If no such player exists, that placeholder stays in the text.
	/// </summary>
	public string ProcessLine(string inLine)
	{
		string text = inLine;
		text = text.Replace("[[ENEMY_CAPTAIN_NAME]]", "Malcovich");
		string text2 = string.Empty;
		foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
		{
			if (plplayer != null && plplayer.GetClassID() == 0)
			{
				text2 = PLReadableStringManager.Instance.GetFormattedResultFromInputString(plplayer.GetPlayerName(false));
				break;
			}
		}
		if (text2 != string.Empty)
		{
			text = text.Replace("[[PLAYER_CAPTAIN_NAME]]", "<color=green>" + text2 + "</color>");
		}
		text = text.Replace("[[SECTOR_NUMBER]]", "<color=green>" + PLServer.Instance.GetCurrentHubID().ToString() + "</color>");
		return text;
	}

	public string GetLine()
	{
		// The scenario number wraps around the line count: with 5 lines, scenario 12 picks index
		// 2. An encounter with no lines throws on the modulo, and a negative scenario number gives
		// a negative index.
		return this.ProcessLine(this.MyEncounter.GetLines()[this.MyScenarioID % this.MyEncounter.GetLines().Count]);
	}

	public PLEncounter MyEncounter;

	private int MyScenarioID;
}
