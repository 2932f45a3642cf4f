/*
 * Repair depot contact whose text and choices are recomputed each frame from MyRepairDepot's
 * target ship. Update turns both repair deals off, then turns them on only when a target is in
 * range, has shields down and is missing at least half a hull point. It labels AutoDeal from
 * PLRepairDepot.GetAutoPurchaseInfo. A repair pick sends OnRepairTargetShip to all peers and
 * ServerRepairHull to the master, and all three choices share one 0.5 s debounce.
 */
using System;
using UnityEngine;

public class PLHailTarget_CustomRepairDepot : PLHailTarget
{
	public PLRepairDepot MyRepairDepot;

	private PLHailChoice_SimpleCustom AutoDealChoice;

	private PLHailChoice_SimpleCustom FixedDealChoice;

	/// <summary>
	/// Time of the last accepted pick; any choice within 0.5 s of it is ignored.
	/// </summary>
	private float LastSelectOptionTime;

	private string CurrentDialogueText = string.Empty;

	public override string GetCurrentDialogueText()
	{
		return this.CurrentDialogueText;
	}

	public override void Start()
	{
		base.Start();
		this.AutoDealChoice = new PLHailChoice_SimpleCustom("AutoDeal", new PLHailChoiceDelegate(this.OnSelectAutoDeal));
		this.FixedDealChoice = new PLHailChoice_SimpleCustom("Repair 50 HULL for 100 Cr", new PLHailChoiceDelegate(this.OnSelectFixedDeal));
		this.m_AllChoices.Add(this.AutoDealChoice);
		this.m_AllChoices.Add(this.FixedDealChoice);
		this.m_AllChoices.Add(new PLHailChoice_SimpleCustom("Install Ship Components", new PLHailChoiceDelegate(this.OnSelectInstallComp)));
	}

	private void OnSelectAutoDeal(bool authority, bool local)
	{
		// Repairs need the authority flag, while the install choice uses the local flag.
		if (Time.time - this.LastSelectOptionTime > 0.5f && authority)
		{
			this.LastSelectOptionTime = Time.time;
			if (this.MyRepairDepot != null && this.MyRepairDepot.TargetShip != null)
			{
				int num = 0;
				int num2 = 0;
				// The first out value is the hull amount and the second the credit cost, passed in
				// that order to ServerRepairHull; nothing is sent for a zero-hull offer.
				PLRepairDepot.GetAutoPurchaseInfo(this.MyRepairDepot.TargetShip, out num2, out num, 2);
				if (num2 > 0)
				{
					this.MyRepairDepot.photonView.RPC("OnRepairTargetShip", PhotonTargets.All, new object[]
					{
						num2
					});
					PLServer.Instance.photonView.RPC("ServerRepairHull", PhotonTargets.MasterClient, new object[]
					{
						this.MyRepairDepot.TargetShip.ShipID,
						num2,
						num
					});
				}
			}
		}
	}

	private void OnSelectFixedDeal(bool authority, bool local)
	{
		if (Time.time - this.LastSelectOptionTime > 0.5f && authority)
		{
			this.LastSelectOptionTime = Time.time;
			// Fixed deal of 50 hull for 100 credits, only while the crew holds at least 100.
			if (this.MyRepairDepot != null && this.MyRepairDepot.TargetShip != null && PLServer.Instance.CurrentCrewCredits >= 100)
			{
				this.MyRepairDepot.photonView.RPC("OnRepairTargetShip", PhotonTargets.All, new object[]
				{
					50
				});
				PLServer.Instance.photonView.RPC("ServerRepairHull", PhotonTargets.MasterClient, new object[]
				{
					this.MyRepairDepot.TargetShip.ShipID,
					50,
					100
				});
			}
		}
	}

	private void OnSelectInstallComp(bool authority, bool local)
	{
		if (Time.time - this.LastSelectOptionTime > 0.5f && local)
		{
			this.LastSelectOptionTime = Time.time;
			PLTabMenu.Instance.TabMenuActive = true;
			PLTabMenu.Instance.CurrentTabIndex = 1;
		}
	}

	public override void Update()
	{
		int num = 0;
		int num2 = 0;
		base.Update();
		// Reset every frame, so the deals stay off unless this frame's checks enable them.
		this.AutoDealChoice.IsAvailable = false;
		this.FixedDealChoice.IsAvailable = false;
		if (this.MyRepairDepot != null && this.MyRepairDepot.TargetShip != null)
		{
			int num3 = 2;
			float num4 = this.MyRepairDepot.TargetShip.MyStats.HullMax - this.MyRepairDepot.TargetShip.MyStats.HullCurrent;
			// Example: 37.3 missing rounds up to 38 and opens the deals; 0.3 missing rounds to 1
			// but fails the 0.5 test, so the hull counts as not needing repair.
			int num5 = (int)Math.Ceiling((double)num4);
			if (this.MyRepairDepot.TargetShip.ShieldIsActive)
			{
				this.CurrentDialogueText = "We can’t repair your ship while your shields are up.";
			}
			else if (num5 > 0 && num4 >= 0.5f)
			{
				num = num5 * num3;
				num = Mathf.Min(num, PLServer.Instance.CurrentCrewCredits);
				num2 = num / num3;
				this.CurrentDialogueText = "Welcome to our humble automated repair service! We offer many services!";
				this.AutoDealChoice.IsAvailable = true;
				this.FixedDealChoice.IsAvailable = true;
			}
			else
			{
				this.CurrentDialogueText = "Your hull doesn’t need repair. However, we can install ship components for you.";
			}
			int num6 = 0;
			int num7 = 0;
			PLRepairDepot.GetAutoPurchaseInfo(this.MyRepairDepot.TargetShip, out num6, out num7, 2);
			// Shows "Fully Repair" when the offer covers the rounded gap, otherwise the partial
			// amount and price; the label updates even while the deal is unavailable.
			if (num6 == num5)
			{
				this.AutoDealChoice.LeftText = "Fully Repair Hull for " + num7 + " Cr";
			}
			else
			{
				this.AutoDealChoice.LeftText = string.Concat(new object[]
				{
					"Repair ",
					num6,
					" HULL for ",
					num7,
					" Cr"
				});
			}
		}
		else
		{
			this.CurrentDialogueText = "We offer ship repair for reasonable prices, although you are not currently in range of our repair lasers.";
		}
	}
}
