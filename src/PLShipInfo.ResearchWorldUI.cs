/*
 * Builds world-space Unity UI for two optional in-ship stations and stores the created Image, Text
 * and Button references in fields of this partial class. The first is a small locker panel with a
 * title and a process button that calls ClickAtomize. The second is a larger research panel with
 * two rows of six material-type icons, a progress area with two bars and two text lines, page
 * arrows that step ResearchChoicePage, a "no options" message, a description area and a button
 * that calls ClickResearch. Each panel's background is placed under worldUiCanvas by scaling a
 * scene anchor's local position and scale by 50. A missing locker anchor only skips the locker
 * block, while a missing research anchor returns before the research panel is built.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class PLShipInfo : PLShipInfoBase
{
	/// <summary>
	/// Needs worldUiCanvas to be assigned beforehand, since both blocks parent their root
	/// background to it. Each call creates new GameObjects and overwrites the stored references; it
	/// does not look for objects made by an earlier call.
	/// </summary>
	private void CreateResearchWorldUI()
	{
		if (ResearchLockerWorldRoot != null)
		{
			// The locker panel is built only when its scene anchor exists; the research panel
			// below does not depend on this block.
			ResearchLockerWorldRootBGObj = new GameObject("ResearchLockerWorldRootBG", typeof(Image));
			// SetParent keeps the world transform by default, so the local position, rotation and
			// scale are assigned only after parenting; every element in this method follows the
			// same order.
			ResearchLockerWorldRootBGObj.transform.SetParent(worldUiCanvas.gameObject.transform);
			// Dividing by 0.02 multiplies the anchor's local position by 50, the same factor used
			// for the scale two lines down. Example: an anchor at (1, 2, 0.5) puts the background
			// at (50, 100, 25).
			ResearchLockerWorldRootBGObj.transform.localPosition = ResearchLockerWorldRoot.transform.localPosition / 0.02f;
			ResearchLockerWorldRootBGObj.transform.localRotation = ResearchLockerWorldRoot.transform.localRotation;
			ResearchLockerWorldRootBGObj.transform.localScale = ResearchLockerWorldRoot.transform.localScale * 50f;
			// Layer 5 is Unity's built-in UI layer; every visible element created here is put on
			// it.
			ResearchLockerWorldRootBGObj.layer = 5;
			// Called only after the background has been parented and placed, so anything it reads
			// from the transform reflects the final placement.
			ResearchLockerWorldRoot_RoomArea = GetRoomAreaForTransform(ResearchLockerWorldRootBGObj.transform);
			Image lockerBG = ResearchLockerWorldRootBGObj.GetComponent<Image>();
			lockerBG.sprite = PLGlobal.Instance.TabFillSprite;
			// Sliced mode stretches the sprite's centre while keeping its borders at their
			// original size, so the 160 by 160 panel keeps clean edges.
			lockerBG.type = Image.Type.Sliced;
			lockerBG.color = new Color(0.5f, 1f, 0.5f, 0.1f);
			lockerBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 160f);
			lockerBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 160f);
			// Re-applies the position computed above after resizing. Each element in this method
			// is positioned, sized and then given the same position again.
			ResearchLockerWorldRootBGObj.transform.localPosition = ResearchLockerWorldRoot.transform.localPosition / 0.02f;
			// The title is a child of the locker background, so its offset (0, 30) is measured
			// from the background's centre and moves with it.
			GameObject lockerTitleObj = new GameObject("ResearchLockerTitle", typeof(Text));
			lockerTitleObj.transform.SetParent(lockerBG.transform);
			lockerTitleObj.transform.localPosition = new Vector3(0f, 30f, 0f);
			lockerTitleObj.transform.localRotation = Quaternion.identity;
			lockerTitleObj.transform.localScale = Vector3.one;
			lockerTitleObj.layer = 5;
			Text lockerTitle = lockerTitleObj.GetComponent<Text>();
			lockerTitle.font = PLGlobal.Instance.MainFont;
			lockerTitle.alignment = TextAnchor.MiddleCenter;
			// Best fit shrinks the text until it fits the 145 by 45 rect set below, never going
			// under size 8 or over size 30.
			lockerTitle.resizeTextForBestFit = true;
			lockerTitle.resizeTextMinSize = 8;
			lockerTitle.resizeTextMaxSize = 30;
			lockerTitle.color = Color.green;
			lockerTitle.text = "ATOMIZER";
			lockerTitle.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 145f);
			lockerTitle.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 45f);
			lockerTitleObj.transform.localPosition = new Vector3(0f, 30f, 0f);
			// The button sits 30 units below the panel centre, mirroring the title at +30. Each
			// element of the 160-unit-high panel therefore stays inside its ±80 bounds.
			GameObject processButtonObj = new GameObject("ResearchProcessLockerButton", typeof(Image), typeof(Button));
			processButtonObj.transform.SetParent(lockerBG.transform);
			processButtonObj.transform.localPosition = new Vector3(0f, -30f, 0f);
			processButtonObj.transform.localRotation = Quaternion.identity;
			processButtonObj.transform.localScale = Vector3.one;
			processButtonObj.layer = 5;
			ProcessLockerButton = processButtonObj.GetComponent<Button>();
			Image processButtonImage = processButtonObj.GetComponent<Image>();
			// ColorBlock is a struct, so it is copied, changed and assigned back; changing the
			// copy alone would have no effect. Color.green * 0.5 scales every channel, alpha
			// included, giving (0, 0.5, 0, 0.5).
			ColorBlock colors = ProcessLockerButton.colors;
			colors.normalColor = Color.green * 0.5f;
			ProcessLockerButton.colors = colors;
			processButtonImage.sprite = PLGlobal.Instance.TabFillSprite;
			processButtonImage.type = Image.Type.Sliced;
			processButtonImage.color = new Color(0f, 1f, 0f, 1f);
			processButtonImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 140f);
			processButtonImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
			processButtonObj.transform.localPosition = new Vector3(0f, -30f, 0f);
			// The label is a child of the button image, centred on it and given the same 140 by 50
			// size as the button.
			GameObject processTextObj = new GameObject("ResearchResearchButtonText", typeof(Text));
			processTextObj.transform.SetParent(processButtonImage.transform);
			processTextObj.transform.localPosition = new Vector3(0f, 0f, 0f);
			processTextObj.transform.localRotation = Quaternion.identity;
			processTextObj.transform.localScale = Vector3.one;
			processTextObj.layer = 5;
			// Kept in a field, unlike the locker title, so the label can be changed after
			// creation; it starts as "READY".
			ProcessButtonText = processTextObj.GetComponent<Text>();
			ProcessButtonText.font = PLGlobal.Instance.MainFont;
			ProcessButtonText.fontSize = 13;
			ProcessButtonText.alignment = TextAnchor.MiddleCenter;
			ProcessButtonText.color = Color.black;
			ProcessButtonText.text = "READY";
			// The anonymous delegate captures this instance, so each click calls ClickAtomize on
			// the ship whose UI was built here.
			ProcessLockerButton.onClick.AddListener(delegate
			{
				ClickAtomize();
			});
			ProcessButtonText.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 140f);
			ProcessButtonText.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
			processTextObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		// Returns early when there is no research anchor; any locker UI built above remains in
		// place.
		if (!(ResearchWorldRoot != null))
		{
			return;
		}
		// Uses the same mapping as the locker panel: anchor position multiplied by 50 and scale by
		// 50, all under worldUiCanvas.
		ResearchWorldRootBGObj = new GameObject("ResearchWorldRootBG", typeof(Image));
		ResearchWorldRootBGObj.transform.SetParent(worldUiCanvas.gameObject.transform);
		ResearchWorldRootBGObj.transform.localPosition = ResearchWorldRoot.transform.localPosition / 0.02f;
		ResearchWorldRootBGObj.transform.localRotation = ResearchWorldRoot.transform.localRotation;
		ResearchWorldRootBGObj.transform.localScale = ResearchWorldRoot.transform.localScale * 50f;
		ResearchWorldRootBGObj.layer = 5;
		ResearchWorldRoot_RoomArea = GetRoomAreaForTransform(ResearchWorldRootBGObj.transform);
		ResearchWorldRootBG = ResearchWorldRootBGObj.GetComponent<Image>();
		ResearchWorldRootBG.sprite = PLGlobal.Instance.TabFillSprite;
		ResearchWorldRootBG.type = Image.Type.Sliced;
		ResearchWorldRootBG.color = new Color(0.49411765f, 0.7490196f, 1f, 0.14117648f);
		// The large background does not take pointer hits itself; the buttons placed on it are the
		// clickable parts.
		ResearchWorldRootBG.raycastTarget = false;
		// 660 by 300 means child offsets run from -330 to 330 horizontally and -150 to 150
		// vertically. The top row at y = 126 therefore sits just inside the upper edge.
		ResearchWorldRootBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 660f);
		ResearchWorldRootBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 300f);
		ResearchWorldRootBGObj.transform.localPosition = ResearchWorldRoot.transform.localPosition / 0.02f;
		// Slot i of both arrays is paired with ResearchMaterialTypeSprites[i], so that sprite
		// array needs at least six entries.
		ResearchMaterialTypeCounters = new Text[6];
		ResearchMaterialTypeBGs = new Image[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject materialTypeBGObj = new GameObject("ResearchMaterialTypeBG", typeof(Image));
			materialTypeBGObj.transform.SetParent(ResearchWorldRootBGObj.transform);
			// x = 270 - (5 - i) * 65 spaces the icons 65 units apart and ends the row at 270.
			// Example: i = 0 gives -55, i = 1 gives 10, and i = 5 gives 270.
			materialTypeBGObj.transform.localPosition = new Vector3(270 - (5 - i) * 65, 126f, 0f);
			materialTypeBGObj.transform.localRotation = Quaternion.identity;
			materialTypeBGObj.transform.localScale = Vector3.one;
			materialTypeBGObj.layer = 5;
			ResearchMaterialTypeBGs[i] = materialTypeBGObj.GetComponent<Image>();
			ResearchMaterialTypeBGs[i].color = Color.white;
			ResearchMaterialTypeBGs[i].sprite = PLGlobal.Instance.ResearchMaterialTypeSprites[i];
			ResearchMaterialTypeBGs[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 32f);
			ResearchMaterialTypeBGs[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 32f);
			materialTypeBGObj.transform.localPosition = new Vector3(270 - (5 - i) * 65, 126f, 0f);
			GameObject materialTypeCounterObj = new GameObject("ResearchMaterialTypeCounter", typeof(Text));
			materialTypeCounterObj.transform.SetParent(materialTypeBGObj.transform);
			// Each counter sits 25 units right of its icon's centre. No text is assigned here, so
			// counters show nothing until one is written.
			materialTypeCounterObj.transform.localPosition = new Vector3(25f, 0f, 0f);
			materialTypeCounterObj.transform.localRotation = Quaternion.identity;
			materialTypeCounterObj.transform.localScale = Vector3.one;
			materialTypeCounterObj.layer = 5;
			ResearchMaterialTypeCounters[i] = materialTypeCounterObj.GetComponent<Text>();
			ResearchMaterialTypeCounters[i].font = PLGlobal.Instance.MainFont;
			ResearchMaterialTypeCounters[i].fontSize = 17;
			ResearchMaterialTypeCounters[i].color = Color.white;
			ResearchMaterialTypeCounters[i].alignment = TextAnchor.MiddleCenter;
		}
		// Grouping object with no UI component of its own. The progress bars and both in-progress
		// texts share it as parent, so activating or moving it affects all of them together.
		ResearchInProgressRoot = new GameObject("ResearchInProgressRoot");
		ResearchInProgressRoot.transform.SetParent(ResearchWorldRootBGObj.transform);
		ResearchInProgressRoot.transform.localPosition = new Vector3(0f, 0f, 0f);
		ResearchInProgressRoot.transform.localRotation = Quaternion.identity;
		ResearchInProgressRoot.transform.localScale = Vector3.one;
		// The grey background is 580 wide and centred, so its left edge is at x = -290 in the
		// root's space.
		GameObject progressBGObj = new GameObject("TalentResearchProgressBG", typeof(Image));
		progressBGObj.transform.SetParent(ResearchInProgressRoot.transform);
		progressBGObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		progressBGObj.transform.localRotation = Quaternion.identity;
		progressBGObj.transform.localScale = Vector3.one;
		progressBGObj.layer = 5;
		TalentResearchProgressBG = progressBGObj.GetComponent<Image>();
		TalentResearchProgressBG.sprite = PLGlobal.Instance.TabFillSprite;
		TalentResearchProgressBG.type = Image.Type.Sliced;
		TalentResearchProgressBG.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		TalentResearchProgressBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 580f);
		TalentResearchProgressBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 60f);
		progressBGObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		GameObject progressBarObj = new GameObject("TalentResearchProgressBar", typeof(Image));
		progressBarObj.transform.SetParent(progressBGObj.transform);
		// Placed at x = -290, the left edge of the 580-wide background.
		progressBarObj.transform.localPosition = new Vector3(290 * -1, 0f, 0f);
		progressBarObj.transform.localRotation = Quaternion.identity;
		progressBarObj.transform.localScale = Vector3.one;
		progressBarObj.layer = 5;
		TalentResearchProgressBar = progressBarObj.GetComponent<Image>();
		// The RectTransform is kept in a field alongside the Image.
		TalentResearchProgressBar_Rect = progressBarObj.GetComponent<RectTransform>();
		TalentResearchProgressBar.sprite = PLGlobal.Instance.TabFillSprite;
		TalentResearchProgressBar.type = Image.Type.Sliced;
		TalentResearchProgressBar.color = new Color(0.49411765f, 0.7490196f, 1f, 0.75f);
		TalentResearchProgressBar.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 580f);
		TalentResearchProgressBar.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 60f);
		// With the pivot at left-middle, the bar's left edge sits on its position at -290, so a
		// change of width grows or shrinks it to the right only. Example: a width of 290 would
		// cover the left half of the background.
		TalentResearchProgressBar.GetComponent<RectTransform>().pivot = new Vector2(0f, 0.5f);
		// Re-applied after the pivot change so the left edge stays at -290.
		progressBarObj.transform.localPosition = new Vector3(290 * -1, 0f, 0f);
		// Same geometry and left-edge pivot as the bar above. As a later sibling it is drawn on
		// top of that bar, in lighter grey at half alpha.
		GameObject progressBarMotionObj = new GameObject("TalentResearchProgressBarMotion", typeof(Image));
		progressBarMotionObj.transform.SetParent(progressBGObj.transform);
		progressBarMotionObj.transform.localPosition = new Vector3(290 * -1, 0f, 0f);
		progressBarMotionObj.transform.localRotation = Quaternion.identity;
		progressBarMotionObj.transform.localScale = Vector3.one;
		progressBarMotionObj.layer = 5;
		TalentResearchProgressBarMotion = progressBarMotionObj.GetComponent<Image>();
		// Kept in a field alongside the Image, as with the bar above.
		TalentResearchProgressBarMotion_Rect = progressBarMotionObj.GetComponent<RectTransform>();
		TalentResearchProgressBarMotion.sprite = PLGlobal.Instance.TabFillSprite;
		TalentResearchProgressBarMotion.type = Image.Type.Sliced;
		TalentResearchProgressBarMotion.color = new Color(0.8f, 0.8f, 0.8f, 0.5f);
		TalentResearchProgressBarMotion.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 580f);
		TalentResearchProgressBarMotion.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 60f);
		TalentResearchProgressBarMotion.GetComponent<RectTransform>().pivot = new Vector2(0f, 0.5f);
		progressBarMotionObj.transform.localPosition = new Vector3(290 * -1, 0f, 0f);
		// Text added last to the group, so it draws over both bars. The Shadow component adds a
		// drop shadow that keeps the white text readable over them.
		GameObject inProgressTextObj = new GameObject("ResearchInProgressText", typeof(Text), typeof(Shadow));
		inProgressTextObj.transform.SetParent(ResearchInProgressRoot.transform);
		inProgressTextObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		inProgressTextObj.transform.localRotation = Quaternion.identity;
		inProgressTextObj.transform.localScale = Vector3.one;
		inProgressTextObj.layer = 5;
		ResearchInProgressText = inProgressTextObj.GetComponent<Text>();
		ResearchInProgressText.font = PLGlobal.Instance.MainFont;
		ResearchInProgressText.alignment = TextAnchor.MiddleCenter;
		ResearchInProgressText.resizeTextForBestFit = true;
		ResearchInProgressText.resizeTextMinSize = 8;
		ResearchInProgressText.resizeTextMaxSize = 30;
		ResearchInProgressText.color = Color.white;
		// Starts empty; nothing here fills it.
		ResearchInProgressText.text = string.Empty;
		ResearchInProgressText.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 450f);
		ResearchInProgressText.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 45f);
		inProgressTextObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		// At y = -70 this line sits below the 60-high bar, whose lower edge is at -30. It uses a
		// blue tint and a smaller best-fit maximum of 20.
		GameObject inProgressTextBelowObj = new GameObject("ResearchInProgressTextBelow", typeof(Text));
		inProgressTextBelowObj.transform.SetParent(ResearchInProgressRoot.transform);
		inProgressTextBelowObj.transform.localPosition = new Vector3(0f, -70f, 0f);
		inProgressTextBelowObj.transform.localRotation = Quaternion.identity;
		inProgressTextBelowObj.transform.localScale = Vector3.one;
		inProgressTextBelowObj.layer = 5;
		ResearchInProgressTextBelow = inProgressTextBelowObj.GetComponent<Text>();
		ResearchInProgressTextBelow.font = PLGlobal.Instance.MainFont;
		ResearchInProgressTextBelow.alignment = TextAnchor.MiddleCenter;
		ResearchInProgressTextBelow.resizeTextForBestFit = true;
		ResearchInProgressTextBelow.resizeTextMinSize = 8;
		ResearchInProgressTextBelow.resizeTextMaxSize = 20;
		ResearchInProgressTextBelow.color = new Color(0.43529412f, 0.627451f, 0.8156863f);
		ResearchInProgressTextBelow.text = string.Empty;
		ResearchInProgressTextBelow.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 450f);
		ResearchInProgressTextBelow.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 45f);
		inProgressTextBelowObj.transform.localPosition = new Vector3(0f, -70f, 0f);
		// Unlike the other elements, the Text component is taken before parenting. The label is
		// placed at x = -250, midway between the left arrow at -290 and the right arrow at -210 on
		// the top row.
		GameObject pageLabelObj = new GameObject("ResearchChoice_PageLabel", typeof(Text));
		ResearchChoice_PageLabel = pageLabelObj.GetComponent<Text>();
		ResearchChoice_PageLabel.font = PLGlobal.Instance.MainFont;
		ResearchChoice_PageLabel.transform.SetParent(ResearchWorldRootBGObj.transform);
		ResearchChoice_PageLabel.alignment = TextAnchor.MiddleCenter;
		ResearchChoice_PageLabel.transform.localPosition = new Vector3(-250f, 126f, 0f);
		ResearchChoice_PageLabel.transform.localRotation = Quaternion.identity;
		ResearchChoice_PageLabel.transform.localScale = Vector3.one;
		ResearchChoice_PageLabel.gameObject.layer = 5;
		// Pointer hits are disabled so the 80-wide label does not block clicks.
		ResearchChoice_PageLabel.raycastTarget = false;
		ResearchChoice_PageLabel.resizeTextForBestFit = true;
		ResearchChoice_PageLabel.resizeTextMinSize = 8;
		ResearchChoice_PageLabel.resizeTextMaxSize = 18;
		ResearchChoice_PageLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 80f);
		ResearchChoice_PageLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 25f);
		ResearchChoice_PageLabel.transform.localPosition = new Vector3(-250f, 126f, 0f);
		// Both arrows are 32 by 32 icons on the top row. Their listeners only change
		// ResearchChoicePage by one and do no bounds check of their own.
		GameObject leftArrowObj = new GameObject("ResearchChoice_Left", typeof(Image), typeof(Button));
		ResearchChoice_Left = leftArrowObj.GetComponent<Button>();
		Image leftArrowImage = leftArrowObj.GetComponent<Image>();
		leftArrowImage.sprite = PLGlobal.Instance.LeftArrowSprite;
		ResearchChoice_Left.transform.SetParent(ResearchWorldRootBGObj.transform);
		ResearchChoice_Left.transform.localPosition = new Vector3(-290f, 126f, 0f);
		ResearchChoice_Left.transform.localRotation = Quaternion.identity;
		ResearchChoice_Left.transform.localScale = Vector3.one;
		ResearchChoice_Left.gameObject.layer = 5;
		ResearchChoice_Left.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 32f);
		ResearchChoice_Left.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 32f);
		ResearchChoice_Left.transform.localPosition = new Vector3(-290f, 126f, 0f);
		ResearchChoice_Left.onClick.AddListener(delegate
		{
			ResearchChoicePage--;
		});
		// Mirrors the left arrow at x = -210, with the opposite step on click.
		GameObject rightArrowObj = new GameObject("ResearchChoice_Right", typeof(Image), typeof(Button));
		ResearchChoice_Right = rightArrowObj.GetComponent<Button>();
		Image rightArrowImage = rightArrowObj.GetComponent<Image>();
		rightArrowImage.sprite = PLGlobal.Instance.RightArrowSprite;
		ResearchChoice_Right.transform.SetParent(ResearchWorldRootBGObj.transform);
		ResearchChoice_Right.transform.localPosition = new Vector3(-210f, 126f, 0f);
		ResearchChoice_Right.transform.localRotation = Quaternion.identity;
		ResearchChoice_Right.transform.localScale = Vector3.one;
		ResearchChoice_Right.gameObject.layer = 5;
		ResearchChoice_Right.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 32f);
		ResearchChoice_Right.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 32f);
		ResearchChoice_Right.transform.localPosition = new Vector3(-210f, 126f, 0f);
		ResearchChoice_Right.onClick.AddListener(delegate
		{
			ResearchChoicePage++;
		});
		// The right panel is centred at (120, -5) and is 380 by 230, so it spans x -70 to 310 and
		// y -120 to 110 in the main panel's space.
		GameObject rightBGObj = new GameObject("ResearchRightBG", typeof(Image));
		rightBGObj.transform.SetParent(ResearchWorldRootBGObj.transform);
		rightBGObj.transform.localPosition = new Vector3(120f, -5f, 0f);
		rightBGObj.transform.localRotation = Quaternion.identity;
		rightBGObj.transform.localScale = Vector3.one;
		rightBGObj.layer = 5;
		ResearchRightBG = rightBGObj.GetComponent<Image>();
		ResearchRightBG.sprite = PLGlobal.Instance.TabFillSprite;
		ResearchRightBG.type = Image.Type.Sliced;
		ResearchRightBG.color = new Color(0.2f, 1f, 0.6f, 0.25f);
		ResearchRightBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 380f);
		ResearchRightBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 230f);
		rightBGObj.transform.localPosition = new Vector3(120f, -5f, 0f);
		// Second set of six icons, indexed like the top row and using the same sprites.
		SelectedTalent_ResearchMaterialTypeBGs = new Image[6];
		SelectedTalent_ResearchMaterialTypeText = new Text[6];
		for (int j = 0; j < 6; j++)
		{
			GameObject selectedMaterialTypeBGObj = new GameObject("ResearchMaterialTypeBG", typeof(Image));
			selectedMaterialTypeBGObj.transform.SetParent(ResearchRightBG.transform);
			// Same formula as the top row, but relative to the right panel, so each offset adds to
			// (120, -5). Example: j = 0 lands at (65, 121) in the main panel's space.
			selectedMaterialTypeBGObj.transform.localPosition = new Vector3(270 - (5 - j) * 65, 126f, 0f);
			selectedMaterialTypeBGObj.transform.localRotation = Quaternion.identity;
			selectedMaterialTypeBGObj.transform.localScale = Vector3.one;
			selectedMaterialTypeBGObj.layer = 5;
			SelectedTalent_ResearchMaterialTypeBGs[j] = selectedMaterialTypeBGObj.GetComponent<Image>();
			SelectedTalent_ResearchMaterialTypeBGs[j].color = Color.white;
			SelectedTalent_ResearchMaterialTypeBGs[j].sprite = PLGlobal.Instance.ResearchMaterialTypeSprites[j];
			SelectedTalent_ResearchMaterialTypeBGs[j].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 32f);
			SelectedTalent_ResearchMaterialTypeBGs[j].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 32f);
			selectedMaterialTypeBGObj.transform.localPosition = new Vector3(270 - (5 - j) * 65, 126f, 0f);
			GameObject selectedMaterialTypeTextObj = new GameObject("ResearchMaterialTypeCounter", typeof(Text));
			selectedMaterialTypeTextObj.transform.SetParent(selectedMaterialTypeBGObj.transform);
			selectedMaterialTypeTextObj.transform.localPosition = new Vector3(25f, 0f, 0f);
			selectedMaterialTypeTextObj.transform.localRotation = Quaternion.identity;
			selectedMaterialTypeTextObj.transform.localScale = Vector3.one;
			selectedMaterialTypeTextObj.layer = 5;
			SelectedTalent_ResearchMaterialTypeText[j] = selectedMaterialTypeTextObj.GetComponent<Text>();
			SelectedTalent_ResearchMaterialTypeText[j].font = PLGlobal.Instance.MainFont;
			SelectedTalent_ResearchMaterialTypeText[j].fontSize = 17;
			// Black text, where the top-row counters use white.
			SelectedTalent_ResearchMaterialTypeText[j].color = Color.black;
			SelectedTalent_ResearchMaterialTypeText[j].alignment = TextAnchor.MiddleCenter;
		}
		// Centred on the main panel with a fixed size of 15, so this text does not shrink to fit
		// its 350 by 50 rect.
		GameObject noOptionsTextObj = new GameObject("ResearchNoOptionsText", typeof(Text));
		noOptionsTextObj.transform.SetParent(ResearchWorldRootBGObj.transform);
		noOptionsTextObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		noOptionsTextObj.transform.localRotation = Quaternion.identity;
		noOptionsTextObj.transform.localScale = Vector3.one;
		noOptionsTextObj.layer = 5;
		ResearchNoOptionsText = noOptionsTextObj.GetComponent<Text>();
		ResearchNoOptionsText.font = PLGlobal.Instance.MainFont;
		ResearchNoOptionsText.fontSize = 15;
		ResearchNoOptionsText.alignment = TextAnchor.MiddleCenter;
		ResearchNoOptionsText.color = Color.white;
		ResearchNoOptionsText.text = "Load Research Samples into the Atomizer to discover and research new talents";
		ResearchNoOptionsText.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 350f);
		ResearchNoOptionsText.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
		noOptionsTextObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		// The description sits in the right panel's upper area at y = +25. No text is set here,
		// and best fit keeps future text between sizes 8 and 20.
		GameObject descObj = new GameObject("ResearchDesc", typeof(Text));
		descObj.transform.SetParent(ResearchRightBG.transform);
		descObj.transform.localPosition = new Vector3(0f, 25f, 0f);
		descObj.transform.localRotation = Quaternion.identity;
		descObj.transform.localScale = Vector3.one;
		descObj.layer = 5;
		ResearchDesc = descObj.GetComponent<Text>();
		ResearchDesc.font = PLGlobal.Instance.MainFont;
		ResearchDesc.resizeTextForBestFit = true;
		ResearchDesc.resizeTextMinSize = 8;
		ResearchDesc.resizeTextMaxSize = 20;
		ResearchDesc.color = Color.white;
		ResearchDesc.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 320f);
		ResearchDesc.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150f);
		descObj.transform.localPosition = new Vector3(0f, 25f, 0f);
		// Placed at (100, -75) in the right panel, in its lower-right area below the description.
		GameObject researchButtonObj = new GameObject("ResearchButton", typeof(Image), typeof(Button));
		researchButtonObj.transform.SetParent(ResearchRightBG.transform);
		researchButtonObj.transform.localPosition = new Vector3(100f, -75f, 0f);
		researchButtonObj.transform.localRotation = Quaternion.identity;
		researchButtonObj.transform.localScale = Vector3.one;
		researchButtonObj.layer = 5;
		ResearchButton = researchButtonObj.GetComponent<Button>();
		Image researchButtonImage = researchButtonObj.GetComponent<Image>();
		// Registering the listener before the colours are changed has no effect on either; the two
		// steps are independent.
		ResearchButton.onClick.AddListener(delegate
		{
			ClickResearch();
		});
		ColorBlock colors2 = ResearchButton.colors;
		// Same struct copy-and-assign as the locker button. Color.gray * 0.5 gives (0.25, 0.25,
		// 0.25, 0.5).
		colors2.normalColor = Color.gray * 0.5f;
		ResearchButton.colors = colors2;
		researchButtonImage.sprite = PLGlobal.Instance.TabFillSprite;
		researchButtonImage.type = Image.Type.Sliced;
		researchButtonImage.color = new Color(0.5f, 0.5f, 1f, 1f);
		researchButtonImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 140f);
		researchButtonImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
		researchButtonObj.transform.localPosition = new Vector3(100f, -75f, 0f);
		GameObject researchButtonTextObj = new GameObject("ResearchResearchButtonText", typeof(Text));
		researchButtonTextObj.transform.SetParent(researchButtonImage.transform);
		researchButtonTextObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		researchButtonTextObj.transform.localRotation = Quaternion.identity;
		researchButtonTextObj.transform.localScale = Vector3.one;
		researchButtonTextObj.layer = 5;
		// Held only in a local variable, unlike ProcessButtonText. After this method returns, the
		// "RESEARCH" label can be reached only through the object hierarchy.
		Text researchButtonText = researchButtonTextObj.GetComponent<Text>();
		researchButtonText.font = PLGlobal.Instance.MainFont;
		researchButtonText.fontSize = 13;
		researchButtonText.alignment = TextAnchor.MiddleCenter;
		researchButtonText.color = Color.white;
		researchButtonText.text = "RESEARCH";
		researchButtonText.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 140f);
		researchButtonText.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
		researchButtonTextObj.transform.localPosition = new Vector3(0f, 0f, 0f);
	}
}
