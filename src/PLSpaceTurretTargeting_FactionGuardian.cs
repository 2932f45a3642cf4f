/*
 * Targeting for a faction turret that hates flagged ships and player ships below the faction's
 * peace reputation. Now and then it enters a background-ship mode and hunts the nearest background
 * ship instead. Start registers it with the turret on the same object, and UpdateTurretTargeting
 * runs each master frame: once per second it rolls to enter the mode, and on about one call in
 * twenty it searches for ships. The mode ends after 5 s, checked on search calls, or when
 * FireOnTarget reports a shot at a background ship. The stored target and fire flag are applied to
 * the turret on every call.
 */
using System;
using UnityEngine;
using Pathfinding;

public class PLSpaceTurretTargeting_FactionGuardian : PLSpaceTurretTargeting
{
	public int FactionID;
	public int FactionIDMinValueForPeace;
	public float RandomlyAttackBGShipsRate; // 0-1
	public bool AttackFlaggedShips = true;

    private float LastCheckedAttackBGRate = 0.0f;
    /// <summary>
    /// Set by the per-second roll and cleared on expiry or after firing at a background ship.
    /// </summary>
    private bool AttackBGShip = false;
    private float TimeStartedToBeAttackBGShip = 0.0f;
	
	// Use this for initialization
	public override void Start ()
	{
		base.Start();
		
		PLSpaceTurret MyTurretComponent = this.GetComponent<PLSpaceTurret>();
		if(MyTurretComponent != null)
		{
			MyTurretComponent.MyTargetingComponent = this;
		}
	}
	
	/// <summary>
	/// The turret calls this after each shot, and one shot at a background ship ends the mode.
	/// </summary>
	public override void FireOnTarget(PLSpaceTarget inTarget)
	{
		if(this.AttackBGShip == true)
		{
			PLBGShip BGShip = inTarget as PLBGShip;
			if(BGShip != null)
			{
				this.AttackBGShip = false;
			}
		}
	}
	
	
	private PLSpaceTarget target;
	private float targetDist;
	
	private PLSpaceTarget altTarget;
	private float altTargetDist;
	
	public override void UpdateTurretTargeting(PLSpaceTurret spaceTurret)
	{
		base.UpdateTurretTargeting(spaceTurret);
		
		if(this.RandomlyAttackBGShipsRate > 0.0f && this.AttackBGShip == false && (Time.time - this.LastCheckedAttackBGRate) > 1.0f)
		{
			this.LastCheckedAttackBGRate = Time.time;
			// The roll succeeds when a draw from 0 up to 800 - rate*750 falls below 0.025. At rate
			// 1 the range is 0 to 50, about a 0.05% chance per second, and at rate 0.5 the range
			// is 0 to 425.
			if(UnityEngine.Random.Range(0.0f, 800.0f - this.RandomlyAttackBGShipsRate * 750.0f) < 0.025f)
			{
				this.AttackBGShip = true;
				this.TimeStartedToBeAttackBGShip = Time.time;
			}
		}
		
		// Find closest ship to hate
		if(UnityEngine.Random.Range(0, 20) == 0)
		{
			this.target = null;
			// Squared distance, so only ships within Range count.
			this.targetDist = this.Range * this.Range;
			
			this.altTarget = null;
			this.altTargetDist = this.Range * this.Range;
			
			foreach(PLShipInfoBase ship in PLEncounterManager.Instance.AllShips.Values)
			{
				if(ship != null)
				{
					float tempDist = (ship.ExteriorTransformCached.position - spaceTurret.transform.position).sqrMagnitude;
					bool bHateTarget = false;
					if(this.AttackFlaggedShips && ship.IsFlagged)
					{
						bHateTarget = true;
					}
					else if(ship.GetIsPlayerShip() && PLServer.Instance.RepLevels.Length > this.FactionID && PLServer.Instance.RepLevels[this.FactionID] < this.FactionIDMinValueForPeace)
					{
						bHateTarget = true;
					}
					
					// A failure in the last 0.5 s multiplies squared distance by 10, which can
					// push a ship past the Range limit.
					if(this.DoesTargetHaveRecentLOSFailure(ship, 0.5f))
					{
						tempDist *= 10.0f;
					}
					
					if(bHateTarget == true && tempDist < this.targetDist)
					{
						this.target = ship;
						this.targetDist = tempDist;
					}
					
					if(tempDist < this.altTargetDist)
					{
						this.altTarget = ship;
						this.altTargetDist = tempDist;
					}
				}
			}
			
			// The 5 s limit is checked only on search calls, so the mode can run a little longer.
			if(this.AttackBGShip && (Time.time - this.TimeStartedToBeAttackBGShip) > 5.0f)
			{
				this.AttackBGShip = false;
			}
			
			if(this.AttackBGShip)
			{
				// Background ships are searched only when no hated ship was found or it failed LOS
				// in the last 2 s. The limit becomes float.MaxValue, so Range does not apply and
				// any background ship replaces the hated one. A failure within 1 s also passes the
				// 3 s check, giving ×100, while one from 1 to 3 s ago gives ×10.
				if(this.target == null || this.DoesTargetHaveRecentLOSFailure(this.target, 2.0f))
				{
					this.targetDist = float.MaxValue;
					foreach(PLBGShip ship in PLGameStatic.Instance.AllBGShips)
					{
						if(ship != null)
						{
							float tempDist = (ship.transform.position - spaceTurret.transform.position).sqrMagnitude;
							
							if(this.DoesTargetHaveRecentLOSFailure(ship, 3.0f))
							{
								tempDist *= 10.0f;
							}
							
							if(this.DoesTargetHaveRecentLOSFailure(ship, 1.0f))
							{
								tempDist *= 10.0f;
							}
							
							if(tempDist < this.targetDist)
							{
								this.target = ship;
								this.targetDist = tempDist;
							}
						}
					}
				}
			}
			
		}
		
		// When the search finds nothing, the turret keeps its previous target and fire flag.
		if(this.target != null)
		{
			spaceTurret.ActiveTarget = this.target;
			spaceTurret.ShouldFireOnActiveTarget = true;
		}
		else if(this.altTarget != null)
		{
			spaceTurret.ActiveTarget = this.altTarget;
			spaceTurret.ShouldFireOnActiveTarget = false;
		}
	}
}
