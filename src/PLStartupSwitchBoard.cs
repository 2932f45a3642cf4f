using UnityEngine;

/// <summary>
/// The ship's three startup levers: 0 ship power, 1 warp core, 2 shields. GetStatus is a lever's
/// position as last set; GetLateStatus follows it once the lever has rested there for
/// SwitchTravelTime, so systems react only after the pull has finished. A ship starts with all
/// levers on; an abandoned ship turns them off at start.
/// </summary>
public class PLStartupSwitchBoard : MonoBehaviour
{
	public PLShipInfo MyShipInfo;

	private const float SwitchTravelTime = 0.5f;

	private bool[] m_Status = new bool[] { true, true, true };

	private bool[] m_LateStatus = new bool[] { true, true, true };

	private float[] m_StatusChangeTime = new float[3];

	public bool GetStatus(int inSwitchID)
	{
		return this.m_Status[inSwitchID];
	}

	public void SetStatus(int inSwitchID, bool value)
	{
		if (this.m_Status[inSwitchID] != value)
		{
			this.m_Status[inSwitchID] = value;
			this.m_StatusChangeTime[inSwitchID] = Time.time;
		}
	}

	public bool GetLateStatus(int inSwitchID)
	{
		return this.m_LateStatus[inSwitchID];
	}

	private void Update()
	{
		for (int i = 0; i < this.m_Status.Length; i++)
		{
			if (Time.time - this.m_StatusChangeTime[i] >= SwitchTravelTime)
			{
				this.m_LateStatus[i] = this.m_Status[i];
			}
		}
	}
}
