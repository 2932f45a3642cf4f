/*
 * Picks the nearest living, visible, non-preview player pawn on team 0 with a class, within
 * lock-on range and with recent line of sight.
 */
using UnityEngine;

public class PLGroundTurretTargeting_AllPlayers : PLGroundTurretTargeting
{
    public override void UpdateTurretTargeting(PLGroundTurret groundTurret)
    {
        base.UpdateTurretTargeting(groundTurret);

        groundTurret.Target = null;

        PLPawnBase bestPawn = null;
        // Seeding the best distance with the squared lock-on range excludes anything beyond range;
        // a range of 20 starts at 400, and each closer valid pawn lowers it.
        float closestTurretDistSqr = groundTurret.TargetLockOnRange * groundTurret.TargetLockOnRange;
        foreach (PLPawnBase otherPawnBase in PLGameStatic.Instance.AllPawnBases)
        {
            if (otherPawnBase != null &&
                otherPawnBase.MyPlayer != null &&
                !otherPawnBase.IsDead &&
                !otherPawnBase.PreviewPawn &&
                !otherPawnBase.Cloaked)
            {
                bool isValidTarget = false;
                // Pawns without a player, players with class ID -1, and players on other teams are
                // never chosen.
                if (otherPawnBase.MyPlayer.GetClassID() != -1 && otherPawnBase.MyPlayer.TeamID == 0)
                {
                    isValidTarget = true;
                }

                if (isValidTarget)
                {
                    isValidTarget &= groundTurret.HadRecentLOSSuccessToTarget(otherPawnBase);
                }

                if (isValidTarget)
                {
                    // Distance is measured from this component's transform, not from the turret's
                    // fire location.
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
}
