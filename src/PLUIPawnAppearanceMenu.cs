/*
 * Runs a character-appearance editor: a world-space canvas on layer 7 shows a live preview pawn,
 * built from a hidden preview player, next to tabbed grids of thumbnail buttons for faces, hair,
 * accessories and facial hair. Each Update settles tab state and markers. It then calls
 * HandlePreviewPawn, which lazily creates the preview player and pawn, loads appearance from saved
 * options or copies it from MenuTarget, and rebuilds the active tab's buttons and thumbnails.
 * Buttons and colour pickers write into the preview player's custom pawn data. Most of these edits
 * take effect only within a frame of LastCanEditFrame, which HandlePreviewPawn refreshes while
 * editing is allowed. Edited data flows back into saved options or into MenuTarget, and race and
 * gender changes are also sent as RPCs to the master client.
 */
using System.Collections.Generic;
using AdvancedColorPicker;
using Photon;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Published as the static Instance and kept across scene loads. Enter and Exit set the
/// initialisation flag, so each opening reloads appearance data before the pawn is spawned.
/// </summary>
public class PLUIPawnAppearanceMenu : PLUIMenu
{
	/// <summary>
	/// Sets Instance in Awake, which runs earlier than Start, so lookups do not have to wait for
	/// the rest of setup.
	/// </summary>
	private void Awake()
	{
		PLUIPawnAppearanceMenu.Instance = this;
	}

	public override void Start()
	{
		base.Start();
		// The hair-preview material is retinted with the live hair colour in Update and drawn on
		// hair, facial hair and eyebrow thumbnails, so it is a separate instance.
		this.customLightingMat = new Material(Shader.Find("Custom/CustomLightingShader"));
		this.customLightingMat_HairPreview = new Material(Shader.Find("Custom/CustomLightingShader"));
		// Selects the LIGHTING_OFF shader variant, the same variant HandlePreviewPawn forces on
		// every preview pawn material.
		this.customLightingMat.DisableKeyword("LIGHTING_ON");
		this.customLightingMat.EnableKeyword("LIGHTING_OFF");
		this.customLightingMat_HairPreview.DisableKeyword("LIGHTING_ON");
		this.customLightingMat_HairPreview.EnableKeyword("LIGHTING_OFF");
		this.MyCanvas = base.GetComponentInChildren<Canvas>(true);
		// A culling mask of 128 equals 1 << 7, so the preview camera renders only layer 7. The
		// canvas, its children and the preview pawn are all moved onto that layer.
		this.PreviewAppearanceCamera.cullingMask = 128;
		// The menu survives scene loads. The preview pawn and preview player are given the same
		// treatment when they are created.
		Object.DontDestroyOnLoad(base.gameObject);
		// The pickers report into the preview player's data. The lip picker is wired here too, but
		// its handler writes only for non-male previews.
		this.HairColorPicker.OnColorChanged.AddListener(new UnityAction<Color>(this.HairColorChanged));
		this.LipColorPicker.OnColorChanged.AddListener(new UnityAction<Color>(this.LipColorChanged));
		this.EyeColorPicker.OnColorChanged.AddListener(new UnityAction<Color>(this.EyeColorChanged));
		this.MyCanvas.gameObject.layer = 7;
		// Needed because setting a GameObject's layer does not change the layers of its children.
		this.ChangeLayerOfChildren(this.MyCanvas.transform);
		// The pawn starts turned 180 degrees about Y. RotateLeft and RotateRight step this offset,
		// and HandlePreviewPawn combines it with the canvas rotation.
		this.PreviewPawnRotationOffset = Quaternion.Euler(0f, 180f, 0f);
		// The raycaster is optional. When it is present, it blocks on the same layer-7 mask.
		OVRRaycaster component = this.MyCanvas.GetComponent<OVRRaycaster>();
		if (component != null)
		{
			component.SetBlockingLayerMask(128);
		}
		// Both colour blocks are built once here. Every frame, Update gives each tab button one
		// block or the other according to TabIndex.
		this.InactiveTabButtonColors.normalColor = Color.gray * 0.8f;
		this.InactiveTabButtonColors.highlightedColor = Color.white * 0.8f;
		this.InactiveTabButtonColors.colorMultiplier = 1f;
		this.ActiveTabButtonColors.normalColor = Color.white * 0.8f;
		this.ActiveTabButtonColors.highlightedColor = Color.white;
		this.ActiveTabButtonColors.colorMultiplier = 1f;
		// All new-item markers start hidden. Update re-evaluates them at most every two seconds
		// once a preview pawn and player exist. NewItemVisuals needs at least four entries.
		PLGlobal.SafeGameObjectSetActive(this.NewItemVisuals[0], false);
		PLGlobal.SafeGameObjectSetActive(this.NewItemVisuals[1], false);
		PLGlobal.SafeGameObjectSetActive(this.NewItemVisuals[2], false);
		PLGlobal.SafeGameObjectSetActive(this.NewItemVisuals[3], false);
		PLGlobal.SafeGameObjectSetActive(this.HumanMale_NewItemVisual, false);
		PLGlobal.SafeGameObjectSetActive(this.HumanFemale_NewItemVisual, false);
		PLGlobal.SafeGameObjectSetActive(this.Sylvassi_NewItemVisual, false);
		PLGlobal.SafeGameObjectSetActive(this.Robot_NewItemVisual, false);
	}

	/// <summary>
	/// Depth-first walk: every descendant of parent ends up on layer 7, but parent itself is not
	/// changed here.
	/// </summary>
	private void ChangeLayerOfChildren(Transform parent)
	{
		foreach (Transform transform in parent)
		{
			transform.gameObject.layer = 7;
			this.ChangeLayerOfChildren(transform);
		}
	}

	/// <summary>
	/// Converts the 0–1 channels to 0–255 integers in slots 9–11, which
	/// UpdateUIFromCurrentSettingsIfNecessary divides by 255 to restore the picker. Example: r =
	/// 0.2 becomes RoundToInt(51.0) = 51. The change is dropped unless HandlePreviewPawn allowed
	/// editing in this frame or the previous one.
	/// </summary>
	public void HairColorChanged(Color color)
	{
		if (Time.frameCount - this.LastCanEditFrame < 2 && this.PreviewPlayer != null && this.PreviewPlayer.GetCurrentCustomPawnData() != null)
		{
			this.PreviewPlayer.GetCurrentCustomPawnData().SetData(Mathf.RoundToInt(color.r * 255f), 9, true);
			this.PreviewPlayer.GetCurrentCustomPawnData().SetData(Mathf.RoundToInt(color.g * 255f), 10, true);
			this.PreviewPlayer.GetCurrentCustomPawnData().SetData(Mathf.RoundToInt(color.b * 255f), 11, true);
		}
	}

	/// <summary>
	/// Same conversion and frame check as the hair handler, but into slots 23–25, which are read
	/// back into EyeColorPicker.
	/// </summary>
	public void EyeColorChanged(Color color)
	{
		if (Time.frameCount - this.LastCanEditFrame < 2 && this.PreviewPlayer != null && this.PreviewPlayer.GetCurrentCustomPawnData() != null)
		{
			this.PreviewPlayer.GetCurrentCustomPawnData().SetData(Mathf.RoundToInt(color.r * 255f), 23, true);
			this.PreviewPlayer.GetCurrentCustomPawnData().SetData(Mathf.RoundToInt(color.g * 255f), 24, true);
			this.PreviewPlayer.GetCurrentCustomPawnData().SetData(Mathf.RoundToInt(color.b * 255f), 25, true);
		}
	}

	/// <summary>
	/// Writes slots 17–19, and only for a non-male preview. This is the same condition under which
	/// HandlePreviewPawn shows LipColorPicker.
	/// </summary>
	public void LipColorChanged(Color color)
	{
		if (this.PreviewPlayer != null && this.PreviewPlayer.GetCurrentCustomPawnData() != null && !this.PreviewPlayer.Gender_IsMale)
		{
			this.PreviewPlayer.GetCurrentCustomPawnData().SetData(Mathf.RoundToInt(color.r * 255f), 17, true);
			this.PreviewPlayer.GetCurrentCustomPawnData().SetData(Mathf.RoundToInt(color.g * 255f), 18, true);
			this.PreviewPlayer.GetCurrentCustomPawnData().SetData(Mathf.RoundToInt(color.b * 255f), 19, true);
		}
	}

