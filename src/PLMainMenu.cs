/*
 * Drives the title screen's nested choice menu and a stack of overlay menus that sit on top of it.
 * Start builds a fixed tree of PLMenuChoice items. Their activate callbacks either move
 * CurrentMenuChoice deeper into the tree or push a PLMenu overlay through AddActiveMenu.
 * ActiveMenus works as a stack with index 0 on top: while it is non-empty, only that menu is
 * updated and drawn, and the choice tree gets no input. The property setters, OnNewMenuDepth and
 * GoBackOneDepth keep CurrentMenuChoice, ChoiceHistory, CurrentDepth and CurrentChoiceSelection in
 * step, and Update eases the highlight capsule positions toward the selected choice each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLMainMenu : MonoBehaviour
{
    public PLMainMenu()
    {
    }

    public void ClearUpdates()
    {
        this.m_Updates.Clear();
    }

    private void Start()
    {
        // The size arrays hold one entry per depth, with index 0 for the top level and 1 for the
        // next, matching MaxDepth; new arrays start as all zeros.
        this.MenuItemMargin = new float[3];
        this.MenuItemWidth = new float[3];
        this.MenuItemHeight = new float[3];
        // MinValue marks that no next update is known, and DrawPatchNotes checks for it before
        // showing any countdown.
        this.NextUpdateDateTime = DateTime.MinValue;
        this.RootMenuChoice = new PLMenuChoice(true, this);
        this.PlayChoice = this.RootMenuChoice.AddSubChoice("PLAY", "Play PULSAR: Lost Colony", new PLMenuChoice.OnActivateDel(this.OnActivatePLAY), this);
        this.ContinueChoice = this.RootMenuChoice.AddSubChoice("CONTINUE", "Continue a saved voyage", new PLMenuChoice.OnActivateDel(this.OnActivateCONTINUE), this);
        this.OptionsChoice = this.RootMenuChoice.AddSubChoice("OPTIONS", "Configure video, audio and game settings", new PLMenuChoice.OnActivateDel(this.OnActivateOPTIONS), this);
        this.CreditsChoice = this.RootMenuChoice.AddSubChoice("CREDITS", "View the credits", new PLMenuChoice.OnActivateDel(this.OnActivateCREDITS), this);
        this.CreditsChoice = this.RootMenuChoice.AddSubChoice("MANUAL", "View the game manual", new PLMenuChoice.OnActivateDel(this.OnActivateMANUAL), this);
        this.QuitChoice = this.RootMenuChoice.AddSubChoice("QUIT", "Quit the game", new PLMenuChoice.OnActivateDel(this.OnActivateQUIT), this);
        this.StartCrewChoice = this.PlayChoice.AddSubChoice("START CREW", "Select a ship and start a new voyage (Online)", new PLMenuChoice.OnActivateDel(this.OnActivateSTART_CREW), this);
        this.JoinCrewChoice = this.PlayChoice.AddSubChoice("JOIN CREW", "Join an existing crew (Online)", new PLMenuChoice.OnActivateDel(this.OnActivateJOIN_CREW), this);
        this.VideoOptionsChoice = this.OptionsChoice.AddSubChoice("VIDEO", "View or change your video settings", new PLMenuChoice.OnActivateDel(this.OnActivateVIDEO_SETTINGS), this);
        this.AudioOptionsChoice = this.OptionsChoice.AddSubChoice("AUDIO", "View or change your audio settings", new PLMenuChoice.OnActivateDel(this.OnActivateAUDIO_SETTINGS), this);
        this.GameOptionsChoice = this.OptionsChoice.AddSubChoice("GAME", "View or change your game settings", new PLMenuChoice.OnActivateDel(this.OnActivateGAME_SETTINGS), this);
        this.OnlineOptionsChoice = this.OptionsChoice.AddSubChoice("ONLINE", "View or change your multiplayer settings", new PLMenuChoice.OnActivateDel(this.OnActivateMULTIPLAYER_SETTINGS), this);
        this.ControlsOptionsChoice = this.OptionsChoice.AddSubChoice("CONTROLS", "View or change the controls", new PLMenuChoice.OnActivateDel(this.OnActivateCONTROLS_SETTINGS), this);
        this.ConfirmQuitChoice = this.QuitChoice.AddSubChoice("CONFIRM QUIT", "Quit the game.", new PLMenuChoice.OnActivateDel(this.OnActivateCONFIRM_QUIT), this);
        this.CancelQuitChoice = this.QuitChoice.AddSubChoice("CANCEL QUIT", "Keep playing PULSAR!", new PLMenuChoice.OnActivateDel(this.OnActivateCANCEL_QUIT), this);
        // m_CurrentMenuChoice is still null and m_CurrentDepth starts at -1, so this goes through
        // the setter. Root is pushed onto ChoiceHistory, depth becomes 0 and the first sub-choice
        // (PLAY) becomes the selection. Because playedFirstClick is still false, no click sound
        // plays.
        this.CurrentMenuChoice = this.RootMenuChoice;
        // An empty saved region pushes the region picker overlay so the player chooses one first;
        // otherwise the saved region is used to connect right away.
        if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("PhotonRegion") == string.Empty)
        {
            this.AddActiveMenu(new PLRegionSelect());
        }
        else
        {
            PLGlobal.ConnectToPhotonUsingSavedRegion();
        }
    }

    /// <summary>
    /// The overlay at index 0 is the top one, so only its UserCanClose answer counts; with no
    /// overlays this returns false.
    /// </summary>
    public bool InMenuThatCannotBeClosed()
    {
        if (this.ActiveMenus.Count > 0)
        {
            return !this.ActiveMenus[0].UserCanClose();
        }
        return false;
    }

    /// <summary>
    /// Resetting the timer restarts the delayed patch notes and the logo fade-in, both of which key
    /// off MenuOpenTime.
    /// </summary>
    public void Open()
    {
        this.MenuOpenTime = 0f;
    }

    /// <summary>
    /// The new entry is appended and returned so the caller can fill in its Features and Fixes
    /// lists; DrawPatchNotes lists updates in the order they were added.
    /// </summary>
    public UpdateData AddUpdate(string inName)
    {
        UpdateData updateData = new UpdateData();
        updateData.Name = inName;
        this.m_Updates.Add(updateData);
        return updateData;
    }

    /// <summary>
    /// Only choices added here get Update called each frame from Update.
    /// </summary>
    public void AddChoice(PLMenuChoice inChoice)
    {
        this.AllChoices.Add(inChoice);
    }

    public bool IsActive()
    {
        return this.ActiveMenus.Count > 0;
    }

    private void OnActivatePLAY()
    {
        // A player name must be saved before the PLAY submenu opens; with no name, the name input
        // overlay is pushed and the current choice stays where it is.
        if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("PlayerName") == string.Empty)
        {
            this.AddActiveMenu(new PLInputPlayerNameMenu());
        }
        else
        {
            this.CurrentMenuChoice = this.PlayChoice;
        }
    }

    private void OnActivateCONTINUE()
    {
        this.AddActiveMenu(new PLLoadGameMenu());
    }

    private void OnActivateOPTIONS()
    {
        this.CurrentMenuChoice = this.OptionsChoice;
    }

    private void OnActivateCREDITS()
    {
        this.AddActiveMenu(new PLCreditsMenu());
    }

    private void OnActivateMANUAL()
    {
        this.AddActiveMenu(new PLManualMenu());
    }

    private void OnActivateQUIT()
    {
        this.CurrentMenuChoice = this.QuitChoice;
    }

    private void OnActivateSTART_CREW()
    {
        PLMusic.PostEvent("play_sx_playermenu_click_major", PLGlobal.Instance.gameObject);
        this.AddActiveMenu(new PLCreateGameMenu());
    }

    private void OnActivateJOIN_CREW()
    {
        PLMusic.PostEvent("play_sx_playermenu_click_major", PLGlobal.Instance.gameObject);
        this.AddActiveMenu(new PLJoinGameMenu());
    }

    /// <summary>
    /// Offline crew has no separate path; it runs the same start-crew step, click sound included.
    /// </summary>
    private void OnActivateOFFLINE_CREW()
    {
        this.OnActivateSTART_CREW();
    }

    private void OnActivateCHALLENGES()
    {
    }

    private void OnActivateTHE_ACADEMY()
    {
    }

    private void OnActivateVIDEO_SETTINGS()
    {
        PLMusic.PostEvent("play_sx_playermenu_click_major", PLGlobal.Instance.gameObject);
        this.AddActiveMenu(new PLVideoSettingsMenu());
    }

    private void OnActivateAUDIO_SETTINGS()
    {
        PLMusic.PostEvent("play_sx_playermenu_click_major", PLGlobal.Instance.gameObject);
        this.AddActiveMenu(new PLAudioSettingsMenu());
    }

    private void OnActivateGAME_SETTINGS()
    {
        PLMusic.PostEvent("play_sx_playermenu_click_major", PLGlobal.Instance.gameObject);
        this.AddActiveMenu(new PLGameSettingsMenu());
    }

    private void OnActivateMULTIPLAYER_SETTINGS()
    {
        PLMusic.PostEvent("play_sx_playermenu_click_major", PLGlobal.Instance.gameObject);
        this.AddActiveMenu(new PLMultiplayerSettingsMenu());
    }

    private void OnActivateCONTROLS_SETTINGS()
    {
        PLMusic.PostEvent("play_sx_playermenu_click_major", PLGlobal.Instance.gameObject);
        this.AddActiveMenu(new PLControlsMenu());
    }

    private void OnActivateCONFIRM_QUIT()
    {
        // The stat carries the seconds since startup formatted to two decimals, for example
        // "125.40", and is sent before the process ends.
        PLNetworkManager.Instance.SendStatEvent("GameEnd", Time.realtimeSinceStartup.ToString("0.00"), false);
        // Kill ends the process at once, so nothing after this line runs and the usual application
        // quit callbacks do not fire.
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    private void OnActivateCANCEL_QUIT()
    {
        // CANCEL QUIT sits inside the QUIT submenu, so stepping back one level returns to the root
        // list.
        this.GoBackOneDepth();
    }

    /// <summary>
    /// Returns null rather than throwing when no overlay is open.
    /// </summary>
    public PLMenu GetTopActiveMenu()
    {
        if (this.ActiveMenus.Count > 0)
        {
            return this.ActiveMenus[0];
        }
        return null;
    }

    /// <summary>
    /// The new menu goes to index 0 so it becomes the top of the stack, and Start receives this
    /// main menu before OnEnter runs. The menu beneath it gets no call here.
    /// </summary>
    public void AddActiveMenu(PLMenu inMenu)
    {
        this.ActiveMenus.Insert(0, inMenu);
        inMenu.Start(this);
        inMenu.OnEnter();
    }

    public void CloseActiveMenu()
    {
        // The top menu can refuse to close by returning false from AttemptCloseMenu, in which case
        // nothing changes.
        if (this.ActiveMenus.Count > 0 && this.ActiveMenus[0].AttemptCloseMenu())
        {
            this.ActiveMenus[0].OnClose();
            this.ActiveMenus.RemoveAt(0);
            if (this.ActiveMenus.Count > 0)
            {
                // The menu that is uncovered gets OnEnter again, just as when it was first added.
                this.ActiveMenus[0].OnEnter();
            }
        }
    }

    public void CloseAllActiveMenus()
    {
        // Unlike CloseActiveMenu, this skips AttemptCloseMenu, calls OnClose on every overlay from
        // top to bottom and calls no OnEnter afterward.
        foreach (PLMenu plmenu in this.ActiveMenus)
        {
            plmenu.OnClose();
        }
        this.ActiveMenus.Clear();
    }

    public int GetActiveMenuCount()
    {
        return this.ActiveMenus.Count;
    }

    /// <summary>
    /// At depth 0 the big capsule follows the hovered choice. Deeper in, it stays on the parent
    /// choice that was opened, so the top-level item stays marked while its submenu is browsed.
    /// </summary>
    private PLMenuChoice GetBigCapsuleChoice()
    {
        PLMenuChoice plmenuChoice = null;
        if (this.CurrentDepth == 0)
        {
            plmenuChoice = this.CurrentChoiceSelection;
        }
        else
        {
            plmenuChoice = this.CurrentMenuChoice;
        }
        return plmenuChoice;
    }

    private void DrawBigCapsule()
    {
        PLMenuChoice bigCapsuleChoice = this.GetBigCapsuleChoice();
        if (bigCapsuleChoice != null)
        {
            // Drawing is limited to the Repaint event, so the texture is drawn once per frame
            // rather than once for every layout and input event.
            if (Event.current.type == EventType.Repaint)
            {
                // The scale makes the capsule exactly as tall as a top-level item. For example,
                // MenuItemHeight[0] = 64 with a 512x128 texture gives a scale of 0.5 and a 256x64
                // capsule.
                float scale = this.MenuItemHeight[0] / this.BigMenuItemCapsule.height;
                // Taking the Min against 0 pulls a capsule that is wider than the item to the
                // left, so its right edge meets MenuItemWidth[0]. With an item width of 200, the
                // 256-wide capsule starts at -56; a narrower capsule stays at 0.
                float posX = Mathf.Min(0f, this.MenuItemWidth[0] - (this.BigMenuItemCapsule.width * scale));
                Rect position = new Rect(posX, this.LC_CurrentY, this.BigMenuItemCapsule.width * scale, this.BigMenuItemCapsule.height * scale);
                Graphics.DrawTexture(position, this.BigMenuItemCapsule);
            }
        }
    }

    private void DrawSmallCapsule()
    {
        PLMenuChoice plmenuChoice = null;
        plmenuChoice = this.CurrentChoiceSelection;
        if (plmenuChoice != null && Event.current.type == EventType.Repaint)
        {
            // The small capsule is sized to the second-level item height, right-aligned to
            // MenuItemWidth[1], and tinted black through the color argument.
            float scale = this.MenuItemHeight[1] / this.SmallMenuItemCapsule.height;
            float posX = this.MenuItemWidth[1] - (this.SmallMenuItemCapsule.width * scale);
            Rect position = new Rect(posX, this.SC_CurrentY, this.SmallMenuItemCapsule.width * scale, this.SmallMenuItemCapsule.height * scale);
            Graphics.DrawTexture(position, this.SmallMenuItemCapsule, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, Color.black);
        }
    }

    private void DrawPatchNotes()
    {
        // The notes stay hidden for the first 0.2 seconds after Open resets MenuOpenTime.
        if (this.MenuOpenTime < 0.2f)
        {
            return;
        }
        float num = 15f;
        // Notes sit in a 300-wide column near the right edge. Each line moves y down by 22, and
        // the countdown line by 50.
        float num2 = Screen.width - 300;
        // The countdown appears only when a date and a real name are both set; the placeholder
        // name "next update" is skipped.
        if (this.NextUpdateDateTime != DateTime.MinValue && this.NextUpdateName != string.Empty && this.NextUpdateName != "next update")
        {
            // Subtracting the target from DateTime.UtcNow makes a future date negative, and it
            // means NextUpdateDateTime is read as a UTC time.
            TimeSpan timeSpan = DateTime.UtcNow - this.NextUpdateDateTime;
            string text = "Next update will be available soon";
            if (timeSpan.TotalHours < 0.0)
            {
                // Days round up: 30 hours ahead gives 30/24 = 1.25, shown as "2 days until", while
                // 5 hours ahead gives "1 day until". Once the date has passed, the default
                // "available soon" text stays.
                int num4 = Mathf.CeilToInt((float)(-timeSpan.TotalHours / 24.0));
                if (num4 > 1)
                {
                    text = num4.ToString() + " days until " + this.NextUpdateName + "!";
                }
                else if (num4 == 1)
                {
                    text = num4.ToString() + " day until " + this.NextUpdateName + "!";
                }
            }
            GUI.Label(new Rect(num2 - 15f, num, 300f, 30f), text, PLGlobal.Instance.guiStylePatchText);
            num += 50f;
        }
        // Each update shows its name in the title style, then its features, then its fixes.
        foreach (UpdateData updateData in this.m_Updates)
        {
            GUI.Label(new Rect(num2 - 15f, num, 300f, 30f), updateData.Name, PLGlobal.Instance.guiStylePatchTitle);
            num += 22f;
            foreach (string text2 in updateData.Features)
            {
                GUI.Label(new Rect(num2 - 15f, num, 300f, 30f), text2, PLGlobal.Instance.guiStylePatchText);
                num += 22f;
            }
            foreach (string text3 in updateData.Fixes)
            {
                GUI.Label(new Rect(num2 - 15f, num, 300f, 30f), text3, PLGlobal.Instance.guiStylePatchText);
                num += 22f;
            }
        }
    }

    private void DrawPULSARLogo()
    {
        if (Event.current.type == EventType.Repaint)
        {
            // Alpha rises from 0 at 0.2 seconds after opening to full at 1.2 seconds.
            Color color = new Color(1f, 1f, 1f, Mathf.Clamp01(this.MenuOpenTime - 0.2f));
            // The logo is 30% of the screen width with a 2:1 width-to-height shape, and it is
            // centred vertically on the line a quarter of the way down the screen.
            float num = Screen.width * 0.3f;
            Vector2 vector = new Vector2(num, num * 0.5f);
            Rect position = new Rect((Screen.width - 50f) * 0.05f, Screen.height * 0.25f - vector.y * 0.5f, vector.x, vector.y);
            Graphics.DrawTexture(position, PLGlobal.Instance.Texture_PULSARLogo, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, color);
        }
    }

    /// <summary>
    /// Only the top overlay draws, with true passed to Draw.
    /// </summary>
    private void OnGUI()
    {
        if (this.ActiveMenus.Count > 0)
        {
            this.ActiveMenus[0].Draw(true);
        }
    }

    /// <summary>
    /// The walk is depth-first. Each choice is drawn at its depth, flagged when it is the opened
    /// CurrentMenuChoice, and then its own children are drawn one level deeper, so the whole tree
    /// is visited on every call.
    /// </summary>
    private void DrawSubChoices(PLMenuChoice choice, int depth)
    {
        foreach (PLMenuChoice plmenuChoice in choice.SubChoices)
        {
            plmenuChoice.Draw(depth, this, plmenuChoice == this.CurrentMenuChoice);
            this.DrawSubChoices(plmenuChoice, depth + 1);
        }
    }

    /// <summary>
    /// ChoiceHistory holds opened choices newest first, with index 0 as the current one. For
    /// example, after opening QUIT it is [QUIT, Root] at depth 1; going back removes QUIT, makes
    /// Root current and sets the depth to 0.
    /// </summary>
    private void GoBackOneDepth()
    {
        if (this.ChoiceHistory.Count > 0)
        {
            this.ChoiceHistory.RemoveAt(0);
        }
        if (this.ChoiceHistory.Count > 0)
        {
            // The field is set directly rather than through CurrentMenuChoice, so the parent is
            // not pushed onto the history again and no click sound plays.
            this.m_CurrentMenuChoice = this.ChoiceHistory[0];
            this.OnNewMenuDepth(this.CurrentDepth - 1);
            PLMusic.PostEvent("play_titlemenu_ui_exit", base.gameObject);
            return;
        }
        // When the history has been emptied, as when backing out from the root itself, the menu
        // falls back to the root at depth 0 without the exit sound.
        this.m_CurrentMenuChoice = this.RootMenuChoice;
        this.OnNewMenuDepth(0);
    }

    /// <summary>
    /// Only the exact runtime type matches; a subclass of inType does not count.
    /// </summary>
    public bool ContainsActiveMenuOfType(Type inType)
    {
        foreach (PLMenu plmenu in this.ActiveMenus)
        {
            if (plmenu.GetType() == inType)
            {
                return true;
            }
        }
        return false;
    }

    private void Update()
    {
        this.MenuOpenTime += Time.deltaTime;
        if (this.GetBigCapsuleChoice() != null)
        {
            // Lerping by deltaTime * 13 closes a fixed share of the gap each frame, about 22% at
            // 60 frames per second, so the capsule eases in rather than jumping.
            this.LC_CurrentY = Mathf.Lerp(this.LC_CurrentY, this.GetBigCapsuleChoice().TargetCurrentY, Time.deltaTime * 13f);
        }
        if (this.CurrentDepth > 0 && this.CurrentChoiceSelection != null)
        {
            // The small capsule moves only inside a submenu, where the depth is above 0.
            this.SC_CurrentY = Mathf.Lerp(this.SC_CurrentY, this.CurrentChoiceSelection.TargetCurrentY, Time.deltaTime * 13f);
        }
        // TimeWithoutMenuOpen counts seconds with no overlay open and drops to 0 as soon as one
        // opens.
        if (this.ActiveMenus.Count == 0)
        {
            this.TimeWithoutMenuOpen += Time.deltaTime;
        }
        else
        {
            this.TimeWithoutMenuOpen = 0f;
        }
        // An open overlay takes all input, and the return keeps the choice tree from reacting
        // underneath it.
        if (this.ActiveMenus.Count > 0)
        {
            this.ActiveMenus[0].Update();
            return;
        }
        // Choice navigation works only while an encounter manager exists and reports pre-game.
        if (PLEncounterManager.Instance != null && PLEncounterManager.Instance.IsInPreGame)
        {
            if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.prev_menu))
            {
                this.GoBackOneDepth();
            }
            if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.menu_down) && this.CurrentChoiceSelection != null)
            {
                // menu_down passes false to ChangeIndex and menu_up passes true.
                this.CurrentChoiceSelection.ChangeIndex(this, false);
            }
            if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.menu_up) && this.CurrentChoiceSelection != null)
            {
                this.CurrentChoiceSelection.ChangeIndex(this, true);
            }
            if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.menu_forward) && this.CurrentChoiceSelection != null)
            {
                this.CurrentChoiceSelection.OnActivate();
            }
            foreach (PLMenuChoice plmenuChoice in this.AllChoices)
            {
                plmenuChoice.Update(this);
            }
        }
    }

    /// <summary>
    /// The selection is set through the field, so entering a level resets it to the first
    /// sub-choice without a hover sound. A choice with no sub-choices leaves it null, which turns
    /// off navigation and activation in Update.
    /// </summary>
    private void OnNewMenuDepth(int depth)
    {
        if (this.CurrentMenuChoice.SubChoices.Count > 0)
        {
            this.m_CurrentChoiceSelection = this.CurrentMenuChoice.SubChoices[0];
        }
        else
        {
            this.m_CurrentChoiceSelection = null;
        }
        this.CurrentDepth = depth;
    }

    public List<PLMenuChoice> ChoiceHistory
    {
        get
        {
            return this.m_ChoiceHistory;
        }
        set
        {
            this.m_ChoiceHistory = value;
        }
    }

    /// <summary>
    /// Setting a different choice opens it: it is pushed onto ChoiceHistory, the depth goes up by
    /// one, its children are reset, and the small capsule snaps to its DrawRect y before easing
    /// from there. The very first assignment is silent and later ones play a click; assigning the
    /// same choice again does nothing.
    /// </summary>
    public PLMenuChoice CurrentMenuChoice
    {
        get
        {
            return this.m_CurrentMenuChoice;
        }
        set
        {
            if (this.m_CurrentMenuChoice != value)
            {
                this.m_CurrentMenuChoice = value;
                this.ChoiceHistory.Insert(0, value);
                this.OnNewMenuDepth(this.CurrentDepth + 1);
                this.m_CurrentMenuChoice.ResetChildren();
                this.SC_CurrentY = this.m_CurrentMenuChoice.DrawRect.y;
                if (!this.playedFirstClick)
                {
                    this.playedFirstClick = true;
                    return;
                }
                PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
            }
        }
    }

     public List<PLMenuChoice> AllChoices
    {
        get
        {
            return this.m_AllChoices;
        }
        set
        {
            this.m_AllChoices = value;
        }
    }

    public int CurrentDepth
    {
        get
        {
            return this.m_CurrentDepth;
        }
        set
        {
            this.m_CurrentDepth = value;
        }
    }

    /// <summary>
    /// The hover sound plays only when the selection actually changes; OnNewMenuDepth writes the
    /// field directly to avoid it.
    /// </summary>
    public PLMenuChoice CurrentChoiceSelection
    {
        get
        {
            return this.m_CurrentChoiceSelection;
        }
        set
        {
            if (this.m_CurrentChoiceSelection != value)
            {
                this.m_CurrentChoiceSelection = value;
                PLMusic.PostEvent("play_titlemenu_ui_hover", base.gameObject);
            }
        }
    }

    public List<UpdateData> m_Updates = new List<UpdateData>();

    private List<PLMenuChoice> m_ChoiceHistory = new List<PLMenuChoice>();

    private List<PLMenuChoice> m_AllChoices = new List<PLMenuChoice>();

    /// <summary>
    /// Starting at -1 lets the first CurrentMenuChoice assignment in Start land on depth 0.
    /// </summary>
    private int m_CurrentDepth = -1;

    /// <summary>
    /// Index 0 is the top of the overlay stack.
    /// </summary>
    public List<PLMenu> ActiveMenus = new List<PLMenu>();

    public Texture2D BigMenuItemCapsule;
    public Texture2D SmallMenuItemCapsule;
    public Font MenuFont;

    public bool MainMenuEnabled;

    public DateTime NextUpdateDateTime;
    public string NextUpdateName;

    private PLMenuChoice m_CurrentMenuChoice;
    private PLMenuChoice m_CurrentChoiceSelection;

    public PLMenuChoice RootMenuChoice;

    private PLMenuChoice PlayChoice;
    private PLMenuChoice ContinueChoice;
    private PLMenuChoice OptionsChoice;
    private PLMenuChoice CreditsChoice;
    private PLMenuChoice ManualChoice;
    private PLMenuChoice QuitChoice;

    private PLMenuChoice StartCrewChoice;
    private PLMenuChoice JoinCrewChoice;
    
    private PLMenuChoice ChallengesChoice;
    private PLMenuChoice TheAcademyChoice;

    private PLMenuChoice VideoOptionsChoice;
    private PLMenuChoice AudioOptionsChoice;
    private PLMenuChoice GameOptionsChoice;
    private PLMenuChoice OnlineOptionsChoice;
    private PLMenuChoice ControlsOptionsChoice;

    private PLMenuChoice ConfirmQuitChoice;
    private PLMenuChoice CancelQuitChoice;

    private const int MaxDepth = 3;

    private float MenuOpenTime;

    public float BigMenuTop;
    public float BigMenuLeft;
    public float BigMenuWidth;
    public float BigMenuHeight;

    public float[] MenuItemMargin;
    public float[] MenuItemWidth;
    public float[] MenuItemHeight;

    /// <summary>
    /// These are the current drawn y positions of the big and small highlight capsules, eased
    /// toward their targets in each Update.
    /// </summary>
    private float LC_CurrentY;
    private float SC_CurrentY;
    public float CurrentY = 0f;

    /// <summary>
    /// Set by the first CurrentMenuChoice change, so that change makes no click.
    /// </summary>
    private bool playedFirstClick;

    public float TimeWithoutMenuOpen;
}
