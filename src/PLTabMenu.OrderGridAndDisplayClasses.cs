/*
 * Runs the order menu, which stays open only while the order_menu button is held. It shows a
 * captain-order grid, an alert-level grid, equipment slot buttons and food buttons, and it holds
 * the handlers those buttons call. Equipment button k stands for equip slot k of the local
 * player's inventory. Food button l stands for entry l of a cached food list, sorted by heal
 * amount. That list is rebuilt at most every three seconds, or at once after a food item is used.
 * The serializable nested classes group the UI references for single display rows.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class PLTabMenu : MonoBehaviour
{
	private void UpdateOrderGrid()
	{
		bool flag = PLNetworkManager.Instance.LocalPlayer != null && PLInput.Instance.GetButton(PLInput.EInputActionName.order_menu);
		// The root's active state and the opening steps run only on a change, so the tab menu
		// toggle and the initial button selection happen once per opening.
		if (this.OrderDisplayRoot.gameObject.activeSelf != flag)
		{
			this.OrderDisplayRoot.gameObject.SetActive(flag);
			if (flag && this.OrderDisplay_EquipmentButtons[0] != null)
			{
				this.OnToggleTabMenu();
				PLInput.Instance.SetSelectedGameObject(this.OrderDisplay_EquipmentButtons[0].gameObject, 5f);
			}
		}
		// The cached flag keeps the open sound to the frame where the menu goes from closed to
		// open.
		if (!this.cachedIsDisplayingOrderMenu && flag)
		{
			PLMusic.PostEvent("play_sx_playermenu_open", base.gameObject);
		}
		this.cachedIsDisplayingOrderMenu = flag;
		for (int i = 0; i < this.CaptainOrderGridButtons.Length; i++)
		{
			// The button of the current captain order is white and the rest are grey.
			Color color = Color.grey;
			if (PLServer.Instance != null && PLServer.Instance.CaptainsOrdersID == i)
			{
				color = Color.white;
			}
			// ColorBlock is a struct, so a change to the cached copy has no effect until it is
			// assigned back to the button. It is assigned only when the colour really differs.
			if (color != this.CaptainOrderGridButtons_CBs[i].normalColor)
			{
				this.CaptainOrderGridButtons_CBs[i].normalColor = color;
				this.CaptainOrderGridButtons[i].colors = this.CaptainOrderGridButtons_CBs[i];
			}
			PLGlobal.SafeLabelSetText(this.CaptainOrderGridLabels[i], PLInGameUI.Instance.GetTextOfCaptainOrderID(i));
		}
		for (int j = 0; j < this.CaptainAlertGridButtons.Length; j++)
		{
			// The button of the ship's current alert level gets a colour multiplier of 1; the
			// others get 0.5.
			float num = 0.5f;
			if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.AlertLevel == j)
			{
				num = 1f;
			}
			if (num != this.CaptainAlertGridButtons_CBs[j].colorMultiplier)
			{
				this.CaptainAlertGridButtons_CBs[j].colorMultiplier = num;
				this.CaptainAlertGridButtons[j].colors = this.CaptainAlertGridButtons_CBs[j];
			}
		}
		if (PLNetworkManager.Instance.LocalPlayer != null)
		{
			PLPawnInventory myInventory = PLNetworkManager.Instance.LocalPlayer.MyInventory;
			if (myInventory != null)
			{
				for (int k = 0; k < this.OrderDisplay_EquipmentButtons.Length; k++)
				{
					// The label array is created on first use, and each label is found once among
					// the button's children, inactive ones included.
					if (this.OrderDisplay_EquipmentLabels == null)
					{
						this.OrderDisplay_EquipmentLabels = new Text[this.OrderDisplay_EquipmentButtons.Length];
					}
					if (this.OrderDisplay_EquipmentLabels[k] == null)
					{
						this.OrderDisplay_EquipmentLabels[k] = this.OrderDisplay_EquipmentButtons[k].GetComponentInChildren<Text>(true);
					}
					PLPawnItem itemAtEquipID = myInventory.GetItemAtEquipID(k);
					// An empty slot disables its button and blanks its label.
					this.OrderDisplay_EquipmentButtons[k].interactable = (itemAtEquipID != null);
					if (itemAtEquipID != null)
					{
						this.OrderDisplay_EquipmentLabels[k].text = itemAtEquipID.GetItemName();
					}
					else
					{
						this.OrderDisplay_EquipmentLabels[k].text = string.Empty;
					}
				}
				// Rebuilds the food cache when it is over three seconds old: a build at 10.0 s is
				// next redone on the first frame after 13.0 s.
				if (Time.time - this.LastSetupTime_sortedFoodFromLocalPlayer > 3f)
				{
					this.LastSetupTime_sortedFoodFromLocalPlayer = Time.time;
					this.sortedFoodFromLocalPlayer.Clear();
					foreach (PLPawnItem plpawnItem in myInventory.AllItems)
					{
						if (plpawnItem != null && plpawnItem.PawnItemType == EPawnItemType.E_FOOD)
						{
							this.sortedFoodFromLocalPlayer.Add(plpawnItem);
						}
					}
					this.sortedFoodFromLocalPlayer.Sort(new Comparison<PLPawnItem>(this.SortFoodByHealAmt));
				}
				for (int l = 0; l < this.OrderDisplay_FoodButtons.Length; l++)
				{
					if (this.OrderDisplay_FoodLabels == null)
					{
						this.OrderDisplay_FoodLabels = new Text[this.OrderDisplay_FoodButtons.Length];
					}
					if (this.OrderDisplay_FoodLabels[l] == null)
					{
						this.OrderDisplay_FoodLabels[l] = this.OrderDisplay_FoodButtons[l].GetComponentInChildren<Text>(true);
					}
					PLPawnItem_Food plpawnItem_Food = null;
					// Buttons beyond the number of cached foods are disabled and blanked.
					if (this.sortedFoodFromLocalPlayer.Count > l)
					{
						plpawnItem_Food = (this.sortedFoodFromLocalPlayer[l] as PLPawnItem_Food);
					}
					this.OrderDisplay_FoodButtons[l].interactable = (plpawnItem_Food != null);
					if (plpawnItem_Food != null)
					{
						this.OrderDisplay_FoodLabels[l].text = plpawnItem_Food.GetItemName();
						// The "0" format shows the heal amount rounded to a whole number.
						this.OrderDisplay_FoodButtons_HealAmtLabel[l].text = plpawnItem_Food.HealAmt.ToString("0");
					}
					else
					{
						this.OrderDisplay_FoodLabels[l].text = string.Empty;
						this.OrderDisplay_FoodButtons_HealAmtLabel[l].text = string.Empty;
					}
				}
			}
		}
	}

	/// <summary>
	/// Compares b to a so that higher HealAmt comes first (50 before 20). If either item is not
	/// food, the order falls back to ascending NetID.
	/// </summary>
	public int SortFoodByHealAmt(PLPawnItem a, PLPawnItem b)
	{
		PLPawnItem_Food plpawnItem_Food = a as PLPawnItem_Food;
		PLPawnItem_Food plpawnItem_Food2 = b as PLPawnItem_Food;
		if (plpawnItem_Food != null && plpawnItem_Food2 != null)
		{
			return plpawnItem_Food2.HealAmt.CompareTo(plpawnItem_Food.HealAmt);
		}
		return a.NetID.CompareTo(b.NetID);
	}

	/// <summary>
	/// Sets the slot and the item at once for the first item in that slot. A non-master client also
	/// queues the change to the master. If no item is in the slot, nothing happens.
	/// </summary>
	public void SelectEquipmentFromOrderMenu(int inEquipID)
	{
		if (PLNetworkManager.Instance.LocalPlayer != null)
		{
			foreach (PLPawnItem plpawnItem in PLNetworkManager.Instance.LocalPlayer.MyInventory.AllItems)
			{
				if (plpawnItem != null && plpawnItem.EquipID == inEquipID)
				{
					PLNetworkManager.Instance.LocalPlayer.MyInventory.ActiveItemEquipID = inEquipID;
					PLNetworkManager.Instance.LocalPlayer.MyInventory.ActiveItem = plpawnItem;
					if (!PhotonNetwork.isMasterClient)
					{
						PLServer.Instance.QueueRPC("PlayerChangeActivePawnItem", PhotonTargets.MasterClient, new object[]
						{
							PLNetworkManager.Instance.LocalPlayer.GetPlayerID(),
							PLNetworkManager.Instance.LocalPlayer.MyInventory.ActiveItemEquipID
						});
						break;
					}
					break;
				}
			}
		}
	}

	public void SelectFoodFromOrderMenu(int inID)
	{
		if (PLNetworkManager.Instance.LocalPlayer != null && this.sortedFoodFromLocalPlayer.Count > inID)
		{
			PLPawnItem plpawnItem = this.sortedFoodFromLocalPlayer[inID];
			if (plpawnItem != null && plpawnItem.AvailableActions.Count > 0)
			{
				// Sends the food item's first available action to all clients.
				PLNetworkManager.Instance.LocalPlayer.MyInventory.photonView.RPC("ItemOnAction", PhotonTargets.All, new object[]
				{
					plpawnItem.NetID,
					plpawnItem.AvailableActions[0]
				});
				// Zeroing the timestamp makes the next UpdateOrderGrid rebuild the food list, so
				// the eaten item leaves the buttons.
				this.LastSetupTime_sortedFoodFromLocalPlayer = 0f;
			}
		}
	}

	public int CurrentFramerate()
	{
		return this.m_CurrentFPS;
	}

	public void BotInvResetClicked()
	{
		// Points the inventory view back to the local player.
		this.TargetPlayerInventory = PLNetworkManager.Instance.LocalPlayer;
	}

	public void BotInvClicked(int id)
	{
		// Ignores ids outside playerForBotBtnID and empty entries.
		if (!(PLServer.Instance != null) || this.playerForBotBtnID.Length <= id || id < 0 || !(this.playerForBotBtnID[id] != null))
		{
			return;
		}
		// The target changes only if the button's player is still in the server's player list.
		foreach (PLPlayer a in PLServer.Instance.AllPlayers)
		{
			if (!(a != null))
			{
				continue;
			}
			if (a == this.playerForBotBtnID[id])
			{
				this.TargetPlayerInventory = a;
			}
		}
	}

	[Serializable]
	public class ShipComponentDisplay
	{
		public PLSlot Slot;

		public int SlotIndex;

		public PLShipComponent Component;

		public Image Image;

		public Button Button;
	}

	[Serializable]
	public class ShipSlotTitleDisplay
	{
		public bool Processed;

		public PLSlot Slot;

		public Text Title;
	}

	[Serializable]
	public class PawnItemDisplay
	{
		public PLPawnItem Item;

		public Image Image;

		public Button Button;

		public Text Name;
	}

	[Serializable]
	public class TalentDisplay
	{
		public PLPlayer Player;

		public ETalents MyType;

		public Text Name;

		public Text Desc;

		public Image BG;

		public Image[] Ranks;
	}

	[Serializable]
	public class MissionDisplay
	{
		public PLMissionBase Mission;

		public Image BG;

		public Text Name;

		public Text Desc;
	}

	[Serializable]
	public class PrioritiesDisplay
	{
		public PLPlayer Player;

		public AIPriority AIPriority;

		public int PriorityType;

		public Text Name;

		public Text Priority;

		public Text ClassSpecific;

		public Image BG;

		public int RenderedBeforeCount;

		public int Depth;
	}

	[Serializable]
	public class ProgramMetadataDisplay
	{
		public GameObject Root;

		public Text Name;

		public Button[] PriorityBtns;

		public Image[] PriorityImages;

		public byte Program;
	}

	[Serializable]
	public class MetadataDisplay
	{
		public PLPriorityMetadata Data;

		public RectTransform Root;

		public Text Name;

		public Text DataText;

		public Image ToggleImage;
	}

	/// <summary>
	/// SavedTime holds the saved file's time, shown next to its name.
	/// </summary>
	[Serializable]
	public class AIFileDisplay
	{
		public string FileName;

		public Transform Root;

		public DateTime SavedTime;

		public Text NameLabel;

		public Text TimeLabel;

		public Button DeleteBtn;
	}

	[Serializable]
	public class PriorityOverrideDisplay
	{
		public PLAIPriorityOverride Override;

		public int PriorityIndex;

		public GameObject Root;

		public Text OverrideName;

		public Image[] PriorityImages;

		public Button Up;

		public Button Down;

		public Button Delete;

		public Button EditX;

		public Button Invert;

		public InputField InputField;

		public bool Extended;
	}

	/// <summary>
	/// Plus and minus handlers of a float metadata row: each click moves the value by its step.
	/// </summary>
	public class FloatMetadataButtons
	{
		public PLPriorityMetadata_Float mdFloat;

		public void OnPlusClicked()
		{
			this.mdFloat.SetData(this.mdFloat.Data + this.mdFloat.StepSize);
		}

		public void OnMinusClicked()
		{
			this.mdFloat.SetData(this.mdFloat.Data - this.mdFloat.StepSize);
		}
	}

	/// <summary>
	/// Plus and minus handlers of a float range metadata row: each click moves the value by its step
	/// and keeps it within Min and Max.
	/// </summary>
	public class FloatRangeMetadataButtons
	{
		public PLPriorityMetadata_FloatRange mdFloatRange;

		public void OnPlusClicked()
		{
			// Clamped, so Data 9.5 with a step of 1 and Max 10 becomes 10.
			this.mdFloatRange.SetData(Mathf.Clamp(this.mdFloatRange.Data + this.mdFloatRange.StepSize, this.mdFloatRange.Min, this.mdFloatRange.Max));
		}

		public void OnMinusClicked()
		{
			this.mdFloatRange.SetData(Mathf.Clamp(this.mdFloatRange.Data - this.mdFloatRange.StepSize, this.mdFloatRange.Min, this.mdFloatRange.Max));
		}
	}
}
