/*
 * Targeting for a turret that hates flagged ships when AttackFlaggedShips is set, player ships
 * while faction reputation is below the peace value, and infected ships. Start hands this
 * component to the turret on the same object, and the turret then calls UpdateTurretTargeting on
 * each master frame. The nearest-ship search runs on about one call in twenty. Its result stays in
 * fields and is applied to the turret on every call, and the nearest ship of any kind is tracked
 * so the turret can aim at it without firing.
 */
using System;
using UnityEngine;
using Pathfinding;

public class PLSpaceTurretTargeting_AntiInfected : PLSpaceTurretTargeting
{
	public int FactionID;
	/// <summary>
	/// Player ships are attacked while RepLevels[FactionID] is below this value.
	/// </summary>
	public int FactionIDMinValueForPeace;
	public bool AttackFlaggedShips = true;

    private float LastCheckedAttackBGRate = 0.0f;
	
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
	/// Nearest hated ship from the last search, and its squared distance.
	/// </summary>
	private PLSpaceTarget target;
	private float targetDist;
	
	/// <summary>
	/// Nearest ship of any kind, which the turret aims at without firing.
	/// </summary>
	private PLSpaceTarget altTarget;
	private float altTargetDist;
	
	public override void UpdateTurretTargeting(PLSpaceTurret spaceTurret)
	{
		base.UpdateTurretTargeting(spaceTurret);
		
		// Find closest ship to hate
		if(UnityEngine.Random.Range(0, 20) == 0)
		{
			this.target = null;
			// Distances are squared, so the limit is Range squared: with Range 1000, it is
			// 1,000,000, and ships beyond 1000 units are ignored.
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
                    else if (ship.IsInfected)
                    {
                        bHateTarget = true;
                    }

                    // Multiplying squared distance by 10 is about 3.16 times the real distance. A
                    // ship 400 units away goes from 160,000 to 1,600,000 and drops out at Range
                    // 1000.
                    if (this.DoesTargetHaveRecentLOSFailure(ship, 0.5f))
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
