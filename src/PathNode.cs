/*
 * Node for PathNetwork that carries its position, per-search costs, category, parent and a
 * neighbor list filled by BuildStaticNeighbors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PathNode
{
	public Vector3 Position;

	public float FCost;

	public float GCost;

	public float HCost;

	public NodeCategory Category;

	public PathNode SearchParentNode;

	public List<PathNode> Neighbors = new List<PathNode>();

	public bool HasSetupNeighbors;

	public void BuildStaticNeighbors(PathNetwork inNetwork)
	{
		// Nodes within 4000 units (compared squared) are linked only if radius-10 sphere casts
		// against layer mask 1 hit nothing in either direction. The link is added to both nodes.
		// Example: grid nodes 2900 apart are in range, but diagonal ones about 4101 apart are not.
		float maxNeighborDistance = 4000f;
		List<PathNode> allStaticPathNodes = inNetwork.AllStaticPathNodes;
		for (int i = 0; i < allStaticPathNodes.Count; i++)
		{
			PathNode otherNode = allStaticPathNodes[i];
			if (this != otherNode && (this.Position - otherNode.Position).sqrMagnitude < maxNeighborDistance * maxNeighborDistance && !this.Neighbors.Contains(otherNode))
			{
				Ray rayToOther = new Ray(this.Position, (otherNode.Position - this.Position).normalized);
				Ray rayFromOther = new Ray(otherNode.Position, (this.Position - otherNode.Position).normalized);
				float maxDistance = (this.Position - otherNode.Position).magnitude;
				if (!Physics.SphereCast(rayToOther, 10f, maxDistance, 1) && !Physics.SphereCast(rayFromOther, 10f, maxDistance, 1))
				{
					this.Neighbors.Add(otherNode);
					if (!otherNode.Neighbors.Contains(this))
					{
						otherNode.Neighbors.Add(this);
					}
				}
			}
		}
		// Marks the node usable by searches even when no neighbor was added.
		this.HasSetupNeighbors = true;
	}
}
