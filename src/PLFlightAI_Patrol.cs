/*
 * Flies a ship along a generated patrol path. When the path is empty, InitFlyToNewLocationAction
 * stamps the time and builds up to four waypoints. The tick then steers toward the first waypoint,
 * drops it on arrival, and returns Running until the path is done. If no waypoint is reached for
 * 30 seconds, the path is cleared and the tick returns Failure.
 */
using UnityEngine;
using Behave.Runtime;

public class PLFlightAI_Patrol : PLFlightAI_Retreat
{
	/// <summary>
	/// This is squared and compared against sqrMagnitude, so the arrival radius is 80 units.
	/// </summary>
	private float pathNodeRangeLock = 80.0f;

	#region flyToNewLocation Methods
	public override BehaveResult InitFlyToNewLocationAction(Tree sender) 
	{
		if (ScriptedPatrolPath.Count == 0)
		{
			TimeStamp("ArrivedAtPoint");
			CreatePatrolPath(800, 150, 5);
		}

		return BehaveResult.Success;
	}

	public override BehaveResult TickFlyToNewLocationAction(Tree sender) 
	{
		if(ScriptedPatrolPath.Count > 0){
			if(!TimeCheck("ArrivedAtPoint", 30.0f)){ //Pressure system
				Vector3 toTarget = (ScriptedPatrolPath[0] - MyShipInfo.Exterior.transform.position).normalized;
				float distance = (ScriptedPatrolPath[0] - MyShipInfo.Exterior.transform.position).sqrMagnitude;

				// Reaching a node restarts the 30-second timer.
				if(distance < pathNodeRangeLock * pathNodeRangeLock){
					ScriptedPatrolPath.RemoveAt(0);
					TimeStamp("ArrivedAtPoint");
				}

				Quaternion targetDir = PLGlobal.SafeLookRotation(toTarget);

				SetTargetVel(toTarget);
				SetTargetRot(targetDir);
				SetTargetManueverVel(Vector3.zero);

				float deltaAngle = Quaternion.Angle(targetDir, MyShipInfo.Exterior.transform.rotation) * Mathf.Deg2Rad;
				// The throttle stays at 1 until the heading error reaches about 0.84 rad (48
				// degrees). It then falls to 0.5 by 1 rad and holds at 0.5 for any larger error,
				// such as 90 degrees.
				float throttleMod = Mathf.Clamp01(1.5f - Mathf.Clamp01(Mathf.Pow(deltaAngle, 4.0f)));
				SetTargetThrottle(throttleMod);

				if(ScriptedPatrolPath.Count == 0){
					return BehaveResult.Success;
				}
				return BehaveResult.Running;
			}else{
				// Clearing the path makes the next Init build a fresh one.
				ScriptedPatrolPath.Clear();
				return BehaveResult.Failure;
			}
		}
		return BehaveResult.Failure;
	}

	public override void ResetFlyToNewLocationAction(Tree sender) 
	{
	}
	#endregion
}
