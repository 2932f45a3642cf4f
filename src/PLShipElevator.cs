/*
 * Data-only component with per-floor Y offsets and floor indices for a ship.
 */
using UnityEngine;

public class PLShipElevator : MonoBehaviour
{
	public float[] OffsetY;

	public PLShipInfo MyShipInfo;

	private float StartOffsetY;

	private int CurrentFloor;

	private int TargetFloor;
}
