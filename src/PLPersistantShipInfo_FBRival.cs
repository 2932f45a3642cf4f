/*
 * A rival ship in the biscuit contest: it maps its ship type to a quip actor id and adds to its
 * biscuit count on each warp while the contest runs.
 */
using System;
using UnityEngine;

public class PLPersistantShipInfo_FBRival : PLPersistantShipInfo
{
	/// <summary>
	/// The parameterless form uses E_NONE, faction -1 and no sector.
	/// </summary>
	public PLPersistantShipInfo_FBRival() : base(EShipType.E_NONE, -1, null, 0, false, false, false)
	{
	}

	public PLPersistantShipInfo_FBRival(EShipType inType, int inFactionID, PLSectorInfo inSector, string shipName, int biscuitsSold, int inModifiers = 0, bool isDestroyed = false, bool isFlagged = false) : base(inType, inFactionID, inSector, inModifiers, isDestroyed, isFlagged, false)
	{
		this.ShipName = shipName;
		this.BiscuitsSold = biscuitsSold;
	}

	public string GetQuipActorID()
	{
		switch (this.Type)
		{
		case EShipType.E_FLUFFY_RIVAL1:
			return "FBRivalQuips_Rival1";
		case EShipType.E_FLUFFY_RIVAL2:
			return "FBRivalQuips_Rival2";
		case EShipType.E_FLUFFY_RIVAL3:
			return "FBRivalQuips_Rival3";
		case EShipType.E_FLUFFY_RIVAL4:
			return "FBRivalQuips_Rival4";
		case EShipType.E_FLUFFY_RIVAL5:
			return "FBRivalQuips_Rival5";
		case EShipType.E_FLUFFY_RIVAL6:
			return "FBRivalQuips_Rival6";
		case EShipType.E_FLUFFY_RIVAL_GENERIC:
			return "FBRivalQuips_Generic";
		default:
			return string.Empty;
		}
	}

	public override void OnWarp()
	{
		// Destroyed rivals stop selling, and no sales are added without a server or after the
		// contest is over.
		if (this.IsShipDestroyed || PLServer.Instance == null || PLServer.Instance.BiscuitContestIsOver)
		{
			return;
		}
		switch (this.Type)
		{
		case EShipType.E_FLUFFY_RIVAL1:
			// Random.Range with int arguments excludes the upper bound, so this adds 60 to 119.
			this.BiscuitsSold += UnityEngine.Random.Range(60, 120);
			break;
		case EShipType.E_FLUFFY_RIVAL2:
			this.BiscuitsSold += UnityEngine.Random.Range(40, 130);
			break;
		case EShipType.E_FLUFFY_RIVAL3:
			this.BiscuitsSold += UnityEngine.Random.Range(70, 105);
			break;
		case EShipType.E_FLUFFY_RIVAL4:
			// A fixed amount; types not listed below add nothing.
			this.BiscuitsSold += 70;
			break;
		case EShipType.E_FLUFFY_RIVAL5:
			this.BiscuitsSold += UnityEngine.Random.Range(30, 130);
			break;
		case EShipType.E_FLUFFY_RIVAL6:
			this.BiscuitsSold += UnityEngine.Random.Range(40, 120);
			break;
		case EShipType.E_FLUFFY_RIVAL_GENERIC:
			this.BiscuitsSold += UnityEngine.Random.Range(5, 70);
			break;
		}
	}

	public bool WonFBContest;

	public string CurrentQuipStringToDisplay = string.Empty;

	public int RivalID = -1;
}
