/*
 * Stores a trader's persisted stock: regular wares and specials, each keyed by integer ID, and the
 * jump ID of the last specials refresh. ServerAddWare numbers wares from a running counter.
 */
using System.Collections.Generic;
using UnityEngine;

public class TraderPersistantDataEntry : IPersitantDataEntry
{
	public int LastSpecialRefreshJumpID
	{
		get
		{
			return this.m_LastSpecialRefreshJumpID;
		}
		set
		{
			this.m_LastSpecialRefreshJumpID = value;
		}
	}

	public Dictionary<int, PLWare> Wares
	{
		get
		{
			return this.m_Wares;
		}
		set
		{
			this.m_Wares = value;
		}
	}

	public Dictionary<int, PLWare> Specials
	{
		get
		{
			return this.m_Specials;
		}
		set
		{
			this.m_Specials = value;
		}
	}

	public void ToBytes(out int size, out byte[] output)
	{
		size = 0;
		output = null;
	}

	/// <summary>
	/// Stamps the ware's NetID with the counter, files it under that key and returns the ID;
	/// Dictionary.Add throws if the key is already in use.
	/// </summary>
	public int ServerAddWare(PLWare inShipComp)
	{
		inShipComp.NetID = this.ServerWareIDCounter;
		this.Wares.Add(this.ServerWareIDCounter, inShipComp);
		this.ServerWareIDCounter++;
		return this.ServerWareIDCounter - 1;
	}

	public int ServerWareIDCounter;

	private Dictionary<int, PLWare> m_Wares = new Dictionary<int, PLWare>();

	private Dictionary<int, PLWare> m_Specials = new Dictionary<int, PLWare>();

	private int m_LastSpecialRefreshJumpID = -1;
}
