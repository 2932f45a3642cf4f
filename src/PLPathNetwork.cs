/*
 * Keeps a list of path nodes, rebuilds it from every PLPathNode in the scene, and finds routes
 * through node neighbor links with a weighted A* search. Build discards nodes that were already
 * auto-initialized or are user-disabled. It then builds neighbors in two passes and can file each
 * node into the ship's priority lists. GetPath snaps both end points to nearby nodes and hands
 * them to GetPathToNode. That search keeps OpenList as a one-based binary min-heap on FCost.
 * SlowUpdatePathNodes runs per-node AI updates spread across frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class PLPathNetwork : PLMonoBehaviour
{
	public PLShipInfo OptionalShipInfo;

	public List<PLPathNode> AllPathNodes;

	private List<PLPathNode> OpenList;

	private float HWeight = 0.5f;

	public float NodeMaxRange;

	public bool IsPlanetPathNetwork;

	private bool FoundGoal;

	private bool m_DoneBuilding;

	public bool StaticBuild;

	private bool firstFrame;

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

	private void Update()
	{
		if (firstFrame)
		{
			firstFrame = false;
			StartCoroutine(SlowUpdatePathNodes());
		}
	}

	/// <summary>
	/// Waits one frame after each node, even a skipped null or inactive one, plus one frame per
	/// full pass: 40 nodes take 41 frames per cycle; the loop ends when play stops.
	/// </summary>
	private IEnumerator SlowUpdatePathNodes()
	{
		while (Application.isPlaying)
		{
			foreach (PLPathNode allPathNode in AllPathNodes)
			{
				if (allPathNode != null && allPathNode.gameObject.activeSelf)
				{
					allPathNode.AI_Update_Fire();
					allPathNode.AI_Update_NonFriendlyPawnsNearby();
					allPathNode.AI_Update_SetupSysInst();
				}
				yield return new WaitForEndOfFrame();
			}
			yield return new WaitForEndOfFrame();
		}
	}

	private void OnDrawGizmos()
	{
	}

	public void Build()
	{
		PLPathNode[] array = UnityEngine.Object.FindObjectsOfType<PLPathNode>();
		PLPathNode[] array2 = array;
		foreach (PLPathNode pLPathNode in array2)
		{
			// Nodes already flagged INIT_AUTO are deleted; the rest get the flag and are deleted
			// only if user-disabled, and the second pass keeps only entries that do not compare
			// equal to null.
			if (pLPathNode.FlagBitActive(PLPathNode.NODE_FLAG_BIT.INIT_AUTO))
			{
				pLPathNode.DeleteSelf();
				continue;
			}
			pLPathNode.SetFlagBit(PLPathNode.NODE_FLAG_BIT.INIT_AUTO, 1);
			if (pLPathNode.UserDisabled)
			{
				pLPathNode.DeleteSelf();
			}
		}
		AllPathNodes.Clear();
		PLPathNode[] array3 = array;
		foreach (PLPathNode pLPathNode2 in array3)
		{
			if (pLPathNode2 != null)
			{
				if (!AllPathNodes.Contains(pLPathNode2))
				{
					AllPathNodes.Add(pLPathNode2);
				}
				// Every node runs AutoBuildNeighbors before any node runs FinalBuildNeighbors, so
				// the final pass sees the first-pass links of all nodes.
				pLPathNode2.AutoBuildNeighbors();
				if (pLPathNode2.Neighbors == null)
				{
					Debug.LogError("Node has null neighbors! : " + pLPathNode2.gameObject.name);
				}
			}
		}
		foreach (PLPathNode allPathNode in AllPathNodes)
		{
			allPathNode.FinalBuildNeighbors();
			if (allPathNode.Neighbors == null)
			{
				Debug.LogError("Node has null neighbors! : " + allPathNode.gameObject.name);
			}
			if (OptionalShipInfo != null)
			{
				// Priority is used directly as an index into PriorityPathNodes, so it must be
				// within that collection's range.
				OptionalShipInfo.PriorityPathNodes[allPathNode.Priority].Add(allPathNode);
			}
		}
		if (AllPathNodes.Count == 0)
		{
			Debug.LogError("Empty Path Network!");
		}
	}

	public void BuildIfNecessary()
	{
		if (!StaticBuild)
		{
			Build();
		}
		// Marked done even when StaticBuild skips rebuilding.
		DoneBuilding = true;
	}

	/// <summary>
	/// The ID is the node's current position in AllPathNodes, matched by game object, or -1 if
	/// absent; IDs change whenever Build reorders the list.
	/// </summary>
	public int GetIDFromNode(PLPathNode inNode)
	{
		int num = 0;
		foreach (PLPathNode allPathNode in AllPathNodes)
		{
			if (allPathNode.gameObject == inNode.gameObject)
			{
				return num;
			}
			num++;
		}
		return -1;
	}

	public PLPathNode GetNodeFromID(int inID)
	{
		if (AllPathNodes.Count > inID && inID >= 0)
		{
			return AllPathNodes[inID];
		}
		return null;
	}

	public PLPathNode GetRandomNode()
	{
		// With an empty list Random.Range(0, 0) returns 0 and the index throws.
		return AllPathNodes[Random.Range(0, AllPathNodes.Count)];
	}

	public PLPathNode GetClosestNodeToPoint(Vector3 point, float minRangeSq = float.MinValue, bool lineOfSightOn = true)
	{
		float num = float.MaxValue;
		PLPathNode result = null;
		foreach (PLPathNode allPathNode in AllPathNodes)
		{
			if (!(allPathNode != null))
			{
				continue;
			}
			float num2 = (allPathNode.transform.position - point).sqrMagnitude;
			if (lineOfSightOn && PLGlobal.LineOfSight(point, allPathNode.transform.position, IsPlanetPathNetwork))
			{
				// A visible node counts as 10 times closer: one 20 units away scores 400 * 0.01 =
				// 4 and beats a hidden node 5 units away that scores 25.
				num2 *= 0.01f;
			}
			if (num2 < num && num2 > minRangeSq)
			{
				num = num2;
				result = allPathNode;
			}
		}
		return result;
	}

	public PLPathNode GetStartingNodeToPoint(Vector3 point, Vector3 dest)
	{
		// dest is not used; a minRangeSq of 0 rules out a node whose score is exactly 0, while the
		// destination lookup in GetPath allows it.
		return GetClosestNodeToPoint(point, 0f);
	}

	public List<PLPathNode> GetPath(Vector3 startPoint, Vector3 destPoint)
	{
		return GetPathToNode(GetStartingNodeToPoint(startPoint, destPoint), GetClosestNodeToPoint(destPoint, float.MinValue));
	}

	public List<PLPathNode> GetPathToNode(PLPathNode StartNode, PLPathNode GoalNode)
	{
		FoundGoal = false;
		List<PLPathNode> list = new List<PLPathNode>();
		foreach (PLPathNode allPathNode in AllPathNodes)
		{
			allPathNode.Category = NodeCategory.NODE_DEF;
		}
		OpenList.Clear();
		// Slot 0 is a null placeholder so the children of slot i are 2i and 2i+1 and its parent is
		// i/2.
		OpenList.Add(null);
		OpenList.Add(StartNode);
		StartNode.FCost = 0f;
		StartNode.SearchParentNode = null;
		PLPathNode pLPathNode = null;
		while (OpenList.Count > 1 && !FoundGoal)
		{
			pLPathNode = OpenList[1];
			pLPathNode.Category = NodeCategory.NODE_CLOSED;
			// Pops the heap root by moving the last entry into slot 1 and sifting it down.
			OpenList[1] = OpenList[OpenList.Count - 1];
			OpenList.RemoveAt(OpenList.Count - 1);
			SortPriorityHeap();
			if (pLPathNode == GoalNode)
			{
				FoundGoal = true;
				break;
			}
			foreach (PLPathNode neighbor in pLPathNode.Neighbors)
			{
				if (neighbor.Category == NodeCategory.NODE_CLOSED)
				{
					continue;
				}
				float num = Heuristic(neighbor, pLPathNode);
				if (neighbor.Category == NodeCategory.NODE_DEF)
				{
					if (!OpenList.Contains(neighbor))
					{
						OpenList.Add(neighbor);
					}
					neighbor.Category = NodeCategory.NODE_OPEN;
					neighbor.SearchParentNode = pLPathNode;
					float num2 = Heuristic(neighbor, GoalNode);
					// Costs are scaled by HWeight (0.5), and HCost is scaled again in FCost: edge
					// 4 from a parent with GCost 0 and goal 10 away gives GCost 2, HCost 5, FCost
					// 2 + 2.5 = 4.5.
					neighbor.GCost = pLPathNode.GCost + num * HWeight;
					neighbor.HCost = num2 * HWeight;
					neighbor.FCost = neighbor.GCost + neighbor.HCost * HWeight;
					SortOpenList();
				}
				else if (neighbor.GCost > pLPathNode.GCost + num)
				{
					neighbor.GCost = pLPathNode.GCost + num * HWeight;
					neighbor.FCost = neighbor.GCost + neighbor.HCost * HWeight;
					neighbor.SearchParentNode = pLPathNode;
					// The cheaper route makes the neighbor's FCost smaller, so it is sifted up
					// toward the root.
					int num3 = OpenList.IndexOf(neighbor);
					while (num3 > 1 && OpenList[num3].FCost <= OpenList[num3 / 2].FCost)
					{
						PLPathNode value = OpenList[num3];
						OpenList[num3] = OpenList[num3 / 2];
						OpenList[num3 / 2] = value;
						num3 /= 2;
					}
				}
			}
		}
		if (FoundGoal)
		{
			// PrepareSolution collects nodes from the goal back to the start, so reversing yields
			// a start-first path; if the goal is not reached, the list stays empty.
			PrepareSolution(list, pLPathNode);
			list.Reverse();
		}
		return list;
	}

	/// <summary>
	/// Follows SearchParentNode links until a node without a parent, and draws each link in green
	/// for debugging.
	/// </summary>
	private void PrepareSolution(List<PLPathNode> ReturnSolution, PLPathNode FromNode)
	{
		PLPathNode pLPathNode = FromNode;
		ReturnSolution.Clear();
		if (pLPathNode == null)
		{
			return;
		}
		while (pLPathNode.SearchParentNode != null)
		{
			ReturnSolution.Add(pLPathNode);
			Debug.DrawLine(pLPathNode._transform.position, pLPathNode.SearchParentNode._transform.position, Color.green);
			pLPathNode = pLPathNode.SearchParentNode;
		}
		ReturnSolution.Add(pLPathNode);
	}

	private float Heuristic(PLPathNode a, PLPathNode b)
	{
		return (a._transform.position - b._transform.position).magnitude;
	}

	/// <summary>
	/// Sifts slot 1 down, swapping with the smaller child while the parent's FCost is greater than
	/// or equal to it; equal costs still swap.
	/// </summary>
	private void SortPriorityHeap()
	{
		int num = 1;
		while (true)
		{
			int num2 = num;
			if (2 * num2 + 1 <= OpenList.Count - 1)
			{
				if (OpenList[num2].FCost >= OpenList[2 * num2].FCost)
				{
					num = 2 * num2;
				}
				if (OpenList[num].FCost >= OpenList[2 * num2 + 1].FCost)
				{
					num = 2 * num2 + 1;
				}
			}
			else if (2 * num2 <= OpenList.Count - 1 && OpenList[num2].FCost >= OpenList[2 * num2].FCost)
			{
				num = 2 * num2;
			}
			if (num2 != num)
			{
				PLPathNode value = OpenList[num2];
				OpenList[num2] = OpenList[num];
				OpenList[num] = value;
				continue;
			}
			break;
		}
	}

	/// <summary>
	/// Sifts the newest entry up, stopping at slot 1 or when its parent's FCost is strictly lower.
	/// </summary>
	private void SortOpenList()
	{
		int num = OpenList.Count - 1;
		while (num != 1)
		{
			int index = num / 2;
			if (OpenList[num].FCost <= OpenList[index].FCost)
			{
				PLPathNode value = OpenList[num];
				OpenList[num] = OpenList[index];
				OpenList[index] = value;
				num = index;
				continue;
			}
			break;
		}
	}
}
