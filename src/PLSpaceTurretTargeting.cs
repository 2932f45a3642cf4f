/*
 * Tracks targets whose line-of-sight check recently failed, with one entry per target holding the
 * latest failure time, and supplies the hooks the turret calls. The turret reports failures
 * through AddLOSFailureForTarget, and subclasses query DoesTargetHaveRecentLOSFailure to rank
 * those targets lower. UpdateTurretTargeting and FireOnTarget do nothing here and are meant to be
 * overridden.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PLSpaceTurretTargeting : MonoBehaviour
{
    private List<LOSFailureInfo> RecentlyFailedLOSTargets = new List<LOSFailureInfo>();

    public float Range = 1000.0f;
    

	// Use this for initialization
	public virtual void Start ()
	{
	
	}

    public virtual void Update()
    {
        // Prunes on about one frame in a hundred, removing destroyed targets and failures more
        // than 1 s old. An older entry may therefore still be present or already gone.
        if (UnityEngine.Random.Range(0, 100) == 0)
        {
            this.RecentlyFailedLOSTargets.RemoveAll(
                item => item.Target == null || (Time.time - item.Time) > 1.0f);
        }
    }
	
	public virtual void UpdateTurretTargeting(PLSpaceTurret spaceTurret)
	{
		
	}
	
	public virtual void FireOnTarget(PLSpaceTarget inTarget)
	{
		
	}

    /// <summary>
    /// Returns true if the first entry for this target failed less than minTimeAgo seconds ago, and
    /// false when there is no entry.
    /// </summary>
    public bool DoesTargetHaveRecentLOSFailure(PLSpaceTarget target, float minTimeAgo = 0.5f)
    {
        foreach (LOSFailureInfo info in this.RecentlyFailedLOSTargets)
        {
            if (info != null)
            {
                if (info.Target == target)
                {
                    return (Time.time - info.Time < minTimeAgo);
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Refreshes an existing entry instead of adding a second one, so the list keeps at most one
    /// entry per target.
    /// </summary>
    public virtual void AddLOSFailureForTarget(PLSpaceTarget target)
    {
        // Check to see if it's already in the list:
        foreach (LOSFailureInfo info in this.RecentlyFailedLOSTargets)
        {
            if (info != null)
            {
                if (info.Target == target)
                {
                    info.Time = Time.time;
                    return;
                }
            }
        }

        // Add it if we didn't return above
        this.RecentlyFailedLOSTargets.Add(new LOSFailureInfo(target, Time.time));
    }
}
