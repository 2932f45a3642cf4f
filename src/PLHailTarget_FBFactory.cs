/*
 * Factory contact combining hull repair through MyFactory's repair depot, biscuit resupply and a
 * recipe shop. Each frame Update decides which choices are live from the player ship and the
 * depot, and writes the greeting; repairs are offered only to ships with faction ID 3, shields
 * down and missing hull. All picks share one 0.5 s debounce, with repairs and refills requiring
 * the authority flag and the screens the local flag. Repairs send OnRepairTargetShip to all peers
 * and ServerRepairHull to the master. The bomb refill asks the master through the factory's view,
 * and the crate refill writes the player ship directly.
 */
using System;
using UnityEngine;

public class PLHailTarget_FBFactory : PLHailTarget
{
	public PLFluffyFactory MyFactory;

	public PLShop MyShop;

	private PLHailChoice_SimpleCustom AutoDealChoice;

	private PLHailChoice_SimpleCustom FixedDealChoice;

	private PLHailChoice_SimpleCustom RefillBiscuitBomb;

	private PLHailChoice_SimpleCustom RefillCrates;

	private PLHailChoice_SimpleCustom BuyModules;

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
		this.FixedDealChoice = new PLHailChoice_SimpleCustom("Repair 100 HULL for 100 Cr", new PLHailChoiceDelegate(this.OnSelectFixedDeal));
		this.RefillBiscuitBomb = new PLHailChoice_SimpleCustom("Request Biscuit Bomb refill", new PLHailChoiceDelegate(this.OnSelectRefillBiscuitBomb));
		this.RefillCrates = new PLHailChoice_SimpleCustom("Request Biscuit Crate refill", new PLHailChoiceDelegate(this.OnSelectRefillCrates));
		this.BuyModules = new PLHailChoice_SimpleCustom("Buy New Recipe Modules", new PLHailChoiceDelegate(this.OnBuyRecipes));
		this.m_AllChoices.Add(this.AutoDealChoice);
		this.m_AllChoices.Add(this.FixedDealChoice);
		this.m_AllChoices.Add(this.RefillBiscuitBomb);
		this.m_AllChoices.Add(this.RefillCrates);
		this.m_AllChoices.Add(this.BuyModules);
		this.m_AllChoices.Add(new PLHailChoice_SimpleCustom("Install Ship Components", new PLHailChoiceDelegate(this.OnSelectInstallComp)));
	}

	/// <summary>
	/// True only when the player ship is a PLFluffyShipInfo whose biscuit bomb slot has capacity
	/// and holds no item; any other ship type gives false.
	/// </summary>
	public static bool DoesPlayerShipHaveBBSlotEmpty()
	{
		PLFluffyShipInfo pLFluffyShipInfo = PLEncounterManager.Instance.PlayerShip as PLFluffyShipInfo;
		if (pLFluffyShipInfo != null)
		{
			PLSlot slot = pLFluffyShipInfo.MyStats.GetSlot(ESlotType.E_COMP_BISCUIT_BOMB);
			if (slot.MaxItems > 0 && slot.Count == 0)
			{
				return true;
			}
		}
		return false;
	}

	private void OnSelectRefillBiscuitBomb(bool authority, bool local)
	{
		// The debounce is stamped before the empty-slot check, so a refused request still blocks
		// other picks for 0.5 s.
		if (Time.time - this.LastSelectOptionTime > 0.5f && authority && PLServer.Instance != null && PLServer.Instance.BiscuitBombAvailable)
		{
			this.LastSelectOptionTime = Time.time;
			if (PLHailTarget_FBFactory.DoesPlayerShipHaveBBSlotEmpty())
			{
				this.MyFactory.photonView.RPC("GiveBiscuitBombToPlayerShip", PhotonTargets.MasterClient, new object[0]);
			}
		}
	}

	private void OnBuyRecipes(bool authority, bool local)
	{
		if (Time.time - this.LastSelectOptionTime > 0.5f && local)
		{
			this.LastSelectOptionTime = Time.time;
			PLTabMenu.Instance.ItemShopMenu.SetTraderInfo(this.MyShop);
		}
	}

	private void OnSelectRefillCrates(bool authority, bool local)
	{
		if (Time.time - this.LastSelectOptionTime > 0.5f && authority)
		{
			this.LastSelectOptionTime = Time.time;
			PLFluffyShipInfo pLFluffyShipInfo = PLEncounterManager.Instance.PlayerShip as PLFluffyShipInfo;
			if (pLFluffyShipInfo != null)
			{
				// Refills to the maximum by writing this peer's ship object directly.
				pLFluffyShipInfo.FBCrateSupply = pLFluffyShipInfo.FBCrateSupplyMax;
			}
		}
	}

	private void OnSelectAutoDeal(bool authority, bool local)
	{
		if (Time.time - this.LastSelectOptionTime > 0.5f && authority)
		{
			this.LastSelectOptionTime = Time.time;
			if (this.MyFactory.MyRepairDepot != null && this.MyFactory.MyRepairDepot.TargetShip != null)
			{
				int num = 0;
				int num2 = 0;
				// Works like the depot's auto deal but passes 1 as the last argument; the outputs
				// are hull amount, then credit cost.
				PLRepairDepot.GetAutoPurchaseInfo(this.MyFactory.MyRepairDepot.TargetShip, out num2, out num, 1);
				if (num2 > 0)
				{
					this.MyFactory.MyRepairDepot.photonView.RPC("OnRepairTargetShip", PhotonTargets.All, new object[]
					{
						num2
					});
					PLServer.Instance.photonView.RPC("ServerRepairHull", PhotonTargets.MasterClient, new object[]
					{
						this.MyFactory.MyRepairDepot.TargetShip.ShipID,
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
			// Fixed deal of 100 hull for 100 credits, only while the crew holds at least 100.
			if (this.MyFactory.MyRepairDepot != null && this.MyFactory.MyRepairDepot.TargetShip != null && PLServer.Instance.CurrentCrewCredits >= 100)
			{
				this.MyFactory.MyRepairDepot.photonView.RPC("OnRepairTargetShip", PhotonTargets.All, new object[]
				{
					100
				});
				PLServer.Instance.photonView.RPC("ServerRepairHull", PhotonTargets.MasterClient, new object[]
				{
					this.MyFactory.MyRepairDepot.TargetShip.ShipID,
					100,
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
		this.AutoDealChoice.IsAvailable = false;
		this.FixedDealChoice.IsAvailable = false;
		PLFluffyShipInfo pLFluffyShipInfo = PLEncounterManager.Instance.PlayerShip as PLFluffyShipInfo;
		// The crate refill is live while supply is below maximum; a ship that is not a
		// PLFluffyShipInfo gets neither refill.
		this.RefillCrates.IsAvailable = (pLFluffyShipInfo != null && pLFluffyShipInfo.FBCrateSupply < pLFluffyShipInfo.FBCrateSupplyMax);
		this.RefillBiscuitBomb.IsAvailable = (pLFluffyShipInfo != null && PLServer.Instance.BiscuitBombAvailable && PLHailTarget_FBFactory.DoesPlayerShipHaveBBSlotEmpty());
		if (this.MyFactory.MyRepairDepot != null && this.MyFactory.MyRepairDepot.TargetShip != null)
		{
			int num3 = 2;
			float num4 = this.MyFactory.MyRepairDepot.TargetShip.MyStats.HullMax - this.MyFactory.MyRepairDepot.TargetShip.MyStats.HullCurrent;
			// Example: 12.2 missing rounds up to 13; the deals open only when that is positive and
			// the raw gap is at least 0.5.
			int num5 = (int)Math.Ceiling((double)num4);
			// Any faction ID other than 3 is refused before shields or hull are checked.
			if (this.MyFactory.MyRepairDepot.TargetShip.FactionID != 3)
			{
				this.CurrentDialogueText = "We can only repair ships registered to the FB Company";
			}
			else if (this.MyFactory.MyRepairDepot.TargetShip.ShieldIsActive)
			{
				this.CurrentDialogueText = "We can’t repair your ship while your shields are up.";
			}
			else if (num5 > 0 && num4 >= 0.5f)
			{
				num = num5 * num3;
				num = Mathf.Min(num, PLServer.Instance.CurrentCrewCredits);
				num2 = num / num3;
				this.CurrentDialogueText = "Welcome to FB ship services! We can refill your biscuit bomb and biscuit crates!";
				this.AutoDealChoice.IsAvailable = true;
				this.FixedDealChoice.IsAvailable = true;
			}
			else
			{
				this.CurrentDialogueText = "Your hull doesn’t need repair. However, we can install ship components for you.";
			}
			int num6 = 0;
			int num7 = 0;
			PLRepairDepot.GetAutoPurchaseInfo(this.MyFactory.MyRepairDepot.TargetShip, out num6, out num7, 1);
			// Shows "Fully Repair" when the offer covers the rounded gap; the label is set even
			// while the deal is off.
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
			this.CurrentDialogueText = "We offer ship repair to FB ships for reasonable prices, although you are not currently in range of our repair lasers.";
		}
	}
}
