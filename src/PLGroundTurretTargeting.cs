/*
 * Base targeting strategy whose empty virtual hooks the turret calls to choose targets and report
 * hits.
 */
using UnityEngine;

public class PLGroundTurretTargeting : MonoBehaviour
{
    public virtual void UpdateTurretTargeting(PLGroundTurret groundTurret)
    {
    }

    public virtual void OnSuccessfulBoltDamage(int combatTargetID)
    {
    }
}
