/*
 * Draws a ship's component loadout as a grid of slot icons, or as a text table of its stats, and
 * turns mouse drags between slot cells into component moves. Draw runs each GUI frame. It first
 * resolves a drop using the hover slot and index recorded by the previous frame's grid pass, then
 * clears them, draws the tab buttons, and redraws inside a scroll view whose content size comes
 * from the layout cursor left by the last grid. DrawGrid and DrawSlotItems share the x and y
 * cursor fields, laying out one block per slot type and stacking the blocks into columns. Each
 * change is applied locally through the server object and, on a client that is not the master, is
 * also sent to the master client by RPC.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR;

public class PLEditComponentMenu : PLMenu
{
	/// <summary>
	/// Refreshes the edited ship's derived stats every frame so the Stats tab shows current values;
	/// skipped while no ship or stats are assigned.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if (this.m_Ship != null && this.m_Ship.MyStats != null)
		{
			this.m_Ship.MyStats.Update();
		}
	}

	/// <summary>
	/// Lays out label and value pairs top to bottom, using num as a running vertical offset: 20 per
	/// row and 40 before each new heading. Labels start at the margin and values are drawn 260 to
	/// the right. Several values are rescaled for display; for example, a HullArmor of 0.4 shows as
	/// 100 (0.4 × 250) and a WarpRange of 0.35 shows as 35.0.
	/// </summary>
	private void DrawShipStats(Rect inDrawArea, PLShipInfoBase inShipInfo)
	{
		float num = 0f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "HULL STATS", PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 20f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "\tIntegrity", PLGlobal.Instance.guiStyleMenuSmallLabel);
		// The "0" format rounds to a whole number, so a HullMax of 1234.6 displays as 1235.
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin + 260f, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), inShipInfo.MyStats.HullMax.ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 20f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "\tArmor", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin + 260f, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), (inShipInfo.MyStats.HullArmor * 250f).ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 40f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "SHIELD STATS", PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 20f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "\tIntegrity", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin + 260f, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), inShipInfo.MyStats.ShieldsMax.ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 20f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "\tCharge Rate", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin + 260f, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), inShipInfo.MyStats.ShieldsChargeRate.ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 40f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "CPU STATS", PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 20f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "\tShield Coprocessor", PLGlobal.Instance.guiStyleMenuSmallLabel);
		// ComputingPower is indexed directly at 1 and 2, so the array must hold at least three
		// entries or this throws.
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin + 260f, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), inShipInfo.MyStats.ComputingPower[1].ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 20f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "\tCyber Defense", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin + 260f, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), inShipInfo.MyStats.ComputingPower[2].ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 40f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "OTHER STATS", PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 20f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "\tO2 Fill Rate", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin + 260f, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), inShipInfo.MyStats.OxygenRefillRate.ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 20f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "\tMax Thrust", PLGlobal.Instance.guiStyleMenuSmallLabel);
		// Max Thrust and the later Thrust row both read ThrustOutputMax, scaled by 10 here and by
		// 100 there, so a value of 2.5 shows as 25 and 250.
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin + 260f, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), (inShipInfo.MyStats.ThrustOutputMax * 10f).ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 20f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "\tWarp Charge Rate", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin + 260f, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), inShipInfo.MyStats.WarpChargeRate.ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 20f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "\tWarp Range", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin + 260f, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), (inShipInfo.MyStats.WarpRange * 100f).ToString("0.0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 20f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "\tMass", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin + 260f, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), inShipInfo.MyStats.Mass.ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 20f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "\tThrust", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin + 260f, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), (inShipInfo.MyStats.ThrustOutputMax * 100f).ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		num += 20f;
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), "\tInertia Thrust", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + this.borderMargin + 260f, inDrawArea.y + this.borderMargin + num, inDrawArea.width, 120f), (inShipInfo.MyStats.InertiaThrustOutputMax * 100f).ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
	}

	/// <summary>
	/// Order matters here. The drop is resolved before HoverSlot is cleared, because HoverSlot and
	/// HoverSlotIndex still hold what the previous frame's DrawSlotItems pass recorded. Only after
	/// that are they reset and refilled by this frame's grid pass, which the tooltip step then
	/// reads.
	/// </summary>
	public override void Draw(bool inputEnabled = true)
	{
		// Unlike Update, this dereferences m_Ship and its stats without a check, so Ship must be
		// assigned before the menu is drawn.
		this.m_Ship.MyStats.Update();
		base.Draw(inputEnabled);
		// flag becomes true when any sensor object of the player ship allows component editing.
		// With it, every slot type can be edited; without it, only cargo components dropped on
		// cargo or airlock slots are handled.
		bool flag = false;
		if (PLEncounterManager.Instance.PlayerShip != null)
		{
			List<PLSensorObject> allSensorObjects = PLEncounterManager.Instance.PlayerShip.GetAllSensorObjects();
			foreach (PLSensorObject plsensorObject in allSensorObjects)
			{
				if (plsensorObject != null && plsensorObject.AllowsComponentEditing)
				{
					flag = true;
					break;
				}
			}
		}
		// A drop happens on the first frame the click button is no longer held while a component
		// is being dragged.
		if (!PLInput.Instance.GetButton(PLInput.EInputActionName.click) && this.DraggingComponent != null)
		{
			if (this.HoverSlot != null)
			{
				// Despite its name, this variable ends up holding the component already at the
				// target index, not the dragged one. It stays null when the target cell is empty.
				PLShipComponent draggingComponent = null;
				foreach (PLShipComponent plshipComponent in this.HoverSlot)
				{
					if (plshipComponent.SortID == this.HoverSlotIndex)
					{
						draggingComponent = plshipComponent;
						break;
					}
				}
				// A move requires the local player's class ID to be 0, plus either the editing
				// flag or a cargo component being dropped onto a cargo or airlock slot.
				if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 && (flag || ((this.HoverSlot.Type == ESlotType.E_COMP_CARGO || this.HoverSlot.Type == ESlotType.E_COMP_AIRLOCK) && this.DraggingComponent.SlotType == ESlotType.E_COMP_CARGO)))
				{
					if (draggingComponent != null && this.CanEdit)
					{
						// Target occupied and of the same slot type as the dragged component: the
						// two SortIDs are swapped, so items at indices 2 and 4 trade places.
						if (this.HoverSlot.Type == this.DraggingComponent.SlotType)
						{
							int sortID = draggingComponent.SortID;
							draggingComponent.SortID = this.DraggingComponent.SortID;
							this.DraggingComponent.SortID = sortID;
							// The swap is already done locally; a non-master client also asks the
							// master to apply each new SortID, with one RPC per component.
							if (!PhotonNetwork.isMasterClient)
							{
								PLServer.Instance.photonView.RPC("CaptainChangeItemSortID", PhotonTargets.MasterClient, new object[]
								{
									this.Ship.ShipID,
									draggingComponent.NetID,
									draggingComponent.SortID
								});
								PLServer.Instance.photonView.RPC("CaptainChangeItemSortID", PhotonTargets.MasterClient, new object[]
								{
									this.Ship.ShipID,
									this.DraggingComponent.NetID,
									this.DraggingComponent.SortID
								});
							}
						}
						else if (this.HoverSlot.Type != ESlotType.E_COMP_CARGO && this.DraggingComponent.SlotType == ESlotType.E_COMP_CARGO && this.DraggingComponent.ActualSlotType == draggingComponent.ActualSlotType)
						{
							// Reached when a cargo component is dropped on an occupied non-cargo
							// slot whose occupant has the same actual type. Both sort IDs are
							// reset, the occupant takes the dragged item's visual slot, and the
							// dragged item takes the target slot type, so the two trade places
							// between cargo and the equipped slot.
							PLServer.Instance.ResetItemSortID(this.m_Ship.ShipID, draggingComponent.NetID);
							PLServer.Instance.ResetItemSortID(this.m_Ship.ShipID, this.DraggingComponent.NetID);
							PLServer.Instance.CaptainChangeItemVisualSlot(this.m_Ship.ShipID, draggingComponent.NetID, (int)this.DraggingComponent.VisualSlotType);
							PLServer.Instance.CaptainChangeItemVisualSlot(this.m_Ship.ShipID, this.DraggingComponent.NetID, (int)this.HoverSlot.Type);
							if (!PhotonNetwork.isMasterClient)
							{
								PLServer.Instance.photonView.RPC("ResetItemSortID", PhotonTargets.MasterClient, new object[]
								{
									this.m_Ship.ShipID,
									draggingComponent.NetID
								});
								PLServer.Instance.photonView.RPC("ResetItemSortID", PhotonTargets.MasterClient, new object[]
								{
									this.m_Ship.ShipID,
									this.DraggingComponent.NetID
								});
								PLServer.Instance.photonView.RPC("CaptainChangeItemVisualSlot", PhotonTargets.MasterClient, new object[]
								{
									this.m_Ship.ShipID,
									draggingComponent.NetID,
									(int)this.DraggingComponent.VisualSlotType
								});
								PLServer.Instance.photonView.RPC("CaptainChangeItemVisualSlot", PhotonTargets.MasterClient, new object[]
								{
									this.m_Ship.ShipID,
									this.DraggingComponent.NetID,
									(int)this.HoverSlot.Type
								});
							}
						}
						else if (this.HoverSlot.Type == ESlotType.E_COMP_CARGO && this.DraggingComponent.SlotType != ESlotType.E_COMP_CARGO && this.DraggingComponent.ActualSlotType == draggingComponent.ActualSlotType)
						{
							// The reverse of the previous case: an equipped component dropped on
							// an occupied cargo cell swaps with a cargo component of the same
							// actual type. The dragged item moves to cargo and the occupant moves
							// to the dragged item's slot type.
							PLServer.Instance.ResetItemSortID(this.m_Ship.ShipID, draggingComponent.NetID);
							PLServer.Instance.ResetItemSortID(this.m_Ship.ShipID, this.DraggingComponent.NetID);
							PLServer.Instance.CaptainChangeItemVisualSlot(this.m_Ship.ShipID, this.DraggingComponent.NetID, (int)this.HoverSlot.Type);
							PLServer.Instance.CaptainChangeItemVisualSlot(this.m_Ship.ShipID, draggingComponent.NetID, (int)this.DraggingComponent.SlotType);
							if (!PhotonNetwork.isMasterClient)
							{
								PLServer.Instance.photonView.RPC("ResetItemSortID", PhotonTargets.MasterClient, new object[]
								{
									this.m_Ship.ShipID,
									draggingComponent.NetID
								});
								PLServer.Instance.photonView.RPC("ResetItemSortID", PhotonTargets.MasterClient, new object[]
								{
									this.m_Ship.ShipID,
									this.DraggingComponent.NetID
								});
								PLServer.Instance.photonView.RPC("CaptainChangeItemVisualSlot", PhotonTargets.MasterClient, new object[]
								{
									this.m_Ship.ShipID,
									this.DraggingComponent.NetID,
									(int)this.HoverSlot.Type
								});
								PLServer.Instance.photonView.RPC("CaptainChangeItemVisualSlot", PhotonTargets.MasterClient, new object[]
								{
									this.m_Ship.ShipID,
									draggingComponent.NetID,
									(int)this.DraggingComponent.SlotType
								});
							}
						}
					}
					else if (this.HoverSlot.Type != ESlotType.E_COMP_CARGO && this.HoverSlot.Type == this.DraggingComponent.ActualSlotType && this.CanEdit)
					{
						// Reached for an empty target in the component's own non-cargo slot type.
						// If the component currently shows elsewhere, such as in cargo, its visual
						// slot is first restored to its actual type; then it takes the hovered
						// index.
						if (this.DraggingComponent.ActualSlotType != this.DraggingComponent.VisualSlotType)
						{
							PLServer.Instance.CaptainChangeItemVisualSlot(this.m_Ship.ShipID, this.DraggingComponent.NetID, (int)this.DraggingComponent.ActualSlotType);
							if (!PhotonNetwork.isMasterClient)
							{
								PLServer.Instance.photonView.RPC("CaptainChangeItemVisualSlot", PhotonTargets.MasterClient, new object[]
								{
									this.m_Ship.ShipID,
									this.DraggingComponent.NetID,
									(int)this.DraggingComponent.ActualSlotType
								});
							}
						}
						this.DraggingComponent.SortID = this.HoverSlotIndex;
						if (!PhotonNetwork.isMasterClient)
						{
							PLServer.Instance.photonView.RPC("CaptainChangeItemSortID", PhotonTargets.MasterClient, new object[]
							{
								this.Ship.ShipID,
								this.DraggingComponent.NetID,
								this.DraggingComponent.SortID
							});
						}
					}
					else if (this.HoverSlot.Type == ESlotType.E_COMP_CARGO && this.DraggingComponent.ActualSlotType != ESlotType.E_COMP_HULL && this.CanEdit)
					{
						// Reached for an empty cargo cell, for any component except a hull. An
						// equipped component (visual type equal to actual type) is moved to cargo;
						// one already shown elsewhere only changes index.
						if (this.DraggingComponent.ActualSlotType == this.DraggingComponent.VisualSlotType)
						{
							PLServer.Instance.CaptainChangeItemVisualSlot(this.m_Ship.ShipID, this.DraggingComponent.NetID, (int)this.HoverSlot.Type);
							if (!PhotonNetwork.isMasterClient)
							{
								PLServer.Instance.photonView.RPC("CaptainChangeItemVisualSlot", PhotonTargets.MasterClient, new object[]
								{
									this.m_Ship.ShipID,
									this.DraggingComponent.NetID,
									(int)this.HoverSlot.Type
								});
							}
						}
						this.DraggingComponent.SortID = this.HoverSlotIndex;
						if (!PhotonNetwork.isMasterClient)
						{
							PLServer.Instance.photonView.RPC("CaptainChangeItemSortID", PhotonTargets.MasterClient, new object[]
							{
								this.Ship.ShipID,
								this.DraggingComponent.NetID,
								this.DraggingComponent.SortID
							});
						}
					}
					else if (this.DraggingComponent.ActualSlotType != this.DraggingComponent.VisualSlotType && this.HoverSlot.Type == ESlotType.E_COMP_AIRLOCK)
					{
						// When no earlier case applies, dropping a component that sits outside its
						// own slot type onto an airlock slot only asks the master client to flush
						// it. This RPC is sent even on the master, and this branch makes no local
						// call.
						PLServer.Instance.photonView.RPC("CaptainFlushAirlockComponent", PhotonTargets.MasterClient, new object[]
						{
							this.Ship.ShipID,
							this.DraggingComponent.NetID
						});
					}
				}
			}
			// The drag ends on release whatever the outcome, including when the drop was refused
			// or landed outside any cell.
			this.DraggingComponent = null;
		}
		// Right click cancels a drag, except in XR, where this check is skipped.
		if (PLInput.Instance.GetButton(PLInput.EInputActionName.right_click) && !XRSettings.enabled)
		{
			this.DraggingComponent = null;
		}
		// Cleared before the grid redraws, so a cell counts as hovered only if this frame's
		// DrawSlotItems pass finds the mouse over it.
		this.HoverSlot = null;
		this.HoverSlotIndex = 0;
		// The button is still drawn when input is disabled; only the tab change is ignored.
		if (GUI.Button(new Rect(this.BorderRect.x + this.borderMargin, this.BorderRect.y + 20f, 150f, 32f), "Components", PLGlobal.Instance.guiStyleMenuButton) && inputEnabled)
		{
			this.ViewingStats = false;
		}
		if (GUI.Button(new Rect(this.BorderRect.x + this.borderMargin + 160f, this.BorderRect.y + 20f, 150f, 32f), "Stats", PLGlobal.Instance.guiStyleMenuButton) && inputEnabled)
		{
			this.ViewingStats = true;
		}
		// viewRect is the content size computed at the end of the previous Draw, so the scroll
		// area lags the layout by one frame.
		Rect viewRect = this.GridDrawRect;
		this.m_ScrollPositionGrid = GUI.BeginScrollView(new Rect(this.BorderRect.x, this.BorderRect.y, this.BorderRect.width, this.BorderRect.height), this.m_ScrollPositionGrid, viewRect);
		if (this.ViewingStats)
		{
			this.DrawShipStats(this.BorderRect, this.Ship);
		}
		else
		{
			// Backgrounds are drawn for all slots first and icons second, so no icon, including
			// the dragged one, is covered by a later background. Hover detection and drag start
			// happen only in the second pass.
			this.DrawGrid(true);
			this.DrawGrid(false);
		}
		GUI.EndScrollView();
		// Shows a tooltip for the component under the mouse, found by matching SortID to the
		// hovered index; empty cells produce none.
		if (this.HoverSlot != null)
		{
			PLShipComponent tooltipComponent = null;
			foreach (PLShipComponent plshipComponent2 in this.HoverSlot)
			{
				if (plshipComponent2.SortID == this.HoverSlotIndex)
				{
					tooltipComponent = plshipComponent2;
					break;
				}
			}
			if (tooltipComponent != null)
			{
				PLTooltip.AddRequest(new PLTooltipRequest(tooltipComponent, this.MousePosition, -1));
			}
		}
		// Sets the content size for the next frame's scroll view: the cursor position left by the
		// last DrawSlotItems call plus 200 across and 100 down. On the Stats tab x and y are not
		// updated, so the previous grid's values are reused.
		this.GridDrawRect = new Rect(this.BorderRect.x, this.BorderRect.y, this.x + 200f, this.y + 100f);
	}

	/// <summary>
	/// Resets the layout cursor to the top left of the grid, 40 below the margin to leave room for
	/// the tab buttons, then draws one block per slot type in a fixed order. Both passes follow the
	/// same order, so backgrounds and icons land in the same cells.
	/// </summary>
	private void DrawGrid(bool bgOnly)
	{
		this.x = this.BorderRect.x + this.borderMargin;
		this.y = this.BorderRect.y + this.borderMargin + 40f;
		this.DrawSlotItems("Корпус", ESlotType.E_COMP_HULL, bgOnly);
		this.DrawSlotItems("Покрытие корпуса", ESlotType.E_COMP_HULLPLATING, bgOnly);
		this.DrawSlotItems("Генератор щита", ESlotType.E_COMP_SHLD, bgOnly);
		this.DrawSlotItems("Турели", ESlotType.E_COMP_TURRET, bgOnly);
		this.DrawSlotItems("Автотурели", ESlotType.E_COMP_AUTO_TURRET, bgOnly);
		this.DrawSlotItems("Главная турель", ESlotType.E_COMP_MAINTURRET, bgOnly);
		this.DrawSlotItems("Silos", ESlotType.E_COMP_TRACKERMISSILE, bgOnly);
		this.DrawSlotItems("Ядерное устройство", ESlotType.E_COMP_NUCLEARDEVICE, bgOnly);
		this.DrawSlotItems("Варп двигатель", ESlotType.E_COMP_WARP, bgOnly);
		this.DrawSlotItems("Реактор", ESlotType.E_COMP_REACTOR, bgOnly);
		this.DrawSlotItems("Сенсоры", ESlotType.E_COMP_SENS, bgOnly);
		this.DrawSlotItems("Программы", ESlotType.E_COMP_PROGRAM, bgOnly);
		this.DrawSlotItems("Экстрактор", ESlotType.E_COMP_SALVAGE_SYSTEM, bgOnly);
		this.DrawSlotItems("Генератор кислорода", ESlotType.E_COMP_O2, bgOnly);
		this.DrawSlotItems("Процессоры", ESlotType.E_COMP_CPU, bgOnly);
		this.DrawSlotItems("Главные движки", ESlotType.E_COMP_THRUSTER, bgOnly);
		this.DrawSlotItems("Движки вращения", ESlotType.E_COMP_INERTIA_THRUSTER, bgOnly);
		this.DrawSlotItems("Маневровые движки", ESlotType.E_COMP_MANEUVER_THRUSTER, bgOnly);
		this.DrawSlotItems("Груз", ESlotType.E_COMP_CARGO, bgOnly);
		// The virus section is added only in internal builds.
		if (PLNetworkManager.Instance.IsInternalBuild)
		{
			this.DrawSlotItems("Вирусы", ESlotType.E_COMP_VIRUS, bgOnly);
		}
	}

	/// <summary>
	/// Draws one slot type as a titled block of cells in rows of five (num) and advances y past the
	/// block. Slot types with no slot, or a capacity of zero, are skipped without moving the
	/// cursor.
	/// </summary>
	private void DrawSlotItems(string inTitle, ESlotType inType, bool bgOnlyPass)
	{
		int num = 5;
		float iconSizeScaled = PLGlobal.GetIconSizeScaled();
		PLSlot slot = this.m_Ship.MyStats.GetSlot(inType);
		if (slot == null || slot.MaxItems == 0)
		{
			return;
		}
		// Block height in icon units is the number of rows plus one for the title. With MaxItems
		// 7, integer division gives (7 - 1) / 5 + 2 = 3 icon heights.
		float num2 = ((slot.MaxItems - 1) / num + 2) * iconSizeScaled;
		// Starts a new column when the block would run past the bottom margin, unless the block is
		// 85% of the area's height or more. The new column begins six icons to the right: five
		// cells plus a one-icon gap.
		if (this.y - this.BorderRect.y + num2 > this.BorderRect.height - this.borderMargin * 3f && num2 < this.BorderRect.height * 0.85f)
		{
			this.y = this.BorderRect.y + this.borderMargin + 40f;
			this.x += iconSizeScaled * num + iconSizeScaled;
		}
		// The title is bottom-aligned within the first icon row by subtracting its measured height
		// at a width of 200.
		float num3 = PLGlobal.Instance.guiStyleComponentMenuSlotTitle.CalcHeight(new GUIContent(inTitle), 200f);
		GUI.Label(new Rect(this.x, this.y + iconSizeScaled - num3, 200f, 40f), inTitle, PLGlobal.Instance.guiStyleComponentMenuSlotTitle);
		for (int i = 0; i < slot.MaxItems; i++)
		{
			PLSlotItem plslotItem = null;
			// A cell shows the component whose SortID equals the cell index, so components with an
			// index at or beyond MaxItems are not drawn.
			foreach (PLShipComponent plshipComponent in slot)
			{
				if (plshipComponent.SortID == i)
				{
					plslotItem = plshipComponent;
					break;
				}
			}
			// In the icon pass, the dragged component is drawn under the mouse, keeping the grab
			// offset, instead of in its cell.
			if (!bgOnlyPass && this.DraggingComponent == plslotItem && plslotItem != null)
			{
				Rect position = new Rect(this.MousePosition.x - this.dragMouseOffset.x, this.MousePosition.y - this.dragMouseOffset.y, iconSizeScaled, iconSizeScaled);
				GUI.DrawTexture(position, this.DraggingComponent.IconTexture());
			}
			else
			{
				Color color = Color.white;
				// Row and column come from the index; for example, i = 7 gives row 1, column 2.
				// Rows start one icon below y, leaving room for the title.
				int num4 = i / num;
				int num5 = i % num;
				Rect rect = new Rect(this.x + num5 * iconSizeScaled, this.y + (num4 + 1) * iconSizeScaled, iconSizeScaled, iconSizeScaled);
				if (i < slot.Count)
				{
					color = new Color(0.8f, 0.8f, 0.8f, 1f);
				}
				else
				{
					color = new Color(0.3f, 0.3f, 0.3f, 0.2f);
				}
				// The mouse position is shifted by the scroll offset so that it is compared in the
				// scroll view's content coordinates.
				if (!bgOnlyPass && rect.Contains(this.MousePosition + new Vector2(this.m_ScrollPositionGrid.x, this.m_ScrollPositionGrid.y)))
				{
					this.HoverSlot = slot;
					this.HoverSlotIndex = i;
					// Pressing the click on an occupied cell starts a drag and records where
					// inside the cell it was grabbed.
					if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.click) && plslotItem != null)
					{
						this.DraggingComponent = (plslotItem as PLShipComponent);
						this.dragMouseOffset = this.MousePosition - new Vector2(rect.x, rect.y);
					}
				}
				if (bgOnlyPass)
				{
					GUI.DrawTexture(rect, PLGlobal.Instance.SlotItem_BGTexture);
				}
				if (!bgOnlyPass && plslotItem != null)
				{
					// The icon is drawn through ScaleRectDown with 0.1, on top of the background
					// from the first pass.
					GUI.DrawTexture(PLGlobal.ScaleRectDown(rect, 0.1f), plslotItem.IconTexture());
				}
			}
		}
		// Advances the cursor past this block so the next slot type starts below it.
		this.y += num2;
	}

	public PLShipInfoBase Ship
	{
		get
		{
			return this.m_Ship;
		}
		set
		{
			this.m_Ship = value;
		}
	}

	private PLShipInfoBase m_Ship;

	/// <summary>
	/// Layout cursor shared by DrawGrid and DrawSlotItems; after the grid pass, Draw uses it to
	/// size the scroll content.
	/// </summary>
	private float x = 0f;

	private float y = 0f;

	/// <summary>
	/// Slot and cell index under the mouse. They are written during the icon pass, read in the same
	/// frame for the tooltip, and read in the next frame to resolve a drop.
	/// </summary>
	private PLSlot HoverSlot;

	private int HoverSlotIndex = 0;

	/// <summary>
	/// Mouse position relative to the grabbed cell's corner, so the dragged icon does not jump to
	/// the cursor.
	/// </summary>
	private Vector2 dragMouseOffset;

	/// <summary>
	/// Component being dragged, or null. It is set on click in DrawSlotItems and cleared on release
	/// or right click.
	/// </summary>
	private PLShipComponent DraggingComponent;

	/// <summary>
	/// Scroll position of the single scroll view that holds both the grid and the stats table.
	/// </summary>
	private Vector2 m_ScrollPositionGrid = Vector2.zero;

	private Vector2 m_ScrollPositionStats = Vector2.zero;

	private Rect GridDrawRect = new Rect(0f, 0f, 0f, 0f);

	private bool CanEdit = true;

	/// <summary>
	/// True for the Stats tab and false for the component grid; changed only by the tab buttons.
	/// </summary>
	private bool ViewingStats = false;
}
