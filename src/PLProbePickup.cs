/*
 * Each frame, copies a pickup's collected state into its encounter's persistent data and hides or
 * shows the visible object to match. The default PickupID of -1 means no slot is written.
 * SetActive is called only when the active state actually has to change.
 */
using UnityEngine;

public class PLProbePickup : MonoBehaviour
{
	public bool PickedUp
	{
		get
		{
			return this.m_PickedUp;
		}
		set
		{
			this.m_PickedUp = value;
		}
	}

	public int PickupID
	{
		get
		{
			return this.m_PickupID;
		}
		set
		{
			this.m_PickupID = value;
		}
	}

	private void Update()
	{
		if (this.MyPEI != null && this.PickupID != -1)
		{
			this.MyPEI.MyPersistantData.ProbePickupPersistantData[this.PickupID] = this.PickedUp;
		}
		if (this.VisibleObject != null)
		{
			if (this.m_PickedUp)
			{
				if (this.VisibleObject.activeSelf)
				{
					this.VisibleObject.SetActive(false);
				}
			}
			else if (!this.VisibleObject.activeSelf)
			{
				this.VisibleObject.SetActive(true);
			}
		}
	}

	public PLPersistantEncounterInstance MyPEI;

	private bool m_PickedUp;

	private int m_PickupID = -1;

	public GameObject VisibleObject;

	public bool Give_XP_OnCollect = true;

	public bool Give_ResearchMaterial_OnCollect = true;
}
