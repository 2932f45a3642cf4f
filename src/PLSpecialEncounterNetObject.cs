/*
 * Base class for encounter objects that need a network ID and their own persistent data. A static
 * registry hands out sequential IDs. OnNewEncounter resets it, and InitNewObject then numbers
 * objects in the order it is called. The same creation order therefore gives the same IDs, which
 * then match the persistent entries stored under those IDs. Subclasses customise this through
 * CreatePersistantData, OnPersistantDataInit and SendLateMessage.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLSpecialEncounterNetObject : MonoBehaviour
{
	public static void OnNewEncounter()
	{
		// This must run before the new encounter's objects are initialized. Otherwise IDs would
		// continue from the previous encounter and would not match the stored persistent keys.
		PLSpecialEncounterNetObject.m_IDCounter = 0;
		PLSpecialEncounterNetObject.m_SpecialNetObjects.Clear();
	}

	public static void InitNewObject(PLSpecialEncounterNetObject inObject, PLPersistantEncounterInstance inPersistantEncounterInstance)
	{
		// Post-increment: the first object gets ID 0, the next gets 1, and so on.
		inObject.EncounterNetID = PLSpecialEncounterNetObject.m_IDCounter++;
		PLSpecialEncounterNetObject.m_SpecialNetObjects.Add(inObject.EncounterNetID, inObject);
		// An existing entry is reused so that saved state survives a revisit; the virtual factory
		// creates an entry only when none exists yet.
		if (!inPersistantEncounterInstance.MyPersistantData.SpecialNetObjectPersistantData.ContainsKey(inObject.EncounterNetID))
		{
			inPersistantEncounterInstance.MyPersistantData.SpecialNetObjectPersistantData.Add(inObject.EncounterNetID, inObject.CreatePersistantData());
		}
		if (inPersistantEncounterInstance.MyPersistantData.SpecialNetObjectPersistantData.ContainsKey(inObject.EncounterNetID))
		{
			inObject.m_MySpecialEncounterNetObjectPersistantData = inPersistantEncounterInstance.MyPersistantData.SpecialNetObjectPersistantData[inObject.EncounterNetID];
		}
		// Called after the persistent data has been attached, so overrides can read it.
		inObject.OnPersistantDataInit();
	}

	public static PLSpecialEncounterNetObject GetObjectAtID(int ID)
	{
		// Returns null for IDs not registered in the current encounter.
		if (PLSpecialEncounterNetObject.m_SpecialNetObjects.ContainsKey(ID))
		{
			return PLSpecialEncounterNetObject.m_SpecialNetObjects[ID];
		}
		return null;
	}

	public static int GetCountOfSpecialNetObjects()
	{
		return PLSpecialEncounterNetObject.m_SpecialNetObjects.Count;
	}

	public virtual PLSpecialEncounterNetObjectPersistantData CreatePersistantData()
	{
		return new PLSpecialEncounterNetObjectPersistantData();
	}

	public virtual void OnPersistantDataInit()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void SendLateMessage()
	{
	}

	public int EncounterNetID
	{
		get
		{
			return this.m_EncounterNetID;
		}
		set
		{
			this.m_EncounterNetID = value;
		}
	}

	private static int m_IDCounter = 0;

	private static Dictionary<int, PLSpecialEncounterNetObject> m_SpecialNetObjects = new Dictionary<int, PLSpecialEncounterNetObject>();

	protected int m_EncounterNetID;

	protected PLSpecialEncounterNetObjectPersistantData m_MySpecialEncounterNetObjectPersistantData;
}
