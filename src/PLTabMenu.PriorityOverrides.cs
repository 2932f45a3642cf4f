/*
 * Builds and refreshes the tab-menu panel that lists the AI priority overrides of the selected
 * player's selected priority, and draws a line from that priority to whichever row is currently
 * active. Shared pieces (the line with its two end ticks and the base-importance row) are created
 * once, the first time BaseOverrideRoot is found null. A first pass over the override list builds
 * a PriorityOverrideDisplay for any override seen for the first time and refreshes those built
 * earlier, recording each one it visits in processedPDOverrides. Displays not visited in that pass
 * are then destroyed. A second pass over the same list eases each row toward its stacked slot,
 * picks the first active override as activeYPod, and places the base row below the last slot.
 * Finally it sizes the line between the selected priority and the active row, and fills labels and
 * tooltips of the new-override menu while it is open.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class PLTabMenu : MonoBehaviour
{
    /// <summary>
    /// Target local Y of the first row. Every later row sits lower by STEP multiples, so the first
    /// row's slot never changes as rows are added below it.
    /// </summary>
    private const float BASE_Y = -15f;
    /// <summary>
    /// Vertical distance between stacked rows. An extended row consumes two steps so its input
    /// field and invert button, placed about 40–45 below the row, have room.
    /// </summary>
    private const float STEP = 45f;
    /// <summary>
    /// Local X at which the vertical line is drawn.
    /// </summary>
    private const float XPOS = -240f;

    /// <summary>
    /// Called once per update of the tab menu; the eased motion uses Time.deltaTime and the pulsing
    /// colours use Time.time, so rows only animate if this runs repeatedly. The priority buttons
    /// built here call SetPriorityOverrideDisplay_Level, RemovePOD, RaisePriority, LowerPriority
    /// and BaseOverride_SetPriority.
    /// </summary>
    private void UpdatePDOverrides()
    {
        // isPublic is true only when a local player exists and its class ID is 0. It gates the
        // new-override button and the Up, Down, Delete and EditX buttons of every row.
        bool isPublic = (PLNetworkManager.Instance.LocalPlayer != null && 
                         PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0);

        int lastPriID;
        // A priID of -1 is treated below as "no priority selected" and hides the whole panel.
        int priID = GetSelectedPriority(out lastPriID, true);
        // Stores the current selection in the TEMP_ fields before any branching, so they reflect
        // this call even when the panel ends up hidden.
        TEMP_SelectedPriority = priID;
        TEMP_SelectedPlayer = OrdersListSelectedPlayerID;
        // Both lists describe only this pass and are rebuilt from scratch each call:
        // processedPDOverrides gathers every display visited, and PDOverridesToDelete gathers the
        // ones to cull.
        processedPDOverrides.Clear();
        PDOverridesToDelete.Clear();

        // Can be null, for example when OrdersListSelectedPlayerID is -1; in that case the ID is
        // reset to -1 further down.
        PLPlayer selectedPlayer = PLServer.Instance.GetPlayerFromPlayerID(OrdersListSelectedPlayerID);
        TEMP_SelectedPlayerIsNULL = (selectedPlayer == null);

        // All three must hold for anything to be shown. When any fails, no display is marked as
        // processed, so the cull step below destroys every existing row.
        if (priID != -1 && selectedPlayer != null && selectedPlayer.GetAIData() != null)
        {
            PLGlobal.SafeGameObjectSetActive(PriorityOverrideRoot.gameObject, true);
            // The panel itself stays visible for everyone; only adding new overrides depends on
            // isPublic.
            PLGlobal.SafeGameObjectSetActive(NewOverrideBtn.gameObject, isPublic);

            // --- INITIALIZE BASE IMPORTANCE & LINE OBJECTS IF MISSING ---
            if (BaseOverrideRoot == null)
            {
                // BaseOverrideRoot is the only null check, yet the line, both ticks and the base
                // row are all created inside this block, so the root being non-null is what later
                // code relies on to know the rest exists too.
                GameObject lineGO = new GameObject("OverrideLine");
                OverrideLine = lineGO.AddComponent<Image>();
                OverrideLine.color = Color.white;
                OverrideLine.transform.SetParent(PriorityOverrideGrid.transform);
                OverrideLine.transform.localScale = Vector3.one;
                OverrideLine.transform.localPosition = new Vector3(0f, 0f);


                // Bottom tick: anchored to the lower-left corner of the line with a left-middle
                // pivot, so its 10 by 4 bar reaches rightward from the line's lower end. The line
                // itself is only 4 wide, leaving 6 of the tick sticking out.
                GameObject lineBottomGO = new GameObject("OverrideLineBottomObj");
                OverrideLineBottom = lineBottomGO.AddComponent<Image>();
                // The tick transforms are cached so the line-drawing code can shift them every
                // call without repeated GetComponent lookups.
                OverrideLineBottomTransform = OverrideLineBottom.GetComponent<RectTransform>();
                OverrideLineBottom.color = Color.white;
                OverrideLineBottom.transform.SetParent(lineGO.transform);
                OverrideLineBottom.transform.localScale = Vector3.one;
                OverrideLineBottom.transform.localPosition = new Vector3(0f, 0f);
                OverrideLineBottom.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
                OverrideLineBottom.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0f);
                OverrideLineBottom.GetComponent<RectTransform>().pivot = new Vector3(0f, 0.5f);
                OverrideLineBottom.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f);
                OverrideLineBottom.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 10f);
                OverrideLineBottom.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 4f);

                // Top tick: mirror of the bottom one, anchored to the upper-right corner with a
                // right-middle pivot, so it reaches leftward from the line's upper end.
                GameObject lineTopGO = new GameObject("OverrideLineTopObj");
                OverrideLineTop = lineTopGO.AddComponent<Image>();
                OverrideLineTopTransform = OverrideLineTop.GetComponent<RectTransform>();
                OverrideLineTop.color = Color.white;
                OverrideLineTop.transform.SetParent(lineGO.transform);
                OverrideLineTop.transform.localScale = Vector3.one;
                OverrideLineTop.transform.localPosition = new Vector3(0f, 0f);
                OverrideLineTop.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 1f);
                OverrideLineTop.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 1f);
                OverrideLineTop.GetComponent<RectTransform>().pivot = new Vector3(1f, 0.5f);
                OverrideLineTop.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f);
                OverrideLineTop.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 10f);
                OverrideLineTop.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 4f);


                // Parented to the same grid as the override rows so it shares their coordinate
                // space; its Y is eased to the slot just below the last row later in this method.
                BaseOverrideRoot = new GameObject("BaseOverrideRoot");
                BaseOverrideRoot.transform.SetParent(PriorityOverrideGrid.transform);
                BaseOverrideRoot.transform.localRotation = Quaternion.identity;
                BaseOverrideRoot.transform.localScale = Vector3.one;
                BaseOverrideRoot.transform.localPosition = new Vector3(0f, 0f);

                // Label sits at x = -140, 160 wide, with a fixed font size of 17 and no best fit.
                GameObject baseOverrideTextGO = new GameObject("Name");
                BaseOverrideText = baseOverrideTextGO.AddComponent<Text>();
                BaseOverrideText.font = PLGlobal.Instance.MainFont;
                BaseOverrideText.transform.SetParent(BaseOverrideRoot.transform);
                BaseOverrideText.transform.localRotation = Quaternion.identity;
                BaseOverrideText.transform.localScale = Vector3.one;
                BaseOverrideText.transform.localPosition = new Vector3(-140f, 0f);
                BaseOverrideText.GetComponent<RectTransform>().anchoredPosition3D = BaseOverrideText.transform.localPosition;
                BaseOverrideText.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 160f);
                BaseOverrideText.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40f);
                BaseOverrideText.text = "BASE IMPORTANCE";
                BaseOverrideText.color = Color.white;
                BaseOverrideText.alignment = TextAnchor.MiddleLeft;
                BaseOverrideText.font = PLGlobal.Instance.MainFont;
                BaseOverrideText.resizeTextForBestFit = false;
                BaseOverrideText.fontSize = 17;

                // Five level buttons at x = 70 + 30j, that is 70, 100, 130, 160 and 190, each 28
                // wide, leaving a 2-unit gap. The override rows use the same x positions so their
                // levels line up under this row.
                BaseOverrideImages = new Image[5];
                for (int j = 0; j < 5; j++)
                {
                    GameObject btnImgGO = new GameObject();
                    btnImgGO.transform.SetParent(BaseOverrideRoot.transform);
                    btnImgGO.transform.localRotation = Quaternion.identity;
                    btnImgGO.transform.localScale = Vector3.one;
                    btnImgGO.transform.localPosition = new Vector3(70f + j * 30f, 0f);
                    BaseOverrideImages[j] = btnImgGO.AddComponent<Image>();
                    BaseOverrideImages[j].sprite = OrderSideBtnSprite;
                    btnImgGO.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(70f + j * 30f, 0f);
                    btnImgGO.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 28f);
                    btnImgGO.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 28f);
                    btnImgGO.AddComponent<Button>();
                }
                // Levels are passed as literals 1 to 5, one per listener. A lambda capturing the
                // for-loop variable j would see its final value, 5, for every button, because a C#
                // for loop shares one variable across iterations.
                BaseOverrideImages[0].GetComponent<Button>().onClick.AddListener(() => { BaseOverride_SetPriority(1); });
                BaseOverrideImages[1].GetComponent<Button>().onClick.AddListener(() => { BaseOverride_SetPriority(2); });
                BaseOverrideImages[2].GetComponent<Button>().onClick.AddListener(() => { BaseOverride_SetPriority(3); });
                BaseOverrideImages[3].GetComponent<Button>().onClick.AddListener(() => { BaseOverride_SetPriority(4); });
                BaseOverrideImages[4].GetComponent<Button>().onClick.AddListener(() => { BaseOverride_SetPriority(5); });
            }

            // ---  GENERATE DISPLAYS ---
            AIPriority aiPriority = selectedPlayer.GetAIData().GetPriorityWithPriID(priID);
            // A null priority builds nothing this pass, so all existing rows are culled below.
            if (aiPriority != null)
            {
                var overrides = aiPriority.Overrides;

                // --- MASTER CLIENT SORTING LOGIC ---
                if (!isPublic && PhotonNetwork.isMasterClient)
                {
                    // Runs only when the local player is not class 0 and is the Photon master
                    // client. It orders by MasterClient_SortID ascending, for example IDs 2, 0, 1
                    // become 0, 1, 2. Equal IDs fall back to GetHashCode so they still receive
                    // some order within a run.
                    overrides.Sort((a, b) => a.MasterClient_SortID != b.MasterClient_SortID
                        ? a.MasterClient_SortID.CompareTo(b.MasterClient_SortID)
                        : a.GetHashCode().CompareTo(b.GetHashCode()));
                }
                // --------------------------------

                int num3 = 0;
                // num3 is the position of the current row among the rows actually processed. It
                // only advances at the end of the loop body, so skipped null entries do not
                // consume an index.
                foreach (PLAIPriorityOverride @override in overrides)
                {
                    // Null entries get no display and are never marked processed.
                    if (@override == null) continue;

                    // flag2 says whether this override type and sub-ID carry an editable data
                    // value. It decides both whether an input field is built and whether the input
                    // is parsed back into Override.Data.
                    bool flag2 = PLAIPriorityOverride.HasDataField(@override.OverrideType, @override.OverrideSubID);
                    // Returns the display already built for this override, or null on first sight,
                    // which leads to construction. A newly built display is not refreshed until a
                    // later call, so its name text stays empty and its level images stay outlined
                    // for one pass.
                    PLTabMenu.PriorityOverrideDisplay priorityOverrideDisplay = GetPriorityOverrideDisplay(@override);

                    if (priorityOverrideDisplay == null)
                    {
                        // --- POD CONSTRUCTION ---
                        priorityOverrideDisplay = new PLTabMenu.PriorityOverrideDisplay();
                        priorityOverrideDisplay.Override = @override;
                        // PriorityIndex keeps the priID that was selected when the row was built.
                        priorityOverrideDisplay.PriorityIndex = priID;
                        // The root starts at the grid origin; the layout pass then eases it toward
                        // its slot, so a new row slides in from Y = 0.
                        priorityOverrideDisplay.Root = new GameObject("PriorityOverrideDisplay");
                        priorityOverrideDisplay.Root.transform.SetParent(PriorityOverrideGrid.transform);
                        priorityOverrideDisplay.Root.transform.localRotation = Quaternion.identity;
                        priorityOverrideDisplay.Root.transform.localScale = Vector3.one;
                        priorityOverrideDisplay.Root.transform.localPosition = Vector3.zero;

                        GameObject nameGO = new GameObject("Name");
                        priorityOverrideDisplay.OverrideName = nameGO.AddComponent<Text>();
                        priorityOverrideDisplay.OverrideName.font = PLGlobal.Instance.MainFont;
                        priorityOverrideDisplay.OverrideName.transform.SetParent(priorityOverrideDisplay.Root.transform);
                        priorityOverrideDisplay.OverrideName.transform.localRotation = Quaternion.identity;
                        priorityOverrideDisplay.OverrideName.transform.localScale = Vector3.one;
                        // Name label at x = -80, 280 wide, shrinking from size 17 down to 12 to
                        // fit. Its text is filled from GetName only in the update branch.
                        priorityOverrideDisplay.OverrideName.transform.localPosition = new Vector3(-80f, 0f);
                        priorityOverrideDisplay.OverrideName.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-80f, 0f);
                        priorityOverrideDisplay.OverrideName.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 280f);
                        priorityOverrideDisplay.OverrideName.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40f);
                        priorityOverrideDisplay.OverrideName.text = string.Empty;
                        priorityOverrideDisplay.OverrideName.color = Color.white;
                        priorityOverrideDisplay.OverrideName.alignment = TextAnchor.MiddleLeft;
                        priorityOverrideDisplay.OverrideName.font = PLGlobal.Instance.MainFont;
                        priorityOverrideDisplay.OverrideName.resizeTextForBestFit = true;
                        priorityOverrideDisplay.OverrideName.resizeTextMaxSize = 17;
                        priorityOverrideDisplay.OverrideName.resizeTextMinSize = 12;

                        // Level images share the 70 + 30m layout of the base row. They start as
                        // outlines; the update branch switches the first Priority of them to the
                        // filled sprite.
                        priorityOverrideDisplay.PriorityImages = new Image[5];
                        for (int m = 0; m < 5; m++)
                        {
                            GameObject imgGO = new GameObject();
                            imgGO.transform.SetParent(priorityOverrideDisplay.Root.transform);
                            imgGO.transform.localRotation = Quaternion.identity;
                            imgGO.transform.localScale = Vector3.one;
                            imgGO.transform.localPosition = new Vector3(70f + m * 30f, 0f);
                            priorityOverrideDisplay.PriorityImages[m] = imgGO.AddComponent<Image>();
                            priorityOverrideDisplay.PriorityImages[m].sprite = OrderOutlineSprite;
                            imgGO.GetComponent<RectTransform>().anchoredPosition3D = imgGO.transform.localPosition;
                            imgGO.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 28f);
                            imgGO.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 28f);
                            imgGO.AddComponent<Button>();
                        }
                        // priorityOverrideDisplay is declared inside the foreach body, so each
                        // iteration has its own variable. Each listener therefore targets its own
                        // row even though all are built in the same loop.
                        priorityOverrideDisplay.PriorityImages[0].GetComponent<Button>().onClick.AddListener(() => { SetPriorityOverrideDisplay_Level(priorityOverrideDisplay, 1); });
                        priorityOverrideDisplay.PriorityImages[1].GetComponent<Button>().onClick.AddListener(() => { SetPriorityOverrideDisplay_Level(priorityOverrideDisplay, 2); });
                        priorityOverrideDisplay.PriorityImages[2].GetComponent<Button>().onClick.AddListener(() => { SetPriorityOverrideDisplay_Level(priorityOverrideDisplay, 3); });
                        priorityOverrideDisplay.PriorityImages[3].GetComponent<Button>().onClick.AddListener(() => { SetPriorityOverrideDisplay_Level(priorityOverrideDisplay, 4); });
                        priorityOverrideDisplay.PriorityImages[4].GetComponent<Button>().onClick.AddListener(() => { SetPriorityOverrideDisplay_Level(priorityOverrideDisplay, 5); });

                        // Extended (Settings) Toggle Button
                        GameObject extBtn = new GameObject();
                        // EditX toggles the extended state that reveals the row's input field and
                        // invert button.
                        Image extImg = extBtn.AddComponent<Image>();
                        GameObject extTxtGO = new GameObject();
                        Text extText = extTxtGO.AddComponent<Text>();
                        Button extButton = extBtn.AddComponent<Button>();
                        priorityOverrideDisplay.EditX = extButton;
                        // Layer 5 is Unity's built-in UI layer; the same is set on every button
                        // and label built here.
                        extBtn.layer = 5;
                        extTxtGO.layer = 5;
                        // default(ColorBlock) starts every field at zero, so fields not set here,
                        // such as the disabled colour and fade duration, stay zero. Color.white *
                        // 0.7f also scales alpha, giving (0.7, 0.7, 0.7, 0.7) as the resting tint.
                        ColorBlock extCB = default(ColorBlock);
                        extCB.normalColor = Color.white * 0.7f;
                        extCB.highlightedColor = Color.white;
                        extCB.pressedColor = Color.black;
                        extCB.colorMultiplier = 1f;
                        extButton.colors = extCB;
                        extButton.onClick.AddListener(() =>
                        {
                            // The old state is read before ResetAllExtendedPriorityOverrides runs,
                            // so the click flips this row based on how it was before the reset,
                            // whatever the reset does to it.
                            bool b = priorityOverrideDisplay.Extended;
                            ResetAllExtendedPriorityOverrides();
                            priorityOverrideDisplay.Extended = !b;
                            if (priorityOverrideDisplay.InputField != null && priorityOverrideDisplay.Extended)
                            {
                                // On opening, the field is refilled from the current Data with the
                                // "G" format, replacing any text left from an earlier edit.
                                priorityOverrideDisplay.InputField.text = priorityOverrideDisplay.Override.Data.ToString("G");
                            }
                        });
                        extBtn.transform.SetParent(priorityOverrideDisplay.Root.transform);
                        // The column of side buttons runs Delete at 230, Up at 265, Down at 300
                        // and EditX at 335, with 35 between centres.
                        extBtn.transform.localPosition = new Vector3(335f, 0f);
                        extBtn.transform.localRotation = Quaternion.identity;
                        extBtn.transform.localScale = Vector3.one;
                        extTxtGO.transform.SetParent(extBtn.transform);
                        extTxtGO.transform.localPosition = new Vector3(0f, 0f);
                        // The "*" glyph is turned 180 degrees about Z.
                        extTxtGO.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
                        extTxtGO.transform.localScale = Vector3.one;
                        extImg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 26f);
                        extImg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 36f);
                        extImg.sprite = OrderSideBtnSprite;
                        extImg.type = Image.Type.Sliced;
                        extImg.color = Color.white;
                        extText.text = "*";
                        extText.color = Color.white;
                        extText.alignment = TextAnchor.MiddleCenter;
                        extText.font = PLGlobal.Instance.MainFont;
                        extText.resizeTextForBestFit = false;
                        extText.fontSize = 18;
                        extText.raycastTarget = false;

                        GameObject invBtn = new GameObject();
                        Image invImg = invBtn.AddComponent<Image>();
                        GameObject invTxtGO = new GameObject();
                        Text invText = invTxtGO.AddComponent<Text>();
                        Button invButton = invBtn.AddComponent<Button>();
                        // Invert sits at 335, -45, directly under EditX, on the extra slot that an
                        // extended row reserves. It is shown only while the row is extended and is
                        // not gated by isPublic.
                        priorityOverrideDisplay.Invert = invButton;
                        invBtn.layer = 5;
                        invTxtGO.layer = 5;
                        ColorBlock invCB = default(ColorBlock);
                        invCB.normalColor = Color.white * 0.7f;
                        invCB.highlightedColor = Color.white;
                        invCB.pressedColor = Color.black;
                        invCB.colorMultiplier = 1f;
                        invButton.colors = invCB;
                        invButton.onClick.AddListener(() =>
                        {
                            // Flips the override's Inverted flag and sets NetDirty, the same flag
                            // raised when Data changes through the input field.
                            priorityOverrideDisplay.Override.Inverted = !priorityOverrideDisplay.Override.Inverted;
                            priorityOverrideDisplay.Override.NetDirty = true;
                        });
                        invBtn.transform.SetParent(priorityOverrideDisplay.Root.transform);
                        invBtn.transform.localPosition = new Vector3(335f, -45f);
                        invBtn.transform.localRotation = Quaternion.identity;
                        invBtn.transform.localScale = Vector3.one;
                        invTxtGO.transform.SetParent(invBtn.transform);
                        invTxtGO.transform.localPosition = new Vector3(0f, 0f);
                        invTxtGO.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                        invTxtGO.transform.localScale = Vector3.one;
                        invImg.GetComponent<RectTransform>().anchoredPosition3D = invImg.transform.localPosition;
                        invImg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 26f);
                        invImg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 36f);
                        invImg.sprite = OrderSideBtnSprite;
                        invImg.type = Image.Type.Sliced;
                        invImg.color = Color.white;
                        invText.text = "!";
                        invText.color = Color.white;
                        invText.alignment = TextAnchor.MiddleCenter;
                        invText.font = PLGlobal.Instance.MainFont;
                        invText.resizeTextForBestFit = false;
                        invText.fontSize = 18;
                        invText.raycastTarget = false;

                        // Input Field UI Construction
                        if (flag2)
                        {
                            // The data input lies under the name at (-80, -40), 120 by 36. It is
                            // built hidden and shown only while the row is extended.
                            GameObject inputFieldGO = new GameObject("InputData");
                            GameObject inputFieldBGGO = new GameObject("InputDataBG");
                            Image inputFieldBG = inputFieldBGGO.AddComponent<Image>();
                            inputFieldBG.sprite = PLGlobal.Instance.TabFillSprite;
                            inputFieldBG.transform.SetParent(inputFieldGO.transform);
                            inputFieldBG.transform.localRotation = Quaternion.identity;
                            inputFieldBG.transform.localScale = Vector3.one;
                            inputFieldBG.transform.localPosition = Vector3.zero;
                            inputFieldBG.GetComponent<RectTransform>().anchoredPosition3D = inputFieldBG.transform.localPosition;
                            inputFieldBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 120f);
                            inputFieldBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 36f);
                            // A new GameObject starts with a plain Transform; adding a
                            // RectTransform turns it into a UI rect before the InputField is
                            // attached.
                            priorityOverrideDisplay.InputField = inputFieldGO.AddComponent<RectTransform>().gameObject.AddComponent<InputField>();
                            priorityOverrideDisplay.InputField.targetGraphic = inputFieldBG;
                            // ColorBlock is a struct, so the copy is edited and then written back;
                            // changing the copy alone would have no effect on the field.
                            ColorBlock inputCB = priorityOverrideDisplay.InputField.colors;
                            inputCB.normalColor = Color.white * 0.3f;
                            inputCB.highlightedColor = Color.white * 0.5f;
                            priorityOverrideDisplay.InputField.colors = inputCB;
                            GameObject inputFieldTextGO = new GameObject("InputDataText");
                            Text inputText = inputFieldTextGO.AddComponent<Text>();
                            inputText.transform.SetParent(priorityOverrideDisplay.InputField.transform);
                            inputText.transform.localRotation = Quaternion.identity;
                            inputText.transform.localScale = Vector3.one;
                            inputText.transform.localPosition = Vector3.zero;
                            inputText.GetComponent<RectTransform>().anchoredPosition3D = inputText.transform.localPosition;
                            inputText.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100f);
                            inputText.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 36f);
                            inputText.supportRichText = false;
                            priorityOverrideDisplay.InputField.transform.SetParent(priorityOverrideDisplay.Root.transform);
                            priorityOverrideDisplay.InputField.transform.localRotation = Quaternion.identity;
                            priorityOverrideDisplay.InputField.transform.localScale = Vector3.one;
                            priorityOverrideDisplay.InputField.transform.localPosition = new Vector3(-80f, -40f);
                            priorityOverrideDisplay.InputField.GetComponent<RectTransform>().anchoredPosition3D = priorityOverrideDisplay.InputField.transform.localPosition;
                            priorityOverrideDisplay.InputField.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 120f);
                            priorityOverrideDisplay.InputField.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 36f);
                            priorityOverrideDisplay.InputField.textComponent = inputText;
                            // Seeds the visible text with Data.ToString(). The "G" refill only
                            // happens when the row is opened through EditX.
                            inputText.text = priorityOverrideDisplay.Override.Data.ToString();
                            inputText.color = Color.white;
                            inputText.alignment = TextAnchor.MiddleLeft;
                            inputText.font = PLGlobal.Instance.MainFont;
                            inputText.resizeTextForBestFit = false;
                            inputText.fontSize = 28;
                            inputText.raycastTarget = true;
                            // Hidden at creation; the update branch shows it whenever Extended is
                            // set.
                            priorityOverrideDisplay.InputField.gameObject.SetActive(false);
                        }

                        GameObject delBtn = new GameObject();
                        Image delImg = delBtn.AddComponent<Image>();
                        GameObject delTxtGO = new GameObject();
                        Text delText = delTxtGO.AddComponent<Text>();
                        Button delButton = delBtn.AddComponent<Button>();
                        priorityOverrideDisplay.Delete = delButton;
                        // Delete is the only button drawn in red, both its image and its "-"
                        // glyph.
                        delButton.onClick.AddListener(() => { RemovePOD(priorityOverrideDisplay); });
                        delBtn.layer = 5;
                        delTxtGO.layer = 5;
                        ColorBlock delCB = default(ColorBlock);
                        delCB.normalColor = Color.white * 0.7f;
                        delCB.highlightedColor = Color.white;
                        delCB.pressedColor = Color.black;
                        delCB.colorMultiplier = 1f;
                        delButton.colors = delCB;
                        delBtn.transform.SetParent(priorityOverrideDisplay.Root.transform);
                        delBtn.transform.localPosition = new Vector3(230f, 0f);
                        delBtn.transform.localRotation = Quaternion.identity;
                        delBtn.transform.localScale = Vector3.one;
                        delTxtGO.transform.SetParent(delBtn.transform);
                        delTxtGO.transform.localPosition = new Vector3(0f, 0f);
                        delTxtGO.transform.localRotation = Quaternion.identity;
                        delTxtGO.transform.localScale = Vector3.one;
                        delImg.GetComponent<RectTransform>().anchoredPosition3D = delImg.transform.localPosition;
                        delImg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 26f);
                        delImg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 36f);
                        delImg.sprite = OrderSideBtnSprite;
                        delImg.type = Image.Type.Sliced;
                        delImg.color = Color.red;
                        delText.text = "-";
                        delText.color = Color.red;
                        delText.alignment = TextAnchor.MiddleCenter;
                        delText.font = PLGlobal.Instance.MainFont;
                        delText.resizeTextForBestFit = false;
                        delText.fontSize = 18;
                        delText.raycastTarget = false;

                        GameObject upBtn = new GameObject();
                        Image upImg = upBtn.AddComponent<Image>();
                        GameObject upTxtGO = new GameObject();
                        Text upText = upTxtGO.AddComponent<Text>();
                        Button upButton = upBtn.AddComponent<Button>();
                        priorityOverrideDisplay.Up = upButton;
                        // Up and Down hand the row to RaisePriority and LowerPriority. The update
                        // branch hides Up on the first row and Down on the last row.
                        upButton.onClick.AddListener(() => { RaisePriority(priorityOverrideDisplay); });
                        upBtn.layer = 5;
                        upTxtGO.layer = 5;
                        ColorBlock upCB = default(ColorBlock);
                        upCB.normalColor = Color.white * 0.7f;
                        upCB.highlightedColor = Color.white;
                        upCB.pressedColor = Color.black;
                        upCB.colorMultiplier = 1f;
                        upButton.colors = upCB;
                        upBtn.transform.SetParent(priorityOverrideDisplay.Root.transform);
                        upBtn.transform.localPosition = new Vector3(265f, 0f);
                        upBtn.transform.localRotation = Quaternion.identity;
                        upBtn.transform.localScale = Vector3.one;
                        upTxtGO.transform.SetParent(upBtn.transform);
                        upTxtGO.transform.localPosition = new Vector3(0f, 0f);
                        upTxtGO.transform.localRotation = Quaternion.identity;
                        upTxtGO.transform.localScale = Vector3.one;
                        upImg.GetComponent<RectTransform>().anchoredPosition3D = upImg.transform.localPosition;
                        upImg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 26f);
                        upImg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 36f);
                        upImg.sprite = OrderSideBtnSprite;
                        upImg.type = Image.Type.Sliced;
                        upImg.color = Color.white;
                        upText.text = "^";
                        upText.color = Color.white;
                        upText.alignment = TextAnchor.MiddleCenter;
                        upText.font = PLGlobal.Instance.MainFont;
                        upText.resizeTextForBestFit = false;
                        upText.fontSize = 18;
                        upText.raycastTarget = false;

                        GameObject downBtn = new GameObject();
                        Image downImg = downBtn.AddComponent<Image>();
                        GameObject downTxtGO = new GameObject();
                        Text downText = downTxtGO.AddComponent<Text>();
                        Button downButton = downBtn.AddComponent<Button>();
                        priorityOverrideDisplay.Down = downButton;
                        downButton.onClick.AddListener(() => { LowerPriority(priorityOverrideDisplay); });
                        downBtn.layer = 5;
                        downTxtGO.layer = 5;
                        ColorBlock downCB = default(ColorBlock);
                        downCB.normalColor = Color.white * 0.7f;
                        downCB.highlightedColor = Color.white;
                        downCB.pressedColor = Color.black;
                        downCB.colorMultiplier = 1f;
                        downButton.colors = downCB;
                        downBtn.transform.SetParent(priorityOverrideDisplay.Root.transform);
                        downBtn.transform.localPosition = new Vector3(300f, 0f);
                        downBtn.transform.localRotation = Quaternion.identity;
                        downBtn.transform.localScale = Vector3.one;
                        downTxtGO.transform.SetParent(downBtn.transform);
                        downTxtGO.transform.localPosition = new Vector3(0f, 0f);
                        // Turning the "^" glyph 180 degrees makes it point down.
                        downTxtGO.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
                        downTxtGO.transform.localScale = Vector3.one;
                        downImg.GetComponent<RectTransform>().anchoredPosition3D = downImg.transform.localPosition;
                        downImg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 26f);
                        downImg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 36f);
                        downImg.sprite = OrderSideBtnSprite;
                        downImg.type = Image.Type.Sliced;
                        downImg.color = Color.white;
                        downText.text = "^"; // Rotated down
                        downText.color = Color.white;
                        downText.alignment = TextAnchor.MiddleCenter;
                        downText.font = PLGlobal.Instance.MainFont;
                        downText.resizeTextForBestFit = false;
                        downText.fontSize = 18;
                        downText.raycastTarget = false;

                        // Registering the display lets the cull step treat it like any other row
                        // and destroy it once its override stops being visited.
                        allPDOverrideDisplays.Add(priorityOverrideDisplay);
                    }
                    else
                    {
                        // --- UPDATE ---
                        priorityOverrideDisplay.OverrideName.text = priorityOverrideDisplay.Override.GetName();
                        // Rows default to a dim tint of 0.6, which also scales alpha. The row kept
                        // in activeYPod from the previous call pulses at 0.8 + 0.2·sin(12t), which
                        // swings between 0.6 and 1.0 about every 0.52 seconds. Any other active
                        // override is shown at 0.9.
                        Color color = Color.white * 0.6f;

                        // activeYPod still holds the previous call's value here, because it is
                        // cleared and recomputed only in the layout pass further down.
                        if (priorityOverrideDisplay == activeYPod)
                            color = PLInGameUI.FromAlpha(Color.white * (0.8f + 0.2f * Mathf.Sin(Time.time * 12f)), 1f);
                        else if (priorityOverrideDisplay.Override.IsActive(selectedPlayer))
                            color = Color.white * 0.9f;

                        // Example with three rows: row 0 shows only Down, row 1 shows both, and
                        // row 2 shows only Up. Each also needs isPublic.
                        PLGlobal.SafeGameObjectSetActive(priorityOverrideDisplay.Up.gameObject, num3 > 0 && isPublic);
                        PLGlobal.SafeGameObjectSetActive(priorityOverrideDisplay.Down.gameObject, num3 < overrides.Count - 1 && isPublic);
                        PLGlobal.SafeGameObjectSetActive(priorityOverrideDisplay.Delete.gameObject, isPublic);
                        PLGlobal.SafeGameObjectSetActive(priorityOverrideDisplay.EditX.gameObject, isPublic);
                        priorityOverrideDisplay.OverrideName.color = color;

                        for (int m = 0; m < 5; m++)
                        {
                            // Fills the first Priority slots. A Priority of 3 fills slots 0 to 2
                            // and outlines 3 and 4; a value of 0 or below outlines all five, and 5
                            // or above fills all five.
                            if (m < priorityOverrideDisplay.Override.Priority)
                                PLGlobal.SafeSetSprite(priorityOverrideDisplay.PriorityImages[m], OrderFilledSprite);
                            else
                                PLGlobal.SafeSetSprite(priorityOverrideDisplay.PriorityImages[m], OrderOutlineSprite);

                            priorityOverrideDisplay.PriorityImages[m].color = color;
                        }

                        // The invert button follows only Extended.
                        PLGlobal.SafeGameObjectSetActive(priorityOverrideDisplay.Invert.gameObject, priorityOverrideDisplay.Extended);

                        if (flag2 && priorityOverrideDisplay.InputField != null)
                        {
                            int result;
                            // The field is parsed on every call. Text that is not a whole integer
                            // (empty, "-", "1.5") leaves Data alone, and an unchanged value does
                            // not raise NetDirty, so the flag is set only on a real edit.
                            if (int.TryParse(priorityOverrideDisplay.InputField.text, out result) && priorityOverrideDisplay.Override.Data != result)
                            {
                                priorityOverrideDisplay.Override.Data = result;
                                priorityOverrideDisplay.Override.NetDirty = true;
                            }
                            PLGlobal.SafeGameObjectSetActive(priorityOverrideDisplay.InputField.gameObject, priorityOverrideDisplay.Extended);
                        }
                    }

                    // Both new and refreshed displays are marked, so only displays whose override
                    // was not visited this pass reach the cull list.
                    processedPDOverrides.Add(priorityOverrideDisplay);
                    num3++;
                }
            }
        }
        else
        {
            PLGlobal.SafeGameObjectSetActive(PriorityOverrideRoot.gameObject, false);
            PLGlobal.SafeGameObjectSetActive(NewOverrideBtn.gameObject, false);
        }

        // Cull Unused
        foreach (PLTabMenu.PriorityOverrideDisplay pod2 in allPDOverrideDisplays)
        {
            // Gathered first and removed in a second loop, because removing from
            // allPDOverrideDisplays while enumerating it would throw InvalidOperationException.
            if (pod2 != null && !processedPDOverrides.Contains(pod2))
            {
                PDOverridesToDelete.Add(pod2);
            }
        }
        foreach (PLTabMenu.PriorityOverrideDisplay pod3 in PDOverridesToDelete)
        {
            // Destroying the root takes every child built for that row with it: labels, images,
            // buttons and the input field.
            UnityEngine.Object.Destroy(pod3.Root.gameObject);
            allPDOverrideDisplays.Remove(pod3);
        }

        // --- LAYOUT TRACKING & POSITIONING ---
        // Moves each display down by one step (two when extended) and remembers the first active one.
        float num = BASE_Y;
        // flag3 records whether an active override was found; num2 becomes the Y the line points
        // at, either that override's row or, failing that, the base row.
        bool flag3 = false;
        float num2 = 0f;
        // Cleared before the scan; if no override is active it stays null and the base row takes
        // over the highlight.
        activeYPod = null;

        // Checked again because the building pass may have been skipped. This pass reads the
        // override list in its current order, after any sorting above.
        if (selectedPlayer != null && selectedPlayer.GetAIData() != null)
        {
            AIPriority aiPriority2 = selectedPlayer.GetAIData().GetPriorityWithPriID(priID);
            if (aiPriority2 != null)
            {
                foreach (PLAIPriorityOverride override2 in aiPriority2.Overrides)
                {
                    if (override2 == null) continue;
                    PLTabMenu.PriorityOverrideDisplay priorityOverrideDisplay2 = GetPriorityOverrideDisplay(override2);
                    if (priorityOverrideDisplay2 == null) continue;

                    // Eases toward the slot with t = Clamp01(deltaTime * 10). At 60 fps t is about
                    // 0.17, closing a sixth of the gap each frame; a frame of 0.1 s or longer
                    // snaps straight to the slot.
                    priorityOverrideDisplay2.Root.transform.localPosition = Vector3.Lerp(priorityOverrideDisplay2.Root.transform.localPosition, new Vector3(0f, num), Mathf.Clamp01(Time.deltaTime * 10f));

                    // Only the first active override in list order is taken. Its current,
                    // mid-animation Y is used rather than its target, so the line follows the row
                    // as it slides.
                    if (!flag3 && priorityOverrideDisplay2.Override.IsActive(selectedPlayer))
                    {
                        flag3 = true;
                        num2 = priorityOverrideDisplay2.Root.transform.localPosition.y;
                        activeYPod = priorityOverrideDisplay2;
                    }
                    // Example: rows A, B (extended) and C get target Y values of -15, -60 and
                    // -150, because B reserves 90. The base row then goes to -195.
                    num -= STEP;
                    if (priorityOverrideDisplay2.Extended)
                        num -= STEP;
                }
            }
        }
        else
        {
            // A selected player that no longer resolves clears the selection, so the next call
            // starts with no player.
            OrdersListSelectedPlayerID = -1;
        }

        // Base Root Position
        if (BaseOverrideRoot != null)
        {
            // Placed at the next free slot below the last row; with no rows it sits at BASE_Y,
            // -15.
            BaseOverrideRoot.transform.localPosition = Vector3.Lerp(BaseOverrideRoot.transform.localPosition, new Vector3(0f, num), Mathf.Clamp01(Time.deltaTime * 10f));

            // With no active override, the line targets the base row instead.
            if (!flag3)
            {
                num2 = BaseOverrideRoot.transform.localPosition.y;
            }

            // The base row pulses like the active-row highlight when no override is active and
            // drops to 0.6 otherwise. Its five images fill up to
            // selectedPD.AIPriority.BasePriority and copy the label's colour.
            if (selectedPlayer != null && selectedPD != null)
            {
                if (!flag3)
                {
                    BaseOverrideText.color = PLInGameUI.FromAlpha(Color.white * (0.8f + 0.2f * Mathf.Sin(Time.time * 12f)), 1f);
                }
                else
                {
                    BaseOverrideText.color = Color.white * 0.6f;
                }

                for (int i = 0; i < 5; i++)
                {
                    if (i < selectedPD.AIPriority.BasePriority)
                        PLGlobal.SafeSetSprite(BaseOverrideImages[i], OrderFilledSprite);
                    else
                        PLGlobal.SafeSetSprite(BaseOverrideImages[i], OrderOutlineSprite);

                    BaseOverrideImages[i].color = BaseOverrideText.color;
                }
            }
        }


        // Line Drawing from the selected priority to the active entry
        if (OverrideLine != null && selectedPD != null && selectedPD.BG != null)
        {
            // num4 is +1 when the selected priority's background is above the target Y and -1 when
            // it is below. Mathf.Sign returns 1 for zero, so equal heights count as above.
            float num4 = Mathf.Sign(selectedPD.BG.transform.localPosition.y - num2);

            if (num4 < 0f)
            {
                // When the background lies below the target, the top tick moves 6 right and the
                // bottom tick 6 left.
                OverrideLineTopTransform.anchoredPosition3D = new Vector3(6f, 0f, 0f);
                OverrideLineBottomTransform.anchoredPosition3D = new Vector3(-6f, 0f, 0f);
            }
            else
            {
                OverrideLineTopTransform.anchoredPosition3D = Vector3.zero;
                OverrideLineBottomTransform.anchoredPosition3D = Vector3.zero;
            }


            // The line and both ticks share one pulsing colour from the same formula used for the
            // highlighted row.
            OverrideLine.color = PLInGameUI.FromAlpha(Color.white * (0.8f + 0.2f * Mathf.Sin(Time.time * 12f)), 1f);
            OverrideLineTop.color = OverrideLine.color;
            OverrideLineBottom.color = OverrideLine.color;
            // Length is the gap plus 25 toward the background. Example: target -60, background 40
            // gives num4 = +1 and length 125, centred at 2.5, so it spans -60 to 65. Target -60,
            // background -200 gives num4 = -1 and length 115, centred at -117.5, spanning -60 to
            // -175.
            float num5 = Mathf.Abs(num2 - selectedPD.BG.transform.localPosition.y) + 25f * num4;
            // The line is kept at the fixed x of XPOS and 4 units wide; only its centre Y and its
            // height change from call to call.
            OverrideLine.transform.localPosition = new Vector3(XPOS, num2 + 0.5f * (num5 * num4), 0f);
            OverrideLine.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num5);
            OverrideLine.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 4f);
        }

        // -------------- TOOLTIP HOVER HANDLER --------------
        if (NewOverrideMenu.activeSelf)
        {
            // Labels 0 to 7 show the plain order text. Index 8 and above get a suffix counted from
            // 1, so index 8 reads "(C1)" and index 9 reads "(C2)".
            for (int i = 0; i < CaptainsOrdersOverrideBtnText.Length; i++)
            {
                if (i <= 7)
                    PLGlobal.SafeLabelSetText(CaptainsOrdersOverrideBtnText[i], PLInGameUI.Instance.GetTextOfCaptainOrderID(i));
                else
                    PLGlobal.SafeLabelSetText(CaptainsOrdersOverrideBtnText[i], PLInGameUI.Instance.GetTextOfCaptainOrderID(i) + " (C" + (i - 7) + ")");
            }
            for (int i = 0; i < CustomEventOverrideBtnText.Length; i++)
            {
                // Custom-event labels come from the shared GetName with a null player argument.
                PLGlobal.SafeLabelSetText(CustomEventOverrideBtnText[i], PLAIPriorityOverride.GetName(EPriorityOverrideType.E_CUSTOM, i, null));
            }

            // Matches the hovered object against each label's parent button, with j tracking the
            // same index that was used to name it. All three lists are scanned, so every matching
            // label sets the large tooltip in turn.
            if (hoverGO != null)
            {
                int j = 0;
                foreach (Text txt in CaptainsOrdersOverrideBtnText)
                {
                    if (txt.transform.parent.gameObject == hoverGO)
                    {
                        PLInGameUI.SetTooltipLargeText(txt.text, PLAIPriorityOverride.GetTooltipTextForOverride(EPriorityOverrideType.E_CAPTAINS_ORDER, j, null));
                    }
                    j++;
                }
                j = 0;
                foreach (Text txt in CustomEventOverrideBtnText)
                {
                    if (txt.transform.parent.gameObject == hoverGO)
                    {
                        PLInGameUI.SetTooltipLargeText(txt.text, PLAIPriorityOverride.GetTooltipTextForOverride(EPriorityOverrideType.E_CUSTOM, j, null));
                    }
                    j++;
                }
                j = 0;
                // Alert-level labels are not rewritten in this method; only their tooltips are set
                // here.
                foreach (Text txt in AlertLevelOverrideBtnText)
                {
                    if (txt.transform.parent.gameObject == hoverGO)
                    {
                        PLInGameUI.SetTooltipLargeText(txt.text, PLAIPriorityOverride.GetTooltipTextForOverride(EPriorityOverrideType.E_ALERT_LEVEL, j, null));
                    }
                    j++;
                }
            }
        }
    }
}
