/*
 * Chooses a target only while Owner exists and reports that its child turrets should be active. It
 * then picks the nearest team-0 player pawn with a class that is alive, visible, not a preview, in
 * range and in recent line of sight.
 */
using UnityEngine;

public class PLGroundTurretTargeting_Owner : PLGroundTurretTargeting
{
    public override void UpdateTurretTargeting(PLGroundTurret groundTurret)
    {
        base.UpdateTurretTargeting(groundTurret);

        groundTurret.Target = null;
        // In every other case Target stays null, so the turret idles with its barrel returning to
        // rest.
        if (groundTurret.Owner != null && groundTurret.Owner.ChildTurretsShouldBeActive())
        {

            PLPawnBase bestPawn = null;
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
                    // Same player filter as the all-players strategy: class ID must not be -1 and
                    // team must be 0.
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
                        // The squared distance is taken from this component's transform, and only
                        // pawns closer than the best so far replace bestPawn.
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
}
