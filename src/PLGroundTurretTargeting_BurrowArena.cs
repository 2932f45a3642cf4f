/*
 * Targets the nearest valid pawn among those the arena spawned, using the same range, state and
 * line-of-sight filter as the other strategies.
 */
using UnityEngine;

public class PLGroundTurretTargeting_BurrowArena : PLGroundTurretTargeting
{
    public PLBurrowArena MyArena;

    public override void UpdateTurretTargeting(PLGroundTurret groundTurret)
    {
        base.UpdateTurretTargeting(groundTurret);

        groundTurret.Target = null;

        // While the arena is active the turret gets no target, because Target was already cleared
        // above.
        if (!MyArena.ArenaIsActive)
        {

            PLPawnBase bestPawn = null;
            float closestTurretDistSqr = groundTurret.TargetLockOnRange * groundTurret.TargetLockOnRange;
            // Only MyArena.SpawnedPawns are considered, so players are never chosen here.
            foreach (PLPawnBase targetPawn in MyArena.SpawnedPawns)
            {
                if (targetPawn != null &&
                    !targetPawn.IsDead &&
                    !targetPawn.PreviewPawn &&
                    !targetPawn.Cloaked &&
                    groundTurret.HadRecentLOSSuccessToTarget(targetPawn))
                {
                    float distToPawnBaseSqr = Vector3.SqrMagnitude(targetPawn.transform.position - this.transform.position);
                    if (distToPawnBaseSqr < closestTurretDistSqr)
                    {
                        bestPawn = targetPawn;
                        closestTurretDistSqr = distToPawnBaseSqr;
                    }
                }

            }

            groundTurret.Target = bestPawn;
        }
    }
}
