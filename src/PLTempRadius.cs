/*
 * Marks a spherical temperature zone: on start it records its enclosing interior and whether a
 * parent holds a ship connection, then joins a global zone list; the editor shows its inner range
 * in red, outer in white.
 */
using System;
using UnityEngine;

public class PLTempRadius : MonoBehaviour
{
	[HideInInspector]
	public PLInterior MyInterior;

	[HideInInspector]
	public bool IsOnShip;

	public float MinRange = 600f;

	public float MaxRange = 1000f;

	public float Temperature = 1f;

	private void Start()
	{
		this.MyInterior = base.GetComponentInParent<PLInterior>();
		this.IsOnShip = (base.GetComponentInParent<PLShipConnection>() != null);
		if (!PLGameStatic.Instance.m_TempRadius.Contains(this))
		{
			PLGameStatic.Instance.m_TempRadius.Add(this);
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(base.transform.position, this.MinRange);
		Gizmos.color = Color.white;
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(base.transform.position, this.MaxRange);
		Gizmos.color = Color.white;
	}
}
