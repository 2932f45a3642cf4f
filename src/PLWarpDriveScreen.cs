/*
 * Warp-drive console screen with two panels: one with a jump button and one progress bar per warp
 * charge stage, and one with a blind-jump button. SetupUI builds the widgets into arrays sized in
 * Start. Update redraws them each frame from the shared ship info on MyScreenHubBase, such as
 * charge levels, stage, fuel, virus and unlock state. A click on the jump button moves the charge
 * stage forward and sends the new stage to the master client. On the master client, OptimizeForBot
 * lets bots charge and jump with the same helpers.
 */
using UnityEngine;

public class PLWarpDriveScreen : PLUIScreen
{
	/// <summary>
	/// SetupUI writes into these per-stage arrays, so they must be allocated before it runs.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		this.ScreenID = 3;
		this.ChargeStage_Label = new UILabel[PLGlobal.NumWarpChargeStages];
		this.ChargeStage_Bar = new UISprite[PLGlobal.NumWarpChargeStages];
		this.ChargeStage_BarMask = new UIPanel[PLGlobal.NumWarpChargeStages];
		this.ChargeStage_Name = new string[PLGlobal.NumWarpChargeStages];
		this.ChargeStage_Name[0] = "просчет прыжка";
		this.ChargeStage_Name[1] = "зарядка варпа";
		this.ChargeStage_Name[2] = "финальная стадия";
	}

	/// <summary>
	/// The jump button is 420 wide, and num2 = 256 - 210 = 46 centres it in the 512-wide panel.
	/// Each charge bar is 220 wide and starts at 46 + 420 - 220 = 246, so it ends at 466, the same
	/// right edge as the button. Rows step down 40 px per stage, so stage 1's label sits at y -175.
	/// </summary>
	protected override void SetupUI()
	{
		base.SetupUI();
		this.JumpComputerPanel = this.CreatePanel("Контроль прыжков", new Vector3(0f, 0f, 0f), new Vector2(512f, 256f), this.UI_White, null, UIWidget.Pivot.TopLeft);
		this.WarpDrivePanel = this.CreatePanel("Экстренный прыжок", new Vector3(0f, 256f, 0f), new Vector2(512f, 256f), this.UI_White, null, UIWidget.Pivot.TopLeft);
		float num = 420f;
		float inHeight = 60f;
		float num2 = 256f - num * 0.5f;
		// CreateJumpButton also stores the fill's clipping panel in m_JumpButtonMask, and Update
		// relies on it.
		this.m_JumpButton = this.CreateJumpButton("Jump", "Подготовить к прыжку", new Vector3(num2, -50f, 0f), new Vector2(num, inHeight), Color.white, out this.m_JumpButtonLabelTop, out this.m_JumpButtonLabel, out this.m_JumpButtonInterior, this.JumpComputerPanel.cachedTransform, UIWidget.Pivot.TopLeft);
		float num3 = 220f;
		float num4 = 40f;
		for (int i = 0; i < PLGlobal.NumWarpChargeStages; i++)
		{
			this.ChargeStage_Label[i] = this.CreateLabel("Label", new Vector3(num2, -135f - num4 * i, 0f), 13, Color.white, this.JumpComputerPanel.cachedTransform, UIWidget.Pivot.Left);
			this.ChargeStage_Bar[i] = this.CreateHorizontalBar(new Vector3(num2 + num - num3, -120f - num4 * i, 0f), new Vector2(num3, 30f), 0.5f, Color.blue, this.JumpComputerPanel.cachedTransform, out this.ChargeStage_BarMask[i], this.UI_White);
		}
		this.BlindJumpBtn = this.CreateButtonEditable("BlindJump", "Экстренный", new Vector3(80f, -125f), new Vector2(360f, 110f), Color.red, out this.BlindJumpBtnLabel, this.WarpDrivePanel.transform, UIWidget.Pivot.TopLeft);
		this.BlindJumpBtnLabel.fontSize = 170;
		this.BlindJumpWarning = this.CreateLabel(string.Empty, new Vector3(256f, -80f), 14, Color.red, this.WarpDrivePanel.cachedTransform, UIWidget.Pivot.Center);
		// The warning label has a wide fixed width so the long warning texts fit on it.
		this.BlindJumpWarning.width = 1500;
	}

	public override bool UIIsSetup()
	{
		// Readiness is judged by JumpComputerPanel alone, the first widget SetupUI creates.
		return this.JumpComputerPanel != null;
	}

	public override void Update()
	{
		base.Update();
		if (this.MyRootPanel == null)
		{
			return;
		}
		this.UpdatePanelToTargetRootPanelColor(this.JumpComputerPanel);
		this.UpdatePanelToTargetRootPanelColor(this.WarpDrivePanel);
		// The blind-jump panel is shown only when the ship is not in the active stage, has at
		// least one fuel capsule, is not in warp and is not abandoned.
		PLGlobal.SafeGameObjectSetActive(this.WarpDrivePanel.gameObject, this.MyScreenHubBase.OptionalShipInfo.WarpChargeStage != EWarpChargeStage.E_WCS_ACTIVE && this.MyScreenHubBase.OptionalShipInfo.NumberOfFuelCapsules > 0 && !this.MyScreenHubBase.OptionalShipInfo.InWarp && !this.MyScreenHubBase.OptionalShipInfo.Abandoned);
		// The warp-disable virus takes precedence over the unlock flag. Only while the drive is
		// locked does the label depend on the local player: class ID 0 gets the unlock text, and
		// everyone else (or no local player) gets the locked text.
		if (this.MyScreenHubBase.OptionalShipInfo.HasVirusOfType(EVirusType.WARP_DISABLE))
		{
			this.BlindJumpBtnLabel.text = "Ошибка";
			this.BlindJumpBtnLabel.color = Color.black;
			this.BlindJumpWarning.text = "Ошибка: Экстренный прыжок невозможен!";
			this.BlindJumpBtn.spriteName = "button_fill";
		}
		else if (this.MyScreenHubBase.OptionalShipInfo.BlindJumpUnlocked)
		{
			this.BlindJumpBtnLabel.text = "Экстренный";
			this.BlindJumpBtnLabel.color = Color.black;
			this.BlindJumpWarning.text = "Опасность: Слепой прыжок нанесет вред кораблю";
			this.BlindJumpBtn.spriteName = "button_fill";
		}
		else
		{
			this.BlindJumpBtn.spriteName = "button";
			this.BlindJumpBtnLabel.color = Color.red;
			if (PLNetworkManager.Instance.LocalPlayer == null || PLNetworkManager.Instance.LocalPlayer.GetClassID() != 0)
			{
				this.BlindJumpBtnLabel.text = "Блок";
			}
			else
			{
				this.BlindJumpBtnLabel.text = "Убрать блок";
			}
			this.BlindJumpWarning.text = "Система заблокирована, пока капитан не разблокирует";
		}
		// The jump button's fill shows the mean of the first three stage levels. With levels 1,
		// 0.5 and 0 the mean is 0.5, so with a 420-wide mask the clip offset is -210. That keeps
		// half the fill inside the clip, and a mean of 1 gives offset 0, a full fill.
		float num = (this.MyScreenHubBase.OptionalShipInfo.WarpChargeState_Levels[0] + this.MyScreenHubBase.OptionalShipInfo.WarpChargeState_Levels[1] + this.MyScreenHubBase.OptionalShipInfo.WarpChargeState_Levels[2]) / 3f;
		this.m_JumpButtonMask.clipOffset = new Vector2((num - 1f) * this.m_JumpButtonMask.width, 0f);
		switch (this.MyScreenHubBase.OptionalShipInfo.WarpChargeStage)
		{
		case EWarpChargeStage.E_WCS_COLD_START:
		default:
			this.TargetAlpha_WarpPanel = 0.3f;
			this.m_JumpButtonLabel.text = "Подготовить прыжок";
			this.m_JumpButtonLabelTop.text = "Preparing for Jump";
			break;
		case EWarpChargeStage.E_WCS_PREPPING:
			this.TargetAlpha_WarpPanel = 1f;
			this.m_JumpButtonLabel.text = "Зарядка варп двигателя";
			this.m_JumpButtonLabelTop.text = "Зарядка варп двигателя";
			break;
		case EWarpChargeStage.E_WCS_PAUSED:
			this.TargetAlpha_WarpPanel = 0.75f;
			this.m_JumpButtonLabel.text = "Пауза подготовки";
			this.m_JumpButtonLabelTop.text = "Пауза подготовки";
			break;
		// In the ready stage the label checks in a fixed order: a ship that is not the player's,
		// then no fuel, then a chosen target ID, and otherwise a prompt to pick a system.
		case EWarpChargeStage.E_WCS_READY:
			this.TargetAlpha_WarpPanel = 0.3f;
			if (!this.MyScreenHubBase.OptionalShipInfo.GetIsPlayerShip())
			{
				this.m_JumpButtonLabel.text = "Не отвечает";
				this.m_JumpButtonLabelTop.text = "Не отвечает";
			}
			else if (this.MyScreenHubBase.OptionalShipInfo.NumberOfFuelCapsules < 1)
			{
				this.m_JumpButtonLabel.text = "Нет топливаl!";
				this.m_JumpButtonLabelTop.text = "Нет топлива!";
			}
			else if (this.MyScreenHubBase.OptionalShipInfo.WarpTargetID != -1)
			{
				this.m_JumpButtonLabel.text = "Прижок в сист. " + this.MyScreenHubBase.OptionalShipInfo.WarpTargetID;
				this.m_JumpButtonLabelTop.text = "Прыжок в сист. " + this.MyScreenHubBase.OptionalShipInfo.WarpTargetID;
			}
			else
			{
				this.m_JumpButtonLabel.text = "Наведите на систему";
				this.m_JumpButtonLabelTop.text = "Наведите на систему";
			}
			break;
		case EWarpChargeStage.E_WCS_ACTIVE:
			this.TargetAlpha_WarpPanel = 0.3f;
			// This condition matches the skip check in JumpBtnClick. The label offers a skip only
			// when a click would really skip: on the master client, with all players loaded, and
			// more than 8000 ms of estimated server time since the warp began.
			if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.LocalPlayer != null && PhotonNetwork.isMasterClient && PLServer.Instance != null && PLServer.Instance.AllPlayersLoaded() && PLEncounterManager.Instance.PlayerShip != null && Mathf.Abs(PLServer.Instance.GetEstimatedServerMs() - PLEncounterManager.Instance.PlayerShip.LastBeginWarpServerTime) > 8000)
			{
				this.m_JumpButtonLabel.text = "Скрыть прыжок (" + this.MyScreenHubBase.OptionalShipInfo.GetWarpTimerString() + ")";
				this.m_JumpButtonLabelTop.text = "Скрыть прыжок (" + this.MyScreenHubBase.OptionalShipInfo.GetWarpTimerString() + ")";
			}
			else
			{
				this.m_JumpButtonLabel.text = "В процессе прыжка (" + this.MyScreenHubBase.OptionalShipInfo.GetWarpTimerString() + ")";
				this.m_JumpButtonLabelTop.text = "В процессе прыжка (" + this.MyScreenHubBase.OptionalShipInfo.GetWarpTimerString() + ")";
			}
			break;
		}
		// Each stage bar uses the same clip-offset formula as the jump button, with its own level
		// and its own mask width.
		for (int i = 0; i < PLGlobal.NumWarpChargeStages; i++)
		{
			this.ChargeStage_Label[i].text = this.ChargeStage_Name[i];
			this.ChargeStage_BarMask[i].clipOffset = new Vector2((this.MyScreenHubBase.OptionalShipInfo.WarpChargeState_Levels[i] - 1f) * this.ChargeStage_BarMask[i].width, 0f);
		}
	}

	public override void OnButtonClick(UIWidget inButton)
	{
		base.OnButtonClick(inButton);
		// Any button name other than "Jump" takes the blind-jump path.
		switch (inButton.name)
		{
		case "Jump":
			this.JumpBtnClick();
			break;
		case "BlindJump":
		default:
			if (this.MyScreenHubBase.OptionalShipInfo.GetIsPlayerShip())
			{
				// With the drive unlocked and no warp-disable virus, a present local player logs
				// the jump to every client and asks the master to attempt it. Otherwise a class-0
				// player requests the unlock. This includes an unlocked drive blocked by the
				// virus.
				if (this.MyScreenHubBase.OptionalShipInfo.BlindJumpUnlocked && !this.MyScreenHubBase.OptionalShipInfo.HasVirusOfType(EVirusType.WARP_DISABLE))
				{
					if (PLNetworkManager.Instance.LocalPlayer != null)
					{
						PLServer.Instance.photonView.RPC("ClientAddToShipLog", PhotonTargets.All, new object[]
						{
							"JMP",
							PLNetworkManager.Instance.LocalPlayer.GetPlayerName(false) + " has initiated a blind jump!",
							Color.white
						});
						PLServer.Instance.photonView.RpcSecure("AttemptBlindJump", PhotonTargets.MasterClient, true, new object[]
						{
							this.MyScreenHubBase.OptionalShipInfo.ShipID
						});
					}
				}
				else if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
				{
					PLServer.Instance.photonView.RpcSecure("UnlockBlindJump", PhotonTargets.MasterClient, true, new object[]
					{
						this.MyScreenHubBase.OptionalShipInfo.ShipID
					});
				}
			}
			break;
		}
	}

	/// <summary>
	/// Clicks cycle the charge stage: cold start or an unknown stage goes to prepping, prepping
	/// goes to paused, and paused goes back to prepping. From ready, the click begins the warp only
	/// if a target is set and there is fuel. From active, it can only skip the warp. flag records
	/// whether a new stage should be sent.
	/// </summary>
	private void JumpBtnClick()
	{
		if (this.MyScreenHubBase.OptionalShipInfo.GetIsPlayerShip())
		{
			bool flag = false;
			EWarpChargeStage warpChargeStage = EWarpChargeStage.E_WCS_COLD_START;
			switch (this.MyScreenHubBase.OptionalShipInfo.WarpChargeStage)
			{
			case EWarpChargeStage.E_WCS_COLD_START:
			default:
				warpChargeStage = EWarpChargeStage.E_WCS_PREPPING;
				flag = true;
				break;
			case EWarpChargeStage.E_WCS_PREPPING:
				warpChargeStage = EWarpChargeStage.E_WCS_PAUSED;
				flag = true;
				break;
			case EWarpChargeStage.E_WCS_PAUSED:
				warpChargeStage = EWarpChargeStage.E_WCS_PREPPING;
				flag = true;
				break;
			case EWarpChargeStage.E_WCS_READY:
				if (this.CanActivateWarpDrive())
				{
					flag = true;
					this.ActivateWarpDrive();
					warpChargeStage = EWarpChargeStage.E_WCS_ACTIVE;
				}
				break;
			case EWarpChargeStage.E_WCS_ACTIVE:
				if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.LocalPlayer != null && PhotonNetwork.isMasterClient && PLServer.Instance != null && PLServer.Instance.AllPlayersLoaded() && PLEncounterManager.Instance.PlayerShip != null && Mathf.Abs(PLServer.Instance.GetEstimatedServerMs() - (long)PLEncounterManager.Instance.PlayerShip.LastBeginWarpServerTime) > 8000f)
				{
					PLInGameUI.Instance.WarpSkipButtonClicked();
				}
				break;
			}
			if (flag)
			{
				// A non-master client writes the new stage into its local ship info at once. The
				// change still goes to the master through the queued RPC below.
				if (!PhotonNetwork.isMasterClient)
				{
					this.MyScreenHubBase.OptionalShipInfo.WarpChargeStage = warpChargeStage;
				}
				PLServer.Instance.QueueRPC("NetworkToggleWarpCharge", PhotonTargets.MasterClient, new object[]
				{
					this.MyScreenHubBase.OptionalShipInfo.ShipID,
					(int)warpChargeStage
				});
			}
		}
	}

	public override bool SuitableForClass(int inClassID)
	{
		return inClassID == 4;
	}

	/// <summary>
	/// Bot actions run only on the master client, for the player's ship out of warp, and only when
	/// the bot has an active sub-priority. They write the stage straight into ship info instead of
	/// sending it by RPC.
	/// </summary>
	public override void OptimizeForBot(PLBot inBot)
	{
		base.OptimizeForBot(inBot);
		if (PhotonNetwork.isMasterClient && this.MyScreenHubBase.OptionalShipInfo != null && !this.MyScreenHubBase.OptionalShipInfo.InWarp && this.MyScreenHubBase.OptionalShipInfo.GetIsPlayerShip() && inBot.PlayerOwner.ActiveSubPriority != null)
		{
			switch ((EAIPriorityListDisplayed)inBot.PlayerOwner.ActiveSubPriority.TypeData)
			{
			case EAIPriorityListDisplayed.ENG_CHARGE_WARP_DRIVE:
				// Charging is throttled to once per 15 s of Time.time and only starts from cold
				// start. Because the stamp begins at 0, the first try can happen only once
				// Time.time passes 15.
				if (Time.time - this.LastStartChargeWarpDriveTime > 15f && this.MyScreenHubBase.OptionalShipInfo.WarpChargeStage == EWarpChargeStage.E_WCS_COLD_START)
				{
					this.LastStartChargeWarpDriveTime = Time.time;
					this.MyScreenHubBase.OptionalShipInfo.WarpChargeStage = EWarpChargeStage.E_WCS_PREPPING;
					// The push-button animation is broadcast at most once per 5 s for each pawn,
					// via LastAnimRPCTime.
					if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
					{
						inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
						inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PushButton", PhotonTargets.All, new object[0]);
					}
					// A team chat line is sent only when GetPriorityLevel(8) exceeds 1.
					if (inBot.PlayerOwner.GetPriorityLevel(8) > 1)
					{
						PLServer.Instance.photonView.RPC("TeamMessage", PhotonTargets.All, new object[]
						{
							"Charging the warp drive!",
							inBot.PlayerOwner.GetPlayerID()
						});
					}
				}
				break;
			case EAIPriorityListDisplayed.ENG_JUMP_SHIP:
				// Jumping is throttled to once per 30 s. It needs the ready stage, a target and
				// fuel, and a bot on team 0.
				if (Time.time - this.LastBotStartJumpTime > 30f && this.MyScreenHubBase.OptionalShipInfo.WarpChargeStage == EWarpChargeStage.E_WCS_READY && this.CanActivateWarpDrive() && inBot.PlayerOwner.TeamID == 0)
				{
					this.LastBotStartJumpTime = Time.time;
					this.ActivateWarpDrive();
					this.MyScreenHubBase.OptionalShipInfo.WarpChargeStage = EWarpChargeStage.E_WCS_ACTIVE;
					if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
					{
						inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
						inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PushButton", PhotonTargets.All, new object[0]);
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Every client gets the ship, its target sector ID and the estimated server time in ms. That
	/// time is the start stamp the 8000 ms skip check compares against.
	/// </summary>
	private void ActivateWarpDrive()
	{
		PLServer.Instance.photonView.RPC("NetworkBeginWarp", PhotonTargets.All, new object[]
		{
			this.MyScreenHubBase.OptionalShipInfo.ShipID,
			this.MyScreenHubBase.OptionalShipInfo.WarpTargetID,
			PLServer.Instance.GetEstimatedServerMs()
		});
	}

	private bool CanActivateWarpDrive()
	{
		// -1 stands for no target here. The check also needs at least one fuel capsule.
		return this.MyScreenHubBase.OptionalShipInfo.WarpTargetID != -1 && this.MyScreenHubBase.OptionalShipInfo.NumberOfFuelCapsules > 0;
	}

	public override void OnButtonHover(UIWidget inButton)
	{
		switch (inButton.name)
		{
		case "Jump":
			inButton.color = Color.blue;
			break;
		case "BlindJump":
		default:
			inButton.color = Color.red;
			break;
		}
		// The hover sound plays only when the hovered button changes, so repeated hover events on
		// one button don't replay it.
		if (this.LastHoverButton != inButton)
		{
			this.LastHoverButton = inButton;
			this.PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_hover");
		}
	}

	public override void OnButtonMouseAway(UIWidget inButton)
	{
		switch (inButton.name)
		{
		case "Jump":
			inButton.color = Color.white;
			break;
		case "BlindJump":
		default:
			// The blind-jump button rests at gray when unlocked and at white when locked.
			inButton.color = ((!this.MyScreenHubBase.OptionalShipInfo.BlindJumpUnlocked) ? Color.white : Color.gray);
			break;
		}
		// Clearing the stored button lets a later hover on the same button play the sound again.
		if (inButton == this.LastHoverButton)
		{
			this.LastHoverButton = null;
		}
	}

	/// <summary>
	/// Builds an outline sprite with a clipping panel centred inside it. The panel holds a blue
	/// fill sprite, shifted by (-w/2, h/2) so its top-left lines up with the button's top-left. Two
	/// labels carry the same text: outLabel sits on the button, and outLabelTop sits inside the
	/// clip with the fill. Only the outline sprite gets the button name and joins
	/// AllStylizedElements and AllButtons. The clip panel is stored in m_JumpButtonMask as a side
	/// effect.
	/// </summary>
	protected UISprite CreateJumpButton(string inButtonName, string inButtonText, Vector3 inPosition, Vector2 inSize, Color inColor, out UILabel outLabelTop, out UILabel outLabel, out UISprite outInteriorBar, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		UISprite uisprite = this.CreateSprite(this.MyScreenHubBase.ScreenThemeAtlas, "small_button", inPosition, inSize, inColor, inParent, inPivot);
		UIPanel outClippingPanel = this.CreateClippingPanel("BarMask", Vector3.zero, inSize, uisprite.cachedTransform, inPivot);
		UISprite uisprite2 = this.CreateSprite(this.MyScreenHubBase.ScreenThemeAtlas, "small_button_fill", Vector3.zero, inSize, Color.blue, outClippingPanel.cachedTransform, inPivot);
		uisprite.name = inButtonName;
		UILabel atlasLabel = this.CreateLabel(inButtonText, new Vector3(inSize.x * 0.5f, inSize.y * -0.5f, 0f), 18, inColor, uisprite.cachedTransform, UIWidget.Pivot.Center);
		UILabel item = this.CreateLabel(inButtonText, Vector3.zero, 18, inColor, outClippingPanel.cachedTransform, UIWidget.Pivot.Center);
		this.AllStylizedElements.Add(uisprite);
		this.AllButtons.Add(uisprite);
		uisprite2.cachedTransform.localPosition = new Vector3(-inSize.x * 0.5f, inSize.y * 0.5f, 0f);
		outClippingPanel.cachedTransform.localPosition = new Vector3(inSize.x * 0.5f, inSize.y * -0.5f, 0f);
		outLabel = atlasLabel;
		outLabelTop = item;
		outInteriorBar = uisprite2;
		this.m_JumpButtonMask = outClippingPanel;
		return uisprite;
	}

	private UISprite WarpDrivePanel;

	private UISprite JumpComputerPanel;

	private UISprite m_JumpButton;

	/// <summary>
	/// Clip panel whose offset Update sets from the average charge level.
	/// </summary>
	private UIPanel m_JumpButtonMask;

	private UISprite m_JumpButtonInterior;

	private UILabel m_JumpButtonLabel;

	private UILabel m_JumpButtonLabelTop;

	/// <summary>
	/// These arrays are indexed by charge stage, 0 to NumWarpChargeStages - 1.
	/// </summary>
	private UILabel[] ChargeStage_Label;

	private UISprite[] ChargeStage_Bar;

	private UIPanel[] ChargeStage_BarMask;

	private string[] ChargeStage_Name;

	/// <summary>
	/// Set per stage in Update: 1 when prepping, 0.75 when paused, and 0.3 otherwise.
	/// </summary>
	private float TargetAlpha_WarpPanel;

	/// <summary>
	/// Time.time of the last bot charge start, used for the 15 s throttle.
	/// </summary>
	private float LastStartChargeWarpDriveTime;

	/// <summary>
	/// Time.time of the last bot jump, used for the 30 s throttle.
	/// </summary>
	private float LastBotStartJumpTime;

	private float LastEditWarpDriveRatioTime;

	private UISprite BlindJumpBtn;

	private UILabel BlindJumpBtnLabel;

	private UILabel BlindJumpWarning;
}
