/*
 * Maps named game actions to keyboard, mouse, joystick, SteamVR and OVRInput inputs read from an
 * XML bindings file, and answers per-frame queries such as GetButton, GetButtonDown, GetButtonUp,
 * GetAxis and GetHeldDownTime. Loading flows from Init or ReloadFromFile through
 * ReadInputBindingsFile and LoadFromXmlDoc into flat lists of controllers, categories and actions
 * linked by reference. SetupInputManager then registers analog, digital and mouse axes with
 * TeamUtility's InputManager under a configuration named current and clears the ID lookup cache.
 * Update refreshes VR device state, runs the one-time Init once options are loaded and computes
 * axis-driven button states, and LateUpdate records press and release times from GetButton.
 * Queries address actions by string ID, normally through EInputActionNameToString indexed by the
 * enum, and button queries return false while a binding scan runs and, except for menu and
 * prev_menu, while an input field has focus.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using Valve.VR;
using TeamUtility.IO;
using UnityEngine.XR;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PLInput : MonoBehaviour
{
	#region types

	/// <summary>
    /// Note: Make sure to update EInputActionNameToString if you add/remove/modify these as the
    /// game uses a straight index (e.g. EInputActionNameToString[(int)EInputActionName.fire])
    /// </summary>
    public enum EInputActionName
    {
        /// <summary>
        /// Member order is the index into EInputActionNameToString, so a member's position and its
        /// string slot in Awake must stay paired.
        /// </summary>
        move_forward,
        move_back,
        move_right,
        move_left,
        item1,
        item2,
        item3,
        item4,
        item5,
        item6,
        item7,
        item8,
        item9,
        click,
        right_click,
        fire,
        use_jetpack_double,
        use_jetpack,
        sprint,
        unlock_mouse,
        center_starmap,
        toggle_sectors,
        menu,
        prev_menu,
        menu_down,
        menu_up,
        menu_forward,
        activate_station,
        pickup_item,
        talk_to_npc,
        toggle_exosuit,
        enter_exit,
        flashlight,
        view_starmap,
        tabmenu,
        show_help_tips,
        skip_warp,
        zoom_turret,
        fire_tracking_missile,
        debug_show,
        toggle_vr,
        vr_reset_orientation,
        view_x,
        view_y,
		mouse_scrollwheel,
		push_to_talk,
        horizontal_select_button_left,
        vertical_select_button_up,
        vertical_select_button_down,
        order_menu,
		move_order,
		shortcut_equip,
		toggle_throttle_mode,
		flight_forward,
		flight_back,
		flight_right,
		flight_left,
		pilot_view_x,
		pilot_view_y,
		flight_roll_left,
		flight_roll_right,
		flight_mode,
		full_throttle,
		full_reverse_throttle,
        switch_camera,
        maneuver_mode_hold,
        joystick_view_x,
        joystick_view_y,
        tab_left,
		tab_right,
        joystick_slow_look,
        joystick_move_vertical,
        joystick_move_horizontal,
		shortcut_discard,
		submit,
		cancel,
		horizontal_select,
		vertical_select,
        joystick_starmap_zoom_in,
        joystick_starmap_zoom_out,
        starmap_view_x,
        starmap_view_y,
        throttle_override,
        joystick_vertical,
        joystick_horizontal,
        pilot_joystick_view_x,
        pilot_joystick_view_y,
        joystick_roll,
        vr_set_right_pointer,
        vr_set_left_pointer,
        blank,
        shortcut_shop_buy,
		shortcut_shop_sell,
        shortcut_shop_sort,
        horizontal_select_button_right,
        debug_show_netstats,
        debug_show_netviews,
        menu_back,
        page_left,
        page_right,
        dirmanu_flight_forward,
        dirmanu_flight_back,
        dirmanu_flight_right,
        dirmanu_flight_left,
        dirmanu_flight_roll_left,
        dirmanu_flight_roll_right,
        dirmanu_joystick_horizontal,
        dirmanu_joystick_vertical,
        dirmanu_joystick_roll,
        use_personal_cloak,
        /// <summary>
        /// MAX is not an action: Awake casts it to int to size EInputActionNameToString, so it must
        /// remain the last member for every other member to get a slot.
        /// </summary>
        MAX
    }

	/// <summary>
	/// Per-raw-axis bookkeeping for noticing that a Unity input axis moved: UpdateVirtualButtonAxis
	/// accumulates frame-to-frame change into TriggerDeltaPotential, and ScanForActiveVirtualAxis
	/// consumes it once it passes 0.5.
	/// </summary>
	public class AxisAsVirtualButtonData_AutoSelectFromDelta
	{
		/// <summary>
		/// Unity input axis name, also this entry's dictionary key, e.g. joy_2_axis_7.
		/// </summary>
		public string ID;
		/// <summary>
		/// Raw value from the previous UpdateVirtualButtonAxis call; the next call measures its
		/// change against it.
		/// </summary>
		public float PreviousValue;
		private bool State;
		/// <summary>
		/// Accumulated absolute change, decayed by 5 per second and kept within 0 to 100.
		/// </summary>
		public float TriggerDeltaPotential;
		
		public AxisAsVirtualButtonData_AutoSelectFromDelta(string id)
		{
			this.ID = id;
		}
	}
	
	/// <summary>
	/// This dictionary is used to map the axis name to the virtual button down/up controls.
	/// It's done this way, with a cached axis name, because if we do standard string concats while
	/// scanning for the virtual axis it's going to cause a whole bunch of GC stuff.
	/// </summary>
	private Dictionary<string, AxisAsVirtualButtonData_AutoSelectFromDelta> AxisIDToVirtualButtonData_AutoSelect = new Dictionary<string, AxisAsVirtualButtonData_AutoSelectFromDelta>();

	#endregion

	#region methods

	/// <summary>
	/// Set in Awake and again every Update; the static helpers and the enum overloads read through
	/// it, so they need a live component.
	/// </summary>
	public static PLInput Instance;
    /// <summary>
    /// Flat lists: each category points to its controller and each action to its category, and
    /// SaveToXmlFile rebuilds the nesting by matching those references.
    /// </summary>
    List<PLInputController> m_AllInputControllers = new List<PLInputController>();
    List<PLInputCategory> m_AllInputCategories = new List<PLInputCategory>();
    List<PLInputAction> m_AllInputActions = new List<PLInputAction>();

	private Dictionary<string, List<string>> m_ActionsToAllSubKeys = new Dictionary<string, List<string>>();
	/// <summary>
	/// Cache for FindActionsByID keyed by action ID. LoadFromXmlDoc and SetupInputManager are the
	/// places that clear it, so stale lists survive any change to m_AllInputActions until one of
	/// them runs.
	/// </summary>
	private Dictionary<string, List<PLInputAction>> m_IDToActionsList = new Dictionary<string, List<PLInputAction>>(); 

    /// <summary>
    /// Written as the version attribute on save; on load a file whose version is missing,
    /// unparsable or lower still loads but also opens the old-version menu.
    /// </summary>
    int m_HardcodedMinVersion = 25;

    /// <summary>
    /// Document shared by ReadInputBindingsFile, LoadFromXmlDoc and SaveToXmlFile; each save
    /// replaces it with a new one.
    /// </summary>
    private XmlDocument xmlDoc;

    [HideInInspector]
    public string[] EInputActionNameToString;

    private string m_LastLoadedFileName;
    /// <summary>
    /// Guards Init so bindings load once, on the first Update after options have been read from
    /// disk.
    /// </summary>
    bool bInit;
    /// <summary>
    /// While true the button queries return false; LateUpdate copies it into m_DelayedIsScanning so
    /// the block lasts to the end of the frame.
    /// </summary>
    private bool m_IsScanning;

    /// <summary>
    /// Its rayTransform is reassigned every Update while XR is enabled.
    /// </summary>
    public OVRInputModule OVRInputModule;


    /// <summary>
    /// Builds the cached joystick axis names, probes OVRPlugin and fills the enum-to-ID table;
    /// loading the bindings is left to the first suitable Update.
    /// </summary>
    void Awake()
    {
        Instance = this;

		// Four joysticks by ten axes. The same names become keys of
		// AxisIDToVirtualButtonData_AutoSelect, so GetSubAxisValue and UpdateVirtualButtonAxis
		// read identical axis names; e.g. i = 1, j = 4 gives joy_1_axis_4.
		this.cachedAxisNamesForJoysticks = new string[4, 10];
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 10; j++)
			{
				string ax = "joy_" + i + "_axis_" + j;
				this.cachedAxisNamesForJoysticks[i, j] = ax;
				this.AxisIDToVirtualButtonData_AutoSelect.Add(ax, new AxisAsVirtualButtonData_AutoSelectFromDelta(ax));
			}
		}

		// Touching OVRPlugin.initialized throws when the plugin cannot be used; the caught
		// exception sets ovrPluginNotFound, which Update, GetButton, GetButtonDown and GetButtonUp
		// check before calling OVRInput.
		try
		{
			var status = OVRPlugin.initialized;
		}
		catch (System.Exception)
		{
			ovrPluginNotFound = true;
		}

		// Every enum member needs an assignment below; a missing one leaves its slot null, and
		// FindActionsByID would then pass a null key to the Dictionary, which rejects it with
		// ArgumentNullException.
		int max = (int)EInputActionName.MAX;
		EInputActionNameToString = new string[max];
		// Each string must equal the id attribute of an action in the bindings file exactly.
		// Several use hyphens where the enum uses underscores, e.g. push_to_talk looks up
		// push-to-talk, so the enum name cannot stand in for the ID.
		EInputActionNameToString[(int)PLInput.EInputActionName.activate_station] = "activate_station";
		EInputActionNameToString[(int)PLInput.EInputActionName.cancel] = "cancel";
		EInputActionNameToString[(int)PLInput.EInputActionName.center_starmap] = "center_starmap";
		EInputActionNameToString[(int)PLInput.EInputActionName.click] = "click";
		EInputActionNameToString[(int)PLInput.EInputActionName.debug_show] = "debug_show";
		EInputActionNameToString[(int)PLInput.EInputActionName.enter_exit] = "enter_exit";
		EInputActionNameToString[(int)PLInput.EInputActionName.fire] = "fire";
		EInputActionNameToString[(int)PLInput.EInputActionName.fire_tracking_missile] = "fire_tracking_missile";
		EInputActionNameToString[(int)PLInput.EInputActionName.flashlight] = "flashlight";
		EInputActionNameToString[(int)PLInput.EInputActionName.flight_back] = "flight_back";
		EInputActionNameToString[(int)PLInput.EInputActionName.flight_forward] = "flight_forward";
		EInputActionNameToString[(int)PLInput.EInputActionName.flight_left] = "flight_left";
		EInputActionNameToString[(int)PLInput.EInputActionName.flight_mode] = "flight_mode";
		EInputActionNameToString[(int)PLInput.EInputActionName.flight_right] = "flight_right";
		EInputActionNameToString[(int)PLInput.EInputActionName.flight_roll_left] = "flight_roll_left";
		EInputActionNameToString[(int)PLInput.EInputActionName.flight_roll_right] = "flight_roll_right";
		EInputActionNameToString[(int)PLInput.EInputActionName.full_reverse_throttle] = "full_reverse_throttle";
		EInputActionNameToString[(int)PLInput.EInputActionName.full_throttle] = "full_throttle";
		EInputActionNameToString[(int)PLInput.EInputActionName.horizontal_select] = "horizontal-select";
		EInputActionNameToString[(int)PLInput.EInputActionName.horizontal_select_button_left] = "horizontal-select-button-left";
		EInputActionNameToString[(int)PLInput.EInputActionName.item1] = "item1";
		EInputActionNameToString[(int)PLInput.EInputActionName.item2] = "item2";
		EInputActionNameToString[(int)PLInput.EInputActionName.item3] = "item3";
		EInputActionNameToString[(int)PLInput.EInputActionName.item4] = "item4";
		EInputActionNameToString[(int)PLInput.EInputActionName.item5] = "item5";
		EInputActionNameToString[(int)PLInput.EInputActionName.item6] = "item6";
		EInputActionNameToString[(int)PLInput.EInputActionName.item7] = "item7";
		EInputActionNameToString[(int)PLInput.EInputActionName.item8] = "item8";
		EInputActionNameToString[(int)PLInput.EInputActionName.item9] = "item9";
		EInputActionNameToString[(int)PLInput.EInputActionName.joystick_horizontal] = "joystick_horizontal";
		EInputActionNameToString[(int)PLInput.EInputActionName.joystick_move_horizontal] = "joystick_move_horizontal";
		EInputActionNameToString[(int)PLInput.EInputActionName.joystick_move_vertical] = "joystick_move_vertical";
		EInputActionNameToString[(int)PLInput.EInputActionName.joystick_roll] = "joystick_roll";
		EInputActionNameToString[(int)PLInput.EInputActionName.joystick_slow_look] = "joystick_slow_look";
		EInputActionNameToString[(int)PLInput.EInputActionName.joystick_starmap_zoom_in] = "joystick_starmap_zoom_in";
		EInputActionNameToString[(int)PLInput.EInputActionName.joystick_starmap_zoom_out] = "joystick_starmap_zoom_out";
		EInputActionNameToString[(int)PLInput.EInputActionName.joystick_vertical] = "joystick_vertical";
		EInputActionNameToString[(int)PLInput.EInputActionName.joystick_view_x] = "joystick_view_x";
		EInputActionNameToString[(int)PLInput.EInputActionName.joystick_view_y] = "joystick_view_y";
		EInputActionNameToString[(int)PLInput.EInputActionName.maneuver_mode_hold] = "maneuver_mode_hold";
		EInputActionNameToString[(int)PLInput.EInputActionName.menu] = "menu";
		EInputActionNameToString[(int)PLInput.EInputActionName.menu_down] = "menu_down";
		EInputActionNameToString[(int)PLInput.EInputActionName.menu_forward] = "menu_forward";
		EInputActionNameToString[(int)PLInput.EInputActionName.menu_up] = "menu_up";
		EInputActionNameToString[(int)PLInput.EInputActionName.mouse_scrollwheel] = "mouse_scrollwheel";
		EInputActionNameToString[(int)PLInput.EInputActionName.move_back] = "move_back";
		EInputActionNameToString[(int)PLInput.EInputActionName.move_forward] = "move_forward";
		EInputActionNameToString[(int)PLInput.EInputActionName.move_left] = "move_left";
		EInputActionNameToString[(int)PLInput.EInputActionName.move_order] = "move_order";
		EInputActionNameToString[(int)PLInput.EInputActionName.move_right] = "move_right";
		EInputActionNameToString[(int)PLInput.EInputActionName.order_menu] = "order_menu";
		EInputActionNameToString[(int)PLInput.EInputActionName.pickup_item] = "pickup_item";
		EInputActionNameToString[(int)PLInput.EInputActionName.pilot_joystick_view_x] = "pilot_joystick_view_x";
		EInputActionNameToString[(int)PLInput.EInputActionName.pilot_joystick_view_y] = "pilot_joystick_view_y";
		EInputActionNameToString[(int)PLInput.EInputActionName.pilot_view_x] = "pilot_view_x";
		EInputActionNameToString[(int)PLInput.EInputActionName.pilot_view_y] = "pilot_view_y";
		EInputActionNameToString[(int)PLInput.EInputActionName.prev_menu] = "prev_menu";
		EInputActionNameToString[(int)PLInput.EInputActionName.push_to_talk] = "push-to-talk";
		EInputActionNameToString[(int)PLInput.EInputActionName.right_click] = "right_click";
        EInputActionNameToString[(int)PLInput.EInputActionName.shortcut_discard] = "shortcut_discard";
        EInputActionNameToString[(int)PLInput.EInputActionName.shortcut_equip] = "shortcut_equip";
        EInputActionNameToString[(int)PLInput.EInputActionName.show_help_tips] = "show_help_tips";
		EInputActionNameToString[(int)PLInput.EInputActionName.skip_warp] = "skip_warp";
		EInputActionNameToString[(int)PLInput.EInputActionName.sprint] = "sprint";
		EInputActionNameToString[(int)PLInput.EInputActionName.starmap_view_x] = "starmap_view_x";
		EInputActionNameToString[(int)PLInput.EInputActionName.starmap_view_y] = "starmap_view_y";
		EInputActionNameToString[(int)PLInput.EInputActionName.submit] = "submit";
		EInputActionNameToString[(int)PLInput.EInputActionName.switch_camera] = "switch_camera";
		EInputActionNameToString[(int)PLInput.EInputActionName.tabmenu] = "tabmenu";
		EInputActionNameToString[(int)PLInput.EInputActionName.tab_left] = "tab-left";
		EInputActionNameToString[(int)PLInput.EInputActionName.tab_right] = "tab-right";
        EInputActionNameToString[(int)PLInput.EInputActionName.talk_to_npc] = "talk_to_npc";
        EInputActionNameToString[(int)PLInput.EInputActionName.throttle_override] = "throttle_override";
        EInputActionNameToString[(int)PLInput.EInputActionName.toggle_exosuit] = "toggle_exosuit";
        EInputActionNameToString[(int)PLInput.EInputActionName.toggle_sectors] = "toggle_sectors";
		EInputActionNameToString[(int)PLInput.EInputActionName.toggle_throttle_mode] = "toggle_throttle_mode";
		EInputActionNameToString[(int)PLInput.EInputActionName.toggle_vr] = "toggle-vr";
        EInputActionNameToString[(int)PLInput.EInputActionName.unlock_mouse] = "unlock_mouse";
        EInputActionNameToString[(int)PLInput.EInputActionName.use_jetpack] = "use_jetpack";
		EInputActionNameToString[(int)PLInput.EInputActionName.use_jetpack_double] = "use_jetpack_double";
		EInputActionNameToString[(int)PLInput.EInputActionName.vertical_select] = "vertical-select";
		EInputActionNameToString[(int)PLInput.EInputActionName.vertical_select_button_down] = "vertical-select-button-down";
		EInputActionNameToString[(int)PLInput.EInputActionName.vertical_select_button_up] = "vertical-select-button-up";
        EInputActionNameToString[(int)PLInput.EInputActionName.view_starmap] = "view_starmap";
        EInputActionNameToString[(int)PLInput.EInputActionName.view_x] = "view_x";
        EInputActionNameToString[(int)PLInput.EInputActionName.view_y] = "view_y";
        EInputActionNameToString[(int)PLInput.EInputActionName.vr_reset_orientation] = "vr-reset-orientation";
        EInputActionNameToString[(int)PLInput.EInputActionName.vr_set_left_pointer] = "vr-set-left-pointer";
        EInputActionNameToString[(int)PLInput.EInputActionName.vr_set_right_pointer] = "vr-set-right-pointer";
        EInputActionNameToString[(int)PLInput.EInputActionName.zoom_turret] = "zoom_turret";
        EInputActionNameToString[(int)PLInput.EInputActionName.blank] = string.Empty;
        EInputActionNameToString[(int)PLInput.EInputActionName.shortcut_shop_buy] = "shortcut_shop_buy";
        EInputActionNameToString[(int)PLInput.EInputActionName.shortcut_shop_sell] = "shortcut_shop_sell";
        EInputActionNameToString[(int)PLInput.EInputActionName.shortcut_shop_sort] = "shortcut_shop_sort";
		EInputActionNameToString[(int)PLInput.EInputActionName.horizontal_select_button_right] = "horizontal_select_button_right";
        EInputActionNameToString[(int)PLInput.EInputActionName.debug_show_netstats] = "debug_show_netstats";
        EInputActionNameToString[(int)PLInput.EInputActionName.debug_show_netviews] = "debug_show_netviews";
        EInputActionNameToString[(int)PLInput.EInputActionName.menu_back] = "menu_back";
        EInputActionNameToString[(int)PLInput.EInputActionName.page_left] = "page_left";
        EInputActionNameToString[(int)PLInput.EInputActionName.page_right] = "page_right";
        EInputActionNameToString[(int)PLInput.EInputActionName.dirmanu_flight_back] = "dirmanu_flight_back";
        EInputActionNameToString[(int)PLInput.EInputActionName.dirmanu_flight_forward] = "dirmanu_flight_forward";
        EInputActionNameToString[(int)PLInput.EInputActionName.dirmanu_flight_left] = "dirmanu_flight_left";
        EInputActionNameToString[(int)PLInput.EInputActionName.dirmanu_flight_right] = "dirmanu_flight_right";
        EInputActionNameToString[(int)PLInput.EInputActionName.dirmanu_flight_roll_left] = "dirmanu_flight_roll_left";
        EInputActionNameToString[(int)PLInput.EInputActionName.dirmanu_flight_roll_right] = "dirmanu_flight_roll_right";
        EInputActionNameToString[(int)PLInput.EInputActionName.dirmanu_joystick_horizontal] = "dirmanu_joystick_horizontal";
        EInputActionNameToString[(int)PLInput.EInputActionName.dirmanu_joystick_roll] = "dirmanu_joystick_roll";
        EInputActionNameToString[(int)PLInput.EInputActionName.dirmanu_joystick_vertical] = "dirmanu_joystick_vertical";
        EInputActionNameToString[(int)PLInput.EInputActionName.use_personal_cloak] = "use_personal_cloak";
        return;

    }




    /// <summary>
    /// Called once from Update. If the file named by the InputBindingsFilename option is missing or
    /// not well-formed XML, the built-in defaults are written out and loaded instead.
    /// </summary>
    void Init()
    {
        if (ReadInputBindingsFile(PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InputBindingsFilename")) == false)
        {
            RecreateDefaultBindings();
        }
    }


    /// <summary>
    /// Unlike Init, there is no fallback: when the file is missing or malformed,
    /// ReadInputBindingsFile returns false and the current bindings stay loaded.
    /// </summary>
    public void ReloadFromFile()
    {
        ReadInputBindingsFile(PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InputBindingsFilename"));
    }




    /// <summary>
    /// Combines two digital actions and one analog action into a value in -1 to 1. Example:
    /// positive held, negative not, stick at 0.4 gives 1 + 0.4 = 1.4, clamped to 1; both held with
    /// the stick at -0.3 gives -0.3.
    /// </summary>
    public static float GetVirtualAxis( PLInput.EInputActionName inPositiveAction, 
                                        PLInput.EInputActionName inNegativeAction, 
                                        PLInput.EInputActionName inJoystickAxis )
    {
        return PLInput.GetVirtualAxis(  PLInput.Instance.EInputActionNameToString[(int)inPositiveAction],
                                        PLInput.Instance.EInputActionNameToString[(int)inNegativeAction],
                                        PLInput.Instance.EInputActionNameToString[(int)inJoystickAxis] );
    }


    static float GetVirtualAxis( string inPositiveAction, 
                                 string inNegativeAction, 
                                 string inJoystickAxis )
    {
        float ret = 0.0f;

        if( PLInput.Instance.GetButton(inPositiveAction) )
            ret += 1.0f;

        if( PLInput.Instance.GetButton(inNegativeAction) )
            ret -= 1.0f;

        // GetAxis is not gated by scanning or input-field focus, so the analog part still
        // contributes while both button parts read false.
        ret += PLInput.Instance.GetAxis( inJoystickAxis );

        return Mathf.Clamp( ret, -1.0f, 1.0f );
    }


    /// <summary>
    /// Returns 2.5 while joystick_slow_look is held and 10 otherwise; since it goes through
    /// GetButton, scanning or a focused input field also yields 10.
    /// </summary>
    public float JoystickSensitivity()
    {
        if (PLInput.Instance.GetButton("joystick_slow_look"))
        {
            return 2.5f;
        }

        return 10.0f;
    }



    /// <summary>
    /// Checks only that the file exists and is well-formed XML; structure is handled while reading,
    /// where elements missing required attributes are skipped. With XmlResolver null, external
    /// resources such as DTDs are not resolved during the load.
    /// </summary>
    public bool IsValidBindingFile(string inFileName)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        bool valid = true;

        if (File.Exists(inFileName))
        {
            try
            {
                doc.Load(inFileName);
            }
            catch (Exception)
            {
                valid = false;
            }
        }
        else
        {
            valid = false;
        }

        return valid;
    }

    /// <summary>
    /// Copies the built-in default_bindings resource to default.bindings in the working directory,
    /// points the InputBindingsFilename option at it and loads it.
    /// </summary>
    public void RecreateDefaultBindings()
    {
        TextAsset bindings = (TextAsset)Resources.Load("default_bindings");
        if (bindings != null)
        {
            // When the asset's text is empty, its raw bytes are decoded with the platform default
            // encoding instead.
            if (bindings.text != string.Empty)
            {
                File.WriteAllText("default.bindings", bindings.text);
            }
            else 
            {
                var text = Encoding.Default.GetString(bindings.bytes);
                File.WriteAllText("default.bindings", text);
            }
        }
        // The option is switched even when the resource is missing; the read that follows then
        // returns false unless a default.bindings file already exists, and that result is not
        // checked here.
        PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("InputBindingsFilename", "default.bindings");
        ReadInputBindingsFile("default.bindings");
    }

    /// <summary>
    /// Returns false and leaves the current lists untouched when validation fails. On success the
    /// file is parsed a second time into xmlDoc, and the name is passed on so LoadFromXmlDoc can
    /// save injected actions back to the same file.
    /// </summary>
    public bool ReadInputBindingsFile(string xmlFileName)
    {
        if (IsValidBindingFile(xmlFileName))
        {
            m_LastLoadedFileName = xmlFileName;

            xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlFileName);
            LoadFromXmlDoc(xmlFileName);

            return true;
        }
        return false;
    }

	public bool ValidSelectedGameObject(Transform inParent = null)
	{
		if (EventSystem.current.currentSelectedGameObject == null)
			return false;
		if (EventSystem.current.currentSelectedGameObject.activeInHierarchy == false)
			return false;
		return true;
	}

	/// <summary>
	/// Throttles selection changes: a call applies only when more than minTime seconds have passed
	/// since the last applied one. With the default 5, last applied at 6.0, a call at 8.0 is
	/// ignored and one at 11.5 applies. The timestamp starts at 0, so calls in the first 5 seconds
	/// of game time are ignored too.
	/// </summary>
	public void SetSelectedGameObject(GameObject go, float minTime = 5.0f)
	{
		if((Time.time - this.lastSetSelectedGameObjectTime) > minTime)
		{
			this.lastSetSelectedGameObjectTime = Time.time;
			EventSystem.current.SetSelectedGameObject(go);
		}
	}

    /// <summary>
    /// Rebuilds the input manager configuration first, then writes a fresh bindings tree. Each
    /// category is written under its controller and each action under its category, matched by
    /// reference, so an entry whose owner is not in the lists is not written.
    /// </summary>
    public void SaveToXmlFile(string xmlFileName)
    {
        SetupInputManager();

        xmlDoc = new XmlDocument();

        XmlNode rootNode = xmlDoc.CreateElement("bindings");
        xmlDoc.AppendChild(rootNode);
        // Stamps the current version so a file saved here passes the version check in
        // LoadFromXmlDoc.
        XmlAttribute attributeMinVersion = xmlDoc.CreateAttribute("version");
        attributeMinVersion.Value = m_HardcodedMinVersion.ToString();
        xmlDoc.DocumentElement.Attributes.Append(attributeMinVersion);

        foreach (PLInputController controller in m_AllInputControllers)
        {
            XmlNode controllerNode = xmlDoc.CreateElement("controller");
            rootNode.AppendChild(controllerNode);

            XmlAttribute attributeName = xmlDoc.CreateAttribute("name");
            attributeName.Value = controller.m_Name;
            XmlAttribute attributeEnabled = xmlDoc.CreateAttribute("enabled");
            attributeEnabled.Value = controller.m_Enabled ? "true" : "false";
            controllerNode.Attributes.Append(attributeName);
            controllerNode.Attributes.Append(attributeEnabled);

            foreach (PLInputCategory category in m_AllInputCategories)
            {
                if (category.m_Controller == controller)
                {
                    XmlNode categoryNode = xmlDoc.CreateElement("category");
                    controllerNode.AppendChild(categoryNode);

                    XmlAttribute catName = xmlDoc.CreateAttribute("name");
                    catName.Value = category.m_Name;
                    categoryNode.Attributes.Append(catName);

                    foreach (PLInputAction action in m_AllInputActions)
                    {
                        if (action.m_Category == category)
                        {
                            XmlNode actionNode = xmlDoc.CreateElement("action");
                            categoryNode.AppendChild(actionNode);

                            XmlAttribute actName = xmlDoc.CreateAttribute("name");
                            actName.Value = action.Name;
                            XmlAttribute actID = xmlDoc.CreateAttribute("id");
                            actID.Value = action.ID.ToString(CultureInfo.InvariantCulture);
                            XmlAttribute actHidden = xmlDoc.CreateAttribute("hidden");
                            actHidden.Value = action.Hidden ? "true" : "false";
                            actionNode.Attributes.Append(actName);
                            actionNode.Attributes.Append(actID);
                            // hidden is written only when true; the reader treats a missing
                            // attribute as false, so the flag round-trips.
                            if (action.Hidden)
                            {
                                actionNode.Attributes.Append(actHidden);
                            }

                            if (action.Keys != null)
                            {
                                foreach (PLInputKey key in action.Keys)
                                {
                                    XmlNode keyNode = xmlDoc.CreateElement("key");
                                    actionNode.AppendChild(keyNode);

                                    XmlAttribute keyID = xmlDoc.CreateAttribute("id");
                                    // Standard keys store their text ID; VR keys store the enum
                                    // member name, which CreateKeyFromNode parses back
                                    // case-insensitively.
                                    switch (key.Type)
                                    {
                                        case PLInputKey.cType_Standard:
                                        default:
                                            keyID.Value = key.ID;
                                            break;
                                        case PLInputKey.cType_OculusVR:
                                            keyID.Value = key.ID_OculusVR.ToString();
                                            break;
                                        case PLInputKey.cType_SteamVR:
                                            keyID.Value = key.ID_SteamVR.ToString();
                                            break;
                                    }
                                    keyNode.Attributes.Append(keyID);

                                    XmlAttribute keyType = xmlDoc.CreateAttribute("type");
                                    keyType.Value = key.Type;
                                    // type is left out for standard keys because CreateKeyFromNode
                                    // treats a missing type as standard.
                                    if (key.Type != PLInputKey.cType_Standard)
                                    {
                                        keyNode.Attributes.Append(keyType);
                                    }

                                    XmlAttribute keyAllJoysticks = xmlDoc.CreateAttribute("alljoysticks");
                                    keyAllJoysticks.Value = key.AllJoysticks ? "true" : "false";
                                    keyNode.Attributes.Append(keyAllJoysticks);

                                    XmlAttribute keySens = xmlDoc.CreateAttribute("sensitivity");
                                    keySens.Value = key.Sensitivity.ToString(CultureInfo.InvariantCulture);
                                    keyNode.Attributes.Append(keySens);

                                    XmlAttribute offset = xmlDoc.CreateAttribute("offset");
                                    offset.Value = key.Offset.ToString(CultureInfo.InvariantCulture);
                                    keyNode.Attributes.Append(offset);

                                    XmlAttribute deadzone = xmlDoc.CreateAttribute("deadzone");
                                    deadzone.Value = key.Deadzone.ToString(CultureInfo.InvariantCulture);
                                    keyNode.Attributes.Append(deadzone);

                                    XmlAttribute clamp = xmlDoc.CreateAttribute("clamp");
                                    clamp.Value = key.ClampResult.ToString(CultureInfo.InvariantCulture);
                                    keyNode.Attributes.Append(clamp);

                                    XmlAttribute invert = xmlDoc.CreateAttribute("invert");
                                    // bool.ToString gives True or False here; CreateKeyFromNode
                                    // accepts both True and true for invert, clamp and
                                    // alljoysticks.
                                    invert.Value = key.Invert.ToString(CultureInfo.InvariantCulture);
                                    keyNode.Attributes.Append(invert);

                                    if (key.Type != PLInputKey.cType_Standard)
                                    {
                                        keyNode.Attributes.Append(keyType);
                                    }

                                    // device is written only for VR keys; when it is absent,
                                    // CreateKeyFromNode uses DeviceRelation.First for SteamVR and
                                    // Controller.None for OVRInput.
                                    if (key.Type == PLInputKey.cType_OculusVR)
                                    {
                                        XmlAttribute keyDevice = xmlDoc.CreateAttribute( "device" );
                                        keyDevice.Value =  key.DEVICE_OculusVR.ToString();
                                        keyNode.Attributes.Append(keyDevice);
                                    }
                                    else if (key.Type == PLInputKey.cType_SteamVR)
                                    {
                                        XmlAttribute keyDevice = xmlDoc.CreateAttribute("device");
                                        keyDevice.Value =  key.DEVICE_SteamVR.ToString();
                                        keyNode.Attributes.Append(keyDevice);
                                    }
                                }
                            }

                            if (action.Axis != null)
                            {
                                foreach (PLInputAxis axis in action.Axis)
                                {
                                    XmlNode axisNode = xmlDoc.CreateElement("axis");
                                    actionNode.AppendChild(axisNode);

                                    XmlAttribute axisID = xmlDoc.CreateAttribute("id");
                                    axisID.Value = axis.ID.ToString(CultureInfo.InvariantCulture);
                                    axisNode.Attributes.Append(axisID);

                                    // VR axes store their device and all other axes their joystick
                                    // number, where 0 means all joysticks.
                                    if (axis.Type == PLInputAxis.cType_OculusVR)
                                    {
                                        XmlAttribute axisValue = xmlDoc.CreateAttribute( "device" );
                                        axisValue.Value = axis.DEVICE_OculusVR.ToString();
                                        axisNode.Attributes.Append( axisValue );
                                    }
                                    else if (axis.Type == PLInputAxis.cType_SteamVR)
                                    {
                                        XmlAttribute axisValue = xmlDoc.CreateAttribute("device");
                                        axisValue.Value =  axis.DEVICE_SteamVR.ToString();
                                        axisNode.Attributes.Append(axisValue);
                                    }
                                    else
                                    {
                                        XmlAttribute axisValue = xmlDoc.CreateAttribute("joystick");
                                        axisValue.Value = axis.JoystickID.ToString(CultureInfo.InvariantCulture);
                                        axisNode.Attributes.Append(axisValue);
                                    }

                                    // Unlike keys, axes always write type, which
                                    // CreateAxisFromNode requires: an axis element without type is
                                    // dropped on load.
                                    XmlAttribute axisType = xmlDoc.CreateAttribute("type");
                                    axisType.Value = axis.Type;
                                    axisNode.Attributes.Append(axisType);

                                    XmlAttribute axisSens = xmlDoc.CreateAttribute("sensitivity");
                                    axisSens.Value = axis.Sensitivity.ToString(CultureInfo.InvariantCulture);
                                    axisNode.Attributes.Append(axisSens);

                                    XmlAttribute axisMult = xmlDoc.CreateAttribute("multiplier");
                                    axisMult.Value = axis.Multiplier.ToString(CultureInfo.InvariantCulture);
                                    axisNode.Attributes.Append(axisMult);

                                    XmlAttribute axisClamp = xmlDoc.CreateAttribute("clamp");
                                    // clamp and invert are written lowercase; the axis reader
                                    // turns the flag off only for false, in any case.
                                    axisClamp.Value = axis.ClampResult ? "true" : "false";
                                    axisNode.Attributes.Append(axisClamp);

                                    XmlAttribute axisDeadzone = xmlDoc.CreateAttribute("deadzone");
                                    axisDeadzone.Value = axis.Deadzone.ToString(CultureInfo.InvariantCulture);
                                    axisNode.Attributes.Append(axisDeadzone);

                                    XmlAttribute axisInvert = xmlDoc.CreateAttribute("invert");
                                    axisInvert.Value = axis.Invert ? "true" : "false";
                                    axisNode.Attributes.Append(axisInvert);

                                    XmlAttribute axisOffset = xmlDoc.CreateAttribute("offset");
                                    axisOffset.Value = axis.Offset.ToString(CultureInfo.InvariantCulture);
                                    axisNode.Attributes.Append(axisOffset);
                                }
                            }


                        }
                    }
                }
            }
        }
        xmlDoc.Save(xmlFileName);
    }

    /// <summary>
    /// Replaces all bindings with the contents of xmlDoc, adds two actions when the file lacks
    /// them, then registers axes. The ID cache is cleared together with the lists so no list from
    /// the previous file answers a lookup.
    /// </summary>
    void LoadFromXmlDoc(string xmlFileName)
    {
        m_AllInputActions.Clear();
        m_AllInputCategories.Clear();
        m_AllInputControllers.Clear();
		m_IDToActionsList.Clear();

        XmlNode versionNode = xmlDoc.DocumentElement.Attributes.GetNamedItem("version");
        int min_version = 0;
        if (versionNode != null)
        {
            string sMinVersion = versionNode.InnerText;
            int.TryParse(sMinVersion, out min_version);
        }
        // Example: a file with version 24, or with no version attribute and so 0, is still read
        // below, but the old-version menu is also added to the main menu.
        if (min_version < m_HardcodedMinVersion)
        {
            PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLInputBindingOldVersionMenu());
        }
        
        // Only root children named controller are read; anything else under the root is ignored.
        foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
        {
            if (node.Name == "controller")
            {
                ReadInControllerFromNode(node);
            }
        }

		// The Push To Talk and Personal Cloak blocks run after the controller loop because
		// SaveToXmlFile replaces xmlDoc. Each adds its action only when a Basics category exists
		// and no action has its ID, with a primary key and a second key of None, then saves the
		// file so later loads already contain it.
		bool existsPTT = false;
		existsPTT = FindActionsByID( PLInput.Instance.EInputActionNameToString[ (int)EInputActionName.push_to_talk ] ).Count > 0;
		PLInputCategory basicsCategory = null;
		foreach( PLInputCategory category in this.AllInputCategories )
		{
			if( category != null && category.m_Name == "Basics" )
			{
				basicsCategory = category;
				break;
			}
		}
		
		if (!existsPTT && basicsCategory != null)
		{
			PLInputAction pt2Action = new PLInputAction("Push To Talk", PLInput.Instance.EInputActionNameToString[ (int)PLInput.EInputActionName.push_to_talk ], basicsCategory);
			PLInputKey preferred = new PLInputKey();
			PLInputKey other = new PLInputKey();
			// ID holds the lowercase form and ID_Upper the display form, matching what
			// CreateKeyFromNode stores for a key read from a file.
			preferred.ID = "t";
			preferred.ID_Upper = "T";
			other.ID = "None";
			pt2Action.AddKey(preferred);
			pt2Action.AddKey(other);
			this.AllInputActions.Add(pt2Action);
			pt2Action.m_Category = basicsCategory;
			// Saving also runs SetupInputManager, which clears the cache entry created by the
			// FindActionsByID check above, so the new action becomes visible to lookups.
			this.SaveToXmlFile(xmlFileName);
		}


        bool existsPersonalCloak = false;
        existsPersonalCloak = FindActionsByID(PLInput.Instance.EInputActionNameToString[(int)EInputActionName.use_personal_cloak]).Count > 0;
        PLInputCategory basicsCategory2 = null;
        foreach (PLInputCategory category in this.AllInputCategories)
        {
            if (category != null && category.m_Name == "Basics")
            {
                basicsCategory2 = category;
                break;
            }
        }

        if (!existsPersonalCloak && basicsCategory2 != null)
        {
            PLInputAction pt2Action = new PLInputAction("Personal Cloak", PLInput.Instance.EInputActionNameToString[(int)PLInput.EInputActionName.use_personal_cloak], basicsCategory2);
            PLInputKey preferred = new PLInputKey();
            PLInputKey other = new PLInputKey();
            preferred.ID = "q";
            preferred.ID_Upper = "Q";
            other.ID = "None";
            pt2Action.AddKey(preferred);
            pt2Action.AddKey(other);
            this.AllInputActions.Add(pt2Action);
            pt2Action.m_Category = basicsCategory2;
            this.SaveToXmlFile(xmlFileName);
        }



        // Must follow all additions: it assigns the axis sub-names and clears the ID cache once
        // more after every action is in place.
        this.SetupInputManager();
        return;
    }

    /// <summary>
    /// A controller without a name attribute is skipped together with all its categories. enabled
    /// must be exactly true to enable; any other value disables, and a missing attribute enables.
    /// </summary>
    void ReadInControllerFromNode(XmlNode node)
    {
        XmlNode nameNode = node.Attributes.GetNamedItem("name");
        XmlNode enabledNode = node.Attributes.GetNamedItem("enabled");
        if (nameNode != null)
        {
            PLInputController controller = new PLInputController();
            controller.m_Name = nameNode.InnerText;
            AllInputControllers.Add(controller);
            if (enabledNode != null)
            {
                controller.m_Enabled = enabledNode.Value == "true" ? true : false;
            }
            else
            {
                controller.m_Enabled = true;
            }

            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "category")
                {
                    ReadInCategoryFromNode(childNode, controller);
                }
            }
        }      
    }

    /// <summary>
    /// Creates a category linked to the given controller; without a name attribute the category and
    /// all its actions are skipped.
    /// </summary>
    void ReadInCategoryFromNode(XmlNode node, PLInputController inController)
    {
        XmlNode nameNode = node.Attributes.GetNamedItem("name");
        if (nameNode != null)
        {
            PLInputCategory cat = new PLInputCategory();
            cat.m_Name = nameNode.InnerText;
            cat.m_Controller = inController;
            AllInputCategories.Add(cat);

            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "action")
                {
                    ReadInActionFromNode(childNode, cat);
                }
            }
        }
    }

    //These are input types that the Input manager will need to know about
    //where as other things like SteamVR can have their state checked
    //on-the-fly (e.g. not having to track SteamVR into the input manager)
    private void SetupInputManager()
    {
        // Deleting and recreating current discards axes from any previous setup, so axes of
        // removed or disabled actions do not remain registered.
        InputManager.DeleteInputConfiguration("current");
        InputManager.CreateInputConfiguration("current");
        InputManager.SetConfiguration("current");

		m_ActionsToAllSubKeys.Clear();
		m_IDToActionsList.Clear();
		
		foreach (PLInputAction action in m_AllInputActions)
        {
			// Actions of disabled controllers register no axes and add no sub-key list here.
			if (action.m_Category.m_Controller.m_Enabled == false)
				continue;
			
            if (action.Axis != null)
            {
                int j = 0;
                foreach (PLInputAxis axis in action.Axis)
                {
                    //Push "+index" back on the unique axis name to
                    //keep cross referencing possible between the array
                    //instance and input manager instance
                    string axisNameWithIndex = action.ID + j;
                    // j advances only for types registered here, so names stay dense per action.
                    // Example: view_x with Mouse, SteamVR and Joystick axes yields view_x0 and
                    // view_x1; the SteamVR axis gets no SubAxisName and is read from the device in
                    // GetSubAxisValue.
                    bool wasAdded = true;

					switch (axis.Type)
					{
						case PLInputAxis.cType_Joystick:
							SetupInputManager_JoystickAxis(axis, axisNameWithIndex);
							break;
						case PLInputAxis.cType_Button:
							SetupInputManager_ButtonAxis(axis, axisNameWithIndex);
							break;
						case PLInputAxis.cType_Mouse:
							SetupInputManager_MouseAxis(axis, axisNameWithIndex);
							break;
						default:
							wasAdded = false;
							break;
					}

					if (wasAdded)
					{
						axis.SubAxisName = axisNameWithIndex;
						j++;
					}
				}
            }

            if(action.Keys == null)
                continue;

			if(this.m_ActionsToAllSubKeys.ContainsKey(action.ID) == false)
			{
				this.m_ActionsToAllSubKeys[action.ID] = new List<string>();
			}

			foreach (PLInputKey key in action.Keys)
			{
				this.m_ActionsToAllSubKeys[action.ID].Add(key.ID);
			}
		}

        InputManager.SetConfiguration("current");
    }

    /// <summary>
    /// Registers an analog axis for one specific joystick. JoystickID is 1-based and converted to
    /// 0-based, so JoystickID 2 with ID 5 registers joystick 1 axis 5. JoystickID 0 is not
    /// registered because GetSubAxisValue reads all-joystick axes straight from Unity, and an ID of
    /// -1 is skipped.
    /// </summary>
    private void SetupInputManager_JoystickAxis(PLInputAxis inAxis, string inAxisName)
    {
        int axisTest = -1;
        Int32.TryParse(inAxis.ID, out axisTest);

        //we only proceed if it was actually a number
        if( axisTest != -1 && 
            InputManager.GetAxisConfiguration(inAxisName) == null 
            && inAxis.JoystickID != 0 )
        {
            InputManager.CreateAnalogAxis(  "current", 
                                            inAxisName, 
                                            inAxis.JoystickID - 1, 
                                            axisTest, 
                                            inAxis.Sensitivity, 
                                            inAxis.Deadzone);
        }
    }

    /// <summary>
    /// Builds a digital axis from the first positive and the first negative axis key; with either
    /// missing nothing is registered. Key names must be KeyCode member names, compared without
    /// case, or Enum.Parse throws.
    /// </summary>
    private void SetupInputManager_ButtonAxis(PLInputAxis inAxis, string axisNameWithIndex)
    {
        int axisTest = -1;
        Int32.TryParse(inAxis.ID, out axisTest);

        //we only proceed if it was actually a number
        if( axisTest != -1 )
        {
            //find positive and negative axis keys
            PLAxisKey pKey = null, nKey = null;
            foreach (PLAxisKey k in inAxis.AxisKeys)
            {
                if (pKey == null && k.Type == PLAxisKey.Type_Positive )
                {
                    pKey = k;
                }
                else if (nKey == null && k.Type == PLAxisKey.Type_Negative)
                {
                    nKey = k;
                }
            }

            if (pKey != null && nKey != null)
            {
                KeyCode positive = (KeyCode)Enum.Parse(typeof(KeyCode), pKey.Key, true);
                KeyCode negative = (KeyCode)Enum.Parse(typeof(KeyCode), nKey.Key, true);

                if (InputManager.GetAxisConfiguration(axisNameWithIndex) == null)
                {
                    InputManager.CreateDigitalAxis(  "current", 
                                                    axisNameWithIndex, 
                                                    positive, 
                                                    negative, 
                                                    inAxis.Sensitivity, 
                                                    inAxis.Deadzone);
                }
            }
        }
    }

    /// <summary>
    /// The ID must be an integer string because Int32.Parse has no fallback; it is passed to
    /// InputManager as the mouse axis index.
    /// </summary>
    private void SetupInputManager_MouseAxis(PLInputAxis inAxis, string axisNameWithIndex)
    {
        if (InputManager.GetAxisConfiguration(axisNameWithIndex) == null)
        {
            InputManager.CreateMouseAxis(   "current", 
                                            axisNameWithIndex, 
                                            Int32.Parse(inAxis.ID), 
                                            inAxis.Sensitivity);
        }
    }

	/// <summary>
	/// Receives every tracked device pose from SteamVR while the action created in Update is
	/// enabled. Both validity flags are reset first, so a hand that disconnects or loses tracking
	/// stops supplying its last pose; the indexes come from the role lookup in Update, and -1 skips
	/// that hand.
	/// </summary>
	void OnNewPoses( Valve.VR.TrackedDevicePose_t[] poses )
	{
		int index = this.SteamVR_LeftDev;
		this.OnNewPoses_LeftIsValid = false;
		if( index >= 0 && poses.Length > index && poses[index].bDeviceIsConnected && poses[index].bPoseIsValid)
		{
			this.OnNewPoses_LeftIsValid = true;
			this.SteamVR_LeftControllerTransform = new SteamVR_Utils.RigidTransform( poses[index].mDeviceToAbsoluteTracking );
		}

		index = this.SteamVR_RightDev;
		this.OnNewPoses_RightIsValid = false;
		if( index >= 0 && poses.Length > index && poses[index].bDeviceIsConnected  && poses[index].bPoseIsValid)
		{
			this.OnNewPoses_RightIsValid = true;
			this.SteamVR_RightControllerTransform = new SteamVR_Utils.RigidTransform( poses[index].mDeviceToAbsoluteTracking );
		}
	}

	/// <summary>
	/// Performs a (very expensive) scan for change in all axis configurations to determine if the user has activated
	/// a virtual button through axis input, e.g. mouse or joystick axis moving.
	/// </summary>
	/// <returns>The for active virtual axis.</returns>
	public string ScanForActiveVirtualAxis()
	{
		foreach(PLInput.AxisAsVirtualButtonData_AutoSelectFromDelta data in this.AxisIDToVirtualButtonData_AutoSelect.Values)
		{
			// Returns the first axis in dictionary enumeration order whose accumulated motion
			// exceeds 0.5 and zeroes it so the same motion is not reported twice; an empty string
			// means nothing moved enough.
			if(data.TriggerDeltaPotential > 0.5f)
			{
				data.TriggerDeltaPotential = 0.0f;
				return data.ID;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Frame numbers recorded when a hand pose query falls back to InputTracking; they are only
	/// printed in the VR debug log.
	/// </summary>
	int requestSteamVR_LeftDevIndex_Frame = 0;
	int requestSteamVR_RightDevIndex_Frame = 0;
	float LastVRDebugOutputTime;

    private string[,] cachedAxisNamesForJoysticks;

	public PLInput()
	{
	}

	/// <summary>
	/// Time of the last applied SetSelectedGameObject call, used by its throttle.
	/// </summary>
	private float lastSetSelectedGameObjectTime;

	SteamVR_Utils.RigidTransform SteamVR_LeftControllerTransform;
	SteamVR_Utils.RigidTransform SteamVR_RightControllerTransform;
	/// <summary>
	/// Set by OnNewPoses; the hand pose getters use the cached SteamVR transforms only while the
	/// matching flag is true.
	/// </summary>
	bool OnNewPoses_LeftIsValid = false;
	bool OnNewPoses_RightIsValid = false;
	
	/// <summary>
	/// Created on the first Update with SteamVR active, then enabled only while SteamVR is enabled
	/// and active.
	/// </summary>
	private SteamVR_Events.Action newPosesAction = null;
	/// <summary>
	/// Set in Awake when the OVRPlugin probe throws.
	/// </summary>
	public bool ovrPluginNotFound = false;

	public int SteamVR_LeftDev { get { return this.steamVR_LeftDev; } }
	public int SteamVR_RightDev { get { return this.steamVR_RightDev; } }
	
	/// <summary>
	/// Order within the frame: VR runtime update, SteamVR role lookup, one-time binding load,
	/// pointer ray choice, then axis-driven button state, so LateUpdate and later queries see this
	/// frame's axis states.
	/// </summary>
	void Update()
	{
		//MUST go before anything else
		if (XRSettings.enabled == true)
		{
			if (!ovrPluginNotFound)
			{
    			OVRInput.Update();
            }

			// Internal builds log SteamVR state at most once every 5 seconds.
			if(Time.time - this.LastVRDebugOutputTime > 5.0f && PLNetworkManager.Instance.IsInternalBuild)
			{
				this.LastVRDebugOutputTime = Time.time;
				string debugStr = "VR Debug Output\n";
				debugStr += "SteamVR.enabled: " + SteamVR.enabled + "\n";
				debugStr += "SteamVR.active: " + SteamVR.active + "\n";
				debugStr += "steamVR_LeftDev: " + steamVR_LeftDev + "\n";
				debugStr += "steamVR_RightDev: " + steamVR_RightDev + "\n";
				debugStr += "OnNewPoses_LeftIsValid: " + OnNewPoses_LeftIsValid + "\n";
				debugStr += "OnNewPoses_RightIsValid: " + OnNewPoses_RightIsValid + "\n";
				debugStr += "requestSteamVR_LeftDevIndex_Frame: " + requestSteamVR_LeftDevIndex_Frame + "\n";
				debugStr += "requestSteamVR_RightDevIndex_Frame: " + requestSteamVR_RightDevIndex_Frame + "\n";
				debugStr += "newPosesAction == null: " + (newPosesAction == null) + "\n";
				debugStr += "\n\nEND VR Debug Output";
				Debug.Log(debugStr);
			}

			//VALVE VR
			if( (SteamVR.enabled == true) && (SteamVR.active == true) )
			{                    
                SteamVR_Controller.Update();

				if (SteamVR.instance != null && SteamVR.instance.hmd != null)
				{
					// The role lookups refresh the left and right device indexes each frame;
					// OnNewPoses, the hand getters and GetCorrectedSteamVRDeviceIndex all depend
					// on them.
					this.steamVR_LeftDev = (int)SteamVR.instance.hmd.GetTrackedDeviceIndexForControllerRole(ETrackedControllerRole.LeftHand);
					this.steamVR_RightDev = (int)SteamVR.instance.hmd.GetTrackedDeviceIndexForControllerRole(ETrackedControllerRole.RightHand);
				}

				// motion data is unfortunately not available during OnEnable
				// so we have to lazy dispatch this after Update calls
				if(this.newPosesAction == null)
				{
					this.newPosesAction = SteamVR_Events.NewPosesAction(OnNewPoses);
				}

				if(this.newPosesAction != null)
				{
					this.newPosesAction.enabled = true;
				}
            }
            else
			{
				// With SteamVR inactive the pose callback is disabled, so the validity flags and
				// cached transforms keep their last values.
				if(this.newPosesAction != null)
				{
					this.newPosesAction.enabled = false;
				}
			}
		}
		
		// With more than one PLInput alive, Instance points at whichever updated last.
		Instance = this;
        // Init waits until both managers exist and options have been read from disk, because the
        // bindings file name comes from the options.
        if(PLNetworkManager.Instance != null && PLXMLOptionsIO.Instance != null && bInit == false )
        {
            if (PLXMLOptionsIO.Instance.HasLoadedFromFile == true)
            {
				Init();
                bInit = true;
            }
        }

        // The pointer ray follows the hand that gave the last input when that hand reports a
        // nonzero position; a zero position is treated as untracked, and the ray then falls back
        // to the center eye anchor.
        if (XRSettings.enabled == true)
        {
            if (GetLeftHandPositionVRMotion() != Vector3.zero && PLCameraSystem.Instance.LeftHandLastInput == true)
            {
                OVRInputModule.rayTransform = PLCameraSystem.Instance.LeftHandItemTransform;
            }
            else if (GetRightHandPositionVRMotion() != Vector3.zero && PLCameraSystem.Instance.LeftHandLastInput == false)
            {
                OVRInputModule.rayTransform = PLCameraSystem.Instance.RightHandItemTransform;
			}
            else
            {
                OVRInputModule.rayTransform = PLCameraSystem.GetCenterEyeAnchor();
            }
        }

		this.UpdateVirtualButtonAxis();
	}

	/// <summary>
	/// Two passes: first decay and accumulate motion for every cached raw axis, then derive pressed
	/// state for axis-based keys so the AxisShouldTrigger methods can answer button queries.
	/// </summary>
	private void UpdateVirtualButtonAxis()
	{
		foreach(AxisAsVirtualButtonData_AutoSelectFromDelta data in this.AxisIDToVirtualButtonData_AutoSelect.Values)
		{
			float currentValue = UnityEngine.Input.GetAxisRaw(data.ID);
			float tempDelta = Mathf.Abs(currentValue - data.PreviousValue);
			// Example at 60 fps: a stick snapping from 0 to 1 adds 1, minus 5 × 0.0167 ≈ 0.083,
			// leaving about 0.92, above the 0.5 scan threshold; with no further motion it drops
			// below 0.5 about 0.08 seconds later.
			data.TriggerDeltaPotential += tempDelta;
			//we have a big enough delta for a a second then we reset (if we don't want to drop buttons that have very quick changes/toggles)
			data.TriggerDeltaPotential -= Time.deltaTime * 5.0f;
			data.TriggerDeltaPotential = Mathf.Clamp(data.TriggerDeltaPotential, 0.0f, 100.0f);
			data.PreviousValue = currentValue;
		}
		
		// Only axis-based keys get state here; other key types are polled directly inside the
		// button queries.
		foreach (PLInputAction action in m_AllInputActions)
		{
			if (action.Keys == null)
				continue;
			
			foreach (PLInputKey key in action.Keys)
			{
				if (key.IsAxisBasedKey() == true)
				{
					// The frame flags are cleared on every call and set only on a call where the
					// thresholded value differs from State, taking their values from the prior
					// State before it is overwritten; a value above 0.5 counts as pressed.
					key.StateDownFrame = false;
					key.StateUpFrame = false;
					float val = Instance.GetSubAxisValue(key);
					bool newStateValue = val > 0.5f;
					
					if ( newStateValue != key.State )
					{
						key.StateDownFrame = key.State;
						key.StateUpFrame = !key.State;
						key.State = newStateValue;
					}
				}
			}
		}
	}

    /// <summary>
    /// When the loaded XR device name is Oculus, XR InputTracking is used directly. Under active
    /// SteamVR the pose cached by OnNewPoses is used while the left index is known and the last
    /// pose was valid; otherwise the request frame is noted and InputTracking is used. The rotation
    /// and right-hand getters below follow the same pattern.
    /// </summary>
    public Vector3 GetLeftHandPositionVRMotion()
    {
        if (XRSettings.loadedDeviceName == "Oculus")
        {
            return InputTracking.GetLocalPosition(XRNode.LeftHand);
        }
		else if(SteamVR.active && SteamVR.instance != null)
		{
			if (this.steamVR_LeftDev != -1 && this.OnNewPoses_LeftIsValid)
			{
				return this.SteamVR_LeftControllerTransform.pos;
			}
			
			this.requestSteamVR_LeftDevIndex_Frame = Time.frameCount;
			
			return InputTracking.GetLocalPosition(XRNode.LeftHand); //bad fallback here
		}
		
		return InputTracking.GetLocalPosition(XRNode.LeftHand);
	}

    public Quaternion GetLeftHandRotationVRMotion()
    {
        if (XRSettings.loadedDeviceName == "Oculus")
        {
            return InputTracking.GetLocalRotation(XRNode.LeftHand);
        }
		else if(SteamVR.active && SteamVR.instance != null)
		{
			if (this.steamVR_LeftDev != -1 && this.OnNewPoses_LeftIsValid == true)
			{
				return this.SteamVR_LeftControllerTransform.rot;
			}
			
			this.requestSteamVR_LeftDevIndex_Frame = Time.frameCount;
			
			return InputTracking.GetLocalRotation(XRNode.LeftHand); //bad fallback here
		}
		
		return InputTracking.GetLocalRotation(XRNode.LeftHand); //bad fallback here
	}

    public Vector3 GetRightHandPositionVRMotion()
    {
        if (XRSettings.loadedDeviceName == "Oculus")
        {
            return InputTracking.GetLocalPosition(XRNode.RightHand);
        }
		else if(SteamVR.active && SteamVR.instance != null)
		{
			if (this.steamVR_RightDev != -1 && this.OnNewPoses_RightIsValid == true)
			{
				return this.SteamVR_RightControllerTransform.pos;
			}
			
			this.requestSteamVR_RightDevIndex_Frame = Time.frameCount;
			
			return InputTracking.GetLocalPosition(XRNode.RightHand); //bad fallback here
		}
		
		return InputTracking.GetLocalPosition(XRNode.RightHand);
	}

    public Quaternion GetRightHandRotationVRMotion()
    {
        if (XRSettings.loadedDeviceName == "Oculus")
        {
            return InputTracking.GetLocalRotation(XRNode.RightHand);
        }
		else if(SteamVR.active && SteamVR.instance != null)
		{
			if (this.steamVR_RightDev != -1 && this.OnNewPoses_RightIsValid == true)
			{
				return this.SteamVR_RightControllerTransform.rot;
			}
			
			this.requestSteamVR_RightDevIndex_Frame = Time.frameCount;
			
			return InputTracking.GetLocalRotation(XRNode.RightHand); //bad fallback here
		}
		
		return InputTracking.GetLocalRotation(XRNode.RightHand); //bad fallback here
	}

    //Cache down/up state on a standard poll (LateUpdate) so that we have consistent return values instead
    //of an under/over flowed query... Prevents issues where GetButton() returns true, GetButtonUp() returns false and GetHeldDownTime()
    //returns zero due to a state change that happened under the game's execution context e.g. in a sub/downstream poll 
	bool m_DelayedIsScanning = false;
	private int steamVR_LeftDev = -1;
	private int steamVR_RightDev = -1;

	/// <summary>
	/// Runs after every Update, so held-time bookkeeping samples each action's button state once
	/// per frame.
	/// </summary>
	void LateUpdate()
	{
		// Button queries check both flags, so when scanning stops during a frame they keep
		// returning false until this point, and a press that ended a scan is not also reported as
		// an action in that frame.
		this.m_DelayedIsScanning = this.m_IsScanning;

        foreach (PLInputAction action in AllInputActions)
        {
            if(action == null || action.m_Category == null || action.m_Category.m_Controller == null || action.m_Category.m_Controller.m_Enabled == false || action.Keys == null )
                continue;

            // Each change stamps LastStartDownTime or LastStartUpTime, which GetHeldDownTime and
            // ResetHeldDownTime rely on. Because GetButton reads false while scanning or while an
            // input field has focus, a button held through those times records a release.
            var stateDown = this.GetButton(action.ID);
            if (stateDown != action.CachedStateForUpDownTimes)
            {
                action.CachedStateForUpDownTimes = stateDown;
                    if(stateDown)
                    {
                        action.LastStartDownTime = Time.time;
                    }
                    else
                    {
                        action.LastStartUpTime = Time.time;
                    }
            }
        }
	}

	public bool IsScanning
	{
		get
		{
			return m_IsScanning;
		}
		set { m_IsScanning = value; }
	}

    /// <summary>
    /// Actions need both name and id; child axis and key elements are parsed, and ones the creators
    /// reject with null are dropped. Only hidden="true" hides; any other value or none leaves the
    /// action visible.
    /// </summary>
    private void ReadInActionFromNode(XmlNode inNode, PLInputCategory inCategory)
    {
        XmlNode nameNode = inNode.Attributes.GetNamedItem("name");
        XmlNode idNode = inNode.Attributes.GetNamedItem("id");
        XmlNode hiddenNode = inNode.Attributes.GetNamedItem("hidden");

        if (nameNode != null && idNode != null)
        {
            //create our action
            PLInputAction action = new PLInputAction(nameNode.Value, idNode.Value, inCategory);

            //(DEPRECATED)
            if (hiddenNode != null && hiddenNode.Value == "true")
            {
                action.Hidden = true;
            }
            else
            {
                action.Hidden = false;
            }

            //add axis or key to our action
            foreach (XmlNode actionNode in inNode.ChildNodes)
            {
                if (actionNode.Name == "axis")
                {
                    PLInputAxis axis = CreateAxisFromNode(actionNode);
                    if (axis != null)
                    {
                        action.AddAxis(axis);
                    }
                }
                else if (actionNode.Name == "key")
                {
                    PLInputKey key = CreateKeyFromNode(actionNode);
                    if (key != null)
                    {
                        action.AddKey(key);
                    }
                }
            }

            m_AllInputActions.Add(action);
		}
	}
	
	/// <summary>
	/// Returns null without an id. The ID is stored lowercase for lookups and uppercase for
	/// display, and ID_StartsWithJoystick is precomputed for GetButton and GetButtonUp. Defaults:
	/// type standard, sensitivity 1, offset 0, deadzone 0.05, invert false, clamp true,
	/// alljoysticks true.
	/// </summary>
	PLInputKey CreateKeyFromNode(XmlNode inNode)
	{
		XmlNode idNode = inNode.Attributes.GetNamedItem("id");
		XmlNode typeNode = inNode.Attributes.GetNamedItem("type");
		XmlNode deviceNode = inNode.Attributes.GetNamedItem("device"); 
		XmlNode allJoysticksNode = inNode.Attributes.GetNamedItem("alljoysticks");
        XmlNode sensNode = inNode.Attributes.GetNamedItem("sensitivity");
        XmlNode offsetNode = inNode.Attributes.GetNamedItem("offset");
        XmlNode invertNode = inNode.Attributes.GetNamedItem("invert");
        XmlNode clampNode = inNode.Attributes.GetNamedItem("clamp");
        XmlNode deadzoneNode = inNode.Attributes.GetNamedItem("deadzone");

		if (idNode != null)
		{
			PLInputKey instance = new PLInputKey();
			instance.ID = idNode.Value.ToLower();
			instance.ID_Upper = idNode.Value.ToUpper();
            instance.ID_StartsWithJoystick = instance.ID.StartsWith("joystick");

			if (typeNode != null)
			{
				instance.Type = typeNode.Value;
			}
			else
			{
                instance.Type = PLInputKey.cType_Standard;
            }

            if (sensNode != null)
            {
                // Single.Parse throws FormatException on a malformed number, unlike the TryParse
                // calls used for axes, and the exception escapes ReadInputBindingsFile.
                instance.Sensitivity = Single.Parse(sensNode.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            else
            {
                instance.Sensitivity = 1.0f;
            }

            if (offsetNode != null)
            {
                instance.Offset = Single.Parse(offsetNode.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            else
            {
                instance.Offset = 0.0f;
            }
            
            if (deadzoneNode != null)
            {
                instance.Deadzone = Single.Parse(deadzoneNode.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            else
            {
                instance.Deadzone = 0.05f;
            }
            
            if (invertNode != null)
            {
                // Both True, which SaveToXmlFile writes, and true turn the flag on; any other text
                // leaves it off.
                instance.Invert = invertNode.Value == bool.TrueString || invertNode.Value == "true";
            }
            else
            {
                instance.Invert = false;
            }

            if (clampNode != null)
            {
                instance.ClampResult = clampNode.Value == bool.TrueString || clampNode.Value == "true";
            }
            else
            {
                instance.ClampResult = true;
            }

            if (allJoysticksNode != null )
			{
                instance.AllJoysticks = allJoysticksNode.Value == bool.TrueString || allJoysticksNode.Value == "true";
            }
			else
			{
                instance.AllJoysticks = true;
            }

			// For VR key types the ID must name an EVRButtonId or OVRInput.Button member, case
			// ignored. An unknown ID or device raises ArgumentException, which is swallowed,
			// leaving the VR fields unset by this method.
			if (instance.Type == PLInputKey.cType_SteamVR)
			{
                try
                {
				instance.ID_SteamVR = (EVRButtonId)Enum.Parse(typeof(EVRButtonId), instance.ID, true);
                    if (deviceNode != null)
                    {
                        instance.DEVICE_SteamVR = (SteamVR_Controller.DeviceRelation)Enum.Parse(typeof(SteamVR_Controller.DeviceRelation), deviceNode.Value, true);
                    }
                    else
                    {
                        instance.DEVICE_SteamVR = SteamVR_Controller.DeviceRelation.First;
                    }
                }
                catch (ArgumentException)
                {

                }
			}
			else if (instance.Type == PLInputKey.cType_OculusVR)
			{
                try
                {
                    instance.ID_OculusVR = (OVRInput.Button)Enum.Parse(typeof(OVRInput.Button), instance.ID, true);
                    if (deviceNode != null)
                    {
                        instance.DEVICE_OculusVR = (OVRInput.Controller)Enum.Parse(typeof(OVRInput.Controller), deviceNode.Value, true);
                    }
                    else
                    {
                        instance.DEVICE_OculusVR = OVRInput.Controller.None;
                    }
                }
                catch (ArgumentException)
                {

                }
			}

			return instance;
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Gives the display form of the first key that is not none, searching the enabled actions with
	/// this ID in order. Example: keys none and t give T; when no such key exists the result is an
	/// empty string.
	/// </summary>
	public string GetPrimaryKeyStringForAction(PLInput.EInputActionName inActionName)
	{
		return this.GetPrimaryKeyStringForAction(  PLInput.Instance.EInputActionNameToString[(int)inActionName]);
	}
	
	string GetPrimaryKeyStringForAction(string inAction)
	{
		var array = FindActionsByID(inAction);
		foreach (var action in array)
		{
			if(action != null && action.m_Category.m_Controller.m_Enabled )
			{
				foreach(PLInputKey key in action.Keys)
				{
					if(key.ID != "none")
            {
						return key.ID_Upper;
					}
				}
			}
		}
		return string.Empty;
	}

    /// <summary>
    /// Returns null when the type attribute is missing; every other attribute is optional and falls
    /// back to the defaults declared below.
    /// </summary>
    PLInputAxis CreateAxisFromNode(XmlNode inNode)
    {
        XmlNode idNode = inNode.Attributes.GetNamedItem("id");
        XmlNode typeNode = inNode.Attributes.GetNamedItem("type");
        XmlNode sensNode = inNode.Attributes.GetNamedItem("sensitivity");
        XmlNode gravityNode = inNode.Attributes.GetNamedItem("gravity");
        XmlNode deadzoneNode = inNode.Attributes.GetNamedItem("deadzone");
        XmlNode multNode = inNode.Attributes.GetNamedItem("multiplier");
        XmlNode clampNode = inNode.Attributes.GetNamedItem("clamp");
        XmlNode invertNode = inNode.Attributes.GetNamedItem("invert");
		XmlNode joystickNode = inNode.Attributes.GetNamedItem("joystick");
		XmlNode offsetNode = inNode.Attributes.GetNamedItem("offset");
		XmlNode deviceNode = inNode.Attributes.GetNamedItem("device");

        string id = string.Empty;
        string type = string.Empty;
        float sens = 1.0f;
        float gravity = 1.0f;
        float deadzone = 0.0f;
        float multiplier = 1.0f;
        bool clamp = true;
        bool invert = false;
        int jstick = 0;
        float offset = 0.0f;

        if (typeNode != null)
        {
            if (idNode != null)
            {
                id = idNode.Value;
            }
            if (typeNode != null)
            {
                type = typeNode.Value;
            }
            if (sensNode != null)
            {
                // TryParse writes 0 when the text is not a number, so a malformed value becomes 0
                // rather than the default above; the same holds for the other numeric attributes.
                Single.TryParse(sensNode.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out sens);
            }
            if (gravityNode != null)
            {
                Single.TryParse(gravityNode.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out gravity);
            }
            if (deadzoneNode != null)
            {
                Single.TryParse(deadzoneNode.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out deadzone);
            }
            if (multNode != null)
            {
                Single.TryParse(multNode.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out multiplier);
            }
            if (clampNode != null)
            {
                // Any text other than false, in any case, turns the flag on: False gives false,
                // but no gives true.
                clamp = !(clampNode.Value.ToLower() == "false");
            }
            if (invertNode != null)
            {
                invert = !(invertNode.Value.ToLower() == "false");
            }
            if (joystickNode != null)
            {
                Int32.TryParse(joystickNode.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out jstick);
            }
			if (offsetNode != null)
			{
				Single.TryParse(offsetNode.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out offset);
			}

			PLInputAxis instance = new PLInputAxis();
			instance.ID = id;
			instance.Type = type;
			instance.Sensitivity = sens;
			instance.Gravity = gravity;
			instance.Deadzone = deadzone;
			instance.Multiplier = multiplier;
			instance.ClampResult = clamp;
            instance.Invert = invert;
			instance.JoystickID = jstick;
            instance.Offset = offset;

            // The device attribute must name an enum member, case ignored; otherwise Enum.Parse
            // throws, and it is not caught here.
            if (instance.Type == PLInputAxis.cType_SteamVR)
            {
                if (deviceNode != null)
                {
                    instance.DEVICE_SteamVR = (SteamVR_Controller.DeviceRelation)Enum.Parse(typeof(SteamVR_Controller.DeviceRelation), deviceNode.Value, true);
                }
                else
                {
                    instance.DEVICE_SteamVR = SteamVR_Controller.DeviceRelation.First;
                }
            }
            else if (instance.Type == PLInputAxis.cType_OculusVR)
            {
                if (deviceNode != null)
                {
                    instance.DEVICE_OculusVR = (OVRInput.Controller)Enum.Parse(typeof(OVRInput.Controller), deviceNode.Value, true);
            }
            else
                {
                    instance.DEVICE_OculusVR = OVRInput.Controller.None;
                }
            }

            // Find axis keys
            foreach (XmlNode axNode in inNode.ChildNodes)
            {
                if (axNode.Name == "axiskey")
                {
					string axKey = string.Empty;
					string axType = string.Empty;
					
					XmlNode keyNode = axNode.Attributes.GetNamedItem("key");
					XmlNode keyType = axNode.Attributes.GetNamedItem("type");
					
					// An axiskey needs both key and type. AxisKeys stays null when none qualifies,
					// and SetupInputManager_ButtonAxis searches it for one positive and one
					// negative key.
					if (keyNode == null || keyType == null)
						continue;
					
					// setup list of axis keys if not setup yet
					if (instance.AxisKeys == null)
					{
						instance.AxisKeys = new List<PLAxisKey>();
					}
					
					// setup defaults for a good key and good type
					axKey = keyNode.Value;
					axType = keyType.Value;
							
					// create axis key class instance, fill with data and append to axis key list
					instance.AxisKeys.Add( new PLAxisKey( axKey, axType ) );
				}
			}
			return instance;
		}
		else
		{
			return null;
		}
	}

    //GETAXIS - returns sum of subaxis
    
    public static float GetAxis_Static(string inActionName)
    {
        // Returns 0 while no PLInput has set Instance.
        if (PLInput.Instance != null)
        {
            return PLInput.Instance.GetAxis(inActionName);
        }
        return 0.0f;
    }

    //Return true if there is a key or axis assigned for this action
    public bool IsAxisEnabledAndValid(PLInput.EInputActionName inActionName)
    {
        return IsAxisEnabledAndValid(PLInput.Instance.EInputActionNameToString[(int)inActionName]);
    }

    /// <summary>
    /// True when any enabled action with this ID has an axis whose ID is not -1, the unbound
    /// marker; keys are not consulted.
    /// </summary>
    bool IsAxisEnabledAndValid(string inActionName)
    {
        var array = FindActionsByID(inActionName);
        foreach (var action in array)
        {
            if (action != null && action.m_Category.m_Controller.m_Enabled == true)
            {
                foreach (var axis in action.Axis)
                {
                    //If the keySet has a valid key named,  it's valid
                    if (axis.ID != "-1")
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

	/// <summary>
	/// Polling and evaluation code
	/// </summary>
	public float GetSubAxisValue(PLInputKey key)
	{
		// For axis-based keys a raw Unity axis is read and scaled by sensitivity; then invert,
		// offset and deadzone apply in that order, so other keys start at 0. With AllJoysticks
		// only the ID's last character is used as the axis index and that axis is summed over all
		// four joysticks: joy_2_axis_3 with values 0.2 on joystick 0 and 0.5 on joystick 2 gives
		// 0.7.
		float axis = 0f;

		if ( key.IsAxisBasedKey() )
		{
			if (key.AllJoysticks)
			{
				int joyIndex = int.Parse(key.ID.Substring(key.ID.Length - 1));
				for (int ix = 0; ix < 4; ++ix)
				{
					axis += UnityEngine.Input.GetAxisRaw(this.cachedAxisNamesForJoysticks[ix, joyIndex]) * key.Sensitivity;
				}
			}
			else
			{
				axis = UnityEngine.Input.GetAxisRaw(key.ID) * key.Sensitivity;
			}
		}

		if (key.Invert == true)
		{
			axis *= -1f;
		}

		axis += key.Offset;

		// The deadzone test runs after the offset: raw 0.03 with deadzone 0.05 and offset 0
		// returns 0, but the same raw value with offset 0.1 returns 0.13.
		if (Mathf.Abs(axis) < key.Deadzone)
		{
			axis = 0.0f;
		}

		return axis;
	}

	/// <summary>
	/// Reads one sub-axis by type, then applies invert, offset and deadzone as the key overload
	/// does. Button, mouse and unrecognized types read the InputManager axis registered under
	/// SubAxisName and stay 0 when none exists.
	/// </summary>
	public float GetSubAxisValue(PLInputAxis subAxis)
	{
        float axis = 0f;
        switch (subAxis.Type)
		{
			default:
				AxisConfiguration axisConfig = InputManager.GetAxisConfiguration( subAxis.SubAxisName );
				if( axisConfig != null )
				{
					axis = InputManager.GetAxisRaw( subAxis.SubAxisName );
				}
				break;
			case PLInputAxis.cType_Joystick:
                // JoystickID 0 sums axis ID over joysticks 0 to 3; otherwise JoystickID is
                // 1-based, so JoystickID 1 with ID 4 reads joy_0_axis_4.
                if (subAxis.JoystickID == 0) //If User Wants All Joysticks
                {
                    axis = UnityEngine.Input.GetAxisRaw("joy_0_axis_" + subAxis.ID) * subAxis.Sensitivity;
                    axis += UnityEngine.Input.GetAxisRaw("joy_1_axis_" + subAxis.ID) * subAxis.Sensitivity;
                    axis += UnityEngine.Input.GetAxisRaw("joy_2_axis_" + subAxis.ID) * subAxis.Sensitivity;
                    axis += UnityEngine.Input.GetAxisRaw("joy_3_axis_" + subAxis.ID) * subAxis.Sensitivity;
                }
                else
                {
                    axis = UnityEngine.Input.GetAxisRaw("joy_" + (subAxis.JoystickID - 1) + "_axis_" + subAxis.ID) * subAxis.Sensitivity;
                }
				break;
			case PLInputAxis.cType_SteamVR:
				if (SteamVR.enabled && SteamVR.active)
				{
					EVRButtonId id = EVRButtonId.k_EButton_Max;
					// IDs 0 to 3 read the x component of Axis0 to Axis3 and IDs 4 to 7 the y
					// component, e.g. ID 5 reads Axis1.y. Any other ID, or a device index of -1,
					// leaves the value at 0.
					int devIndex = GetCorrectedSteamVRDeviceIndex(subAxis.DEVICE_SteamVR);
					if (devIndex != -1)
					{
						switch (subAxis.ID)
						{
							/// GET AXIS VALUE
							case "0":
								id = EVRButtonId.k_EButton_Axis0;
								axis = SteamVR_Controller.Input(devIndex).GetAxis(id).x * subAxis.Sensitivity;
								break;
							case "1":
								id = EVRButtonId.k_EButton_Axis1;
								axis = SteamVR_Controller.Input(devIndex).GetAxis(id).x * subAxis.Sensitivity;
								break;
							case "2":
								id = EVRButtonId.k_EButton_Axis2;
								axis = SteamVR_Controller.Input(devIndex).GetAxis(id).x * subAxis.Sensitivity;
								break;
							case "3":
								id = EVRButtonId.k_EButton_Axis3;
								axis = SteamVR_Controller.Input(devIndex).GetAxis(id).x * subAxis.Sensitivity;
								break;
							/// GET AXIS VALUE
							case "4":
								id = EVRButtonId.k_EButton_Axis0;
								axis = SteamVR_Controller.Input(devIndex).GetAxis(id).y * subAxis.Sensitivity;
								break;
							case "5":
								id = EVRButtonId.k_EButton_Axis1;
								axis = SteamVR_Controller.Input(devIndex).GetAxis(id).y * subAxis.Sensitivity;
								break;
							case "6":
								id = EVRButtonId.k_EButton_Axis2;
								axis = SteamVR_Controller.Input(devIndex).GetAxis(id).y * subAxis.Sensitivity;
								break;
							case "7":
								id = EVRButtonId.k_EButton_Axis3;
								axis = SteamVR_Controller.Input(devIndex).GetAxis(id).y * subAxis.Sensitivity;
								break;
						}
					}
				}
				break;
			case PLInputAxis.cType_OculusVR:
                // IDs 0 and 1 read the index and hand triggers, 2 and 3 the thumbstick x and y,
                // each scaled by sensitivity; other IDs or no connected controller leave 0.
                if (OVRInput.GetConnectedControllers() != 0) 
				{
                    switch (subAxis.ID)
					{
						// GET AXIS VALUE
						case "0":
							axis = OVRInput.Get(OVRInput.Axis1D.PrimaryIndexTrigger, subAxis.DEVICE_OculusVR) * subAxis.Sensitivity;
							break;
                        case "1":
							axis = OVRInput.Get(OVRInput.Axis1D.PrimaryHandTrigger, subAxis.DEVICE_OculusVR) * subAxis.Sensitivity;
							break;
						// GET AXIS VALUE
						case "2":
							axis = OVRInput.Get(OVRInput.Axis2D.PrimaryThumbstick, subAxis.DEVICE_OculusVR).x * subAxis.Sensitivity;
							break;
						// GET AXIS VALUE
						case "3":
							axis = OVRInput.Get(OVRInput.Axis2D.PrimaryThumbstick, subAxis.DEVICE_OculusVR).y * subAxis.Sensitivity;
							break;
					}
				}
				break;
		}
		if (subAxis.Invert == true)
		{
			axis *= -1f;
		}
		axis += subAxis.Offset;

		if (Mathf.Abs(axis) < subAxis.Deadzone)
		{
			axis = 0.0f;
		}
		return axis;
	}

    public float GetAxis( PLInput.EInputActionName inActionName )
    {
        return this.GetAxis( PLInput.Instance.EInputActionNameToString[(int)inActionName] );
    }

	/// <summary>
	/// Sums every bound sub-axis of every enabled action with this ID, each scaled by its
	/// multiplier and, with ClampResult, clamped to -1..1 on its own; the total is not clamped.
	/// Example: two clamped axes at 0.8 with multiplier 2 give 1 + 1 = 2. A null ID returns 0
	/// before the cache lookup, which cannot take a null key.
	/// </summary>
	float GetAxis(string inActionName)
	{
		float ret = 0f;

		if (inActionName == null) return 0.0f;

		var array = FindActionsByID(inActionName);
		foreach (var action in array)
		{
			if (action != null && action.m_Category.m_Controller.m_Enabled == true)
			{
                float tempMult = 0.0f;
				foreach (var axis in action.Axis)
				{
					//If the axis has a valid ID it is usable/not empty...
					if (axis.ID != "-1")
					{
                        tempMult += axis.Multiplier;

						var subVal = GetSubAxisValue(axis);
						// A UnityException here makes the whole call return 0, dropping the sum
						// gathered so far.
						try
						{
						if (axis.ClampResult == false)
						{
							ret += subVal * axis.Multiplier;
						}
						else
						{
							ret += Mathf.Clamp( subVal * axis.Multiplier, -1f, 1f );
						}
						}
						catch (UnityException)
						{
							return 0.0f;
						}
                    }
				}
			}
		}
		return ret;
	}

    /// <summary>
    /// The enum overloads translate through EInputActionNameToString, so they depend on Instance
    /// being set and Awake having run.
    /// </summary>
    public bool GetButtonDown( PLInput.EInputActionName inActionName )
    {
        return GetButtonDown(PLInput.Instance.EInputActionNameToString[(int)inActionName]);
    }

    /// <summary>
    /// True on the frame any key of any enabled action with this ID goes down. Besides the scan and
    /// input-field gates it also returns false while RecentlyTyping is set, except for menu and
    /// prev_menu; GetButtonUp checks IsTyping instead.
    /// </summary>
    bool GetButtonDown(string inActionName)
    {
        if (m_IsScanning == true || m_DelayedIsScanning == true || ShouldDisableButtonInput(inActionName) == true)
            return false;

        var array = FindActionsByID(inActionName);
        foreach (PLInputAction action in array)
        {
			if(action != null && action.m_Category != null && action.m_Category.m_Controller != null)
			{
                if (PLNetworkManager.Instance.RecentlyTyping == false || inActionName == "prev_menu" || inActionName == "menu")
                {
				if (action.m_Category.m_Controller.m_Enabled == true)
				{
					foreach (PLInputKey key in action.Keys)
					{
						switch (key.Type)
						{
							default:
								// For all-joystick button IDs the text after button is parsed as
								// an index, added to 330 and cast to KeyCode; either the cached
								// axis state or Unity's key-down for that code counts. int.Parse
								// throws when that suffix is not a number.
								if (key.ID.StartsWith("joystick") && key.AllJoysticks)
								{
									string index = key.ID.Substring(key.ID.IndexOf("button") + 6);
									KeyCode toCheck = (KeyCode)(330 + int.Parse(index));

                                        if (this.AxisShouldTrigger_GetButtonDown(key) == true)
                                        {
                                            return true;
                                        }

									// also accept keyboard when checking joystick all
									if (UnityEngine.Input.GetKeyDown(toCheck))
										return true;
								}
								else
								{
                                        if (this.AxisShouldTrigger_GetButtonDown(key) == true)
                                    {
                                        return true;
                                    }

                                    // Other standard keys use their cached axis state or
                                    // TeamUtility's InputManager, looked up by the key's ID.
                                    if (TeamUtility.IO.InputManager.GetKeyDown(key.ID))
                                        return true;
								}
								break;
							case PLInputKey.cType_SteamVR:
								if (SteamVR.enabled && SteamVR.active)
								{
									// The device relation is resolved to a concrete index; -1
									// means no matching controller, and the key is skipped.
									int devIndex = GetCorrectedSteamVRDeviceIndex(key.DEVICE_SteamVR);
									if (devIndex != -1 && SteamVR_Controller.Input(devIndex).GetPressDown(key.ID_SteamVR))
									{
										return true;
									}
								}
								break;
							case PLInputKey.cType_OculusVR:
									if (!ovrPluginNotFound && OVRInput.GetConnectedControllers() != 0)
									{
                                    if (OVRInput.GetDown(key.ID_OculusVR, key.DEVICE_OculusVR))
                                            return true;
                                    }
								break;
							}
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The three AxisShouldTrigger methods return flags computed in UpdateVirtualButtonAxis, so
	/// their answers change only when this component updates.
	/// </summary>
	public bool AxisShouldTrigger_GetButton(PLInputKey key)
	{
        return key.State;
	}
	
	public bool AxisShouldTrigger_GetButtonUp(PLInputKey key)
	{
        return key.StateUpFrame;
	}
	
	public bool AxisShouldTrigger_GetButtonDown(PLInputKey key)
	{
        return key.StateDownFrame;
	}
	
	public bool GetButton( PLInput.EInputActionName inActionName )
	{
        return GetButton(PLInput.Instance.EInputActionNameToString[(int)inActionName]);
    }

    /// <summary>
    /// Restarts the hold clock of each currently held action with this ID. Example: held since 10.0
    /// and reset at 12.5, GetHeldDownTime at 13.0 returns 0.5.
    /// </summary>
    public void ResetHeldDownTime(PLInput.EInputActionName inActionName)
    {
        var array = FindActionsByID(PLInput.Instance.EInputActionNameToString[(int)inActionName]);
        foreach (var action in array)
        {
            if (action.CachedStateForUpDownTimes)
            {
                action.LastStartDownTime = Time.time;
            }
        }
    }

    public float GetHeldDownTime(PLInput.EInputActionName inActionName)
    {
        return this.GetHeldDownTime(PLInput.Instance.EInputActionNameToString[(int)inActionName]);
    }

    /// <summary>
    /// Returns the longest current hold in seconds among actions with this ID, or 0 when none is
    /// held, based on times stamped in LateUpdate. Example: pressed at 10.0 and queried at 12.5
    /// gives 2.5; because sampling happens in LateUpdate, the state can lag by up to one frame.
    /// </summary>
    float GetHeldDownTime(string inActionName)
    {
        var array = FindActionsByID(inActionName);
        float ret = 0.0f;
        foreach (var action in array)
        {
            if(action.CachedStateForUpDownTimes)
            {
                var diff = Time.time - action.LastStartDownTime;
                if (diff > ret)
                {
                    ret = diff;
                }
            }
        }
        return ret;
    }

	/// <summary>
	/// True while any key of any enabled action with this ID is held. Unlike GetButtonDown and
	/// GetButtonUp there is no typing check, only the scan and input-field gates.
	/// </summary>
	bool GetButton(string inActionName)
	{
		if (m_IsScanning == true || m_DelayedIsScanning == true || ShouldDisableButtonInput(inActionName) == true)
			return false;

		var array = FindActionsByID(inActionName);
		for (int i = 0; i < array.Count; i++)
		{
			PLInputAction action = array[i];
			if (action != null && action.m_Category != null && action.m_Category.m_Controller != null)
			{
				if (action.m_Category.m_Controller.m_Enabled == true)
				{
					for (int j = 0; j < action.Keys.Count; j++)
					{
						PLInputKey key = action.Keys[j];
						switch (key.Type)
						{
							default:
								if (key.ID_StartsWithJoystick && key.AllJoysticks)
								{
									string index = key.ID.Substring(key.ID.IndexOf("button") + 6);
									int indexInt = -1;
									bool couldParse = false;
									// When the suffix after button is not a number, the KeyCode
									// check is skipped and only the cached axis state counts.
									if (Int32.TryParse(index, out indexInt))
									{
										couldParse = true;
									}
									KeyCode toCheck = (KeyCode)(330 + indexInt);

                                        if (this.AxisShouldTrigger_GetButton(key) == true)
                                        {
                                            return true;
                                        }

									if (couldParse == true && UnityEngine.Input.GetKey(toCheck))
                                    {
                                        return true;
                                    }
								}
								else
								{
                                        if (this.AxisShouldTrigger_GetButton(key) == true)
                                    {
                                        return true;
                                    }

                                    if( TeamUtility.IO.InputManager.GetKey( key.ID ) )
                                    {
                                        return true;
                                    }
								}
								break;
							case PLInputKey.cType_SteamVR:
								if (SteamVR.enabled && SteamVR.active)
								{
									int devIndex = GetCorrectedSteamVRDeviceIndex(key.DEVICE_SteamVR);
									if (devIndex != -1 && SteamVR_Controller.Input(devIndex).GetPress(key.ID_SteamVR))
									{
										return true;
									}
								}
								break;
							case PLInputKey.cType_OculusVR:
							
								if(!ovrPluginNotFound)
								{
									if(OVRInput.GetConnectedControllers() != 0)
									{
										if (OVRInput.Get(key.ID_OculusVR, key.DEVICE_OculusVR))
										{
											return true;
										}
									}
								}
								break;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Leftmost and FarthestLeft resolve to the left-hand role index once Update has found it, and
	/// Rightmost and FarthestRight to the right-hand one; other relations, or an unknown role
	/// index, fall back to SteamVR_Controller.GetDeviceIndex.
	/// </summary>
	private int GetCorrectedSteamVRDeviceIndex(SteamVR_Controller.DeviceRelation deviceRel)
	{
		if (deviceRel == SteamVR_Controller.DeviceRelation.FarthestLeft || deviceRel == SteamVR_Controller.DeviceRelation.Leftmost)
		{
			if (steamVR_LeftDev != -1)
			{
				return steamVR_LeftDev;
			}
		}
		else if (deviceRel == SteamVR_Controller.DeviceRelation.FarthestRight || deviceRel == SteamVR_Controller.DeviceRelation.Rightmost)
		{
			if (steamVR_RightDev != -1)
			{
				return steamVR_RightDev;
			}
		}

		return SteamVR_Controller.GetDeviceIndex(deviceRel, ETrackedDeviceClass.Controller, 0);
	}

    int ShouldDisableButtonInput_lastFrame;
    bool ShouldDisableButtonInput_value;
	/// <summary>
	/// The text field check is computed once per frame by the first caller and cached. The menu
	/// and prev_menu exemptions are applied on every call.
	/// </summary>
	public bool ShouldDisableButtonInput(string inActionName)
	{
        // The cached value is true when the virtual keyboard has no target field and the selected
        // object is active and carries an InputField; later calls in the same frame reuse it even
        // if focus changes meanwhile. Example: with a chat field focused, fire reads false while
        // menu is still polled.
        if (Time.frameCount > ShouldDisableButtonInput_lastFrame)
        {
            ShouldDisableButtonInput_lastFrame = Time.frameCount;

            ShouldDisableButtonInput_value = PLVirtualKeyboard.Instance.TargetedInputField == null
                                             && EventSystem.current.currentSelectedGameObject != null
                                             && EventSystem.current.currentSelectedGameObject.activeInHierarchy == true
                                             && EventSystem.current.currentSelectedGameObject.GetComponent<InputField>() != null;
        }
        return inActionName != "prev_menu" && inActionName != "menu" && ShouldDisableButtonInput_value;
    }

    public bool GetButtonUp( PLInput.EInputActionName inActionName )
    {
        return GetButtonUp(PLInput.Instance.EInputActionNameToString[(int)inActionName]);
    }

    /// <summary>
    /// True on the frame any key of an enabled action with this ID is released, under the same
    /// gates as GetButtonDown except that IsTyping is checked rather than RecentlyTyping.
    /// </summary>
    bool GetButtonUp(string inActionName)
	{
        if (m_IsScanning == true || m_DelayedIsScanning == true || ShouldDisableButtonInput(inActionName) == true)
            return false;

        var array = FindActionsByID(inActionName);
		foreach (var action in array)
		{
			if(action != null && action.m_Category != null && action.m_Category.m_Controller != null)
			{
				if (PLNetworkManager.Instance.IsTyping == false || inActionName == "prev_menu" || inActionName == "menu")
				{
						if (action.m_Category.m_Controller.m_Enabled == true)
						{
							foreach (PLInputKey key in action.Keys)
							{
								switch (key.Type)
								{
									default:
										if (key.ID_StartsWithJoystick && key.AllJoysticks)
										{
											//Due to a bug with Unity, accessing keystates from joy_0_axis gives inaccurate/old findings, except for joy_3_axis
											//BUG report here: http://issuetracker.unity3d.com/issues/mouse-and-joystick-button-up-fails-in-5-dot-0-dot-0f3-if-an-axis-button-has-been-down
											string index = key.ID.Substring(key.ID.IndexOf("button") + 6);
											KeyCode toCheck = (KeyCode)(330 + int.Parse(index));

                                                if (this.AxisShouldTrigger_GetButtonUp(key) == true)
                                                {
                                                    return true;
                                                }

											// also accept keyboard when checking joystick all
											if (UnityEngine.Input.GetKeyUp(toCheck))
												return true;
										}
										else
										{
                                                if (this.AxisShouldTrigger_GetButtonUp(key) == true)
                                            {
                                                return true;
                                            }

                                            if (TeamUtility.IO.InputManager.GetKeyUp(key.ID))
                                                return true;
										}
										break;
							case PLInputKey.cType_SteamVR:
								if (SteamVR.enabled && SteamVR.active)
								{
									int devIndex = GetCorrectedSteamVRDeviceIndex(key.DEVICE_SteamVR);
									if (devIndex != -1 && SteamVR_Controller.Input(devIndex).GetPressUp(key.ID_SteamVR))
										{
											return true;
										}
									}
								break;
							case PLInputKey.cType_OculusVR:
							
								if(!ovrPluginNotFound)
								{
									if(OVRInput.GetConnectedControllers() != 0)
									{
										if(OVRInput.GetUp(key.ID_OculusVR, key.DEVICE_OculusVR))
											return true;
									}
								}
								break;
						}
					}
				}
			}
			}
		}
		return false;
	}

    //Returns the PLInputAction that the given axis belongs to.  Use with care.
    public PLInputAction GetActionForAxis(PLInputAxis inAxis)
    {
        // Linear search by reference over all actions; returns null when no action owns the axis.
        foreach (PLInputAction action in AllInputActions)
        {
            if (action.Axis != null)
            {
                foreach (PLInputAxis axis in action.Axis)
                {
                    if (axis == inAxis)
                    {
                        return action;
                    }
                }
            }
        }

        return null;
    }

    public PLInputAction GetActionForKey(PLInputKey inKey)
    {
        // Same reference search for keys; returns null when no action owns the key.
        foreach (PLInputAction action in AllInputActions)
        {
            if (action.Keys != null)
            {
                foreach (PLInputKey key in action.Keys)
                {
                    if (key == inKey)
                    {
                        return action;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the cached list when present; otherwise scans all actions and caches the result,
    /// even an empty one. The cached list instance itself is returned, so a caller that changes it
    /// changes later lookups. A null ID throws from the dictionary.
    /// </summary>
    public List<PLInputAction> FindActionsByID(string inID)
    {
		if (this.m_IDToActionsList.ContainsKey(inID) == true)
		{
			return this.m_IDToActionsList[inID];
		}

		List<PLInputAction> reList = new List<PLInputAction>();

		foreach (PLInputAction inAction in m_AllInputActions)
		{
			if (inAction.ID == inID)
			{
				reList.Add(inAction);
			}
		}

		this.m_IDToActionsList[inID] = reList;
		return reList;
	}

	#endregion

	/// <summary>
	/// The setters swap a list without clearing the FindActionsByID cache or re-registering axes;
	/// lookups reflect a new list only after SetupInputManager or LoadFromXmlDoc runs.
	/// </summary>
	public List<PLInputAction> AllInputActions
    {
        get { return m_AllInputActions; }
        set { m_AllInputActions = value; }
    }

    public List<PLInputCategory> AllInputCategories
    {
        get { return m_AllInputCategories; }
        set { m_AllInputCategories = value; }
    }

    public List<PLInputController> AllInputControllers
    {
        get { return m_AllInputControllers; }
        set { m_AllInputControllers = value; }
    }
}
