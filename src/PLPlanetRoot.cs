/*
 * Hides a planet's scenery while the viewed pawn is not on it. Build collects the largest subtrees
 * that hold no PhotonView, MeshCollider or PLPathNode. While Enabled is set, Update disables or
 * re-enables just those subtrees whenever the pawn enters or leaves this bounds or any of the
 * extra bounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLPlanetRoot : PLAABB
{
	[HideInInspector]
	public List<GameObject> GameObjectsToDisable = new List<GameObject>();

	private bool isHidden;

	[HideInInspector]
	public bool Enabled;

	public PLAABB[] OtherAABBs;

	private Color RandomColor = Color.black;

	public void Build()
	{
		// Showing first re-activates previously collected objects, because RecursiveBuild skips
		// inactive ones and would otherwise leave them out of the new list.
		this.Show();
		this.GameObjectsToDisable.Clear();
		this.RecursiveBuild(base.GetComponent<Transform>());
	}

	public override bool Contains(Vector3 point)
	{
		bool contains = base.Contains(point);
		if (this.OtherAABBs != null)
		{
			foreach (PLAABB otherAABB in this.OtherAABBs)
			{
				if (otherAABB != null)
				{
					contains |= otherAABB.Contains(point);
				}
			}
		}
		return contains;
	}

	public void Hide()
	{
		for (int i = 0; i < this.GameObjectsToDisable.Count; i++)
		{
			GameObject target = this.GameObjectsToDisable[i];
			if (target != null)
			{
				target.SetActive(false);
			}
		}
	}

	public void Show()
	{
		for (int i = 0; i < this.GameObjectsToDisable.Count; i++)
		{
			GameObject target = this.GameObjectsToDisable[i];
			if (target != null)
			{
				target.SetActive(true);
			}
		}
	}

	protected override void Update()
	{
		base.Update();
		if (this.Enabled)
		{
			bool shouldHide = true;
			if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && this.Contains(PLNetworkManager.Instance.ViewedPawn.transform.position))
			{
				shouldHide = false;
			}
			// Acting only on a change avoids toggling every object each frame. Because isHidden
			// starts false, the first hide happens on the first Enabled frame without the pawn
			// inside.
			if (this.isHidden != shouldHide)
			{
				this.isHidden = shouldHide;
				if (this.isHidden)
				{
					this.Hide();
				}
				else
				{
					this.Show();
				}
			}
		}
	}

	private void RecursiveBuild(Transform inTransform)
	{
		if (inTransform != null && inTransform.gameObject.activeSelf)
		{
			if (inTransform != base.GetComponent<Transform>())
			{
				// These lookups cover this object and its active descendants. A subtree with none
				// of these components is disabled whole; otherwise it is split further so those
				// components stay active.
				PhotonView childView = inTransform.GetComponentInChildren<PhotonView>();
				MeshCollider childMeshCollider = inTransform.GetComponentInChildren<MeshCollider>();
				PLPathNode childPathNode = inTransform.GetComponentInChildren<PLPathNode>();
				if (childView == null && childMeshCollider == null && childPathNode == null)
				{
					this.GameObjectsToDisable.Add(inTransform.gameObject);
				}
				else
				{
					foreach (Transform child in inTransform)
					{
						this.RecursiveBuild(child);
					}
				}
			}
			else
			{
				foreach (Transform child in inTransform)
				{
					this.RecursiveBuild(child);
				}
			}
		}
	}
}
