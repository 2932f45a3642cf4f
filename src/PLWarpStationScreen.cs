/*
 * Screen for a warp network station. It lists one button per galaxy sector marked as a warp
 * network station, plus a cancel button and three status lines. A click on a sector button, or on
 * cancel with -1, asks the master client through MyWarpStation to set the station's target. Each
 * frame, Update rewrites the status text and highlights the targeted sector. Without
 * MyWarpStation, Update changes nothing and clicks send nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLWarpStationScreen : PLUIScreen
{
	protected override void SetupUI()
	{
		base.SetupUI();
		this.WarpPanel = this.CreatePanel("Контроль дальних прыжков", Vector3.zero, new Vector2(512f, 512f), this.UI_White, null, UIWidget.Pivot.TopLeft);
		float num = -45f;
		float num2 = 20f;
		// Buttons stack down in columns from y -45 in 42 px steps. After the seventh button y
		// reaches -339, which is below -300, so the next button starts a new column 160 px to the
		// right. Cancel takes the next free slot.
		foreach (PLSectorInfo plsectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			if (plsectorInfo != null && plsectorInfo.VisualIndication == ESectorVisualIndication.WARP_NETWORK_STATION)
			{
				PLWarpStationScreen.WarpTargetInfo warpTargetInfo = new PLWarpStationScreen.WarpTargetInfo();
				warpTargetInfo.Sector = plsectorInfo;
				warpTargetInfo.Button = this.CreateButton("WTI_" + plsectorInfo.ID, "Сист" + plsectorInfo.ID, new Vector3(num2, num), new Vector2(140f, 40f), Color.white, this.WarpPanel.transform, UIWidget.Pivot.TopLeft);
				num -= 42f;
				if (num < -300f)
				{
					num2 += 160f;
					num = -45f;
				}
				this.WarpTargetButtons.Add(warpTargetInfo);
			}
		}
		this.CancelButton = this.CreateButton("Cancel", "Отмена", new Vector3(num2, num), new Vector2(140f, 40f), Color.white, this.WarpPanel.transform, UIWidget.Pivot.TopLeft);
		this.PaidStatus = this.CreateLabel(string.Empty, new Vector3(20f, -360f), 18, Color.white, this.WarpPanel.transform, UIWidget.Pivot.TopLeft);
		this.AlignStatus = this.CreateLabel(string.Empty, new Vector3(20f, -400f), 18, Color.white, this.WarpPanel.transform, UIWidget.Pivot.TopLeft);
		this.ReadyStatus = this.CreateLabel(string.Empty, new Vector3(20f, -440f), 18, Color.white, this.WarpPanel.transform, UIWidget.Pivot.TopLeft);
	}

	public override void OnButtonClick(UIWidget inButton)
	{
		base.OnButtonClick(inButton);
		if (this.MyWarpStation != null)
		{
			// A click sends SetTargetedSectorID for every list entry whose button matches, not
			// just the first.
			if (inButton == this.CancelButton)
			{
				this.MyWarpStation.photonView.RPC("SetTargetedSectorID", PhotonTargets.MasterClient, new object[]
				{
					-1,
					false
				});
			}
			else
			{
				foreach (PLWarpStationScreen.WarpTargetInfo warpTargetInfo in this.WarpTargetButtons)
				{
					if (warpTargetInfo != null && warpTargetInfo.Button == inButton)
					{
						this.MyWarpStation.photonView.RPC("SetTargetedSectorID", PhotonTargets.MasterClient, new object[]
						{
							warpTargetInfo.Sector.ID,
							false
						});
					}
				}
			}
		}
	}

	public override void OnButtonHover(UIWidget inButton)
	{
		base.OnButtonHover(inButton);
		inButton.alpha = 1f;
	}

	public override void OnButtonMouseAway(UIWidget inButton)
	{
		base.OnButtonMouseAway(inButton);
		inButton.alpha = 0.6f;
	}

	public override bool UIIsSetup()
	{
		return base.UIIsSetup() && this.WarpPanel != null;
	}

	public override void Update()
	{
		base.Update();
		// Payment shows full when a refund is available, none when no sector is targeted (-1), and
		// priority otherwise. The station counts as ready when it is aligned and either of the
		// first two conditions holds.
		if (this.MyWarpStation != null && this.UIIsSetup())
		{
			if (this.MyWarpStation.RefundAvailable)
			{
				this.PaidStatus.text = "Плата: [00ff00]Полн[-]";
			}
			else if (this.MyWarpStation.TargetedWarpSectorID == -1)
			{
				this.PaidStatus.text = "Плата: [ff0000]Нет[-]";
			}
			else
			{
				this.PaidStatus.text = "Плата: [00ff00]Приоритет[-]";
			}
			if (this.MyWarpStation.IsAligned)
			{
				this.AlignStatus.text = "Наведено: [00ff00]Да[-]";
			}
			else
			{
				this.AlignStatus.text = "Наведено: [ff0000]Нет[-]";
			}
			if (this.MyWarpStation.IsAligned && (this.MyWarpStation.RefundAvailable || this.MyWarpStation.TargetedWarpSectorID != -1))
			{
				this.ReadyStatus.text = "Готовность: [00ff00]Да[-]";
			}
			else
			{
				this.ReadyStatus.text = "Готовность: [ff0000]Нет[-]";
			}
			foreach (PLWarpStationScreen.WarpTargetInfo warpTargetInfo in this.WarpTargetButtons)
			{
				if (warpTargetInfo != null)
				{
					// Assigning a Color also sets alpha. The hover alpha (1 or 0.6) is saved and
					// put back so recolouring doesn't undo the hover highlight.
					float alpha = warpTargetInfo.Button.alpha;
					if (warpTargetInfo.Sector.ID == this.MyWarpStation.TargetedWarpSectorID)
					{
						warpTargetInfo.Button.color = Color.blue;
					}
					else
					{
						warpTargetInfo.Button.color = Color.white;
					}
					warpTargetInfo.Button.alpha = alpha;
				}
			}
		}
	}

	public PLWarpStation MyWarpStation;

	private UISprite WarpPanel;

	public UISprite CancelButton;

	public UILabel PaidStatus;

	public UILabel AlignStatus;

	public UILabel ReadyStatus;

	private List<PLWarpStationScreen.WarpTargetInfo> WarpTargetButtons = new List<PLWarpStationScreen.WarpTargetInfo>();

	/// <summary>
	/// Links a sector to its button, so clicks and the highlight in Update can find each other.
	/// </summary>
	private class WarpTargetInfo
	{
		public PLSectorInfo Sector;

		public UISprite Button;
	}
}
