/*
 * Holds one galaxy sector: map data, UI widget references and search fields. The setters for
 * warp-network membership, visual indication and visited state stamp LastChangedOnServerTime with
 * Time.time, but only when the value really changes. ServerSetChanged stamps it even when nothing
 * changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLSectorInfo
{
	public Vector3 Position
	{
		get
		{
			return this.m_Position;
		}
		set
		{
			this.m_Position = value;
		}
	}

	public bool IsPartOfLongRangeWarpNetwork
	{
		get
		{
			return this.m_IsPartOfLongRangeWarpNetwork;
		}
		set
		{
			// Assigning the current value again leaves the timestamp alone. Writing the public
			// backing field directly also skips the stamp.
			if (this.m_IsPartOfLongRangeWarpNetwork != value)
			{
				this.LastChangedOnServerTime = Time.time;
				this.m_IsPartOfLongRangeWarpNetwork = value;
			}
		}
	}

	public ESectorVisualIndication VisualIndication
	{
		get
		{
			return this.m_VisualIndication;
		}
		set
		{
			if (this.m_VisualIndication != value)
			{
				this.LastChangedOnServerTime = Time.time;
				this.m_VisualIndication = value;
			}
		}
	}

	public bool Visited
	{
		get
		{
			return this.m_Visited;
		}
		set
		{
			if (this.m_Visited != value)
			{
				this.LastChangedOnServerTime = Time.time;
				this.m_Visited = value;
			}
		}
	}

	public void ServerSetChanged()
	{
		this.LastChangedOnServerTime = Time.time;
	}

	public void ClearAndRemovePSIs()
	{
		// The work is done by PLPersistantEncounterInstance, which is passed this sector.
		PLPersistantEncounterInstance.ClearPSIs(this);
	}

	public int ID;

	public SectorProceduralInfo MySPI;

	public float IconSize;

	public int Type;

	public string Name;

	public int BiscuitsSoldCounter;

	public UILabel Label;

	public UITexture Texture;

	public UITexture FactionRing;

	public bool Hidden;

	public bool LockedToFaction;

	public float LastCalculatedSectorStength;

	private Vector3 m_Position;

	public PLSectorInfo ParentSector;

	public bool DistressSignalActive;

	public float LastChangedOnServerTime;

	public bool m_IsPartOfLongRangeWarpNetwork;

	public bool Discovered;

	public ESectorVisualIndication m_VisualIndication;

	public bool m_Visited;

	public List<PLSectorInfo> Neighbors = new List<PLSectorInfo>();

	/// <summary>
	/// -1 is the default, set when the sector is created.
	/// </summary>
	public int MissionSpecificID = -1;

	public float FactionStrength = 1f;

	public float FCost;

	public float GCost;

	public float HCost;

	public NodeCategory Category;

	public NodeDestType DestType;

	public PLSectorInfo SearchParentNode;
}
