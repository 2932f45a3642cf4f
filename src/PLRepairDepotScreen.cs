/*
 * Runs a repair depot's console: it shows the target ship's name, shield state and hull, and
 * offers three hull-repair buttons that send RPCs to the master client. Each frame, Update
 * refreshes the labels. It shows the buttons only when there is a target, its shield is down and
 * the automatic purchase costs something. OnButtonClick switches on the button's name, so the
 * names given in SetupUI must match its cases. Repair amounts and costs come from
 * PLRepairDepot.GetAutoPurchaseInfo.
 */
using UnityEngine;

public class PLRepairDepotScreen : PLUIScreen
{
	public PLRepairDepot MyDepot;

	private UISprite RepairPanel;

	private UILabel Status_ShipInBay;

	private UILabel Status_ShipShieldStatus;

	private UILabel Status_ShipHullStatus;

	private UISprite Repair_Fixed;

	private UISprite Repair_Auto;

	private UISprite Repair_Discount;

	private UILabel Repair_Auto_Label;

	private UILabel Repair_Discount_Label;

	protected override void SetupUI()
	{
		base.SetupUI();
		RepairPanel = CreatePanel("Починка корабля", Vector3.zero, new Vector2(512f, 512f), UI_White);
		Status_ShipInBay = CreateLabel(string.Empty, new Vector3(256f, -60f), 14, Color.white, RepairPanel.transform);
		Status_ShipShieldStatus = CreateLabel(string.Empty, new Vector3(256f, -100f), 14, Color.white, RepairPanel.transform);
		Status_ShipHullStatus = CreateLabel(string.Empty, new Vector3(256f, -140f), 14, Color.white, RepairPanel.transform);
		float x = 400f;
		// This label never changes; the click handler sends the matching 50 and 100. Update
		// rewrites only the auto button's label.
		Repair_Fixed = CreateButton("Repair_Fixed", "Починить 50 корп за 100 кр", new Vector3(20f, -250f), new Vector2(x, 50f), Color.white, RepairPanel.transform, UIWidget.Pivot.TopLeft);
		Repair_Auto = CreateButtonEditable("Repair_Auto", "--", new Vector3(20f, -310f), new Vector2(x, 50f), Color.white, out Repair_Auto_Label, RepairPanel.transform, UIWidget.Pivot.TopLeft);
		Repair_Discount = CreateButtonEditable("Repair_Discount", "Починить весь [Беспл]", new Vector3(20f, -370f), new Vector2(x, 50f), Color.white, out Repair_Discount_Label, RepairPanel.transform, UIWidget.Pivot.TopLeft);
	}

	public override bool UIIsSetup()
	{
		if (base.UIIsSetup())
		{
			return RepairPanel != null;
		}
		return false;
	}

	public override void OnButtonClick(UIWidget inButton)
	{
		base.OnButtonClick(inButton);
		switch (inButton.name)
		{
		case "Repair_Fixed":
			if (MyDepot != null && MyDepot.TargetShip != null)
			{
				// ServerRepairHull gets the ship ID, then the hull amount, then the cost, in the
				// order GetAutoPurchaseInfo returns them.
				PLServer.Instance.photonView.RPC("ServerRepairHull", PhotonTargets.MasterClient, MyDepot.TargetShip.ShipID, 50, 100);
			}
			break;
		case "Repair_Auto":
			if (MyDepot != null && MyDepot.TargetShip != null)
			{
				int num = 0;
				int num2 = 0;
				// Amount and cost are worked out again at click time with the same last argument,
				// 2, that Update uses, so the request matches the label.
				PLRepairDepot.GetAutoPurchaseInfo(MyDepot.TargetShip, out num, out num2, 2);
				PLServer.Instance.photonView.RPC("ServerRepairHull", PhotonTargets.MasterClient, MyDepot.TargetShip.ShipID, num, num2);
			}
			break;
		case "Repair_Discount":
			if (MyDepot != null && MyDepot.TargetShip != null)
			{
				int num3 = 0;
				int num4 = 0;
				// Uses the auto amount but sends a cost of 0. It also asks the master client to
				// raise chaos by 0.002 per hull point, so 250 hull adds 0.5.
				PLRepairDepot.GetAutoPurchaseInfo(MyDepot.TargetShip, out num3, out num4, 2);
				PLServer.Instance.photonView.RPC("ServerRepairHull", PhotonTargets.MasterClient, MyDepot.TargetShip.ShipID, num3, 0);
				PLServer.Instance.photonView.RPC("ServerChaosIncrease", PhotonTargets.MasterClient, num3 * 0.002f);
			}
			break;
		}
	}

	public override void Update()
	{
		base.Update();
		// Returns at once until a depot is assigned and the widgets exist; before SetupUI the
		// labels below are null.
		if (!(MyDepot != null) || !UIIsSetup())
		{
			return;
		}
		if (MyDepot.TargetShip != null)
		{
			Status_ShipInBay.text = "Цель: " + PLReadableStringManager.Instance.GetFormattedResultFromInputString(MyDepot.TargetShip.ShipName);
			// Inline colour tags show an active shield in red and an inactive one in green.
			Status_ShipShieldStatus.text = (MyDepot.TargetShip.ShieldIsActive ? "[ff0000]ЩИТ: АКТИВЕН[-]" : "[00ff00]ЩИТ: НЕ АКТИВЕН[-]");
			Status_ShipHullStatus.text = "КОРПУС: " + MyDepot.TargetShip.MyStats.HullCurrent.ToString("0") + " / " + MyDepot.TargetShip.MyStats.HullMax.ToString("0");
			int outHullRepairAmount = 0;
			int outCost = 0;
			PLRepairDepot.GetAutoPurchaseInfo(MyDepot.TargetShip, out outHullRepairAmount, out outCost, 2);
			Repair_Auto_Label.text = "Починить " + outHullRepairAmount + " корп за " + outCost + " кр";
			// All three buttons share one test: they hide when the auto cost is 0 or the shield is
			// up. That includes the fixed-price button, even though its own price is always 100.
			PLGlobal.SafeGameObjectSetActive(Repair_Fixed.gameObject, outCost != 0 && !MyDepot.TargetShip.ShieldIsActive);
			PLGlobal.SafeGameObjectSetActive(Repair_Auto.gameObject, outCost != 0 && !MyDepot.TargetShip.ShieldIsActive);
			PLGlobal.SafeGameObjectSetActive(Repair_Discount.gameObject, outCost != 0 && !MyDepot.TargetShip.ShieldIsActive);
		}
		else
		{
			// With no target ship, the status labels are cleared and every repair button is
			// hidden.
			Status_ShipInBay.text = "Цель: Нет";
			Status_ShipShieldStatus.text = string.Empty;
			Status_ShipHullStatus.text = string.Empty;
			PLGlobal.SafeGameObjectSetActive(Repair_Fixed.gameObject, false);
			PLGlobal.SafeGameObjectSetActive(Repair_Auto.gameObject, false);
			PLGlobal.SafeGameObjectSetActive(Repair_Discount.gameObject, false);
		}
	}
}
