/*
 * Builds and refreshes the warp station's hail menu. The menu holds a cancel-with-refund choice
 * and one align choice per other sector in the long-range warp network, with the align choices
 * sorted by the sector ID they carry. Update rebuilds the list from the current hub sector, but
 * only when the ship is not warping and the network count has changed. After the first build,
 * align choices are enabled only while no sector is targeted, and cancel only while a target
 * exists and a refund is allowed. The choice handlers send requests by RPC to the master client.
 */
using System;
using System.Collections.Generic;
using Photon;
using UnityEngine;

public class PLHailTarget_WarpStation : PLHailTarget
{
	public override void Start()
	{
		base.Start();
	}

	private void OnAlignToSector(int inSectorID, bool authority, bool local)
	{
		// Both handlers share LastButtonClickTime, so a click within 0.3 s of any accepted click
		// is dropped, and clicks without authority are ignored.
		if (Time.time - this.LastButtonClickTime > 0.3f && authority)
		{
			this.LastButtonClickTime = Time.time;
			this.MyStation.photonView.RPC("SetTargetedSectorID", PhotonTargets.MasterClient, new object[]
			{
				inSectorID,
				true
			});
		}
	}

	private void OnCancel(bool authority, bool local)
	{
		if (Time.time - this.LastButtonClickTime > 0.3f && authority)
		{
			this.LastButtonClickTime = Time.time;
			this.MyStation.photonView.RPC("RefundTarget", PhotonTargets.MasterClient, new object[0]);
		}
	}

	/// <summary>
	/// Counts network sectors other than the current one. Update compares this count with
	/// NumSectors_LastInit to decide whether a rebuild is needed.
	/// </summary>
	private int CalculateLongRangeSectorCount(PLSectorInfo currentSectorInfo)
	{
		int count = 0;
		foreach (PLSectorInfo sector in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			if (sector != currentSectorInfo && sector.IsPartOfLongRangeWarpNetwork)
			{
				count++;
			}
		}
		return count;
	}

	public override void Update()
	{
		base.Update();
		if (PLEncounterManager.Instance.PlayerShip != null && PLGlobal.Instance.Galaxy != null && PLServer.Instance != null)
		{
			// Retries at most every 3 seconds, but every frame while no align choice exists yet.
			if (Time.time - this.LastInitAttemptTime > 3f || this.AlignChoices.Count == 0)
			{
				this.LastInitAttemptTime = Time.time;
				// Stays -1 while the ship is warping or the server reports no hub, which skips the
				// rebuild.
				int hubID = -1;
				if (!PLEncounterManager.Instance.PlayerShip.InWarp && PLServer.Instance.GetCurrentHubID() != -1)
				{
					hubID = PLServer.Instance.GetCurrentHubID();
				}
				if (hubID != -1 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(hubID))
				{
					PLSectorInfo currentSector = PLGlobal.Instance.Galaxy.AllSectorInfos[hubID];
					if (currentSector != null)
					{
						int sectorCount = this.CalculateLongRangeSectorCount(currentSector);
						// NumSectors_LastInit starts at 0, so if no other sector is in the
						// network, nothing is built, HasInitChoices stays false and the check
						// repeats every frame.
						if (this.NumSectors_LastInit != sectorCount)
						{
							this.HasInitChoices = true;
							this.NumSectors_LastInit = sectorCount;
							this.m_AllChoices.Clear();
							this.AlignChoices.Clear();
							// Cancel is added first, so it heads m_AllChoices ahead of the align
							// choices.
							this.CancelChoice = new PLHailChoice_SimpleCustom("Cancel Alignment (Refund)", new PLHailChoiceDelegate(this.OnCancel));
							this.m_AllChoices.Add(this.CancelChoice);
							foreach (PLSectorInfo sector in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
							{
								if (sector != currentSector && sector.IsPartOfLongRangeWarpNetwork)
								{
									// The price is baked into the label text, so it only changes
									// on the next rebuild.
									PLHailChoice_SimpleCustomData choice = new PLHailChoice_SimpleCustomData("Align to " + sector.Name + " (Price: " + this.MyStation.GetPriceForSectorID(sector.ID).ToString() + " Cr)", new PLHailChoiceDelegateData(this.OnAlignToSector), sector.ID);
									this.AlignChoices.Add(choice);
								}
							}
							this.AlignChoices.Sort((PLHailChoice_SimpleCustomData first, PLHailChoice_SimpleCustomData second) => first.GetData().CompareTo(second.GetData()));
							foreach (PLHailChoice_SimpleCustomData alignChoice in this.AlignChoices)
							{
								this.m_AllChoices.Add(alignChoice);
							}
						}
					}
				}
			}
		}
		if (this.HasInitChoices)
		{
			foreach (PLHailChoice_SimpleCustomData choice in this.AlignChoices)
			{
				// -1 means no targeted sector, so aligning is offered only until a target is set.
				choice.IsAvailable = (this.MyStation.TargetedWarpSectorID == -1);
			}
			this.CancelChoice.IsAvailable = (this.MyStation.TargetedWarpSectorID != -1 && this.MyStation.RefundAvailable);
		}
	}

	public PLWarpStation MyStation;

	private List<PLHailChoice_SimpleCustomData> AlignChoices = new List<PLHailChoice_SimpleCustomData>();

	private PLHailChoice_SimpleCustom CancelChoice;

	private bool HasInitChoices;

	private int NumSectors_LastInit;

	private float LastInitAttemptTime;

	private float LastButtonClickTime;
}
