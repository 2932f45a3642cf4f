/*
 * Hosts the behaviour tree for a ship's flight AI, re-ticking it every half second on the master
 * client and resetting it whenever a tick does not return Running. It also provides helpers for
 * subclasses: named timestamps, random patrol-path generation, and setters that forward velocity,
 * rotation, throttle and maneuver targets to the ship's control when both are present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Behave.Runtime;


public class PLFlightAI_Base : BAPilotAI_PilotAI_Blueprint
{
	protected Tree m_Tree;

	public PLShipInfoBase MyShipInfo;

	public BLPilotAI.PriorityType CurrentPriorityType = BLPilotAI.PriorityType.TYPE_30;

	protected List<Vector3> ScriptedPatrolPath = new List<Vector3>();
	/// <summary>
	/// Stores the time each named event was last stamped, for use with TimeCheck.
	/// </summary>
	protected Dictionary<string, float> m_TimingDictionary = new Dictionary<string, float>();

	private IEnumerator BeginTreeUpdates()
	{
		while (Application.isPlaying)
		{
			// Only the master client runs the AI, and only while the ship and tree exist and
			// FlightAIEnabled is set.
			if (PhotonNetwork.isMasterClient && MyShipInfo != null && m_Tree != null)
			{
				if(MyShipInfo.FlightAIEnabled){
					if(m_Tree.Tick() != BehaveResult.Running){
						m_Tree.Reset();
					}
				}
			}

			yield return new WaitForSeconds(0.5f);
		}
	}

	protected void TimeStamp(string inTime)
	{
		m_TimingDictionary[inTime] = Time.time;
	}

	/// <summary>
	/// Returns false for a name that was never stamped, so an unstamped timer never expires.
	/// </summary>
	protected bool TimeCheck(string inTime, float inTimer)
	{
		if (m_TimingDictionary.ContainsKey(inTime))
			return Time.time > m_TimingDictionary[inTime] + inTimer;
		return false;
	}

	/// <summary>
	/// Each enable builds a new tree and starts a new update loop.
	/// </summary>
	void OnEnable()
	{
		m_Tree = BLPilotAI.InstantiateTree(BLPilotAI.TreeType.TREE_6, this);
		StartCoroutine(BeginTreeUpdates());
	}

	void Awake()
	{

	}

	/// <summary>
	/// Builds a chain of waypoints, each within radiusCheck of the previous one. It tries up to 50
	/// × maxSize random candidates and stops once the list, including the start, holds maxSize
	/// points.
	/// </summary>
	protected void CreatePatrolPath(float radiusCheck, float sphereCheck, int maxSize)
	{
		m_TimingDictionary["CreatePatrolPath"] = Time.time;
		ScriptedPatrolPath.Clear();
		ScriptedPatrolPath.Insert(0, transform.position);

		for (int i = 0; i < (50 * maxSize); i++)
		{
			Vector3 patrolLocation = RandomLocationWithingRangeOfPoint(ScriptedPatrolPath[0], radiusCheck);

			int layerMask = 1;
			float mapSize = 10000.0f;

			// A candidate is rejected if a sphere moved 1 unit upward from it hits layer 1, or if
			// it lies 10000 or more units from the world origin.
			if(!Physics.SphereCast(new Ray(patrolLocation, Vector3.up), sphereCheck, 1.0f, layerMask))
			{
				if (patrolLocation.sqrMagnitude < mapSize * mapSize)
				{
					Vector3 dir = (patrolLocation - ScriptedPatrolPath[0]).normalized;
					Ray r = new Ray(ScriptedPatrolPath[0], dir);

					// The path from the previous point must also be clear for a sphere of radius
					// sphereCheck.
					if(!Physics.SphereCast(r, sphereCheck, radiusCheck, layerMask))
					{
						ScriptedPatrolPath.Insert(0, patrolLocation);
					}

					if(ScriptedPatrolPath.Count >= maxSize)
					{
						break;
					}
				}
			}
		}

		// Reversing puts the chain in flight order, and removing index 0 drops the ship's starting
		// position. With maxSize 5 this leaves up to 4 waypoints, or none if no candidate passed.
		ScriptedPatrolPath.Reverse();
		ScriptedPatrolPath.RemoveAt(0);
	}

	protected void SetTargetVel(Vector3 inTargetVel)
	{
		if(MyShipInfo != null && MyShipInfo.MyShipControl != null){
			MyShipInfo.MyShipControl.AI_TargetVel = inTargetVel;
		}
	}

	protected void SetTargetRot(Quaternion inTargetRot)
	{
		if(MyShipInfo != null && MyShipInfo.MyShipControl != null){
			MyShipInfo.MyShipControl.AI_TargetRot = inTargetRot;
		}
	}

	protected void SetTargetThrottle(float inThrottle)
	{
		if(MyShipInfo != null && MyShipInfo.MyShipControl != null){
			MyShipInfo.MyShipControl.AI_Throttle = inThrottle;
		}
	}
	
	protected void SetTargetManueverVel(Vector3 inManuever)
	{
		if(MyShipInfo != null && MyShipInfo.MyShipControl != null){
			MyShipInfo.MyShipControl.AI_Manuever = inManuever;
		}
	}

	protected Vector3 RandomLocationWithingRangeOfPoint(Vector3 inPoint, float inRange)
	{
		return inPoint + UnityEngine.Random.onUnitSphere * inRange;
	}

	public override BehaveResult TickNotInCombatCheckAction(Tree sender)
	{
		// The result is Failure once the alert level reaches 1, which means the ship is in combat.
		if(MyShipInfo.AlertLevel >= 1){
			return BehaveResult.Failure;
		}else{
			return BehaveResult.Success;
		}
	}
}
