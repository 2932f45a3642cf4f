/*
 * Picks the nearest hostile pawn in lock-on range with recent line of sight. Hostile means a pawn
 * with no player, a player with class ID -1, a player not on team 0, any player while reputation
 * with FactionID is below FactionIDMinValueForPeace, or any pawn whose ID was reported through
 * OnSuccessfulBoltDamage. The reported IDs stay in the list, so a pawn once added remains a target
 * for this turret's lifetime.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PLGroundTurretTargeting_FactionGuardian : PLGroundTurretTargeting
{
    /// <summary>
    /// IDs added by OnSuccessfulBoltDamage and never removed.
    /// </summary>
    List<int> targetsThatHaveAttackedUs = new List<int>();
    public int FactionID;
    public int FactionIDMinValueForPeace;

    public override void UpdateTurretTargeting(PLGroundTurret groundTurret)
    {
        base.UpdateTurretTargeting(groundTurret);

        groundTurret.Target = null;

        PLPawnBase bestPawn = null;
        float closestTurretDistSqr = groundTurret.TargetLockOnRange * groundTurret.TargetLockOnRange;
        foreach (PLPawnBase otherPawnBase in PLGameStatic.Instance.AllPawnBases)
        {
            if (otherPawnBase != null &&
                !otherPawnBase.IsDead &&
                !otherPawnBase.PreviewPawn &&
                !otherPawnBase.Cloaked)
            {
                bool isValidTarget = false;

                if (otherPawnBase.MyPlayer == null)
                {
                    isValidTarget = true;
                }
                else if (otherPawnBase.MyPlayer.GetClassID() == -1)
                {
                    isValidTarget = true;
                }
                else if (otherPawnBase.MyPlayer.TeamID != 0 || PLServer.Instance.RepLevels[FactionID] < FactionIDMinValueForPeace)
                {
                    isValidTarget = true;
                }
                else if (targetsThatHaveAttackedUs.Contains(otherPawnBase.CombatTargetID))
                {
                    isValidTarget = true;
                }

                if (isValidTarget)
                {
                    isValidTarget &= groundTurret.HadRecentLOSSuccessToTarget(otherPawnBase);
                }

                if (isValidTarget)
                {
                    float distToPawnBaseSqr = Vector3.SqrMagnitude(otherPawnBase.transform.position - this.transform.position);
                    if (distToPawnBaseSqr < closestTurretDistSqr)
                    {
                        bestPawn = otherPawnBase;
                        closestTurretDistSqr = distToPawnBaseSqr;
                    }
                }
            }

        }

        groundTurret.Target = bestPawn;
    }

    public override void OnSuccessfulBoltDamage(int combatTargetID)
    {
        base.OnSuccessfulBoltDamage(combatTargetID);

        // The Contains check keeps each ID in the list only once.
        if (!targetsThatHaveAttackedUs.Contains(combatTargetID))
        {
            targetsThatHaveAttackedUs.Add(combatTargetID);
        }
    }
}
