/*
 * Component that ties its game object to a ship.
 */
using UnityEngine;

public class PLShipConnection : MonoBehaviour
{
	public PLShipInfo MyShip;
}
