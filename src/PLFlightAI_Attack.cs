/*
 * Steers a ship in combat on each behaviour-tree tick by writing velocity, rotation, throttle and
 * maneuver targets through the base-class setters. GetShouldAttackRatio scores how much a ship
 * wants to attack. TickDefaultAttackAction branches by ship type: swarm commanders flee a nuke
 * aimed at them or drift toward the player, and swarm keepers hold a point set from the player.
 * Other ships close on or circle a target they detected within the last 10 seconds.
 */
using UnityEngine;
using Behave.Runtime;

public class PLFlightAI_Attack : PLFlightAI_Patrol
{
	#region shouldAttack Methods
	/// <summary>
	/// Swarm keepers and commanders get float.MaxValue. Alerted or infected ships with a target get
	/// 0.75, and every other ship gets 0.
	/// </summary>
	protected float GetShouldAttackRatio()
	{
		if (MyShipInfo.ShipTypeID == EShipType.E_SWARM_KEEPER || MyShipInfo.ShipTypeID == EShipType.E_SWARM_CMDR) {
			return float.MaxValue;
		}
		if (MyShipInfo.AlertLevel > 0 || MyShipInfo.IsInfected) {
			if (MyShipInfo.TargetShip != null) {
				return 0.75f;
			}
		}
		return 0.0f;
	}
	
	public override BehaveResult InitDefaultAttackAction(Tree sender) 
	{
		return BehaveResult.Success;
	}
	#endregion
	#region defaultAttack Methods
	/// <summary>
	/// Projects P onto the line through A and B using only x and y, and returns z as 0. The factor
	/// is not clamped, so the point can lie past A or B. For example, P=(2,5), A=(0,0) and B=(4,0)
	/// give a factor of 8/16 = 0.5, so the result is (2,0).
	/// </summary>
	private static Vector3 ClosestPointToSegment(Vector3 P, Vector3 A, Vector3 B)
	{
		Vector3 AP = new Vector3();
		Vector3 AB = new Vector3();
		AP.x = P.x - A.x; AP.y = P.y - A.y;
		AB.x = B.x - A.x; AB.y = B.y - A.y;
		float magnitudeAB = AB.x * AB.x + AB.y * AB.y;
		float ABAPproduct = AP.x * AB.x + AP.y * AB.y;
		float distance = ABAPproduct / magnitudeAB;

		return new Vector3(A.x + AB.x * distance, A.y + AB.y * distance);
	}

	/// <summary>
	/// Returns the first nuke found while enumerating AllShips whose TargetShip is this ship, or
	/// null if there is none.
	/// </summary>
	private PLNuke GetNukeTargetingMe()
	{
		foreach (PLShipInfoBase shipInfoBase in PLEncounterManager.Instance.AllShips.Values)
		{
			if (shipInfoBase.ActiveNuke != null && shipInfoBase.ActiveNuke.TargetShip == MyShipInfo)
			{
				return shipInfoBase.ActiveNuke;
			}
		}

		return null;
	}

