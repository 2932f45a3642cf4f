/*
 * A waypoint of a PLPathNetwork that links itself to other nodes it can see and keeps AI scores
 * for its spot on a ship. Linking tests one candidate per UpdateBuildOverTime call, indexed by
 * BuildOverTimeNodeLoopCount into the network's AllPathNodes. AutoBuildNeighbors runs these calls
 * all at once, and Update runs one now and then once the network is done building. The AI_Update
 * methods score working systems in sight, hostile presence per team key and nearby fires, but only
 * while a bot player's pawn is on the network's ship; Update eases the fire scores back each
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLPathNode : PLMonoBehaviour
{
	public List<PLPathNode> Neighbors = new List<PLPathNode>();

	public PLPathNetwork MyPathNetwork;

	public float FCost;

	public float GCost;

	public float HCost;

	public NodeCategory Category;

	public NodeDestType DestType;

	/// <summary>
	/// Bit numbers for the node's flag bits; INIT_AUTO marks a node already seen by
	/// PLPathNetwork.Build.
	/// </summary>
	public enum NODE_FLAG_BIT
	{
		INIT_AUTO = 0,
	}

	/// <summary>
	/// Set in the scene to leave the node out; PLPathNetwork.Build deletes it.
	/// </summary>
	public bool UserDisabled;

	/// <summary>
	/// Index into the ship's PriorityPathNodes lists, which PLPathNetwork.Build fills.
	/// </summary>
	public int Priority;

	private int m_FlagBits;

	public PLPathNode SearchParentNode;

	public PLPathNode[] IgnoreNodes;

	private float LifeTime;

	private bool HasSetupNeighbors;

	private bool m_DoneBuilding;

	private List<NonFriendlyTarget> m_AI_NonFriendlyTargetsNearby = new List<NonFriendlyTarget>();

	public float AI_PresentFactor;

	public float AI_CanFightFireHere;

	public float AI_ShouldBeHereFactor;

	private List<PLSystemInstance> SysInstInSight = new List<PLSystemInstance>();

	private Renderer[] BoxRenderers;

	private int buildOverTimeNodeLoopCount;

	public List<NonFriendlyTarget> AI_NonFriendlyTargetsNearby
	{
		get
		{
			return m_AI_NonFriendlyTargetsNearby;
		}
		set
		{
			m_AI_NonFriendlyTargetsNearby = value;
		}
	}

	public bool DoneBuilding
	{
		get
		{
			return m_DoneBuilding;
		}
		set
		{
			m_DoneBuilding = value;
		}
	}

	public int BuildOverTimeNodeLoopCount
	{
		get
		{
			return buildOverTimeNodeLoopCount;
		}
		set
		{
			buildOverTimeNodeLoopCount = value;
		}
	}

	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Rebuilds SysInstInSight from repairable systems with health ratio above 0.001, within 8
	/// units (squared distance under 64) and in line of sight of a point 0.5 above the node; when
	/// the guard fails the old list is kept.
	/// </summary>
	public void AI_Update_SetupSysInst()
	{
		if (MyPathNetwork != null && MyPathNetwork.OptionalShipInfo != null && MyPathNetwork.DoneBuilding && GetNumBotPlayersForShip(MyPathNetwork.OptionalShipInfo) > 0)
		{
			SysInstInSight.Clear();
			for (int i = 0; i < MyPathNetwork.OptionalShipInfo.RepairableSystemInstances.Length; i++)
			{
				PLSystemInstance pLSystemInstance = MyPathNetwork.OptionalShipInfo.RepairableSystemInstances[i];
				if (pLSystemInstance != null && pLSystemInstance.MySystem != null && pLSystemInstance.MySystem.GetHealthRatio() > 0.001f)
				{
					float num = Vector3.SqrMagnitude(pLSystemInstance.transform.position - base.transform.position);
					if (num < 64f)
					{
						// The layer is set to 0 only for the line-of-sight call and then restored,
						// so it ends unchanged.
						int layer = pLSystemInstance.gameObject.layer;
						pLSystemInstance.gameObject.layer = 0;
						bool flag = PLGlobal.LineOfSight(pLSystemInstance.transform.position, base.transform.position + new Vector3(0f, 0.5f, 0f), MyPathNetwork.IsPlanetPathNetwork, false, 0.1f);
						pLSystemInstance.gameObject.layer = layer;
						if (flag)
						{
							SysInstInSight.Add(pLSystemInstance);
						}
					}
				}
			}
		}
	}

	public NonFriendlyTarget GetNFTAtID(int inID)
	{
		for (int i = 0; i < AI_NonFriendlyTargetsNearby.Count; i++)
		{
			NonFriendlyTarget nonFriendlyTarget = AI_NonFriendlyTargetsNearby[i];
			if (nonFriendlyTarget.iKey == inID)
			{
				return nonFriendlyTarget;
			}
		}
		return null;
	}

	/// <summary>
	/// Each call first keeps 40% of every entry's iValue (Lerp toward 0 by 0.6), so 5 becomes 2;
	/// entries are only decayed, never removed. Then each pawn with a player and a team within 4
	/// units adds 2 per second, and each sighted working system adds 1 per second.
	/// </summary>
	public void AI_Update_NonFriendlyPawnsNearby()
	{
		for (int i = 0; i < AI_NonFriendlyTargetsNearby.Count; i++)
		{
			NonFriendlyTarget nonFriendlyTarget = AI_NonFriendlyTargetsNearby[i];
			nonFriendlyTarget.iValue = Mathf.Lerp(nonFriendlyTarget.iValue, 0f, 0.6f);
		}
		if (MyPathNetwork != null && PLNetworkManager.Instance.CurrentGame != null && MyPathNetwork.DoneBuilding && GetNumBotPlayersForShip(MyPathNetwork.OptionalShipInfo) > 0)
		{
			for (int j = 0; j < PLGameStatic.Instance.AllPawns.Count; j++)
			{
				PLPawn pLPawn = PLGameStatic.Instance.AllPawns[j];
				if (pLPawn != null && pLPawn.GetPlayer() != null && pLPawn.TeamID != -1)
				{
					float num = Vector3.SqrMagnitude(pLPawn.transform.position - base.transform.position);
					if (num < 16f)
					{
						// Keys are 1 minus the team: team 0 scores under key 1, team 1 under key
						// 0.
						int num2 = 1 - pLPawn.TeamID;
						NonFriendlyTarget nonFriendlyTarget2 = GetNFTAtID(num2);
						if (nonFriendlyTarget2 == null)
						{
							nonFriendlyTarget2 = new NonFriendlyTarget(num2, 0f);
							AI_NonFriendlyTargetsNearby.Add(nonFriendlyTarget2);
						}
						nonFriendlyTarget2.iValue += 2f * Time.deltaTime;
					}
				}
			}
			if (MyPathNetwork.OptionalShipInfo != null && MyPathNetwork.OptionalShipInfo.TeamID != -1)
			{
				for (int k = 0; k < SysInstInSight.Count; k++)
				{
					PLSystemInstance pLSystemInstance = SysInstInSight[k];
					if (pLSystemInstance != null && pLSystemInstance.MySystem != null && pLSystemInstance.MySystem.GetHealthRatio() > 0.001f)
					{
						int num3 = 1 - MyPathNetwork.OptionalShipInfo.TeamID;
						NonFriendlyTarget nonFriendlyTarget3 = GetNFTAtID(num3);
						if (nonFriendlyTarget3 == null)
						{
							nonFriendlyTarget3 = new NonFriendlyTarget(num3, 0f);
							AI_NonFriendlyTargetsNearby.Add(nonFriendlyTarget3);
						}
						nonFriendlyTarget3.iValue += 1f * Time.deltaTime;
					}
				}
			}
		}
	}

	/// <summary>
	/// A fire within about 2.12 units (squared distance under 4.5) zeroes both scores and ends the
	/// scan, wiping what earlier fires added; one within 6 units and in sight adds 0.25 per second
	/// times (1 minus squared distance times 0.01), so at squared distance 25 it adds 0.1875 per
	/// second.
	/// </summary>
	public void AI_Update_Fire()
	{
		if (MyPathNetwork != null && MyPathNetwork.OptionalShipInfo != null && MyPathNetwork.DoneBuilding && GetNumBotPlayersForShip(MyPathNetwork.OptionalShipInfo) > 0)
		{
			Dictionary<int, PLFire>.ValueCollection.Enumerator enumerator = MyPathNetwork.OptionalShipInfo.AllFires.Values.GetEnumerator();
			while (enumerator.MoveNext())
			{
				PLFire current = enumerator.Current;
				if (current != null)
				{
					float num = Vector3.SqrMagnitude(current.transform.position - base.transform.position);
					if (num < 4.5f)
					{
						AI_CanFightFireHere = 0f;
						AI_ShouldBeHereFactor = 0f;
						break;
					}
					if (num < 36f)
					{
						bool flag = PLGlobal.LineOfSight(current.transform.position, base.transform.position + new Vector3(0f, 0.5f, 0f), MyPathNetwork.IsPlanetPathNetwork, false, 0.1f);
						if (flag)
						{
							AI_CanFightFireHere += 0.25f * Time.deltaTime * (1f - num * 0.01f);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Tests one candidate per call and advances the counter even when that entry is null; once the
	/// counter reaches the list's count DoneBuilding is set, and later calls do nothing until
	/// counter and flag are reset. Both nodes' IgnoreNodes must be non-null arrays.
	/// </summary>
	public void UpdateBuildOverTime()
	{
		if (!DoneBuilding)
		{
			PLPathNode pLPathNode = MyPathNetwork.AllPathNodes[buildOverTimeNodeLoopCount];
			if (pLPathNode != null)
			{
				bool flag = false;
				// A pair is skipped when either node lists the other in its IgnoreNodes.
				for (int i = 0; i < pLPathNode.IgnoreNodes.Length; i++)
				{
					PLPathNode pLPathNode2 = pLPathNode.IgnoreNodes[i];
					if (this == pLPathNode2)
					{
						flag = true;
					}
				}
				for (int j = 0; j < IgnoreNodes.Length; j++)
				{
					PLPathNode pLPathNode3 = IgnoreNodes[j];
					if (pLPathNode == pLPathNode3)
					{
						flag = true;
					}
				}
				// Linking needs two line-of-sight tests (last argument 0.05, then 0.3), a
				// different node, squared distance below NodeMaxRange and a height gap under 3
				// units.
				if (!flag && PLGlobal.LineOfSight(base.transform.position, pLPathNode.transform.position, MyPathNetwork.IsPlanetPathNetwork, true, 0.05f) && PLGlobal.LineOfSight(base.transform.position, pLPathNode.transform.position, MyPathNetwork.IsPlanetPathNetwork, true, 0.3f) && pLPathNode != this && (base.transform.position - pLPathNode.transform.position).sqrMagnitude < MyPathNetwork.NodeMaxRange && Mathf.Abs((base.transform.position - pLPathNode.transform.position).y) < 3f)
				{
					Neighbors.Add(pLPathNode);
					// The reverse link is added only when absent, so a pair first linked from the
					// other side is not doubled there.
					if (!pLPathNode.Neighbors.Contains(this))
					{
						pLPathNode.Neighbors.Add(this);
					}
				}
			}
			buildOverTimeNodeLoopCount++;
		}
		if (buildOverTimeNodeLoopCount >= MyPathNetwork.AllPathNodes.Count)
		{
			DoneBuilding = true;
		}
	}

	/// <summary>
	/// Tests bit inBit of m_FlagBits; INIT_AUTO, bit 0, is mask 1.
	/// </summary>
	public bool FlagBitActive(NODE_FLAG_BIT inBit)
	{
		return (m_FlagBits & (1 << (int)inBit)) != 0;
	}

	/// <summary>
	/// A non-zero value sets the bit and zero clears it.
	/// </summary>
	public void SetFlagBit(NODE_FLAG_BIT inBit, int inValue)
	{
		if (inValue != 0)
		{
			m_FlagBits |= 1 << (int)inBit;
		}
		else
		{
			m_FlagBits &= ~(1 << (int)inBit);
		}
	}

	/// <summary>
	/// Destroyed at once, so the node compares equal to null for the rest of PLPathNetwork.Build.
	/// </summary>
	public void DeleteSelf()
	{
		Object.DestroyImmediate(base.gameObject);
	}

	/// <summary>
	/// Runs the over-time link build to the end at once, against the nodes PLPathNetwork.Build has
	/// listed so far (this one included). Links are made both ways, so each pair of nodes is tested
	/// once, when the later of the two is listed.
	/// </summary>
	public void AutoBuildNeighbors()
	{
		buildOverTimeNodeLoopCount = 0;
		DoneBuilding = false;
		while (!DoneBuilding)
		{
			UpdateBuildOverTime();
		}
	}

	/// <summary>
	/// Called once every node has auto-built: drops links to nodes deleted since and marks the
	/// neighbours as set up.
	/// </summary>
	public void FinalBuildNeighbors()
	{
		Neighbors.RemoveAll((PLPathNode node) => node == null);
		HasSetupNeighbors = true;
	}

	private void OnEnable()
	{
	}

	/// <summary>
	/// Counts players flagged IsBot whose pawn exists and is on shipInfo; the AI_Update methods
	/// need a count above zero.
	/// </summary>
	private int GetNumBotPlayersForShip(PLShipInfo shipInfo)
	{
		int num = 0;
		foreach (PLPlayer allPlayer in PLServer.Instance.AllPlayers)
		{
			if (allPlayer != null && allPlayer.IsBot && allPlayer.GetPawn() != null && allPlayer.GetPawn().CurrentShip == shipInfo)
			{
				num++;
			}
		}
		return num;
	}

	private void Update()
	{
		// The step is clamped to 0.001 to 0.05, so passing 2 takes at least 40 frames.
		LifeTime += Mathf.Clamp(Time.deltaTime, 0.001f, 0.05f);
		// Fire scores ease back by deltaTime times 0.5 of the gap: AI_CanFightFireHere toward 0,
		// AI_ShouldBeHereFactor toward 1.
		AI_CanFightFireHere = Mathf.Lerp(AI_CanFightFireHere, 0f, Time.deltaTime * 0.5f);
		AI_ShouldBeHereFactor = Mathf.Lerp(AI_ShouldBeHereFactor, 1f, Time.deltaTime * 0.5f);
		// The int Random.Range excludes 60, so values run 0 to 59 and the step runs on about one
		// frame in 30.
		if (MyPathNetwork != null && !MyPathNetwork.StaticBuild && MyPathNetwork.DoneBuilding && LifeTime > 2f && Random.Range(0, 60) < 2)
		{
			UpdateBuildOverTime();
		}
	}
}
