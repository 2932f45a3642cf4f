/*
 * Base for the server object. It holds crew economy and progress values (credits, level, XP,
 * current hub ID) and a pool of reusable Photon hashtables. It also has a coroutine that sends
 * late messages from special encounter objects in timed batches, and a cleanup routine that
 * releases ship and turret control held by a player. Start fills the hashtable pool; until it has
 * run, every request for a hashtable allocates a new one.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using PulsarServerEssentials;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PLServerBase : PLMonoBehaviour
{
	protected int CurrentHubID;


	protected int m_StartingCrewCredits;
	protected int m_CurrentCrewCredits;
	protected int m_CurrentCrewCreditsAvailableToCrew;

	protected int m_CurrentCrewLevel = 1;
	private int m_CurrentCrewXP;

	public bool m_RecievedUpdate;

	public bool GameHasStarted;

	public bool PlayerShipIsDestroyed;

	public void AddOneCrewXP()
	{
		m_CurrentCrewXP ++;
	}

	public void SetCurrentHubID(int inID)
	{
		CurrentHubID = inID;
	}

	public int GetCurrentHubID()
	{
		return CurrentHubID;
	}

	public int CurrentCrewCreditsAvailableToCrew
	{
		get
		{
			return m_CurrentCrewCreditsAvailableToCrew;
		}
		set
		{
			m_CurrentCrewCreditsAvailableToCrew = value;
		}
	}

	/// <summary>
	/// For capacities 0 through 14, Start keeps a ring of five tables per capacity, so callers get
	/// a recycled, cleared table instead of a new allocation.
	/// </summary>
	private Dictionary<int, List<Hashtable>> m_AllHashTables = new Dictionary<int, List<Hashtable>>();
	/// <summary>
	/// Index of the table in each capacity's ring that was handed out last.
	/// </summary>
	private Dictionary<int, int> m_HashTableSubCapacityIndex = new Dictionary<int, int>();

	public Hashtable GetEmptyHashtableOfCapacity(int capacity)
	{

        // The index advances before use, so the first table returned is entry 1, then 2, 3, 4, 0
        // and round again. A caller must be done with a table before five more requests of that
        // capacity arrive, because the next pass clears it and hands it out again.
        if (m_AllHashTables.ContainsKey(capacity))
        {
            int index = m_HashTableSubCapacityIndex[capacity];
            index++;
            index %= m_AllHashTables[capacity].Count;
            m_HashTableSubCapacityIndex[capacity] = index;

            try
            {
                Hashtable table = m_AllHashTables[capacity][index];
                table.Clear();
                return table;
            }
            catch (System.Exception e)
            {
                Debug.Break();
                return null;
            }
        }
        // Capacities outside the pool, or any request before Start runs, get a fresh table each
        // time.
        return new Hashtable(capacity);
    }

	protected override void Start()
	{
		base.Start ();

		for(int i = 0; i < 15; i++)
		{
			this.m_AllHashTables [i] = new List<Hashtable> ();
			this.m_AllHashTables [i].Add(new Hashtable(i));
			this.m_AllHashTables [i].Add(new Hashtable(i));
			this.m_AllHashTables [i].Add(new Hashtable(i));
			this.m_AllHashTables [i].Add(new Hashtable(i));
			this.m_AllHashTables [i].Add(new Hashtable(i));
			this.m_HashTableSubCapacityIndex[i] = 0;
		}
	}

	protected IEnumerator SendClientLateEncounterInfo()
	{
		// Sends up to 10 late messages per batch and waits half a second after each batch; e.g. 25
		// objects go out as 10, 10 and 5, with a wait after the last batch too.
		int loops = 0, messagesPerBatch = 10;
		float timeBetweenBatches = 0.5f;

		int encounterNetIDCounter = 0;
		// Object IDs are walked from 0 up to the count minus one, one ID per message.
		int totalEncounterNetIDs = PLSpecialEncounterNetObject.GetCountOfSpecialNetObjects();

		while (encounterNetIDCounter < totalEncounterNetIDs) 
		{
			while (loops < messagesPerBatch && encounterNetIDCounter < totalEncounterNetIDs) 
			{
				PLSpecialEncounterNetObject netObj = PLSpecialEncounterNetObject.GetObjectAtID (encounterNetIDCounter);
				netObj.SendLateMessage ();
				encounterNetIDCounter++;
				loops++;
			}
			loops = 0;
			yield return new WaitForSeconds (timeBetweenBatches);
		}
	}

	public bool RecievedUpdate
	{
		get
		{
			return m_RecievedUpdate;
		}
		set
		{
			m_RecievedUpdate = value;
		}
	}

	public void ClearPlayerData(PLPlayer inPlayer)
	{
		// Every ship is checked; setting a controller ID to -1 frees the seat or turret the player
		// held.
		foreach (PLShipInfoBase plsib in PLEncounterManager.Instance.AllShips.Values)
		{
			if (plsib != null)
			{
				if(plsib.GetCurrentShipControllerPlayerID() == inPlayer.GetPlayerID())
				{
					plsib.SetShipControllerID(-1);
				}
				// Turret indices run from 0 up to, but not including, the value
				// GetCurrentTurretControllerMaxTurretIndex returns.
				for(int i =0; i < plsib.GetCurrentTurretControllerMaxTurretIndex(); i++)
				{
					if(plsib.GetCurrentTurretControllerPlayerID(i) == inPlayer.GetPlayerID())
					{
						plsib.SetTurretControllerID(i,-1);
					}
				}
			}
		}
	}

	public int CurrentCrewCredits
	{
		get
		{
			return m_CurrentCrewCredits;
		}
		set
		{
			m_CurrentCrewCredits = value;
		}
	}

	public int StartingCrewCredits
	{
		get
		{
			return m_StartingCrewCredits;
		}
		set
		{
			m_StartingCrewCredits = value;
		}
	}

	public int CurrentCrewLevel
	{
		get
		{
			return m_CurrentCrewLevel;
		}
		set
		{
			m_CurrentCrewLevel = value;
		}
	}

	public int CurrentCrewXP
	{
		get
		{
			return m_CurrentCrewXP;
		}
		set
		{
			m_CurrentCrewXP = value;
		}
	}
}
