/*
 * Draws a ship screen that lists auxiliary systems with their power figures and an On/Off switch
 * for each, and lets the player flip those switches. SetupUI builds one row per system into five
 * parallel lists. Each frame, Update reads the ship's AuxConfig bitmask to ease each row's slider
 * box and colours toward the On or Off look. DoInput hit-tests the On and Off labels and writes
 * bit changes both locally and through an RPC to all clients. Bit i of AuxConfig, row i of every
 * list and entry i of AuxSystemPowerAmounts all refer to the same system.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLEngineerAuxReactorScreen : PLUIScreen
{
	private UISprite MyPanel;

	private UILabel TotalOutput;

	/// <summary>
	/// This list and the next four are filled together in SetupUI, so they always have the same
	/// count and share an index per system.
	/// </summary>
	private List<UILabel> AllAuxSystemNameLabel = new List<UILabel>();

	private List<UILabel> AllAuxSystemPowerLabel = new List<UILabel>();

	private List<UILabel> AllAuxSystemPowerLabel_On = new List<UILabel>();

	private List<UILabel> AllAuxSystemPowerLabel_Off = new List<UILabel>();

	private List<UITexture> AllAuxSystemPowerLabel_Box = new List<UITexture>();

	/// <summary>
	/// Caps the number of rows; the toggles write AuxConfig back as a byte, so only bits 0 to 7 can
	/// be stored.
	/// </summary>
	private int numAuxSys = 8;

	private AudioSource MyAudioSource;

	protected override void Start()
	{
		base.Start();
		this.ScreenID = 11;
	}

	protected override void SetupUI()
	{
		base.SetupUI();
		// Top-left pivot on a 512 by 512 panel, so child positions use negative y to go downward.
		this.MyPanel = this.CreatePanel("Конфигурация AUX-систем", Vector3.zero, new Vector2(512f, 512f), base.UI_White, null, UIWidget.Pivot.TopLeft);
		UISprite uisprite = this.CreateSprite(this.MyScreenHubBase.ScreenThemeAtlas, "small_button_fill", new Vector3(256f, -75f), new Vector2(480f, 60f), PLUIScreen.UI_PoweredBlue, this.MyPanel.transform, UIWidget.Pivot.Center);
		this.CreateLabel("Общая прибавка AUX", new Vector3(30f, -75f), 15, base.UI_White, this.MyPanel.transform, UIWidget.Pivot.Left);
		this.TotalOutput = this.CreateLabel("OUTPUT", new Vector3(480f, -75f), 22, base.UI_White, this.MyPanel.transform, UIWidget.Pivot.Right);
		this.TotalOutput.trueTypeFont = PLGlobal.Instance.NormalBoldFont;
		// Rows are built only if ship info exists when SetupUI runs; otherwise the lists stay
		// empty and Update and DoInput loop zero times.
		if (this.MyScreenHubBase.OptionalShipInfo != null)
		{
			// First row sits at y = -130 and each later row is 48 lower, so the eighth row lands
			// at -130 - 7*48 = -466, still inside the panel.
			float y = -130f;
			// Row count is the smaller of the cap and the name table, so six names give six rows
			// even with the cap at 8.
			for (int i = 0; i < Mathf.Min(this.numAuxSys, PLGlobal.Instance.AuxSystemNames.Length); i++)
			{
				UILabel uilabel = this.CreateLabel(PLGlobal.Instance.AuxSystemNames[i], new Vector3(30f, y), 16, base.UI_White, this.MyPanel.transform, UIWidget.Pivot.Left);
				// Shows the raw amount only until the first Update replaces it with the
				// factor-scaled value.
				UILabel uilabel2 = this.CreateLabel(this.MyScreenHubBase.OptionalShipInfo.AuxSystemPowerAmounts[i].ToString("0"), new Vector3(320f, y), 14, base.UI_White, this.MyPanel.transform, UIWidget.Pivot.Right);
				// The box is the sliding highlight; Update moves it between the On label at x 450
				// and the Off label at x 375.
				UITexture uitexture = this.CreateTexture(PLGlobal.Instance.WhitePixel, new Vector3(450f, y), new Vector2(80f, 35f), base.UI_White, this.MyPanel.transform, UIWidget.Pivot.Center);
				UILabel uilabel3 = this.CreateLabel("Вкл", new Vector3(450f, y), 16, base.UI_White, this.MyPanel.transform, UIWidget.Pivot.Center);
				UILabel uilabel4 = this.CreateLabel("Выкл", new Vector3(375f, y), 16, base.UI_White, this.MyPanel.transform, UIWidget.Pivot.Center);
				uilabel.trueTypeFont = PLGlobal.Instance.NormalBoldFont;
				uilabel3.trueTypeFont = PLGlobal.Instance.NormalBoldFont;
				uilabel4.trueTypeFont = PLGlobal.Instance.NormalBoldFont;
				this.AllAuxSystemNameLabel.Add(uilabel);
				this.AllAuxSystemPowerLabel.Add(uilabel2);
				this.AllAuxSystemPowerLabel_On.Add(uilabel3);
				this.AllAuxSystemPowerLabel_Off.Add(uilabel4);
				this.AllAuxSystemPowerLabel_Box.Add(uitexture);
				y -= 48f;
			}
		}
	}

	public override void Update()
	{
		base.Update();
		this.UpdatePanelToTargetRootPanelColor(this.MyPanel);
		if (this.MyScreenHubBase != null && this.MyScreenHubBase.OptionalShipInfo != null)
		{
			this.TotalOutput.text = "+" + this.MyScreenHubBase.OptionalShipInfo.AuxOutputPowerAmount.ToString("0") + " MW";
			for (int i = 0; i < this.AllAuxSystemPowerLabel.Count; i++)
			{
				// Tests bit i; for i = 3 the mask is 8, so AuxConfig 0b1010 gives 8, which means
				// On.
				int num = 1 << i;
				int num2 = this.MyScreenHubBase.OptionalShipInfo.AuxConfig & num;
				// Ease rate: each frame moves a fraction deltaTime*4 of the remaining gap (about
				// 0.067 at 60 fps), and the box moves twice that, so it settles before the colours
				// do.
				float num3 = 4f;
				// Displayed power is the base amount times the ship's aux factor, rounded; for
				// example 12.4 * 1.5 = 18.6 shows as 19.
				this.AllAuxSystemPowerLabel[i].text = Mathf.RoundToInt(this.MyScreenHubBase.OptionalShipInfo.AuxSystemPowerAmounts[i] * this.MyScreenHubBase.OptionalShipInfo.GetAuxPowerFactor()).ToString();
				if (num2 != 0)
				{
					this.AllAuxSystemPowerLabel_Box[i].transform.localPosition = Vector3.Lerp(this.AllAuxSystemPowerLabel_Box[i].transform.localPosition, this.AllAuxSystemPowerLabel_On[i].transform.localPosition, Time.deltaTime * 2f * num3);
					this.AllAuxSystemNameLabel[i].color = Color.Lerp(this.AllAuxSystemNameLabel[i].color, base.UI_Grey, Time.deltaTime * num3);
					this.AllAuxSystemPowerLabel[i].color = Color.Lerp(this.AllAuxSystemPowerLabel[i].color, base.UI_DarkGrey, Time.deltaTime * num3);
					this.AllAuxSystemPowerLabel_On[i].color = Color.Lerp(this.AllAuxSystemPowerLabel_On[i].color, Color.black, Time.deltaTime * num3);
					this.AllAuxSystemPowerLabel_Off[i].color = Color.Lerp(this.AllAuxSystemPowerLabel_Off[i].color, base.UI_Grey, Time.deltaTime * num3);
					this.AllAuxSystemPowerLabel_Box[i].color = Color.Lerp(this.AllAuxSystemPowerLabel_Box[i].color, base.UI_Grey, Time.deltaTime * num3);
				}
				else
				{
					this.AllAuxSystemPowerLabel_Box[i].transform.localPosition = Vector3.Lerp(this.AllAuxSystemPowerLabel_Box[i].transform.localPosition, this.AllAuxSystemPowerLabel_Off[i].transform.localPosition, Time.deltaTime * 2f * num3);
					this.AllAuxSystemNameLabel[i].color = Color.Lerp(this.AllAuxSystemNameLabel[i].color, PLUIScreen.UI_PoweredBlue, Time.deltaTime * num3);
					this.AllAuxSystemPowerLabel[i].color = Color.Lerp(this.AllAuxSystemPowerLabel[i].color, PLUIScreen.UI_PoweredBlue, Time.deltaTime * num3);
					this.AllAuxSystemPowerLabel_On[i].color = Color.Lerp(this.AllAuxSystemPowerLabel_On[i].color, base.UI_Grey, Time.deltaTime * num3);
					this.AllAuxSystemPowerLabel_Off[i].color = Color.Lerp(this.AllAuxSystemPowerLabel_Off[i].color, Color.black, Time.deltaTime * num3);
					this.AllAuxSystemPowerLabel_Box[i].color = Color.Lerp(this.AllAuxSystemPowerLabel_Box[i].color, PLUIScreen.UI_PoweredBlue, Time.deltaTime * num3);
				}
			}
		}
	}

	public override void DoInput(Vector2 inMouseLoc, bool inCapturingMouse, PLUIScreen targetScreen)
	{
		base.DoInput(inMouseLoc, inCapturingMouse, targetScreen);
		// inMouseLoc is scaled by 512 to match the panel size before conversion to UI space.
		Vector2 vector = (Vector2)this.screenPointToUI(new Vector3(inMouseLoc.x * 512f, inMouseLoc.y * 512f, 0f));
		if (this.MyScreenHubBase.OptionalShipInfo != null)
		{
			for (int i = 0; i < this.AllAuxSystemPowerLabel_On.Count; i++)
			{
				int num = 1 << i;
				int num2 = this.MyScreenHubBase.OptionalShipInfo.AuxConfig & num;
				Rect uirectOfWidget = this.GetUIRectOfWidget(this.AllAuxSystemPowerLabel_On[i]);
				Rect uirectOfWidget2 = this.GetUIRectOfWidget(this.AllAuxSystemPowerLabel_Off[i]);
				// Replaces each label's rect with a fixed 60 by 35 hit area: the left edge moves
				// 30 units left and yMin rises by 17.5, half the height.
				uirectOfWidget.xMin -= 30f;
				uirectOfWidget2.xMin -= 30f;
				uirectOfWidget.yMin += 17.5f;
				uirectOfWidget2.yMin += 17.5f;
				uirectOfWidget.width = 60f;
				uirectOfWidget.height = 35f;
				uirectOfWidget2.width = 60f;
				uirectOfWidget2.height = 35f;
				if (inCapturingMouse && PLUIScreen.PointWithinUIRect(vector, uirectOfWidget))
				{
					this.AllAuxSystemPowerLabel_On[i].alpha = 1f;
					this.AllAuxSystemPowerLabel_On[i].color = Color.white;
					if (this.LastHoverButton != this.AllAuxSystemPowerLabel_On[i])
					{
						this.LastHoverButton = this.AllAuxSystemPowerLabel_On[i];
						this.PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_hover");
					}
					// Acts only while the bit is clear, so holding the button sets the bit once
					// and sends a single RPC. The local write gives instant feedback before the
					// RPC reaches every client, the sender included.
					if (PLInput.Instance.GetButton(PLInput.EInputActionName.click) && num2 == 0)
					{
						this.mouseUpFrame = false;
						this.MyScreenHubBase.OptionalShipInfo.AuxConfig_LastLocalEditTime = Time.time;
						this.MyScreenHubBase.OptionalShipInfo.AuxConfig |= (byte)(1 << i);
						PLServer.Instance.photonView.RPC("SetAuxReactorConfigOn", PhotonTargets.All, new object[]
						{
							this.MyScreenHubBase.OptionalShipInfo.ShipID,
							i
						});
					}
				}
				else
				{
					// Forgetting the hovered label here lets the hover sound play again on the
					// next entry.
					if (this.AllAuxSystemPowerLabel_On[i] == this.LastHoverButton)
					{
						this.LastHoverButton = null;
					}
					this.AllAuxSystemPowerLabel_On[i].alpha = 0.85f;
				}
				if (inCapturingMouse && PLUIScreen.PointWithinUIRect(vector, uirectOfWidget2))
				{
					this.AllAuxSystemPowerLabel_Off[i].alpha = 1f;
					this.AllAuxSystemPowerLabel_Off[i].color = Color.white;
					if (this.LastHoverButton != this.AllAuxSystemPowerLabel_Off[i])
					{
						this.LastHoverButton = this.AllAuxSystemPowerLabel_Off[i];
						this.PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_hover");
					}
					if (PLInput.Instance.GetButton(PLInput.EInputActionName.click) && num2 != 0)
					{
						this.mouseUpFrame = false;
						// Clears bit i; for AuxConfig 0b1010 and i = 1 the mask ~2 leaves 0b1000.
						this.MyScreenHubBase.OptionalShipInfo.AuxConfig = (byte)(this.MyScreenHubBase.OptionalShipInfo.AuxConfig & ~(1 << i));
						PLServer.Instance.photonView.RPC("SetAuxReactorConfigOff", PhotonTargets.All, new object[]
						{
							this.MyScreenHubBase.OptionalShipInfo.ShipID,
							i
						});
					}
				}
				else
				{
					if (this.AllAuxSystemPowerLabel_Off[i] == this.LastHoverButton)
					{
						this.LastHoverButton = null;
					}
					this.AllAuxSystemPowerLabel_Off[i].alpha = 0.85f;
				}
			}
		}
	}

	public override bool UIIsSetup()
	{
		// Counts as set up only after SetupUI has created the panel.
		return base.UIIsSetup() && this.MyPanel != null;
	}
}
