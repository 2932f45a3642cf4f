/*
 * Mission objective that is met when the player ship holds at least AmountNeeded components of one
 * slot type and subtype. CheckIfCompleted recounts them on every call. When the mission completes,
 * the master client removes up to AmountNeeded matching components from the ship.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLMissionObjective_PickupComponent : PLMissionObjective
{
	private ESlotType CompType;

	private int SubType;

	public PLMissionObjective_PickupComponent(ESlotType inCompType, int inSubType, string inCompName, int inAmountNeeded)
	{
		this.CompType = inCompType;
		this.SubType = inSubType;
		this.AmountNeeded = inAmountNeeded;
		this.m_ObjectiveText = "Collect " + inCompName;
	}

	public override void OnMissionCompleted()
	{
		base.OnMissionCompleted();
		if (PhotonNetwork.isMasterClient)
		{
			// NetIDs are gathered first and removed in a second loop, so AllComponents is not
			// changed while it is being enumerated. With AmountNeeded 3 and five matches, the
			// first three found are taken.
			int removedCount = 0;
			List<int> netIDsToRemove = new List<int>();
			if (PLEncounterManager.Instance != null && PLEncounterManager.Instance.PlayerShip != null)
			{
				foreach (PLShipComponent component in PLEncounterManager.Instance.PlayerShip.MyStats.AllComponents)
				{
					if (component != null && component.ActualSlotType == this.CompType && component.SubType == this.SubType)
					{
						netIDsToRemove.Add(component.NetID);
						removedCount++;
						if (removedCount >= this.AmountNeeded)
						{
							break;
						}
					}
				}
			}
			if (PLEncounterManager.Instance != null && PLEncounterManager.Instance.PlayerShip != null)
			{
				foreach (int netID in netIDsToRemove)
				{
					PLEncounterManager.Instance.PlayerShip.MyStats.RemoveShipComponentByNetID(netID);
				}
			}
		}
	}

	private int GetNumItemsCurrent()
	{
		int count = 0;
		if (PLEncounterManager.Instance != null && PLEncounterManager.Instance.PlayerShip != null)
		{
			foreach (PLShipComponent component in PLEncounterManager.Instance.PlayerShip.MyStats.AllComponents)
			{
				if (component != null && component.ActualSlotType == this.CompType && component.SubType == this.SubType)
				{
					count++;
				}
			}
		}
		return count;
	}

	public override void CheckIfCompleted()
	{
		base.CheckIfCompleted();
		this.AmountCompleted = this.GetNumItemsCurrent();
		this.IsCompleted = (this.AmountCompleted >= this.AmountNeeded);
	}
}
