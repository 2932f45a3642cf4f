/*
 * Draws a ship's nuclear device console and drives it each frame from the ship info's
 * NuclearLaunchStage, which runs from 0 to 3. Update highlights the label for the current stage,
 * shows only the widgets that belong to that stage, and keeps one selectable row for each nuclear
 * device component. When a device is loaded and an active nuke exists, Update also slides the
 * drawer over to the tracker page. ShouldProcessButton accepts a button click only in the same
 * stages in which Update shows that button. Device selection, launch and detonation go out as
 * server RPCs.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLWeaponsNukeScreen : PLUIScreen
{
	private UITexture BG;
	private UILabel TopLabel;
	private UISprite PanelBG;
	private UILabel TitleLabel;
	private UIPanel ClippingPanel;
	private const int numSteps = 4;
	/// <summary>
	/// Indexed by launch stage; Update paints the entry for the current stage white and the others
	/// dark grey.
	/// </summary>
	private UILabel[] NuclearDeviceLaunchStepLabels;
	private UIWidget DrawerScrollRoot;
	private UILabel LoadNuclearDeviceLabel;
	private UISprite UnloadNulearDeviceButton;
	private UISprite LaunchNukeButton;
	private UILabel LaunchNukeButtonLabel;
	private UITexture NukeIcon;
	private UILabel NukeLaunchText;
	private UILabel EmptyTargetListLabel;
	private UIWidget DeviceTrackerPanel;
	private UILabel DeviceTrackerDistLabel;
	private UILabel DeviceTrackerDistResultLabel;
	private UILabel DeviceTrackerRangeLabel;
	private UILabel DeviceTrackerRangeResultLabel;
	private UILabel DeviceTrackerFuelLabel;
	private UILabel DeviceTrackerFuelResultLabel;
	private UISprite DeviceTrackerDetonateButton;
	/// <summary>
	/// Horizontal offset applied to DrawerScrollRoot, eased toward 0 for the device list or toward
	/// -1024 to bring the tracker page, placed at x 1024 inside the drawer, into view.
	/// </summary>
	private float xLerp;
	/// <summary>
	/// Holds one entry per nuclear device row. UpdateNuclearDeviceList adds and prunes entries, and
	/// DoInput hit-tests them.
	/// </summary>
	private List<PLNuclearDeviceDrawObject> AllNuclearDeviceDrawObjects = new List<PLNuclearDeviceDrawObject>();
	protected override void Start()
	{
		base.Start();
		ScreenID = 4;
	}

	protected override void SetupUI()
	{
		base.SetupUI();
		// PanelBG also serves as the setup marker that UIIsSetup checks.
		PanelBG = CreatePanelEditable("Ядерное устройство", Vector3.zero, ScreenSize, UI_White, out TitleLabel);
		// DrawerScrollRoot is parented to this panel, so the drawer's pages slide inside it.
		ClippingPanel = CreateClippingPanel("ClippingPanel", new Vector3(10f, 0f), new Vector2(492f, 492f));
		NuclearDeviceLaunchStepLabels = new UILabel[4];
		NuclearDeviceLaunchStepLabels[0] = CreateLabel("устройство пустое", Vector2.zero, 22, UI_White);
		NuclearDeviceLaunchStepLabels[1] = CreateLabel("устройство загружено", Vector2.zero, 22, UI_White);
		NuclearDeviceLaunchStepLabels[2] = CreateLabel("готово к выстрелу", Vector2.zero, 22, UI_White);
		NuclearDeviceLaunchStepLabels[3] = CreateLabel("выстрел произведен", Vector2.zero, 22, UI_White);
		for (int i = 0; i < 4; i++)
		{
			// Stacks the step labels 28 units apart: y is 200, 172, 144 and 116 for steps 0 to 3.
			NuclearDeviceLaunchStepLabels[i].transform.localPosition = new Vector3(-200f, 200f - 28f * i);
		}
		DrawerScrollRoot = CreateBlankPanel("DrawerScrollRoot", new Vector3(0f, 20f), new Vector2(512f, 512f), ClippingPanel.transform);
		LoadNuclearDeviceLabel = CreateLabel("загрузить ядерную ракету", new Vector3(0f, 20f), 15, UI_White, DrawerScrollRoot.transform, UIWidget.Pivot.Top);
		// The first argument is the widget name that OnButtonClick and ShouldProcessButton switch
		// on.
		UnloadNulearDeviceButton = CreateButton("UnloadNuclearDevice", "выгрузить ядерную ракету", new Vector3(56f, 206f), new Vector2(400f, 50f), UI_White);
		LaunchNukeButton = CreateButtonEditable("BeginLaunchSequence", "запустить устройство", new Vector3(-225f, -200f), new Vector2(450f, 50f), Color.red, out LaunchNukeButtonLabel, DrawerScrollRoot.transform);
		NukeIcon = CreateTexture(PLGlobal.Instance.ClassIcons[3], new Vector3(-50f, -70f), new Vector2(100f, 100f), Color.red, DrawerScrollRoot.transform);
		NukeLaunchText = CreateLabel("готово к запуску", new Vector3(0f, -175f), 15, Color.red, DrawerScrollRoot.transform, UIWidget.Pivot.Top);
		EmptyTargetListLabel = CreateLabel("нет целей!", new Vector3(512f, -50f), 15, Color.red, DrawerScrollRoot.transform, UIWidget.Pivot.Top);
		// Positioned one drawer width past the empty-target label, so it is visible only once
		// xLerp has eased to -1024.
		DeviceTrackerPanel = CreateBlankPanel("DeviceTrackerPanel", new Vector3(1024f, 0f), new Vector2(512f, 512f), DrawerScrollRoot.transform);
		DeviceTrackerDistLabel = CreateLabel("дист", new Vector3(-200f, -20f), 15, UI_White, DeviceTrackerPanel.transform);
		DeviceTrackerDistResultLabel = CreateLabel("---", new Vector3(200f, -20f), 19, UI_White, DeviceTrackerPanel.transform, UIWidget.Pivot.Right);
		DeviceTrackerRangeLabel = CreateLabel("дальн", new Vector3(-200f, -50f), 15, UI_White, DeviceTrackerPanel.transform);
		DeviceTrackerRangeResultLabel = CreateLabel("---", new Vector3(200f, -50f), 19, UI_White, DeviceTrackerPanel.transform, UIWidget.Pivot.Right);
		DeviceTrackerFuelLabel = CreateLabel("топл", new Vector3(-200f, -80f), 15, UI_White, DeviceTrackerPanel.transform);
		DeviceTrackerFuelResultLabel = CreateLabel("---", new Vector3(200f, -80f), 19, UI_White, DeviceTrackerPanel.transform, UIWidget.Pivot.Right);
		DeviceTrackerDetonateButton = CreateButton("DetonateDevice", "взорвать", new Vector3(-200f, -150f), new Vector2(400f, 50f), Color.red, DeviceTrackerPanel.transform);
	}

	public bool DoesNuclearDeviceHaveDrawObject(PLNuclearDevice inNuclearDevice)
	{
		// Matches by reference and skips null entries.
		foreach (PLNuclearDeviceDrawObject allNuclearDeviceDrawObject in AllNuclearDeviceDrawObjects)
		{
			if (allNuclearDeviceDrawObject != null && allNuclearDeviceDrawObject.NuclearDevice == inNuclearDevice)
			{
				return true;
			}
		}
		return false;
	}

	private void UpdateNuclearDeviceList()
	{
		// This list drives both steps below: it adds rows for new devices and prunes rows whose
		// device has left it.
		List<PLShipComponent> list = MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_NUCLEARDEVICE, false);
		foreach (PLShipComponent item in list)
		{
			PLNuclearDevice pLNuclearDevice = item as PLNuclearDevice;
			// Only devices without a row get one, so calling this every frame never duplicates
			// rows.
			if (pLNuclearDevice != null && !DoesNuclearDeviceHaveDrawObject(pLNuclearDevice))
			{
				PLNuclearDeviceDrawObject pLNuclearDeviceDrawObject = new PLNuclearDeviceDrawObject();
				pLNuclearDeviceDrawObject.NuclearDevice = pLNuclearDevice;
				// Because the row is a child of DrawerScrollRoot, it slides along with the drawer.
				pLNuclearDeviceDrawObject.RootPanel = CreateBlankPanel("RootPanel_NuclearDevice", Vector3.zero, new Vector2(512f, 512f), DrawerScrollRoot.transform, UIWidget.Pivot.Center);
				pLNuclearDeviceDrawObject.BGSprite = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "small_button", new Vector3(-220f, 25f), new Vector2(440f, 50f), UI_White, pLNuclearDeviceDrawObject.RootPanel.transform);
				pLNuclearDeviceDrawObject.NameLabel = CreateLabel("---", new Vector3(-200f, 0f), 13, UI_White, pLNuclearDeviceDrawObject.RootPanel.transform, UIWidget.Pivot.Left);
				AllStylizedElements.Add(pLNuclearDeviceDrawObject.BGSprite);
				AllNuclearDeviceDrawObjects.Add(pLNuclearDeviceDrawObject);
			}
		}
		// Stale rows are gathered first, because removing items from AllNuclearDeviceDrawObjects
		// while enumerating it would throw.
		List<PLNuclearDeviceDrawObject> list2 = new List<PLNuclearDeviceDrawObject>();
		int num = 0;
		foreach (PLNuclearDeviceDrawObject allNuclearDeviceDrawObject in AllNuclearDeviceDrawObjects)
		{
			if (allNuclearDeviceDrawObject != null && allNuclearDeviceDrawObject.NuclearDevice != null && list.Contains(allNuclearDeviceDrawObject.NuclearDevice) && allNuclearDeviceDrawObject.RootPanel != null)
			{
				// Only kept rows advance num, so the rows stack without gaps: y is -50, -100 and
				// -150 for the first three.
				allNuclearDeviceDrawObject.RootPanel.transform.localPosition = new Vector3(0f, -50f - 50f * num);
				num++;
				allNuclearDeviceDrawObject.NameLabel.text = allNuclearDeviceDrawObject.NuclearDevice.Name;
				// Rows are shown only in stage 0, the one stage in which DoInput allows a device
				// to be picked.
				if (MyScreenHubBase.OptionalShipInfo.NuclearLaunchStage == 0)
				{
					PLGlobal.SafeGameObjectSetActive(allNuclearDeviceDrawObject.RootPanel.gameObject, true);
				}
				else
				{
					PLGlobal.SafeGameObjectSetActive(allNuclearDeviceDrawObject.RootPanel.gameObject, false);
				}
			}
			else
			{
				// Removes entries that are null, have no device, have no panel, or whose device is
				// no longer installed.
				list2.Add(allNuclearDeviceDrawObject);
			}
		}
		foreach (PLNuclearDeviceDrawObject item2 in list2)
		{
			if (item2 != null)
			{
				if (item2.RootPanel != null)
				{
					// The row's GameObject is destroyed before the entry is dropped, so its
					// widgets do not linger on screen.
					Object.Destroy(item2.RootPanel.gameObject);
				}
				AllNuclearDeviceDrawObjects.Remove(item2);
			}
		}
	}

	public override void Update()
	{
		base.Update();
		UpdatePanelToTargetRootPanelColor(PanelBG);
		for (int i = 0; i < 4; i++)
		{
			if (i == MyScreenHubBase.OptionalShipInfo.NuclearLaunchStage)
			{
				NuclearDeviceLaunchStepLabels[i].color = UI_White;
			}
			else
			{
				NuclearDeviceLaunchStepLabels[i].color = UI_DarkGrey;
			}
		}
		// Everything below reads widgets that exist only after SetupUI has run.
		if (!UIIsSetup())
		{
			return;
		}
		UpdateNuclearDeviceList();
		// Each link in the chain is checked, so the tracker labels simply keep their last text
		// when there is no tracked target.
		if (MyScreenHubBase.OptionalShipInfo.ActiveNuke != null && MyScreenHubBase.OptionalShipInfo.ActiveNuke.TargetShip != null && MyScreenHubBase.OptionalShipInfo.ActiveNuke.TargetShip.Exterior != null && MyScreenHubBase.OptionalShipInfo.ActiveNuke.TargetShip.Exterior.transform != null)
		{
			// World distance times 5 is shown as metres; a gap of 200 units reads "1000 m".
			float num = (MyScreenHubBase.OptionalShipInfo.ActiveNuke.TargetShip.GetCurrentSensorPosition() - MyScreenHubBase.OptionalShipInfo.ActiveNuke.transform.position).magnitude * 5f;
			DeviceTrackerDistResultLabel.text = num.ToString("0") + " m";
			DeviceTrackerRangeResultLabel.text = MyScreenHubBase.OptionalShipInfo.ActiveNuke.Range.ToString("0") + " m";
			// Fuel is treated as a fraction, so 0.425 is shown as "42.50 %".
			DeviceTrackerFuelResultLabel.text = (MyScreenHubBase.OptionalShipInfo.ActiveNuke.Fuel * 100f).ToString("0.00") + " %";
		}
		// These visibility rules match ShouldProcessButton: unload in stages 1 and 2, launch only
		// in stage 2.
		PLGlobal.SafeGameObjectSetActive(UnloadNulearDeviceButton.gameObject, MyScreenHubBase.OptionalShipInfo.NuclearLaunchStage > 0 && MyScreenHubBase.OptionalShipInfo.NuclearLaunchStage < 3);
		PLGlobal.SafeGameObjectSetActive(LoadNuclearDeviceLabel.gameObject, MyScreenHubBase.OptionalShipInfo.NuclearLaunchStage == 0);
		PLGlobal.SafeGameObjectSetActive(NukeIcon.gameObject, MyScreenHubBase.OptionalShipInfo.NuclearLaunchStage == 2);
		PLGlobal.SafeGameObjectSetActive(NukeLaunchText.gameObject, MyScreenHubBase.OptionalShipInfo.NuclearLaunchStage == 2);
		PLGlobal.SafeGameObjectSetActive(LaunchNukeButton.gameObject, MyScreenHubBase.OptionalShipInfo.NuclearLaunchStage == 2);
		if (MyScreenHubBase.OptionalShipInfo.TargetShip == null)
		{
			LaunchNukeButtonLabel.text = "нет цели";
		}
		else
		{
			LaunchNukeButtonLabel.text = "цель" + MyScreenHubBase.OptionalShipInfo.TargetShip.ShipName;
		}
		// The detonate button is dimmed for 3 seconds after LastFireNukeTime, the same window that
		// OnButtonClick enforces.
		if (Time.time - MyScreenHubBase.OptionalShipInfo.LastFireNukeTime > 3f)
		{
			DeviceTrackerDetonateButton.alpha = 1f;
		}
		else
		{
			DeviceTrackerDetonateButton.alpha = 0.3f;
		}
		if (MyScreenHubBase.OptionalShipInfo.LoadedNuclearDevice != null && MyScreenHubBase.OptionalShipInfo.ActiveNuke != null)
		{
			// Each frame covers deltaTime*5 of the remaining distance; at 60 fps that is about 8%.
			// Lerp clamps t at 1, so a frame longer than 0.2 s snaps the drawer straight to its
			// target.
			xLerp = Mathf.Lerp(xLerp, -1024f, Time.deltaTime * 5f);
		}
		else
		{
			xLerp = Mathf.Lerp(xLerp, 0f, Time.deltaTime * 5f);
		}
		DrawerScrollRoot.transform.localPosition = new Vector3(xLerp, 20f);
	}

	public override bool UIIsSetup()
	{
		// PanelBG stays null until SetupUI creates it.
		return base.UIIsSetup() && PanelBG != null;
	}

	public override void OnButtonClick(UIWidget inButton)
	{
		switch (inButton.name)
		{
		case "UnloadNuclearDevice":
			PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_off");
			// The stage is reset locally at once. The RPC sends -1 in the argument where DoInput
			// sends a device NetID.
			MyScreenHubBase.OptionalShipInfo.NuclearLaunchStage = 0;
			PLServer.Instance.photonView.RPC("NuclearStage_SelectDevice", PhotonTargets.All, MyScreenHubBase.OptionalShipInfo.ShipID, -1);
			break;
		case "BeginLaunchSequence":
			PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_on");
			// Without a target, the click only plays the sound and sends nothing.
			if (MyScreenHubBase.OptionalShipInfo.TargetShip != null)
			{
				PLMusic.PostEvent("play_sxX_ship_biscuit_weapon_nuke_launch", base.gameObject);
				// Sent to the master client only, carrying this ship's ID and the target ship's
				// ID.
				PLServer.Instance.photonView.RPC("Nuclear_Launch", PhotonTargets.MasterClient, MyScreenHubBase.OptionalShipInfo.ShipID, MyScreenHubBase.OptionalShipInfo.TargetShip.ShipID);
			}
			break;
		case "DetonateDevice":
			// Repeats Update's 3-second gate, so a click on the dimmed button does nothing.
			if (Time.time - MyScreenHubBase.OptionalShipInfo.LastFireNukeTime > 3f)
			{
				PLServer.Instance.photonView.RPC("Nuclear_DetonateDevice", PhotonTargets.MasterClient, MyScreenHubBase.OptionalShipInfo.ShipID);
			}
			break;
		}
	}

	protected override bool ShouldProcessButton(UIWidget inButton)
	{
		switch (inButton.name)
		{
		case "UnloadNuclearDevice":
			// Returning false here blocks the click. Buttons not listed fall through to the
			// default and are always processed.
			return MyScreenHubBase.OptionalShipInfo.NuclearLaunchStage > 0 && MyScreenHubBase.OptionalShipInfo.NuclearLaunchStage < 3;
		case "BeginLaunchSequence":
			return MyScreenHubBase.OptionalShipInfo.NuclearLaunchStage == 2;
		case "DetonateDevice":
			// Detonation is accepted only in stage 3.
			return MyScreenHubBase.OptionalShipInfo.NuclearLaunchStage == 3;
		default:
			return true;
		}
	}

	public override void DoInput(Vector2 inMouseLoc, bool inCapturingMouse, PLUIScreen targetScreen)
	{
		// Returns before base.DoInput when there is no ship info, because every row check below
		// reads OptionalShipInfo.
		if (MyScreenHubBase.OptionalShipInfo == null)
		{
			return;
		}
		// The mouse location is scaled by 512 on each axis before conversion to UI space; for
		// example, (0.5, 0.25) becomes (256, 128).
		Vector2 inPoint = screenPointToUI(new Vector3(inMouseLoc.x * 512f, inMouseLoc.y * 512f, 0f));
		base.DoInput(inMouseLoc, inCapturingMouse, targetScreen);
		foreach (PLNuclearDeviceDrawObject allNuclearDeviceDrawObject in AllNuclearDeviceDrawObjects)
		{
			if (allNuclearDeviceDrawObject == null || allNuclearDeviceDrawObject.NuclearDevice == null)
			{
				continue;
			}
			Rect uIRectOfWidget = GetUIRectOfWidget(allNuclearDeviceDrawObject.BGSprite);
			// Rows highlight and respond only in stage 0, and only while this screen is capturing
			// the mouse.
			if (inCapturingMouse && PointWithinUIRect(inPoint, uIRectOfWidget) && MyScreenHubBase.OptionalShipInfo.NuclearLaunchStage == 0)
			{
				allNuclearDeviceDrawObject.BGSprite.color = UI_White;
				if (mouseUpFrame)
				{
					// Clearing mouseUpFrame consumes the release, so a single click selects at
					// most one row even if rows overlap.
					mouseUpFrame = false;
					PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_nuke_load");
					PLServer.Instance.photonView.RPC("NuclearStage_SelectDevice", PhotonTargets.All, MyScreenHubBase.OptionalShipInfo.ShipID, allNuclearDeviceDrawObject.NuclearDevice.NetID);
				}
			}
			else
			{
				allNuclearDeviceDrawObject.BGSprite.color = UI_DarkGrey;
			}
		}
	}

	/// <summary>
	/// Groups the widgets of one device row with the device they show. The device reference is the
	/// key that DoesNuclearDeviceHaveDrawObject and the pruning step compare against.
	/// </summary>
	public class PLNuclearDeviceDrawObject
	{
		public UIWidget RootPanel;
		public UILabel NameLabel;
		public UISprite BGSprite;
		public PLNuclearDevice NuclearDevice;
	}
}
