/*
 * Holds per-encounter state in keyed tables: trader entries and special net objects by integer ID,
 * several integer-to-bool pickup tables, and string-to-string misc values. Each table starts
 * empty. The Set...Dictionary methods and the property setters store the caller's dictionary
 * reference rather than copying it, so later edits on either side are shared. The per-entry
 * methods act on whichever trader or misc table was assigned last.
 */
using System.Collections.Generic;

public class PLSpecialEncounterNetObjectPersistantData
{
	public bool PersistantState;
}

public class PLPersistantEncounterData
{
	/// <summary>
	/// True once this ID has been added by SetTraderDataEntry or is present in an assigned table;
	/// check it before calling GetDataEntry.
	/// </summary>
	public bool IsTraderDataEntrySet(int inTraderID)
	{
		return this.m_TraderInfoDictionary.ContainsKey(inTraderID);
	}

	public void SetMiscInfoDictionary(Dictionary<string, string> inDictionary)
	{
		// A null argument is stored as is, and later SetMiscDataEntry calls then throw
		// NullReferenceException.
		this.m_MiscPersistantData = inDictionary;
	}

	public void SetTraderInfoDictionary(Dictionary<int, TraderPersistantDataEntry> inDictionary)
	{
		this.m_TraderInfoDictionary = inDictionary;
	}

	public void SetSpecialNetObjectPersistantData(Dictionary<int, PLSpecialEncounterNetObjectPersistantData> inDictionary)
	{
		this.m_SpecialNetObjectPersistantData = inDictionary;
	}

	public void SetPickupObjectPersistantData(Dictionary<int, bool> inDictionary)
	{
		this.m_PickupObjectPersistantData = inDictionary;
	}

	public void SetPickupComponentPersistantData(Dictionary<int, bool> inDictionary)
	{
		this.m_PickupComponentPersistantData = inDictionary;
	}

	public void SetProbePickupPersistantData(Dictionary<int, bool> inDictionary)
	{
		this.m_ProbePickupPersistantData = inDictionary;
	}

	public void SetPickupRandomComponentPersistantData(Dictionary<int, bool> inDictionary)
	{
		this.m_PickupRandomComponentPersistantData = inDictionary;
	}

	/// <summary>
	/// Indexer assignment adds a new key or overwrites an existing one, so when a key repeats only
	/// the last value is kept.
	/// </summary>
	public void SetMiscDataEntry(string key, string value)
	{
		this.m_MiscPersistantData[key] = value;
	}

	public void SetTraderDataEntry(int inTraderID, TraderPersistantDataEntry inData)
	{
		// A second call with the same trader ID replaces the earlier entry.
		this.m_TraderInfoDictionary[inTraderID] = inData;
	}

	/// <summary>
	/// Returns the live table, not a copy, so a caller's edits change this object's trader data.
	/// </summary>
	public Dictionary<int, TraderPersistantDataEntry> GetTraderInfoDictionary()
	{
		return this.m_TraderInfoDictionary;
	}

	public TraderPersistantDataEntry GetDataEntry(int inTraderID)
	{
		// Throws KeyNotFoundException when the ID has no entry.
		return this.m_TraderInfoDictionary[inTraderID];
	}

	/// <summary>
	/// Reads and writes the same field as SetSpecialNetObjectPersistantData, so both routes replace
	/// one shared reference.
	/// </summary>
	public Dictionary<int, PLSpecialEncounterNetObjectPersistantData> SpecialNetObjectPersistantData
	{
		get
		{
			return this.m_SpecialNetObjectPersistantData;
		}
		set
		{
			this.m_SpecialNetObjectPersistantData = value;
		}
	}
	public Dictionary<int, bool> PickupObjectPersistantData
	{
		get
		{
			return this.m_PickupObjectPersistantData;
		}
		set
		{
			this.m_PickupObjectPersistantData = value;
		}
	}
	public Dictionary<int, bool> PickupComponentPersistantData
	{
		get
		{
			return this.m_PickupComponentPersistantData;
		}
		set
		{
			this.m_PickupComponentPersistantData = value;
		}
	}
	public Dictionary<int, bool> ProbePickupPersistantData
	{
		get
		{
			return this.m_ProbePickupPersistantData;
		}
		set
		{
			this.m_ProbePickupPersistantData = value;
		}
	}
	public Dictionary<int, bool> PickupRandomComponentPersistantData
	{
		get
		{
			return this.m_PickupRandomComponentPersistantData;
		}
		set
		{
			this.m_PickupRandomComponentPersistantData = value;
		}
	}
	public Dictionary<string, string> MiscPersistantData
	{
		get
		{
			return this.m_MiscPersistantData;
		}
		set
		{
			this.m_MiscPersistantData = value;
		}
	}

	/// <summary>
	/// Every table is created empty at construction, so lookups and entry writes work before any
	/// Set call.
	/// </summary>
	private Dictionary<int, TraderPersistantDataEntry> m_TraderInfoDictionary = new Dictionary<int, TraderPersistantDataEntry>();
	private Dictionary<int, PLSpecialEncounterNetObjectPersistantData> m_SpecialNetObjectPersistantData = new Dictionary<int, PLSpecialEncounterNetObjectPersistantData>();
	private Dictionary<int, bool> m_PickupObjectPersistantData = new Dictionary<int, bool>();
	private Dictionary<int, bool> m_PickupComponentPersistantData = new Dictionary<int, bool>();
	private Dictionary<int, bool> m_PickupRandomComponentPersistantData = new Dictionary<int, bool>();
	private Dictionary<int, bool> m_ProbePickupPersistantData = new Dictionary<int, bool>();
	private Dictionary<string, string> m_MiscPersistantData = new Dictionary<string, string>();
}