	/// <summary>
	/// After the data is randomized, clearing the setup flag and resyncing at once makes the
	/// pickers show the new colours. All thumbnails are reset because they still show the old
	/// features. Integer Random.Range excludes its upper bound, so FactionID becomes 0–3.
	/// </summary>
	public void ClickRandomize()
	{
		if (Time.frameCount - this.LastCanEditFrame < 2 && this.PreviewPlayer != null && this.PreviewPawn.CustomPawn != null)
		{
			this.PreviewPlayer.RandomizeCustomPawnData(this.PreviewPawn.CustomPawn, this.PreviewPlayer.GetCurrentCustomPawnData(), true);
			this.UIHasBeenSetupForCurrentPlayer = false;
			this.UpdateUIFromCurrentSettingsIfNecessary();
			this.ThumbnailRenderer.ResetAllThumbnails();
			this.PreviewPlayer.FactionID = Random.Range(0, 4);
		}
	}

	/// <summary>
	/// There is no bound here. Update hides NextPageBtn once the last page is reached, and OpenTab
	/// resets the index to 0.
	/// </summary>
	public void ClickNextPage()
	{
		this.ThumbnailPageIndex++;
	}

	/// <summary>
	/// Update hides PrevPageBtn on page 0, so the UI cannot push the index below zero.
	/// </summary>
	public void ClickPrevPage()
	{
		this.ThumbnailPageIndex--;
	}

	/// <summary>
	/// Makes the next HandlePreviewPawn reload appearance data and the pickers resync, then places
	/// the canvas in front of the viewer.
	/// </summary>
	public override void Enter()
	{
		base.Enter();
		this.UIHasBeenSetupForCurrentPlayer = false;
		this.shouldRunInitOnPlayerData = true;
		this.ResetMenuOrientation();
	}

	/// <summary>
	/// Clearing MenuTarget lets the next Update see a target change and destroy the preview pawn,
	/// so it is rebuilt for whichever target is set next.
	/// </summary>
	public override void Exit()
	{
		base.Exit();
		this.shouldRunInitOnPlayerData = true;
		this.MenuTarget = null;
	}

	public void ClickClose()
	{
		PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
	}

	/// <summary>
	/// Puts the canvas at CanvasCameraOffset in the center eye anchor's local space and copies the
	/// anchor's rotation. The preview pawn follows the canvas every frame.
	/// </summary>
	public void ResetMenuOrientation()
	{
		this.MyCanvas.transform.position = PLCameraSystem.GetCenterEyeAnchor().TransformPoint(this.CanvasCameraOffset);
		this.MyCanvas.transform.rotation = PLCameraSystem.GetCenterEyeAnchor().rotation;
	}

	/// <summary>
	/// Widens the FOV for narrow screens. Aspect ratios of 1.4 or more give 50, and smaller ones
	/// add up to 90 more. Example: 4:3 is about 1.333, giving 50 + 0.067 * 90 ≈ 56. An aspect of
	/// 0.5 gives 50 + 0.9 * 90 = 131.
	/// </summary>
	public float GetTargetFOVForMenu()
	{
		// The float cast stops integer division from truncating the aspect ratio.
		float num = Screen.width / (float)Screen.height;
		if (num < 1.4f)
		{
			float num2 = 1.4f - num;
			return 50f + Mathf.Clamp01(num2) * 90f;
		}
		return 50f;
	}

