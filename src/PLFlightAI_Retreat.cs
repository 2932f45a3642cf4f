/*
 * Makes an alerted ship flee its target at full throttle and scores its urge to retreat from how
 * depleted its shields are.
 */
using Behave.Runtime;
using UnityEngine;

public class PLFlightAI_Retreat : PLFlightAI_Base
{
	#region retreat Methods
	protected float GetShouldRetreatRatio()
	{
		if (MyShipInfo.AlertLevel >= 1 && !MyShipInfo.IsInfected)
		{
			// Empty shields give 0.1; shields at 25 of 100 give 0.75 × 0.1 = 0.075. Infected ships
			// always score 0.
			float shieldRatio = 1.0f - Mathf.Clamp01(MyShipInfo.MyStats.ShieldsCurrent / MyShipInfo.MyStats.ShieldsMax);		
			return shieldRatio * 0.1f;
		}

		return 0.0f;
	}

	public override BehaveResult InitDefaultRetreatAction(Tree sender) 
	{
		return BehaveResult.Success;
	}

	public override BehaveResult TickDefaultRetreatAction(Tree sender) 
	{
		if(MyShipInfo != null && MyShipInfo.TargetShip != null){
			// The ship both moves and faces directly away from the target, with no side maneuver.
			Vector3 vectorToTarget = (MyShipInfo.TargetShip.Exterior.transform.position - MyShipInfo.Exterior.transform.position).normalized;
			Vector3 awayFromTarget = -vectorToTarget;

			SetTargetVel(awayFromTarget);
			SetTargetRot(PLGlobal.SafeLookRotation(awayFromTarget));
			SetTargetThrottle(1.0f);
			SetTargetManueverVel(Vector3.zero);
		}

		return BehaveResult.Success;
	}

	public override void ResetDefaultRetreatAction(Tree sender) 
	{
	}
	#endregion
}
