/*
 * Each frame, moves every pawn that is inside this box and shares MyTLI by WindForceGlobal per
 * second through its character controller. Pawns without a controller are skipped.
 */
using System;
using UnityEngine;

public class PLPushVolume : PLAABB
{
	private void Update()
	{
		foreach (PLPawnBase plpawnBase in PLGameStatic.Instance.AllPawnBases)
		{
			if (!(plpawnBase == null))
			{
				if (!(plpawnBase.MyCurrentTLI != this.MyTLI))
				{
					if (base.Contains(plpawnBase.transform.position))
					{
						if (!(plpawnBase.MyCharacterController == null))
						{
							plpawnBase.MyCharacterController.Move(this.WindForceGlobal * Time.deltaTime);
						}
					}
				}
			}
		}
	}

	public Vector3 WindForceGlobal;

	public PLTeleportationLocationInstance MyTLI;
}
