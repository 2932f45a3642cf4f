/*
 * Runs a ship's startup terminal: a six-step checklist, a boot button and a warp-core button whose
 * fills show progress, and a bot routine that works the same switches. Update reads the shared
 * ship info and its startup switchboard every frame. It rolls the step index back when a switch is
 * off and forces switches 1 and 2 off until the OS is booted or the warp drive primed. It also
 * finishes timed boot and priming from estimated server milliseconds and advances the checklist
 * one step at a time. Clicks and bot actions change none of this state themselves; they send RPCs
 * through PLServer carrying the ship ID and a server timestamp.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLStartupScreen : PLUIScreen
{
	protected override void Start()
	{
		base.Start();
		this.ScreenID = 15;
		// float.MinValue makes Time.time minus the stored value enormous, so each switch's 0.68 s
		// cooldown in OptimizeForBot has already expired on the first call.
		for (int i = 0; i < this.AI_LastPullSwitchTime.Length; i++)
		{
			this.AI_LastPullSwitchTime[i] = float.MinValue;
		}
		this.CanHaveNoSignal = false;
		this.RenderingCanBeDisabled = false;
	}

	/// <summary>
	/// Builds a button that can show a left-to-right fill: the button sprite, a clipping panel
	/// parented to it, a blue fill sprite inside that panel, and two copies of the text. One copy
	/// sits on the button and one inside the panel, where it is clipped along with the fill. Only
	/// the button sprite is registered in AllStylizedElements and AllButtons. The first label
	/// out-parameter receives the copy inside the panel and the second the copy on the button;
	/// Update drives the fill by setting the panel's clipOffset.
	/// </summary>
	protected UISprite CreateSquareButtonEditableWithLoadingBar(string inButtonName, string inButtonText, Vector3 inPosition, Vector2 inSize, int fontSize, Color inColor, out UILabel outLabelTop, out UILabel outLabel, out UISprite outInteriorBar, out UIPanel outMaskPanel, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		UISprite uisprite = base.CreateSprite(this.MyScreenHubBase.ScreenThemeAtlas, "small_button", inPosition, inSize, inColor, inParent, inPivot);
		UIPanel uipanel = base.CreateClippingPanel("BarMask", Vector3.zero, inSize, uisprite.cachedTransform, inPivot);
		UISprite uisprite2 = base.CreateSprite(this.MyScreenHubBase.ScreenThemeAtlas, "small_button_fill", Vector3.zero, inSize, Color.blue, uipanel.cachedTransform, inPivot);
		// OnButtonClick dispatches on this name, so it must match the strings compared there.
		uisprite.name = inButtonName;
		UILabel uilabel = base.CreateLabel(inButtonText, new Vector3(inSize.x * 0.5f, inSize.y * -0.5f, 0f), fontSize, inColor, uisprite.cachedTransform, UIWidget.Pivot.Center);
		UILabel uilabel2 = base.CreateLabel(inButtonText, Vector3.zero, fontSize, inColor, uipanel.cachedTransform, UIWidget.Pivot.Center);
		base.AllStylizedElements.Add(uisprite);
		base.AllButtons.Add(uisprite);
		// Putting the panel at the button's centre and the fill back by half the size lines the
		// fill's top-left up with the button's top-left; e.g. a 256×70 button gives fill (-128,
		// 35) and panel (128, -35).
		uisprite2.cachedTransform.localPosition = new Vector3(-inSize.x * 0.5f, inSize.y * 0.5f, 0f);
		uipanel.cachedTransform.localPosition = new Vector3(inSize.x * 0.5f, inSize.y * -0.5f, 0f);
		outLabel = uilabel;
		outLabelTop = uilabel2;
		outInteriorBar = uisprite2;
		outMaskPanel = uipanel;
		return uisprite;
	}

	protected override void SetupUI()
	{
		base.SetupUI();
		this.BG = base.CreateBox(Vector3.zero, new Vector2(512f, 512f), Color.black, null, UIWidget.Pivot.TopLeft);
		// The step list is filled further down, so at this point the count is 0; Update rewrites
		// this text every frame once ship info is available.
		this.StepCounterLabel = base.CreateLabel("Шаг /" + this.AllStartupSteps.Count.ToString(), new Vector3(20f, 20f), 15, this.UI_White, null, UIWidget.Pivot.TopLeft);
		this.StepTextLabel = base.CreateLabel("Text", new Vector3(256f, 120f), 26, this.UI_White, null, UIWidget.Pivot.Top);
		// Heights of the boot and warp buttons and the gap between them; the warp button's y is
		// 300 + 70 + 0 = 370, offset from the boot button by its height plus the gap.
		float num = 70f;
		float num2 = 45f;
		float num3 = 0f;
		this.BootShipOS_Btn = this.CreateSquareButtonEditableWithLoadingBar("BootShipOS_Btn", "Загрузить ОС", new Vector3(20f, 300f), new Vector2(256f, num), 16, this.UI_White, out this.BootShipOS_Btn_Label, out this.BootShipOS_Btn_Label_Top, out this.BootShipOS_Btn_Interior_Bar, out this.BootShipOS_Btn_MaskPanel, null, UIWidget.Pivot.TopLeft);
		this.PrimeWarpCore_Btn = this.CreateSquareButtonEditableWithLoadingBar("PrimeWarpCore_Btn", "Ядро варпа", new Vector3(20f, 300f + num + num3), new Vector2(256f, num2), 13, this.UI_White, out this.PrimeWarpCore_Btn_Label, out this.PrimeWarpCore_Btn_Label_Top, out this.PrimeWarpCore_Btn_Interior_Bar, out this.PrimeWarpCore_Btn_MaskPanel, null, UIWidget.Pivot.TopLeft);
		// Order matters because Update advances by index: 0 waits for lever 1, 1 for the OS boot,
		// 2 for lever 2, 3 for warp priming, 4 for lever 3, and 5 is the final state with no
		// advance rule.
		this.AllStartupSteps.Add(new PLStartupScreenStep("Потяните рычаг 1"));
		this.AllStartupSteps.Add(new PLStartupScreenStep("Загрузка ОС"));
		this.AllStartupSteps.Add(new PLStartupScreenStep("Потяните рычаг 2"));
		this.AllStartupSteps.Add(new PLStartupScreenStep("Ядро варпа"));
		this.AllStartupSteps.Add(new PLStartupScreenStep("Включите щиты рычагом 3"));
		this.AllStartupSteps.Add(new PLStartupScreenStep("Система активна"));
		// The index lives on the shared ship info, so building this UI restarts the checklist at
		// the first step.
		if (this.MyScreenHubBase != null && this.MyScreenHubBase.OptionalShipInfo != null)
		{
			this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex = 0;
		}
	}

	public override void OnButtonHover(UIWidget inButton)
	{
		base.OnButtonHover(inButton);
		// Hovered buttons go fully opaque and drop back to half alpha on mouse-away.
		inButton.alpha = 1f;
	}

	public override void OnButtonMouseAway(UIWidget inButton)
	{
		base.OnButtonMouseAway(inButton);
		inButton.alpha = 0.5f;
	}

	public override void OnButtonClick(UIWidget inButton)
	{
		base.OnButtonClick(inButton);
		// Each branch only requests an action. It needs the matching switch (0 for boot, 1 for
		// warp) to report GetLateStatus true and that action not already in progress. It then
		// broadcasts an RPC to all clients with the ship ID and the estimated server time; Update
		// measures progress against LastStartBootTime or LastStartWarpPrime.
		if (this.MyScreenHubBase.OptionalShipInfo != null)
		{
			string name = inButton.name;
			if (!(name == "BootShipOS_Btn"))
			{
				if (name == "PrimeWarpCore_Btn")
				{
					if (!this.MyScreenHubBase.OptionalShipInfo.IsPrimingWarpDrive)
					{
						if (this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard != null && this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(1))
						{
							PLServer.Instance.photonView.RPC("SetLastStartWarpPrimeTime", PhotonTargets.All, new object[]
							{
								this.MyScreenHubBase.OptionalShipInfo.ShipID,
								PLServer.Instance.GetEstimatedServerMs()
							});
						}
					}
				}
			}
			else if (!this.MyScreenHubBase.OptionalShipInfo.IsShipOSBootingUp)
			{
				if (this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard != null && this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(0))
				{
					PLServer.Instance.photonView.RPC("SetLastStartBootTime", PhotonTargets.All, new object[]
					{
						this.MyScreenHubBase.OptionalShipInfo.ShipID,
						PLServer.Instance.GetEstimatedServerMs()
					});
				}
			}
		}
	}

	public override bool UIIsSetup()
	{
		// StepCounterLabel is created in SetupUI, so its presence marks this screen's UI as built.
		return base.UIIsSetup() && this.StepCounterLabel != null;
	}

	public override void Update()
	{
		base.Update();
		// Nothing runs until the hub, its ship info, the switchboard and PLServer all exist.
		// Everything below runs on every client, and the two master-client blocks are the only
		// places here that clear ShipOSIsBooted or WarpDriveIsPrimed.
		if (this.MyScreenHubBase != null && this.MyScreenHubBase.OptionalShipInfo != null && this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard != null && PLServer.Instance != null)
		{
			// StartupStepIndex is shared ship state and may fall outside 0–5, so the list index is
			// range-checked.
			if (this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex >= 0 && this.AllStartupSteps.Count > this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex)
			{
				this.StepTextLabel.text = this.AllStartupSteps[this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex].Text;
			}
			// The rollbacks run before the step switch at the end, so a lowered switch rewinds the
			// index and also blocks re-advancing in the same frame. Lever 1 off returns to step 0;
			// the master also marks the OS unbooted, removes hostile viruses and clears the send
			// queue.
			if (this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(0) == false)
			{
				this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex = 0;
				if (PhotonNetwork.isMasterClient)
				{
					this.MyScreenHubBase.OptionalShipInfo.ShipOSIsBooted = false;
					this.MyScreenHubBase.OptionalShipInfo.RemoveHostileViruses();
					this.MyScreenHubBase.OptionalShipInfo.ClearSendQueue();
				}
			}
			if (this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(1) == false)
			{
				// Lever 2 off caps the index at 2, its own step, so earlier progress stays: index
				// 4 becomes 2 while index 1 stays 1. The master also unprimes the warp drive and
				// disables crew control.
				this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex = Mathf.Min(this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex, 2);
				if (PhotonNetwork.isMasterClient)
				{
					this.MyScreenHubBase.OptionalShipInfo.WarpDriveIsPrimed = false;
					this.MyScreenHubBase.OptionalShipInfo.CrewControlEnabled = false;
				}
			}
			if (this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(2) == false)
			{
				// Lever 3 off caps the index at 4, putting a finished checklist back at the shield
				// step.
				this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex = Mathf.Min(this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex, 4);
			}
			// These checks use GetStatus rather than GetLateStatus. Switch 1 cannot stay on before
			// the OS has booted and switch 2 cannot stay on before the warp drive is primed, so
			// each is forced off every frame until then.
			if (this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetStatus(1) && !this.MyScreenHubBase.OptionalShipInfo.ShipOSIsBooted)
			{
				this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.SetStatus(1, false);
			}
			if (this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetStatus(2) && !this.MyScreenHubBase.OptionalShipInfo.WarpDriveIsPrimed)
			{
				this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.SetStatus(2, false);
			}
			// Boot completes once more than NormalBootTimeMs of estimated server time has passed
			// since LastStartBootTime; each client decides this from its own estimate of server
			// time.
			if (this.MyScreenHubBase.OptionalShipInfo.IsShipOSBootingUp && PLServer.Instance.GetEstimatedServerMs() - this.MyScreenHubBase.OptionalShipInfo.LastStartBootTime > this.MyScreenHubBase.OptionalShipInfo.NormalBootTimeMs)
			{
				this.MyScreenHubBase.OptionalShipInfo.IsShipOSBootingUp = false;
				this.MyScreenHubBase.OptionalShipInfo.ShipOSIsBooted = true;
			}
			// Same timer rule for warp priming, using LastStartWarpPrime and
			// NormalWarpPrimeTimeMs.
			if (this.MyScreenHubBase.OptionalShipInfo.IsPrimingWarpDrive && PLServer.Instance.GetEstimatedServerMs() - this.MyScreenHubBase.OptionalShipInfo.LastStartWarpPrime > this.MyScreenHubBase.OptionalShipInfo.NormalWarpPrimeTimeMs)
			{
				this.MyScreenHubBase.OptionalShipInfo.IsPrimingWarpDrive = false;
				this.MyScreenHubBase.OptionalShipInfo.WarpDriveIsPrimed = true;
			}
			// A finished state clears its in-progress flag, so after this point the done and
			// running flags of an action are never both true.
			if (this.MyScreenHubBase.OptionalShipInfo.ShipOSIsBooted)
			{
				this.MyScreenHubBase.OptionalShipInfo.IsShipOSBootingUp = false;
			}
			if (this.MyScreenHubBase.OptionalShipInfo.WarpDriveIsPrimed)
			{
				this.MyScreenHubBase.OptionalShipInfo.IsPrimingWarpDrive = false;
			}
			// Fill fractions for the two buttons: 1 when done, elapsed over duration clamped to
			// 0–1 while running, 0 otherwise; e.g. 3000 ms into a 6000 ms boot gives 0.5.
			float num = 0f;
			float num2 = 0f;
			if (this.MyScreenHubBase.OptionalShipInfo.ShipOSIsBooted)
			{
				num = 1f;
			}
			else if (this.MyScreenHubBase.OptionalShipInfo.IsShipOSBootingUp)
			{
				num = Mathf.Clamp01((PLServer.Instance.GetEstimatedServerMs() - this.MyScreenHubBase.OptionalShipInfo.LastStartBootTime) / (float)this.MyScreenHubBase.OptionalShipInfo.NormalBootTimeMs);
			}
			if (this.MyScreenHubBase.OptionalShipInfo.WarpDriveIsPrimed)
			{
				num2 = 1f;
			}
			else if (this.MyScreenHubBase.OptionalShipInfo.IsPrimingWarpDrive)
			{
				num2 = Mathf.Clamp01((PLServer.Instance.GetEstimatedServerMs() - this.MyScreenHubBase.OptionalShipInfo.LastStartWarpPrime) / (float)this.MyScreenHubBase.OptionalShipInfo.NormalWarpPrimeTimeMs);
			}
			// Shown 1-based, so index 0 reads as step 1 of 6.
			this.StepCounterLabel.text = "Шаг " + (this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex + 1).ToString() + "/" + this.AllStartupSteps.Count.ToString();
			// Slides each mask's clip window left by (1 − fraction) of the button width so that
			// share of the fill is cut off; for the 256-wide boot button, 0.5 gives −128 and 0
			// gives −256.
			this.BootShipOS_Btn_MaskPanel.clipOffset = new Vector2((num - 1f) * this.BootShipOS_Btn.width, 0f);
			this.PrimeWarpCore_Btn_MaskPanel.clipOffset = new Vector2((num2 - 1f) * this.PrimeWarpCore_Btn.width, 0f);
			// The index is read once, so at most one step is gained per frame. Each case waits for
			// its own condition: lever 1 late status, OS booted, lever 2 late status, warp primed,
			// lever 3 late status. Index 5 and any out-of-range value match no case and stay put.
			int startupStepIndex = this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex;
			if (startupStepIndex != 0)
			{
				if (startupStepIndex != 1)
				{
					if (startupStepIndex != 2)
					{
						if (startupStepIndex == 3)
						{
							if (this.MyScreenHubBase.OptionalShipInfo.WarpDriveIsPrimed)
							{
								this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex++;
							}
						}
						else if (startupStepIndex == 4)
						{
							if (this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(2))
							{
								this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex++;
							}
						}
					}
					else if (this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(1))
					{
						this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex++;
					}
				}
				else if (this.MyScreenHubBase.OptionalShipInfo.ShipOSIsBooted)
				{
					this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex++;
				}
			}
			else if (this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(0))
			{
				this.MyScreenHubBase.OptionalShipInfo.StartupStepIndex++;
			}
		}
	}

	public override bool SuitableForClass(int inClassID)
	{
		// Any class ID is accepted.
		return true;
	}

	public override void OptimizeForBot(PLBot inBot)
	{
		// Works the startup sequence for a bot through RPCs only. Each switch has its own 0.68 s
		// cooldown, the pawn animation RPC is held to once per 5 s through the pawn's
		// LastAnimRPCTime, and the boot and prime requests each have a separate 5 s throttle.
		if (this.MyScreenHubBase.OptionalShipInfo != null && this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard != null)
		{
			// Switch 0 is turned on whenever its status is off, with a button-push animation.
			if (Time.time - this.AI_LastPullSwitchTime[0] > 0.68f && !this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetStatus(0))
			{
				this.AI_LastPullSwitchTime[0] = Time.time;
				PLServer.Instance.photonView.RPC("SetStartupSwitchStatus", PhotonTargets.All, new object[]
				{
					this.MyScreenHubBase.OptionalShipInfo.ShipID,
					0,
					true
				});
				if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
				{
					inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
					inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PushButton", PhotonTargets.All, new object[0]);
				}
			}
			// Switch 1 is turned on once switch 0 reports GetLateStatus true. Update keeps forcing
			// switch 1 off while the OS is not booted, so this branch can fire again after each
			// cooldown, while the boot request sent with it stays limited to once per 5 s.
			if (Time.time - this.AI_LastPullSwitchTime[1] > 0.68f && this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(0) && !this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetStatus(1))
			{
				this.AI_LastPullSwitchTime[1] = Time.time;
				PLServer.Instance.photonView.RPC("SetStartupSwitchStatus", PhotonTargets.All, new object[]
				{
					this.MyScreenHubBase.OptionalShipInfo.ShipID,
					1,
					true
				});
				if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
				{
					inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
					inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PullLever", PhotonTargets.All, new object[0]);
				}
				if (Time.time - this.AI_LastStartShipOSBootTime > 5f)
				{
					this.AI_LastStartShipOSBootTime = Time.time;
					PLServer.Instance.photonView.RPC("SetLastStartBootTime", PhotonTargets.All, new object[]
					{
						this.MyScreenHubBase.OptionalShipInfo.ShipID,
						PLServer.Instance.GetEstimatedServerMs()
					});
				}
			}
			// With a main priority whose TypeData is 31, the bot turns switch 2 off. With any
			// other priority, it turns switch 2 on once switch 1 reports GetLateStatus true, and
			// requests warp priming at most once per 5 s.
			if (inBot.PlayerOwner.ActiveMainPriority != null && inBot.PlayerOwner.ActiveMainPriority.TypeData == 31)
			{
				if (Time.time - this.AI_LastPullSwitchTime[2] > 0.68f && inBot.PlayerOwner != null && inBot.PlayerOwner.GetPawn() != null && this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetStatus(2))
				{
					this.AI_LastPullSwitchTime[2] = Time.time;
					PLServer.Instance.photonView.RPC("SetStartupSwitchStatus", PhotonTargets.All, new object[]
					{
						this.MyScreenHubBase.OptionalShipInfo.ShipID,
						2,
						false
					});
					if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
					{
						inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
						inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PullLever", PhotonTargets.All, new object[0]);
						return;
					}
				}
			}
			else if (Time.time - this.AI_LastPullSwitchTime[2] > 0.68f && inBot.PlayerOwner != null && inBot.PlayerOwner.GetPawn() != null && this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(1) && !this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetStatus(2))
			{
				this.AI_LastPullSwitchTime[2] = Time.time;
				PLServer.Instance.photonView.RPC("SetStartupSwitchStatus", PhotonTargets.All, new object[]
				{
					this.MyScreenHubBase.OptionalShipInfo.ShipID,
					2,
					true
				});
				if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
				{
					inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
					inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PullLever", PhotonTargets.All, new object[0]);
				}
				if (Time.time - this.AI_LastWarpDrivePrimeCoreTime > 5f)
				{
					this.AI_LastWarpDrivePrimeCoreTime = Time.time;
					PLServer.Instance.photonView.RPC("SetLastStartWarpPrimeTime", PhotonTargets.All, new object[]
					{
						this.MyScreenHubBase.OptionalShipInfo.ShipID,
						PLServer.Instance.GetEstimatedServerMs()
					});
				}
			}
		}
	}

	private UITexture BG;

	private UILabel StepCounterLabel;

	private UILabel StepTextLabel;

	private UISprite BootShipOS_Btn;

	private UISprite BootShipOS_Btn_Interior_Bar;

	private UILabel BootShipOS_Btn_Label;

	private UILabel BootShipOS_Btn_Label_Top;

	private UIPanel BootShipOS_Btn_MaskPanel;

	private UISprite PrimeWarpCore_Btn;

	private UISprite PrimeWarpCore_Btn_Interior_Bar;

	private UILabel PrimeWarpCore_Btn_Label;

	private UILabel PrimeWarpCore_Btn_Label_Top;

	private UIPanel PrimeWarpCore_Btn_MaskPanel;

	private UISprite ToggleReactorCooling_Btn;

	private UILabel ToggleReactorCooling_Btn_Label;

	private UISprite ToggleShipLights_Btn;

	private UILabel ToggleShipLights_Btn_Label;

	/// <summary>
	/// Checklist prompts indexed by StartupStepIndex; filled in SetupUI.
	/// </summary>
	private List<PLStartupScreenStep> AllStartupSteps = new List<PLStartupScreenStep>();

	/// <summary>
	/// Time.time of the bot's last RPC for each switch, indexed by switch number; seeded with
	/// float.MinValue in Start.
	/// </summary>
	private float[] AI_LastPullSwitchTime = new float[4];

	/// <summary>
	/// Time.time of the bot's last boot request, and below it the last warp-prime request, each
	/// limiting its RPC to once per 5 s.
	/// </summary>
	private float AI_LastStartShipOSBootTime;

	private float AI_LastWarpDrivePrimeCoreTime;
}
