/*
 * A grid that orders ship entries by squared distance from the exterior of the local pawn's
 * current ship to each ship's sensor position, nearest first. Transforms are mapped to ships
 * through InGameUI.AllDisplayRightShipRightInfos.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class PLRightShipsUIGrid : global::UIGrid
{
	public PLInGameUI InGameUI;

	protected override void Sort(List<Transform> list)
	{
		base.Sort(list);
		list.Sort(delegate(Transform p1, Transform p2)
		{
			PLShipInfoBase shipFromTransform = GetShipFromTransform(p1);
			PLShipInfoBase shipFromTransform2 = GetShipFromTransform(p2);
			// Squared distance gives the same order as distance and avoids a square root.
			if (shipFromTransform != null && shipFromTransform2 != null && PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip != null)
			{
				float sqrMagnitude = (PLNetworkManager.Instance.MyLocalPawn.CurrentShip.Exterior.transform.position - shipFromTransform.GetCurrentSensorPosition()).sqrMagnitude;
				float sqrMagnitude2 = (PLNetworkManager.Instance.MyLocalPawn.CurrentShip.Exterior.transform.position - shipFromTransform2.GetCurrentSensorPosition()).sqrMagnitude;
				return sqrMagnitude.CompareTo(sqrMagnitude2);
			}
			// When either ship is unknown, or the local pawn has no ship, the entries are ordered
			// by world x position.
			Vector3 position = p1.position;
			return position.x.CompareTo(p2.position.x);
		});
	}

	private PLShipInfoBase GetShipFromTransform(Transform inTransform)
	{
		foreach (PLInGameUI.DisplayShipRightInfo allDisplayRightShipRightInfo in InGameUI.AllDisplayRightShipRightInfos)
		{
			if (allDisplayRightShipRightInfo != null && allDisplayRightShipRightInfo.Root.transform == inTransform)
			{
				return allDisplayRightShipRightInfo.ShipInfo;
			}
		}
		return null;
	}
}
