/*
 * A room volume that hides or shows its contents and answers point-inside queries over several
 * boxes. Start registers it in the static All list, which OnDestroy leaves, and caches the
 * renderers, colliders, lights and disable objects under RoomParent. Build separately collects
 * whole subtrees that can be deactivated outright. Hide switches all of these off and Show
 * switches them back on, each only when the hidden flag says a change is due.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLRoomArea : PLAABB
{
	public bool IsVisible()
	{
		return !this.IsHidden;
	}

	public void OnDestroy()
	{
		if (PLRoomArea.All.Contains(this))
		{
			PLRoomArea.All.Remove(this);
		}
	}

	public void Build()
	{
		// Clearing first lets Build be rerun without duplicating entries, and RoomParent must be
		// set before it is called.
		this.GameObjectsToDisable.Clear();
		this.RecursiveBuild(this.RoomParent.transform);
	}

	public override bool Contains(Vector3 point)
	{
		// A point counts as inside if it is in this box or in any non-null extra box.
		bool flag = base.Contains(point);
		if (this.OtherAABBs != null)
		{
			foreach (PLAABB plaabb in this.OtherAABBs)
			{
				if (plaabb != null)
				{
					flag |= plaabb.Contains(point);
				}
			}
		}
		return flag;
	}

	public PLAABB GetClosestAABB(Vector3 point)
	{
		// Distances are measured to each box's transform position, not its bounds. The room itself
		// wins ties, because only a strictly closer box replaces it.
		float num = Vector3.SqrMagnitude(base.transform.position - point);
		PLAABB result = this;
		if (this.OtherAABBs != null)
		{
			foreach (PLAABB plaabb in this.OtherAABBs)
			{
				if (plaabb != null)
				{
					float num2 = Vector3.SqrMagnitude(plaabb.transform.position - point);
					if (num2 < num)
					{
						num = num2;
						result = plaabb;
					}
				}
			}
		}
		return result;
	}

	protected override void Start()
	{
		base.Start();
		PLRoomArea.All.Add(this);
		this.MyShipConnection = base.GetComponentInParent<PLShipConnection>();
		if (this.RoomParent != null)
		{
			this.MyRenderers = this.RoomParent.GetComponentsInChildren<Renderer>();
			this.MyColliders = this.RoomParent.GetComponentsInChildren<Collider>();
			this.MyLights = this.RoomParent.GetComponentsInChildren<Light>();
			this.MyDisableObjects = this.RoomParent.GetComponentsInChildren<PLDisableObject>();
		}
	}

	public void Show()
	{
		if (this.IsHidden)
		{
			foreach (Renderer renderer in this.MyRenderers)
			{
				if (renderer != null)
				{
					renderer.enabled = true;
				}
			}
			foreach (GameObject gameObject in this.GameObjectsToDisable)
			{
				if (gameObject != null)
				{
					gameObject.SetActive(true);
				}
			}
			foreach (PLDisableObject pldisableObject in this.MyDisableObjects)
			{
				if (pldisableObject != null)
				{
					pldisableObject.enabled = true;
				}
			}
			foreach (Light light in this.MyLights)
			{
				if (light != null)
				{
					light.enabled = true;
				}
			}
			foreach (Collider collider in this.MyColliders)
			{
				if (collider != null && collider.enabled)
				{
					// Only colliders that are already enabled are toggled off and on, and disabled
					// ones stay disabled. Hide never touches colliders, so hidden rooms keep their
					// physics.
					collider.enabled = false;
					collider.enabled = true;
				}
			}
			this.IsHidden = false;
			PLGameStatic.Instance.ResetCachedDisableObjectInfo();
		}
	}

	public void Hide()
	{
		if (!this.IsHidden)
		{
			foreach (Renderer renderer in this.MyRenderers)
			{
				if (renderer != null)
				{
					renderer.enabled = false;
				}
			}
			foreach (GameObject gameObject in this.GameObjectsToDisable)
			{
				if (gameObject != null)
				{
					gameObject.SetActive(false);
				}
			}
			foreach (PLDisableObject pldisableObject in this.MyDisableObjects)
			{
				if (pldisableObject != null)
				{
					pldisableObject.enabled = false;
				}
			}
			foreach (Light light in this.MyLights)
			{
				if (light != null)
				{
					light.enabled = false;
				}
			}
			this.IsHidden = true;
		}
	}

	private void RecursiveBuild(Transform parent)
	{
		if (parent != null && parent.gameObject.activeSelf)
		{
			// A subtree with no PhotonView, collider or path node in its active part is added
			// whole and not searched further; otherwise each child is tried in turn. Objects
			// holding those components therefore stay out of the list.
			PhotonView componentInChildren = parent.GetComponentInChildren<PhotonView>();
			Collider componentInChildren2 = parent.GetComponentInChildren<Collider>();
			PLPathNode componentInChildren3 = parent.GetComponentInChildren<PLPathNode>();
			if (componentInChildren == null && componentInChildren2 == null && componentInChildren3 == null)
			{
				this.GameObjectsToDisable.Add(parent.gameObject);
				return;
			}
			foreach (object obj in parent)
			{
				Transform parent2 = (Transform)obj;
				this.RecursiveBuild(parent2);
			}
		}
	}

	public static List<PLRoomArea> All = new List<PLRoomArea>();

	public string RoomName;

	private bool IsHidden;

	public GameObject RoomParent;

	public PLAABB[] OtherAABBs;

	public PLRoomArea[] RoomsToHide;

	public Renderer[] MyRenderers;

	public Collider[] MyColliders;

	public Light[] MyLights;

	public PLDisableObject[] MyDisableObjects;

	[HideInInspector]
	public List<GameObject> GameObjectsToDisable = new List<GameObject>();

	private bool isHidden;

	[HideInInspector]
	public bool Enabled;

	public PLShipConnection MyShipConnection;

	private Color RandomColor = Color.black;
}
