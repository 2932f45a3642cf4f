/*
 * Represents one response option inside an encounter. Its type string picks the label, the colour
 * and which of the enemy ship's chance methods decides success. Success and failure each keep a
 * list of follow-up encounters, and only the first entry of each list is ever handed back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLChoice
{
	/// <summary>
	/// A non-null encounter gets this choice added to its list right here, so also passing it to
	/// AddChoice would list it twice. A null encounter leaves the choice unattached.
	/// </summary>
	public PLChoice(PLEncounter inEncounter)
	{
		this.MyParentEncounter = inEncounter;
		if (this.MyParentEncounter != null)
		{
			this.MyParentEncounter.AddChoice(this);
		}
	}

	public void AddSuccess(PLEncounter inEncounter)
	{
		this.SuccessEncounters.Add(inEncounter);
	}

	public void AddFailure(PLEncounter inEncounter)
	{
		this.FailureEncounters.Add(inEncounter);
	}

	public void SetType(string inType)
	{
		this.MyType = inType;
	}

	public bool IsSuccessful(PLShipInfoBase myInfo, PLShipInfoBase enemyInfo)
	{
		// Rolls Random.value, which lies in 0..1, against the enemy's chance for this type. With a
		// chance of 0.3, rolls up to 0.3 succeed. Any other type, including attack and closecomms,
		// gets 1 and therefore always succeeds.
		float num = 0f;
		switch (this.MyType)
		{
		case "intimidate":
			num = enemyInfo.GetChanceOfIntimidation(myInfo);
			break;
		case "diplomacy":
			num = enemyInfo.GetChanceOfDiplomacy(myInfo);
			break;
		case "trade":
			num = enemyInfo.GetChanceOfTrade(myInfo);
			break;
		default:
			num = 1f;
			break;
		}
		return UnityEngine.Random.value <= num;
	}

	public string GetText()
	{
		string myType = this.MyType;
		if (myType != null)
		{
			if (myType == "diplomacy")
			{
				return "Дипломатия";
			}
			if (myType == "intimidate")
			{
				return "Запугивание";
			}
			if (myType == "trade")
			{
				return "Торговля";
			}
			if (myType == "attack")
			{
				return "Атака";
			}
			if (myType == "closecomms")
			{
				return "Закрыть связь";
			}
		}
		// A null or unrecognised type shows the same label as diplomacy.
		return "Дипломатия";
	}

	public Color GetColor()
	{
		if (this.MyType == "attack")
		{
			return Color.red;
		}
		return Color.white;
	}

	public void OnSuccess()
	{
		if (this.MyType == "attack")
		{
			return;
		}
	}

	public void OnFailure()
	{
		string myType = this.MyType;
		if (myType == "diplomacy")
		{
			return;
		}
		if (myType != "intimidation")
		{
			return;
		}
	}

	/// <summary>
	/// An empty list yields null, so callers must handle having no follow-up encounter.
	/// </summary>
	public PLEncounter GetFailureEncounter()
	{
		if (this.FailureEncounters.Count > 0)
		{
			return this.FailureEncounters[0];
		}
		return null;
	}

	public PLEncounter GetSuccessEncounter()
	{
		if (this.SuccessEncounters.Count > 0)
		{
			return this.SuccessEncounters[0];
		}
		return null;
	}

	private PLEncounter MyParentEncounter;

	protected string MyType;

	private List<PLEncounter> SuccessEncounters = new List<PLEncounter>();

	private List<PLEncounter> FailureEncounters = new List<PLEncounter>();
}
