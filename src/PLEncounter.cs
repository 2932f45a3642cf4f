/*
 * Holds the data for one encounter: its dialogue lines, the selectable choices, the faction
 * strings and two integer identifiers. Choices come in through AddChoice, either directly, from a
 * PLChoice constructor, or through AddDefaultChoices.
 */
using System.Collections.Generic;

public class PLEncounter
{
	/// <summary>
	/// Hands out the stored list itself, so anything a caller adds or removes changes the
	/// encounter.
	/// </summary>
	public List<string> GetLines()
	{
		return this.Lines;
	}

	public List<PLChoice> GetChoices()
	{
		return this.Choices;
	}

	public string GetFaction()
	{
		return this.MyFaction;
	}

	public void AddLine(string inLine)
	{
		this.Lines.Add(inLine);
	}

	public void AddChoice(PLChoice inChoice)
	{
		this.Choices.Add(inChoice);
	}

	public void SetFaction(string inFaction)
	{
		this.MyFaction = inFaction;
	}

	public void SetRequiredPlayerFaction(string inFaction)
	{
		this.ReqPlayerFaction = inFaction;
	}

	public int LevelID
	{
		get
		{
			return this.m_LevelID;
		}
		set
		{
			this.m_LevelID = value;
		}
	}

	public int EncounterTypeID
	{
		get
		{
			return this.m_EncounterTypeID;
		}
		set
		{
			this.m_EncounterTypeID = value;
		}
	}

	/// <summary>
	/// Appends the attack and close-comms options after whatever choices already exist, so calling
	/// it twice adds them twice.
	/// </summary>
	public void AddDefaultChoices()
	{
		this.AddChoice(new PLDefaultChoice("attack"));
		this.AddChoice(new PLDefaultChoice("closecomms"));
	}

	private string MyFaction;

	private string ReqPlayerFaction;

	private List<string> Lines = new List<string>();

	private List<PLChoice> Choices = new List<PLChoice>();

	private int m_LevelID;

	private int m_EncounterTypeID;
}
