/*
 * Builds and runs a Unity input-binding menu. A left column lists the input controllers, with the
 * selected controller's categories stacked under it. The main area shows the selected category's
 * visible actions, 18 per page, each with a button for its first key and its first axis. Clicking
 * an action's key button opens an edit panel that OnActionToEditChanged rebuilds. There, standard
 * keys are rebound by a key scan, and VR keys and standard axes are set through paired dropdowns.
 * Clicking an axis button, or a key's extra "edit axis" button, opens a panel of sliders and
 * toggles. The shared selection fields drive Update, which recreates, lays out and prunes all of
 * this UI while the menu is visible and copies control values back into the edited binding
 * objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeamUtility.IO;

public class PLUIControlsMenu : PLUIMenu
{
	/// <summary>
	/// Pairs an instantiated prefab root with its first Text; Root is what gets destroyed when the
	/// element is discarded.
	/// </summary>
	public class ActionUIElementBase
	{
		public GameObject Root;

		public Text Label;
	}

	/// <summary>
	/// One row in the action list, reused across frames and pages; Buttons gets at most one key
	/// button and one axis button because the creation loops in Update stop after the first of
	/// each.
	/// </summary>
	public class ActionUIElement : ActionUIElementBase
	{
		public PLInputAction Action;

		public List<ActionUIElementButton> Buttons = new List<ActionUIElementButton>();
	}

	/// <summary>
	/// In list rows exactly one of key or axis is set; in the edit panel only key is set, and the
	/// extra edit-axis button is created as a child of Root when that key is axis based.
	/// </summary>
	public class ActionUIElementButton : ActionUIElementBase
	{
		public Button Button;

		public PLInputKey key;

		public PLInputAxis axis;

		public ActionUIElementButton Optional_EditVirtualAxisSettingsButton;
	}

	public class ActionUIElementDropdown : ActionUIElementBase
	{
		public PLUI_Dropdown Dropdown;

		public PLInputKey key;
	}

	/// <summary>
	/// Dropdown is filled from the prefab child named DeviceDropdown and Dropdown2 from
	/// KeyDropdown; key is set for VR key rows and axis for standard axis rows.
	/// </summary>
	public class ActionUIElementDoubleDropdown : ActionUIElementBase
	{
		public PLUI_Dropdown Dropdown;

		public PLUI_Dropdown Dropdown2;

		public PLInputKey key;

		public PLInputAxis axis;
	}

	/// <summary>
	/// The Toggle is loaded from the controller's m_Enabled once on creation; after that
	/// HandleControllerButtons copies the toggle into the controller on each Update, so the toggle
	/// governs the value.
	/// </summary>
	public class ControllerButtonElement
	{
		public GameObject Root;

		public Text Label;

		public Button Button;

		public Toggle Toggle;

		public PLInputController Controller;
	}

	public class CategoryButtonElement
	{
		public GameObject Root;

		public Text Label;

		public Button Button;

		public PLInputCategory Category;
	}

	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened menu.
	/// </summary>
	public static PLUIControlsMenu Instance;

	/// <summary>
	/// Chosen by clicking a controller button or by ResetActiveCategory; only categories whose
	/// m_Controller is this object get buttons.
	/// </summary>
	private PLInputController CurrentDisplayedController;

	/// <summary>
	/// Set by a category button, and forced back in Update to the first category of the current
	/// controller whenever the two disagree.
	/// </summary>
	private PLInputCategory CurrentDisplayedCategory;

	/// <summary>
	/// Set by ListenForKey and cleared only by the virtual-axis branch of Update; when
	/// KeyCodeHandler finishes the scan it leaves this set but clears the key's IsScanning, which
	/// stops Update from scanning for it again.
	/// </summary>
	private PLInputKey keyLastScannedFor;

	public GameObject ActionUIElementPrefab;

	public GameObject ActionUIButtonPrefab;

	public GameObject ActionUIDropdownPrefab;

	public GameObject ActionUIDoubleDropdownPrefab_SteamVR;

	/// <summary>
	/// Also used for standard axis rows in the edit panel, which only need its two child dropdowns.
	/// </summary>
	public GameObject ActionUIDoubleDropdownPrefab_OculusVR;

	public GameObject ControllerButtonPrefab;

	public GameObject CategoryButtonPrefab;

	public Transform ControllerGrid;

	public Transform ActionBG;

	public GameObject LeftNav;

	public GameObject RightNav;

	/// <summary>
	/// Change this through EditAction so the edit panel is rebuilt; non-null makes Update show
	/// ActionVisuals.
	/// </summary>
	public PLInputAction ActionToEdit;

	public Text ActionName;

	public Transform ActionGrid;

	public GameObject ActionVisuals;

	/// <summary>
	/// Set by clicking an axis button in a row; while it is non-null, Update shows AxisVisuals and
	/// writes the panel's controls into it.
	/// </summary>
	public PLInputAxis AxisToEdit;

	public Text AxisName;

	public Slider AxisSensitivity;

	public Text SensitivityValue;

	public Slider AxisOffset;

	public Text OffsetValue;

	public Toggle AxisInvert;

	public Text PreviewValue;

	public GameObject AxisVisuals;

	public PLUI_Dropdown JoystickDropdown;

	public PLUI_Dropdown AxisDropdown;

	/// <summary>
	/// A key edited as an axis: the virtual panel edits its Sensitivity, Offset and Invert, and is
	/// opened by the extra edit-axis button.
	/// </summary>
	public PLInputKey Virtual_AxisToEdit;

	public Text Virtual_ActionName;

	public Text Virtual_AxisName;

	public Slider Virtual_AxisSensitivity;

	public Text Virtual_SensitivityValue;

	public Slider Virtual_AxisOffset;

	public Text Virtual_OffsetValue;

	public Toggle Virtual_AxisInvert;

	public Text Virtual_PreviewValue;

	public GameObject Virtual_AxisVisuals;

	public Text ConnectedInputDevices;

	/// <summary>
	/// Rows of the current category; rows on other pages are only deactivated, and Update destroys
	/// a row once its action leaves the category or becomes hidden.
	/// </summary>
	public List<ActionUIElement> DisplayedActionUIElements = new List<ActionUIElement>() ;

	/// <summary>
	/// Edit-panel buttons for standard keys, whose labels and edit-axis buttons Update refreshes.
	/// </summary>
	public List<ActionUIElementButton> DisplayedEditActionUIElementButtons_Keys = new List<ActionUIElementButton>();

	public List<ActionUIElementDoubleDropdown> DisplayedEditActionUIElementDropdown_Keys = new List<ActionUIElementDoubleDropdown>();

	public List<ActionUIElementDoubleDropdown> DisplayedEditActionUIElementDropdown_Axis = new List<ActionUIElementDoubleDropdown>();

	/// <summary>
	/// Every edit-panel element in creation order, used for destruction in OnActionToEditChanged
	/// and for vertical layout in Update; the three typed lists above are subsets of it.
	/// </summary>
	public List<ActionUIElementBase> DisplayedEditActionBaseElements = new List<ActionUIElementBase>();

	public List<ControllerButtonElement> DisplayedControllerElements = new List<ControllerButtonElement>();

	public List<CategoryButtonElement> DisplayedCategoryElements = new List<CategoryButtonElement>();

	/// <summary>
	/// Filled in Enter; only normal, highlighted and multiplier are assigned, so the struct's other
	/// colors keep their default values.
	/// </summary>
	private ColorBlock ControllerButtonColors_Unselected;

	private ColorBlock ControllerButtonColors_Selected;

	/// <summary>
	/// True while the panel is hidden, so the first visible Update loads the edited object into the
	/// controls before later frames copy the controls back; without it, old slider values would
	/// overwrite the newly chosen axis.
	/// </summary>
	private bool firstFrameShowingNewAxisVisuals;

	private bool firstFrameShowingNewVirtualAxisVisuals;

	/// <summary>
	/// Zero-based page of 18 actions; NextPage and PrevPage change it without bounds and Update
	/// brings it back.
	/// </summary>
	private int Page;

	public Text PageInfo;
	/// <summary>
	/// Going past the last page is wrapped to 0 by Update on the next frame.
	/// </summary>
	public void NextPage()
	{
		Page++;
	    PLMusic.PostEvent("play_titlemenu_ui_click", this.gameObject);
	}

	public void PrevPage()
	{
		Page--;
	    PLMusic.PostEvent("play_titlemenu_ui_click", this.gameObject);
	}

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Does nothing when the same action is passed again; passing null makes OnActionToEditChanged
	/// tear the panel down and stop.
	/// </summary>
	public void EditAction(PLInputAction action)
	{
		if (ActionToEdit != action)
		{
    		PLMusic.PostEvent("play_titlemenu_ui_click", this.gameObject);
			ActionToEdit = action;
			OnActionToEditChanged();
		}	
	}
    
	/// <summary>
	/// Marks both the global input and the key as scanning, then starts a key scan that calls
	/// KeyCodeHandler with the key as args[0]; Update meanwhile polls for a virtual axis, and
	/// whichever finds input first ends the scan.
	/// </summary>
	public void ListenForKey(PLInputKey key)
	{
		PLInput.Instance.IsScanning = true;
		key.IsScanning = true;
		keyLastScannedFor = key;
		InputManager.StartKeyScan(KeyCodeHandler, 2.5f, string.Empty, key);
	}

	public void SelectOculusKey()
	{
	}

	/// <summary>
	/// Returns true only when it bound the key; returns false when the key has already stopped
	/// scanning, for example after Update bound it to a virtual axis. KeyCode.JoystickButton0 gives
	/// ID "joystickbutton0", ID_Upper "JOYSTICKBUTTON0" and ID_StartsWithJoystick true.
	/// </summary>
	public bool KeyCodeHandler(KeyCode key, params object[] args)
	{
		PLInputKey pLInputKey = args[0] as PLInputKey;
		if (pLInputKey != null && pLInputKey.IsScanning)
		{
			pLInputKey.ID = key.ToString().ToLower();
			pLInputKey.ID_Upper = key.ToString().ToUpper();
			pLInputKey.ID_StartsWithJoystick = pLInputKey.ID.StartsWith("joystick");
			pLInputKey.IsScanning = false;
			pLInputKey.ResetAxisBasedKeyState();
			PLInput.Instance.IsScanning = false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Destroys the previous edit elements, then builds one row per key and per axis of
	/// ActionToEdit. Keys of type "standard" get a scan button, "oculusvr" and "steamvr" get device
	/// and button dropdowns, and other types get nothing. Only "standard" axes get joystick and
	/// axis dropdowns.
	/// </summary>
	public void OnActionToEditChanged()
	{
		foreach (ActionUIElementBase displayedEditActionBaseElement in DisplayedEditActionBaseElements)
		{
			UnityEngine.Object.Destroy(displayedEditActionBaseElement.Root);
		}
		DisplayedEditActionBaseElements.Clear();
		DisplayedEditActionUIElementButtons_Keys.Clear();
		DisplayedEditActionUIElementDropdown_Keys.Clear();
		DisplayedEditActionUIElementDropdown_Axis.Clear();
		// Returning after the clear is how EditAction(null) closes the panel with no leftover
		// elements.
		if (ActionToEdit == null)
		{
			return;
		}
		if (ActionToEdit.Keys != null)
		{
			foreach (PLInputKey key in ActionToEdit.Keys)
			{
				if (key.Type == "standard")
				{
					ActionUIElementButton actionUIElementButton = new ActionUIElementButton();
					GameObject gameObject = UnityEngine.Object.Instantiate(ActionUIButtonPrefab);
					gameObject.SetActive(true);
					// Assigning parent keeps the world transform, so local scale and rotation are
					// reset afterwards; position is set each frame by the layout in Update.
					gameObject.transform.parent = ActionGrid;
					gameObject.transform.localScale = Vector3.one;
					gameObject.transform.localRotation = Quaternion.identity;
					actionUIElementButton.Button = gameObject.GetComponentInChildren<Button>();
					actionUIElementButton.Root = gameObject;
					actionUIElementButton.Label = gameObject.GetComponentInChildren<Text>();
					actionUIElementButton.key = key;
					DisplayedEditActionUIElementButtons_Keys.Add(actionUIElementButton);
					DisplayedEditActionBaseElements.Add(actionUIElementButton);
					// Fixed 360 by 70 size with a centered pivot, matching the 110 spacing and
					// centering used by the edit-panel layout in Update.
					actionUIElementButton.Root.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 360f);
					actionUIElementButton.Root.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 70f);
					actionUIElementButton.Root.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
					actionUIElementButton.Label.resizeTextForBestFit = true;
					// The lambda captures this iteration's key, so each button starts a scan for
					// its own key.
					actionUIElementButton.Button.onClick.AddListener(delegate
					{
						ListenForKey(key);
					});
				}
				else if (key.Type == "oculusvr")
				{
					ActionUIElementDoubleDropdown actionUIElementDoubleDropdown = new ActionUIElementDoubleDropdown();
					GameObject gameObject2 = UnityEngine.Object.Instantiate(ActionUIDoubleDropdownPrefab_OculusVR);
					gameObject2.SetActive(true);
					gameObject2.transform.parent = ActionGrid;
					gameObject2.transform.localScale = Vector3.one;
					gameObject2.transform.localRotation = Quaternion.identity;
					// Searches direct children only; the prefab must contain children named
					// DeviceDropdown and KeyDropdown or the dropdown fields stay null.
					foreach (Transform item in gameObject2.transform)
					{
						if (item.name == "DeviceDropdown")
						{
							actionUIElementDoubleDropdown.Dropdown = item.GetComponent<PLUI_Dropdown>();
						}
						if (item.name == "KeyDropdown")
						{
							actionUIElementDoubleDropdown.Dropdown2 = item.GetComponent<PLUI_Dropdown>();
						}
					}
					actionUIElementDoubleDropdown.Root = gameObject2;
					actionUIElementDoubleDropdown.Label = gameObject2.GetComponentInChildren<Text>();
					actionUIElementDoubleDropdown.key = key;
					DisplayedEditActionUIElementDropdown_Keys.Add(actionUIElementDoubleDropdown);
					DisplayedEditActionBaseElements.Add(actionUIElementDoubleDropdown);
					actionUIElementDoubleDropdown.Root.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 360f);
					actionUIElementDoubleDropdown.Root.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 70f);
					actionUIElementDoubleDropdown.Root.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
					actionUIElementDoubleDropdown.Label.resizeTextForBestFit = true;
					actionUIElementDoubleDropdown.Dropdown.ClearOptions();
					// Options are the enum names in declaration order; the selected index is the
					// one whose name equals the key's current device, and if none match the
					// dropdown keeps its existing value.
					string[] names = Enum.GetNames(typeof(OVRInput.Controller));
					int num = 0;
					string[] array = names;
					foreach (string text in array)
					{
						actionUIElementDoubleDropdown.Dropdown.options.Add(new PLUI_Dropdown.OptionData(text));
						if (key.DEVICE_OculusVR.ToString() == text)
						{
							actionUIElementDoubleDropdown.Dropdown.value = num;
						}
						num++;
					}
					actionUIElementDoubleDropdown.Dropdown.RefreshShownValue();
					// Registered only after the initial selection is set; the option text is
					// parsed back into the enum, so labels must stay exact enum names.
					actionUIElementDoubleDropdown.Dropdown.onValueChanged.AddListener(delegate(int opIndex)
					{
						key.DEVICE_OculusVR = (OVRInput.Controller)Enum.Parse(typeof(OVRInput.Controller), actionUIElementDoubleDropdown.Dropdown.options[opIndex].text);
					});
					actionUIElementDoubleDropdown.Dropdown2.ClearOptions();
					names = Enum.GetNames(typeof(OVRInput.Button));
					num = 0;
					string[] array2 = names;
					foreach (string text2 in array2)
					{
						actionUIElementDoubleDropdown.Dropdown2.options.Add(new PLUI_Dropdown.OptionData(text2));
						if (key.ID_OculusVR.ToString() == text2)
						{
							actionUIElementDoubleDropdown.Dropdown2.value = num;
						}
						num++;
					}
					actionUIElementDoubleDropdown.Dropdown2.RefreshShownValue();
					// Also writes the button name into ID, so the list-row label, which shows
					// key.ID, displays the VR button; unlike KeyCodeHandler, the name is not
					// lowercased.
					actionUIElementDoubleDropdown.Dropdown2.onValueChanged.AddListener(delegate(int opIndex)
					{
						key.ID_OculusVR = (OVRInput.Button)Enum.Parse(typeof(OVRInput.Button), actionUIElementDoubleDropdown.Dropdown2.options[opIndex].text);
						key.ID = key.ID_OculusVR.ToString();
						key.ID_StartsWithJoystick = key.ID.StartsWith("joystick");
					});
				}
				else
				{
					// Keys of any other type are skipped without UI.
					if (!(key.Type == "steamvr"))
					{
						continue;
					}
					ActionUIElementDoubleDropdown actionUIElementDoubleDropdown2 = new ActionUIElementDoubleDropdown();
					GameObject gameObject3 = UnityEngine.Object.Instantiate(ActionUIDoubleDropdownPrefab_SteamVR);
					gameObject3.SetActive(true);
					gameObject3.transform.parent = ActionGrid;
					gameObject3.transform.localScale = Vector3.one;
					gameObject3.transform.localRotation = Quaternion.identity;
					foreach (Transform item2 in gameObject3.transform)
					{
						if (item2.name == "DeviceDropdown")
						{
							actionUIElementDoubleDropdown2.Dropdown = item2.GetComponent<PLUI_Dropdown>();
						}
						if (item2.name == "KeyDropdown")
						{
							actionUIElementDoubleDropdown2.Dropdown2 = item2.GetComponent<PLUI_Dropdown>();
						}
					}
					actionUIElementDoubleDropdown2.Root = gameObject3;
					actionUIElementDoubleDropdown2.Label = gameObject3.GetComponentInChildren<Text>();
					actionUIElementDoubleDropdown2.key = key;
					DisplayedEditActionUIElementDropdown_Keys.Add(actionUIElementDoubleDropdown2);
					DisplayedEditActionBaseElements.Add(actionUIElementDoubleDropdown2);
					actionUIElementDoubleDropdown2.Root.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 360f);
					actionUIElementDoubleDropdown2.Root.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 70f);
					actionUIElementDoubleDropdown2.Root.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
					actionUIElementDoubleDropdown2.Label.resizeTextForBestFit = true;
					actionUIElementDoubleDropdown2.Dropdown.ClearOptions();
					string[] names2 = Enum.GetNames(typeof(SteamVR_Controller.DeviceRelation));
					int num2 = 0;
					string[] array3 = names2;
					foreach (string text3 in array3)
					{
						actionUIElementDoubleDropdown2.Dropdown.options.Add(new PLUI_Dropdown.OptionData(text3));
						if (key.DEVICE_SteamVR.ToString() == text3)
						{
							actionUIElementDoubleDropdown2.Dropdown.value = num2;
						}
						num2++;
					}
					actionUIElementDoubleDropdown2.Dropdown.RefreshShownValue();
					actionUIElementDoubleDropdown2.Dropdown.onValueChanged.AddListener(delegate(int opIndex)
					{
						key.DEVICE_SteamVR = (SteamVR_Controller.DeviceRelation)Enum.Parse(typeof(SteamVR_Controller.DeviceRelation), actionUIElementDoubleDropdown2.Dropdown.options[opIndex].text);
					});
					actionUIElementDoubleDropdown2.Dropdown2.ClearOptions();
					names2 = Enum.GetNames(typeof(Valve.VR.EVRButtonId));
					num2 = 0;
					string[] array4 = names2;
					foreach (string text4 in array4)
					{
						actionUIElementDoubleDropdown2.Dropdown2.options.Add(new PLUI_Dropdown.OptionData(text4));
						if (key.ID_SteamVR.ToString() == text4)
						{
							actionUIElementDoubleDropdown2.Dropdown2.value = num2;
						}
						num2++;
					}
					actionUIElementDoubleDropdown2.Dropdown2.RefreshShownValue();
					actionUIElementDoubleDropdown2.Dropdown2.onValueChanged.AddListener(delegate(int opIndex)
					{
						key.ID_SteamVR = (Valve.VR.EVRButtonId)Enum.Parse(typeof(Valve.VR.EVRButtonId), actionUIElementDoubleDropdown2.Dropdown2.options[opIndex].text);
						key.ID = key.ID_SteamVR.ToString();
						key.ID_StartsWithJoystick = key.ID.StartsWith("joystick");
					});
				}
			}
		}
		// With no axes the key rows built above stay, and the method ends.
		if (ActionToEdit.Axis == null)
		{
			return;
		}
		foreach (PLInputAxis item3 in ActionToEdit.Axis)
		{
			// Axes of other types get no row here.
			if (item3.Type == "standard")
			{
				ActionUIElementDoubleDropdown actionUIElementDoubleDropdown3 = new ActionUIElementDoubleDropdown();
				GameObject gameObject4 = UnityEngine.Object.Instantiate(ActionUIDoubleDropdownPrefab_OculusVR);
				gameObject4.SetActive(true);
				gameObject4.transform.parent = ActionGrid;
				gameObject4.transform.localScale = Vector3.one;
				gameObject4.transform.localRotation = Quaternion.identity;
				foreach (Transform item4 in gameObject4.transform)
				{
					if (item4.name == "DeviceDropdown")
					{
						actionUIElementDoubleDropdown3.Dropdown = item4.GetComponent<PLUI_Dropdown>();
					}
					if (item4.name == "KeyDropdown")
					{
						actionUIElementDoubleDropdown3.Dropdown2 = item4.GetComponent<PLUI_Dropdown>();
					}
				}
				actionUIElementDoubleDropdown3.Root = gameObject4;
				actionUIElementDoubleDropdown3.Label = gameObject4.GetComponentInChildren<Text>();
				actionUIElementDoubleDropdown3.axis = item3;
				DisplayedEditActionUIElementDropdown_Axis.Add(actionUIElementDoubleDropdown3);
				DisplayedEditActionBaseElements.Add(actionUIElementDoubleDropdown3);
				actionUIElementDoubleDropdown3.Root.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 360f);
				actionUIElementDoubleDropdown3.Root.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 70f);
				actionUIElementDoubleDropdown3.Root.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
				actionUIElementDoubleDropdown3.Label.resizeTextForBestFit = true;
				actionUIElementDoubleDropdown3.Dropdown.ClearOptions();
				// Index 0 is "All" and index n is "Joystick n", so the index equals JoystickID;
				// JoystickID 3 selects "Joystick 3".
				actionUIElementDoubleDropdown3.Dropdown.options.Add(new PLUI_Dropdown.OptionData("All"));
				for (int j = 0; j < 8; j++)
				{
					actionUIElementDoubleDropdown3.Dropdown.options.Add(new PLUI_Dropdown.OptionData("Joystick " + (j + 1)));
				}
				actionUIElementDoubleDropdown3.Dropdown.value = item3.JoystickID;
				actionUIElementDoubleDropdown3.Dropdown.RefreshShownValue();
				actionUIElementDoubleDropdown3.Dropdown.onValueChanged.AddListener(delegate(int opIndex)
				{
					item3.JoystickID = opIndex;
				});
				actionUIElementDoubleDropdown3.Dropdown2.ClearOptions();
				// Ten options "Axis 0" to "Axis 9", indexed by the parsed ID; ID must be an
				// integer string or int.Parse throws.
				for (int k = 0; k < 10; k++)
				{
					actionUIElementDoubleDropdown3.Dropdown2.options.Add(new PLUI_Dropdown.OptionData("Axis " + k));
				}
				actionUIElementDoubleDropdown3.Dropdown2.value = int.Parse(item3.ID);
				actionUIElementDoubleDropdown3.Dropdown2.RefreshShownValue();
				actionUIElementDoubleDropdown3.Dropdown2.onValueChanged.AddListener(delegate(int opIndex)
				{
					item3.ID = opIndex.ToString();
				});
			}
		}
	}

	/// <summary>
	/// Closes the edit panel and writes all bindings to the file named by the InputBindingsFilename
	/// option; edits change the binding objects directly, so this is where they reach disk.
	/// </summary>
	public void ClearEditAction()
	{
		EditAction(null);
		PLInput.Instance.SaveToXmlFile(PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InputBindingsFilename"));
	}

	/// <summary>
	/// Closes the axis panel on the next Update and saves the bindings the same way.
	/// </summary>
	public void ClearEditAxis()
	{
		AxisToEdit = null;
		PLInput.Instance.SaveToXmlFile(PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InputBindingsFilename"));
	}

	/// <summary>
	/// Closes the virtual axis panel and saves the bindings the same way.
	/// </summary>
	public void ClearEditVirtualAxis()
	{
		Virtual_AxisToEdit = null;
		PLInput.Instance.SaveToXmlFile(PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InputBindingsFilename"));
	}

	/// <summary>
	/// Resets paging and button colors, hides all three edit panels and reselects the first
	/// controller; the panels reappear on the next Update if their edit fields are still set.
	/// </summary>
	public override void Enter()
	{
		base.Enter();
		Page = 0;
		// Color times float scales alpha too, so the unselected normal color is black at 0.25
		// alpha.
		ControllerButtonColors_Unselected.normalColor = Color.black * 0.25f;
		ControllerButtonColors_Unselected.highlightedColor = Color.black * 1f;
		ControllerButtonColors_Unselected.colorMultiplier = 1f;
		ControllerButtonColors_Selected.normalColor = PLGlobal.Instance.ClassColors[0];
		ControllerButtonColors_Selected.highlightedColor = PLGlobal.Instance.ClassColors[0];
		ControllerButtonColors_Selected.colorMultiplier = 1f;
		PLGlobal.SafeGameObjectSetActive(AxisVisuals, false);
		PLGlobal.SafeGameObjectSetActive(ActionVisuals, false);
		PLGlobal.SafeGameObjectSetActive(Virtual_AxisVisuals, false);
		ResetActiveCategory();
	}

	/// <summary>
	/// Selects the first controller, or keeps the previous one when there are none, then selects
	/// that controller's first category. Destroys every controller and category button so the next
	/// Update recreates them from the current lists.
	/// </summary>
	public void ResetActiveCategory()
	{
		if (PLInput.Instance.AllInputControllers.Count > 0)
		{
			CurrentDisplayedController = PLInput.Instance.AllInputControllers[0];
		}
		if (CurrentDisplayedController != null)
		{
			foreach (PLInputCategory allInputCategory in PLInput.Instance.AllInputCategories)
			{
				if (allInputCategory.m_Controller == CurrentDisplayedController)
				{
					CurrentDisplayedCategory = allInputCategory;
					break;
				}
			}
		}
		foreach (CategoryButtonElement displayedCategoryElement in DisplayedCategoryElements)
		{
			UnityEngine.Object.Destroy(displayedCategoryElement.Root);
		}
		foreach (ControllerButtonElement displayedControllerElement in DisplayedControllerElements)
		{
			UnityEngine.Object.Destroy(displayedControllerElement.Root);
		}
		DisplayedCategoryElements.Clear();
		DisplayedControllerElements.Clear();
	}

	/// <summary>
	/// Creates missing buttons for the current controller's categories, refreshes labels, destroys
	/// buttons whose category no longer belongs to that controller, then colors the selected one.
	/// It runs before HandleControllerButtons, which positions these buttons.
	/// </summary>
	private void HandleCategoryButtons()
	{
		if (CurrentDisplayedController == null)
		{
			return;
		}
		foreach (PLInputCategory allInputCategory in PLInput.Instance.AllInputCategories)
		{
			if (allInputCategory.m_Controller == CurrentDisplayedController)
			{
				CategoryButtonElement elementForCategory = GetElementForCategory(allInputCategory);
				if (elementForCategory == null)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate(CategoryButtonPrefab);
					gameObject.transform.SetParent(ControllerGrid);
					gameObject.SetActive(true);
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localScale = Vector3.one;
					gameObject.transform.localRotation = Quaternion.identity;
					elementForCategory = new CategoryButtonElement();
					elementForCategory.Root = gameObject;
					elementForCategory.Label = gameObject.GetComponentInChildren<Text>();
					elementForCategory.Button = gameObject.GetComponent<Button>();
					elementForCategory.Category = allInputCategory;
					// Captures this iteration's category, so each button selects its own category.
					elementForCategory.Button.onClick.AddListener(delegate
					{
						CurrentDisplayedCategory = allInputCategory;
					});
					DisplayedCategoryElements.Add(elementForCategory);
				}
				PLGlobal.SafeLabelSetText(elementForCategory.Label, allInputCategory.m_Name);
			}
		}
		// Removals are collected first because removing from a List while enumerating it throws.
		List<CategoryButtonElement> list = new List<CategoryButtonElement>();
		foreach (CategoryButtonElement displayedCategoryElement in DisplayedCategoryElements)
		{
			bool flag = false;
			foreach (PLInputCategory allInputCategory2 in PLInput.Instance.AllInputCategories)
			{
				if (allInputCategory2.m_Controller == CurrentDisplayedController && displayedCategoryElement.Category == allInputCategory2)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				list.Add(displayedCategoryElement);
			}
		}
		foreach (CategoryButtonElement item in list)
		{
			UnityEngine.Object.Destroy(item.Root);
			DisplayedCategoryElements.Remove(item);
		}
		foreach (CategoryButtonElement displayedCategoryElement2 in DisplayedCategoryElements)
		{
			if (displayedCategoryElement2.Category == CurrentDisplayedCategory)
			{
				displayedCategoryElement2.Button.colors = ControllerButtonColors_Selected;
			}
			else
			{
				displayedCategoryElement2.Button.colors = ControllerButtonColors_Unselected;
			}
		}
	}

	/// <summary>
	/// Linear search by reference; null means no button exists yet.
	/// </summary>
	private CategoryButtonElement GetElementForCategory(PLInputCategory category)
	{
		foreach (CategoryButtonElement displayedCategoryElement in DisplayedCategoryElements)
		{
			if (displayedCategoryElement.Category == category)
			{
				return displayedCategoryElement;
			}
		}
		return null;
	}

	/// <summary>
	/// Stacks controller buttons down from y 0, 75 apart, inserting the category buttons under the
	/// current controller. With A current holding two categories, then B: A at 0, categories at -65
	/// and -105, and B at -180.
	/// </summary>
	private void HandleControllerButtons()
	{
		float num = 0f;
		foreach (PLInputController allInputController in PLInput.Instance.AllInputControllers)
		{
			// Null entries get no button and take no vertical space.
			if (allInputController == null)
			{
				continue;
			}
			ControllerButtonElement displayingControllerElement = GetDisplayingControllerElement(allInputController);
			if (displayingControllerElement == null)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(ControllerButtonPrefab);
				gameObject.transform.SetParent(ControllerGrid);
				gameObject.SetActive(true);
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localRotation = Quaternion.identity;
				displayingControllerElement = new ControllerButtonElement();
				displayingControllerElement.Root = gameObject;
				displayingControllerElement.Label = gameObject.GetComponentInChildren<Text>();
				displayingControllerElement.Button = gameObject.GetComponent<Button>();
				displayingControllerElement.Controller = allInputController;
				displayingControllerElement.Toggle = gameObject.GetComponentInChildren<Toggle>();
				displayingControllerElement.Toggle.isOn = allInputController.m_Enabled;
				displayingControllerElement.Button.onClick.AddListener(delegate
				{
					CurrentDisplayedController = allInputController;
				});
				DisplayedControllerElements.Add(displayingControllerElement);
			}
			PLGlobal.SafeLabelSetText(displayingControllerElement.Label, allInputController.m_Name);
			displayingControllerElement.Root.transform.localPosition = new Vector3(0f, num, 0f);
			// Copied on each Update, so toggling the checkbox enables or disables the controller.
			allInputController.m_Enabled = displayingControllerElement.Toggle.isOn;
			if (displayingControllerElement.Controller == CurrentDisplayedController)
			{
				num -= 25f;
				foreach (CategoryButtonElement displayedCategoryElement in DisplayedCategoryElements)
				{
					num -= 40f;
					displayedCategoryElement.Root.transform.localPosition = new Vector3(0f, num, 0f);
				}
			}
			num -= 75f;
		}
		foreach (ControllerButtonElement displayedControllerElement in DisplayedControllerElements)
		{
			if (displayedControllerElement.Controller == CurrentDisplayedController)
			{
				displayedControllerElement.Button.colors = ControllerButtonColors_Selected;
			}
			else
			{
				displayedControllerElement.Button.colors = ControllerButtonColors_Unselected;
			}
		}
	}

	/// <summary>
	/// Linear search by reference; null means the controller has no button yet.
	/// </summary>
	private ControllerButtonElement GetDisplayingControllerElement(PLInputController controller)
	{
		foreach (ControllerButtonElement displayedControllerElement in DisplayedControllerElements)
		{
			if (displayedControllerElement.Controller == controller)
			{
				return displayedControllerElement;
			}
		}
		return null;
	}

	/// <summary>
	/// After the defaults are recreated, the controller and category buttons are rebuilt and the
	/// first controller is selected again.
	/// </summary>
	public void ClickResetBindings()
	{
		PLInput.Instance.RecreateDefaultBindings();
		ResetActiveCategory();
	}

	/// <summary>
	/// Opens the save dialog as a separate active menu on the main menu.
	/// </summary>
	public void ClickSaveProfile()
	{
		PLSaveInputBindingsMenu pLSaveInputBindingsMenu = new PLSaveInputBindingsMenu();
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(pLSaveInputBindingsMenu);
	}

	/// <summary>
	/// Opens the bindings-file picker as a separate active menu on the main menu.
	/// </summary>
	public void ClickLoadProfile()
	{
		PLInputSelectBindingsFileMenu pLInputSelectBindingsFileMenu = new PLInputSelectBindingsFileMenu();
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(pLInputSelectBindingsFileMenu);
	}

	/// <summary>
	/// Adds a 110-wide "edit axis" button as a child of the key's button, 250 units to its right,
	/// and stores it back on uiButton so Update does not create a second one; clicking it opens the
	/// virtual axis panel for that key.
	/// </summary>
	public void CreateOptionalVirtualButtonAxisButton(ActionUIElementButton uiButton)
	{
		ActionUIElementButton actionUIElementButton = new ActionUIElementButton();
		GameObject gameObject = UnityEngine.Object.Instantiate(ActionUIButtonPrefab);
		gameObject.SetActive(true);
		gameObject.transform.parent = uiButton.Root.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localPosition = new Vector3(250f, 0f);
		actionUIElementButton.Root = gameObject;
		actionUIElementButton.Label = gameObject.GetComponentInChildren<Text>();
		actionUIElementButton.Button = gameObject.GetComponentInChildren<Button>();
		actionUIElementButton.Label.text = "edit axis";
		actionUIElementButton.Label.fontSize = 18;
		actionUIElementButton.Root.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 110f);
		actionUIElementButton.Root.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 70f);
		actionUIElementButton.Button.onClick.AddListener(delegate
		{
			Virtual_AxisToEdit = uiButton.key;
		});
		uiButton.Optional_EditVirtualAxisSettingsButton = actionUIElementButton;
	}

	/// <summary>
	/// Finishes a pending virtual-axis scan, then, only while Visuals is active, syncs selection,
	/// rebuilds the side buttons, the three edit panels and the paged action grid, and updates the
	/// page controls.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		// Runs even while the menu is hidden; ScanForActiveVirtualAxis returns an empty string
		// when nothing is active.
		if (PLInput.Instance.IsScanning && keyLastScannedFor != null && keyLastScannedFor.IsScanning)
		{
			string text = PLInput.Instance.ScanForActiveVirtualAxis();
			if (text != string.Empty)
			{
				keyLastScannedFor.IsScanning = false;
				PLInput.Instance.IsScanning = false;
				keyLastScannedFor.ID = text;
				keyLastScannedFor.ResetAxisBasedKeyState();
				keyLastScannedFor.ID_Upper = text.ToUpper();
				keyLastScannedFor = null;
			}
		}
		if (!Visuals.activeSelf)
		{
			return;
		}
		// After a controller click, switches to that controller's first category so the action
		// list matches the highlighted controller.
		if (CurrentDisplayedController != null && CurrentDisplayedCategory != null && CurrentDisplayedCategory.m_Controller != CurrentDisplayedController)
		{
			foreach (PLInputCategory allInputCategory in PLInput.Instance.AllInputCategories)
			{
				if (allInputCategory.m_Controller == CurrentDisplayedController)
				{
					CurrentDisplayedCategory = allInputCategory;
					break;
				}
			}
		}
		// Keeps navigation working by selecting the first category button whenever nothing valid
		// under Visuals is selected.
		if (DisplayedCategoryElements.Count > 0 && !PLInput.Instance.ValidSelectedGameObject(Visuals.transform))
		{
			PLInput.Instance.SetSelectedGameObject(DisplayedCategoryElements[0].Root, 5f);
		}
		// Row origin (x -205, y 330) and visible-action index; rows step 70 down, and once y falls
		// below -290 (after 9 rows, the last at -230) the column moves 410 right to x 205.
		float num = 330f;
		float num2 = -205f;
		int num3 = -1;
		// Categories first, so buttons created this frame are placed by HandleControllerButtons in
		// the same frame.
		HandleCategoryButtons();
		HandleControllerButtons();
		PLGlobal.SafeGameObjectSetActive(ActionVisuals, ActionToEdit != null);
		PLGlobal.SafeGameObjectSetActive(AxisVisuals, AxisToEdit != null);
		PLGlobal.SafeGameObjectSetActive(Virtual_AxisVisuals, Virtual_AxisToEdit != null);
		if (ActionVisuals.activeSelf)
		{
			ActionName.text = ActionToEdit.Name;
			float num4 = 110f;
			// Elements start at half the total height and step down 110; three elements sit at
			// 165, 55 and -55.
			float num5 = DisplayedEditActionBaseElements.Count * num4 * 0.5f;
			foreach (ActionUIElementBase displayedEditActionBaseElement in DisplayedEditActionBaseElements)
			{
				displayedEditActionBaseElement.Root.transform.localPosition = new Vector3(0f, num5, 0f);
				num5 -= num4;
			}
			// Labels are refreshed on each Update so a finished scan shows at once, and the
			// edit-axis button follows IsAxisBasedKey as it changes.
			foreach (ActionUIElementButton item in DisplayedEditActionUIElementButtons_Keys)
			{
				item.Label.text = item.key.ID;
				bool flag = item.key.IsAxisBasedKey();
				if (flag)
				{
					if (item.Optional_EditVirtualAxisSettingsButton == null)
					{
						CreateOptionalVirtualButtonAxisButton(item);
					}
				}
				else if (item.Optional_EditVirtualAxisSettingsButton != null)
				{
					UnityEngine.Object.Destroy(item.Optional_EditVirtualAxisSettingsButton.Root);
					item.Optional_EditVirtualAxisSettingsButton = null;
				}
			}
		}
		if (Virtual_AxisVisuals.activeSelf)
		{
			if (firstFrameShowingNewVirtualAxisVisuals)
			{
				firstFrameShowingNewVirtualAxisVisuals = false;
				Virtual_AxisSensitivity.value = Virtual_AxisToEdit.Sensitivity;
				Virtual_AxisOffset.value = Virtual_AxisToEdit.Offset;
				Virtual_AxisInvert.isOn = Virtual_AxisToEdit.Invert;
			}
			Virtual_AxisName.text = Virtual_AxisToEdit.ID;
			// When no action owns the key, the panel is closed by clearing Virtual_AxisToEdit.
			PLInputAction actionForKey = PLInput.Instance.GetActionForKey(Virtual_AxisToEdit);
			if (actionForKey != null)
			{
				Virtual_ActionName.text = actionForKey.Name;
				Virtual_AxisToEdit.Sensitivity = Virtual_AxisSensitivity.value;
				// Slider values are shown as whole percents: 0.5 shows "50%".
				Virtual_SensitivityValue.text = (Virtual_AxisSensitivity.value * 100f).ToString("0") + "%";
				Virtual_AxisToEdit.Offset = Virtual_AxisOffset.value;
				Virtual_OffsetValue.text = (Virtual_AxisOffset.value * 100f).ToString("0") + "%";
				Virtual_AxisToEdit.Invert = Virtual_AxisInvert.isOn;
				Virtual_PreviewValue.text = PLInput.Instance.GetSubAxisValue(Virtual_AxisToEdit).ToString("0.0");
			}
			else
			{
				Virtual_AxisToEdit = null;
			}
		}
		else
		{
			firstFrameShowingNewVirtualAxisVisuals = true;
		}
		if (AxisVisuals.activeSelf)
		{
			// Loads the panel once per opening. The axis options are labelled "Axis 1" to "Axis
			// 10" but indexed by the parsed ID, so ID "0" shows "Axis 1"; the joystick options
			// depend on the axis type.
			if (firstFrameShowingNewAxisVisuals)
			{
				firstFrameShowingNewAxisVisuals = false;
				AxisDropdown.ClearOptions();
				for (int i = 0; i < 10; i++)
				{
					AxisDropdown.options.Add(new PLUI_Dropdown.OptionData("Axis " + (i + 1)));
				}
				AxisDropdown.value = int.Parse(AxisToEdit.ID);
				AxisDropdown.RefreshShownValue();
				JoystickDropdown.ClearOptions();
				if (AxisToEdit.Type == "oculusvr")
				{
					string[] names = Enum.GetNames(typeof(OVRInput.Controller));
					int num6 = 0;
					string[] array = names;
					foreach (string text2 in array)
					{
						JoystickDropdown.options.Add(new PLUI_Dropdown.OptionData(text2));
						if (AxisToEdit.DEVICE_OculusVR.ToString() == text2)
						{
							JoystickDropdown.value = num6;
						}
						num6++;
					}
				}
				else if (AxisToEdit.Type == "steamvr")
				{
					string[] names2 = Enum.GetNames(typeof(SteamVR_Controller.DeviceRelation));
					int num7 = 0;
					string[] array2 = names2;
					foreach (string text3 in array2)
					{
						JoystickDropdown.options.Add(new PLUI_Dropdown.OptionData(text3));
						if (AxisToEdit.DEVICE_SteamVR.ToString() == text3)
						{
							JoystickDropdown.value = num7;
						}
						num7++;
					}
				}
				else
				{
					JoystickDropdown.options.Add(new PLUI_Dropdown.OptionData("All"));
					for (int j = 0; j < 8; j++)
					{
						JoystickDropdown.options.Add(new PLUI_Dropdown.OptionData("Joystick " + (j + 1)));
					}
					JoystickDropdown.value = AxisToEdit.JoystickID;
				}
				JoystickDropdown.RefreshShownValue();
				AxisSensitivity.value = AxisToEdit.Sensitivity;
				AxisOffset.value = AxisToEdit.Offset;
				AxisInvert.isOn = AxisToEdit.Invert;
			}
			// When no action owns the axis the panel closes by clearing AxisToEdit; otherwise the
			// controls are copied into it on each Update.
			PLInputAction actionForAxis = PLInput.Instance.GetActionForAxis(AxisToEdit);
			if (actionForAxis != null)
			{
				AxisName.text = actionForAxis.Name;
				AxisToEdit.Sensitivity = AxisSensitivity.value;
				SensitivityValue.text = (AxisSensitivity.value * 100f).ToString("0") + "%";
				AxisToEdit.Offset = AxisOffset.value;
				OffsetValue.text = (AxisOffset.value * 100f).ToString("0") + "%";
				AxisToEdit.Invert = AxisInvert.isOn;
				// ID is stored as the zero-based dropdown index, and VR devices are parsed back
				// from the selected option's text.
				AxisToEdit.ID = AxisDropdown.value.ToString();
				if (AxisToEdit.Type == "oculusvr")
				{
					AxisToEdit.DEVICE_OculusVR = (OVRInput.Controller)Enum.Parse(typeof(OVRInput.Controller), JoystickDropdown.options[JoystickDropdown.value].text);
				}
				else if (AxisToEdit.Type == "steamvr")
				{
					AxisToEdit.DEVICE_SteamVR = (SteamVR_Controller.DeviceRelation)Enum.Parse(typeof(SteamVR_Controller.DeviceRelation), JoystickDropdown.options[JoystickDropdown.value].text);
				}
				else
				{
					AxisToEdit.JoystickID = JoystickDropdown.value;
				}
				PreviewValue.text = PLInput.Instance.GetSubAxisValue(AxisToEdit).ToString("0.0");
			}
			else
			{
				AxisToEdit = null;
			}
		}
		else
		{
			firstFrameShowingNewAxisVisuals = true;
		}
		// Walks the current category's visible actions in list order; num3 is each one's index
		// among them, which decides its page.
		foreach (PLInputAction allInputAction in PLInput.Instance.AllInputActions)
		{
			if (allInputAction.m_Category != CurrentDisplayedCategory || allInputAction.Hidden)
			{
				continue;
			}
			num3++;
			ActionUIElement uIElementFor_InputAction = GetUIElementFor_InputAction(allInputAction);
			// Page p covers indices 18p to 18p+17, so page 1 shows indices 18 to 35; rows outside
			// it are only deactivated.
			if (num3 < Page * 18 || num3 >= (Page + 1) * 18)
			{
				if (uIElementFor_InputAction != null)
				{
					PLGlobal.SafeGameObjectSetActive(uIElementFor_InputAction.Root, false);
				}
				continue;
			}
			if (uIElementFor_InputAction == null)
			{
				uIElementFor_InputAction = new ActionUIElement();
				GameObject gameObject = UnityEngine.Object.Instantiate(ActionUIElementPrefab);
				gameObject.SetActive(true);
				gameObject.transform.parent = ActionBG;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localRotation = Quaternion.identity;
				uIElementFor_InputAction.Root = gameObject;
				uIElementFor_InputAction.Label = gameObject.GetComponentInChildren<Text>();
				uIElementFor_InputAction.Action = allInputAction;
				// Only the first key gets a button because of the break; clicking it opens the
				// edit panel for the whole action.
				if (allInputAction.Keys != null)
				{
					foreach (PLInputKey key in allInputAction.Keys)
					{
						ActionUIElementButton actionUIElementButton = new ActionUIElementButton();
						GameObject gameObject2 = UnityEngine.Object.Instantiate(ActionUIButtonPrefab);
						gameObject2.SetActive(true);
						gameObject2.transform.parent = uIElementFor_InputAction.Root.transform;
						gameObject2.transform.localScale = Vector3.one;
						gameObject2.transform.localRotation = Quaternion.identity;
						actionUIElementButton.Button = gameObject2.GetComponentInChildren<Button>();
						actionUIElementButton.Root = gameObject2;
						actionUIElementButton.Label = gameObject2.GetComponentInChildren<Text>();
						actionUIElementButton.key = key;
						uIElementFor_InputAction.Buttons.Add(actionUIElementButton);
						actionUIElementButton.Button.onClick.AddListener(delegate
						{
							EditAction(allInputAction);
						});
						break;
					}
				}
				if (allInputAction.Axis != null)
				{
					// Only the first axis gets a button; clicking it opens the axis panel for that
					// axis.
					foreach (PLInputAxis axi in allInputAction.Axis)
					{
						ActionUIElementButton actionUIElementButton2 = new ActionUIElementButton();
						GameObject gameObject3 = UnityEngine.Object.Instantiate(ActionUIButtonPrefab);
						gameObject3.SetActive(true);
						gameObject3.transform.parent = uIElementFor_InputAction.Root.transform;
						gameObject3.transform.localScale = Vector3.one;
						gameObject3.transform.localRotation = Quaternion.identity;
						actionUIElementButton2.Button = gameObject3.GetComponentInChildren<Button>();
						actionUIElementButton2.Root = gameObject3;
						actionUIElementButton2.Label = gameObject3.GetComponentInChildren<Text>();
						actionUIElementButton2.axis = axi;
						uIElementFor_InputAction.Buttons.Add(actionUIElementButton2);
						actionUIElementButton2.Button.onClick.AddListener(delegate
						{
							AxisToEdit = axi;
						});
						break;
					}
				}
				DisplayedActionUIElements.Add(uIElementFor_InputAction);
			}
			uIElementFor_InputAction.Label.text = uIElementFor_InputAction.Action.Name;
			// Buttons sit right to left inside the row: the key button at x 150 and the axis
			// button at x 60.
			float num8 = 150f;
			foreach (ActionUIElementButton button in uIElementFor_InputAction.Buttons)
			{
				if (button.key != null)
				{
					button.Label.text = button.key.ID;
				}
				else if (button.axis != null)
				{
					// JoystickID 0 reads "joy(all)axis(ID)"; otherwise the label shows JoystickID
					// minus one, so JoystickID 3 with ID "4" reads "joy(2)axis(4)".
					if (button.axis.Type == "joystick")
					{
						if (button.axis.JoystickID == 0)
						{
							button.Label.text = "joy(all)axis(" + button.axis.ID + ")";
						}
						else
						{
							button.Label.text = "joy(" + (button.axis.JoystickID - 1) + ")axis(" + button.axis.ID + ")";
						}
					}
					else
					{
						button.Label.text = button.axis.Type + " axis";
					}
				}
				button.Root.transform.localPosition = new Vector3(num8, 0f);
				num8 -= 90f;
			}
			uIElementFor_InputAction.Root.transform.localPosition = new Vector3(num2, num);
			num -= 70f;
			// Only the first two columns, x -205 and 205, are active, which holds the 18 rows of
			// one page.
			PLGlobal.SafeGameObjectSetActive(uIElementFor_InputAction.Root, num2 < 300f);
			if (num < -290f)
			{
				num2 += 410f;
				num = 330f;
			}
		}
		// Destroys rows whose action left the current category, became hidden or is no longer in
		// AllInputActions, such as every row after switching category.
		List<ActionUIElement> list = new List<ActionUIElement>();
		foreach (ActionUIElement displayedActionUIElement in DisplayedActionUIElements)
		{
			bool flag2 = false;
			foreach (PLInputAction allInputAction2 in PLInput.Instance.AllInputActions)
			{
				if (allInputAction2.m_Category == CurrentDisplayedCategory && !allInputAction2.Hidden && allInputAction2 == displayedActionUIElement.Action)
				{
					flag2 = true;
					break;
				}
			}
			if (!flag2)
			{
				list.Add(displayedActionUIElement);
			}
		}
		foreach (ActionUIElement item2 in list)
		{
			UnityEngine.Object.Destroy(item2.Root);
			DisplayedActionUIElements.Remove(item2);
		}
		// Last page index; with 20 actions num3 is 19 and this is 1, and with none num3 is -1 and
		// integer division gives 0.
		int num9 = num3 / 18;
		if (Page < 0)
		{
			Page = num9 - 1;
		}
		if (Page > num9)
		{
			Page = 0;
		}
		// Shows one-based page and page count, such as "2/2", and shows each arrow only when a
		// page exists in that direction.
		PageInfo.text = Page + 1 + "/" + (num9 + 1);
		PLGlobal.SafeGameObjectSetActive(RightNav, Page < num9);
		PLGlobal.SafeGameObjectSetActive(LeftNav, Page > 0);
	}

	/// <summary>
	/// Linear search by reference; null tells Update to build the row.
	/// </summary>
	private ActionUIElement GetUIElementFor_InputAction(PLInputAction action)
	{
		foreach (ActionUIElement displayedActionUIElement in DisplayedActionUIElements)
		{
			if (displayedActionUIElement.Action == action)
			{
				return displayedActionUIElement;
			}
		}
		return null;
	}
}
