/*
 * Animates a locker door from frame stamps that other code writes: open wins over cursor-over. A
 * stamp counts only when it was set this frame or the previous one, since the frameCount
 * difference must be under 2.
 */
using UnityEngine;
public class PLLocker : MonoBehaviour
{
	public int ClassID;

	public BoxCollider Base;

	public MeshRenderer Door;

	private int m_LastIsOpenTime;

	private int m_LastIsCursorOverTime;

	public int LastIsOpenTime
	{
		get
		{
			return this.m_LastIsOpenTime;
		}
		set
		{
			this.m_LastIsOpenTime = value;
		}
	}

	public int LastIsCursorOverTime
	{
		get
		{
			return this.m_LastIsCursorOverTime;
		}
		set
		{
			this.m_LastIsCursorOverTime = value;
		}
	}

	private void Update()
	{
		if (this.Door != null)
		{
			if (Time.frameCount - this.LastIsOpenTime < 2)
			{
				// Eases toward 32° when open, 16° when hovered, and closed otherwise; the factor
				// is deltaTime × 12 clamped to 1, about 0.2 per frame at 60 fps.
				this.Door.transform.localRotation = Quaternion.Lerp(this.Door.transform.localRotation, Quaternion.Euler(0f, 32f, 0f), Mathf.Clamp01(Time.deltaTime * 12f));
			}
			else if (Time.frameCount - this.LastIsCursorOverTime < 2)
			{
				this.Door.transform.localRotation = Quaternion.Lerp(this.Door.transform.localRotation, Quaternion.Euler(0f, 16f, 0f), Mathf.Clamp01(Time.deltaTime * 12f));
			}
			else
			{
				this.Door.transform.localRotation = Quaternion.Lerp(this.Door.transform.localRotation, Quaternion.identity, Mathf.Clamp01(Time.deltaTime * 12f));
			}
		}
	}
}
