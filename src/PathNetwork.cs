/*
 * Path graph over a fixed node set. CreateNodes builds a 9×9×9 grid spaced 2900 units apart plus
 * one node per object tagged SpaceNode. Each node must then build its neighbors before a search
 * can use it. GetPathToNode runs a best-first search keyed on FCost over a binary heap. Search
 * state lives on the nodes (Category, costs, parent) and in OpenList, so one network serves one
 * search at a time. GetClosestNodeToPoint picks an entry node among nodes that already have
 * neighbors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PathNetwork
{
	private bool FoundGoal;

	public List<PathNode> AllStaticPathNodes = new List<PathNode>();

	/// <summary>
	/// Binary min-heap by FCost, 1-based: index 0 holds null, and the children of index i are at 2i
	/// and 2i+1.
	/// </summary>
	private List<PathNode> OpenList = new List<PathNode>();

	private float HWeight = 0.5f;

	public void CreateNodes()
	{
		int gridSize = 9;
		float gridSpacing = 2900f;
		for (int i = 0; i < gridSize; i++)
		{
			for (int j = 0; j < gridSize; j++)
			{
				for (int k = 0; k < gridSize; k++)
				{
					PathNode gridNode = new PathNode();
					// Integer division centers the grid: gridSize / 2 is 4, so indices 0..8 map to
					// -4..4 and positions run from -11600 to 11600 on each axis.
					gridNode.Position = new Vector3(i - gridSize / 2, j - gridSize / 2, k - gridSize / 2) * gridSpacing;
					this.AllStaticPathNodes.Add(gridNode);
				}
			}
		}
		GameObject[] spaceNodeObjects = GameObject.FindGameObjectsWithTag("SpaceNode");
		foreach (GameObject spaceNodeObject in spaceNodeObjects)
		{
			PathNode spaceNode = new PathNode();
			spaceNode.Position = spaceNodeObject.transform.position;
			this.AllStaticPathNodes.Add(spaceNode);
		}
	}

	public PathNode GetClosestNodeToPoint(Vector3 point, float minRangeSq = -3.40282347E+38f, bool lineOfSightOn = true)
	{
		// Nodes with no neighbors or without neighbor setup are never returned, nor are nodes at
		// or below minRangeSq; with the default minimum any distance passes. Returns null when no
		// node qualifies.
		float closestSqrDistance = float.MaxValue;
		PathNode closestNode = null;
		foreach (PathNode pathNode in this.AllStaticPathNodes)
		{
			float sqrMagnitude = (pathNode.Position - point).sqrMagnitude;
			if (sqrMagnitude < closestSqrDistance && sqrMagnitude > minRangeSq && pathNode.Neighbors.Count > 0 && pathNode.HasSetupNeighbors)
			{
				closestSqrDistance = sqrMagnitude;
				closestNode = pathNode;
			}
		}
		return closestNode;
	}

	public List<PathNode> GetPathToNode(PathNode StartNode, PathNode GoalNode)
	{
		this.FoundGoal = false;
		List<PathNode> solution = new List<PathNode>();
		// Every node is reset to unvisited first so leftover state from an earlier search cannot
		// leak in.
		foreach (PathNode pathNode in this.AllStaticPathNodes)
		{
			pathNode.Category = NodeCategory.NODE_DEF;
		}
		this.OpenList.Clear();
		// The null placeholder keeps the heap 1-based, and the loop ends when only the placeholder
		// remains.
		this.OpenList.Add(null);
		this.OpenList.Add(StartNode);
		StartNode.FCost = 0f;
		StartNode.SearchParentNode = null;
		PathNode currentNode = null;
		while (this.OpenList.Count > 1 && !this.FoundGoal)
		{
			// Pops the top by moving the last element to the root and sifting it down.
			currentNode = this.OpenList[1];
			currentNode.Category = NodeCategory.NODE_CLOSED;
			this.OpenList[1] = this.OpenList[this.OpenList.Count - 1];
			this.OpenList.RemoveAt(this.OpenList.Count - 1);
			this.SortPriorityHeap();
			if (currentNode == GoalNode)
			{
				this.FoundGoal = true;
				break;
			}
			foreach (PathNode neighbor in currentNode.Neighbors)
			{
				if (neighbor.Category != NodeCategory.NODE_CLOSED)
				{
					if (neighbor.HasSetupNeighbors)
					{
						// HWeight scales the step length, the goal estimate, and again the
						// estimate inside FCost. With 0.5, a 100-unit step adds 50 to GCost, and a
						// goal distance of 400 adds 400 × 0.5 × 0.5 = 100 to FCost.
						float neighborDistance = this.Heuristic(neighbor, currentNode);
						if (neighbor.Category == NodeCategory.NODE_DEF)
						{
							if (!this.OpenList.Contains(neighbor))
							{
								this.OpenList.Add(neighbor);
							}
							neighbor.Category = NodeCategory.NODE_OPEN;
							neighbor.SearchParentNode = currentNode;
							float goalDistance = this.Heuristic(neighbor, GoalNode);
							neighbor.GCost = currentNode.GCost + neighborDistance * this.HWeight;
							neighbor.HCost = goalDistance * this.HWeight;
							neighbor.FCost = neighbor.GCost + neighbor.HCost * this.HWeight;
							this.SortOpenList();
						}
						else if (neighbor.GCost > currentNode.GCost + neighborDistance)
						{
							neighbor.GCost = currentNode.GCost + neighborDistance * this.HWeight;
							neighbor.FCost = neighbor.GCost + neighbor.HCost * this.HWeight;
							neighbor.SearchParentNode = currentNode;
							int heapIndex = this.OpenList.IndexOf(neighbor);
							while (heapIndex > 1 && this.OpenList[heapIndex].FCost <= this.OpenList[heapIndex / 2].FCost)
							{
								PathNode temp = this.OpenList[heapIndex];
								this.OpenList[heapIndex] = this.OpenList[heapIndex / 2];
								this.OpenList[heapIndex / 2] = temp;
								heapIndex /= 2;
							}
						}
					}
				}
			}
		}
		if (this.FoundGoal)
		{
			// The path is collected goal-first by following SearchParentNode back to the start,
			// then reversed; an unreachable goal yields an empty list.
			this.PrepareSolution(solution, currentNode);
			solution.Reverse();
		}
		return solution;
	}

	private void PrepareSolution(List<PathNode> ReturnSolution, PathNode FromNode)
	{
		PathNode node = FromNode;
		ReturnSolution.Clear();
		if (node == null)
		{
			return;
		}
		while (node.SearchParentNode != null)
		{
			ReturnSolution.Add(node);
			Debug.DrawLine(node.Position, node.SearchParentNode.Position, Color.green);
			node = node.SearchParentNode;
		}
		ReturnSolution.Add(node);
	}

	private float Heuristic(PathNode a, PathNode b)
	{
		return (a.Position - b.Position).magnitude;
	}

	private void SortPriorityHeap()
	{
		// Sifts the root down: swapIndex moves to the smaller child whose FCost is at or below the
		// current one, and the loop stops when no child qualifies.
		int swapIndex = 1;
		for (;;)
		{
			int index = swapIndex;
			if (2 * index + 1 <= this.OpenList.Count - 1)
			{
				if (this.OpenList[index].FCost >= this.OpenList[2 * index].FCost)
				{
					swapIndex = 2 * index;
				}
				if (this.OpenList[swapIndex].FCost >= this.OpenList[2 * index + 1].FCost)
				{
					swapIndex = 2 * index + 1;
				}
			}
			else if (2 * index <= this.OpenList.Count - 1 && this.OpenList[index].FCost >= this.OpenList[2 * index].FCost)
			{
				swapIndex = 2 * index;
			}
			if (index == swapIndex)
			{
				break;
			}
			PathNode temp = this.OpenList[index];
			this.OpenList[index] = this.OpenList[swapIndex];
			this.OpenList[swapIndex] = temp;
		}
	}

	private void SortOpenList()
	{
		// Sifts the newest element up while its FCost is at or below its parent's.
		int index = this.OpenList.Count - 1;
		while (index != 1 && this.OpenList[index].FCost <= this.OpenList[index / 2].FCost)
		{
			PathNode temp = this.OpenList[index];
			this.OpenList[index] = this.OpenList[index / 2];
			this.OpenList[index / 2] = temp;
			index /= 2;
		}
	}
}
