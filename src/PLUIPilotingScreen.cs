/*
 * Offers two pilot settings, thrust mode and sector display, as pairs of buttons. Clicks write the
 * chosen setting to the ship's info and control objects. Update restyles the buttons every frame
 * so that the active option of each pair shows white at full alpha. The others stay grey but keep
 * their hover alpha. The screen suits only class 1. A bot using it is given the ship when it mans
 * none and the ship has no controller.
 */
using UnityEngine;

public class PLUIPilotingScreen : PLUIScreen
{
	private UISprite MyPanel;

	private UISprite BinaryThrust;

	private UISprite PreciseThrust;

	private UISprite Sectors_Enabled;

	private UISprite Sectors_Disabled;

	protected override void Start()
	{
		base.Start();
		base.ScreenID = 5;
	}

	protected override void SetupUI()
	{
		base.SetupUI();
		MyPanel = CreatePanel("Пилотирование", new Vector3(0f, 0f, 0f), new Vector2(512f, 512f), UI_White);
		CreateLabel("Контроль движков", new Vector3(50f, -50f), 15, Color.white, MyPanel.transform, UIWidget.Pivot.TopLeft);
		BinaryThrust = CreateButton("BinaryThrust", "Простой", new Vector3(20f, -90f), new Vector2(220f, 40f), Color.white, MyPanel.transform);
		PreciseThrust = CreateButton("PreciseThrust", "Точный", new Vector3(20f, -140f), new Vector2(220f, 40f), Color.white, MyPanel.transform);
		CreateLabel("Показ секторов", new Vector3(50f, -240f), 15, Color.white, MyPanel.transform, UIWidget.Pivot.TopLeft);
		Sectors_Enabled = CreateButton("Sectors_Enabled", "Вкл", new Vector3(20f, -280f), new Vector2(220f, 40f), Color.white, MyPanel.transform);
		Sectors_Disabled = CreateButton("Sectors_Disabled", "Выкл", new Vector3(20f, -330f), new Vector2(220f, 40f), Color.white, MyPanel.transform);
		// Puts every button into the non-hovered look (alpha 0.5) before any mouse event arrives.
		OnButtonMouseAway(BinaryThrust);
		OnButtonMouseAway(PreciseThrust);
		OnButtonMouseAway(Sectors_Enabled);
		OnButtonMouseAway(Sectors_Disabled);
	}

	public override void OnButtonClick(UIWidget inButton)
	{
		base.OnButtonClick(inButton);
		// The sound plays on all cloned screens before the null checks, so a click with no ship
		// still makes a sound.
		PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
		if (!(MyScreenHubBase.OptionalShipInfo != null) || !(MyScreenHubBase.OptionalShipInfo.MyShipControl != null))
		{
			return;
		}
		switch (inButton.name)
		{
		case "BinaryThrust":
			// FlightThrustMode 0 is shown by BinaryThrust and 1 by PreciseThrust; Update uses the
			// same mapping.
			MyScreenHubBase.OptionalShipInfo.FlightThrustMode = 0;
			break;
		case "PreciseThrust":
			MyScreenHubBase.OptionalShipInfo.FlightThrustMode = 1;
			break;
		case "Sectors_Enabled":
			MyScreenHubBase.OptionalShipInfo.MyShipControl.ShowSectorsPilot = true;
			break;
		case "Sectors_Disabled":
			MyScreenHubBase.OptionalShipInfo.MyShipControl.ShowSectorsPilot = false;
			break;
		}
	}

	public override void OnButtonHover(UIWidget inButton)
	{
		inButton.alpha = 1f;
		if (LastHoverButton != inButton)
		{
			LastHoverButton = inButton;
			PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_hover");
		}
	}

	public override void OnButtonMouseAway(UIWidget inButton)
	{
		inButton.alpha = 0.5f;
		if (inButton == LastHoverButton)
		{
			LastHoverButton = null;
			PLInGameUI.HideTooltipMini();
		}
	}

	public override void Update()
	{
		base.Update();
		UpdatePanelToTargetRootPanelColor(MyPanel);
		// Thrust buttons need only OptionalShipInfo. The sector buttons below also need
		// MyShipControl and are left unstyled without it.
		if (!(MyScreenHubBase.OptionalShipInfo != null))
		{
			return;
		}
		// Color.grey * 0.5f halves alpha as well as RGB, so the alpha read before the color write
		// is put back on the unselected button. This keeps its hover value (1 or 0.5), while the
		// selected button is forced to 1.
		float alpha = BinaryThrust.alpha;
		BinaryThrust.color = ((MyScreenHubBase.OptionalShipInfo.FlightThrustMode != 0) ? (Color.grey * 0.5f) : Color.white);
		BinaryThrust.alpha = ((MyScreenHubBase.OptionalShipInfo.FlightThrustMode != 0) ? alpha : 1f);
		float alpha2 = PreciseThrust.alpha;
		PreciseThrust.color = ((MyScreenHubBase.OptionalShipInfo.FlightThrustMode != 1) ? (Color.grey * 0.5f) : Color.white);
		PreciseThrust.alpha = ((MyScreenHubBase.OptionalShipInfo.FlightThrustMode != 1) ? alpha2 : 1f);
		if (!(MyScreenHubBase.OptionalShipInfo.MyShipControl != null))
		{
			return;
		}
		float alpha3 = Sectors_Enabled.alpha;
		Sectors_Enabled.color = ((!MyScreenHubBase.OptionalShipInfo.MyShipControl.ShowSectorsPilot) ? (Color.grey * 0.5f) : Color.white);
		Sectors_Enabled.alpha = ((!MyScreenHubBase.OptionalShipInfo.MyShipControl.ShowSectorsPilot) ? alpha3 : 1f);
		float alpha4 = Sectors_Disabled.alpha;
		Sectors_Disabled.color = ((MyScreenHubBase.OptionalShipInfo.MyShipControl.ShowSectorsPilot) ? (Color.grey * 0.5f) : Color.white);
		Sectors_Disabled.alpha = ((MyScreenHubBase.OptionalShipInfo.MyShipControl.ShowSectorsPilot) ? alpha4 : 1f);
	}

	public override bool UIIsSetup()
	{
		return base.UIIsSetup() && MyPanel != null;
	}

	public override bool SuitableForClass(int inClassID)
	{
		// Only class ID 1 is accepted.
		return inClassID == 1;
	}

	public override void OptimizeForBot(PLBot inBot)
	{
		base.OptimizeForBot(inBot);
		// The bot takes the ship only if it mans none yet and GetCurrentShipControllerPlayerID
		// reports -1, so it doesn't replace an existing assignment.
		if (inBot.MannedShip == null && MyScreenHubBase.OptionalShipInfo != null && MyScreenHubBase.OptionalShipInfo.GetCurrentShipControllerPlayerID() == -1)
		{
			inBot.MannedShip = MyScreenHubBase.OptionalShipInfo;
		}
	}
}