	public override BehaveResult TickDefaultAttackAction(Tree sender) 
	{
		if(MyShipInfo != null){

			if( MyShipInfo.ShipTypeID == EShipType.E_SWARM_CMDR){
				PLSwarmCommanderInfo cmdrInfo = MyShipInfo as PLSwarmCommanderInfo;
	
				if(PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp  && cmdrInfo != null){
					// A commander that is not free has both velocity and maneuver zeroed.
					if(cmdrInfo.IsFree){
						PLNuke closestNuke = GetNukeTargetingMe();

						if(closestNuke != null){
							// Moves directly away from the nuke with unit maneuver strength, with
							// forward velocity zeroed.
							Vector3 targetImpulse = (MyShipInfo.Exterior.transform.position - closestNuke.transform.position).normalized;
							SetTargetVel(Vector3.zero);
							SetTargetManueverVel(targetImpulse * 1.0f);
						}else{
							Vector3 playerPosition = PLEncounterManager.Instance.PlayerShip.Exterior.transform.position;

							SetTargetVel(Vector3.zero);

							float currentDistance = (playerPosition - MyShipInfo.Exterior.transform.position).magnitude;

							Vector3 targetImpulse = (playerPosition - MyShipInfo.Exterior.transform.position).normalized;
							// Strength grows with distance: 100 units gives 0.425. It is 1 from
							// about 235 units on and stays at 0.05 below about 12 units.
							SetTargetManueverVel(targetImpulse * Mathf.Clamp(currentDistance * 0.00425f, 0.05f, 1.0f));
						}
					}else{
						SetTargetVel(Vector3.zero);
						SetTargetManueverVel(Vector3.zero);
					}
				}	
			}
			else if( MyShipInfo.ShipTypeID == EShipType.E_SWARM_KEEPER){
				if(PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp){
					Vector3 playerPosition = PLEncounterManager.Instance.PlayerShip.Exterior.transform.position;

					// The aim point is 500 units behind the keeper's own facing, measured from the
					// player. Adding the player's velocity then leads that point by one second of
					// player motion.
					playerPosition -= MyShipInfo.Exterior.transform.forward * 500.0f;

					playerPosition += PLEncounterManager.Instance.PlayerShip.ExteriorRigidbody.velocity;

					SetTargetVel(Vector3.zero);

					float currentDistance = (playerPosition - MyShipInfo.Exterior.transform.position).magnitude;

					Vector3 targetImpulse = (playerPosition - MyShipInfo.Exterior.transform.position).normalized;
					// The clamp range here is 0.1 to 3, so 400 units gives 1.7 and the strength
					// saturates near 706 units.
					SetTargetManueverVel(targetImpulse * Mathf.Clamp(currentDistance * 0.00425f, 0.1f, 3.0f));
				}
			}
			else if (MyShipInfo.TargetShip != null && MyShipInfo.TargetShip.MySensorObjectShip != null)
			{
				//Are we bad targeting? slowly march on their position
				PLSensorObjectCacheData cachedData = MyShipInfo.TargetShip.MySensorObjectShip.IsDetectedBy_CachedInfo(MyShipInfo);
				// The target is only pursued if the cache says this ship detected it within the
				// last 10 seconds.
				if (cachedData != null && Time.time - cachedData.LastDetectedTime < 10.0f)
				{
					float distanceFromLastDetected = (cachedData.LastDetectedPosition - MyShipInfo.Exterior.transform.position).magnitude;
					Vector3 directionToLastPosition = (cachedData.LastDetectedPosition - MyShipInfo.Exterior.transform.position).normalized;
					// This direction is perpendicular to the line to the target and to the ship's
					// right axis, so it gives an orbiting heading around the last known position.
					Vector3 directionAroundLastPosition = Vector3.Cross(-directionToLastPosition, MyShipInfo.Exterior.transform.right).normalized;

					float driftRange = Mathf.Clamp(MyShipInfo.TargetShip.MyStats.EMSignature * 800.0f, 400.0f, 1200.0f); //Clamp values at margins (because dists too big/small fuck the math up)

					// The ratio blends orbiting (0) with heading straight in (0.85 at most). With
					// an EM signature of 1 the drift range is 800, so 400 units away gives 0.5 and
					// anything from 680 units on gives 0.85.
					float ratio = Mathf.Clamp(distanceFromLastDetected / driftRange, 0.0f, 0.85f);

					// Deathseeker drones ignore the orbit and aim straight at the last known
					// position.
					if(MyShipInfo.ShipTypeID == EShipType.E_DEATHSEEKER_DRONE){
						ratio = 1.0f;
					}

					SetTargetVel(Vector3.Lerp(directionAroundLastPosition, directionToLastPosition, ratio));
					SetTargetRot(PLGlobal.SafeLookRotation(Vector3.Lerp(directionAroundLastPosition, directionToLastPosition, ratio)));

					//Scale teh throttle by how far away from the 'ideal' trajectory is -- Only when we're going to have to make a pretty big turn
					float dotToTarget = Vector3.Dot(Vector3.Lerp(directionAroundLastPosition, directionToLastPosition, ratio), 
						Vector3.Lerp(MyShipInfo.Exterior.transform.up, MyShipInfo.Exterior.transform.forward, ratio));
					SetTargetManueverVel(Vector3.zero);

					// Drones need close alignment (dot above 0.85) for full throttle, while other
					// ships throttle up once the dot is above 0.2.
					if(MyShipInfo.ShipTypeID == EShipType.E_DEATHSEEKER_DRONE){
						if(dotToTarget > 0.85f){
							SetTargetThrottle(1.0f);
						}else if(dotToTarget > 0.7f){
							SetTargetThrottle(0.5f);
						}else{
							SetTargetThrottle(0.0f);
						}
					}else{
						if(dotToTarget > 0.2f){
							SetTargetThrottle(1.0f);
						}else if(dotToTarget > 0.0f){
							SetTargetThrottle(0.5f);
						}else{
							SetTargetThrottle(0.0f);
						}
					}



				}else{ //No info on the enemy? just hang.
					// Without fresh detection data the ship stops in place, as it also does when
					// there is no target below.
					SetTargetVel(Vector3.zero);
					SetTargetThrottle(0.0f);
				}
			}else{ //No target, hang
				SetTargetVel(Vector3.zero);
				SetTargetThrottle(0.0f);
			}
		}
		return BehaveResult.Success;
	}

	public override void ResetDefaultAttackAction(Behave.Runtime.Tree sender) 
	{
	}
	#endregion
}
