/*
 * Runs a ship's reactor control screen: a temperature bar, a stability readout, five editable
 * power bars, and a core-eject countdown shown in place of the controls. Start builds the outer
 * panel and SetupUI fills it with widgets. UIIsSetup keeps Update idle until TempBarValueLabel
 * exists. Each Update picks the reactor, then shows either the meltdown countdown or refreshed
 * bars and temperature. Bars 0–3 set per-system power levels and bar 4 sets the total reactor
 * limit. Player edits and bot decisions both reach the ship through OnEditValue or
 * SetShipPowerLevel, which also apply the level locally through PLReactor.SetPowerLevels.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLEngineerReactorScreen : PLUIScreen
{
	/// <summary>
	/// One bar per power ID 0–4, built in SetupUI. Index 4 is the total limit, the others are
	/// systems.
	/// </summary>
	private PLUIEditableReactorEditBar[] m_EditableBar = new PLUIEditableReactorEditBar[5];

	private UILabel[] m_EngineerLabels = new UILabel[5];

	private List<PLPoweredShipComponent> AllPoweredShipComponents = new List<PLPoweredShipComponent>();

	protected UILabel m_ComponentPanelLabel;

	protected UISprite m_ComponentPanel;

	protected UITexture m_ComponentIcon;

	protected UIWidget m_MainComponentPanel;

	protected UILabel TempBarLabel;

	protected UILabel TempBarValueLabel;

	protected UILabel TempBarValueLabelInMask;

	protected UILabel TempBarValueLabel_Max;

	protected UILabel TempBarValueLabelInMask_Max;

	protected UILabel StabilityBarLabel;

	protected UILabel StabilityBarValueLabel;

	protected UISprite TempBar;

	protected UIWidget TempBarOuter;

	protected UIPanel TempBarMask;

	protected UILabel OutputBarLabel;

	protected UISprite OutputBar;

	protected PLReactor MyReactor;

	protected UILabel TitleLabel;

	protected UIWidget MeltdownPanel;

	protected UILabel MeltdownLabel;

	/// <summary>
	/// Per-screen throttle for the bot's cool-off team message, separate from the bot's own
	/// cool-off timestamp.
	/// </summary>
	private float LastStartedReactorTempCooloffTime_MsgTime;

	private PLCachedFormatString<int> cTempBarValueLabel = new PLCachedFormatString<int>("{0}", int.MinValue);

	private PLCachedFormatString<int> cTempMaxBarValueLabel = new PLCachedFormatString<int>("{0}", int.MinValue);

	private PLCachedFormatString<int> cStabilityBarValueLabel = new PLCachedFormatString<int>("{0}", int.MinValue);

	protected override void Start()
	{
		base.Start();
		// Passes TitleLabel as an out parameter, so Update can later write the reactor name or
		// "Нет реактора" into the panel's title.
		this.m_ComponentPanel = this.CreatePanelEditable(string.Empty, Vector3.zero, this.ScreenSize, base.UI_White, out this.TitleLabel, null, UIWidget.Pivot.TopLeft);
		this.m_ComponentPanelLabel = this.CreateLabel(string.Empty, new Vector3(this.ScreenSize.x * 0.5f, -22f, 0f), 16, Color.black, this.m_ComponentPanel.cachedTransform, UIWidget.Pivot.Center);
		this.m_ComponentPanelLabel.trueTypeFont = PLGlobal.Instance.NormalBoldFont;
		// SetupUI builds every reactor widget under this panel and skips all of them if it is
		// null.
		this.m_MainComponentPanel = this.CreateBlankPanel("MainComponentPanel", new Vector3(11f, -40f, 0f), new Vector2(491f, 250f), this.m_ComponentPanel.cachedTransform, UIWidget.Pivot.TopLeft);
		this.ScreenID = 1;
	}

	public override bool SuitableForClass(int inClassID)
	{
		return inClassID == 4;
	}

	public override void OptimizeForBot(PLBot inBot)
	{
		// Defaults apply when there is no bot or owner: no extra cooling (1 − 0 clamps to 1) and a
		// safety factor of 1.
		float coolingFactor = 1f;
		float safetyFactor = 1f;
		if (inBot != null && inBot.PlayerOwner != null)
		{
			if (inBot.PlayerOwner.GetPriorityLevel(13) != 0)
			{
				float tempRatio = this.MyScreenHubBase.OptionalShipInfo.MyStats.ReactorTempCurrent / this.MyScreenHubBase.OptionalShipInfo.MyStats.ReactorTempMax;
				// Cool-off mode starts above 95% of max temperature and holds for 10 s after the
				// last start. The timestamp is only refreshed while still above 95%, so the 0.75
				// factor outlasts the spike by up to 10 s.
				if (tempRatio > 0.95f || Time.time - inBot.LastStartedReactorTempCooloffTime < 10f)
				{
					coolingFactor = 0.75f;
					if (tempRatio > 0.95f)
					{
						inBot.LastStartedReactorTempCooloffTime = Time.time;
						// Throttles the team message to once per 25 s for this screen.
						if (Time.time - this.LastStartedReactorTempCooloffTime_MsgTime > 25f)
						{
							this.LastStartedReactorTempCooloffTime_MsgTime = Time.time;
							PLServer.Instance.photonView.RPC("TeamMessage", PhotonTargets.All, new object[]
							{
								"Cooling off the reactor!",
								inBot.PlayerOwner.GetPlayerID()
							});
						}
						// The button-press animation RPC is throttled to once per 5 s per pawn.
						// The same guard is repeated for every change below.
						if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
						{
							inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
							inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PushButton", PhotonTargets.All, new object[0]);
						}
					}
				}
				else
				{
					// Cooling grows steeply with heat. With priority level 3 and a temperature
					// ratio of 0.5, the factor is 0.6 × 0.5^3.5 ≈ 0.053, so 1 − cooling is about
					// 0.947 before stepping.
					coolingFactor = inBot.PlayerOwner.GetPriorityLevel(13) * 0.2f;
					coolingFactor *= Mathf.Pow(this.MyScreenHubBase.OptionalShipInfo.MyStats.ReactorTempCurrent / this.MyScreenHubBase.OptionalShipInfo.MyStats.ReactorTempMax, 3.5f);
				}
			}
			else
			{
				coolingFactor = 0f;
			}
			// Each priority-17 level lowers the safety factor by 0.2. Level 2 gives 1.1 − 0.4 =
			// 0.7, before clamping and stepping.
			safetyFactor = 1.1f - inBot.PlayerOwner.GetPriorityLevel(17) * 0.2f;
		}
		// The total limit is the product of the stepped safety and cooling terms. In cool-off this
		// means the cooling term is 0.25 before stepping.
		float totalLimit = PLUIEditableReactorEditBar.ApplyStepping(Mathf.Clamp01(safetyFactor)) * PLUIEditableReactorEditBar.ApplyStepping(Mathf.Clamp(1f - coolingFactor, 0f, 1f));
		// Each system's bot target is its priority level × 0.2, so level 5 gives 1.0.
		float weaponsLimit = inBot.PlayerOwner.GetPriorityLevel(45) * 0.2f;
		float engineeringLimit = inBot.PlayerOwner.GetPriorityLevel(46) * 0.2f;
		float scienceLimit = inBot.PlayerOwner.GetPriorityLevel(48) * 0.2f;
		float shieldsLimit = inBot.PlayerOwner.GetPriorityLevel(47) * 0.2f;
		// These edit times index the same power IDs as the bars: 3 for weapons, 0 for engineering,
		// 1 for science, 2 for shields.
		float weaponsEditTime = this.MyScreenHubBase.OptionalShipInfo.SystemPowerLevelEditTime[3];
		float engineeringEditTime = this.MyScreenHubBase.OptionalShipInfo.SystemPowerLevelEditTime[0];
		float scienceEditTime = this.MyScreenHubBase.OptionalShipInfo.SystemPowerLevelEditTime[1];
		float shieldsEditTime = this.MyScreenHubBase.OptionalShipInfo.SystemPowerLevelEditTime[2];
		float reactorTotalPowerLimitEditTime = this.MyScreenHubBase.OptionalShipInfo.ReactorTotalPowerLimitEditTime;
		PLPriorityMetadata_Float weaponsMetadata = inBot.PlayerOwner.GetPriorityMetadata<PLPriorityMetadata_Float>(EAIPriorityListDisplayed.ENG_WEAPONS_FACTOR, 0);
		PLPriorityMetadata_Float engineeringMetadata = inBot.PlayerOwner.GetPriorityMetadata<PLPriorityMetadata_Float>(EAIPriorityListDisplayed.ENG_ENGINEERING_FACTOR, 0);
		PLPriorityMetadata_Float scienceMetadata = inBot.PlayerOwner.GetPriorityMetadata<PLPriorityMetadata_Float>(EAIPriorityListDisplayed.ENG_SCIENCE_FACTOR, 0);
		PLPriorityMetadata_Float shieldsMetadata = inBot.PlayerOwner.GetPriorityMetadata<PLPriorityMetadata_Float>(EAIPriorityListDisplayed.ENG_SHIELDS_FACTOR, 0);
		PLPriorityMetadata_Float safetyMetadata = inBot.PlayerOwner.GetPriorityMetadata<PLPriorityMetadata_Float>(EAIPriorityListDisplayed.ENG_REACTOR_SAFETY, 0);
		// A system is overwritten only if its last edit is older than the metadata's Data seconds,
		// or 5 s with no metadata. A player edit stamps this time in OnEditValue, which holds the
		// bot off for that window.
		if (Time.time - weaponsEditTime > ((weaponsMetadata != null) ? weaponsMetadata.Data : 5f))
		{
			// Sets the level on the server directly with the player flag false, then mirrors it
			// into the local stats so the display updates at once.
			PLServer.Instance.SetShipPowerLevel(this.MyScreenHubBase.OptionalShipInfo.ShipID, 3, weaponsLimit, false);
			PLReactor.SetPowerLevels(this.MyScreenHubBase.OptionalShipInfo.MyStats, 3, weaponsLimit);
			if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
			{
				inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
				inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PushButton", PhotonTargets.All, new object[0]);
			}
		}
		if (Time.time - engineeringEditTime > ((engineeringMetadata != null) ? engineeringMetadata.Data : 5f))
		{
			PLServer.Instance.SetShipPowerLevel(this.MyScreenHubBase.OptionalShipInfo.ShipID, 0, engineeringLimit, false);
			PLReactor.SetPowerLevels(this.MyScreenHubBase.OptionalShipInfo.MyStats, 0, engineeringLimit);
			if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
			{
				inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
				inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PushButton", PhotonTargets.All, new object[0]);
			}
		}
		if (Time.time - scienceEditTime > ((scienceMetadata != null) ? scienceMetadata.Data : 5f))
		{
			PLServer.Instance.SetShipPowerLevel(this.MyScreenHubBase.OptionalShipInfo.ShipID, 1, scienceLimit, false);
			PLReactor.SetPowerLevels(this.MyScreenHubBase.OptionalShipInfo.MyStats, 1, scienceLimit);
			if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
			{
				inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
				inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PushButton", PhotonTargets.All, new object[0]);
			}
		}
		if (Time.time - shieldsEditTime > ((shieldsMetadata != null) ? shieldsMetadata.Data : 5f))
		{
			PLServer.Instance.SetShipPowerLevel(this.MyScreenHubBase.OptionalShipInfo.ShipID, 2, shieldsLimit, false);
			PLReactor.SetPowerLevels(this.MyScreenHubBase.OptionalShipInfo.MyStats, 2, shieldsLimit);
			if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
			{
				inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
				inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PushButton", PhotonTargets.All, new object[0]);
			}
		}
		// The total limit also requires a changed value, so the bot does not resend an identical
		// limit. OnEditValue is called with player false, so it does not reset
		// ReactorTotalPowerLimitEditTime.
		if (Time.time - reactorTotalPowerLimitEditTime > ((safetyMetadata != null) ? safetyMetadata.Data : 5f) && this.m_EditableBar[4].MyLimit != totalLimit)
		{
			this.m_EditableBar[4].MyLimit = totalLimit;
			this.OnEditValue(this.m_EditableBar[4], false);
			if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
			{
				inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
				inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PushButton", PhotonTargets.All, new object[0]);
			}
		}
	}

	protected override void SetupUI()
	{
		base.SetupUI();
		if (this.m_MainComponentPanel != null)
		{
			this.TempBar = this.CreateHorizontalBar(new Vector3(170f, -20f, 0f), new Vector2(300f, 80f), 0.5f, Color.red, this.m_MainComponentPanel.cachedTransform, out this.TempBarMask, base.UI_White);
			// The bar's outer widget sits two transforms up. It carries the alpha used to dim the
			// whole temperature section.
			this.TempBarOuter = this.TempBar.transform.parent.parent.GetComponent<UIWidget>();
			this.TempBarValueLabel = this.CreateLabel("000", new Vector3(205f, -50f, 0f), 28, Color.white, this.m_MainComponentPanel.cachedTransform, UIWidget.Pivot.Left);
			// Two copies of each temperature label are made at the same spot. The copy reparented
			// into the mask keeps its world position, so it is clipped along with the bar fill.
			this.TempBarValueLabelInMask = this.CreateLabel("000", new Vector3(205f, -50f, 0f), 28, Color.white, this.m_MainComponentPanel.cachedTransform, UIWidget.Pivot.Left);
			this.TempBarValueLabelInMask.transform.SetParent(this.TempBarMask.cachedTransform, true);
			this.TempBarValueLabel_Max = this.CreateLabel("000", new Vector3(205f, -90f, 0f), 12, Color.grey, this.m_MainComponentPanel.cachedTransform, UIWidget.Pivot.BottomLeft);
			this.TempBarValueLabelInMask_Max = this.CreateLabel("000", new Vector3(205f, -90f, 0f), 12, Color.grey, this.m_MainComponentPanel.cachedTransform, UIWidget.Pivot.BottomLeft);
			this.TempBarValueLabelInMask_Max.transform.SetParent(this.TempBarMask.cachedTransform, true);
			this.StabilityBarLabel = this.CreateLabel("Стабильность", new Vector3(15f, -20f, 0f), 14, Color.white, this.m_MainComponentPanel.cachedTransform, UIWidget.Pivot.TopLeft);
			this.StabilityBarValueLabel = this.CreateLabel("000", new Vector3(15f, -40f, 0f), 28, Color.white, this.m_MainComponentPanel.cachedTransform, UIWidget.Pivot.TopLeft);
			this.TempBarValueLabel.trueTypeFont = PLGlobal.Instance.NormalBoldFont;
			for (int i = 0; i < 5; i++)
			{
				// Bars are stacked 70 units apart, from y −120 (bar 0) to −400 (bar 4). Each reads
				// its requested and used levels through the two delegates.
				this.m_EditableBar[i] = this.CreateReactorEditableHorizontalBar(i, new Vector3(165f, -120 - 70 * i, 0f), new PLEngineerReactorScreen.GetPowerLevel(this.GetPowerRequest), new PLEngineerReactorScreen.GetPowerUsageLevel(this.GetPowerUsage), out this.m_EngineerLabels[i], Color.white, this.m_MainComponentPanel.cachedTransform);
			}
			// The meltdown panel gets no parent transform. Update shows or hides it by alpha only.
			this.MeltdownPanel = this.CreateBlankPanel("MeltdownPanel", Vector3.zero, new Vector2(512f, 512f), null, UIWidget.Pivot.TopLeft);
			UITexture meltdownBackground = this.CreateTexture(PLGlobal.Instance.WhitePixel, new Vector3(-231f, 100f), new Vector2(462f, 250f), base.UI_White, this.MeltdownPanel.transform, UIWidget.Pivot.TopLeft);
			this.CreateLabel("ИЗВЛЕКИТЕ ЯДРО!", new Vector3(meltdownBackground.width * 0.5f, -50f), 18, Color.black, meltdownBackground.transform, UIWidget.Pivot.Center);
			this.MeltdownLabel = this.CreateLabel("30.0 sec", new Vector3(meltdownBackground.width * 0.5f, -150f), 38, Color.red, meltdownBackground.transform, UIWidget.Pivot.Center);
			this.CreateLabel("ВЗРЫВ ВНУТРИ КОРАБЛЯ", new Vector3(meltdownBackground.width * 0.5f, -200f), 20, Color.red, meltdownBackground.transform, UIWidget.Pivot.Center);
		}
	}

	public float GetPowerUsage(int inID)
	{
		return PLReactor.GetPowerLevelOfType(this.MyScreenHubBase.OptionalShipInfo.MyStats, inID);
	}

	public float GetPowerRequest(int inID)
	{
		// IDs 0–3 return the per-system requested level, and any other ID returns the total
		// reactor limit percent.
		if (inID < 4)
		{
			return this.MyScreenHubBase.OptionalShipInfo.SystemPowerLevels[inID];
		}
		return this.MyScreenHubBase.OptionalShipInfo.ReactorTotalPowerLimitPercent;
	}

	private void UpdateCoreTempSection()
	{
		// TempBarOuter is set only in SetupUI, so before that the whole section is skipped.
		if (this.TempBarOuter != null)
		{
			if (this.MyReactor != null)
			{
				PLGlobal.SafeLabelSetText(this.TempBarValueLabel, this.cTempBarValueLabel.ToString(Mathf.RoundToInt(this.MyScreenHubBase.OptionalShipInfo.MyStats.ReactorTempCurrent)));
				PLGlobal.SafeLabelSetText(this.TempBarValueLabelInMask, this.cTempBarValueLabel.ToString(Mathf.RoundToInt(this.MyScreenHubBase.OptionalShipInfo.MyStats.ReactorTempCurrent)));
				PLGlobal.SafeLabelSetText(this.TempBarValueLabel_Max, this.cTempMaxBarValueLabel.ToString(Mathf.RoundToInt(this.MyScreenHubBase.OptionalShipInfo.MyStats.ReactorTempMax)));
				PLGlobal.SafeLabelSetText(this.TempBarValueLabelInMask_Max, this.cTempMaxBarValueLabel.ToString(Mathf.RoundToInt(this.MyScreenHubBase.OptionalShipInfo.MyStats.ReactorTempMax)));
				// Stability is shown as a percentage of 1 − CoreInstability. An instability of
				// 0.25 shows 75, and values outside 0–1 clamp to 0 or 100.
				PLGlobal.SafeLabelSetText(this.StabilityBarValueLabel, this.cStabilityBarValueLabel.ToString(Mathf.RoundToInt(Mathf.Clamp01(1f - this.MyScreenHubBase.OptionalShipInfo.CoreInstability) * 100f)));
				// The clip window shifts left by the unfilled fraction of the mask. At 60% of max
				// and a mask width of 300, the offset is (0.6 − 1) × 300 = −120, and at or above
				// max it is 0.
				this.TempBarMask.clipOffset = new Vector2((Mathf.Clamp01(this.MyScreenHubBase.OptionalShipInfo.MyStats.ReactorTempCurrent / this.MyScreenHubBase.OptionalShipInfo.MyStats.ReactorTempMax) - 1f) * (float)this.TempBarMask.width, 0f);
				this.TempBarOuter.alpha = 1f;
				if (this.MyScreenHubBase.OptionalShipInfo.IsReactorTempCritical())
				{
					// Blinks between grey and white every half second while the ship reports
					// critical temperature.
					this.TempBarValueLabel.color = ((Time.time % 1f < 0.5f) ? Color.grey : Color.white);
				}
				else
				{
					this.TempBarValueLabel.color = Color.white;
				}
			}
			else
			{
				// With no reactor, only the main value and stability read "N/A", and the section
				// fades to 0.1 alpha. The max and in-mask labels keep their last text but take the
				// faded alpha below.
				PLGlobal.SafeLabelSetText(this.TempBarValueLabel, "N/A");
				PLGlobal.SafeLabelSetText(this.StabilityBarValueLabel, "N/A");
				this.TempBarMask.clipOffset = new Vector2(0f, 0f);
				this.TempBarOuter.alpha = 0.1f;
			}
			// Every readout copies the main label's color, so the critical blink applies to all of
			// them.
			this.TempBarValueLabelInMask.color = this.TempBarValueLabel.color;
			this.TempBarValueLabel_Max.color = this.TempBarValueLabel.color;
			this.TempBarValueLabelInMask_Max.color = this.TempBarValueLabel.color;
			this.StabilityBarValueLabel.color = this.TempBarValueLabel.color;
			this.TempBarValueLabel.alpha = this.TempBarOuter.alpha;
			this.TempBarValueLabelInMask.alpha = this.TempBarOuter.alpha;
			// The max-temperature labels run at 70% of the section's alpha, to stay dimmer than
			// the current value.
			this.TempBarValueLabel_Max.alpha = this.TempBarOuter.alpha * 0.7f;
			this.TempBarValueLabelInMask_Max.alpha = this.TempBarOuter.alpha * 0.7f;
			this.TempBar.alpha = this.TempBarOuter.alpha;
			this.StabilityBarLabel.alpha = this.TempBarOuter.alpha;
			this.StabilityBarValueLabel.alpha = this.TempBarOuter.alpha;
		}
	}

	private float GetMaxReactorOutput()
	{
		// Starts at float.MinValue so the first conduit always replaces it.
		float maxUsage = float.MinValue;
		for (int i = 0; i < 4; i++)
		{
			float maxUsageOfConduitID = this.MyScreenHubBase.OptionalShipInfo.MyStats.GetMaxUsageOfConduitID(i);
			if (maxUsageOfConduitID > maxUsage)
			{
				maxUsage = maxUsageOfConduitID;
			}
		}
		// The bar scale is the largest of conduit IDs 0–3's max usage and the boosted reactor
		// output max.
		return Mathf.Max(this.MyScreenHubBase.OptionalShipInfo.MyStats.ReactorBoostedOutputMax, maxUsage);
	}

	public override bool UIIsSetup()
	{
		return this.TempBarValueLabel != null;
	}

	public override void DoInput(Vector2 inMouseLoc, bool inCapturingMouse, PLUIScreen targetScreen)
	{
		// While the core should be ejected, input is ignored entirely, so bars cannot be edited
		// during the countdown.
		if (!this.MyScreenHubBase.OptionalShipInfo.ShouldEjectReactorCore())
		{
			// The mouse location is scaled by 512 before conversion into UI coordinates.
			Vector2 mousePos = (Vector2)this.screenPointToUI(new Vector3(inMouseLoc.x * 512f, inMouseLoc.y * 512f, 0f));
			base.DoInput(inMouseLoc, inCapturingMouse, targetScreen);
			this.UpdatePowerBars(mousePos, inCapturingMouse);
		}
	}

	private void UpdatePowerBars(Vector2 mousePos, bool inCapturingMouse)
	{
		int index = 0;
		float maxReactorOutput = this.GetMaxReactorOutput();
		foreach (PLUIEditableReactorEditBar bar in this.m_EditableBar)
		{
			if (index < 4)
			{
				// Reloads each bar's limit from ship info before handling input, so changes made
				// elsewhere (other players, bots) appear on the bar.
				bar.MyLimit = this.MyScreenHubBase.OptionalShipInfo.SystemPowerLevels[index];
			}
			else
			{
				bar.MyLimit = this.MyScreenHubBase.OptionalShipInfo.ReactorTotalPowerLimitPercent;
			}
			// Every bar shares the same scale, taken from GetMaxReactorOutput.
			bar.OnInput(mousePos, maxReactorOutput, inCapturingMouse);
			index++;
		}
	}

	protected override Color TargetRootPanelColor()
	{
		if (this.MyScreenHubBase != null && this.MyScreenHubBase.OptionalShipInfo != null && this.MyScreenHubBase.OptionalShipInfo.IsSensorWeaknessActive(ESensorWeakness.REACTOR_WEAKNESS))
		{
			// With the reactor sensor weakness active, the panel alternates between red and the
			// normal color: one second each, a two-second cycle.
			return (Time.time * 0.5f % 1f < 0.5f) ? base.UI_Red : base.TargetRootPanelColor();
		}
		return base.TargetRootPanelColor();
	}

	public override void Update()
	{
		base.Update();
		this.UpdatePanelToTargetRootPanelColor(this.m_ComponentPanel);
		if (this.UIIsSetup() && this.MyScreenHubBase.OptionalShipInfo != null && PLServer.Instance != null)
		{
			this.MyReactor = this.MyScreenHubBase.OptionalShipInfo.MyReactor;
			// A reactor sitting in a cargo slot is treated as no reactor.
			if (this.MyReactor != null && this.MyReactor.InCargoSlot())
			{
				this.MyReactor = null;
			}
			if (this.MyReactor == null)
			{
				PLGlobal.SafeLabelSetText(this.TitleLabel, "Нет реактора");
			}
			else
			{
				PLGlobal.SafeLabelSetText(this.TitleLabel, this.MyReactor.Name);
			}
			if (this.MyScreenHubBase.OptionalShipInfo.ShouldEjectReactorCore())
			{
				this.MeltdownPanel.alpha = 1f;
				this.m_ComponentPanel.alpha = 0.1f;
				// The countdown runs from 30 s based on estimated server time. If 12 500 ms have
				// passed since the meltdown began, it shows "17.5 sec".
				this.MeltdownLabel.text = (30f - (PLServer.Instance.GetEstimatedServerMs() - this.MyScreenHubBase.OptionalShipInfo.LastReactorMeltdownBeginTime) * 0.001f).ToString("0.0") + " sec";
			}
			else
			{
				this.MeltdownPanel.alpha = 0f;
				this.m_ComponentPanel.alpha = 1f;
				// While the mouse is captured, DoInput drives the bars, so Update refreshes them
				// only when it is not. It passes a zero position and no capture, so the values
				// sync without editing.
				if (!this.IsCapturingMouse)
				{
					this.UpdatePowerBars(new Vector2(0f, 0f), false);
				}
				this.UpdateCoreTempSection();
			}
		}
	}

	/// <summary>
	/// Builds one bar's widgets and wires them into a PLUIEditableReactorEditBar. The caller
	/// receives the name label through outLabel.
	/// </summary>
	protected PLUIEditableReactorEditBar CreateReactorEditableHorizontalBar(int inID, Vector3 inPosition, PLEngineerReactorScreen.GetPowerLevel inFunc, PLEngineerReactorScreen.GetPowerUsageLevel inLevelFunc, out UILabel outLabel, Color inInteriorColor, Transform inParent)
	{
		PLUIEditableReactorEditBar editBar = new PLUIEditableReactorEditBar(this);
		editBar.MyID = inID;
		editBar.MyGetValueFunction = inFunc;
		editBar.MyGetUsageValueFunction = inLevelFunc;
		Vector2 barSize = new Vector2(300f, 70f);
		UITexture barBG = this.CreateTexture(PLGlobal.Instance.MaintenenceButtonBG, inPosition, barSize, PLUIScreen.UI_PoweredBlue, inParent, UIWidget.Pivot.TopLeft);
		// The black inner texture is inset 2 units on each side, leaving a 2-unit border of the
		// background texture.
		UITexture barInnerBG = this.CreateTexture(PLGlobal.Instance.BlackPixel, inPosition + new Vector3(2f, -2f, 0f), barSize - new Vector2(4f, 4f), Color.black, inParent, UIWidget.Pivot.TopLeft);
		UITexture barUsage = this.CreateTexture(PLGlobal.Instance.WhitePixel, Vector3.zero, barSize, PLUIScreen.UI_PoweredBlue, barBG.cachedTransform, UIWidget.Pivot.TopLeft);
		UITexture barLimitTriangle = this.CreateTexture(PLGlobal.Instance.TriangleIcon, Vector3.zero, new Vector2(16f, 16f), Color.white, barBG.cachedTransform, UIWidget.Pivot.TopLeft);
		UILabel barLabel = this.CreateLabel("No Value", new Vector3(-150f, -15f, 0f), 15, Color.white, barBG.cachedTransform, UIWidget.Pivot.TopLeft);
		// IDs outside 0–4 keep the "No Value" text.
		switch (inID)
		{
		case 0:
			barLabel.text = "Инженеринг";
			break;
		case 1:
			barLabel.text = "Лаб";
			break;
		case 2:
			barLabel.text = "Щит";
			break;
		case 3:
			barLabel.text = "Орудия";
			break;
		case 4:
			barLabel.text = "Общее";
			break;
		}
		// Depth order is background, then inner black, then usage fill on top.
		barUsage.depth = barBG.depth + 2;
		barInnerBG.depth = barBG.depth + 1;
		barBG.depth = barBG.depth;
		editBar.BarBG = barBG;
		editBar.BarInnerBG = barInnerBG;
		editBar.BarLimitTriangle = barLimitTriangle;
		editBar.BarUsage = barUsage;
		outLabel = barLabel;
		barBG.name = "Bar_Editable_Horizontal";
		return editBar;
	}

	public override void OnEditValue(PLUIEditableReactorEditBar inBar, bool player)
	{
		// Ignores IDs 5 and up, and −1.
		if (inBar.MyID >= 5 || inBar.MyID == -1)
		{
			return;
		}
		// Sends the new level to the master client along with whether a player made the change.
		PLServer.Instance.photonView.RPC("SetShipPowerLevel", PhotonTargets.MasterClient, new object[]
		{
			this.MyScreenHubBase.OptionalShipInfo.ShipID,
			inBar.MyID,
			inBar.MyLimit,
			player
		});
		// Only player edits stamp the edit time. This makes OptimizeForBot wait before overriding
		// a human choice.
		if (player)
		{
			if (inBar.MyID != 4)
			{
				this.MyScreenHubBase.OptionalShipInfo.SystemPowerLevelEditTime[inBar.MyID] = Time.time;
			}
			else
			{
				this.MyScreenHubBase.OptionalShipInfo.ReactorTotalPowerLimitEditTime = Time.time;
			}
		}
		// Applies the level locally right away rather than waiting for the master client.
		PLReactor.SetPowerLevels(this.MyScreenHubBase.OptionalShipInfo.MyStats, inBar.MyID, inBar.MyLimit);
	}

	/// <summary>
	/// Signature for the bar callbacks that return a power value by ID. GetPowerRequest and
	/// GetPowerUsage match both delegates.
	/// </summary>
	public delegate float GetPowerLevel(int inID);

	public delegate float GetPowerUsageLevel(int inID);
}
