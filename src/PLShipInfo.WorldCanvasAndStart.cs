/*
 * Builds a ship's start-up state in Unity. Start clears abandoned ships' start-up switches,
 * collects fake walls, and parents copies of the warp effect and warp blocker under the exterior.
 * It records the defaults of the warp particle systems and gathers interior lights, renderers and
 * audio. It tags turret stations with ambience and builds the path network, then gathers exterior
 * renderers. When the static interior exists, it calls CreateShipWorldUICanvas, which builds the
 * world-space comms dialogue (backgrounds, texts, close button, page arrows, outlines and glitch
 * strips) in code. CollisionShieldShouldBeActive links the collision shield to start-up switch 2.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class PLShipInfo : PLShipInfoBase
{
	/// <summary>
	/// Builds the dialogue UI only when DialogueWorldRoot_Text is set, and parents it to
	/// InteriorStatic, so Start calls it only after checking that InteriorStatic exists. It also
	/// reads DialogueWorldRoot_Choices and the first local pawn camera without checks, so both must
	/// exist by then. It fills the DialogueTextBG, DialogueChoiceBG, DialogueChoiceBG_Timer,
	/// DialogueGlitchImages, DialogueTitle, DialogueText, DialogueTextRight and page-control
	/// fields.
	/// </summary>
	private void CreateShipWorldUICanvas()
	{
		if (!(DialogueWorldRoot_Text == null))
		{
			GameObject canvasObj = new GameObject("ShipWorldUICanvas", typeof(Canvas), typeof(CanvasScaler), typeof(PLGraphicRaycaster), typeof(OVRRaycaster), typeof(PLInputManagerSwitcher));
			canvasObj.transform.SetParent(InteriorStatic.transform);
			canvasObj.transform.localPosition = Vector3.zero;
			canvasObj.transform.localRotation = Quaternion.identity;
			// A 0.02 scale lets the UI be laid out in pixel-like units: 600 canvas units come out
			// as 12 units in the interior's space.
			canvasObj.transform.localScale = Vector3.one * 0.02f;
			// Layer 5 is Unity's built-in UI layer; every object made here is put on it.
			canvasObj.layer = 5;
			worldUiCanvas = canvasObj.GetComponent<Canvas>();
			worldUiCanvas.sortingOrder = 1;
			PLGraphicRaycaster graphicRaycaster = canvasObj.GetComponent<PLGraphicRaycaster>();
			OVRRaycaster ovrRaycaster = canvasObj.GetComponent<OVRRaycaster>();
			// Neither raycaster lets 2D or 3D objects block hits, so interior geometry does not
			// stop clicks on the dialogue.
			ovrRaycaster.blockingObjects = UnityEngine.UI.GraphicRaycaster.BlockingObjects.None;
			graphicRaycaster.blockingObjects = UnityEngine.UI.GraphicRaycaster.BlockingObjects.None;
			worldUiCanvas.worldCamera = PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0];
			// The instrument and salvage UIs are built after the canvas is stored in
			// worldUiCanvas, so they can use it.
			CreateShipInstUIs();
			CreateSalvageOpUIs();
			GameObject dialogueBGObj = new GameObject("DialogueBG", typeof(Image));
			dialogueBGObj.transform.SetParent(canvasObj.transform);
			// Dividing by the canvas scale turns the anchor's local position into canvas units: a
			// local x of 1 becomes 50. That places the background at the anchor's spot, assuming
			// the anchor shares the canvas's parent space.
			dialogueBGObj.transform.localPosition = DialogueWorldRoot_Text.transform.localPosition / 0.02f;
			dialogueBGObj.transform.localRotation = DialogueWorldRoot_Text.transform.localRotation;
			// Multiplying by 50 cancels the canvas's 0.02 scale (0.02 × 50 = 1), so the background
			// keeps the anchor's own scale.
			dialogueBGObj.transform.localScale = DialogueWorldRoot_Text.transform.localScale * 50f;
			dialogueBGObj.layer = 5;
			DialogueTextBG = dialogueBGObj.GetComponent<Image>();
			DialogueTextBG.sprite = PLGlobal.Instance.TabFillSprite;
			DialogueTextBG.type = Image.Type.Sliced;
			DialogueTextBG.color = new Color(0.5f, 0.5f, 1f, 0.1f);
			DialogueTextBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 600f);
			DialogueTextBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 300f);
			dialogueBGObj.transform.localPosition = DialogueWorldRoot_Text.transform.localPosition / 0.02f;
			GameObject closeCommsObj = new GameObject("CloseCommsBtnGO", typeof(Image), typeof(Button));
			Button comp2 = closeCommsObj.GetComponent<Button>();
			Image closeCommsImage = closeCommsObj.GetComponent<Image>();
			closeCommsImage.sprite = PLGlobal.Instance.CloseCommsSprite;
			// The close button is a child of the text background, so it moves and scales with it;
			// (280, 182) is measured from the background's centre.
			comp2.transform.SetParent(DialogueTextBG.transform);
			comp2.transform.localPosition = new Vector3(280f, 182f, 0f);
			comp2.transform.localRotation = Quaternion.identity;
			comp2.transform.localScale = Vector3.one;
			comp2.gameObject.layer = 5;
			ColorBlock colors = comp2.colors;
			colors.normalColor = Color.gray;
			comp2.colors = colors;
			comp2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 32f);
			comp2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 32f);
			comp2.transform.localPosition = new Vector3(280f, 182f, 0f);
			// Clicking the close button calls SelectHailTarget with a null target and this ship.
			comp2.onClick.AddListener(delegate
			{
				PLCommsScreen.SelectHailTarget(null, this);
			});
			DialogueChoiceBGObj = new GameObject("DialogueChoiceBG", typeof(Image));
			DialogueChoiceBGObj.transform.SetParent(canvasObj.transform);
			// The choice background uses the same divide-by-0.02 and multiply-by-50 mapping as the
			// text background, but anchored on DialogueWorldRoot_Choices.
			DialogueChoiceBGObj.transform.localPosition = DialogueWorldRoot_Choices.transform.localPosition / 0.02f;
			DialogueChoiceBGObj.transform.localRotation = DialogueWorldRoot_Choices.transform.localRotation;
			DialogueChoiceBGObj.transform.localScale = DialogueWorldRoot_Choices.transform.localScale * 50f;
			DialogueChoiceBGObj.layer = 5;
			DialogueChoiceBG = DialogueChoiceBGObj.GetComponent<Image>();
			DialogueChoiceBG.sprite = PLGlobal.Instance.TabFillSprite;
			DialogueChoiceBG.type = Image.Type.Sliced;
			DialogueChoiceBG.color = new Color(0.5f, 0.5f, 1f, 0.1f);
			DialogueChoiceBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 600f);
			DialogueChoiceBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 300f);
			DialogueChoiceBGObj.transform.localPosition = DialogueWorldRoot_Choices.transform.localPosition / 0.02f;
			GameObject timerObj = new GameObject("DialogueChoiceBGTimer", typeof(Image));
			timerObj.transform.SetParent(DialogueChoiceBGObj.transform);
			timerObj.transform.localPosition = Vector3.one;
			timerObj.transform.localRotation = Quaternion.identity;
			timerObj.transform.localScale = Vector3.one;
			timerObj.layer = 5;
			DialogueChoiceBG_Timer = timerObj.GetComponent<Image>();
			DialogueChoiceBG_Timer.sprite = PLGlobal.Instance.DialogueChoiceBG_Timer;
			DialogueChoiceBG_Timer.type = Image.Type.Filled;
			// A red radial fill over the choice background; code that changes fillAmount can use
			// it as a countdown ring.
			DialogueChoiceBG_Timer.fillMethod = Image.FillMethod.Radial360;
			DialogueChoiceBG_Timer.fillOrigin = 3;
			DialogueChoiceBG_Timer.color = new Color(1f, 0f, 0f, 1f);
			DialogueChoiceBG_Timer.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 600f);
			DialogueChoiceBG_Timer.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 300f);
			timerObj.transform.localPosition = Vector3.one;
			// Four outline layers are added to each background, at z offsets 4, -6, -12 and -18
			// with falling strength values (0.3, 0.05, 0.05, 0.02).
			CreateOutlineObject(DialogueChoiceBG.transform, PLGlobal.Instance.OutlineSprite, new Vector3(0f, 0f, 4f), 0.3f);
			CreateOutlineObject(DialogueChoiceBG.transform, PLGlobal.Instance.OutlineSprite, new Vector3(0f, 0f, -6f), 0.05f);
			CreateOutlineObject(DialogueChoiceBG.transform, PLGlobal.Instance.OutlineSprite, new Vector3(0f, 0f, -12f), 0.05f);
			CreateOutlineObject(DialogueChoiceBG.transform, PLGlobal.Instance.OutlineSprite, new Vector3(0f, 0f, -18f), 0.02f);
			CreateOutlineObject(DialogueTextBG.transform, PLGlobal.Instance.OutlineSprite, new Vector3(0f, 0f, 4f), 0.3f);
			CreateOutlineObject(DialogueTextBG.transform, PLGlobal.Instance.OutlineSprite, new Vector3(0f, 0f, -6f), 0.05f);
			CreateOutlineObject(DialogueTextBG.transform, PLGlobal.Instance.OutlineSprite, new Vector3(0f, 0f, -12f), 0.05f);
			CreateOutlineObject(DialogueTextBG.transform, PLGlobal.Instance.OutlineSprite, new Vector3(0f, 0f, -18f), 0.02f);
			// Eight glitch strips are made. Indices 0–3 go under the text background and 4–7 under
			// the choice background, so code using DialogueGlitchImages must keep that split.
			DialogueGlitchImages = new Image[8];
			for (int i = 0; i < 8; i++)
			{
				GameObject glitchObj = new GameObject("dialogueGlitch", typeof(Image));
				Image glitchImage = glitchObj.GetComponent<Image>();
				if (i < 4)
				{
					glitchObj.transform.SetParent(DialogueTextBG.transform);
				}
				else
				{
					glitchObj.transform.SetParent(DialogueChoiceBG.transform);
				}
				glitchObj.transform.localPosition = new Vector3(0f, 0f, 5f);
				glitchObj.transform.localRotation = Quaternion.identity;
				glitchObj.transform.localScale = Vector3.one;
				glitchObj.layer = 5;
				glitchImage.sprite = PLGlobal.Instance.TabShadowSprite;
				glitchImage.type = Image.Type.Sliced;
				glitchImage.color = new Color(0.5f, 0.5f, 1f, 0.1f);
				glitchImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 600f);
				// Each strip gets a random height between 70 and 190 units, so strip sizes differ
				// from one build to the next.
				glitchImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, UnityEngine.Random.Range(70f, 190f));
				glitchObj.transform.localPosition = new Vector3(0f, 0f, 5f);
				DialogueGlitchImages[i] = glitchImage;
			}
			// The title, body and right-hand texts are children of the text background, so they
			// share its position, rotation and scale.
			GameObject titleObj = new GameObject("DialogueTitle", typeof(Text));
			titleObj.transform.SetParent(dialogueBGObj.transform);
			titleObj.transform.localPosition = new Vector3(20f, 0f, 0f);
			titleObj.transform.localRotation = Quaternion.identity;
			titleObj.transform.localScale = Vector3.one;
			titleObj.layer = 5;
			DialogueTitle = titleObj.GetComponent<Text>();
			DialogueTitle.font = PLGlobal.Instance.MainFont;
			DialogueTitle.alignment = TextAnchor.UpperLeft;
			// The title shrinks to fit its 620×400 box, up to a font size of 28. The two body
			// texts instead use a fixed size of 12 and may overflow their boxes vertically.
			DialogueTitle.resizeTextForBestFit = true;
			DialogueTitle.resizeTextMaxSize = 28;
			DialogueTitle.color = Color.white * 0.75f;
			// The title does not receive raycasts, so it does not block clicks on the close button
			// under it.
			DialogueTitle.raycastTarget = false;
			DialogueTitle.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 620f);
			DialogueTitle.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 400f);
			titleObj.transform.localPosition = new Vector3(20f, 0f, 0f);
			DialogueTitle.text = string.Empty;
			GameObject textRightObj = new GameObject("DialogueTextRight", typeof(Text));
			textRightObj.transform.SetParent(dialogueBGObj.transform);
			textRightObj.transform.localPosition = new Vector3(0f, 0f, 0f);
			textRightObj.transform.localRotation = Quaternion.identity;
			textRightObj.transform.localScale = Vector3.one;
			textRightObj.layer = 5;
			DialogueTextRight = textRightObj.GetComponent<Text>();
			DialogueTextRight.font = PLGlobal.Instance.MainFont;
			// The right-aligned text and DialogueText share the same 500×250 box and only differ
			// in alignment, so they can show two columns in one area.
			DialogueTextRight.alignment = TextAnchor.LowerRight;
			DialogueTextRight.resizeTextForBestFit = false;
			DialogueTextRight.fontSize = 12;
			DialogueTextRight.color = Color.white * 0.8f;
			DialogueTextRight.verticalOverflow = VerticalWrapMode.Overflow;
			DialogueTextRight.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 500f);
			DialogueTextRight.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 250f);
			textRightObj.transform.localPosition = new Vector3(0f, 0f, 0f);
			DialogueTextRight.text = string.Empty;
			GameObject textObj = new GameObject("DialogueText", typeof(Text));
			textObj.transform.SetParent(dialogueBGObj.transform);
			textObj.transform.localPosition = new Vector3(0f, 0f, 0f);
			textObj.transform.localRotation = Quaternion.identity;
			textObj.transform.localScale = Vector3.one;
			textObj.layer = 5;
			DialogueText = textObj.GetComponent<Text>();
			DialogueText.font = PLGlobal.Instance.MainFont;
			DialogueText.alignment = TextAnchor.LowerLeft;
			DialogueText.resizeTextForBestFit = false;
			DialogueText.fontSize = 12;
			DialogueText.color = Color.white * 0.8f;
			DialogueText.verticalOverflow = VerticalWrapMode.Overflow;
			DialogueText.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 500f);
			DialogueText.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 250f);
			textObj.transform.SetParent(dialogueBGObj.transform);
			textObj.transform.localPosition = new Vector3(0f, 0f, 0f);
			DialogueText.text = string.Empty;
			// The page label and its two arrows sit on the choice background at height 110. The
			// arrows are 40 units left and right of the centred label.
			GameObject pageLabelObj = new GameObject("DialogueChoice_PageLabel", typeof(Text));
			DialogueChoice_PageLabel = pageLabelObj.GetComponent<Text>();
			DialogueChoice_PageLabel.font = PLGlobal.Instance.MainFont;
			DialogueChoice_PageLabel.transform.SetParent(DialogueChoiceBG.transform);
			DialogueChoice_PageLabel.alignment = TextAnchor.MiddleCenter;
			DialogueChoice_PageLabel.transform.localPosition = new Vector3(0f, 110f, 0f);
			DialogueChoice_PageLabel.transform.localRotation = Quaternion.identity;
			DialogueChoice_PageLabel.transform.localScale = Vector3.one;
			DialogueChoice_PageLabel.gameObject.layer = 5;
			DialogueChoice_PageLabel.resizeTextForBestFit = true;
			DialogueChoice_PageLabel.resizeTextMinSize = 8;
			DialogueChoice_PageLabel.resizeTextMaxSize = 18;
			DialogueChoice_PageLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 80f);
			DialogueChoice_PageLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 25f);
			DialogueChoice_PageLabel.transform.localPosition = new Vector3(0f, 110f, 0f);
			GameObject leftObj = new GameObject("DialogueChoice_Left", typeof(Image), typeof(Button));
			DialogueChoice_Left = leftObj.GetComponent<Button>();
			Image leftImage = leftObj.GetComponent<Image>();
			leftImage.sprite = PLGlobal.Instance.LeftArrowSprite;
			DialogueChoice_Left.transform.SetParent(DialogueChoiceBG.transform);
			DialogueChoice_Left.transform.localPosition = new Vector3(-40f, 110f, 0f);
			DialogueChoice_Left.transform.localRotation = Quaternion.identity;
			DialogueChoice_Left.transform.localScale = Vector3.one;
			DialogueChoice_Left.gameObject.layer = 5;
			DialogueChoice_Left.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 32f);
			DialogueChoice_Left.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 32f);
			DialogueChoice_Left.transform.localPosition = new Vector3(-40f, 110f, 0f);
			// Each arrow click only moves DialogueChoicePage by one. Whatever reads that field
			// decides how the page is shown.
			DialogueChoice_Left.onClick.AddListener(delegate
			{
				DialogueChoicePage--;
			});
			GameObject rightObj = new GameObject("DialogueChoice_Right", typeof(Image), typeof(Button));
			DialogueChoice_Right = rightObj.GetComponent<Button>();
			Image rightImage = rightObj.GetComponent<Image>();
			rightImage.sprite = PLGlobal.Instance.RightArrowSprite;
			DialogueChoice_Right.transform.SetParent(DialogueChoiceBG.transform);
			DialogueChoice_Right.transform.localPosition = new Vector3(40f, 110f, 0f);
			DialogueChoice_Right.transform.localRotation = Quaternion.identity;
			DialogueChoice_Right.transform.localScale = Vector3.one;
			DialogueChoice_Right.gameObject.layer = 5;
			DialogueChoice_Right.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 32f);
			DialogueChoice_Right.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 32f);
			DialogueChoice_Right.transform.localPosition = new Vector3(40f, 110f, 0f);
			DialogueChoice_Right.onClick.AddListener(delegate
			{
				DialogueChoicePage++;
			});
			// The research UI is created last, after the dialogue objects exist.
			CreateResearchWorldUI();
		}
	}

	/// <summary>
	/// Runs after base.Start(). Each block checks the root it uses, so a ship that has only some of
	/// InteriorStatic, InteriorDynamic and Exterior still starts.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		WarpObjectChildRenderers = null;
		ShipOSIsBooted = true;
		WarpDriveIsPrimed = true;
		CrewControlEnabled = true;
		SensorDishRotation = Quaternion.identity;
		// Black multiplied by 0 gives a fully transparent colour, so the warp effect starts
		// invisible.
		WarpObjectCurColor = Color.black * 0f;
		// An abandoned ship starts at step 0 with its first three switches off. Switch 2 is the
		// one CollisionShieldShouldBeActive reads.
		if (Abandoned)
		{
			StartupStepIndex = 0;
			if (StartupSwitchBoard != null)
			{
				StartupSwitchBoard.SetStatus(0, value: false);
				StartupSwitchBoard.SetStatus(1, value: false);
				StartupSwitchBoard.SetStatus(2, value: false);
			}
		}
		if (InteriorStatic != null)
		{
			// Fake walls are gathered from both interior roots into one list; the list is added
			// to, not cleared, here.
			m_FakeWalls.AddRange(InteriorStatic.GetComponentsInChildren<PLFakeWall>());
		}
		if (InteriorDynamic != null)
		{
			m_FakeWalls.AddRange(InteriorDynamic.GetComponentsInChildren<PLFakeWall>());
		}
		if (StartupSwitchBoard != null)
		{
			StartupSwitchBoard.MyShipInfo = this;
		}
		LastIsCursorOverAtomizerTime = 0;
		if (Exterior != null)
		{
			// The warp effect and warp blocker are copies of shared prefabs, so each ship owns its
			// own instances.
			WarpObject = UnityEngine.Object.Instantiate(PLGlobal.Instance.ShipWarpEffectGO);
			WarpBlocker = UnityEngine.Object.Instantiate(PLGlobal.Instance.ShipWarpBlockerEffectGO);
			// Setting transform.parent keeps the world transform. The prefab's local scale is
			// saved and restored so the effect keeps its authored size under the exterior's scale.
			Vector3 localScale = WarpObject.transform.localScale;
			WarpObject.transform.parent = Exterior.transform;
			WarpObject.transform.localPosition = Vector3.zero;
			WarpObject.transform.localRotation = Quaternion.identity;
			WarpObject.transform.localScale = localScale;
			Vector3 blockerScale = WarpBlocker.transform.localScale;
			WarpBlocker.transform.parent = Exterior.transform;
			WarpBlocker.transform.localPosition = Vector3.zero;
			WarpBlocker.transform.localRotation = Quaternion.identity;
			WarpBlocker.transform.localScale = blockerScale;
			// Inactive particle systems are included. Their emission rate and start colour are
			// stored in arrays that share WarpPSs's index, so WarpPSEmissionRateDefault[i] belongs
			// to WarpPSs[i].
			WarpPSs = WarpObject.GetComponentsInChildren<ParticleSystem>(includeInactive: true);
			WarpPSEmissionRateDefault = new float[WarpPSs.Length];
			WarpPSColorDefault = new Color[WarpPSs.Length];
			int psIndex = 0;
			ParticleSystem[] warpPSs = WarpPSs;
			foreach (ParticleSystem particleSystem in warpPSs)
			{
				WarpPSEmissionRateDefault[psIndex] = particleSystem.emissionRate;
				WarpPSColorDefault[psIndex] = particleSystem.startColor;
				psIndex++;
			}
		}
		if (InteriorStatic != null)
		{
			// Exterior and InteriorDynamic are activated here without their own null checks, so
			// this block expects them to exist whenever InteriorStatic does.
			InteriorStatic.SetActive(value: true);
			Exterior.SetActive(value: true);
			InteriorDynamic.SetActive(value: true);
			ReactorInstance = InteriorStatic.GetComponentInChildren<PLReactorInstance>();
			// When the static interior has no reactor, the dynamic interior is searched next; the
			// cloaking panel uses the same fallback.
			if (ReactorInstance == null)
			{
				ReactorInstance = InteriorDynamic.GetComponentInChildren<PLReactorInstance>();
			}
			CloakingPanel = InteriorStatic.GetComponentInChildren<PLCloakingSystemPanel>();
			if (CloakingPanel == null)
			{
				CloakingPanel = InteriorDynamic.GetComponentInChildren<PLCloakingSystemPanel>();
			}
			ResearchLockerFrame = ResearchLockerAnimator.GetComponentInParent<MeshRenderer>();
			// The dialogue canvas is built here, after the reactor and cloaking lookups and before
			// lights are gathered.
			CreateShipWorldUICanvas();
			Lockers = InteriorStatic.GetComponentsInChildren<PLLocker>();
			// Lights tagged StatusLight or AlarmLight are left out, so only ordinary lighting goes
			// into InteriorShipLights.
			InteriorShipLights.Clear();
			Light[] lights = InteriorStatic.GetComponentsInChildren<Light>();
			foreach (Light light in lights)
			{
				if (!light.CompareTag("StatusLight") && !light.CompareTag("AlarmLight"))
				{
					InteriorShipLights.Add(light);
				}
			}
			if (InteriorDynamic != null)
			{
				lights = InteriorDynamic.GetComponentsInChildren<Light>();
				foreach (Light light2 in lights)
				{
					if (!light2.CompareTag("StatusLight") && !light2.CompareTag("AlarmLight"))
					{
						InteriorShipLights.Add(light2);
					}
				}
			}
			// These three arrays share InteriorShipLights' index and length, so the list must not
			// change without resizing them.
			AllInteriorShipLightIntensities = new float[InteriorShipLights.Count];
			AllInteriorShipLightColors = new Color[InteriorShipLights.Count];
			AllInteriorShipLightModIntensities = new float[InteriorShipLights.Count];
			MeshRenderer[] interiorMeshRenderers = InteriorStatic.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer interiorRenderer in interiorMeshRenderers)
			{
				InteriorRenderers.Add(interiorRenderer);
			}
			MyAudioSources = InteriorStatic.GetComponentsInChildren<AudioSource>();
			int lightIndex = 0;
			// foreach visits the list in index order, so lightIndex always matches the current
			// light when it reads intensity and colour.
			foreach (Light interiorShipLight in InteriorShipLights)
			{
				// Every gathered interior light gets the same culling mask before its settings are
				// recorded.
				interiorShipLight.cullingMask = -4722690;
				AllInteriorShipLightIntensities[lightIndex] = InteriorShipLights[lightIndex].intensity;
				AllInteriorShipLightColors[lightIndex] = InteriorShipLights[lightIndex].color;
				lightIndex++;
				// Only lights that are active and have no PLDisableLight are registered with
				// AddDLI, flagged as ship lights with a minimum quality level of -1.
				if (interiorShipLight.gameObject.activeSelf && interiorShipLight.gameObject.GetComponent<PLDisableLight>() == null)
				{
					PLGameStatic.Instance.AddDLI(new DisableLightInfo
					{
						light = interiorShipLight,
						minQualityLevel = -1,
						isOnShip = true
					});
				}
			}
			// Every light's intensity modifier starts at 0.
			for (int k = 0; k < InteriorShipLights.Count; k++)
			{
				AllInteriorShipLightModIntensities[k] = 0f;
			}
			foreach (Transform regularTurretStationTransform in WeaponsSystem.RegularTurretStationTransforms)
			{
				if (regularTurretStationTransform != null)
				{
					// AddMissingComponent reuses an existing PLAmbientSFXControl when there is
					// one, so each station keeps a single control; null stations are skipped.
					NGUITools.AddMissingComponent<PLAmbientSFXControl>(regularTurretStationTransform.gameObject).Event = "ship_generic_internal_ambience_weapons_turret";
				}
			}
			foreach (Transform mainTurretStationTransform in WeaponsSystem.MainTurretStationTransform)
			{
				if (mainTurretStationTransform != null)
				{
					NGUITools.AddMissingComponent<PLAmbientSFXControl>(mainTurretStationTransform.gameObject).Event = "ship_generic_internal_ambience_weapons_turret";
				}
			}
			if (ShipPathNetwork != null)
			{
				// The ship is linked to its path network before BuildIfNecessary runs.
				ShipPathNetwork.OptionalShipInfo = this;
				ShipPathNetwork.BuildIfNecessary();
			}
		}
		if (Exterior != null)
		{
			// The search includes inactive objects, but only active objects are kept. Renderers
			// named "Warp" and those whose parent is named "Targeting" are left out.
			MeshRenderer[] exteriorMeshRenderers = Exterior.GetComponentsInChildren<MeshRenderer>(includeInactive: true);
			foreach (MeshRenderer meshRenderer in exteriorMeshRenderers)
			{
				if (meshRenderer.gameObject.activeSelf && meshRenderer.gameObject.name != "Warp" && meshRenderer.gameObject.transform.parent.gameObject.name != "Targeting")
				{
					ExteriorRenderers.Add(meshRenderer);
				}
			}
		}
		if (InteriorStatic != null)
		{
			// ShowInterior runs last, after all interior and exterior renderers and lights are
			// collected.
			ShowInterior();
		}
	}

	public override bool CollisionShieldShouldBeActive()
	{
		// The shield needs the base condition. If the ship has a switchboard, switch 2 must also
		// be on. For example, an abandoned ship with a switchboard has switch 2 set off in Start,
		// so this returns false until that switch is turned on. A ship with no switchboard relies
		// on the base result alone.
		return base.CollisionShieldShouldBeActive() && (StartupSwitchBoard == null || StartupSwitchBoard.GetLateStatus(2));
	}
}
