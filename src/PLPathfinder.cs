/*
 * A single persistent pathfinder, created from a resource on first request, tracks recast graphs
 * loaded additively into AstarPath. Each loaded graph is recorded as an entity with its own ID,
 * teleport location, tile handler and largest area. Users keep a graph alive by calling
 * KeepGraphOfID every frame; once every 60 frames, Update removes graphs unused for more than 60
 * frames. Lookups choose a graph for a location or player by the nearest point on each candidate
 * graph. Update also queues fire penalty updates at most once a second and rotates the
 * TileHandlerHelper through the graphs' handlers, forcing navmesh cuts to update.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Pathfinding;
using Pathfinding.Serialization;
using Pathfinding.Util;
using Pathfinding.Voxels;
using UnityEngine;

/// <summary>
/// Wraps one loaded recast graph; GetGraphIndex returns -1 once Graph is null, which Update sets
/// when the graph is removed.
/// </summary>
public class PLPathfinderGraphEntity
{
	public uint ID;

	public RecastGraph Graph;

	public int LastUsedFrame;

	public TileHandler Handler;

	public PLTeleportationLocationInstance TLI;

	public bool TerrainMode;

	public uint LargestAreaIndex;

	public int GetGraphIndex()
	{
		if (Graph != null)
		{
			return (int)Graph.graphIndex;
		}
		return -1;
	}
}
public class PLPathfinder : MonoBehaviour
{
	private static PLPathfinder Instance;

	public AstarPath AStarPath;

	public TileHandlerHelper TileHandlerHelper;

	private int lastFrameRanCheck;

	private int pgeUpdateIndex;

	private List<PLPathfinderGraphEntity> AllPGEs = new List<PLPathfinderGraphEntity>();

	/// <summary>
	/// Starts at 1 and increases by one per loaded graph, so 0 is never issued as an ID.
	/// </summary>
	private uint PGE_IDCounter = 1u;

	private float LastUpdateGraphPenaltiesTime;

	/// <summary>
	/// Set when a penalty work item is queued and cleared when it finishes, so only one is pending
	/// at a time.
	/// </summary>
	private bool m_GraphUpdateInProgress;

	private void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	public static PLPathfinder GetInstance()
	{
		if (Instance == null)
		{
			// The Pathfinder prefab must carry a PLPathfinder component; Start then marks the
			// object to survive scene loads.
			GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("Pathfinder", typeof(GameObject))) as GameObject;
			Instance = gameObject.GetComponent<PLPathfinder>();
			Instance.TileHandlerHelper = gameObject.AddComponent<TileHandlerHelper>();
		}
		return Instance;
	}

	public static void OnWillSave()
	{
	}

	public void KeepGraphOfID(uint inID)
	{
		PLPathfinderGraphEntity pGEFromID = GetPGEFromID(inID);
		if (pGEFromID != null)
		{
			pGEFromID.LastUsedFrame = Time.frameCount;
		}
	}

	public PLPathfinderGraphEntity GetPGEFromID(uint inID)
	{
		foreach (PLPathfinderGraphEntity aLLPGE in AllPGEs)
		{
			if (aLLPGE != null && aLLPGE.ID == inID)
			{
				return aLLPGE;
			}
		}
		return null;
	}

	public void LoadGraph(string targetPath, ref List<uint> graphIDs, PLTeleportationLocationInstance tli = null, int optionalTerrainGraphID = -1)
	{
		UnityEngine.Object obj = Resources.Load(targetPath);
		TextAsset textAsset = obj as TextAsset;
		// Snapshot taken before the additive load, so the loop below picks only the newly added
		// recast graphs.
		List<NavGraph> list = new List<NavGraph>(AStarPath.astarData.graphs);
		if (textAsset != null)
		{
			byte[] bytes = textAsset.bytes;
			if (bytes != null)
			{
				AStarPath.astarData.DeserializeGraphsAdditive(bytes);
			}
		}
		int num = 0;
		NavGraph[] graphs = AStarPath.astarData.graphs;
		foreach (NavGraph navGraph in graphs)
		{
			RecastGraph recastGraph = navGraph as RecastGraph;
			if (recastGraph == null || list.Contains(navGraph))
			{
				continue;
			}
			// Each new graph's ID is appended to the caller's list through the ref parameter.
			uint pGE_IDCounter = PGE_IDCounter++;
			PLPathfinderGraphEntity pLPathfinderGraphEntity = new PLPathfinderGraphEntity();
			pLPathfinderGraphEntity.ID = pGE_IDCounter;
			pLPathfinderGraphEntity.LastUsedFrame = Time.frameCount;
			pLPathfinderGraphEntity.Graph = recastGraph;
			pLPathfinderGraphEntity.TLI = tli;
			// num counts only new recast graphs, so optionalTerrainGraphID 1 marks the second one
			// loaded by this call; the default -1 marks none.
			pLPathfinderGraphEntity.TerrainMode = num == optionalTerrainGraphID;
			pLPathfinderGraphEntity.LargestAreaIndex = GetLargestAreaIndex(navGraph);
			pLPathfinderGraphEntity.Handler = new TileHandler(pLPathfinderGraphEntity.Graph);
			pLPathfinderGraphEntity.Handler.CreateTileTypesFromGraph();
			AllPGEs.Add(pLPathfinderGraphEntity);
			graphIDs.Add(pGE_IDCounter);
			num++;
		}
	}

	/// <summary>
	/// Counts nodes per area for areas 0 to 63 and returns the area with the most nodes; ties keep
	/// the lower index, and 0 is returned when no node is counted.
	/// </summary>
	public uint GetLargestAreaIndex(NavGraph navGraph)
	{
		int[] areaIDCounts = new int[64];
		navGraph.GetNodes(delegate(GraphNode node)
		{
			if (node.Area >= 0 && node.Area < areaIDCounts.Length)
			{
				areaIDCounts[node.Area]++;
			}
			return true;
		});
		uint result = 0u;
		int num = 0;
		for (int j = 0; j < areaIDCounts.Length; j++)
		{
			if (areaIDCounts[j] > num)
			{
				num = areaIDCounts[j];
				result = (uint)j;
			}
		}
		return result;
	}

	public PLPathfinderGraphEntity GetPGEforTLIAndTransform(PLTeleportationLocationInstance tli, Transform pawnTransform)
	{
		if (pawnTransform != null)
		{
			return GetPGEforTLIAndPosition(tli, pawnTransform.position);
		}
		return null;
	}

	public PLPathfinderGraphEntity GetPGEforTLIAndPosition(PLTeleportationLocationInstance tli, Vector3 pos)
	{
		List<PLPathfinderGraphEntity> list = new List<PLPathfinderGraphEntity>();
		foreach (PLPathfinderGraphEntity aLLPGE in AllPGEs)
		{
			if (aLLPGE.TLI == tli)
			{
				list.Add(aLLPGE);
			}
		}
		// With exactly one graph loaded, that graph is returned whatever its TLI; otherwise the
		// TLI match with the nearest clamped point wins, or null if none match.
		if (AllPGEs.Count == 1)
		{
			return AllPGEs[0];
		}
		PLPathfinderGraphEntity result = null;
		float num = float.MaxValue;
		foreach (PLPathfinderGraphEntity item in list)
		{
			NNInfo nearest = item.Graph.GetNearest(pos);
			float num2 = Vector3.SqrMagnitude(nearest.clampedPosition - pos);
			if (num2 < num)
			{
				result = item;
				num = num2;
			}
		}
		return result;
	}

	public PLPathfinderGraphEntity GetPGEforPlayer(PLPlayer inPlayer)
	{
		if (inPlayer == null)
		{
			return null;
		}
		// The cached graph is recomputed when missing, and otherwise on about 1 call in 9, because
		// Range(0, 9) returns 0 to 8.
		if (inPlayer.MyPGE == null || UnityEngine.Random.Range(0, 9) == 1)
		{
			List<PLPathfinderGraphEntity> list = new List<PLPathfinderGraphEntity>();
			foreach (PLPathfinderGraphEntity aLLPGE in AllPGEs)
			{
				if (aLLPGE.TLI == inPlayer.MyCurrentTLI)
				{
					list.Add(aLLPGE);
				}
			}
			if (inPlayer.GetPawn() != null)
			{
				if (AllPGEs.Count == 1)
				{
					inPlayer.MyPGE = AllPGEs[0];
				}
				else
				{
					PLPathfinderGraphEntity pLPathfinderGraphEntity = null;
					float num = float.MaxValue;
					foreach (PLPathfinderGraphEntity item in list)
					{
						// Graphs whose forced bounds contain the pawn are preferred; if none does,
						// the loop below picks the nearest among all matching graphs, since num is
						// still float.MaxValue.
						if (!item.Graph.forcedBounds.Contains(inPlayer.GetPawn().transform.position))
						{
							continue;
						}
						NNInfo nearest = item.Graph.GetNearest(inPlayer.GetPawn().transform.position);
						float num2 = Vector3.SqrMagnitude(nearest.clampedPosition - inPlayer.GetPawn().transform.position);
						if (num2 < num)
						{
							pLPathfinderGraphEntity = item;
							num = num2;
						}
					}
					if (pLPathfinderGraphEntity != null)
					{
						inPlayer.MyPGE = pLPathfinderGraphEntity;
					}
					else
					{
						foreach (PLPathfinderGraphEntity item2 in list)
						{
							NNInfo nearest2 = item2.Graph.GetNearest(inPlayer.GetPawn().transform.position);
							float num3 = Vector3.SqrMagnitude(nearest2.clampedPosition - inPlayer.GetPawn().transform.position);
							if (num3 < num)
							{
								pLPathfinderGraphEntity = item2;
								num = num3;
							}
						}
						inPlayer.MyPGE = pLPathfinderGraphEntity;
					}
				}
			}
			else
			{
				// A player without a pawn has no graph.
				inPlayer.MyPGE = null;
			}
		}
		return inPlayer.MyPGE;
	}

	private int GetIndexOfPGE(PLPathfinderGraphEntity pge)
	{
		for (int i = 0; i < AllPGEs.Count; i++)
		{
			if (AllPGEs[i] == pge)
			{
				return i;
			}
		}
		return -1;
	}

	private void UpdateGraphPenalties()
	{
		// The first delegate is empty; returning true from the second ends the work item after one
		// run, inside the pathfinding update.
		AstarPath.active.AddWorkItem(new AstarPath.AstarWorkItem(delegate
		{
		}, delegate
		{
			foreach (PLPathfinderGraphEntity aLLPGE in AllPGEs)
			{
				if (aLLPGE != null && aLLPGE.TLI != null && aLLPGE.TLI.MyShipInfo != null)
				{
					aLLPGE.Graph.GetNodes(delegate(GraphNode node)
					{
						if (IsFireWithinDistance(node, aLLPGE.TLI, 3f))
						{
							// Every node of a ship graph is reset on each pass: penalty 1 within 3
							// units of any fire, else 0.
							node.Penalty = 1u;
						}
						else
						{
							node.Penalty = 0u;
						}
						return true;
					});
				}
			}
			m_GraphUpdateInProgress = false;
			return true;
		}));
	}

	private bool IsFireWithinDistance(GraphNode node, PLTeleportationLocationInstance tli, float dist)
	{
		if (tli.MyShipInfo != null)
		{
			foreach (PLFire value in tli.MyShipInfo.AllFires.Values)
			{
				if (value != null)
				{
					// Squared distances avoid a square root: a node 2 units from a fire gives 4 <
					// 9 for a range of 3.
					float num = Vector3.SqrMagnitude((Vector3)node.position - value.transform.position);
					if (num < dist * dist)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	private void Update()
	{
		if (Time.time - LastUpdateGraphPenaltiesTime > 1f && !m_GraphUpdateInProgress)
		{
			LastUpdateGraphPenaltiesTime = Time.time;
			m_GraphUpdateInProgress = true;
			UpdateGraphPenalties();
		}
		if (PLNetworkManager.Instance.IsInternalBuild && Input.GetKeyUp(KeyCode.F6))
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("--PLPathfinder Debug Output--\n");
			foreach (PLPathfinderGraphEntity aLLPGE in AllPGEs)
			{
				stringBuilder.Append("PGE --   ID: ");
				stringBuilder.Append(aLLPGE.ID);
				stringBuilder.Append("    LargestAreaIndex: ");
				stringBuilder.Append(aLLPGE.LargestAreaIndex);
				stringBuilder.Append("\n");
			}
			stringBuilder.Append("--END PLPathfinder Debug Output--");
			Debug.Log(stringBuilder);
		}
		// Abs also triggers the check if frameCount is lower than the stored frame.
		if (Mathf.Abs(Time.frameCount - lastFrameRanCheck) >= 60)
		{
			lastFrameRanCheck = Time.frameCount;
			List<PLPathfinderGraphEntity> list = new List<PLPathfinderGraphEntity>();
			foreach (PLPathfinderGraphEntity aLLPGE2 in AllPGEs)
			{
				if (aLLPGE2 != null && Time.frameCount - aLLPGE2.LastUsedFrame > 60)
				{
					list.Add(aLLPGE2);
				}
			}
			// Stale entries are gathered first so AllPGEs is not modified while it is being
			// enumerated.
			foreach (PLPathfinderGraphEntity item in list)
			{
				if (item.Graph != null)
				{
					AStarPath.astarData.RemoveGraph(item.Graph);
				}
				AllPGEs.Remove(item);
				item.Graph = null;
			}
			if (AllPGEs.Count > 0)
			{
				// One graph per check in round-robin order: with 3 graphs the index goes 1, 2, 0;
				// the modulo keeps it in range after removals.
				pgeUpdateIndex++;
				pgeUpdateIndex %= AllPGEs.Count;
				TileHandlerHelper.UseSpecifiedHandler(AllPGEs[pgeUpdateIndex].Handler);
				List<NavmeshCut> all = NavmeshCut.GetAll();
				foreach (NavmeshCut item2 in all)
				{
					item2.ForceUpdate();
				}
			}
		}
	}
}
