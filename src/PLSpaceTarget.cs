/*
 * Gives a space object an ID, -1 until set, and a location from its transform; damage does nothing
 * unless overridden.
 */
using UnityEngine;

public class PLSpaceTarget : PLMonoBehaviour
{
	protected int m_SpaceTargetID = -1;

	public int SpaceTargetID
	{
		get
		{
			return m_SpaceTargetID;
		}
		set
		{
			m_SpaceTargetID = value;
		}
	}

	public virtual Vector3 GetSpaceLoc()
	{
		return base.transform.position;
	}

	public virtual void TakeDamage(float damage)
	{
	}
}