	/// <summary>
	/// Returns true at the first entry that is available, belongs to this pawn cosmetic type and is
	/// not yet opened in PLGameProgressManager. Returns false for an empty list. Update uses it for
	/// the race markers.
	/// </summary>
	public bool AreNewItemsAvailableForType(int pawnCosmeticType)
	{
		List<UnlockInfo_Internal> unlockInfo = this.UnlockCosmeticManager.GetUnlockInfo();
		foreach (UnlockInfo_Internal unlockInfo_Internal in unlockInfo)
		{
			if (unlockInfo_Internal != null && unlockInfo_Internal.Data.IsAvailable && unlockInfo_Internal.PawnType == pawnCosmeticType && !PLGameProgressManager.Instance.IsCosmeticItemOpened(pawnCosmeticType, unlockInfo_Internal.CosmeticType, unlockInfo_Internal.CosmeticID))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same scan, narrowed to one cosmetic category by comparing the enum as an int. It drives the
	/// per-tab NewItemVisuals.
	/// </summary>
	public bool AreNewItemsAvailableForType(int pawnCosmeticType, UnlockCosmeticType cosmeticType)
	{
		List<UnlockInfo_Internal> unlockInfo = this.UnlockCosmeticManager.GetUnlockInfo();
		foreach (UnlockInfo_Internal unlockInfo_Internal in unlockInfo)
		{
			if (unlockInfo_Internal != null && unlockInfo_Internal.Data.IsAvailable && unlockInfo_Internal.PawnType == pawnCosmeticType && unlockInfo_Internal.CosmeticType == (int)cosmeticType && !PLGameProgressManager.Instance.IsCosmeticItemOpened(pawnCosmeticType, unlockInfo_Internal.CosmeticType, unlockInfo_Internal.CosmeticID))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Order matters here. Target changes and tab state are settled first. HandlePreviewPawn then
	/// rebuilds buttons and stamps LastFrameProcessed_IgnorePagination, and only after that are the
	/// page buttons computed from those stamps.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		if (this.Visuals.activeSelf)
		{
			// Faction preview controls appear only while no PLServer instance exists.
			PLGlobal.SafeGameObjectSetActive(this.FactionPreviewRoot, PLServer.Instance == null);
			if (this.PreviewPlayer != null && this.PreviewPawn != null && this.PreviewPawn.CustomPawn != null)
			{
				// Keeps the hair-preview material tinted with the live hair colour. Its texture is
				// copied once from the pawn body's material and then kept while it is non-null.
				this.customLightingMat_HairPreview.color = this.PreviewPawn.CustomPawn.HairColor;
				if (this.PreviewPawn.MySkinnedMeshRenderer != null && this.customLightingMat_HairPreview.mainTexture == null)
				{
					this.customLightingMat_HairPreview.mainTexture = this.PreviewPawn.MySkinnedMeshRenderer.material.mainTexture;
				}
			}
		}
		// A new MenuTarget invalidates the preview pawn. Object.Destroy takes effect at the end of
		// the frame, after which HandlePreviewPawn sees null and spawns a replacement.
		if (this.cachedMenuTarget != this.MenuTarget)
		{
			this.cachedMenuTarget = this.MenuTarget;
			if (this.PreviewPawn != null)
			{
				Object.Destroy(this.PreviewPawn.gameObject);
			}
		}
		// These checks scan the whole unlock list, so they run at most every two seconds. A race
		// marker is shown only for pawn types other than the one being previewed.
		if (this.PreviewPawn != null && this.PreviewPlayer != null && Time.time - this.LastNewItemVisualsUpdateTime > 2f)
		{
			this.LastNewItemVisualsUpdateTime = Time.time;
			PLGlobal.SafeGameObjectSetActive(this.NewItemVisuals[0], this.AreNewItemsAvailableForType(this.PreviewPlayer.GetPawnCosmeticType(), UnlockCosmeticType.E_FACE));
			PLGlobal.SafeGameObjectSetActive(this.NewItemVisuals[1], this.AreNewItemsAvailableForType(this.PreviewPlayer.GetPawnCosmeticType(), UnlockCosmeticType.E_HAIR));
			PLGlobal.SafeGameObjectSetActive(this.NewItemVisuals[2], this.AreNewItemsAvailableForType(this.PreviewPlayer.GetPawnCosmeticType(), UnlockCosmeticType.E_ACCESSORY));
			PLGlobal.SafeGameObjectSetActive(this.NewItemVisuals[3], this.AreNewItemsAvailableForType(this.PreviewPlayer.GetPawnCosmeticType(), UnlockCosmeticType.E_FACIAL_HAIR));
			PLGlobal.SafeGameObjectSetActive(this.HumanMale_NewItemVisual, this.PreviewPlayer.GetPawnCosmeticType() != 0 && this.AreNewItemsAvailableForType(0));
			PLGlobal.SafeGameObjectSetActive(this.HumanFemale_NewItemVisual, this.PreviewPlayer.GetPawnCosmeticType() != 1 && this.AreNewItemsAvailableForType(1));
			PLGlobal.SafeGameObjectSetActive(this.Sylvassi_NewItemVisual, this.PreviewPlayer.GetPawnCosmeticType() != 2 && this.AreNewItemsAvailableForType(2));
			PLGlobal.SafeGameObjectSetActive(this.Robot_NewItemVisual, this.PreviewPlayer.GetPawnCosmeticType() != 3 && this.AreNewItemsAvailableForType(3));
		}
		// Only the tab matching TabIndex is active, and SetActive is called only when the state
		// changes. TabButtons needs at least as many entries as Tabs.
		for (int i = 0; i < this.Tabs.Length; i++)
		{
			if (this.TabIndex == i)
			{
				if (!this.Tabs[i].activeSelf)
				{
					this.Tabs[i].SetActive(true);
				}
				this.TabButtons[i].colors = this.ActiveTabButtonColors;
			}
			else
			{
				if (this.Tabs[i].activeSelf)
				{
					this.Tabs[i].SetActive(false);
				}
				this.TabButtons[i].colors = this.InactiveTabButtonColors;
			}
			// Tab button 2 (hair) and tab button 4 (accessory) show only for RaceID 0 or 1. Tab
			// button 3 (facial hair) shows only for a male with RaceID 0. Other tab buttons are
			// left as they are.
			if (this.PreviewPlayer != null)
			{
				switch (i)
				{
				case 2:
					PLGlobal.SafeGameObjectSetActive(this.TabButtons[i].gameObject, this.PreviewPlayer.RaceID <= 1);
					break;
				case 3:
					PLGlobal.SafeGameObjectSetActive(this.TabButtons[i].gameObject, this.PreviewPlayer.Gender_IsMale && this.PreviewPlayer.RaceID == 0);
					break;
				case 4:
					PLGlobal.SafeGameObjectSetActive(this.TabButtons[i].gameObject, this.PreviewPlayer.RaceID <= 1);
					break;
				}
			}
		}
		// Must run before the page count below, because it stamps the active tab's valid buttons
		// with the current frame.
		this.HandlePreviewPawn();
		// Tab 0 has no thumbnail grid, so both page buttons are hidden and the race description
		// matching RaceID 0, 1 or 2 is shown.
		if (this.TabIndex == 0)
		{
			PLGlobal.SafeGameObjectSetActive(this.NextPageBtn.gameObject, false);
			PLGlobal.SafeGameObjectSetActive(this.PrevPageBtn.gameObject, false);
			if (this.PreviewPlayer != null)
			{
				PLGlobal.SafeGameObjectSetActive(this.RaceDescriptions[0], this.PreviewPlayer.RaceID == 0);
				PLGlobal.SafeGameObjectSetActive(this.RaceDescriptions[1], this.PreviewPlayer.RaceID == 1);
				PLGlobal.SafeGameObjectSetActive(this.RaceDescriptions[2], this.PreviewPlayer.RaceID == 2);
			}
		}
		else
		{
			// Tabs 1–4 map to the face, hair, facial hair and accessory lists. Any other index
			// leaves list null, and the page buttons are left untouched.
			List<PLUIPawnAppearanceMenu.PreviewButton_WithThumb> list = null;
			switch (this.TabIndex)
			{
			case 1:
				list = this.faceButtons;
				break;
			case 2:
				list = this.hairButtons;
				break;
			case 3:
				list = this.facialHairButtons;
				break;
			case 4:
				list = this.accessoryButtons;
				break;
			}
			if (list != null)
			{
				// Counts valid buttons across all pages. Example: with 10 valid buttons and 8 per
				// page, page 0 tests 10 > 8, so Next shows; page 1 tests 10 > 16, so it hides.
				int num = 0;
				foreach (PLUIPawnAppearanceMenu.PreviewButton_WithThumb previewButton_WithThumb in list)
				{
					if (previewButton_WithThumb != null && previewButton_WithThumb.LastFrameProcessed_IgnorePagination == Time.frameCount)
					{
						num++;
					}
				}
				int num2 = (this.ThumbnailPageIndex + 1) * this.ThumbnailPerPageCount;
				PLGlobal.SafeGameObjectSetActive(this.NextPageBtn.gameObject, num > num2);
				PLGlobal.SafeGameObjectSetActive(this.PrevPageBtn.gameObject, this.ThumbnailPageIndex > 0);
			}
		}
		this.UpdateUIFromCurrentSettingsIfNecessary();
	}

	/// <summary>
	/// Switching to a different tab discards all thumbnails, while reopening the same tab keeps
	/// them. Either way, paging returns to the first page.
	/// </summary>
	public void OpenTab(int index)
	{
		if (this.TabIndex != index)
		{
			this.ThumbnailRenderer.ResetAllThumbnails();
		}
		this.TabIndex = index;
		this.ThumbnailPageIndex = 0;
	}

	/// <summary>
	/// Maps the four strings to gender and RaceID, with Sylvassi and Android stored as male. Any
	/// other string changes nothing, so the comparisons below send no RPC.
	/// </summary>
	public void SetRaceAndGender(string raceGenderString)
	{
		if (Time.frameCount - this.LastCanEditFrame < 2 && this.PreviewPlayer != null && this.PreviewPlayer.GetCurrentCustomPawnData() != null)
		{
			// The old values are kept so that only real changes trigger a pawn rebuild or an RPC.
			int raceID = this.PreviewPlayer.RaceID;
			bool gender_IsMale = this.PreviewPlayer.Gender_IsMale;
			switch (raceGenderString)
			{
			case "HumanMale":
				this.PreviewPlayer.Gender_IsMale = true;
				this.PreviewPlayer.RaceID = 0;
				this.UIHasBeenSetupForCurrentPlayer = false;
				break;
			case "HumanFemale":
				this.PreviewPlayer.Gender_IsMale = false;
				this.PreviewPlayer.RaceID = 0;
				this.UIHasBeenSetupForCurrentPlayer = false;
				break;
			case "Sylvassi":
				this.PreviewPlayer.Gender_IsMale = true;
				this.PreviewPlayer.RaceID = 1;
				this.UIHasBeenSetupForCurrentPlayer = false;
				break;
			case "Android":
				this.PreviewPlayer.Gender_IsMale = true;
				this.PreviewPlayer.RaceID = 2;
				this.UIHasBeenSetupForCurrentPlayer = false;
				break;
			}
			// Bots and players use different RPC names, both sent to the master client. A race
			// change destroys the preview pawn so the next HandlePreviewPawn spawns the prefab
			// GetPawnPrefabName names for the new data. A gender change alone keeps the pawn.
			if (this.MenuTarget != null && this.MenuTarget.IsBot)
			{
				if (this.PreviewPlayer.RaceID != raceID)
				{
					Object.Destroy(this.PreviewPawn.gameObject);
					if (this.MenuTarget != null)
					{
						this.MenuTarget.photonView.RPC("SetAIRace", PhotonTargets.MasterClient, new object[]
						{
							this.PreviewPlayer.RaceID
						});
					}
				}
				if (this.PreviewPlayer.Gender_IsMale != gender_IsMale && this.MenuTarget != null)
				{
					this.MenuTarget.photonView.RPC("SetAIGender", PhotonTargets.MasterClient, new object[]
					{
						this.PreviewPlayer.Gender_IsMale
					});
				}
			}
			else
			{
				if (this.PreviewPlayer.RaceID != raceID)
				{
					Object.Destroy(this.PreviewPawn.gameObject);
					if (this.MenuTarget != null)
					{
						this.MenuTarget.photonView.RPC("SetRace", PhotonTargets.MasterClient, new object[]
						{
							this.PreviewPlayer.RaceID
						});
					}
				}
				if (this.PreviewPlayer.Gender_IsMale != gender_IsMale && this.MenuTarget != null)
				{
					this.MenuTarget.photonView.RPC("SetGender", PhotonTargets.MasterClient, new object[]
					{
						this.PreviewPlayer.Gender_IsMale
					});
				}
			}
		}
	}

	/// <summary>
	/// Runs once each time the flag is cleared (by Enter, ClickRandomize or SetRaceAndGender). It
	/// loads the three pickers from the data slots, dividing by 255 and clamping to 0–1, so 51
	/// becomes 0.2. It also releases face thumbnails so they are redrawn.
	/// </summary>
	public void UpdateUIFromCurrentSettingsIfNecessary()
	{
		if (!this.UIHasBeenSetupForCurrentPlayer && this.PreviewPlayer != null && this.PreviewPlayer.GetCurrentCustomPawnData() != null)
		{
			this.HairColorPicker.CurrentColor = new Color(Mathf.Clamp01(this.PreviewPlayer.GetCurrentCustomPawnData().GetData(9) / 255f), Mathf.Clamp01(this.PreviewPlayer.GetCurrentCustomPawnData().GetData(10) / 255f), Mathf.Clamp01(this.PreviewPlayer.GetCurrentCustomPawnData().GetData(11) / 255f));
			this.LipColorPicker.CurrentColor = new Color(Mathf.Clamp01(this.PreviewPlayer.GetCurrentCustomPawnData().GetData(17) / 255f), Mathf.Clamp01(this.PreviewPlayer.GetCurrentCustomPawnData().GetData(18) / 255f), Mathf.Clamp01(this.PreviewPlayer.GetCurrentCustomPawnData().GetData(19) / 255f));
			this.EyeColorPicker.CurrentColor = new Color(Mathf.Clamp01(this.PreviewPlayer.GetCurrentCustomPawnData().GetData(23) / 255f), Mathf.Clamp01(this.PreviewPlayer.GetCurrentCustomPawnData().GetData(24) / 255f), Mathf.Clamp01(this.PreviewPlayer.GetCurrentCustomPawnData().GetData(25) / 255f));
			foreach (PLUIPawnAppearanceMenu.PreviewButton_WithThumb previewButton_WithThumb in this.faceButtons)
			{
				if (previewButton_WithThumb != null && previewButton_WithThumb.Thumbnail != null)
				{
					this.ThumbnailRenderer.ReleaseThumbnail(previewButton_WithThumb.Thumbnail);
					previewButton_WithThumb.Thumbnail = null;
				}
			}
			this.UIHasBeenSetupForCurrentPlayer = true;
		}
	}

	/// <summary>
	/// Only the faction changes, so no pawn data is required.
	/// </summary>
	public void SetFactionPreview(int factionID)
	{
		if (this.PreviewPlayer != null)
		{
			this.PreviewPlayer.FactionID = factionID;
		}
	}

	/// <summary>
	/// The face grid calls this through ButtonClickDelegate with the clicked ButtonID, but only
	/// once the item has been opened. The ID is stored in slot 26.
	/// </summary>
	public void SetFaceID(int faceID)
	{
		if (this.PreviewPlayer != null && this.PreviewPlayer.GetCurrentCustomPawnData() != null)
		{
			this.PreviewPlayer.GetCurrentCustomPawnData().SetData(faceID, 26, true);
		}
	}

	/// <summary>
	/// Facial-hair grid target. It stores the ID, including -1 from the leading button, in slot 15.
	/// </summary>
	public void SetFacialHairID(int inFacialHairID)
	{
		if (this.PreviewPlayer != null && this.PreviewPlayer.GetCurrentCustomPawnData() != null)
		{
			this.PreviewPlayer.GetCurrentCustomPawnData().SetData(inFacialHairID, 15, true);
		}
	}

	/// <summary>
	/// Hair grid target. It stores the ID, including -1, in slot 13.
	/// </summary>
	public void SetHairID(int hairID)
	{
		if (this.PreviewPlayer != null && this.PreviewPlayer.GetCurrentCustomPawnData() != null)
		{
			this.PreviewPlayer.GetCurrentCustomPawnData().SetData(hairID, 13, true);
		}
	}

	/// <summary>
	/// Stores the ID in slot 27. The skin swatch buttons are interactable only while
	/// LastCanEditFrame is current.
	/// </summary>
	public void SetSkinID(int skinID)
	{
		if (this.PreviewPlayer != null && this.PreviewPlayer.GetCurrentCustomPawnData() != null)
		{
			this.PreviewPlayer.GetCurrentCustomPawnData().SetData(skinID, 27, true);
		}
	}

	/// <summary>
	/// Accessory grid target. It stores the ID, including -1, in slot 16.
	/// </summary>
	public void SetTechID(int techID)
	{
		if (this.PreviewPlayer != null && this.PreviewPlayer.GetCurrentCustomPawnData() != null)
		{
			this.PreviewPlayer.GetCurrentCustomPawnData().SetData(techID, 16, true);
		}
	}

	/// <summary>
	/// Post-multiplying turns the pawn about its own vertical axis. Twelve presses bring it back to
	/// the start pose.
	/// </summary>
	public void RotateRight()
	{
		this.PreviewPawnRotationOffset = this.PreviewPawnRotationOffset * Quaternion.Euler(0f, -30f, 0f);
	}

	public void RotateLeft()
	{
		this.PreviewPawnRotationOffset = this.PreviewPawnRotationOffset * Quaternion.Euler(0f, 30f, 0f);
	}

	/// <summary>
	/// Works only while this menu or the class selection menu is visible. Steps in order: create
	/// the player and pawn, load or copy data once, push edits back and refresh LastCanEditFrame,
	/// force unlit materials, rebuild the active grid, then place the pawn and refresh the skin
	/// swatches.
	/// </summary>
	private void HandlePreviewPawn()
	{
		if (!this.Visuals.activeSelf && !PLUIClassSelectionMenu.Instance.Visuals.activeSelf)
		{
			return;
		}
		// Removed from AllPawns on every call, so the preview never stays listed among the game's
		// pawns.
		if (this.PreviewPawn != null && PLGameStatic.Instance.AllPawns.Contains(this.PreviewPawn))
		{
			PLGameStatic.Instance.AllPawns.Remove(this.PreviewPawn);
		}
		if (this.PreviewPawn == null)
		{
			// The preview player is a disabled PLPlayer with ID -1, parented under the menu. Every
			// data slot gets a fresh CustomPawnData for loading into.
			if (this.PreviewPlayer == null)
			{
				this.PreviewPlayer = new GameObject("PreviewPlayer").AddComponent<PLPlayer>();
				this.PreviewPlayer.enabled = false;
				this.PreviewPlayer.transform.parent = base.transform;
				this.PreviewPlayer.SetPlayerID(-1);
				this.PreviewPlayer.PreviewPlayer = true;
				for (int i = 0; i < this.PreviewPlayer.MyCustomPawnData.Length; i++)
				{
					this.PreviewPlayer.MyCustomPawnData[i] = new CustomPawnData();
				}
			}
			// The pawn is spawned only after initialisation. Because initialisation happens
			// further down, the pawn first appears on the call after Enter.
			if (!this.shouldRunInitOnPlayerData)
			{
				this.PreviewPawn = Object.Instantiate<GameObject>(Resources.Load<GameObject>("NetworkPrefabs/" + this.PreviewPlayer.GetPawnPrefabName())).GetComponent<PLPawn>();
				this.PreviewPawn.transform.position = this.MyCanvas.transform.TransformPoint(this.PreviewPawn_Offset_Body);
				this.PreviewPawn.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
				// Destroying the PhotonView and disabling the character controller leave a purely
				// local copy that neither moves nor collides.
				Object.Destroy(this.PreviewPawn.photonView);
				this.PreviewPawn.gameObject.layer = 7;
				this.PreviewPawn.MySkinnedMeshRenderer.gameObject.layer = 7;
				this.PreviewPawn_FemaleCustom = this.PreviewPawn.GetComponentInChildren<PLCustomPawn_Female>();
				this.PreviewPawn_MaleCustom = this.PreviewPawn.GetComponentInChildren<PLCustomPawn_Male>();
				this.PreviewPawn.PreviewPawn = true;
				this.PreviewPawn.MyPlayer = this.PreviewPlayer;
				this.PreviewPlayer.SetPawn(this.PreviewPawn);
				this.PreviewPawn.MyCharacterController.detectCollisions = false;
				this.PreviewPawn.MyCharacterController.enabled = false;
				// This list is filled once here and refreshed at random below. The LIGHTING_OFF
				// pass walks it.
				this.PreviewPawn_Renderers.AddRange(this.PreviewPawn.GetComponentsInChildren<SkinnedMeshRenderer>());
				this.PreviewPawn_Renderers.AddRange(this.PreviewPawn.GetComponentsInChildren<MeshRenderer>());
				Object.DontDestroyOnLoad(this.PreviewPawn.gameObject);
				Object.DontDestroyOnLoad(this.PreviewPlayer.gameObject);
			}
		}
		if (this.shouldRunInitOnPlayerData && this.PreviewPlayer != null)
		{
			// With no server or no target, data comes from saved options: Gender is compared to
			// "Male" and Race is read as an int, then every slot is loaded. Otherwise everything
			// is copied from MenuTarget. Either way this happens once per Enter or Exit.
			if (PLServer.Instance == null || this.MenuTarget == null)
			{
				this.PreviewPlayer.Gender_IsMale = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("Gender") == "Male");
				this.PreviewPlayer.RaceID = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("Race");
				for (int j = 0; j < this.PreviewPlayer.MyCustomPawnData.Length; j++)
				{
					this.PreviewPlayer.LoadCustomPawnValuesFromXML(this.PreviewPlayer.MyCustomPawnData[j], j);
				}
			}
			else
			{
				this.PreviewPlayer.Gender_IsMale = this.MenuTarget.Gender_IsMale;
				this.PreviewPlayer.RaceID = this.MenuTarget.RaceID;
				for (int k = 0; k < this.MenuTarget.MyCustomPawnData.Length; k++)
				{
					this.MenuTarget.MyCustomPawnData[k].CopyTo(this.PreviewPlayer.MyCustomPawnData[k]);
				}
			}
			this.shouldRunInitOnPlayerData = false;
		}
		// Lip colour can be edited only for a non-male preview, matching LipColorChanged.
		PLGlobal.SafeGameObjectSetActive(this.LipColorPicker.gameObject, this.PreviewPlayer != null && !this.PreviewPlayer.Gender_IsMale);
		if (this.PreviewPlayer != null && this.PreviewPawn != null)
		{
			// Offline, once initialised, the preview is saved to options on every call and editing
			// stays enabled.
			if (PLServer.Instance == null)
			{
				if (!this.shouldRunInitOnPlayerData)
				{
					this.PreviewPlayer.SaveCustomPawnDataToXML();
					this.LastCanEditFrame = Time.frameCount;
				}
			}
			else if (this.MenuTarget != null)
			{
				this.PreviewPlayer.FactionID = this.MenuTarget.FactionID;
				this.PreviewPlayer.SetClassID(this.MenuTarget.GetClassID());
				this.PreviewPlayer.MyCurrentTLI = this.MenuTarget.MyCurrentTLI;
				this.PreviewPlayer.CurrentInterior = this.MenuTarget.CurrentInterior;
				// Online, edits flow into MenuTarget only while visible and when one of these
				// holds: the local pawn is near a station, the target's class is -1, or it has not
				// started. Otherwise LastCanEditFrame ages past two frames and the edit handlers
				// ignore input.
				if (this.Visuals.activeSelf && !this.shouldRunInitOnPlayerData && (this.IsLocalPawnNearAppearanceStation() || this.MenuTarget.GetClassID() == -1 || !this.MenuTarget.GetHasStarted()))
				{
					if (this.MenuTarget.RaceID != this.PreviewPlayer.RaceID)
					{
						this.MenuTarget.RaceID = this.PreviewPlayer.RaceID;
					}
					if (this.MenuTarget.Gender_IsMale != this.PreviewPlayer.Gender_IsMale)
					{
						this.MenuTarget.Gender_IsMale = this.PreviewPlayer.Gender_IsMale;
					}
					for (int l = 0; l < this.PreviewPlayer.MyCustomPawnData.Length; l++)
					{
						this.PreviewPlayer.MyCustomPawnData[l].CopyTo(this.MenuTarget.MyCustomPawnData[l]);
					}
					this.LastCanEditFrame = Time.frameCount;
				}
			}
			// Random.Range(0, 500) returns 0 with probability 1/500, so the renderer list is
			// rebuilt now and then. That picks up renderers added to the pawn after spawning.
			if (Random.Range(0, 500) == 0)
			{
				this.PreviewPawn_Renderers.Clear();
				this.PreviewPawn_Renderers.AddRange(this.PreviewPawn.GetComponentsInChildren<SkinnedMeshRenderer>());
				this.PreviewPawn_Renderers.AddRange(this.PreviewPawn.GetComponentsInChildren<MeshRenderer>());
			}
			// Reading renderer.materials yields the renderer's own material instances, so forcing
			// LIGHTING_OFF does not touch shared assets.
			foreach (Renderer renderer in this.PreviewPawn_Renderers)
			{
				if (renderer != null)
				{
					Material[] materials = renderer.materials;
					for (int j = 0; j < materials.Length; j++)
					{
						Material material = materials[j];
						if (!material.IsKeywordEnabled("LIGHTING_OFF"))
						{
							material.DisableKeyword("LIGHTING_ON");
							material.EnableKeyword("LIGHTING_OFF");
						}
					}
				}
			}
		}
		if (this.PreviewPawn != null && this.PreviewPawn.CustomPawn != null && this.PreviewPlayer != null)
		{
			// Thumbnail offsets depend on the race. Any RaceID other than 1 or 2 uses the human
			// offsets.
			switch (this.PreviewPlayer.RaceID)
			{
			case 0:
			default:
				this.Thumbnail_HairOffset = this.Thumbnail_HairOffset_Human;
				this.Thumbnail_BodyOffset = this.Thumbnail_BodyOffset_Human;
				break;
			case 1:
				this.Thumbnail_HairOffset = this.Thumbnail_HairOffset_Sylvassi;
				this.Thumbnail_BodyOffset = this.Thumbnail_BodyOffset_Sylvassi;
				break;
			case 2:
				this.Thumbnail_HairOffset = this.Thumbnail_HairOffset_Robot;
				this.Thumbnail_BodyOffset = this.Thumbnail_BodyOffset_Robot;
				break;
			}
			// Each grid is rebuilt only while its tab is open. Face uses meshes and starts at ID
			// 0. Hair, accessories and facial hair use prefabs and start at -1, which adds a
			// leading button whose thumbnail has no item mesh.
			this.faceMeshSrc.useMeshes = true;
			this.HandleButtonListAndThumbnails(ref this.faceButtons, 1, this.faceMeshSrc, this.PreviewPawn.CustomPawn.HeadRenderer.sharedMaterial, Vector3.zero, new PLUIPawnAppearanceMenu.ButtonClickDelegate(this.SetFaceID), UnlockCosmeticType.E_FACE, this.PreviewPawn.CustomPawn.BakedFaceID, 0);
			this.faceMeshSrc.meshes = this.PreviewPawn.CustomPawn.FaceMeshes;
			this.hairMeshSrc.useMeshes = false;
			this.hairMeshSrc.prefabs = this.PreviewPawn.CustomPawn.HairPrefabs;
			this.HandleButtonListAndThumbnails(ref this.hairButtons, 2, this.hairMeshSrc, this.customLightingMat_HairPreview, this.Thumbnail_HairOffset, new PLUIPawnAppearanceMenu.ButtonClickDelegate(this.SetHairID), UnlockCosmeticType.E_HAIR, this.PreviewPawn.CustomPawn.HairID, -1);
			// Accessory and facial-hair items come from the face-0 list when there is one.
			// Otherwise an empty array gives a Count() of 0, so only the -1 button is created.
			if (this.PreviewPawn.CustomPawn.TechAccessoryPrefabsPerFace.Length > 0)
			{
				this.accessoryMeshSrc.useMeshes = false;
				this.accessoryMeshSrc.prefabs = this.PreviewPawn.CustomPawn.TechAccessoryPrefabsPerFace[0].Items;
			}
			else
			{
				this.accessoryMeshSrc.prefabs = new GameObject[0];
			}
			this.HandleButtonListAndThumbnails(ref this.accessoryButtons, 4, this.accessoryMeshSrc, this.PreviewPawn.CustomPawn.HeadRenderer.sharedMaterial, this.Thumbnail_HairOffset, new PLUIPawnAppearanceMenu.ButtonClickDelegate(this.SetTechID), UnlockCosmeticType.E_ACCESSORY, this.PreviewPawn.CustomPawn.TechAccessoryID, -1);
			PLCustomPawn_Male plcustomPawn_Male = this.PreviewPawn.CustomPawn as PLCustomPawn_Male;
			if (plcustomPawn_Male != null && plcustomPawn_Male.FacialHairPrefabsPerFace.Length > 0)
			{
				this.facialHairMeshSrc.useMeshes = false;
				this.facialHairMeshSrc.prefabs = plcustomPawn_Male.FacialHairPrefabsPerFace[0].Items;
			}
			else
			{
				this.facialHairMeshSrc.useMeshes = false;
				this.facialHairMeshSrc.prefabs = new GameObject[0];
			}
			// When the pawn is not male, the selected ID passed is -1, so the leading button is
			// shown as selected.
			this.HandleButtonListAndThumbnails(ref this.facialHairButtons, 3, this.facialHairMeshSrc, this.customLightingMat_HairPreview, this.Thumbnail_HairOffset, new PLUIPawnAppearanceMenu.ButtonClickDelegate(this.SetFacialHairID), UnlockCosmeticType.E_FACIAL_HAIR, (plcustomPawn_Male != null) ? plcustomPawn_Male.FacialHairID : -1, -1);
			// Zeroing the look rotation on every call keeps the preview pose fixed.
			this.PreviewPawn.VerticalMouseLook.RotationX = 0f;
			this.PreviewPawn.VerticalMouseLook.RotationY = 0f;
		}
		// Tabs 1–4 frame the pawn with the face offset and tab 0 with the body offset. Both
		// offsets are in canvas-local space.
		Vector3 vector = this.PreviewPawn_Offset_Body;
		if (this.TabIndex == 1 || this.TabIndex == 2 || this.TabIndex == 4 || this.TabIndex == 3)
		{
			vector = this.PreviewPawn_Offset_Face;
		}
		if (this.PreviewPawn != null)
		{
			this.PreviewPawn.transform.position = this.MyCanvas.transform.TransformPoint(vector);
			this.PreviewPawn.transform.rotation = this.MyCanvas.transform.rotation * this.PreviewPawnRotationOffset;
			// Swatches are resampled only when the body texture changes. Sampling runs at u = 0.7,
			// starting at v = 0.74 and moving down 0.025 per button. Example: on a 512x512 texture
			// the first two pixels read are (358, 379) and (358, 366).
			if (this.PreviewPawn.CustomPawn != null && this.PreviewPawn.MySkinnedMeshRenderer != null && this.PreviewPawn.MySkinnedMeshRenderer.sharedMaterial.mainTexture != this.SkinColors_CachedTexture)
			{
				this.SkinColors_CachedTexture = (this.PreviewPawn.MySkinnedMeshRenderer.sharedMaterial.mainTexture as Texture2D);
				if (this.SkinColors_CachedTexture != null)
				{
					float num = 0.7f;
					float num2 = 0.74f;
					for (int i = 0; i < this.SkinColorButtons.Length; i++)
					{
						Color pixel = this.SkinColors_CachedTexture.GetPixel(Mathf.RoundToInt(num * this.SkinColors_CachedTexture.width), Mathf.RoundToInt(num2 * this.SkinColors_CachedTexture.height));
						ColorBlock colors = this.SkinColorButtons[i].colors;
						colors.normalColor = pixel * 0.95f;
						colors.highlightedColor = pixel;
						colors.disabledColor = pixel;
						colors.pressedColor = pixel;
						this.SkinColorButtons[i].colors = colors;
						num2 -= 0.025f;
					}
				}
			}
			// Skin swatches are clickable only while editing is allowed, meaning LastCanEditFrame
			// is from this frame or the previous one.
			for (int j = 0; j < this.SkinColorButtons.Length; j++)
			{
				this.SkinColorButtons[j].interactable = (Time.frameCount - this.LastCanEditFrame < 2);
			}
		}
	}

	/// <summary>
	/// Linear search by ButtonID that returns the first match. A null result tells
	/// HandleButtonListAndThumbnails to create the button.
	/// </summary>
	public PLUIPawnAppearanceMenu.PreviewButton_WithThumb GetPreviewButtonInListWithButtonID(ref List<PLUIPawnAppearanceMenu.PreviewButton_WithThumb> list, int buttonID)
	{
		foreach (PLUIPawnAppearanceMenu.PreviewButton_WithThumb previewButton_WithThumb in list)
		{
			if (previewButton_WithThumb != null && previewButton_WithThumb.ButtonID == buttonID)
			{
				return previewButton_WithThumb;
			}
		}
		return null;
	}

	/// <summary>
	/// True only when the local pawn exists, is not aboard a ship, and some station is within 5
	/// units. Comparing the squared distance with 25 avoids a square root.
	/// </summary>
	private bool IsLocalPawnNearAppearanceStation()
	{
		if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip == null)
		{
			foreach (PLAppearanceStation plappearanceStation in PLGameStatic.Instance.m_AppearanceStations)
			{
				if (plappearanceStation != null)
				{
					float num = Vector3.SqrMagnitude(plappearanceStation.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position);
					if (num < 25f)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Works only for the active tab. The first pass makes sure a button exists for every ID from
	/// startingButtonID to Count() - 1 and eases its scale. The second pass walks the list in
	/// stored order: it hides out-of-range or off-page buttons, lays out the rest, requests
	/// thumbnails and sets the lock state.
	/// </summary>
	private void HandleButtonListAndThumbnails(ref List<PLUIPawnAppearanceMenu.PreviewButton_WithThumb> btns, int inTabIndex, PLUIPawnAppearanceMenu.meshSrc meshSrc, Material meshMaterial, Vector3 meshOffset, PLUIPawnAppearanceMenu.ButtonClickDelegate btnClickDelegate, UnlockCosmeticType cfg, int selectedButtonID, int startingButtonID = -1)
	{
		if (this.TabIndex != inTabIndex)
		{
			return;
		}
		float num = 180f;
		float num2 = -60f;
		int num3 = 0;
		if (this.PreviewPlayer != null && this.PreviewPawn.CustomPawn != null)
		{
			// The selected button targets scale 1 and the others 0.9.
			for (int i = startingButtonID; i < meshSrc.Count(); i++)
			{
				float num4 = 0.9f;
				if (i == selectedButtonID)
				{
					num4 = 1f;
				}
				PLUIPawnAppearanceMenu.PreviewButton_WithThumb previewButton_WithThumb = this.GetPreviewButtonInListWithButtonID(ref btns, i);
				if (previewButton_WithThumb == null)
				{
					previewButton_WithThumb = new PLUIPawnAppearanceMenu.PreviewButton_WithThumb
					{
						ButtonID = i
					};
					// New buttons are cloned from FaceButton into the tab's object. Their RawImage
					// and LockedIcon children are found by name under the Mask, so the template
					// must use those names.
					previewButton_WithThumb.Button = Object.Instantiate<HoverButton>(this.FaceButton, this.Tabs[inTabIndex].transform);
					previewButton_WithThumb.Button.gameObject.SetActive(true);
					previewButton_WithThumb.ButtonImage = previewButton_WithThumb.Button.GetComponent<Image>();
					Mask componentInChildren = previewButton_WithThumb.Button.GetComponentInChildren<Mask>();
					foreach (object obj in componentInChildren.transform)
					{
						Transform transform = (Transform)obj;
						if (transform.gameObject.name == "RawImage")
						{
							previewButton_WithThumb.TextureRawImage = transform.GetComponent<RawImage>();
						}
						else if (transform.gameObject.name == "LockedIcon")
						{
							previewButton_WithThumb.LockedImage = transform.GetComponent<RawImage>();
						}
					}
					previewButton_WithThumb.Button.transform.localScale = num4 * Vector3.one;
					// The closure captures this button and cfg. The first click on an unopened
					// item only marks it opened, spawns OpeningPS at the button and posts a
					// message. Later clicks apply the item through btnClickDelegate.
					previewButton_WithThumb.Button.onClick.AddListener(delegate()
					{
						if (!PLGameProgressManager.Instance.IsCosmeticItemOpened(this.PreviewPlayer.GetPawnCosmeticType(), (int)cfg, previewButton_WithThumb.ButtonID))
						{
							PLGameProgressManager.Instance.SetCosmeticItemAsOpened(this.PreviewPlayer.GetPawnCosmeticType(), (int)cfg, previewButton_WithThumb.ButtonID);
							Object.Instantiate<GameObject>(this.OpeningPS, previewButton_WithThumb.Button.transform.position, Quaternion.identity).SetActive(true);
							PLInGameUI.Instance.CrewWarning_TimingInfos.Add(new CrewWarningTimingInfo("Cosmetic Item Opened!", Color.white, EWarningType.E_NORMAL));
						}
						else
						{
							btnClickDelegate.Invoke(previewButton_WithThumb.ButtonID);
						}
					});
					// Buttons are appended in creation order, which is also their page order. They
					// stay in the list if Count() later shrinks, and the second pass hides them.
					btns.Add(previewButton_WithThumb);
				}
				else
				{
					// Existing buttons ease toward the target scale by a factor of deltaTime
					// clamped to 1. At 60 fps, about 1.7% of the gap closes each frame.
					previewButton_WithThumb.Button.transform.localScale = Mathf.Lerp(previewButton_WithThumb.Button.transform.localScale.x, num4, Mathf.Clamp01(Time.deltaTime)) * Vector3.one;
				}
			}
			// The page window counts list positions j, not ButtonIDs. Example: with 8 per page,
			// page 1 shows positions 8–15, and in a list starting at -1, position 8 holds ButtonID
			// 7.
			int num5 = this.ThumbnailPageIndex * this.ThumbnailPerPageCount;
			int num6 = (this.ThumbnailPageIndex + 1) * this.ThumbnailPerPageCount;
			for (int j = 0; j < btns.Count; j++)
			{
				PLUIPawnAppearanceMenu.PreviewButton_WithThumb previewButton_WithThumb2 = btns[j];
				if (previewButton_WithThumb2 != null)
				{
					if (previewButton_WithThumb2.ButtonID < meshSrc.Count())
					{
						previewButton_WithThumb2.LastFrameProcessed_IgnorePagination = Time.frameCount;
					}
					if (previewButton_WithThumb2.ButtonID >= meshSrc.Count() || j >= num6 || j < num5)
					{
						PLGlobal.SafeGameObjectSetActive(previewButton_WithThumb2.Button.gameObject, false);
					}
					else
					{
						PLGlobal.SafeGameObjectSetActive(previewButton_WithThumb2.Button.gameObject, true);
						// The grid starts at (-60, 180), steps 130 per column and wraps after 4
						// columns, moving down 130. Example: the sixth visible button lands at
						// (70, 50).
						previewButton_WithThumb2.Button.transform.localPosition = new Vector3(num2, num, 0f);
						num2 += 130f;
						num3++;
						if (num3 >= 4)
						{
							num3 = 0;
							num -= 130f;
							num2 = -60f;
						}
						// A new thumbnail is requested when there is none, it is not ready, it is
						// flagged for redraw, or it was last requested more than 5000 frames ago.
						if (previewButton_WithThumb2.Thumbnail == null || !previewButton_WithThumb2.Thumbnail.ReadyToShow || previewButton_WithThumb2.Thumbnail.ForceRedraw || Time.frameCount - previewButton_WithThumb2.Thumbnail.LastRequestedFrame > 5000)
						{
							// Four parallel lists with one entry per mesh: mesh, materials,
							// offset, and a flag passed unchanged to RequestThumbnail. Only the
							// body's flag is false.
							List<Mesh> list = new List<Mesh>();
							List<Material[]> list2 = new List<Material[]>();
							List<Vector3> list3 = new List<Vector3>();
							List<bool> list4 = new List<bool>();
							// The item itself comes first and is skipped for ID -1. The pawn's
							// current parts are layered around it, except the part in the tab's
							// own category, which the item replaces.
							if (previewButton_WithThumb2.ButtonID != -1 && previewButton_WithThumb2.ButtonID < meshSrc.Count())
							{
								if (meshSrc.useMeshes)
								{
									list.Add(meshSrc.meshes[previewButton_WithThumb2.ButtonID]);
									list2.Add(new Material[]
									{
										meshMaterial
									});
								}
								else
								{
									list.Add(meshSrc.prefabs[previewButton_WithThumb2.ButtonID].GetComponent<MeshFilter>().sharedMesh);
									Material[] sharedMaterials = meshSrc.prefabs[previewButton_WithThumb2.ButtonID].GetComponent<MeshRenderer>().sharedMaterials;
									// sharedMaterials returns a copy of the array, so putting the
									// tab material in slot 0 affects only the thumbnail.
									sharedMaterials[0] = meshMaterial;
									list2.Add(sharedMaterials);
								}
								list3.Add(meshOffset);
								list4.Add(true);
							}
							if (cfg != UnlockCosmeticType.E_ACCESSORY && this.PreviewPawn.CustomPawn.GetCurrentTechObjRenderer() != null)
							{
								list.Add(this.PreviewPawn.CustomPawn.GetCurrentTechObjRenderer().GetComponent<MeshFilter>().sharedMesh);
								list2.Add(this.PreviewPawn.CustomPawn.GetCurrentTechObjRenderer().sharedMaterials);
								list3.Add(this.Thumbnail_HairOffset);
								list4.Add(true);
							}
							if (cfg != UnlockCosmeticType.E_FACE && this.PreviewPawn.CustomPawn.HeadRenderer != null)
							{
								list.Add(this.PreviewPawn.CustomPawn.HeadRenderer.sharedMesh);
								list2.Add(this.PreviewPawn.CustomPawn.HeadRenderer.sharedMaterials);
								list3.Add(Vector3.zero);
								list4.Add(true);
							}
							if (this.PreviewPawn.MySkinnedMeshRenderer != null)
							{
								list.Add(this.PreviewPawn.MySkinnedMeshRenderer.sharedMesh);
								list2.Add(this.PreviewPawn.MySkinnedMeshRenderer.sharedMaterials);
								list3.Add(this.Thumbnail_BodyOffset);
								list4.Add(false);
							}
							// Eyebrows are added only for RaceID 0. On the face tab the eyebrow
							// mesh for this face ID is used, if the array is long enough. On other
							// tabs the pawn's current eyebrow mesh is used.
							if (this.PreviewPlayer.RaceID == 0)
							{
								if (cfg == UnlockCosmeticType.E_FACE)
								{
									if (this.PreviewPawn.CustomPawn.FaceEyebrowMeshes != null && this.PreviewPawn.CustomPawn.FaceEyebrowMeshes.Length > previewButton_WithThumb2.ButtonID)
									{
										list.Add(this.PreviewPawn.CustomPawn.FaceEyebrowMeshes[previewButton_WithThumb2.ButtonID]);
										list2.Add(new Material[]
										{
											this.customLightingMat_HairPreview
										});
										list3.Add(this.Thumbnail_HairOffset);
										list4.Add(true);
									}
								}
								else if (this.PreviewPawn.CustomPawn.EyebrowRendererMeshFilter != null)
								{
									list.Add(this.PreviewPawn.CustomPawn.EyebrowRendererMeshFilter.mesh);
									list2.Add(new Material[]
									{
										this.customLightingMat_HairPreview
									});
									list3.Add(this.Thumbnail_HairOffset);
									list4.Add(true);
								}
							}
							if (cfg != UnlockCosmeticType.E_FACIAL_HAIR)
							{
								PLCustomPawn_Male plcustomPawn_Male = this.PreviewPawn.CustomPawn as PLCustomPawn_Male;
								if (plcustomPawn_Male != null && plcustomPawn_Male.CurrentFacialHairObjRenderer != null && plcustomPawn_Male.CurrentFacialHairObjRenderer.GetComponent<MeshFilter>() != null)
								{
									list.Add(plcustomPawn_Male.CurrentFacialHairObjRenderer.GetComponent<MeshFilter>().sharedMesh);
									list2.Add(plcustomPawn_Male.CurrentFacialHairObjRenderer.sharedMaterials);
									list3.Add(this.Thumbnail_HairOffset);
									list4.Add(true);
								}
							}
							if (cfg != UnlockCosmeticType.E_HAIR && this.PreviewPawn.CustomPawn.GetHairRenderer() != null && this.PreviewPawn.CustomPawn.GetHairRenderer().GetComponent<MeshFilter>() != null)
							{
								list.Add(this.PreviewPawn.CustomPawn.GetHairRenderer().GetComponent<MeshFilter>().sharedMesh);
								list2.Add(this.PreviewPawn.CustomPawn.GetHairRenderer().sharedMaterials);
								list3.Add(this.Thumbnail_HairOffset);
								list4.Add(true);
							}
							Material[][] thumbMaterials = list2.ToArray();
							// Requested at size 256. The returned info stays on the button and is
							// reused until one of the redraw conditions holds.
							previewButton_WithThumb2.Thumbnail = this.ThumbnailRenderer.RequestThumbnail(256, list.ToArray(), thumbMaterials, list3.ToArray(), list4.ToArray(), true);
						}
						if (previewButton_WithThumb2.Thumbnail != null)
						{
							// Marks the thumbnail as seen this frame, and reassigns the texture
							// only when it has changed.
							previewButton_WithThumb2.Thumbnail.LastIsVisibleFrame = Time.frameCount;
							if (previewButton_WithThumb2.TextureRawImage.texture != previewButton_WithThumb2.Thumbnail.Texture)
							{
								previewButton_WithThumb2.TextureRawImage.texture = previewButton_WithThumb2.Thumbnail.Texture;
							}
						}
						// Unlocked state decides the tint: unavailable items get 0.1, available
						// items whose thumbnail is not ready get 0.3, and ready items get 0.9, or
						// full white when selected.
						UnlockDataForCosmetic unlockDataForCosmetic = this.UnlockCosmeticManager.GetUnlockDataForCosmetic(this.PreviewPlayer.GetPawnCosmeticType(), (int)cfg, previewButton_WithThumb2.ButtonID);
						ColorBlock colors = previewButton_WithThumb2.Button.colors;
						if (!unlockDataForCosmetic.IsAvailable)
						{
							colors.normalColor = Color.white * 0.1f;
						}
						else if (previewButton_WithThumb2.Thumbnail != null && previewButton_WithThumb2.Thumbnail.ReadyToShow)
						{
							colors.normalColor = ((previewButton_WithThumb2.ButtonID == selectedButtonID) ? Color.white : (Color.white * 0.9f));
						}
						else
						{
							colors.normalColor = Color.white * 0.3f;
						}
						previewButton_WithThumb2.Button.colors = colors;
						// A button is clickable only while editing is allowed and the item is
						// available. The highlight image marks only the selected item.
						previewButton_WithThumb2.Button.interactable = (Time.frameCount - this.LastCanEditFrame < 2 && unlockDataForCosmetic.IsAvailable);
						previewButton_WithThumb2.ButtonImage.enabled = (previewButton_WithThumb2.ButtonID == selectedButtonID);
						bool flag = PLGameProgressManager.Instance.IsCosmeticItemOpened(this.PreviewPlayer.GetPawnCosmeticType(), (int)cfg, previewButton_WithThumb2.ButtonID);
						// The lock icon shows when the item is unavailable (red) or available but
						// not yet opened (green).
						previewButton_WithThumb2.LockedImage.enabled = (!unlockDataForCosmetic.IsAvailable || !flag);
						if (unlockDataForCosmetic.IsAvailable)
						{
							previewButton_WithThumb2.LockedImage.color = Color.green;
						}
						else
						{
							previewButton_WithThumb2.LockedImage.color = Color.red;
						}
						// Hovering shows the cosmetic's name and its unlock progress.
						if (previewButton_WithThumb2.Button.MouseIsOver)
						{
							PLInGameUI.SetTooltipLargeText(unlockDataForCosmetic.CosmeticName, unlockDataForCosmetic.ProgressString, true, unlockDataForCosmetic.ProgressPercent);
						}
					}
				}
			}
		}
	}

	public static PLUIPawnAppearanceMenu Instance;

	public Camera PreviewAppearanceCamera;

	public PLCustomPawn_ThumbnailRenderer ThumbnailRenderer;

	public PLUnlockCosmeticManager UnlockCosmeticManager;

	private Canvas MyCanvas;

	public ColorPicker HairColorPicker;

	public ColorPicker LipColorPicker;

	public ColorPicker EyeColorPicker;

	public Button NextPageBtn;

	public Button PrevPageBtn;

	/// <summary>
	/// Player whose appearance is edited when a server exists. When it is null, saved options are
	/// edited instead. Changing it rebuilds the preview pawn.
	/// </summary>
	public PLPlayer MenuTarget;

	public GameObject OpeningPS;

	public Button[] SkinColorButtons;

	private Texture2D SkinColors_CachedTexture;

	public GameObject[] RaceDescriptions;

	public Quaternion PreviewPawnRotationOffset;

	public GameObject FactionPreviewRoot;

	public HoverButton FaceButton;

	/// <summary>
	/// False means the colour pickers still need filling from the pawn data.
	/// </summary>
	private bool UIHasBeenSetupForCurrentPlayer;

	/// <summary>
	/// Layer for the canvas, its children and the preview pawn. The 128 used in Start is this
	/// layer's bit mask.
	/// </summary>
	public const int PreviewAppearanceMenuLayer = 7;

	public int ThumbnailPageIndex;

	/// <summary>
	/// Buttons per page. With 4 per row, a page of 8 fills two rows.
	/// </summary>
	public int ThumbnailPerPageCount;

	/// <summary>
	/// Frame in which HandlePreviewPawn last allowed editing. Edit handlers act only while
	/// Time.frameCount minus this value is under 2.
	/// </summary>
	private int LastCanEditFrame;

	private PLPawn PreviewPawn;

	private PLCustomPawn_Male PreviewPawn_MaleCustom;

	private PLCustomPawn_Female PreviewPawn_FemaleCustom;

	private PLPlayer PreviewPlayer;

	private List<Renderer> PreviewPawn_Renderers = new List<Renderer>();

	private int TabIndex;

	public GameObject[] Tabs;

	public Button[] TabButtons;

	public GameObject[] NewItemVisuals;

	public GameObject HumanMale_NewItemVisual;

	public GameObject HumanFemale_NewItemVisual;

	public GameObject Sylvassi_NewItemVisual;

	public GameObject Robot_NewItemVisual;

	private float LastNewItemVisualsUpdateTime;

	private ColorBlock ActiveTabButtonColors;

	private ColorBlock InactiveTabButtonColors;

	public Vector3 PreviewPawn_Offset_Body;

	public Vector3 PreviewPawn_Offset_Face;

	public Vector3 CanvasCameraOffset;

	/// <summary>
	/// Set by Enter and Exit. While it is true, pawn spawning and saving wait until
	/// HandlePreviewPawn has loaded data.
	/// </summary>
	private bool shouldRunInitOnPlayerData;

	private Material customLightingMat;

	private Material customLightingMat_HairPreview;

	private PLUIPawnAppearanceMenu.meshSrc faceMeshSrc;

	private PLUIPawnAppearanceMenu.meshSrc hairMeshSrc;

	private PLUIPawnAppearanceMenu.meshSrc accessoryMeshSrc;

	private PLUIPawnAppearanceMenu.meshSrc facialHairMeshSrc;

	/// <summary>
	/// MenuTarget as last seen by Update, used to detect a target change.
	/// </summary>
	private PLPlayer cachedMenuTarget;

	private List<PLUIPawnAppearanceMenu.PreviewButton_WithThumb> faceButtons = new List<PLUIPawnAppearanceMenu.PreviewButton_WithThumb>();

	private List<PLUIPawnAppearanceMenu.PreviewButton_WithThumb> hairButtons = new List<PLUIPawnAppearanceMenu.PreviewButton_WithThumb>();

	private List<PLUIPawnAppearanceMenu.PreviewButton_WithThumb> accessoryButtons = new List<PLUIPawnAppearanceMenu.PreviewButton_WithThumb>();

	private List<PLUIPawnAppearanceMenu.PreviewButton_WithThumb> facialHairButtons = new List<PLUIPawnAppearanceMenu.PreviewButton_WithThumb>();

	public Vector3 Thumbnail_HairOffset_Human;

	public Vector3 Thumbnail_BodyOffset_Human;

	public Vector3 Thumbnail_HairOffset_Sylvassi;

	public Vector3 Thumbnail_BodyOffset_Sylvassi;

	public Vector3 Thumbnail_HairOffset_Robot;

	public Vector3 Thumbnail_BodyOffset_Robot;

	/// <summary>
	/// The current race's offsets, chosen in HandlePreviewPawn before thumbnails are built.
	/// </summary>
	private Vector3 Thumbnail_HairOffset;

	private Vector3 Thumbnail_BodyOffset;

	/// <summary>
	/// One grid button with its images, its current thumbnail, the item ID it applies and the last
	/// frame it counted toward pagination.
	/// </summary>
	public class PreviewButton_WithThumb
	{
		public HoverButton Button;

		public Image ButtonImage;

		public RawImage TextureRawImage;

		public RawImage LockedImage;

		public PLCustomPawn_ThumbnailInfo Thumbnail;

		public int ButtonID;

		/// <summary>
		/// Set to the current frame whenever ButtonID is below the source count, including for
		/// buttons on hidden pages. Update counts these stamps to decide whether Next shows.
		/// </summary>
		public int LastFrameProcessed_IgnorePagination;
	}

	/// <summary>
	/// Item source for one grid, holding either a mesh array or a prefab array as selected by
	/// useMeshes. Count() returns the length of the selected array, or 0 when it is null.
	/// </summary>
	private struct meshSrc
	{
		public int Count()
		{
			if (this.useMeshes)
			{
				if (this.meshes != null)
				{
					return this.meshes.Length;
				}
				return 0;
			}
			else
			{
				if (this.prefabs != null)
				{
					return this.prefabs.Length;
				}
				return 0;
			}
		}

		public bool useMeshes;

		public Mesh[] meshes;

		public GameObject[] prefabs;
	}

	/// <summary>
	/// Called with the clicked ButtonID. It is bound to SetFaceID, SetHairID, SetTechID or
	/// SetFacialHairID.
	/// </summary>
	private delegate void ButtonClickDelegate(int inButtonID);

	private delegate void GenerateDrawCall();
}
